/*
 * Resolves a name to one of a fixed set of built-in tables and serves per-code data and widths
 * from the table it picks. AllocateAssistant turns the name into the first entry of its group in
 * containerHeader (through ExitAssistant), selects a matching name-to-index map and byte-array
 * list, and sets up one encoding record. TogglePackage then looks up a code's name in uriHeader,
 * gets its index from the chosen map and returns that entry. EditIcon is static and keeps no
 * selection; it builds a 256-entry code/code/width table from the caller's names. InsertQueue
 * fills addressInitialized, the map that the ShowVector(42546) branch selects in both of these
 * methods.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class AssistantHelper : EmulatorDictionary
	{
		/// <summary>
		/// Replaces addressInitialized with a new dictionary that maps each name to its slot index,
		/// from 0 to 222, in the arrays paired with it (logAvailable and sessionInstance). The
		/// indexer overwrites an existing key. If two calls below return the same string, the index
		/// assigned later is the one kept, and the earlier index has no name pointing to it. The
		/// map must be filled before AllocateAssistant or EditIcon selects it, or the lookups in
		/// TogglePackage and EditIcon see a null map.
		/// </summary>
		private static void InsertQueue ()
		{
			addressInitialized = new Dictionary<string, int> ();
			addressInitialized [CommandResolver.ShowVector (30922)] = 0;
			addressInitialized [CommandResolver.ShowVector (30933)] = 1;
			addressInitialized [CommandResolver.ShowVector (30946)] = 2;
			addressInitialized [CommandResolver.ShowVector (30963)] = 3;
			addressInitialized [CommandResolver.ShowVector (30984)] = 4;
			addressInitialized [CommandResolver.ShowVector (30997)] = 5;
			addressInitialized [CommandResolver.ShowVector (31012)] = 6;
			addressInitialized [CommandResolver.ShowVector (31807)] = 7;
			addressInitialized [CommandResolver.ShowVector (31052)] = 8;
			addressInitialized [CommandResolver.ShowVector (31071)] = 9;
			addressInitialized [CommandResolver.ShowVector (31092)] = 10;
			addressInitialized [CommandResolver.ShowVector (31109)] = 11;
			addressInitialized [CommandResolver.ShowVector (31118)] = 12;
			addressInitialized [CommandResolver.ShowVector (31129)] = 13;
			addressInitialized [CommandResolver.ShowVector (31142)] = 14;
			addressInitialized [CommandResolver.ShowVector (31155)] = 15;
			addressInitialized [CommandResolver.ShowVector (31166)] = 16;
			addressInitialized [CommandResolver.ShowVector (31175)] = 17;
			addressInitialized [CommandResolver.ShowVector (31182)] = 18;
			addressInitialized [CommandResolver.ShowVector (31189)] = 19;
			addressInitialized [CommandResolver.ShowVector (31200)] = 20;
			addressInitialized [CommandResolver.ShowVector (31209)] = 21;
			addressInitialized [CommandResolver.ShowVector (31218)] = 22;
			addressInitialized [CommandResolver.ShowVector (31225)] = 23;
			addressInitialized [CommandResolver.ShowVector (31236)] = 24;
			addressInitialized [CommandResolver.ShowVector (31247)] = 25;
			addressInitialized [CommandResolver.ShowVector (31256)] = 26;
			addressInitialized [CommandResolver.ShowVector (31267)] = 27;
			addressInitialized [CommandResolver.ShowVector (31286)] = 28;
			addressInitialized [CommandResolver.ShowVector (31295)] = 29;
			addressInitialized [CommandResolver.ShowVector (31306)] = 30;
			addressInitialized [CommandResolver.ShowVector (31321)] = 31;
			addressInitialized [CommandResolver.ShowVector (31338)] = 32;
			addressInitialized [CommandResolver.ShowVector (31343)] = 33;
			addressInitialized [CommandResolver.ShowVector (31346)] = 34;
			addressInitialized [CommandResolver.ShowVector (31349)] = 35;
			addressInitialized [CommandResolver.ShowVector (31352)] = 36;
			addressInitialized [CommandResolver.ShowVector (31355)] = 37;
			addressInitialized [CommandResolver.ShowVector (31358)] = 38;
			addressInitialized [CommandResolver.ShowVector (31361)] = 39;
			addressInitialized [CommandResolver.ShowVector (166)] = 40;
			addressInitialized [CommandResolver.ShowVector (31364)] = 41;
			addressInitialized [CommandResolver.ShowVector (31367)] = 42;
			addressInitialized [CommandResolver.ShowVector (31370)] = 43;
			addressInitialized [CommandResolver.ShowVector (31373)] = 44;
			addressInitialized [CommandResolver.ShowVector (31376)] = 45;
			addressInitialized [CommandResolver.ShowVector (31379)] = 46;
			addressInitialized [CommandResolver.ShowVector (31382)] = 47;
			addressInitialized [CommandResolver.ShowVector (31385)] = 48;
			addressInitialized [CommandResolver.ShowVector (31388)] = 49;
			addressInitialized [CommandResolver.ShowVector (31391)] = 50;
			addressInitialized [CommandResolver.ShowVector (31394)] = 51;
			addressInitialized [CommandResolver.ShowVector (31397)] = 52;
			addressInitialized [CommandResolver.ShowVector (31400)] = 53;
			addressInitialized [CommandResolver.ShowVector (163)] = 54;
			addressInitialized [CommandResolver.ShowVector (31403)] = 55;
			addressInitialized [CommandResolver.ShowVector (31406)] = 56;
			addressInitialized [CommandResolver.ShowVector (31409)] = 57;
			addressInitialized [CommandResolver.ShowVector (31412)] = 58;
			addressInitialized [CommandResolver.ShowVector (31415)] = 59;
			addressInitialized [CommandResolver.ShowVector (31438)] = 60;
			addressInitialized [CommandResolver.ShowVector (31457)] = 61;
			addressInitialized [CommandResolver.ShowVector (31482)] = 62;
			addressInitialized [CommandResolver.ShowVector (31505)] = 63;
			addressInitialized [CommandResolver.ShowVector (32229)] = 64;
			addressInitialized [CommandResolver.ShowVector (31545)] = 65;
			addressInitialized [CommandResolver.ShowVector (31548)] = 66;
			addressInitialized [CommandResolver.ShowVector (31551)] = 67;
			addressInitialized [CommandResolver.ShowVector (31554)] = 68;
			addressInitialized [CommandResolver.ShowVector (31557)] = 69;
			addressInitialized [CommandResolver.ShowVector (31560)] = 70;
			addressInitialized [CommandResolver.ShowVector (31563)] = 71;
			addressInitialized [CommandResolver.ShowVector (31566)] = 72;
			addressInitialized [CommandResolver.ShowVector (31569)] = 73;
			addressInitialized [CommandResolver.ShowVector (31572)] = 74;
			addressInitialized [CommandResolver.ShowVector (31575)] = 75;
			addressInitialized [CommandResolver.ShowVector (31578)] = 76;
			addressInitialized [CommandResolver.ShowVector (31581)] = 77;
			addressInitialized [CommandResolver.ShowVector (31584)] = 78;
			addressInitialized [CommandResolver.ShowVector (31587)] = 79;
			addressInitialized [CommandResolver.ShowVector (31590)] = 80;
			addressInitialized [CommandResolver.ShowVector (31593)] = 81;
			addressInitialized [CommandResolver.ShowVector (31596)] = 82;
			addressInitialized [CommandResolver.ShowVector (31599)] = 83;
			addressInitialized [CommandResolver.ShowVector (31602)] = 84;
			addressInitialized [CommandResolver.ShowVector (31605)] = 85;
			addressInitialized [CommandResolver.ShowVector (31608)] = 86;
			addressInitialized [CommandResolver.ShowVector (31611)] = 87;
			addressInitialized [CommandResolver.ShowVector (31614)] = 88;
			addressInitialized [CommandResolver.ShowVector (31617)] = 89;
			addressInitialized [CommandResolver.ShowVector (31620)] = 90;
			addressInitialized [CommandResolver.ShowVector (31623)] = 91;
			addressInitialized [CommandResolver.ShowVector (31642)] = 92;
			addressInitialized [CommandResolver.ShowVector (31649)] = 93;
			addressInitialized [CommandResolver.ShowVector (31670)] = 94;
			addressInitialized [CommandResolver.ShowVector (32041)] = 95;
			addressInitialized [CommandResolver.ShowVector (38015)] = 96;
			addressInitialized [CommandResolver.ShowVector (32041)] = 97;
			addressInitialized [CommandResolver.ShowVector (32054)] = 98;
			addressInitialized [CommandResolver.ShowVector (31762)] = 99;
			addressInitialized [CommandResolver.ShowVector (32083)] = 100;
			addressInitialized [CommandResolver.ShowVector (32164)] = 101;
			addressInitialized [CommandResolver.ShowVector (31961)] = 102;
			addressInitialized [CommandResolver.ShowVector (31974)] = 103;
			addressInitialized [CommandResolver.ShowVector (32251)] = 104;
			addressInitialized [CommandResolver.ShowVector (32181)] = 105;
			addressInitialized [CommandResolver.ShowVector (33275)] = 106;
			addressInitialized [CommandResolver.ShowVector (31882)] = 107;
			addressInitialized [CommandResolver.ShowVector (32483)] = 108;
			addressInitialized [CommandResolver.ShowVector (32041)] = 109;
			addressInitialized [CommandResolver.ShowVector (33388)] = 110;
			addressInitialized [CommandResolver.ShowVector (32041)] = 111;
			addressInitialized [CommandResolver.ShowVector (32041)] = 112;
			addressInitialized [CommandResolver.ShowVector (31526)] = 113;
			addressInitialized [CommandResolver.ShowVector (31031)] = 114;
			addressInitialized [CommandResolver.ShowVector (31830)] = 115;
			addressInitialized [CommandResolver.ShowVector (32108)] = 116;
			addressInitialized [CommandResolver.ShowVector (32041)] = 117;
			addressInitialized [CommandResolver.ShowVector (31948)] = 118;
			addressInitialized [CommandResolver.ShowVector (32416)] = 119;
			addressInitialized [CommandResolver.ShowVector (32272)] = 120;
			addressInitialized [CommandResolver.ShowVector (32636)] = 121;
			addressInitialized [CommandResolver.ShowVector (33740)] = 122;
			addressInitialized [CommandResolver.ShowVector (31909)] = 123;
			addressInitialized [CommandResolver.ShowVector (32561)] = 124;
			addressInitialized [CommandResolver.ShowVector (32041)] = 125;
			addressInitialized [CommandResolver.ShowVector (33853)] = 126;
			addressInitialized [CommandResolver.ShowVector (33369)] = 127;
			addressInitialized [CommandResolver.ShowVector (31691)] = 128;
			addressInitialized [CommandResolver.ShowVector (31712)] = 129;
			addressInitialized [CommandResolver.ShowVector (31721)] = 130;
			addressInitialized [CommandResolver.ShowVector (31790)] = 131;
			addressInitialized [CommandResolver.ShowVector (31755)] = 132;
			addressInitialized [CommandResolver.ShowVector (32741)] = 133;
			addressInitialized [CommandResolver.ShowVector (31775)] = 134;
			addressInitialized [CommandResolver.ShowVector (32326)] = 135;
			addressInitialized [CommandResolver.ShowVector (32917)] = 136;
			addressInitialized [CommandResolver.ShowVector (32434)] = 137;
			addressInitialized [CommandResolver.ShowVector (31855)] = 138;
			addressInitialized [CommandResolver.ShowVector (32610)] = 139;
			addressInitialized [CommandResolver.ShowVector (31129)] = 140;
			addressInitialized [CommandResolver.ShowVector (32834)] = 141;
			addressInitialized [CommandResolver.ShowVector (32283)] = 142;
			addressInitialized [CommandResolver.ShowVector (32760)] = 143;
			addressInitialized [CommandResolver.ShowVector (32677)] = 144;
			addressInitialized [CommandResolver.ShowVector (32811)] = 145;
			addressInitialized [CommandResolver.ShowVector (32890)] = 146;
			addressInitialized [CommandResolver.ShowVector (32240)] = 147;
			addressInitialized [CommandResolver.ShowVector (32631)] = 148;
			addressInitialized [CommandResolver.ShowVector (32022)] = 149;
			addressInitialized [CommandResolver.ShowVector (31993)] = 150;
			addressInitialized [CommandResolver.ShowVector (32352)] = 151;
			addressInitialized [CommandResolver.ShowVector (32587)] = 152;
			addressInitialized [CommandResolver.ShowVector (32488)] = 153;
			addressInitialized [CommandResolver.ShowVector (32135)] = 154;
			addressInitialized [CommandResolver.ShowVector (32707)] = 155;
			addressInitialized [CommandResolver.ShowVector (32662)] = 156;
			addressInitialized [CommandResolver.ShowVector (32784)] = 157;
			addressInitialized [CommandResolver.ShowVector (32204)] = 158;
			addressInitialized [CommandResolver.ShowVector (32991)] = 159;
			addressInitialized [CommandResolver.ShowVector (32936)] = 160;
			addressInitialized [CommandResolver.ShowVector (32949)] = 161;
			addressInitialized [CommandResolver.ShowVector (33015)] = 162;
			addressInitialized [CommandResolver.ShowVector (32972)] = 163;
			addressInitialized [CommandResolver.ShowVector (33004)] = 164;
			addressInitialized [CommandResolver.ShowVector (32429)] = 165;
			addressInitialized [CommandResolver.ShowVector (33028)] = 166;
			addressInitialized [CommandResolver.ShowVector (33100)] = 167;
			addressInitialized [CommandResolver.ShowVector (33045)] = 168;
			addressInitialized [CommandResolver.ShowVector (33058)] = 169;
			addressInitialized [CommandResolver.ShowVector (33081)] = 170;
			addressInitialized [CommandResolver.ShowVector (33168)] = 171;
			addressInitialized [CommandResolver.ShowVector (33113)] = 172;
			addressInitialized [CommandResolver.ShowVector (33126)] = 173;
			addressInitialized [CommandResolver.ShowVector (33149)] = 174;
			addressInitialized [CommandResolver.ShowVector (32655)] = 175;
			addressInitialized [CommandResolver.ShowVector (33181)] = 176;
			addressInitialized [CommandResolver.ShowVector (33249)] = 177;
			addressInitialized [CommandResolver.ShowVector (33194)] = 178;
			addressInitialized [CommandResolver.ShowVector (33207)] = 179;
			addressInitialized [CommandResolver.ShowVector (33262)] = 180;
			addressInitialized [CommandResolver.ShowVector (33230)] = 181;
			addressInitialized [CommandResolver.ShowVector (32873)] = 182;
			addressInitialized [CommandResolver.ShowVector (32470)] = 183;
			addressInitialized [CommandResolver.ShowVector (33343)] = 184;
			addressInitialized [CommandResolver.ShowVector (33288)] = 185;
			addressInitialized [CommandResolver.ShowVector (33301)] = 186;
			addressInitialized [CommandResolver.ShowVector (33324)] = 187;
			addressInitialized [CommandResolver.ShowVector (33356)] = 188;
			addressInitialized [CommandResolver.ShowVector (32696)] = 189;
			addressInitialized [CommandResolver.ShowVector (32566)] = 190;
			addressInitialized [CommandResolver.ShowVector (33456)] = 191;
			addressInitialized [CommandResolver.ShowVector (33401)] = 192;
			addressInitialized [CommandResolver.ShowVector (33414)] = 193;
			addressInitialized [CommandResolver.ShowVector (33480)] = 194;
			addressInitialized [CommandResolver.ShowVector (33437)] = 195;
			addressInitialized [CommandResolver.ShowVector (33469)] = 196;
			addressInitialized [CommandResolver.ShowVector (32513)] = 197;
			addressInitialized [CommandResolver.ShowVector (33493)] = 198;
			addressInitialized [CommandResolver.ShowVector (33565)] = 199;
			addressInitialized [CommandResolver.ShowVector (33510)] = 200;
			addressInitialized [CommandResolver.ShowVector (33523)] = 201;
			addressInitialized [CommandResolver.ShowVector (33546)] = 202;
			addressInitialized [CommandResolver.ShowVector (33633)] = 203;
			addressInitialized [CommandResolver.ShowVector (33578)] = 204;
			addressInitialized [CommandResolver.ShowVector (33591)] = 205;
			addressInitialized [CommandResolver.ShowVector (33614)] = 206;
			addressInitialized [CommandResolver.ShowVector (32866)] = 207;
			addressInitialized [CommandResolver.ShowVector (33646)] = 208;
			addressInitialized [CommandResolver.ShowVector (33714)] = 209;
			addressInitialized [CommandResolver.ShowVector (33659)] = 210;
			addressInitialized [CommandResolver.ShowVector (33672)] = 211;
			addressInitialized [CommandResolver.ShowVector (33727)] = 212;
			addressInitialized [CommandResolver.ShowVector (33695)] = 213;
			addressInitialized [CommandResolver.ShowVector (32728)] = 214;
			addressInitialized [CommandResolver.ShowVector (32548)] = 215;
			addressInitialized [CommandResolver.ShowVector (33808)] = 216;
			addressInitialized [CommandResolver.ShowVector (33753)] = 217;
			addressInitialized [CommandResolver.ShowVector (33766)] = 218;
			addressInitialized [CommandResolver.ShowVector (33789)] = 219;
			addressInitialized [CommandResolver.ShowVector (33821)] = 220;
			addressInitialized [CommandResolver.ShowVector (32773)] = 221;
			addressInitialized [CommandResolver.ShowVector (33834)] = 222;
		}

		/// <summary>
		/// Gives callers the encoding record array. AllocateAssistant fills it with a single
		/// record.
		/// </summary>
		internal override OtfEncodingRecordTable[] LoadBuilder
		{
			get { return keywordsID; }
		}

		/// <summary>
		/// Always drops the first character before resolving the name, so an empty string throws,
		/// and a one-character string resolves as "". ExitAssistant returns the first entry of the
		/// matching group, or the ShowVector(42341) name when nothing matches. The branches
		/// therefore compare against group-head names only. When a group head matches no branch,
		/// variablePosition and dataList keep whatever they held before. TogglePackage reads both
		/// fields, so call this method first.
		/// </summary>
		internal void AllocateAssistant (string previousMessage)
		{
			previousMessage = ExitAssistant (previousMessage.Substring (1));
			if (previousMessage == CommandResolver.ShowVector (42341)) {
				variablePosition = cancelMap;
				dataList = versionID;
			} else if (previousMessage == CommandResolver.ShowVector (42360)) {
				variablePosition = lastTimer;
				dataList = propStoreHandle;
			} else if (previousMessage == CommandResolver.ShowVector (42389)) {
				variablePosition = optionsID;
				dataList = lastPath;
			} else if (previousMessage == CommandResolver.ShowVector (42432)) {
				variablePosition = nodeDisposed;
				dataList = wrapperEnabled;
			} else if (previousMessage == CommandResolver.ShowVector (42467)) {
				variablePosition = propStoreAvailable;
				dataList = lastOptions;
			} else if (previousMessage == CommandResolver.ShowVector (42482)) {
				variablePosition = containerInitialized;
				dataList = variableAvailable;
			} else if (previousMessage == CommandResolver.ShowVector (42507)) {
				variablePosition = previousVariable;
				dataList = lastNames;
			} else if (previousMessage == CommandResolver.ShowVector (42546)) {
				variablePosition = addressInitialized;
				dataList = logAvailable;
			} else if (previousMessage == CommandResolver.ShowVector (42577)) {
				variablePosition = activeFont;
				dataList = nodeList;
			} else if (previousMessage == CommandResolver.ShowVector (42600)) {
				variablePosition = wrapperHandle;
				dataList = captionPosition;
			} else if (previousMessage == CommandResolver.ShowVector (42621)) {
				variablePosition = valuesHeader;
				dataList = userDataInstance;
			} else if (previousMessage == CommandResolver.ShowVector (42654)) {
				variablePosition = nextVersion;
				dataList = captionCache;
			} else if (previousMessage == CommandResolver.ShowVector (42102)) {
				variablePosition = valuesHandle;
				dataList = childOutput;
				BuildPane = 4;
				SaveBitmap = CommandResolver.ShowVector (42102);
			} else if (previousMessage == CommandResolver.ShowVector (42115)) {
				variablePosition = queryMap;
				dataList = queryHandle;
				BuildPane = 4;
				SaveBitmap = CommandResolver.ShowVector (42115);
			}

			// Everything from here runs for every input, whether or not a branch matched. The
			// bounding box is reset to the 0,0 to 1,1 unit square, and keywordsID is rebuilt with
			// a single record. The same record object is also kept in uriDisposed, so a change
			// made through either reference shows in both.
			containerEnabled = new BoundingBox (0, 0, 1, 1);
			keywordsID = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable record = new OtfEncodingRecordTable ();
			// Platform 3 with encoding 1 is the OpenType cmap pair for Windows Unicode BMP.
			record.PlatformID = (ushort) 3;
			record.EncodingID = (ushort) 1;
			record.Encoding = (PdfFontEncoding) 2;
			keywordsID [0] = record;
			uriDisposed = record;
		}

		/// <summary>
		/// Remaps six input values to smaller numbers, and every other value passes through
		/// unchanged. For example, 8211 returns 150, 8212 returns 151, 8216 returns 145 and 8221
		/// returns 148, while 65 or 8213 returns the same number it was given. The first test is
		/// pulled out of the switch, but it behaves like one more case.
		/// </summary>
		internal override int AddDialog (int previousMessage)
		{
			if (previousMessage != 8211) {
				switch (previousMessage) {
				case 8212:
					previousMessage = 151;
					break;
				case 8216:
					previousMessage = 145;
					break;
				case 8217:
					previousMessage = 146;
					break;
				case 8220:
					previousMessage = 147;
					break;
				case 8221:
					previousMessage = 148;
					break;
				}
			} else {
				previousMessage = 150;
			}

			return previousMessage;
		}

		/// <summary>
		/// A new VectorDictionary is built around this instance on every call. The code and the
		/// path are handed to it, and it produces the glyph.
		/// </summary>
		protected override GlyphDefinition ToggleNetwork (int previousMessage, double firstColor, ExtensibleGraphicPath generatorList)
		{
			VectorDictionary dictionary = new VectorDictionary (this);
			return dictionary.ShowVector (previousMessage, generatorList);
		}

		/// <summary>
		/// Resolution takes two steps: the code is looked up in uriHeader to get a name, and the
		/// name is looked up in variablePosition to get an index into dataList. The result is null
		/// when the code is 256 or more, when the slot holds no name, or when the selected map
		/// lacks the name. A negative code throws from the array index. The lookup relies on
		/// AllocateAssistant having chosen variablePosition and dataList.
		/// </summary>
		internal byte[] TogglePackage (int previousMessage)
		{
			byte[] result = null;
			if (previousMessage < 256) {
				string glyphName = null;
				glyphName = uriHeader [previousMessage];
				if (glyphName != null) {
					int index = 0;
					if (variablePosition.TryGetValue (glyphName, out index)) {
						result = dataList [index];
					}
				}
			}

			return result;
		}

		/// <summary>
		/// A linear search that returns the first position whose name equals the argument, compared
		/// as ordinary string equality. When nothing matches it returns 0, so a miss cannot be told
		/// apart from a match at position 0.
		/// </summary>
		internal override int EnableBuilder (string previousMessage)
		{
			int result = 0;
			for (int i = 0; i < uriHeader.Length; i++) {
				if (uriHeader [i] == previousMessage) {
					result = i;
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Uses the same name resolution and branch order as AllocateAssistant, but picks a width
		/// array instead of byte data. It writes nothing to instance fields, so it can run without
		/// a prior selection. An unmatched group head falls back to rootUri with cancelMap, which
		/// is the same pair as the first branch.
		/// </summary>
		internal static int[] EditIcon (string previousMessage, string[] firstColor)
		{
			int[] widths = rootUri;
			int[] result = null;
			Dictionary<string, int> map = cancelMap;
			previousMessage = ExitAssistant (previousMessage.Substring (1));
			if (previousMessage == CommandResolver.ShowVector (42341)) {
				widths = rootUri;
				map = cancelMap;
			} else if (previousMessage == CommandResolver.ShowVector (42360)) {
				widths = rootReason;
				map = lastTimer;
			} else if (previousMessage == CommandResolver.ShowVector (42389)) {
				widths = parentSession;
				map = optionsID;
			} else if (previousMessage == CommandResolver.ShowVector (42432)) {
				widths = generator;
				map = nodeDisposed;
			} else if (previousMessage == CommandResolver.ShowVector (42467)) {
				widths = lastVersion;
				map = propStoreAvailable;
			} else if (previousMessage == CommandResolver.ShowVector (42482)) {
				widths = timerPosition;
				map = containerInitialized;
			} else if (previousMessage == CommandResolver.ShowVector (42507)) {
				widths = currentUri;
				map = previousVariable;
			} else if (previousMessage == CommandResolver.ShowVector (42546)) {
				widths = sessionInstance;
				map = addressInitialized;
			} else if (previousMessage == CommandResolver.ShowVector (42577)) {
				widths = keywordsMap;
				map = activeFont;
			} else if (previousMessage == CommandResolver.ShowVector (42600)) {
				widths = namesAvailable;
				map = wrapperHandle;
			} else if (previousMessage == CommandResolver.ShowVector (42621)) {
				widths = userDataList;
				map = valuesHeader;
			} else if (previousMessage == CommandResolver.ShowVector (42654)) {
				widths = addressCollection;
				map = nextVersion;
			} else if (previousMessage == CommandResolver.ShowVector (42102)) {
				widths = currentValues;
				map = valuesHandle;
			} else if (previousMessage == CommandResolver.ShowVector (42115)) {
				widths = uriPosition;
				map = queryMap;
			}

			// Output is 768 ints, which is 256 triples of (code, code, width). For example, if
			// firstColor[65] is a name found at index 10 and widths[10] is 722, then result[195]
			// and result[196] are 65 and result[197] is 722. Codes with a null name or a name
			// missing from the map get width 0. firstColor must hold at least 256 entries, or the
			// loop throws.
			double width = 0d;
			if (widths != null) {
				result = new int[768];
				for (int code = 0; code < 256; code++) {
					width = 0d;
					string name = firstColor [code];
					if (name != null) {
						int index = 0;
						if (map.TryGetValue (name, out index)) {
							width = (double) widths [index];
						}
					}

					result [3 * code] = code;
					result [3 * code + 1] = code;
					result [3 * code + 2] = (int) width;
				}
			}

			return result;
		}

		/// <summary>
		/// Unlike AllocateAssistant, this strips the first character only when it matches the
		/// ShowVector(1) prefix. It then removes every occurrence of the ShowVector(42679)
		/// substring. The test checks every member of each group, not only the group head, so any
		/// alias in a group counts as a match.
		/// </summary>
		internal static bool UnregisterNetwork (string previousMessage)
		{
			if (previousMessage.StartsWith (CommandResolver.ShowVector (1))) {
				previousMessage = previousMessage.Substring (1);
			}

			previousMessage = previousMessage.Replace (CommandResolver.ShowVector (42679), "");
			for (int i = 0; i < containerHeader.Length; i++) {
				if (Array.IndexOf (containerHeader [i], previousMessage)!= - 1) {
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// The stripped name is only used for the search. When a group contains it, the result is
		/// that group's first element, so every alias in a group resolves to the same head name.
		/// When no group contains it, the result is the ShowVector(42341) name, which is the first
		/// and default branch in AllocateAssistant and EditIcon. A null argument throws on Replace.
		/// </summary>
		internal static string ExitAssistant (string previousMessage)
		{
			string result = previousMessage;
			previousMessage = previousMessage.Replace (CommandResolver.ShowVector (42679), "");
			bool found = false;
			for (int i = 0; i < containerHeader.Length; i++) {
				// Array.IndexOf compares whole strings, so a substring of a name does not match.
				// The loop stops at the first group that matches, so when a name appears in more
				// than one group, the earlier group wins.
				if (Array.IndexOf (containerHeader [i], previousMessage) != - 1) {
					result = containerHeader [i] [0];
					found = true;
					break;
				}
			}

			if (!found) {
				result = CommandResolver.ShowVector (42341);
			}

			return result;
		}

	}
}
