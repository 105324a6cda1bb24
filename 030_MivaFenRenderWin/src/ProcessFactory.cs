/*
 * Loads an OpenType font, either from a stream or by resolving a font name to an installed GDI
 * family, and derives the inherited metrics from its head, hhea, OS/2, maxp and post tables. A
 * static name map, built once from the installed fonts plus fixed aliases, turns requested names
 * into real family names. Once a font is loaded, the overrides answer glyph-name, width and cmap
 * queries from the same parsed font. Every instance member other than the loaders reads
 * nextMessage, so one of the two ViewMenuItem overloads must run first.
 */
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing;
using System.Drawing.Text;
using System.Threading;
using Gfx = MivaFen.Graphics;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;
using System.Security;

namespace MivaFen.Render.Win
{
	internal class ProcessFactory : DatabaseSerializer
	{
		#region Fields and Properties

		// the otf font
		private OtfFont nextMessage = null;

		internal OtfFont EnablePlugin
		{
			get { return nextMessage; }
		}

		/// <summary>
		/// Null when the loaded font has no cmap table; reading it before any font is loaded
		/// throws, because nextMessage is still null.
		/// </summary>
		internal override OtfEncodingRecordTable[] EditContext
		{
			get
			{
				if (nextMessage.CmapTable == null)
				{
					return null;
				}

				return nextMessage.CmapTable.EncodingRecords;
			}
		}

		// font name map
		private static Dictionary<string, string> colorPosition = null;

		#endregion

		#region Construction

		internal ProcessFactory()
			: base()
		{
			generatorHeader = DatabaseSet.versionAvailable;
		}

		/// <summary>
		/// Runs once per process, so the installed-font list is captured a single time and later
		/// font installs are not seen.
		/// </summary>
		static ProcessFactory()
		{
			CultureInfo m = Thread.CurrentThread.CurrentUICulture;
			CultureInfo n = Thread.CurrentThread.CurrentCulture;

			colorPosition = new Dictionary<string, string>();

			try
			{
				// Invariant culture makes the ToLower calls below lower-case family names the same
				// way on every system; the finally block restores the caller's cultures even if
				// enumeration throws.
				Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
				Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

				InstalledFontCollection u = new InstalledFontCollection();

				FontFamily[] t = u.Families;

				int o;

				for (o = 0; o < t.Length; o++)
				{
					// Keys are lower-cased family names with one substring removed, matching the
					// normalization in ViewMenuItem; a later family with the same key overwrites
					// an earlier one.
					colorPosition[t[o].Name.Replace(ProjectList.DeployAspect(42025), "").ToLower()] = t[o].Name;
				}

				// These aliases are assigned after the installed fonts, so they override any
				// installed family whose normalized key collides with theirs.
				colorPosition[ProjectList.DeployAspect(44050)] = ProjectList.DeployAspect(44061);
				colorPosition[ProjectList.DeployAspect(44092)] = ProjectList.DeployAspect(44113);
				colorPosition[ProjectList.DeployAspect(44136)] = ProjectList.DeployAspect(44113);
				colorPosition[ProjectList.DeployAspect(44151)] = ProjectList.DeployAspect(42556);

				colorPosition[ProjectList.DeployAspect(44170)] = ProjectList.DeployAspect(44183);
				colorPosition[ProjectList.DeployAspect(44214)] = ProjectList.DeployAspect(44183);
				colorPosition[ProjectList.DeployAspect(44239)] = ProjectList.DeployAspect(44183);

				colorPosition[ProjectList.DeployAspect(44026)] = ProjectList.DeployAspect(44276);
				colorPosition[ProjectList.DeployAspect(44039)] = ProjectList.DeployAspect(44276);

				// Only this alias yields to an installed font that already claimed the key.
				if (!colorPosition.ContainsKey(ProjectList.DeployAspect(44295)))
				{
					colorPosition[ProjectList.DeployAspect(44295)] = ProjectList.DeployAspect(44314);
				}
			}
			finally
			{
				Thread.CurrentThread.CurrentUICulture = m;
				Thread.CurrentThread.CurrentCulture = n;
			}
		}

		#endregion

		#region LoadGlyphStaticData

