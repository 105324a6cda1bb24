/*
 * Loads font data and fills in the inherited metric fields. The static constructor builds a shared
 * lookup from lowercased names to installed GDI family names, plus fixed aliases.
 * EditSolution(string) reduces a requested name to bold and italic flags and a family, then
 * resolves the family through that lookup. It creates a 10-point GDI Font, has OtfGdiParser read a
 * fixed set of tables, and runs SelectBookmark to copy header metrics. The Stream overload parses
 * font bytes directly instead. It returns the bytes of table 1128678944 when present and skips the
 * metrics step in that case. Later queries for glyph widths and glyph names read the tables parsed
 * last.
 */
namespace MivaFen.Render.Win
{
	using System;
	using System.Collections.Generic;
	using System.Drawing.Text;
	using System.Drawing;
	using System.IO;
	using System.Security;
	using MivaFen.Core.Encodings;
	using MivaFen.Graphics.Fonts.Otf;
	using MivaFen.Rendering.Core.Fonts;
	using MivaFen.Rendering.Core;
	using System.Threading;
	using System.Globalization;
	using MivaFen.Services;


	class SolutionManager : DirectoryToken
	{
		private OtfFont activePath;
		/// <summary>
		/// Keys are lowercased names with a fixed substring removed. Values are the family names
		/// that are passed to the GDI Font constructor.
		/// </summary>
		private static Dictionary<string, string> childKeywords;

		/// <summary>
		/// Both thread cultures are set to invariant while keys are built, so ToLower gives the
		/// same keys on any machine. The finally block restores the saved values even if font
		/// enumeration throws.
		/// </summary>
		static SolutionManager()
		{
			CultureInfo currentCulture = Thread.CurrentThread.CurrentUICulture;
			CultureInfo invariantCulture = Thread.CurrentThread.CurrentCulture;
			SolutionManager.childKeywords = new Dictionary<string, string>();
			try
			{
				Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
				Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

				InstalledFontCollection iFC = new InstalledFontCollection();
				FontFamily[] ffs = iFC.Families;
				for (int i = 0; i < ffs.Length; i++)
				{
					// Two families that match once lowercased and stripped share one key, and the
					// one enumerated later wins.
					SolutionManager.childKeywords[ffs[i].Name.Replace(ActivityQueue.FindBitmap(42025), "").ToLower()] = ffs[i].Name;
				}

				// These fixed aliases are assigned with the indexer, so each one replaces any
				// installed family that produced the same key.
				SolutionManager.childKeywords[ActivityQueue.FindBitmap(44050)] = ActivityQueue.FindBitmap(44061);
				SolutionManager.childKeywords[ActivityQueue.FindBitmap(44092)] = ActivityQueue.FindBitmap(44113);
				SolutionManager.childKeywords[ActivityQueue.FindBitmap(44136)] = ActivityQueue.FindBitmap(44113);
				SolutionManager.childKeywords[ActivityQueue.FindBitmap(44151)] = ActivityQueue.FindBitmap(42556);
				SolutionManager.childKeywords[ActivityQueue.FindBitmap(44170)] = ActivityQueue.FindBitmap(44183);
				SolutionManager.childKeywords[ActivityQueue.FindBitmap(44214)] = ActivityQueue.FindBitmap(44183);
				SolutionManager.childKeywords[ActivityQueue.FindBitmap(44239)] = ActivityQueue.FindBitmap(44183);
				SolutionManager.childKeywords[ActivityQueue.FindBitmap(44026)] = ActivityQueue.FindBitmap(44276);
				SolutionManager.childKeywords[ActivityQueue.FindBitmap(44039)] = ActivityQueue.FindBitmap(44276);
				// This alias is only added when no installed family produced the key, so a real
				// family keeps priority.
				if (!SolutionManager.childKeywords.ContainsKey(ActivityQueue.FindBitmap(44295)))
				{
					SolutionManager.childKeywords[ActivityQueue.FindBitmap(44295)] = ActivityQueue.FindBitmap(44314);
				}

			}
			finally
			{
				Thread.CurrentThread.CurrentUICulture = currentCulture;
				Thread.CurrentThread.CurrentCulture = invariantCulture;
			}
		}


