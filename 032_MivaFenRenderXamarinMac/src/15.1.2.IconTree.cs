/*
 * Resolves character codes of a font below 256 to entries in one of several named tables.
 * DeployStub reduces an incoming name to the first entry of its group in parentReason.
 * BatchBuildAssistant uses that canonical name to choose which name-to-index dictionary
 * (windowToken) and which per-index byte-array table (messageMap) the instance keeps. ViewEmulator
 * then goes from code to name through windowCache, from name to index through that dictionary, and
 * from index to bytes through that table. ChangeMethod makes the same choice statically and
 * produces integer triples from a name array supplied by the caller. GenerateServer fills
 * filterEnabled, the dictionary both selectors start from.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class IconTree : NodeFactory
	{
		/// <summary>
		/// Sets the instance's active dictionary/table pair and its encoding record, so it must run
		/// before ViewEmulator is used. The argument must be at least one character long, because
		/// Substring(1) throws on an empty string. The first character is dropped unconditionally
		/// before normalisation.
		/// </summary>
		internal void BatchBuildAssistant(string lineMap)
		{
			// After DeployStub the value is either the head of a parentReason group or
			// DeployStub's fallback name, which is the name tested first below. A group head that
			// matches no branch leaves windowToken and messageMap as they were.
			lineMap = DeployStub(lineMap.Substring(1));
			if (lineMap == SelectionService.CloneDialog(42341))
			{
				// Each branch pairs a dictionary with the table indexed by that dictionary's
				// values. The same dictionaries appear in ChangeMethod with the same names, so the
				// two selectors stay in step.
				windowToken = filterEnabled;
				messageMap = timerCount;
			}
			else if (lineMap == SelectionService.CloneDialog(42360))
			{
				windowToken = activeColor;
				messageMap = parentUserData;
			}
			else if (lineMap == SelectionService.CloneDialog(42389))
			{
				windowToken = namesLength;
				messageMap = valuesCount;
			}
			else if (lineMap == SelectionService.CloneDialog(42432))
			{
				windowToken = queryCount;
				messageMap = versionCollection;
			}
			else if (lineMap == SelectionService.CloneDialog(42467))
			{
				windowToken = currentLog;
				messageMap = childSyncObject;
			}
			else if (lineMap == SelectionService.CloneDialog(42482))
			{
				windowToken = lastQuery;
				messageMap = rootUserData;
			}
			else if (lineMap == SelectionService.CloneDialog(42507))
			{
				windowToken = logCache;
				messageMap = uriToken;
			}
			else if (lineMap == SelectionService.CloneDialog(42546))
			{
				windowToken = variableAvailable;
				messageMap = managerInitialized;
			}
			else if (lineMap == SelectionService.CloneDialog(42577))
			{
				windowToken = parentUri;
				messageMap = fontEnabled;
			}
			else if (lineMap == SelectionService.CloneDialog(42600))
			{
				windowToken = cancelID;
				messageMap = activeQuery;
			}
			else if (lineMap == SelectionService.CloneDialog(42621))
			{
				windowToken = addressCollection;
				messageMap = dataCount;
			}
			else if (lineMap == SelectionService.CloneDialog(42654))
			{
				windowToken = cancelAvailable;
				messageMap = managerDisposed;
			}
			else if (lineMap == SelectionService.CloneDialog(42102))
			{
				windowToken = nextHandler;
				messageMap = colorLength;
				// Only these last two names also set BuildMemory and HideDatabase; every other
				// branch leaves those fields untouched.
				BuildMemory = 4;
				HideDatabase = SelectionService.CloneDialog(42102);
			}
			else if (lineMap == SelectionService.CloneDialog(42115))
			{
				windowToken = parentLock;
				messageMap = firstCaption;
				BuildMemory = 4;
				HideDatabase = SelectionService.CloneDialog(42115);
			}
			// Everything from here runs whichever branch was taken, including none.
			dataHeader = new MivaFen.Rendering.Core.BoundingBox(0, 0, 1, 1);
			// A one-element array holding a single encoding record: platform 3, encoding 1, with
			// Unicode as the encoding.
			reasonCount = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[1];
			MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable codecMaster;
			codecMaster = new MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable();
			codecMaster.PlatformID = 3;
			codecMaster.EncodingID = 1;
			codecMaster.Encoding = MivaFen.Core.Encodings.PdfFontEncoding.Unicode;
			reasonCount[0] = codecMaster;
			// timerCache and reasonCount[0] refer to the same record object, so a change made
			// through one is seen through the other.
			timerCache = codecMaster;
		}

		/// <summary>
		/// Replaces a handful of specific input codes with fixed smaller values and passes every
		/// other code through. For example, 8216 becomes 145 and 8211 becomes 150, while 65 is
		/// returned as 65.
		/// </summary>
		internal override int AttachMenu(int lineMap)
		{
			switch (lineMap)
			{
				case 8216:
					lineMap = 145;
					break;
				case 8217:
					lineMap = 146;
					break;
				case 8220:
					lineMap = 147;
					break;
				case 8221:
					lineMap = 148;
					break;
				case 8211:
					lineMap = 150;
					break;
				// 8218 and 8219 have their own cases but change nothing, giving the same result as
				// an unlisted code.
				case 8218:
					break;
				case 8219:
					break;
			}
			return lineMap;
		}

		/// <summary>
		/// A new TeltanexStack is built on every call, so no state carries over from one glyph
		/// lookup to the next.
		/// </summary>
		protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition LoadTreeNode(int lineMap, double nextSession, MivaFen.Rendering.Core.ExtensibleGraphicPath nextAddress)
		{
			TeltanexStack navigator;
			// The stack is handed this instance, so the lookup reads the tables this object
			// currently holds.
			navigator = new TeltanexStack(this);
			// Only the code and the target path are forwarded to the stack's lookup.
			return navigator.CloneDialog(lineMap, nextAddress);
		}

		/// <summary>
		/// Returns the byte array stored for a code. The result is null when the code is 256 or
		/// more, when windowCache has no name at that slot, or when the active dictionary lacks
		/// that name. A negative code reaches windowCache with an invalid index and throws.
		/// </summary>
		internal byte[] ViewEmulator(int lineMap)
		{
			byte[] album;
			album = null;
			if (lineMap < 256)
			{
				string board;
				board = null;
				// windowCache maps a code to a glyph name; the name, not the code, is the key into
				// the table BatchBuildAssistant selected.
				board = windowCache[lineMap];
				if (board != null)
				{
					int panel;
					panel = 0;
					// The dictionary's value is an index into messageMap. For example, if slot 65
					// holds a name mapped to 34, the result is messageMap[34].
					if (windowToken.TryGetValue(board, out panel))
					{
						album = messageMap[panel];
					}
				}
			}
			return album;
		}

		/// <summary>
		/// Reverse of the windowCache lookup: it scans from slot 0 and returns the first slot whose
		/// name equals the argument. When nothing matches it returns 0, which the caller cannot
		/// tell apart from a genuine match at slot 0.
		/// </summary>
		internal override int GenerateVector(string lineMap)
		{
			int chain;
			chain = 0;
			for (int reel = 0; reel < windowCache.Length; reel++)
			{
				if (windowCache[reel] == lineMap)
				{
					chain = reel;
					break;
				}
			}
			return chain;
		}

		/// <summary>
		/// Builds a flat array of 768 ints, three per code 0 to 255: the code twice, then the value
		/// found for that code's name. nextSession must have at least 256 entries, indexed by code.
		/// The name argument is handled as in BatchBuildAssistant and must be non-empty.
		/// </summary>
		internal static int[] ChangeMethod(string lineMap, string[] nextSession)
		{
			int[] tool;
			// Defaults match the fallback branch. An unmatched canonical name therefore still
			// yields the first table pair rather than a null result.
			tool = containerCache;
			int[] spinner;
			spinner = null;
			System.Collections.Generic.Dictionary<string, int> grid;
			grid = filterEnabled;
			lineMap = DeployStub(lineMap.Substring(1));
			if (lineMap == SelectionService.CloneDialog(42341))
			{
				tool = containerCache;
				grid = filterEnabled;
			}
			else if (lineMap == SelectionService.CloneDialog(42360))
			{
				tool = lineHandle;
				grid = activeColor;
			}
			else if (lineMap == SelectionService.CloneDialog(42389))
			{
				tool = parentName;
				grid = namesLength;
			}
			else if (lineMap == SelectionService.CloneDialog(42432))
			{
				tool = pathHandle;
				grid = queryCount;
			}
			else if (lineMap == SelectionService.CloneDialog(42467))
			{
				tool = rootLock;
				grid = currentLog;
			}
			else if (lineMap == SelectionService.CloneDialog(42482))
			{
				tool = propStoreID;
				grid = lastQuery;
			}
			else if (lineMap == SelectionService.CloneDialog(42507))
			{
				tool = cancelSet;
				grid = logCache;
			}
			else if (lineMap == SelectionService.CloneDialog(42546))
			{
				tool = lineAvailable;
				grid = variableAvailable;
			}
			else if (lineMap == SelectionService.CloneDialog(42577))
			{
				tool = currentFilter;
				grid = parentUri;
			}
			else if (lineMap == SelectionService.CloneDialog(42600))
			{
				tool = activeTimer;
				grid = cancelID;
			}
			else if (lineMap == SelectionService.CloneDialog(42621))
			{
				tool = fontPosition;
				grid = addressCollection;
			}
			else if (lineMap == SelectionService.CloneDialog(42654))
			{
				tool = optionsToken;
				grid = cancelAvailable;
			}
			else if (lineMap == SelectionService.CloneDialog(42102))
			{
				tool = dataDisposed;
				grid = nextHandler;
			}
			else if (lineMap == SelectionService.CloneDialog(42115))
			{
				tool = dataHandle;
				grid = parentLock;
			}
			double count;
			count = 0d;
			// The result is null only when the chosen int table is itself null.
			if (tool != null)
			{
				spinner = new int[256*3];
				for (int model = 0; model < 256; model++)
				{
					// Reset for each code so that a missing name, or one absent from the
					// dictionary, writes 0 and never a value left over from the previous code.
					count = 0d;
					string locator;
					locator = nextSession[model];
					if (locator != null)
					{
						int strip;
						strip = 0;
						if (grid.TryGetValue(locator, out strip))
						{
							// The dictionary gives the index into the int table chosen above; the
							// value goes through a double and is truncated back to int when
							// stored.
							count = tool[strip];
						}
					}
					// Triple layout, worked for code 65: slots 195 and 196 hold 65, and slot 197
					// holds tool[index] for nextSession[65], or 0 if that name has no entry.
					spinner[3*model] = model;
					spinner[3*model+1] = model;
					spinner[3*model+2] = (int)count;
				}
			}
			return spinner;
		}

		/// <summary>
		/// Reports whether a name, after normalisation, appears in any group of parentReason.
		/// Unlike BatchBuildAssistant and ChangeMethod, it removes the first character only when
		/// that character is the specific prefix, so names with and without it give the same
		/// answer.
		/// </summary>
		internal static bool UncheckOutline(string lineMap)
		{
			if (lineMap.StartsWith(SelectionService.CloneDialog(1)))
			{
				lineMap = lineMap.Substring(1);
			}
			// The same substitution DeployStub applies, so both methods compare names in one
			// normalised form.
			lineMap = lineMap.Replace(SelectionService.CloneDialog(42679), SelectionService.CloneDialog(0));
			for (int anchor = 0; anchor < parentReason.Length; anchor++)
			{
				// Array.IndexOf uses exact, case-sensitive string equality, so the normalised name
				// must match a group member character for character.
				if (System.Array.IndexOf(parentReason[anchor], lineMap) != -1)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Maps a name to the canonical name of its group, which is the first element of the first
		/// parentReason group containing it. A name found in no group maps to a fixed fallback
		/// name. The input itself is never returned unless it is a group head.
		/// </summary>
		internal static string DeployStub(string lineMap)
		{
			string heading;
			heading = lineMap;
			// Only the copy used for matching is normalised. The value returned is always taken
			// from parentReason or the fallback, never from this altered string.
			lineMap = lineMap.Replace(SelectionService.CloneDialog(42679), SelectionService.CloneDialog(0));
			bool cycle;
			cycle = false;
			for (int width = 0; width < parentReason.Length; width++)
			{
				// Groups are checked in order and the loop stops at the first hit. A name listed
				// in two groups resolves to the earlier group's head.
				if (System.Array.IndexOf(parentReason[width], lineMap) != -1)
				{
					heading = parentReason[width][0];
					cycle = true;
					break;
				}
			}
			if (!cycle)
			{
				heading = SelectionService.CloneDialog(42341);
			}
			return heading;
		}

		/// <summary>
		/// Rebuilds filterEnabled from scratch, mapping each name to an index from 0 to 223, and
		/// replaces any previous dictionary. The indexer assignment never throws on a repeated key;
		/// it overwrites the earlier value instead.
		/// </summary>
		private static void GenerateServer()
		{
			filterEnabled = new System.Collections.Generic.Dictionary<string, int>();
			filterEnabled[SelectionService.CloneDialog(30922)] = 0;
			filterEnabled[SelectionService.CloneDialog(30933)] = 1;
			filterEnabled[SelectionService.CloneDialog(30946)] = 2;
			filterEnabled[SelectionService.CloneDialog(30963)] = 3;
			filterEnabled[SelectionService.CloneDialog(30984)] = 4;
			filterEnabled[SelectionService.CloneDialog(30997)] = 5;
			filterEnabled[SelectionService.CloneDialog(31012)] = 6;
			// Indexes are assigned in a fixed order, and the index a name receives is the position
			// ChangeMethod reads from containerCache for it.
			filterEnabled[SelectionService.CloneDialog(31807)] = 7;
			filterEnabled[SelectionService.CloneDialog(31052)] = 8;
			filterEnabled[SelectionService.CloneDialog(31071)] = 9;
			filterEnabled[SelectionService.CloneDialog(31092)] = 10;
			filterEnabled[SelectionService.CloneDialog(31109)] = 11;
			filterEnabled[SelectionService.CloneDialog(31118)] = 12;
			filterEnabled[SelectionService.CloneDialog(31129)] = 13;
			filterEnabled[SelectionService.CloneDialog(31142)] = 14;
			filterEnabled[SelectionService.CloneDialog(31155)] = 15;
			filterEnabled[SelectionService.CloneDialog(31166)] = 16;
			filterEnabled[SelectionService.CloneDialog(31175)] = 17;
			filterEnabled[SelectionService.CloneDialog(31182)] = 18;
			filterEnabled[SelectionService.CloneDialog(31189)] = 19;
			filterEnabled[SelectionService.CloneDialog(31200)] = 20;
			filterEnabled[SelectionService.CloneDialog(31209)] = 21;
			filterEnabled[SelectionService.CloneDialog(31218)] = 22;
			filterEnabled[SelectionService.CloneDialog(31225)] = 23;
			filterEnabled[SelectionService.CloneDialog(31236)] = 24;
			filterEnabled[SelectionService.CloneDialog(31247)] = 25;
			filterEnabled[SelectionService.CloneDialog(31256)] = 26;
			filterEnabled[SelectionService.CloneDialog(31267)] = 27;
			filterEnabled[SelectionService.CloneDialog(31286)] = 28;
			filterEnabled[SelectionService.CloneDialog(31295)] = 29;
			filterEnabled[SelectionService.CloneDialog(31306)] = 30;
			filterEnabled[SelectionService.CloneDialog(31321)] = 31;
			filterEnabled[SelectionService.CloneDialog(31338)] = 32;
			filterEnabled[SelectionService.CloneDialog(31343)] = 33;
			filterEnabled[SelectionService.CloneDialog(31346)] = 34;
			filterEnabled[SelectionService.CloneDialog(31349)] = 35;
			filterEnabled[SelectionService.CloneDialog(31352)] = 36;
			filterEnabled[SelectionService.CloneDialog(31355)] = 37;
			filterEnabled[SelectionService.CloneDialog(31358)] = 38;
			filterEnabled[SelectionService.CloneDialog(31361)] = 39;
			// Keys come from the same string source as everything else here, so any change to
			// those strings changes which names resolve.
			filterEnabled[SelectionService.CloneDialog(166)] = 40;
			filterEnabled[SelectionService.CloneDialog(31364)] = 41;
			filterEnabled[SelectionService.CloneDialog(31367)] = 42;
			filterEnabled[SelectionService.CloneDialog(31370)] = 43;
			filterEnabled[SelectionService.CloneDialog(31373)] = 44;
			filterEnabled[SelectionService.CloneDialog(31376)] = 45;
			filterEnabled[SelectionService.CloneDialog(31379)] = 46;
			filterEnabled[SelectionService.CloneDialog(31382)] = 47;
			filterEnabled[SelectionService.CloneDialog(31385)] = 48;
			filterEnabled[SelectionService.CloneDialog(31388)] = 49;
			filterEnabled[SelectionService.CloneDialog(31391)] = 50;
			filterEnabled[SelectionService.CloneDialog(31394)] = 51;
			filterEnabled[SelectionService.CloneDialog(31397)] = 52;
			filterEnabled[SelectionService.CloneDialog(31400)] = 53;
			filterEnabled[SelectionService.CloneDialog(163)] = 54;
			filterEnabled[SelectionService.CloneDialog(31403)] = 55;
			filterEnabled[SelectionService.CloneDialog(31406)] = 56;
			filterEnabled[SelectionService.CloneDialog(31409)] = 57;
			filterEnabled[SelectionService.CloneDialog(31412)] = 58;
			filterEnabled[SelectionService.CloneDialog(31415)] = 59;
			filterEnabled[SelectionService.CloneDialog(31438)] = 60;
			filterEnabled[SelectionService.CloneDialog(31457)] = 61;
			filterEnabled[SelectionService.CloneDialog(31482)] = 62;
			filterEnabled[SelectionService.CloneDialog(31505)] = 63;
			filterEnabled[SelectionService.CloneDialog(32229)] = 64;
			filterEnabled[SelectionService.CloneDialog(31545)] = 65;
			filterEnabled[SelectionService.CloneDialog(31548)] = 66;
			filterEnabled[SelectionService.CloneDialog(31551)] = 67;
			filterEnabled[SelectionService.CloneDialog(31554)] = 68;
			filterEnabled[SelectionService.CloneDialog(31557)] = 69;
			filterEnabled[SelectionService.CloneDialog(31560)] = 70;
			filterEnabled[SelectionService.CloneDialog(31563)] = 71;
			filterEnabled[SelectionService.CloneDialog(31566)] = 72;
			filterEnabled[SelectionService.CloneDialog(31569)] = 73;
			filterEnabled[SelectionService.CloneDialog(31572)] = 74;
			filterEnabled[SelectionService.CloneDialog(31575)] = 75;
			filterEnabled[SelectionService.CloneDialog(31578)] = 76;
			filterEnabled[SelectionService.CloneDialog(31581)] = 77;
			filterEnabled[SelectionService.CloneDialog(31584)] = 78;
			filterEnabled[SelectionService.CloneDialog(31587)] = 79;
			filterEnabled[SelectionService.CloneDialog(31590)] = 80;
			filterEnabled[SelectionService.CloneDialog(31593)] = 81;
			filterEnabled[SelectionService.CloneDialog(31596)] = 82;
			filterEnabled[SelectionService.CloneDialog(31599)] = 83;
			filterEnabled[SelectionService.CloneDialog(31602)] = 84;
			filterEnabled[SelectionService.CloneDialog(31605)] = 85;
			filterEnabled[SelectionService.CloneDialog(31608)] = 86;
			filterEnabled[SelectionService.CloneDialog(31611)] = 87;
			filterEnabled[SelectionService.CloneDialog(31614)] = 88;
			filterEnabled[SelectionService.CloneDialog(31617)] = 89;
			filterEnabled[SelectionService.CloneDialog(31620)] = 90;
			filterEnabled[SelectionService.CloneDialog(31623)] = 91;
			filterEnabled[SelectionService.CloneDialog(31642)] = 92;
			filterEnabled[SelectionService.CloneDialog(31649)] = 93;
			filterEnabled[SelectionService.CloneDialog(31670)] = 94;
			// This key recurs at 97, 109, 111, 112, 117 and 125. Each assignment replaces the
			// previous one, so the key ends up mapped to 125 and the lower indexes are not
			// reachable by name.
			filterEnabled[SelectionService.CloneDialog(32041)] = 95;
			filterEnabled[SelectionService.CloneDialog(38015)] = 96;
			filterEnabled[SelectionService.CloneDialog(32041)] = 97;
			filterEnabled[SelectionService.CloneDialog(32054)] = 98;
			filterEnabled[SelectionService.CloneDialog(31762)] = 99;
			filterEnabled[SelectionService.CloneDialog(32083)] = 100;
			filterEnabled[SelectionService.CloneDialog(32164)] = 101;
			filterEnabled[SelectionService.CloneDialog(31961)] = 102;
			filterEnabled[SelectionService.CloneDialog(31974)] = 103;
			filterEnabled[SelectionService.CloneDialog(32251)] = 104;
			filterEnabled[SelectionService.CloneDialog(32181)] = 105;
			filterEnabled[SelectionService.CloneDialog(33275)] = 106;
			filterEnabled[SelectionService.CloneDialog(31882)] = 107;
			filterEnabled[SelectionService.CloneDialog(32483)] = 108;
			filterEnabled[SelectionService.CloneDialog(32041)] = 109;
			filterEnabled[SelectionService.CloneDialog(33388)] = 110;
			filterEnabled[SelectionService.CloneDialog(32041)] = 111;
			filterEnabled[SelectionService.CloneDialog(32041)] = 112;
			filterEnabled[SelectionService.CloneDialog(31526)] = 113;
			filterEnabled[SelectionService.CloneDialog(31031)] = 114;
			filterEnabled[SelectionService.CloneDialog(31830)] = 115;
			filterEnabled[SelectionService.CloneDialog(32108)] = 116;
			filterEnabled[SelectionService.CloneDialog(32041)] = 117;
			filterEnabled[SelectionService.CloneDialog(31948)] = 118;
			filterEnabled[SelectionService.CloneDialog(32416)] = 119;
			filterEnabled[SelectionService.CloneDialog(32272)] = 120;
			filterEnabled[SelectionService.CloneDialog(32636)] = 121;
			filterEnabled[SelectionService.CloneDialog(33740)] = 122;
			filterEnabled[SelectionService.CloneDialog(31909)] = 123;
			filterEnabled[SelectionService.CloneDialog(32561)] = 124;
			filterEnabled[SelectionService.CloneDialog(32041)] = 125;
			filterEnabled[SelectionService.CloneDialog(33853)] = 126;
			filterEnabled[SelectionService.CloneDialog(33369)] = 127;
			filterEnabled[SelectionService.CloneDialog(31691)] = 128;
			filterEnabled[SelectionService.CloneDialog(31712)] = 129;
			filterEnabled[SelectionService.CloneDialog(31721)] = 130;
			filterEnabled[SelectionService.CloneDialog(31790)] = 131;
			filterEnabled[SelectionService.CloneDialog(31755)] = 132;
			filterEnabled[SelectionService.CloneDialog(32741)] = 133;
			filterEnabled[SelectionService.CloneDialog(31775)] = 134;
			filterEnabled[SelectionService.CloneDialog(32326)] = 135;
			filterEnabled[SelectionService.CloneDialog(32917)] = 136;
			filterEnabled[SelectionService.CloneDialog(32434)] = 137;
			filterEnabled[SelectionService.CloneDialog(31855)] = 138;
			filterEnabled[SelectionService.CloneDialog(32610)] = 139;
			// The key set at index 13 earlier is assigned again here, so that name resolves to 140
			// and index 13 has no key.
			filterEnabled[SelectionService.CloneDialog(31129)] = 140;
			filterEnabled[SelectionService.CloneDialog(32834)] = 141;
			filterEnabled[SelectionService.CloneDialog(32283)] = 142;
			filterEnabled[SelectionService.CloneDialog(32760)] = 143;
			filterEnabled[SelectionService.CloneDialog(32677)] = 144;
			filterEnabled[SelectionService.CloneDialog(32811)] = 145;
			filterEnabled[SelectionService.CloneDialog(32890)] = 146;
			filterEnabled[SelectionService.CloneDialog(32240)] = 147;
			filterEnabled[SelectionService.CloneDialog(32631)] = 148;
			filterEnabled[SelectionService.CloneDialog(32022)] = 149;
			filterEnabled[SelectionService.CloneDialog(31993)] = 150;
			filterEnabled[SelectionService.CloneDialog(32352)] = 151;
			filterEnabled[SelectionService.CloneDialog(32587)] = 152;
			filterEnabled[SelectionService.CloneDialog(32488)] = 153;
			filterEnabled[SelectionService.CloneDialog(32135)] = 154;
			filterEnabled[SelectionService.CloneDialog(32707)] = 155;
			filterEnabled[SelectionService.CloneDialog(32662)] = 156;
			filterEnabled[SelectionService.CloneDialog(32784)] = 157;
			filterEnabled[SelectionService.CloneDialog(32204)] = 158;
			filterEnabled[SelectionService.CloneDialog(32991)] = 159;
			filterEnabled[SelectionService.CloneDialog(32936)] = 160;
			filterEnabled[SelectionService.CloneDialog(32949)] = 161;
			filterEnabled[SelectionService.CloneDialog(33015)] = 162;
			filterEnabled[SelectionService.CloneDialog(32972)] = 163;
			filterEnabled[SelectionService.CloneDialog(33004)] = 164;
			filterEnabled[SelectionService.CloneDialog(32429)] = 165;
			filterEnabled[SelectionService.CloneDialog(33028)] = 166;
			filterEnabled[SelectionService.CloneDialog(33100)] = 167;
			filterEnabled[SelectionService.CloneDialog(33045)] = 168;
			filterEnabled[SelectionService.CloneDialog(33058)] = 169;
			filterEnabled[SelectionService.CloneDialog(33081)] = 170;
			filterEnabled[SelectionService.CloneDialog(33168)] = 171;
			filterEnabled[SelectionService.CloneDialog(33113)] = 172;
			filterEnabled[SelectionService.CloneDialog(33126)] = 173;
			filterEnabled[SelectionService.CloneDialog(33149)] = 174;
			filterEnabled[SelectionService.CloneDialog(32655)] = 175;
			filterEnabled[SelectionService.CloneDialog(33181)] = 176;
			filterEnabled[SelectionService.CloneDialog(33249)] = 177;
			filterEnabled[SelectionService.CloneDialog(33194)] = 178;
			filterEnabled[SelectionService.CloneDialog(33207)] = 179;
			filterEnabled[SelectionService.CloneDialog(33262)] = 180;
			filterEnabled[SelectionService.CloneDialog(33230)] = 181;
			filterEnabled[SelectionService.CloneDialog(32873)] = 182;
			filterEnabled[SelectionService.CloneDialog(32470)] = 183;
			filterEnabled[SelectionService.CloneDialog(33343)] = 184;
			filterEnabled[SelectionService.CloneDialog(33288)] = 185;
			filterEnabled[SelectionService.CloneDialog(33301)] = 186;
			filterEnabled[SelectionService.CloneDialog(33324)] = 187;
			filterEnabled[SelectionService.CloneDialog(33356)] = 188;
			filterEnabled[SelectionService.CloneDialog(32696)] = 189;
			filterEnabled[SelectionService.CloneDialog(32566)] = 190;
			filterEnabled[SelectionService.CloneDialog(33456)] = 191;
			filterEnabled[SelectionService.CloneDialog(33401)] = 192;
			filterEnabled[SelectionService.CloneDialog(33414)] = 193;
			filterEnabled[SelectionService.CloneDialog(33480)] = 194;
			filterEnabled[SelectionService.CloneDialog(33437)] = 195;
			filterEnabled[SelectionService.CloneDialog(33469)] = 196;
			filterEnabled[SelectionService.CloneDialog(32513)] = 197;
			filterEnabled[SelectionService.CloneDialog(33493)] = 198;
			filterEnabled[SelectionService.CloneDialog(33565)] = 199;
			filterEnabled[SelectionService.CloneDialog(33510)] = 200;
			filterEnabled[SelectionService.CloneDialog(33523)] = 201;
			filterEnabled[SelectionService.CloneDialog(33546)] = 202;
			filterEnabled[SelectionService.CloneDialog(33633)] = 203;
			filterEnabled[SelectionService.CloneDialog(33578)] = 204;
			filterEnabled[SelectionService.CloneDialog(33591)] = 205;
			filterEnabled[SelectionService.CloneDialog(33614)] = 206;
			filterEnabled[SelectionService.CloneDialog(32866)] = 207;
			filterEnabled[SelectionService.CloneDialog(33646)] = 208;
			filterEnabled[SelectionService.CloneDialog(33714)] = 209;
			filterEnabled[SelectionService.CloneDialog(33659)] = 210;
			filterEnabled[SelectionService.CloneDialog(33672)] = 211;
			filterEnabled[SelectionService.CloneDialog(33727)] = 212;
			filterEnabled[SelectionService.CloneDialog(33695)] = 213;
			filterEnabled[SelectionService.CloneDialog(32728)] = 214;
			filterEnabled[SelectionService.CloneDialog(32548)] = 215;
			filterEnabled[SelectionService.CloneDialog(33808)] = 216;
			filterEnabled[SelectionService.CloneDialog(33753)] = 217;
			filterEnabled[SelectionService.CloneDialog(33766)] = 218;
			filterEnabled[SelectionService.CloneDialog(33789)] = 219;
			filterEnabled[SelectionService.CloneDialog(33821)] = 220;
			filterEnabled[SelectionService.CloneDialog(32773)] = 221;
			filterEnabled[SelectionService.CloneDialog(33834)] = 222;
			// Last and highest index; a table read through this dictionary needs at least 224
			// entries to serve every index assigned above.
			filterEnabled[SelectionService.CloneDialog(32855)] = 223;
		}
	}
}
