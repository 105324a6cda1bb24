/*
 * Maps a font name to a fixed pair of tables: a glyph-name-to-index dictionary and a matching
 * array of per-glyph data or widths. That pair is then used to look up an entry by character code.
 * CopyToolbar reduces an incoming name to the first entry of whichever handlerCollection group
 * contains it. The ListFile and ChangePackage chains compare that result against the same fixed
 * strings to pick the pair. ListFile stores the chosen pair in activeValues and logInstance, and
 * LoadContext reads them, so ListFile must run before LoadContext. CleanMethod fills
 * syncObjectCount, one of the shared static dictionaries both chains can select.
 */
using System.Collections.Generic;

using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Mono
{
	internal partial class BitmapSet : Selection
	{
		/// <summary>
		/// Rebuilds syncObjectCount from scratch on every call, replacing any dictionary it held
		/// before. It fills the dictionary with 223 assignments whose values run from 0 to 222 in
		/// order.
		/// </summary>
		private static void CleanMethod()
		{
			// A new instance is assigned rather than clearing the old one. Code still holding the
			// previous dictionary keeps seeing its old contents.
			syncObjectCount = new Dictionary<string, int>();
			// The indexer setter is used instead of Add, so a repeated key overwrites its earlier
			// index rather than throwing. Each value is the position of that name in the table
			// that gets paired with this dictionary.
			syncObjectCount[BitmapSerializer.ProcessBookmark(29100)] = 0;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29111)] = 1;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29124)] = 2;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29141)] = 3;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29162)] = 4;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29175)] = 5;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29190)] = 6;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29991)] = 7;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29230)] = 8;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29249)] = 9;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29270)] = 10;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29287)] = 11;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29296)] = 12;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29307)] = 13;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29320)] = 14;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29333)] = 15;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29344)] = 16;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29353)] = 17;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29360)] = 18;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29367)] = 19;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29378)] = 20;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29387)] = 21;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29396)] = 22;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29403)] = 23;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29414)] = 24;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29425)] = 25;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29434)] = 26;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29445)] = 27;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29464)] = 28;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29473)] = 29;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29484)] = 30;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29499)] = 31;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29516)] = 32;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29521)] = 33;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29524)] = 34;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29527)] = 35;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29530)] = 36;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29533)] = 37;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29536)] = 38;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29539)] = 39;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29542)] = 40;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29545)] = 41;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29548)] = 42;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29551)] = 43;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29554)] = 44;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29557)] = 45;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29560)] = 46;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29563)] = 47;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29566)] = 48;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29569)] = 49;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29572)] = 50;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29575)] = 51;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29578)] = 52;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29581)] = 53;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29584)] = 54;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29587)] = 55;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29590)] = 56;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29593)] = 57;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29596)] = 58;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29599)] = 59;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29622)] = 60;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29641)] = 61;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29666)] = 62;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29689)] = 63;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30413)] = 64;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29729)] = 65;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29732)] = 66;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29735)] = 67;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29738)] = 68;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29741)] = 69;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29744)] = 70;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29747)] = 71;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29750)] = 72;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29753)] = 73;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29756)] = 74;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29759)] = 75;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29762)] = 76;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29765)] = 77;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29768)] = 78;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29771)] = 79;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29774)] = 80;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29777)] = 81;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29780)] = 82;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29783)] = 83;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29786)] = 84;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29789)] = 85;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29792)] = 86;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29795)] = 87;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29798)] = 88;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29801)] = 89;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29804)] = 90;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29807)] = 91;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29826)] = 92;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29833)] = 93;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29854)] = 94;
			// The same ProcessBookmark argument appears again at 97, 109, 111, 112, 117 and 125.
			// If it yields the same string each time, that key ends up mapped to 125, the last
			// assignment.
			syncObjectCount[BitmapSerializer.ProcessBookmark(30225)] = 95;
			syncObjectCount[BitmapSerializer.ProcessBookmark(36199)] = 96;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30225)] = 97;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30238)] = 98;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29946)] = 99;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30267)] = 100;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30348)] = 101;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30145)] = 102;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30158)] = 103;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30435)] = 104;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30365)] = 105;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31459)] = 106;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30066)] = 107;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30667)] = 108;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30225)] = 109;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31572)] = 110;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30225)] = 111;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30225)] = 112;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29710)] = 113;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29209)] = 114;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30014)] = 115;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30292)] = 116;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30225)] = 117;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30132)] = 118;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30600)] = 119;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30456)] = 120;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30820)] = 121;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31924)] = 122;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30093)] = 123;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30745)] = 124;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30225)] = 125;
			syncObjectCount[BitmapSerializer.ProcessBookmark(32037)] = 126;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31553)] = 127;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29875)] = 128;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29896)] = 129;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29905)] = 130;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29974)] = 131;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29939)] = 132;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30925)] = 133;
			syncObjectCount[BitmapSerializer.ProcessBookmark(29959)] = 134;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30510)] = 135;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31101)] = 136;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30618)] = 137;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30039)] = 138;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30794)] = 139;
			// This argument was already used for index 13. If it yields the same string, the key
			// now maps to 140 instead.
			syncObjectCount[BitmapSerializer.ProcessBookmark(29307)] = 140;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31018)] = 141;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30467)] = 142;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30944)] = 143;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30861)] = 144;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30995)] = 145;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31074)] = 146;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30424)] = 147;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30815)] = 148;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30206)] = 149;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30177)] = 150;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30536)] = 151;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30771)] = 152;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30672)] = 153;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30319)] = 154;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30891)] = 155;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30846)] = 156;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30968)] = 157;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30388)] = 158;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31175)] = 159;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31120)] = 160;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31133)] = 161;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31199)] = 162;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31156)] = 163;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31188)] = 164;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30613)] = 165;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31212)] = 166;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31284)] = 167;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31229)] = 168;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31242)] = 169;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31265)] = 170;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31352)] = 171;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31297)] = 172;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31310)] = 173;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31333)] = 174;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30839)] = 175;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31365)] = 176;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31433)] = 177;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31378)] = 178;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31391)] = 179;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31446)] = 180;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31414)] = 181;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31057)] = 182;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30654)] = 183;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31527)] = 184;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31472)] = 185;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31485)] = 186;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31508)] = 187;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31540)] = 188;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30880)] = 189;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30750)] = 190;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31640)] = 191;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31585)] = 192;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31598)] = 193;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31664)] = 194;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31621)] = 195;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31653)] = 196;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30697)] = 197;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31677)] = 198;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31749)] = 199;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31694)] = 200;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31707)] = 201;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31730)] = 202;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31817)] = 203;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31762)] = 204;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31775)] = 205;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31798)] = 206;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31050)] = 207;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31830)] = 208;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31898)] = 209;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31843)] = 210;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31856)] = 211;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31911)] = 212;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31879)] = 213;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30912)] = 214;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30732)] = 215;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31992)] = 216;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31937)] = 217;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31950)] = 218;
			syncObjectCount[BitmapSerializer.ProcessBookmark(31973)] = 219;
			syncObjectCount[BitmapSerializer.ProcessBookmark(32005)] = 220;
			syncObjectCount[BitmapSerializer.ProcessBookmark(30957)] = 221;
			syncObjectCount[BitmapSerializer.ProcessBookmark(32018)] = 222;
		}
		
		/// <summary>
		/// Returns the encoding-record array built by ListFile. Before ListFile runs, it returns
		/// whatever addressCache already held.
		/// </summary>
		internal override OtfEncodingRecordTable[] DisconnectBitmap
		{
			get
			{
				return this.addressCache;
			}
		}

		/// <summary>
		/// Selects this instance's name map and data table from the given font name, then sets a
		/// unit bounding box and a single encoding record. The first character of the argument is
		/// dropped before matching, so a null argument throws, and so does an empty one, because
		/// Substring(1) on a zero-length string is out of range.
		/// </summary>
		internal void ListFile(string wrapper)
		{
			// CopyToolbar returns either a group's first name or the ProcessBookmark(40721)
			// string. An unrecognised name therefore falls through to the first branch below.
			wrapper = CopyToolbar(wrapper.Substring(1));
			// Each branch pairs a static dictionary with its static table. If the normalized name
			// matches no branch, activeValues and logInstance keep whatever they held before.
			if (wrapper == BitmapSerializer.ProcessBookmark(40721))
			{
				// logInstance[i] holds the entry for the glyph that activeValues maps to index i.
				// The two fields must therefore always be set as a pair.
				this.activeValues = windowToken;
				this.logInstance = wrapperID;
			}
			else if (wrapper == BitmapSerializer.ProcessBookmark(40740))
			{
				this.activeValues = activeAddress;
				this.logInstance = variableInitialized;
			}
			else if (wrapper == BitmapSerializer.ProcessBookmark(40769))
			{
				this.activeValues = urlCollection;
				this.logInstance = childLine;
			}
			else if (wrapper == BitmapSerializer.ProcessBookmark(40812))
			{
				this.activeValues = filterList;
				this.logInstance = firstNode;
			}
			else if (wrapper == BitmapSerializer.ProcessBookmark(40847))
			{
				this.activeValues = filterInitialized;
				this.logInstance = uriToken;
			}
			else if (wrapper == BitmapSerializer.ProcessBookmark(40862))
			{
				this.activeValues = containerID;
				this.logInstance = nextReason;
			}
			else if (wrapper == BitmapSerializer.ProcessBookmark(40887))
			{
				this.activeValues = uriInitialized;
				this.logInstance = containerCollection;
			}
			else if (wrapper == BitmapSerializer.ProcessBookmark(40926))
			{
				this.activeValues = syncObjectCount;
				this.logInstance = outputPosition;
			}
			else if (wrapper == BitmapSerializer.ProcessBookmark(40957))
			{
				this.activeValues = captionSet;
				this.logInstance = currentQuery;
			}
			else if (wrapper == BitmapSerializer.ProcessBookmark(40980))
			{
				this.activeValues = namesInitialized;
				this.logInstance = windowCollection;
			}
			else if (wrapper == BitmapSerializer.ProcessBookmark(41001))
			{
				this.activeValues = fontInstance;
				this.logInstance = handlerCache;
			}
			else if (wrapper == BitmapSerializer.ProcessBookmark(41034))
			{
				this.activeValues = valuesInstance;
				this.logInstance = timer;
			}
			else if (wrapper == BitmapSerializer.ProcessBookmark(40286))
			{
				this.activeValues = categoryCount;
				this.logInstance = timerList;
				// Only the last two branches also set AttachPartition to 4. They also set
				// OrderIcon to the matched name string.
				base.AttachPartition = 4;
				base.OrderIcon = BitmapSerializer.ProcessBookmark(40286);
			}
			else if (wrapper == BitmapSerializer.ProcessBookmark(40299))
			{
				this.activeValues = uriDisposed;
				this.logInstance = managerList;
				base.AttachPartition = 4;
				base.OrderIcon = BitmapSerializer.ProcessBookmark(40299);
			}
			// The statements from here on run for every name, whether or not a branch matched.
			base.dataLength = new BoundingBox(0, 0, 1, 1);
			// addressCache and rootNode end up referring to the same single record. A change made
			// through either one is visible through the other and through DisconnectBitmap.
			this.addressCache = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable otfCMapTable = new OtfEncodingRecordTable();
			otfCMapTable.PlatformID = (ushort)3;
			otfCMapTable.EncodingID = (ushort)1;
			otfCMapTable.Encoding = (PdfFontEncoding)2;
			this.addressCache[0] = otfCMapTable;
			this.rootNode = otfCMapTable;
		}

		/// <summary>
		/// Remaps a handful of integer codes to smaller ones and passes every other value through
		/// unchanged. For example, 8216 returns 145 and 8211 returns 150, while 65 returns 65.
		/// </summary>
		internal override int BuildPage(int wrapper)
		{
			switch (wrapper)
			{
				case 8216:
					wrapper = 145;
					break;
				case 8217:
					wrapper = 146;
					break;
				case 8220:
					wrapper = 147;
					break;
				case 8221:
					wrapper = 148;
					break;
				case 8211:
					wrapper = 150;
					break;
				// 8218 and 8219 have explicit cases that do nothing, so they return unchanged,
				// just like values with no case.
				case 8218:
					break;
				case 8219:
					break;
			}
			return wrapper;
		}

		/// <summary>
		/// Creates a new SymbolProvider around this set on each call. It hands that provider the
		/// code and the path and returns whatever glyph it produces.
		/// </summary>
		protected override GlyphDefinition CheckToolbox(int wrapper, double pathEnabled, ExtensibleGraphicPath sessionSet)
		{
			SymbolProvider provider = new SymbolProvider(this);
			return provider.ProcessBookmark(wrapper, sessionSet);
		}
		
		/// <summary>
		/// Returns the table entry for a character code. It goes from the code to a name through
		/// keywordsCollection, then from the name to an index through activeValues, then to the
		/// entry in logInstance. It returns null for codes of 256 or more, for a null name, and for
		/// a name that activeValues lacks. ListFile must have set activeValues and logInstance
		/// first.
		/// </summary>
		internal byte[] LoadContext(int wrapper)
		{
			byte[] glyphData = null;
			// Only the upper bound is checked. A negative code still reaches the array index.
			if (wrapper < 256)
			{
				string glyphName = null;
				glyphName = this.keywordsCollection[wrapper];
				if (glyphName != null)
				{
					int glyphIndex = 0;
					if (this.activeValues.TryGetValue(glyphName, out glyphIndex))
					{
						glyphData = this.logInstance[glyphIndex];
					}
				}
			}
			// A null return means the code has no entry. Callers must handle that rather than
			// expect an empty array.
			return glyphData;
		}

		/// <summary>
		/// Returns the position of the first keywordsCollection entry equal to the name, using
		/// ordinal string equality. A name that is absent and a name at index 0 both return 0.
		/// </summary>
		internal override int OpenActivator(string wrapper)
		{
			int code = 0;
			// The loop scans from index 0 and stops at the first match, so duplicate names resolve
			// to the lowest index.
			for (int i = 0; i < this.keywordsCollection.Length; i++)
			{
				if (this.keywordsCollection[i] == wrapper)
				{
					code = i;
					break;
				}
			}
			return code;
		}
		/// <summary>
		/// Builds a 768-element array of triples for codes 0 to 255: the code twice, followed by
		/// the width of the glyph that pathEnabled names for that code. It uses only static tables
		/// and needs no instance state.
		/// </summary>
		internal static int[] ChangePackage(string wrapper, string[] pathEnabled)
		{
			// The defaults match the first branch, so a name that matches no branch still gets
			// that width table and name map.
			int[] widths = BitmapSet.messageList;
			int[] result = null;
			Dictionary<string, int> nameMap = BitmapSet.windowToken;
			// The same normalization as in ListFile: drop the first character, then map the name
			// to its group's first name or to the fallback string.
			wrapper = BitmapSet.CopyToolbar(wrapper.Substring(1));
			if (wrapper == BitmapSerializer.ProcessBookmark(40721))
			{
				widths = BitmapSet.messageList;
				nameMap = BitmapSet.windowToken;
			}
			else if (wrapper == BitmapSerializer.ProcessBookmark(40740))
			{
				widths = BitmapSet.timerID;
				nameMap = BitmapSet.activeAddress;
			}
			else if (wrapper == BitmapSerializer.ProcessBookmark(40769))
			{
				widths = BitmapSet.addressHandle;
				nameMap = BitmapSet.urlCollection;
			}
			else if (wrapper == BitmapSerializer.ProcessBookmark(40812))
			{
				widths = BitmapSet.parentSession;
				nameMap = BitmapSet.filterList;
			}
			else if (wrapper == BitmapSerializer.ProcessBookmark(40847))
			{
				widths = BitmapSet.linePosition;
				nameMap = BitmapSet.filterInitialized;
			}
			else if (wrapper == BitmapSerializer.ProcessBookmark(40862))
			{
				widths = BitmapSet.handlerHandle;
				nameMap = BitmapSet.containerID;
			}
			else if (wrapper == BitmapSerializer.ProcessBookmark(40887))
			{
				widths = BitmapSet.handlerCount;
				nameMap = BitmapSet.uriInitialized;
			}
			else if (wrapper == BitmapSerializer.ProcessBookmark(40926))
			{
				widths = BitmapSet.lockToken;
				nameMap = BitmapSet.syncObjectCount;
			}
			else if (wrapper == BitmapSerializer.ProcessBookmark(40957))
			{
				widths = BitmapSet.optionsSet;
				nameMap = BitmapSet.captionSet;
			}
			else if (wrapper == BitmapSerializer.ProcessBookmark(40980))
			{
				widths = BitmapSet.userDataDisposed;
				nameMap = BitmapSet.namesInitialized;
			}
			else if (wrapper == BitmapSerializer.ProcessBookmark(41001))
			{
				widths = BitmapSet.propStoreEnabled;
				nameMap = BitmapSet.fontInstance;
			}
			else if (wrapper == BitmapSerializer.ProcessBookmark(41034))
			{
				widths = BitmapSet.valuesDisposed;
				nameMap = BitmapSet.valuesInstance;
			}
			else if (wrapper == BitmapSerializer.ProcessBookmark(40286))
			{
				widths = BitmapSet.captionList;
				nameMap = BitmapSet.categoryCount;
			}
			else if (wrapper == BitmapSerializer.ProcessBookmark(40299))
			{
				widths = BitmapSet.currentHandler;
				nameMap = BitmapSet.uriDisposed;
			}
			// width is reset for every code, so a missing name yields 0 rather than the previous
			// code's width.
			double width = 0.0;
			// If the selected static width array is null, no triples are built and the method
			// returns null.
			if (widths != null)
			{
				// 256 codes times 3 ints gives 768.
				result = new int[768];
				for (int i = 0; i < 256; i++)
				{
					width = 0.0;
					// pathEnabled must have at least 256 entries, because every code from 0 to 255
					// is read. Null entries get width 0.
					string glyphName = pathEnabled[i];
					if (glyphName != null)
					{
						int glyphIndex = 0;
						// The name is looked up in the dictionary paired with the width array.
						// Suppose code 65 names a glyph mapped to index 33, and widths[33] is 722.
						// Then positions 195, 196 and 197 hold 65, 65 and 722.
						if (nameMap.TryGetValue(glyphName, out glyphIndex))
						{
							width = (double)widths[glyphIndex];
						}
					}
					// The first two ints of each triple are equal, so each triple covers a single
					// code rather than a range.
					result[3 * i] = i;
					result[3 * i + 1] = i;
					result[3 * i + 2] = (int)width;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Reports whether a font name belongs to any handlerCollection group. A recognized prefix
		/// is stripped first, along with every occurrence of the ProcessBookmark(41062) string.
		/// </summary>
		internal static bool CloseSelection(string wrapper)
		{
			// Only one leading character is removed, and only when the prefix is present.
			// CopyToolbar's callers instead always drop the first character.
			if (wrapper.StartsWith(BitmapSerializer.ProcessBookmark(41059)))
			{
				wrapper = wrapper.Substring(1);
			}
			// Replace removes every occurrence, not just the first, before the name is compared.
			wrapper = wrapper.Replace(BitmapSerializer.ProcessBookmark(41062), "");
			// A match anywhere in a group counts, not only its first entry. The result is true as
			// soon as any group contains the name.
			for (int i = 0; i < BitmapSet.handlerCollection.Length; i++)
			{
				if (System.Array.IndexOf<string>(BitmapSet.handlerCollection[i], wrapper) != -1)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Normalizes a name by removing every ProcessBookmark(41062) occurrence, then finding the
		/// first group that contains the result. That group's first entry is returned. If no group
		/// contains it, the fallback string that ListFile and ChangePackage test first is returned.
		/// </summary>
		internal static string CopyToolbar(string wrapper)
		{
			// fontName starts as the unmodified input, but every path below reassigns it. The
			// return value is never the raw argument.
			string fontName = wrapper;
			wrapper = wrapper.Replace(BitmapSerializer.ProcessBookmark(41062), "");
			bool found = false;
			for (int i = 0; i < BitmapSet.handlerCollection.Length; i++)
			{
				if (System.Array.IndexOf<string>(BitmapSet.handlerCollection[i], wrapper) != -1)
				{
					// Groups are searched in order, so a name listed in several groups resolves to
					// the first group's head entry.
					fontName = BitmapSet.handlerCollection[i][0];
					found = true;
					break;
				}
			}
			// found separates a real match from the fallback, because the loop only breaks on
			// success.
			if (!found)
			{
				fontName = BitmapSerializer.ProcessBookmark(40721);
			}
			return fontName;
		}
	}
}