		internal SolutionManager()
		{
			this.currentQuery = PathStream.captionLength;
		}


		internal OtfFont ExtractContext
		{
			get
			{
				return this.activePath;
			}
		}


		override internal OtfEncodingRecordTable[] IncreaseQueue
		{
			get
			{
				if (this.activePath.CmapTable == null)
				{
					return null;
				}

				return this.activePath.CmapTable.EncodingRecords;
			}
		}


		/// <summary>
		/// Reads one unsigned value from the stream and accepts it only if it equals one of six
		/// fixed header values. Any other value returns false.
		/// </summary>
		static internal bool AllocateProcess(Stream captionLength)
		{
			long fontVersion = PdfNumberReader.ReadUInt(captionLength, new byte[8]);

			if (fontVersion == 65536L || fontVersion == 1953784678L || fontVersion == 1330926671L
				|| fontVersion == 1953658213L || fontVersion == 1954115633L || fontVersion == 131072L)
			{
				return true;
			}

			return false;
		}


		[System.Security.SecuritySafeCritical]
		internal void EditSolution(string captionLength)
		{
			// Drops just the first character when the name starts with the fixed prefix.
			if (captionLength.StartsWith(ActivityQueue.FindBitmap(42022)))
			{
				captionLength = captionLength.Substring(1);
			}

			// These three lookup keys come from the full name before any cutting. The first
			// lookups can therefore match names that still carry style parts.
			string lcFontName = captionLength.ToLower();
			string lcCleanedFontName = lcFontName.Replace(ActivityQueue.FindBitmap(36548), "");
			string lcFixedFontName = lcFontName.Replace(ActivityQueue.FindBitmap(42025), "");

			// Turning hyphens into commas lets the single cut at the first comma drop a trailing
			// style part after either separator.
			captionLength = captionLength.Replace('-', ',');

			// The style flags are read before the style text is cut away, so the cuts below do not
			// lose them.
			bool isBold = captionLength.IndexOf(ActivityQueue.FindBitmap(36450)) != -1;
			bool isItalic = captionLength.IndexOf(ActivityQueue.FindBitmap(43961)) != -1 ? true : captionLength.IndexOf(ActivityQueue.FindBitmap(43974)) != -1;

			int spanErasure = captionLength.IndexOf(',');
			if (spanErasure != -1)
			{
				captionLength = captionLength.Substring(0, spanErasure);
			}

			// Keeps only the text after the first '+'. For example, "XYZ+Body,Bold" is cut to
			// "Body" by the two steps.
			spanErasure = captionLength.IndexOf('+');
			if (spanErasure != -1)
			{
				captionLength = captionLength.Substring(spanErasure + 1);
			}

			// Each suffix test removes a fixed number of trailing characters. The last two also
			// trim spaces left in front of the removed part.
			if (captionLength.EndsWith(ActivityQueue.FindBitmap(43989)))
			{
				captionLength = captionLength.Remove(captionLength.Length - 2, 2);
			}

			if (captionLength.EndsWith(ActivityQueue.FindBitmap(43994)))
			{
				captionLength = captionLength.Remove(captionLength.Length - 2, 2);
			}

			if (captionLength.EndsWith(ActivityQueue.FindBitmap(43961)))
			{
				captionLength = captionLength.Remove(captionLength.Length - 6, 6).Trim();
			}

			if (captionLength.EndsWith(ActivityQueue.FindBitmap(36450)))
			{
				captionLength = captionLength.Remove(captionLength.Length - 4, 4).Trim();
			}

			string lcSimplifiedFontName = captionLength.Replace(ActivityQueue.FindBitmap(42025), "").ToLower();

			FontStyle fontStyle = FontStyle.Regular;

			if (isBold)
			{
				fontStyle |= FontStyle.Bold;
			}

			if (isItalic)
			{
				fontStyle |= FontStyle.Italic;
			}

			// Candidates are tried from the least to the most reduced name, and the first key
			// found wins. An empty name gets a fixed default. A name that matches nothing gets a
			// fixed fallback family.
			if (captionLength == "")
			{
				captionLength = ActivityQueue.FindBitmap(43999);
			}
			else if (SolutionManager.childKeywords.ContainsKey(lcFontName))
			{
				captionLength = SolutionManager.childKeywords[lcFontName];
			}
			else if (SolutionManager.childKeywords.ContainsKey(lcCleanedFontName))
			{
				captionLength = SolutionManager.childKeywords[lcCleanedFontName];
			}
			else if (SolutionManager.childKeywords.ContainsKey(lcFixedFontName))
			{
				captionLength = SolutionManager.childKeywords[lcFixedFontName];
			}
			else if (SolutionManager.childKeywords.ContainsKey(lcSimplifiedFontName))
			{
				captionLength = SolutionManager.childKeywords[lcSimplifiedFontName];
			}
			else if (SolutionManager.childKeywords.ContainsKey(captionLength.ToLower()))
			{
				captionLength = SolutionManager.childKeywords[captionLength.ToLower()];
			}
			else if (lcSimplifiedFontName.StartsWith(ActivityQueue.FindBitmap(44026)) || lcSimplifiedFontName.StartsWith(ActivityQueue.FindBitmap(44039)))
			{
				captionLength = SolutionManager.childKeywords[ActivityQueue.FindBitmap(44026)];
			}
			else
			{
				captionLength = ActivityQueue.FindBitmap(42556);
			}

			// The GDI Font is only needed while the parser reads its tables, so it is disposed
			// right after loading. The tag list names the tables to read, and one tag appears
			// twice.
			using (Font font = new Font(captionLength, 10F, fontStyle))
			{
				OtfGdiParser fontParser = new OtfGdiParser(font, new int[] { 1668112752, 1751474532, 1751672161, 1752003704, 1835104368,
				1330851634, 1819239265, 1886352244, 1752003704, 1735162214, 1128678944 });
				this.activePath = fontParser.LoadFont();
				this.SelectBookmark();
			}
		}


