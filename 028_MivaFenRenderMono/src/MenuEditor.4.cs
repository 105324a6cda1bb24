/*
 * Builds and queries lookup tables keyed by a name that is first canonicalised against the rows of
 * managerCache. Each canonical name selects a name-to-index dictionary plus a parallel data table:
 * byte arrays in AttachSolution and integer arrays in UncheckLine. AttachSolution stores its
 * choice in childId and timerCache and builds the single encoding record exposed by ResolveVector.
 * PrintDockingPane then maps a character code to a name through captionSet and to table data
 * through that pair. GenerateWindow fills keywordsCache, one of the selectable dictionaries, so it
 * must run before any branch that picks keywordsCache is taken.
 */
namespace MivaFen.Render.Mono
{
	internal partial class MenuEditor : ToolbarProvider
	{
		/// <summary>
		/// Fills the static keywordsCache dictionary, mapping each string returned by
		/// ServerEventArgs.ShowConfig to a row index from 0 to 222. AttachSolution and UncheckLine
		/// read it, and those indices address the parallel tables they pair it with.
		/// </summary>
		private static void GenerateWindow()
		{
			// A fresh dictionary is created, so a second call rebuilds the map instead of adding
			// to the existing one.
			keywordsCache = new System.Collections.Generic.Dictionary<string, int>();
			// Entries are stored through the indexer rather than Add, so a key produced twice
			// keeps the index of its last assignment instead of throwing.
			keywordsCache[ServerEventArgs.ShowConfig(29100)] = 0;
			keywordsCache[ServerEventArgs.ShowConfig(29111)] = 1;
			keywordsCache[ServerEventArgs.ShowConfig(29124)] = 2;
			keywordsCache[ServerEventArgs.ShowConfig(29141)] = 3;
			keywordsCache[ServerEventArgs.ShowConfig(29162)] = 4;
			keywordsCache[ServerEventArgs.ShowConfig(29175)] = 5;
			keywordsCache[ServerEventArgs.ShowConfig(29190)] = 6;
			keywordsCache[ServerEventArgs.ShowConfig(29991)] = 7;
			keywordsCache[ServerEventArgs.ShowConfig(29230)] = 8;
			keywordsCache[ServerEventArgs.ShowConfig(29249)] = 9;
			keywordsCache[ServerEventArgs.ShowConfig(29270)] = 10;
			keywordsCache[ServerEventArgs.ShowConfig(29287)] = 11;
			keywordsCache[ServerEventArgs.ShowConfig(29296)] = 12;
			keywordsCache[ServerEventArgs.ShowConfig(29307)] = 13;
			keywordsCache[ServerEventArgs.ShowConfig(29320)] = 14;
			keywordsCache[ServerEventArgs.ShowConfig(29333)] = 15;
			keywordsCache[ServerEventArgs.ShowConfig(29344)] = 16;
			keywordsCache[ServerEventArgs.ShowConfig(29353)] = 17;
			keywordsCache[ServerEventArgs.ShowConfig(29360)] = 18;
			keywordsCache[ServerEventArgs.ShowConfig(29367)] = 19;
			keywordsCache[ServerEventArgs.ShowConfig(29378)] = 20;
			keywordsCache[ServerEventArgs.ShowConfig(29387)] = 21;
			keywordsCache[ServerEventArgs.ShowConfig(29396)] = 22;
			keywordsCache[ServerEventArgs.ShowConfig(29403)] = 23;
			keywordsCache[ServerEventArgs.ShowConfig(29414)] = 24;
			keywordsCache[ServerEventArgs.ShowConfig(29425)] = 25;
			keywordsCache[ServerEventArgs.ShowConfig(29434)] = 26;
			keywordsCache[ServerEventArgs.ShowConfig(29445)] = 27;
			keywordsCache[ServerEventArgs.ShowConfig(29464)] = 28;
			keywordsCache[ServerEventArgs.ShowConfig(29473)] = 29;
			keywordsCache[ServerEventArgs.ShowConfig(29484)] = 30;
			keywordsCache[ServerEventArgs.ShowConfig(29499)] = 31;
			keywordsCache[ServerEventArgs.ShowConfig(29516)] = 32;
			keywordsCache[ServerEventArgs.ShowConfig(29521)] = 33;
			keywordsCache[ServerEventArgs.ShowConfig(29524)] = 34;
			keywordsCache[ServerEventArgs.ShowConfig(29527)] = 35;
			keywordsCache[ServerEventArgs.ShowConfig(29530)] = 36;
			keywordsCache[ServerEventArgs.ShowConfig(29533)] = 37;
			keywordsCache[ServerEventArgs.ShowConfig(29536)] = 38;
			keywordsCache[ServerEventArgs.ShowConfig(29539)] = 39;
			keywordsCache[ServerEventArgs.ShowConfig(29542)] = 40;
			keywordsCache[ServerEventArgs.ShowConfig(29545)] = 41;
			keywordsCache[ServerEventArgs.ShowConfig(29548)] = 42;
			keywordsCache[ServerEventArgs.ShowConfig(29551)] = 43;
			keywordsCache[ServerEventArgs.ShowConfig(29554)] = 44;
			keywordsCache[ServerEventArgs.ShowConfig(29557)] = 45;
			keywordsCache[ServerEventArgs.ShowConfig(29560)] = 46;
			keywordsCache[ServerEventArgs.ShowConfig(29563)] = 47;
			keywordsCache[ServerEventArgs.ShowConfig(29566)] = 48;
			keywordsCache[ServerEventArgs.ShowConfig(29569)] = 49;
			keywordsCache[ServerEventArgs.ShowConfig(29572)] = 50;
			keywordsCache[ServerEventArgs.ShowConfig(29575)] = 51;
			keywordsCache[ServerEventArgs.ShowConfig(29578)] = 52;
			keywordsCache[ServerEventArgs.ShowConfig(29581)] = 53;
			keywordsCache[ServerEventArgs.ShowConfig(29584)] = 54;
			keywordsCache[ServerEventArgs.ShowConfig(29587)] = 55;
			keywordsCache[ServerEventArgs.ShowConfig(29590)] = 56;
			keywordsCache[ServerEventArgs.ShowConfig(29593)] = 57;
			keywordsCache[ServerEventArgs.ShowConfig(29596)] = 58;
			keywordsCache[ServerEventArgs.ShowConfig(29599)] = 59;
			keywordsCache[ServerEventArgs.ShowConfig(29622)] = 60;
			keywordsCache[ServerEventArgs.ShowConfig(29641)] = 61;
			keywordsCache[ServerEventArgs.ShowConfig(29666)] = 62;
			keywordsCache[ServerEventArgs.ShowConfig(29689)] = 63;
			keywordsCache[ServerEventArgs.ShowConfig(30413)] = 64;
			keywordsCache[ServerEventArgs.ShowConfig(29729)] = 65;
			keywordsCache[ServerEventArgs.ShowConfig(29732)] = 66;
			keywordsCache[ServerEventArgs.ShowConfig(29735)] = 67;
			keywordsCache[ServerEventArgs.ShowConfig(29738)] = 68;
			keywordsCache[ServerEventArgs.ShowConfig(29741)] = 69;
			keywordsCache[ServerEventArgs.ShowConfig(29744)] = 70;
			keywordsCache[ServerEventArgs.ShowConfig(29747)] = 71;
			keywordsCache[ServerEventArgs.ShowConfig(29750)] = 72;
			keywordsCache[ServerEventArgs.ShowConfig(29753)] = 73;
			keywordsCache[ServerEventArgs.ShowConfig(29756)] = 74;
			keywordsCache[ServerEventArgs.ShowConfig(29759)] = 75;
			keywordsCache[ServerEventArgs.ShowConfig(29762)] = 76;
			keywordsCache[ServerEventArgs.ShowConfig(29765)] = 77;
			keywordsCache[ServerEventArgs.ShowConfig(29768)] = 78;
			keywordsCache[ServerEventArgs.ShowConfig(29771)] = 79;
			keywordsCache[ServerEventArgs.ShowConfig(29774)] = 80;
			keywordsCache[ServerEventArgs.ShowConfig(29777)] = 81;
			keywordsCache[ServerEventArgs.ShowConfig(29780)] = 82;
			keywordsCache[ServerEventArgs.ShowConfig(29783)] = 83;
			keywordsCache[ServerEventArgs.ShowConfig(29786)] = 84;
			keywordsCache[ServerEventArgs.ShowConfig(29789)] = 85;
			keywordsCache[ServerEventArgs.ShowConfig(29792)] = 86;
			keywordsCache[ServerEventArgs.ShowConfig(29795)] = 87;
			keywordsCache[ServerEventArgs.ShowConfig(29798)] = 88;
			keywordsCache[ServerEventArgs.ShowConfig(29801)] = 89;
			keywordsCache[ServerEventArgs.ShowConfig(29804)] = 90;
			keywordsCache[ServerEventArgs.ShowConfig(29807)] = 91;
			keywordsCache[ServerEventArgs.ShowConfig(29826)] = 92;
			keywordsCache[ServerEventArgs.ShowConfig(29833)] = 93;
			keywordsCache[ServerEventArgs.ShowConfig(29854)] = 94;
			keywordsCache[ServerEventArgs.ShowConfig(30225)] = 95;
			keywordsCache[ServerEventArgs.ShowConfig(36199)] = 96;
			keywordsCache[ServerEventArgs.ShowConfig(30225)] = 97;
			keywordsCache[ServerEventArgs.ShowConfig(30238)] = 98;
			keywordsCache[ServerEventArgs.ShowConfig(29946)] = 99;
			keywordsCache[ServerEventArgs.ShowConfig(30267)] = 100;
			keywordsCache[ServerEventArgs.ShowConfig(30348)] = 101;
			keywordsCache[ServerEventArgs.ShowConfig(30145)] = 102;
			keywordsCache[ServerEventArgs.ShowConfig(30158)] = 103;
			keywordsCache[ServerEventArgs.ShowConfig(30435)] = 104;
			keywordsCache[ServerEventArgs.ShowConfig(30365)] = 105;
			keywordsCache[ServerEventArgs.ShowConfig(31459)] = 106;
			keywordsCache[ServerEventArgs.ShowConfig(30066)] = 107;
			keywordsCache[ServerEventArgs.ShowConfig(30667)] = 108;
			keywordsCache[ServerEventArgs.ShowConfig(30225)] = 109;
			keywordsCache[ServerEventArgs.ShowConfig(31572)] = 110;
			keywordsCache[ServerEventArgs.ShowConfig(30225)] = 111;
			keywordsCache[ServerEventArgs.ShowConfig(30225)] = 112;
			keywordsCache[ServerEventArgs.ShowConfig(29710)] = 113;
			keywordsCache[ServerEventArgs.ShowConfig(29209)] = 114;
			keywordsCache[ServerEventArgs.ShowConfig(30014)] = 115;
			keywordsCache[ServerEventArgs.ShowConfig(30292)] = 116;
			keywordsCache[ServerEventArgs.ShowConfig(30225)] = 117;
			keywordsCache[ServerEventArgs.ShowConfig(30132)] = 118;
			keywordsCache[ServerEventArgs.ShowConfig(30600)] = 119;
			keywordsCache[ServerEventArgs.ShowConfig(30456)] = 120;
			keywordsCache[ServerEventArgs.ShowConfig(30820)] = 121;
			keywordsCache[ServerEventArgs.ShowConfig(31924)] = 122;
			keywordsCache[ServerEventArgs.ShowConfig(30093)] = 123;
			keywordsCache[ServerEventArgs.ShowConfig(30745)] = 124;
			keywordsCache[ServerEventArgs.ShowConfig(30225)] = 125;
			keywordsCache[ServerEventArgs.ShowConfig(32037)] = 126;
			keywordsCache[ServerEventArgs.ShowConfig(31553)] = 127;
			keywordsCache[ServerEventArgs.ShowConfig(29875)] = 128;
			keywordsCache[ServerEventArgs.ShowConfig(29896)] = 129;
			keywordsCache[ServerEventArgs.ShowConfig(29905)] = 130;
			keywordsCache[ServerEventArgs.ShowConfig(29974)] = 131;
			keywordsCache[ServerEventArgs.ShowConfig(29939)] = 132;
			keywordsCache[ServerEventArgs.ShowConfig(30925)] = 133;
			keywordsCache[ServerEventArgs.ShowConfig(29959)] = 134;
			keywordsCache[ServerEventArgs.ShowConfig(30510)] = 135;
			keywordsCache[ServerEventArgs.ShowConfig(31101)] = 136;
			keywordsCache[ServerEventArgs.ShowConfig(30618)] = 137;
			keywordsCache[ServerEventArgs.ShowConfig(30039)] = 138;
			keywordsCache[ServerEventArgs.ShowConfig(30794)] = 139;
			keywordsCache[ServerEventArgs.ShowConfig(29307)] = 140;
			keywordsCache[ServerEventArgs.ShowConfig(31018)] = 141;
			keywordsCache[ServerEventArgs.ShowConfig(30467)] = 142;
			keywordsCache[ServerEventArgs.ShowConfig(30944)] = 143;
			keywordsCache[ServerEventArgs.ShowConfig(30861)] = 144;
			keywordsCache[ServerEventArgs.ShowConfig(30995)] = 145;
			keywordsCache[ServerEventArgs.ShowConfig(31074)] = 146;
			keywordsCache[ServerEventArgs.ShowConfig(30424)] = 147;
			keywordsCache[ServerEventArgs.ShowConfig(30815)] = 148;
			keywordsCache[ServerEventArgs.ShowConfig(30206)] = 149;
			keywordsCache[ServerEventArgs.ShowConfig(30177)] = 150;
			keywordsCache[ServerEventArgs.ShowConfig(30536)] = 151;
			keywordsCache[ServerEventArgs.ShowConfig(30771)] = 152;
			keywordsCache[ServerEventArgs.ShowConfig(30672)] = 153;
			keywordsCache[ServerEventArgs.ShowConfig(30319)] = 154;
			keywordsCache[ServerEventArgs.ShowConfig(30891)] = 155;
			keywordsCache[ServerEventArgs.ShowConfig(30846)] = 156;
			keywordsCache[ServerEventArgs.ShowConfig(30968)] = 157;
			keywordsCache[ServerEventArgs.ShowConfig(30388)] = 158;
			keywordsCache[ServerEventArgs.ShowConfig(31175)] = 159;
			keywordsCache[ServerEventArgs.ShowConfig(31120)] = 160;
			keywordsCache[ServerEventArgs.ShowConfig(31133)] = 161;
			keywordsCache[ServerEventArgs.ShowConfig(31199)] = 162;
			keywordsCache[ServerEventArgs.ShowConfig(31156)] = 163;
			keywordsCache[ServerEventArgs.ShowConfig(31188)] = 164;
			keywordsCache[ServerEventArgs.ShowConfig(30613)] = 165;
			keywordsCache[ServerEventArgs.ShowConfig(31212)] = 166;
			keywordsCache[ServerEventArgs.ShowConfig(31284)] = 167;
			keywordsCache[ServerEventArgs.ShowConfig(31229)] = 168;
			keywordsCache[ServerEventArgs.ShowConfig(31242)] = 169;
			keywordsCache[ServerEventArgs.ShowConfig(31265)] = 170;
			keywordsCache[ServerEventArgs.ShowConfig(31352)] = 171;
			keywordsCache[ServerEventArgs.ShowConfig(31297)] = 172;
			keywordsCache[ServerEventArgs.ShowConfig(31310)] = 173;
			keywordsCache[ServerEventArgs.ShowConfig(31333)] = 174;
			keywordsCache[ServerEventArgs.ShowConfig(30839)] = 175;
			keywordsCache[ServerEventArgs.ShowConfig(31365)] = 176;
			keywordsCache[ServerEventArgs.ShowConfig(31433)] = 177;
			keywordsCache[ServerEventArgs.ShowConfig(31378)] = 178;
			keywordsCache[ServerEventArgs.ShowConfig(31391)] = 179;
			keywordsCache[ServerEventArgs.ShowConfig(31446)] = 180;
			keywordsCache[ServerEventArgs.ShowConfig(31414)] = 181;
			keywordsCache[ServerEventArgs.ShowConfig(31057)] = 182;
			keywordsCache[ServerEventArgs.ShowConfig(30654)] = 183;
			keywordsCache[ServerEventArgs.ShowConfig(31527)] = 184;
			keywordsCache[ServerEventArgs.ShowConfig(31472)] = 185;
			keywordsCache[ServerEventArgs.ShowConfig(31485)] = 186;
			keywordsCache[ServerEventArgs.ShowConfig(31508)] = 187;
			keywordsCache[ServerEventArgs.ShowConfig(31540)] = 188;
			keywordsCache[ServerEventArgs.ShowConfig(30880)] = 189;
			keywordsCache[ServerEventArgs.ShowConfig(30750)] = 190;
			keywordsCache[ServerEventArgs.ShowConfig(31640)] = 191;
			keywordsCache[ServerEventArgs.ShowConfig(31585)] = 192;
			keywordsCache[ServerEventArgs.ShowConfig(31598)] = 193;
			keywordsCache[ServerEventArgs.ShowConfig(31664)] = 194;
			keywordsCache[ServerEventArgs.ShowConfig(31621)] = 195;
			keywordsCache[ServerEventArgs.ShowConfig(31653)] = 196;
			keywordsCache[ServerEventArgs.ShowConfig(30697)] = 197;
			keywordsCache[ServerEventArgs.ShowConfig(31677)] = 198;
			keywordsCache[ServerEventArgs.ShowConfig(31749)] = 199;
			keywordsCache[ServerEventArgs.ShowConfig(31694)] = 200;
			keywordsCache[ServerEventArgs.ShowConfig(31707)] = 201;
			keywordsCache[ServerEventArgs.ShowConfig(31730)] = 202;
			keywordsCache[ServerEventArgs.ShowConfig(31817)] = 203;
			keywordsCache[ServerEventArgs.ShowConfig(31762)] = 204;
			keywordsCache[ServerEventArgs.ShowConfig(31775)] = 205;
			keywordsCache[ServerEventArgs.ShowConfig(31798)] = 206;
			keywordsCache[ServerEventArgs.ShowConfig(31050)] = 207;
			keywordsCache[ServerEventArgs.ShowConfig(31830)] = 208;
			keywordsCache[ServerEventArgs.ShowConfig(31898)] = 209;
			keywordsCache[ServerEventArgs.ShowConfig(31843)] = 210;
			keywordsCache[ServerEventArgs.ShowConfig(31856)] = 211;
			keywordsCache[ServerEventArgs.ShowConfig(31911)] = 212;
			keywordsCache[ServerEventArgs.ShowConfig(31879)] = 213;
			keywordsCache[ServerEventArgs.ShowConfig(30912)] = 214;
			keywordsCache[ServerEventArgs.ShowConfig(30732)] = 215;
			keywordsCache[ServerEventArgs.ShowConfig(31992)] = 216;
			keywordsCache[ServerEventArgs.ShowConfig(31937)] = 217;
			keywordsCache[ServerEventArgs.ShowConfig(31950)] = 218;
			keywordsCache[ServerEventArgs.ShowConfig(31973)] = 219;
			keywordsCache[ServerEventArgs.ShowConfig(32005)] = 220;
			keywordsCache[ServerEventArgs.ShowConfig(30957)] = 221;
			keywordsCache[ServerEventArgs.ShowConfig(32018)] = 222;
		}
		/// <summary>
		/// Returns the one-element encoding-record array that AttachSolution builds; it holds
		/// whatever reasonInstance contained before AttachSolution has run.
		/// </summary>
		internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] ResolveVector
		{
			get
			{
				return reasonInstance;
			}
		}
		/// <summary>
		/// Selects this instance's name dictionary (childId) and data table (timerCache) from a
		/// name, then resets the bounding box and encoding record. PrintDockingPane depends on the
		/// pair chosen here.
		/// </summary>
		internal void AttachSolution(string namesAvailable)
		{
			// The first character is dropped before canonicalising, so an empty string throws and
			// a one-character string is looked up as empty. ClearToolbox always returns a row's
			// canonical first entry or its default name, never the raw input.
			namesAvailable = ClearToolbox(namesAvailable.Substring(1));
			if (namesAvailable == ServerEventArgs.ShowConfig(40721))
			{
				// Each branch assigns a dictionary together with the table its indices point into;
				// the two must stay paired, or lookups return data for the wrong name.
				childId = previousWindow;
				timerCache = @lock;
			}
			else if (namesAvailable == ServerEventArgs.ShowConfig(40740))
			{
				childId = nextFont;
				timerCache = variableInstance;
			}
			else if (namesAvailable == ServerEventArgs.ShowConfig(40769))
			{
				childId = nextGenerator;
				timerCache = fontLength;
			}
			else if (namesAvailable == ServerEventArgs.ShowConfig(40812))
			{
				childId = syncObjectToken;
				timerCache = timerInstance;
			}
			else if (namesAvailable == ServerEventArgs.ShowConfig(40847))
			{
				childId = fontInstance;
				timerCache = userDataMap;
			}
			else if (namesAvailable == ServerEventArgs.ShowConfig(40862))
			{
				childId = rootLine;
				timerCache = idPosition;
			}
			else if (namesAvailable == ServerEventArgs.ShowConfig(40887))
			{
				childId = urlAvailable;
				timerCache = managerAvailable;
			}
			else if (namesAvailable == ServerEventArgs.ShowConfig(40926))
			{
				// This dictionary is filled only by GenerateWindow, so that method must have run
				// before this branch is taken.
				childId = keywordsCache;
				timerCache = reasonSet;
			}
			else if (namesAvailable == ServerEventArgs.ShowConfig(40957))
			{
				childId = lastAddress;
				timerCache = previousAddress;
			}
			else if (namesAvailable == ServerEventArgs.ShowConfig(40980))
			{
				childId = nextAddress;
				timerCache = addressList;
			}
			else if (namesAvailable == ServerEventArgs.ShowConfig(41001))
			{
				childId = fontHeader;
				timerCache = generatorPosition;
			}
			else if (namesAvailable == ServerEventArgs.ShowConfig(41034))
			{
				childId = childQuery;
				timerCache = lastVariable;
			}
			else if (namesAvailable == ServerEventArgs.ShowConfig(40286))
			{
				// Only this branch and the next also set SplitTemplate and ShowAction. Every other
				// branch leaves those two values as they were.
				childId = logSet;
				timerCache = activeData;
				SplitTemplate = 4;
				ShowAction = ServerEventArgs.ShowConfig(40286);
			}
			else if (namesAvailable == ServerEventArgs.ShowConfig(40299))
			{
				childId = lastCancel;
				timerCache = sessionAvailable;
				SplitTemplate = 4;
				ShowAction = ServerEventArgs.ShowConfig(40299);
			}
			// The unit box from (0,0) to (1,1) is assigned whichever branch matched. If no branch
			// matched, childId and timerCache keep their earlier values.
			previousFont = new MivaFen.Rendering.Core.BoundingBox(0, 0, 1, 1);
			reasonInstance = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
			// A single record is built with platform 3, encoding 1 and big-endian Unicode without
			// a byte-order mark. It is shared by reasonInstance and lineInstance, so a change made
			// through one is seen through the other.
			MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable otfEncodingRecordTable = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
			otfEncodingRecordTable.PlatformID = 3;
			otfEncodingRecordTable.EncodingID = 1;
			otfEncodingRecordTable.Encoding = Core.Encodings.PdfFontEncoding.UnicodeBigUnmarked;
			reasonInstance[0] = otfEncodingRecordTable;
			lineInstance = otfEncodingRecordTable;
		}
		/// <summary>
		/// Remaps five specific code values to small byte values and passes every other value
		/// through unchanged. For example, 8211 becomes 150, 8220 becomes 147 and 65 stays 65.
		/// </summary>
		internal override int ShowForm(int namesAvailable)
		{
			// 8211 is tested before the switch, but the result is the same as if it were a sixth
			// case.
			if (namesAvailable != 8211)
			{
				switch (namesAvailable)
				{
				case 8216:
					namesAvailable = 145;
					break;
				case 8217:
					namesAvailable = 146;
					break;
				case 8220:
					namesAvailable = 147;
					break;
				case 8221:
					namesAvailable = 148;
					break;
				}
			}
			else
			{
				namesAvailable = 150;
			}
			return namesAvailable;
		}
		/// <summary>
		/// A new RegistrySerializer is built around this instance on every call, and the glyph is
		/// produced from the code and the path alone.
		/// </summary>
		protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition TestDeployment(int namesAvailable, double captionCache, MivaFen.Rendering.Core.ExtensibleGraphicPath namesID)
		{
			RegistrySerializer RegistrySerializer = new RegistrySerializer(this);
			return RegistrySerializer.ShowConfig(namesAvailable, namesID);
		}
		/// <summary>
		/// Maps a code below 256 to the data row stored for its name. It returns null when the code
		/// is 256 or more, when captionSet has no name at that position, or when childId does not
		/// contain the name. It relies on AttachSolution having set childId and timerCache.
		/// </summary>
		internal byte[] PrintDockingPane(int namesAvailable)
		{
			byte[] result = null;
			if (namesAvailable < 256)
			{
				string text = null;
				text = captionSet[namesAvailable];
				if (text != null)
				{
					int lastLocation = 0;
					// The index from childId is used directly to address timerCache, so every
					// value in the selected dictionary must be a valid position in the paired
					// table.
					if (childId.TryGetValue(text, out lastLocation))
					{
						result = timerCache[lastLocation];
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Searches captionSet in order and returns the position of the first exact match. A name
		/// that is not found also yields 0, so a miss cannot be told apart from a name at position
		/// 0.
		/// </summary>
		internal override int HideNode(string namesAvailable)
		{
			int result = 0;
			for (int i = 0; i < captionSet.Length; i++)
			{
				if (captionSet[i] == namesAvailable)
				{
					result = i;
					break;
				}
			}
			return result;
		}
		/// <summary>
		/// Static counterpart of AttachSolution: it picks an integer table and dictionary from the
		/// same canonical names, then builds a flat array of 256 triples (code, code, value). For
		/// example, if captionCache[65] names an entry whose index is 34 and array[34] is 600, then
		/// positions 195, 196 and 197 hold 65, 65 and 600.
		/// </summary>
		internal static int[] UncheckLine(string namesAvailable, string[] captionCache)
		{
			// The defaults match the first branch, so a canonical name that no branch matches
			// produces the same result as that branch.
			int[] array = propStoreCollection;
			int[] array2 = null;
			System.Collections.Generic.Dictionary<string, int> dictionary = previousWindow;
			// As in AttachSolution, the first character is removed before canonicalising, and an
			// empty input throws.
			namesAvailable = ClearToolbox(namesAvailable.Substring(1));
			if (namesAvailable == ServerEventArgs.ShowConfig(40721))
			{
				array = propStoreCollection;
				dictionary = previousWindow;
			}
			else if (namesAvailable == ServerEventArgs.ShowConfig(40740))
			{
				array = sessionEnabled;
				dictionary = nextFont;
			}
			else if (namesAvailable == ServerEventArgs.ShowConfig(40769))
			{
				array = lockAvailable;
				dictionary = nextGenerator;
			}
			else if (namesAvailable == ServerEventArgs.ShowConfig(40812))
			{
				array = optionsMap;
				dictionary = syncObjectToken;
			}
			else if (namesAvailable == ServerEventArgs.ShowConfig(40847))
			{
				array = childFilter;
				dictionary = fontInstance;
			}
			else if (namesAvailable == ServerEventArgs.ShowConfig(40862))
			{
				array = previousLock;
				dictionary = rootLine;
			}
			else if (namesAvailable == ServerEventArgs.ShowConfig(40887))
			{
				array = lastCategory;
				dictionary = urlAvailable;
			}
			else if (namesAvailable == ServerEventArgs.ShowConfig(40926))
			{
				array = managerHandle;
				dictionary = keywordsCache;
			}
			else if (namesAvailable == ServerEventArgs.ShowConfig(40957))
			{
				array = currentFilter;
				dictionary = lastAddress;
			}
			else if (namesAvailable == ServerEventArgs.ShowConfig(40980))
			{
				array = lineMap;
				dictionary = nextAddress;
			}
			else if (namesAvailable == ServerEventArgs.ShowConfig(41001))
			{
				array = reasonCache;
				dictionary = fontHeader;
			}
			else if (namesAvailable == ServerEventArgs.ShowConfig(41034))
			{
				array = childCategory;
				dictionary = childQuery;
			}
			else if (namesAvailable == ServerEventArgs.ShowConfig(40286))
			{
				array = lineCount;
				dictionary = logSet;
			}
			else if (namesAvailable == ServerEventArgs.ShowConfig(40299))
			{
				array = parentLog;
				dictionary = lastCancel;
			}
			double num = 0.0;
			// When the selected table is null, no triples are built and null is returned.
			if (array != null)
			{
				// 768 is 3 × 256, one triple for each code from 0 to 255. captionCache must
				// therefore hold at least 256 entries, or the loop throws.
				array2 = new int[768];
				for (int i = 0; i < 256; i++)
				{
					// num is reset on every pass, so a code with no name or an unknown name gets 0
					// rather than the value from the previous code.
					num = 0.0;
					string text = captionCache[i];
					if (text != null)
					{
						int lastLocation = 0;
						if (dictionary.TryGetValue(text, out lastLocation))
						{
							num = array[lastLocation];
						}
					}
					array2[3 * i] = i;
					array2[3 * i + 1] = i;
					// The table value is read into a double and cast back to int; since it comes
					// from an int array, the value comes back unchanged.
					array2[3 * i + 2] = (int)num;
				}
			}
			return array2;
		}
		/// <summary>
		/// Reports whether a name, after the same cleanup that ClearToolbox applies, appears
		/// anywhere in a row of managerCache.
		/// </summary>
		internal static bool CloseOptions(string namesAvailable)
		{
			// Only one character is removed when the name starts with the prefix string. Unlike
			// AttachSolution, a name without it is not trimmed.
			if (namesAvailable.StartsWith(ServerEventArgs.ShowConfig(41059)))
			{
				namesAvailable = namesAvailable.Substring(1);
			}
			// Every occurrence of this string is removed before matching, so names that differ
			// only by it are treated as equal.
			namesAvailable = namesAvailable.Replace(ServerEventArgs.ShowConfig(41062), "");
			for (int i = 0; i < managerCache.Length; i++)
			{
				// Array.IndexOf compares with string equality, so matching is exact and
				// case-sensitive.
				if (System.Array.IndexOf<string>(managerCache[i], namesAvailable) != -1)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Canonicalises a name: it removes the same string that CloseOptions removes and returns
		/// the first entry of the first managerCache row containing the result. That first entry is
		/// the canonical name compared against the branches of AttachSolution and UncheckLine.
		/// </summary>
		internal static string ClearToolbox(string namesAvailable)
		{
			// This initial value is always overwritten, either by a row's first entry or by the
			// default name below.
			string result = namesAvailable;
			namesAvailable = namesAvailable.Replace(ServerEventArgs.ShowConfig(41062), "");
			bool flag = false;
			for (int i = 0; i < managerCache.Length; i++)
			{
				if (System.Array.IndexOf<string>(managerCache[i], namesAvailable) != -1)
				{
					// The first matching row wins, so a name present in several rows always maps
					// to the earliest one.
					result = managerCache[i][0];
					flag = true;
					break;
				}
			}
			// Unknown names fall back to the default name, which selects the first branch in
			// AttachSolution and UncheckLine.
			if (!flag)
			{
				result = ServerEventArgs.ShowConfig(40721);
			}
			return result;
		}
	}
}