		/// <summary>
		/// Reads an unsigned value from the stream and accepts it only if it equals one of the six
		/// listed font signature values.
		/// </summary>
		internal static bool ExtractServer(Stream versionAvailable)
		{
			long versionInfo = PdfNumberReader.ReadUInt(versionAvailable, new byte[8]);

			if (65536 == versionInfo || 0x74746366L == versionInfo || 0x4F54544FL == versionInfo || 0x74727565L == versionInfo || 0x74797031L == versionInfo || 0x00020000L == versionInfo)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Parses only the tables in the tag list. The second argument is passed straight to
		/// OtfStreamParser.
		/// </summary>
		internal byte[] ViewMenuItem(Stream versionAvailable, int generator)
		{
			// cmap, head, hhea, hmtx, maxp, OS/2, loca, post, hmtx, glyf, CFF
			int[] a = new int[]
			{
				1668112752, 1751474532, 1751672161, 1752003704, 1835104368, 1330851634, 1819239265, 1886352244, 1752003704, 1735162214, 1128678944
			};

			OtfStreamParser b = new OtfStreamParser(versionAvailable, generator, a);
			nextMessage = ((OtfParser)b).LoadFont();

			OtfCffTable c = (nextMessage.GetFontTable(1128678944) as OtfCffTable);

			// A font with CFF outlines returns its raw CFF bytes at once, and the metrics below
			// are not loaded.
			if (c != null)
			{
				return c.TableData;
			}

			// Metrics load only when head, hhea and maxp are all present, because LoadDatabase
			// dereferences each of them; in every non-CFF case the result is null.
			if (nextMessage.HeadTable != null)
			{
				if (nextMessage.HheaTable != null)
				{
					if (nextMessage.MaxpTable != null)
					{
						LoadDatabase();
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Copies glyph count, bounding box, units per em, vertical metrics, maximum advance and
		/// underline values into the inherited fields, then calls BuildQueue; head, hhea and maxp
		/// must be non-null, while OS/2 and post may be missing.
		/// </summary>
		private void LoadDatabase()
		{
			DisposePlugin = nextMessage.MaxpTable.NumGlyphs;

			OtfHeadTable a = nextMessage.HeadTable;

			addressList = new BoundingBox((int)a.XMin, (int)a.YMin, (int)a.XMax, (int)a.YMax);
			previousLine = a.UnitsPerEm;

			OtfHheaTable b = nextMessage.HheaTable;

			managerHeader = b.Ascender;
			queryPosition = b.Descender;
			// Line height from hhea: ascender 800, descender -200 and line gap 90 give 1090.
			AttachComponent = (short)(managerHeader - queryPosition + b.LineGap);

			OtfOS2Table c = nextMessage.Os2Table;

			// The OS/2 fallback applies only when hhea gives both values as zero; typo metrics are
			// preferred, and win metrics are used when both typo values are also zero.
			if (managerHeader == 0 && queryPosition == 0)
			{
				if (c != null)
				{
					if(c.STypoAscender != 0 || c.STypoDescender != 0)
					{
						managerHeader = c.STypoAscender;
						queryPosition = c.STypoDescender;
						childPath = (short)(managerHeader - queryPosition + c.STypoLineGap);
					}
					else
					{
						// Win ascent and descent are both stored as positive numbers, so the
						// descent is negated; 900 and 250 give 900, -250 and a height of 1150.
						managerHeader = (short)c.UsWinAscent;
						queryPosition = (short)(-c.UsWinDescent);
						childPath = (short)(managerHeader - queryPosition);
					}
				}
			}

			propStoreInstance = (short)b.AdvanceWidthMax;
			// childPath is assigned only in the OS/2 fallback above; otherwise windowEnabled takes
			// whatever the inherited field already held.
			windowEnabled = childPath;

			OtfPostTable d = nextMessage.PostTable;

			if (d != null)
			{
				// Integer division: position -100 with thickness 50 gives -125.
				generatorCollection = (short)(d.UnderlinePosition - d.UnderlineThickness / 2);
				previousNode = d.UnderlineThickness;
			}

			BuildQueue();
		}

		protected override GlyphDefinition CleanDatabase(int versionAvailable, double generator, ExtensibleGraphicPath parentCaption)
		{
			BuilderInvoker a = new BuilderInvoker(this);

			// Code 0 becomes -1 only when the 4 bit of SplitStream.ShowDevice is clear and
			// InsertControl is false; for example, ShowDevice 5 keeps 0.
			if (!((SplitStream.ShowDevice & 4) == 4))
			{
				if (versionAvailable == 0)
				{
					if (!SplitStream.InsertControl)
					{
						versionAvailable = -1;
					}
				}
			}

			return a.SplitDockingPane(versionAvailable, SplitStream.InsertControl, generator, parentCaption);
		}

		/// <summary>
		/// Returns the hmtx advance for the glyph index, or -1 when there is no hmtx table or the
		/// index is outside the Widths array; with 3 widths, index 3 gives -1.
		/// </summary>
		internal override int RebuildNetwork(int versionAvailable)
		{
			int widths = -1;

			OtfHmtxTable a = nextMessage.HmtxTable;

			if (a != null)
			{
				if (versionAvailable >= 0)
				{
					if (versionAvailable < a.Widths.Length)
					{
						widths = a.Widths[versionAvailable];
					}
				}
			}

			return widths;
		}

		/// <summary>
		/// Looks the name up in the post glyph names first, then maps it through the Adobe glyph
		/// list to a code point and GenerateGroup; it returns 0 when there is no post table or
		/// neither lookup succeeds.
		/// </summary>
		internal override int HideWindow(string versionAvailable)
		{
			int gid = 0;
			if (nextMessage.PostTable != null)
			{
				gid = System.Array.IndexOf<string>(nextMessage.PostTable.GlyphNames, versionAvailable);

				if (gid == -1)
				{
					gid = 0;
					int unicode = PdfAdobeGlyphList.LookupGlyphCode(versionAvailable);
					if (unicode != 0)
					{
						gid = (ushort)GenerateGroup(unicode);
					}
				}
			}

			return gid;
		}

		/// <summary>
		/// Resolves a requested font name to an installed or aliased family and a bold/italic
		/// style, creates that GDI font, and parses its tables and metrics.
		/// </summary>
		[SecuritySafeCritical]
		internal void ViewMenuItem(string versionAvailable)
		{
			// Exactly one character is dropped, whatever the length of the tested prefix.
			if (versionAvailable.StartsWith(ProjectList.DeployAspect(42022)))
			{
				versionAvailable = versionAvailable.Substring(1);
			}

			// f keeps the full lower-cased name, including any prefix and style text, and g and h
			// are f with one substring removed; all three are tried as keys before the trimmed
			// name.
			string f = versionAvailable.ToLower();
			string g = f.Replace(ProjectList.DeployAspect(36548), "");
			string h = f.Replace(ProjectList.DeployAspect(42025), "");

			// Turning hyphens into commas lets the comma cut also drop text after a hyphen:
			// "ABCDEF+Name-Style" becomes "ABCDEF+Name", then "Name" after the '+' cut.
			versionAvailable = versionAvailable.Replace('-', ',');

			// Style flags come from the whole name, before the trimming below removes the marker
			// text.
			bool n = versionAvailable.IndexOf(ProjectList.DeployAspect(36450)) != -1;
			bool q = (versionAvailable.IndexOf(ProjectList.DeployAspect(43961)) != -1) || (versionAvailable.IndexOf(ProjectList.DeployAspect(43974)) != -1);

			int i = versionAvailable.IndexOf(',');

			if (i != -1)
			{
				versionAvailable = versionAvailable.Substring(0, i);
			}

			i = versionAvailable.IndexOf('+');

			if (i != -1)
			{
				versionAvailable = versionAvailable.Substring(i + 1);
			}

			// Each matching suffix is removed by a fixed character count, in this order; the last
			// two test the same markers used for the italic and bold flags.
			if (versionAvailable.EndsWith(ProjectList.DeployAspect(43989)))
			{
				versionAvailable = versionAvailable.Remove(versionAvailable.Length - 2, 2);
			}
			if (versionAvailable.EndsWith(ProjectList.DeployAspect(43994)))
			{
				versionAvailable = versionAvailable.Remove(versionAvailable.Length - 2, 2);
			}
			if (versionAvailable.EndsWith(ProjectList.DeployAspect(43961)))
			{
				versionAvailable = versionAvailable.Remove(versionAvailable.Length - 6, 6).Trim();
			}
			if (versionAvailable.EndsWith(ProjectList.DeployAspect(36450)))
			{
				versionAvailable = versionAvailable.Remove(versionAvailable.Length - 4, 4).Trim();
			}

			string o = versionAvailable.Replace(ProjectList.DeployAspect(42025), "").ToLower();

			FontStyle w = FontStyle.Regular;

			if (n)
			{
				w |= FontStyle.Bold;
			}

			if (q)
			{
				w |= FontStyle.Italic;
			}

			// An empty trimmed name gets a fixed default; otherwise the keys are tried in the
			// order f, g, h, o, then the trimmed name, and the first hit wins.
			if (versionAvailable == "")
			{
				versionAvailable = ProjectList.DeployAspect(43999);
			}
			else if (colorPosition.ContainsKey(f))
			{
				versionAvailable = colorPosition[f];
			}
			else if (colorPosition.ContainsKey(g))
			{
				versionAvailable = colorPosition[g];
			}
			else if (colorPosition.ContainsKey(h))
			{
				versionAvailable = colorPosition[h];
			}
			else if (colorPosition.ContainsKey(o))
			{
				versionAvailable = colorPosition[o];
			}
			else if (colorPosition.ContainsKey(versionAvailable.ToLower()))
			{
				versionAvailable = colorPosition[versionAvailable.ToLower()];
			}
			else if (o.StartsWith(ProjectList.DeployAspect(44026)) || o.StartsWith(ProjectList.DeployAspect(44039)))
			{
				versionAvailable = colorPosition[ProjectList.DeployAspect(44026)];
			}
			else
			{
				versionAvailable = ProjectList.DeployAspect(42556);
			}

			// The Font lives only while OtfGdiParser reads its tables and LoadDatabase runs; both
			// finish before the using block disposes it.
			using (Font a = new Font(versionAvailable, 10, w))
			{
				// cmap, head, hhea, hmtx, maxp, OS/2, loca, post, hmtx, glyf, CFF
				int[] b = new int[]
				{
					1668112752, 1751474532, 1751672161, 1752003704, 1835104368, 1330851634, 1819239265, 1886352244, 1752003704, 1735162214, 1128678944
				};

				OtfGdiParser c = new OtfGdiParser(a, b);

				nextMessage = ((OtfParser)c).LoadFont();

				LoadDatabase();
			}
		}

		#endregion
	}
}
