/*
 * Maps glyph names to per-code data for a single-byte font encoding, choosing among fourteen pairs
 * of name-to-index dictionaries and companion tables by a normalized font name. ReplaceVector
 * normalizes a name by finding the group in variableInitialized that contains it, and both
 * SavePath and OrderVector branch on that result. SavePath stores the chosen dictionary and table
 * in the instance fields previousFilter and currentCaption, which GeneratePane later reads, so
 * SavePath has to run before GeneratePane. OrderVector makes the same choice statically and
 * returns a flat array of triples for codes 0 to 255. UpdateTreeNode folds a few Unicode
 * punctuation code points onto their single-byte codes, and ReplaceDockingPane fills optionsList,
 * which also serves as the default selection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Core.Encodings;


namespace MivaFen.Render.Mono
{
	internal partial class MemoryAttribute : MenuItemSite
	{
		/// <summary>
		/// Selects the name dictionary and the per-index table that GeneratePane will use, then
		/// resets the bounding box and the single cmap encoding record. The name passed in must
		/// have at least one character, because its first character is dropped before it is
		/// normalized.
		/// </summary>
		internal void SavePath(string activeNode)
		{
			// ReplaceVector always returns either the first entry of a matching group or the 40721
			// default. A name in no group therefore lands in the first branch. A group head that
			// matches none of the fourteen branches leaves previousFilter and currentCaption as
			// they were.
			activeNode = ReplaceVector(activeNode.Substring(1));
			// Each branch pairs a dictionary that maps glyph names to indices with the table those
			// indices address. The same fourteen pairings appear in OrderVector, so adding or
			// changing a case here needs the matching change there.
			if (activeNode == IconManager.UpdateDrive(40721))
			{
				previousFilter = optionsList;
				currentCaption = keywordsAvailable;
			}
			else if (activeNode == IconManager.UpdateDrive(40740))
			{
				previousFilter = userDataHandle;
				currentCaption = containerHandle;
			}
			else if (activeNode == IconManager.UpdateDrive(40769))
			{
				previousFilter = sessionToken;
				currentCaption = uri;
			}
			else if (activeNode == IconManager.UpdateDrive(40812))
			{
				previousFilter = versionInstance;
				currentCaption = previousMessage;
			}
			else if (activeNode == IconManager.UpdateDrive(40847))
			{
				previousFilter = nodeCache;
				currentCaption = categoryHeader;
			}
			else if (activeNode == IconManager.UpdateDrive(40862))
			{
				previousFilter = lineCache;
				currentCaption = activeUserData;
			}
			else if (activeNode == IconManager.UpdateDrive(40887))
			{
				previousFilter = lineID;
				currentCaption = timerLength;
			}
			else if (activeNode == IconManager.UpdateDrive(40926))
			{
				previousFilter = sessionDisposed;
				currentCaption = optionsCount;
			}
			else if (activeNode == IconManager.UpdateDrive(40957))
			{
				previousFilter = captionHeader;
				currentCaption = windowCollection;
			}
			else if (activeNode == IconManager.UpdateDrive(40980))
			{
				previousFilter = nextHandler;
				currentCaption = idList;
			}
			else if (activeNode == IconManager.UpdateDrive(41001))
			{
				previousFilter = activeSyncObject;
				currentCaption = syncObjectInstance;
			}
			else if (activeNode == IconManager.UpdateDrive(41034))
			{
				previousFilter = nextData;
				currentCaption = versionToken;
			}
			else if (activeNode == IconManager.UpdateDrive(40286))
			{
				previousFilter = managerPosition;
				currentCaption = activePath;
				// Only the last two branches set SaveResource and CleanVector. The other twelve
				// leave whatever values those fields already held.
				SaveResource = 4;
				CleanVector = IconManager.UpdateDrive(40286);
			}
			else if (activeNode == IconManager.UpdateDrive(40299))
			{
				previousFilter = uriHeader;
				currentCaption = lastColor;
				SaveResource = 4;
				CleanVector = IconManager.UpdateDrive(40299);
			}
			// These lines run whichever branch was taken, so every call resets fontList to the box
			// from (0, 0) to (1, 1).
			fontList = new MivaFen.Rendering.Core.BoundingBox(0, 0, 1, 1);
			firstVersion = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
			MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable pdfOtfEncodingRecordTable = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
			// Platform 3 with encoding 1 is the OpenType cmap pairing for Windows Unicode (BMP),
			// which matches the Unicode encoding set on the next lines.
			pdfOtfEncodingRecordTable.PlatformID = 3;
			pdfOtfEncodingRecordTable.EncodingID = 1;
			pdfOtfEncodingRecordTable.Encoding = MivaFen.Core.Encodings.PdfFontEncoding.Unicode;
			firstVersion[0] = pdfOtfEncodingRecordTable;
			// timerCache and firstVersion[0] hold the same record object, so a change made through
			// one is visible through the other.
			timerCache = pdfOtfEncodingRecordTable;
		}

		/// <summary>
		/// Translates a code point to the byte that this encoding uses. Code points with no case
		/// below are returned unchanged. For example, 0x41 stays 0x41, while 0x2019 becomes 0x92.
		/// </summary>
		internal override int UpdateTreeNode(int activeNode)
		{
			// 8211 is 0x2013, the en dash. It is handled apart from the switch and becomes 0x96.
			// The switch maps the curly quotation marks U+2018, U+2019, U+201C and U+201D to 0x91
			// through 0x94, following the Windows-1252 layout.
			if (activeNode != 8211)
			{
				switch (activeNode)
				{
				case 0x2018:
					activeNode = 0x91;
					break;
				case 0x2019:
					activeNode = 0x92;
					break;
				case 0x201C:
					activeNode = 0x93;
					break;
				case 0x201D:
					activeNode = 0x94;
					break;
				}
			}
			else
			{
				activeNode = 0x96;
			}
			return activeNode;
		}

		protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition OpenConnection(int activeNode, double sessionEnabled, MivaFen.Rendering.Core.ExtensibleGraphicPath syncObjectID)
		{
			// A new StoreScope wraps this instance on every call, and the glyph is produced by its
			// UpdateDrive from the code and the path. The sessionEnabled argument is not passed
			// on.
			StoreScope pdFEncodingWinAnsiClassInternal = new StoreScope(this);
			return pdFEncodingWinAnsiClassInternal.UpdateDrive(activeNode, syncObjectID);
		}

		/// <summary>
		/// Returns the table entry for the glyph name assigned to a code. It uses whichever
		/// previousFilter and currentCaption the latest SavePath selected.
		/// </summary>
		internal byte[] GeneratePane(int activeNode)
		{
			byte[] allocator = null;
			// Codes of 256 or more give null without touching sessionSet.
			if (activeNode < 256)
			{
				string str = null;
				str = sessionSet[activeNode];
                if (str != null) {
                    int num = 0;
                    // The result is also null when the code has no glyph name or when the name is
                    // missing from the selected dictionary.
                    if (previousFilter.TryGetValue(str, out num)) {
                        allocator = currentCaption[num];
                    }
                }
			}
			return allocator;
		}

		/// <summary>
		/// Scans sessionSet from the start and returns the first code whose glyph name equals the
		/// argument.
		/// </summary>
		internal override int RebuildFunction(string activeNode)
		{
			int num = 0;
			for (int i = 0; i < sessionSet.Length; i++)
			{
				if (sessionSet[i] == activeNode)
				{
					num = i;
					break;
				}
			}
			// A name that is not found also yields 0, so a miss cannot be told apart from a match
			// at code 0.
			return num;
		}

		/// <summary>
		/// Builds a 768-int array of triples (code, code, value) for codes 0 to 255. The value
		/// comes from the numeric table that belongs to the font's dictionary. sessionEnabled must
		/// hold at least 256 entries, indexed by code.
		/// </summary>
		internal static int[] OrderVector(string activeNode, string[] sessionEnabled)
		{
			// firstId with optionsList is the starting pair, and it is the same pair the 40721
			// default branch selects.
			int[] numArray = firstId;
			int[] numArray2 = null;
			System.Collections.Generic.Dictionary<string, int> strs = optionsList;
			// The name is normalized exactly as in SavePath, so a name that fits no group falls
			// back to the default pair.
			activeNode = ReplaceVector(activeNode.Substring(1));
			if (activeNode == IconManager.UpdateDrive(40721))
			{
				numArray = firstId;
				strs = optionsList;
			}
			else if (activeNode == IconManager.UpdateDrive(40740))
			{
				numArray = lastFont;
				strs = userDataHandle;
			}
			else if (activeNode == IconManager.UpdateDrive(40769))
			{
				numArray = nameSet;
				strs = sessionToken;
			}
			else if (activeNode == IconManager.UpdateDrive(40812))
			{
				numArray = urlCount;
				strs = versionInstance;
			}
			else if (activeNode == IconManager.UpdateDrive(40847))
			{
				numArray = keywordsHandle;
				strs = nodeCache;
			}
			else if (activeNode == IconManager.UpdateDrive(40862))
			{
				numArray = colorAvailable;
				strs = lineCache;
			}
			else if (activeNode == IconManager.UpdateDrive(40887))
			{
				numArray = previousFont;
				strs = lineID;
			}
			else if (activeNode == IconManager.UpdateDrive(40926))
			{
				numArray = childAddress;
				strs = sessionDisposed;
			}
			else if (activeNode == IconManager.UpdateDrive(40957))
			{
				numArray = propStoreDisposed;
				strs = captionHeader;
			}
			else if (activeNode == IconManager.UpdateDrive(40980))
			{
				numArray = previousVariable;
				strs = nextHandler;
			}
			else if (activeNode == IconManager.UpdateDrive(41001))
			{
				numArray = managerDisposed;
				strs = activeSyncObject;
			}
			else if (activeNode == IconManager.UpdateDrive(41034))
			{
				numArray = nodePosition;
				strs = nextData;
			}
			else if (activeNode == IconManager.UpdateDrive(40286))
			{
				numArray = firstCategory;
				strs = managerPosition;
			}
			else if (activeNode == IconManager.UpdateDrive(40299))
			{
				numArray = timerSet;
				strs = uriHeader;
			}
			double num = 0.0;
			// The result stays null only when the selected table is null.
			if (numArray != null)
			{
				numArray2 = new int[768];
				for (int i = 0; i < 256; i++)
				{
					num = 0.0;
					// A code whose name is null or missing from the dictionary keeps a value of 0
					// and still gets its triple.
					string str = sessionEnabled[i];
                    if (str != null) {
                        int num2 = 0;
                        if (strs.TryGetValue(str, out num2)) {
						    num = numArray[num2];
					    }
                    }
					// Code i fills slots 3i, 3i+1 and 3i+2. For example, if code 65 names a glyph
					// at index 34 and numArray[34] is 722, then slots 195, 196 and 197 hold 65, 65
					// and 722.
					numArray2[3 * i] = i;
					numArray2[3 * i + 1] = i;
					// The int value passes through a double and back unchanged, so the stored
					// number equals the table entry.
					numArray2[3 * i + 2] = (int)num;
				}
			}
			return numArray2;
		}

		/// <summary>
		/// Reports whether a name belongs to any group in variableInitialized, after removing an
		/// optional leading prefix and every occurrence of the 41062 substring.
		/// </summary>
		internal static bool IncreaseStub(string activeNode)
		{
			// Only one leading character is dropped, and only when the name starts with the 41059
			// prefix. By contrast, SavePath and OrderVector always drop the first character.
			if (activeNode.StartsWith(IconManager.UpdateDrive(41059)))
			{
				activeNode = activeNode.Substring(1);
			}
			activeNode = activeNode.Replace(IconManager.UpdateDrive(41062), "");
			// Any position inside a group counts as a match, not just the group head.
			for (int i = 0; i < variableInitialized.Length; i++)
			{
				if (System.Array.IndexOf(variableInitialized[i], activeNode) != -1)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Turns a name into the head of the group that contains it, so that different spellings
		/// select the same tables. The input is never returned as is: the result is either a group
		/// head or the 40721 default.
		/// </summary>
		internal static string ReplaceVector(string activeNode)
		{
			string str = activeNode;
			// The 41062 substring is removed before matching, so names with and without it find
			// the same group.
			activeNode = activeNode.Replace(IconManager.UpdateDrive(41062), "");
			bool flag = false;
			for (int i = 0; i < variableInitialized.Length; i++)
			{
				if (System.Array.IndexOf(variableInitialized[i], activeNode) != -1)
				{
					// Groups are checked in array order, and the first group containing the name
					// wins.
					str = variableInitialized[i][0];
					flag = true;
					break;
				}
			}
            // Without this fallback, an unknown name would reach the callers' branch chains and
            // select nothing. Instead it resolves to the default pair.
            if (!flag) {
                str = IconManager.UpdateDrive(40721);
            }
			return str;
		}

		/// <summary>
		/// Recreates optionsList from scratch, assigning indices 0 to 223 in order through the
		/// indexer. Any earlier contents are discarded.
		/// </summary>
		private static void ReplaceDockingPane()
		{
			// Assigning through the indexer never throws on a repeated key. Each later assignment
			// overwrites the index stored for that key, so the dictionary can hold fewer keys than
			// there are lines.
			optionsList = new System.Collections.Generic.Dictionary<string, int>();
			optionsList[IconManager.UpdateDrive(29100)] = 0;
			optionsList[IconManager.UpdateDrive(29111)] = 1;
			optionsList[IconManager.UpdateDrive(29124)] = 2;
			optionsList[IconManager.UpdateDrive(29141)] = 3;
			optionsList[IconManager.UpdateDrive(29162)] = 4;
			optionsList[IconManager.UpdateDrive(29175)] = 5;
			optionsList[IconManager.UpdateDrive(29190)] = 6;
			optionsList[IconManager.UpdateDrive(29991)] = 7;
			optionsList[IconManager.UpdateDrive(29230)] = 8;
			optionsList[IconManager.UpdateDrive(29249)] = 9;
			optionsList[IconManager.UpdateDrive(29270)] = 10;
			optionsList[IconManager.UpdateDrive(29287)] = 11;
			optionsList[IconManager.UpdateDrive(29296)] = 12;
			optionsList[IconManager.UpdateDrive(29307)] = 13;
			optionsList[IconManager.UpdateDrive(29320)] = 14;
			optionsList[IconManager.UpdateDrive(29333)] = 15;
			optionsList[IconManager.UpdateDrive(29344)] = 16;
			optionsList[IconManager.UpdateDrive(29353)] = 17;
			optionsList[IconManager.UpdateDrive(29360)] = 18;
			optionsList[IconManager.UpdateDrive(29367)] = 19;
			optionsList[IconManager.UpdateDrive(29378)] = 20;
			optionsList[IconManager.UpdateDrive(29387)] = 21;
			optionsList[IconManager.UpdateDrive(29396)] = 22;
			optionsList[IconManager.UpdateDrive(29403)] = 23;
			optionsList[IconManager.UpdateDrive(29414)] = 24;
			optionsList[IconManager.UpdateDrive(29425)] = 25;
			optionsList[IconManager.UpdateDrive(29434)] = 26;
			optionsList[IconManager.UpdateDrive(29445)] = 27;
			optionsList[IconManager.UpdateDrive(29464)] = 28;
			optionsList[IconManager.UpdateDrive(29473)] = 29;
			optionsList[IconManager.UpdateDrive(29484)] = 30;
			optionsList[IconManager.UpdateDrive(29499)] = 31;
			optionsList[IconManager.UpdateDrive(29516)] = 32;
			optionsList[IconManager.UpdateDrive(29521)] = 33;
			optionsList[IconManager.UpdateDrive(29524)] = 34;
			optionsList[IconManager.UpdateDrive(29527)] = 35;
			optionsList[IconManager.UpdateDrive(29530)] = 36;
			optionsList[IconManager.UpdateDrive(29533)] = 37;
			optionsList[IconManager.UpdateDrive(29536)] = 38;
			optionsList[IconManager.UpdateDrive(29539)] = 39;
			optionsList[IconManager.UpdateDrive(29542)] = 40;
			optionsList[IconManager.UpdateDrive(29545)] = 41;
			optionsList[IconManager.UpdateDrive(29548)] = 42;
			optionsList[IconManager.UpdateDrive(29551)] = 43;
			optionsList[IconManager.UpdateDrive(29554)] = 44;
			optionsList[IconManager.UpdateDrive(29557)] = 45;
			optionsList[IconManager.UpdateDrive(29560)] = 46;
			optionsList[IconManager.UpdateDrive(29563)] = 47;
			optionsList[IconManager.UpdateDrive(29566)] = 48;
			optionsList[IconManager.UpdateDrive(29569)] = 49;
			optionsList[IconManager.UpdateDrive(29572)] = 50;
			optionsList[IconManager.UpdateDrive(29575)] = 51;
			optionsList[IconManager.UpdateDrive(29578)] = 52;
			optionsList[IconManager.UpdateDrive(29581)] = 53;
			optionsList[IconManager.UpdateDrive(29584)] = 54;
			optionsList[IconManager.UpdateDrive(29587)] = 55;
			optionsList[IconManager.UpdateDrive(29590)] = 56;
			optionsList[IconManager.UpdateDrive(29593)] = 57;
			optionsList[IconManager.UpdateDrive(29596)] = 58;
			optionsList[IconManager.UpdateDrive(29599)] = 59;
			optionsList[IconManager.UpdateDrive(29622)] = 60;
			optionsList[IconManager.UpdateDrive(29641)] = 61;
			optionsList[IconManager.UpdateDrive(29666)] = 62;
			optionsList[IconManager.UpdateDrive(29689)] = 63;
			optionsList[IconManager.UpdateDrive(30413)] = 64;
			optionsList[IconManager.UpdateDrive(29729)] = 65;
			optionsList[IconManager.UpdateDrive(29732)] = 66;
			optionsList[IconManager.UpdateDrive(29735)] = 67;
			optionsList[IconManager.UpdateDrive(29738)] = 68;
			optionsList[IconManager.UpdateDrive(29741)] = 69;
			optionsList[IconManager.UpdateDrive(29744)] = 70;
			optionsList[IconManager.UpdateDrive(29747)] = 71;
			optionsList[IconManager.UpdateDrive(29750)] = 72;
			optionsList[IconManager.UpdateDrive(29753)] = 73;
			optionsList[IconManager.UpdateDrive(29756)] = 74;
			optionsList[IconManager.UpdateDrive(29759)] = 75;
			optionsList[IconManager.UpdateDrive(29762)] = 76;
			optionsList[IconManager.UpdateDrive(29765)] = 77;
			optionsList[IconManager.UpdateDrive(29768)] = 78;
			optionsList[IconManager.UpdateDrive(29771)] = 79;
			optionsList[IconManager.UpdateDrive(29774)] = 80;
			optionsList[IconManager.UpdateDrive(29777)] = 81;
			optionsList[IconManager.UpdateDrive(29780)] = 82;
			optionsList[IconManager.UpdateDrive(29783)] = 83;
			optionsList[IconManager.UpdateDrive(29786)] = 84;
			optionsList[IconManager.UpdateDrive(29789)] = 85;
			optionsList[IconManager.UpdateDrive(29792)] = 86;
			optionsList[IconManager.UpdateDrive(29795)] = 87;
			optionsList[IconManager.UpdateDrive(29798)] = 88;
			optionsList[IconManager.UpdateDrive(29801)] = 89;
			optionsList[IconManager.UpdateDrive(29804)] = 90;
			optionsList[IconManager.UpdateDrive(29807)] = 91;
			optionsList[IconManager.UpdateDrive(29826)] = 92;
			optionsList[IconManager.UpdateDrive(29833)] = 93;
			optionsList[IconManager.UpdateDrive(29854)] = 94;
			// The 30225 key appears again at 97, 109, 111, 112, 117 and 125, so it ends up mapped
			// to 125. The intermediate indices keep no key of their own.
			optionsList[IconManager.UpdateDrive(30225)] = 95;
			optionsList[IconManager.UpdateDrive(36199)] = 96;
			optionsList[IconManager.UpdateDrive(30225)] = 97;
			optionsList[IconManager.UpdateDrive(30238)] = 98;
			optionsList[IconManager.UpdateDrive(29946)] = 99;
			optionsList[IconManager.UpdateDrive(30267)] = 100;
			optionsList[IconManager.UpdateDrive(30348)] = 101;
			optionsList[IconManager.UpdateDrive(30145)] = 102;
			optionsList[IconManager.UpdateDrive(30158)] = 103;
			optionsList[IconManager.UpdateDrive(30435)] = 104;
			optionsList[IconManager.UpdateDrive(30365)] = 105;
			optionsList[IconManager.UpdateDrive(31459)] = 106;
			optionsList[IconManager.UpdateDrive(30066)] = 107;
			optionsList[IconManager.UpdateDrive(30667)] = 108;
			optionsList[IconManager.UpdateDrive(30225)] = 109;
			optionsList[IconManager.UpdateDrive(31572)] = 110;
			optionsList[IconManager.UpdateDrive(30225)] = 111;
			optionsList[IconManager.UpdateDrive(30225)] = 112;
			optionsList[IconManager.UpdateDrive(29710)] = 113;
			optionsList[IconManager.UpdateDrive(29209)] = 114;
			optionsList[IconManager.UpdateDrive(30014)] = 115;
			optionsList[IconManager.UpdateDrive(30292)] = 116;
			optionsList[IconManager.UpdateDrive(30225)] = 117;
			optionsList[IconManager.UpdateDrive(30132)] = 118;
			optionsList[IconManager.UpdateDrive(30600)] = 119;
			optionsList[IconManager.UpdateDrive(30456)] = 120;
			optionsList[IconManager.UpdateDrive(30820)] = 121;
			optionsList[IconManager.UpdateDrive(31924)] = 122;
			optionsList[IconManager.UpdateDrive(30093)] = 123;
			optionsList[IconManager.UpdateDrive(30745)] = 124;
			optionsList[IconManager.UpdateDrive(30225)] = 125;
			optionsList[IconManager.UpdateDrive(32037)] = 126;
			optionsList[IconManager.UpdateDrive(31553)] = 127;
			optionsList[IconManager.UpdateDrive(29875)] = 128;
			optionsList[IconManager.UpdateDrive(29896)] = 129;
			optionsList[IconManager.UpdateDrive(29905)] = 130;
			optionsList[IconManager.UpdateDrive(29974)] = 131;
			optionsList[IconManager.UpdateDrive(29939)] = 132;
			optionsList[IconManager.UpdateDrive(30925)] = 133;
			optionsList[IconManager.UpdateDrive(29959)] = 134;
			optionsList[IconManager.UpdateDrive(30510)] = 135;
			optionsList[IconManager.UpdateDrive(31101)] = 136;
			optionsList[IconManager.UpdateDrive(30618)] = 137;
			optionsList[IconManager.UpdateDrive(30039)] = 138;
			optionsList[IconManager.UpdateDrive(30794)] = 139;
			// The 29307 key was first assigned 13 and now maps to 140, so a lookup of that name
			// returns 140 and index 13 has no key.
			optionsList[IconManager.UpdateDrive(29307)] = 140;
			optionsList[IconManager.UpdateDrive(31018)] = 141;
			optionsList[IconManager.UpdateDrive(30467)] = 142;
			optionsList[IconManager.UpdateDrive(30944)] = 143;
			optionsList[IconManager.UpdateDrive(30861)] = 144;
			optionsList[IconManager.UpdateDrive(30995)] = 145;
			optionsList[IconManager.UpdateDrive(31074)] = 146;
			optionsList[IconManager.UpdateDrive(30424)] = 147;
			optionsList[IconManager.UpdateDrive(30815)] = 148;
			optionsList[IconManager.UpdateDrive(30206)] = 149;
			optionsList[IconManager.UpdateDrive(30177)] = 150;
			optionsList[IconManager.UpdateDrive(30536)] = 151;
			optionsList[IconManager.UpdateDrive(30771)] = 152;
			optionsList[IconManager.UpdateDrive(30672)] = 153;
			optionsList[IconManager.UpdateDrive(30319)] = 154;
			optionsList[IconManager.UpdateDrive(30891)] = 155;
			optionsList[IconManager.UpdateDrive(30846)] = 156;
			optionsList[IconManager.UpdateDrive(30968)] = 157;
			optionsList[IconManager.UpdateDrive(30388)] = 158;
			optionsList[IconManager.UpdateDrive(31175)] = 159;
			optionsList[IconManager.UpdateDrive(31120)] = 160;
			optionsList[IconManager.UpdateDrive(31133)] = 161;
			optionsList[IconManager.UpdateDrive(31199)] = 162;
			optionsList[IconManager.UpdateDrive(31156)] = 163;
			optionsList[IconManager.UpdateDrive(31188)] = 164;
			optionsList[IconManager.UpdateDrive(30613)] = 165;
			optionsList[IconManager.UpdateDrive(31212)] = 166;
			optionsList[IconManager.UpdateDrive(31284)] = 167;
			optionsList[IconManager.UpdateDrive(31229)] = 168;
			optionsList[IconManager.UpdateDrive(31242)] = 169;
			optionsList[IconManager.UpdateDrive(31265)] = 170;
			optionsList[IconManager.UpdateDrive(31352)] = 171;
			optionsList[IconManager.UpdateDrive(31297)] = 172;
			optionsList[IconManager.UpdateDrive(31310)] = 173;
			optionsList[IconManager.UpdateDrive(31333)] = 174;
			optionsList[IconManager.UpdateDrive(30839)] = 175;
			optionsList[IconManager.UpdateDrive(31365)] = 176;
			optionsList[IconManager.UpdateDrive(31433)] = 177;
			optionsList[IconManager.UpdateDrive(31378)] = 178;
			optionsList[IconManager.UpdateDrive(31391)] = 179;
			optionsList[IconManager.UpdateDrive(31446)] = 180;
			optionsList[IconManager.UpdateDrive(31414)] = 181;
			optionsList[IconManager.UpdateDrive(31057)] = 182;
			optionsList[IconManager.UpdateDrive(30654)] = 183;
			optionsList[IconManager.UpdateDrive(31527)] = 184;
			optionsList[IconManager.UpdateDrive(31472)] = 185;
			optionsList[IconManager.UpdateDrive(31485)] = 186;
			optionsList[IconManager.UpdateDrive(31508)] = 187;
			optionsList[IconManager.UpdateDrive(31540)] = 188;
			optionsList[IconManager.UpdateDrive(30880)] = 189;
			optionsList[IconManager.UpdateDrive(30750)] = 190;
			optionsList[IconManager.UpdateDrive(31640)] = 191;
			optionsList[IconManager.UpdateDrive(31585)] = 192;
			optionsList[IconManager.UpdateDrive(31598)] = 193;
			optionsList[IconManager.UpdateDrive(31664)] = 194;
			optionsList[IconManager.UpdateDrive(31621)] = 195;
			optionsList[IconManager.UpdateDrive(31653)] = 196;
			optionsList[IconManager.UpdateDrive(30697)] = 197;
			optionsList[IconManager.UpdateDrive(31677)] = 198;
			optionsList[IconManager.UpdateDrive(31749)] = 199;
			optionsList[IconManager.UpdateDrive(31694)] = 200;
			optionsList[IconManager.UpdateDrive(31707)] = 201;
			optionsList[IconManager.UpdateDrive(31730)] = 202;
			optionsList[IconManager.UpdateDrive(31817)] = 203;
			optionsList[IconManager.UpdateDrive(31762)] = 204;
			optionsList[IconManager.UpdateDrive(31775)] = 205;
			optionsList[IconManager.UpdateDrive(31798)] = 206;
			optionsList[IconManager.UpdateDrive(31050)] = 207;
			optionsList[IconManager.UpdateDrive(31830)] = 208;
			optionsList[IconManager.UpdateDrive(31898)] = 209;
			optionsList[IconManager.UpdateDrive(31843)] = 210;
			optionsList[IconManager.UpdateDrive(31856)] = 211;
			optionsList[IconManager.UpdateDrive(31911)] = 212;
			optionsList[IconManager.UpdateDrive(31879)] = 213;
			optionsList[IconManager.UpdateDrive(30912)] = 214;
			optionsList[IconManager.UpdateDrive(30732)] = 215;
			optionsList[IconManager.UpdateDrive(31992)] = 216;
			optionsList[IconManager.UpdateDrive(31937)] = 217;
			optionsList[IconManager.UpdateDrive(31950)] = 218;
			optionsList[IconManager.UpdateDrive(31973)] = 219;
			optionsList[IconManager.UpdateDrive(32005)] = 220;
			optionsList[IconManager.UpdateDrive(30957)] = 221;
			optionsList[IconManager.UpdateDrive(32018)] = 222;
			optionsList[IconManager.UpdateDrive(31039)] = 223;
		}
	}
}