		/// <summary>
		/// previousUrl is passed to OtfStreamParser unchanged. When the table with tag 1128678944
		/// exists, its bytes are returned and SelectBookmark is not run, so the metric fields stay
		/// as they were. Otherwise the metrics are filled and null is returned.
		/// </summary>
		internal byte[] EditSolution(Stream captionLength, int previousUrl)
		{
			int[] tags = new int[] { 1668112752, 1751474532, 1751672161, 1752003704, 1835104368, 1330851634,
			1819239265, 1886352244, 1752003704, 1735162214, 1128678944 };

			OtfStreamParser fontParser = new OtfStreamParser(captionLength, previousUrl, tags);
			this.activePath = fontParser.LoadFont();
			OtfCffTable cffTable = this.activePath.GetFontTable(1128678944) as OtfCffTable;
			if (cffTable != null)
			{
				return cffTable.TableData;
			}

			this.SelectBookmark();

			return null;
		}


		/// <summary>
		/// Copies metrics from the maxp, head, hhea, OS/2 and post tables into inherited fields,
		/// then calls the base's BuildTeltanex last.
		/// </summary>
		private void SelectBookmark()
		{
			this.UpdateToolbox = this.activePath.MaxpTable.NumGlyphs;

			OtfHeadTable headTable = this.activePath.HeadTable;
			this.syncObjectDisposed = new BoundingBox((int)headTable.XMin, (int)headTable.YMin, (int)headTable.XMax, (int)headTable.YMax);
			this.timerCount = headTable.UnitsPerEm;

			OtfHheaTable hheaTable = this.activePath.HheaTable;
			this.keywordsDisposed = hheaTable.Ascender;
			this.generatorList = hheaTable.Descender;
			// Line height is ascender minus descender plus line gap. For example, 1854 - (-434) +
			// 67 = 2355.
			this.BatchBuildDirectory = (short)(this.keywordsDisposed - this.generatorList + hheaTable.LineGap);

			OtfOS2Table os2Table = this.activePath.Os2Table;
			// OS/2 values are used only when both hhea values are zero and an OS/2 table exists.
			// The typo metrics come first. The Windows metrics are used only when both typo values
			// are zero.
			if (this.keywordsDisposed == 0)
			{
				if (this.generatorList == 0)
				{
					if (os2Table != null)
					{
						if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
						{
							this.keywordsDisposed = os2Table.STypoAscender;
							this.generatorList = os2Table.STypoDescender;
							this.captionToken = (short)(this.keywordsDisposed - this.generatorList + os2Table.STypoLineGap);
						}
						else
						{
							this.keywordsDisposed = (short)os2Table.UsWinAscent;
							// The Windows descent is stored as a positive number, so it is
							// negated. For example, ascent 1900 and descent 500 give 1900, -500
							// and a height of 2400.
							this.generatorList = (short)((ushort)(0 - os2Table.UsWinDescent));
							this.captionToken = (short)(this.keywordsDisposed - this.generatorList);
						}
					}
				}
			}

			this.currentVariable = (short)hheaTable.AdvanceWidthMax;
			// logInstance takes captionToken as it stands. That value is only changed above when
			// the OS/2 fallback ran.
			this.logInstance = this.captionToken;

			OtfPostTable postTable = this.activePath.PostTable;
			if (postTable != null)
			{
				// The stored position is the centre line of the underline minus half its
				// thickness. For example, position -100 and thickness 50 give -125.
				this.wrapperID = (short)(postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
				this.lastTimer = postTable.UnderlineThickness;
			}

			this.BuildTeltanex();
		}


		/// <summary>
		/// Glyph index 0 becomes -1 only when bit 0x04 of AllocateDevice is clear and
		/// UnregisterDeployment is false.
		/// </summary>
		override protected GlyphDefinition SelectTextFile(int captionLength, double previousUrl, ExtensibleGraphicPath childCancel)
		{
			NodeContext connectionToFactory = new NodeContext(this);
			if (!((QuoteDeployment.AllocateDevice & 0x04) == 0x04))
			{
				if (captionLength == 0)
				{
					if (!QuoteDeployment.UnregisterDeployment)
					{
						captionLength = -1;
					}
				}
			}

			return connectionToFactory.ConnectConnection(captionLength, QuoteDeployment.UnregisterDeployment, previousUrl, childCancel);
		}


		/// <summary>
		/// Returns -1 when there is no hmtx table or the index is outside Widths. For example, with
		/// 3 widths, index 3 gives -1.
		/// </summary>
		override internal int CopyComponent(int captionLength)
		{
			int glyphWidth = -1;
			OtfHmtxTable hmtx = this.activePath.HmtxTable;
			if (hmtx != null)
			{
				if (captionLength >= 0 && captionLength < hmtx.Widths.Length)
				{
					glyphWidth = hmtx.Widths[captionLength];
				}
			}

			return glyphWidth;
		}


		/// <summary>
		/// First looks the name up in the post table. If that fails, it maps the name to a code
		/// through the Adobe glyph list and then through ReplaceTeltanex. It returns 0 when there
		/// is no post table or neither step finds a match.
		/// </summary>
		override internal int GenerateAction(string captionLength)
		{
			int glyphIndex = 0;
			if (this.activePath.PostTable != null)
			{
				glyphIndex = Array.IndexOf(this.activePath.PostTable.GlyphNames, captionLength);
				if (glyphIndex == -1)
				{
					glyphIndex = 0;

					int glyphCode = PdfAdobeGlyphList.LookupGlyphCode(captionLength);
					if (glyphCode != 0)
					{
						glyphIndex = (ushort)this.ReplaceTeltanex(glyphCode);
					}
				}
			}

			return glyphIndex;
		}
	}
}
