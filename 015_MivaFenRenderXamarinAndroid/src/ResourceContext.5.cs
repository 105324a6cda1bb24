/*
 * Picks per-font lookup tables by font name and uses them to turn single-byte codes into data: a
 * name-to-index dictionary paired with an array indexed by the same positions. RemoveIcon first
 * normalizes the name through SaveMenuItem. It then stores the matching dictionary and array in
 * nextUri and managerList, and sets up a single encoding record. InsertLine and DisposeBuilder
 * then read those instance fields together with versionSet. EnableBookmark walks the same
 * name-to-table selection statically and returns a flat table of integer triples, one per code 0
 * to 255. GenerateControl fills managerMap, the default dictionary that both selections fall back
 * to, so it has to run before either of them reads it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class ResourceContext : QueueCollection
	{
		/// <summary>
		/// Returns the array that RemoveIcon allocates, so it holds RemoveIcon's one record only
		/// after RemoveIcon has run on this instance.
		/// </summary>
		internal override OtfEncodingRecordTable[] UncheckPartition
		{
			get { return this.nextManager; }
		}

		/// <summary>
		/// Binds this instance to one font's tables. Every branch assigns a dictionary together
		/// with the array it indexes, so nextUri and managerList always change as a pair. If no
		/// branch matches, both keep their previous values.
		/// </summary>
		internal void RemoveIcon(string lockHeader)
		{
			// Drops the first character before normalizing, so an empty string throws in Substring
			// and a null argument throws before any field changes.
			lockHeader = SaveMenuItem(lockHeader.Substring(1));
			// The name is compared by value against each known name in turn. The first match wins,
			// so the order of these branches decides which tables apply if two constants were ever
			// equal.
			if (lockHeader == ClientSettings.UnregisterIcon(42341))
			{
				this.nextUri = managerMap;
				this.managerList = versionInitialized;
			}
			else if (lockHeader == ClientSettings.UnregisterIcon(42360))
			{
				this.nextUri = variablePosition;
				this.managerList = lockInstance;
			}
			else if (lockHeader == ClientSettings.UnregisterIcon(42389))
			{
				this.nextUri = filterInstance;
				this.managerList = parentHandler;
			}
			else if (lockHeader == ClientSettings.UnregisterIcon(42432))
			{
				this.nextUri = firstValues;
				this.managerList = idList;
			}
			else if (lockHeader == ClientSettings.UnregisterIcon(42467))
			{
				this.nextUri = lastLock;
				this.managerList = activeVersion;
			}
			else if (lockHeader == ClientSettings.UnregisterIcon(42482))
			{
				this.nextUri = wrapperSet;
				this.managerList = nodeID;
			}
			else if (lockHeader == ClientSettings.UnregisterIcon(42507))
			{
				this.nextUri = uri;
				this.managerList = currentMessage;
			}
			else if (lockHeader == ClientSettings.UnregisterIcon(42546))
			{
				this.nextUri = rootData;
				this.managerList = nextSyncObject;
			}
			else if (lockHeader == ClientSettings.UnregisterIcon(42577))
			{
				this.nextUri = previousKeywords;
				this.managerList = timerPosition;
			}
			else if (lockHeader == ClientSettings.UnregisterIcon(42600))
			{
				this.nextUri = firstId;
				this.managerList = activeName;
			}
			else if (lockHeader == ClientSettings.UnregisterIcon(42621))
			{
				this.nextUri = previousNode;
				this.managerList = addressAvailable;
			}
			else if (lockHeader == ClientSettings.UnregisterIcon(42654))
			{
				this.nextUri = containerHeader;
				this.managerList = wrapperMap;
			}
			else if (lockHeader == ClientSettings.UnregisterIcon(42102))
			{
				this.nextUri = childCancel;
				this.managerList = previousUserData;
				// Only the last two branches also set AttachTextFile to 4 and record the matched
				// name in ViewDialog. The other branches leave both properties as they were.
				this.AttachTextFile = 4;
				this.ViewDialog = ClientSettings.UnregisterIcon(42102);
			}
			else if (lockHeader == ClientSettings.UnregisterIcon(42115))
			{
				this.nextUri = previousLog;
				this.managerList = childPath;
				this.AttachTextFile = 4;
				this.ViewDialog = ClientSettings.UnregisterIcon(42115);
			}

			// Runs after the branch chain whatever the name was, so even an unmatched name gets a
			// fresh unit box from (0, 0) to (1, 1).
			this.lineAvailable = new MivaFen.Rendering.Core.BoundingBox(0, 0, 1, 1);
			// Replaces the record array on each call instead of appending to it, so
			// UncheckPartition exposes exactly one record afterwards.
			this.nextManager = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable record = new OtfEncodingRecordTable();
			// The record carries platform 3, encoding 1 and Unicode as its encoding.
			record.PlatformID = 3;
			record.EncodingID = 1;
			record.Encoding = PdfFontEncoding.Unicode;
			this.nextManager[0] = record;

			// messageCollection and element 0 of nextManager refer to the same record object, so
			// changing the record's fields through one is visible through the other.
			messageCollection = record;
		}

		/// <summary>
		/// Remaps a few specific codes to values below 256 and returns every other code unchanged.
		/// For example, 8216 returns 145 and 8211 returns 150. 8218 and 8219 have explicit cases
		/// that do nothing, so they come back as 8218 and 8219, the same as any code with no case
		/// at all.
		/// </summary>
		internal override int QuoteOptions(int lockHeader)
		{
			switch (lockHeader)
			{
				case 8216:
					lockHeader = 145;
					break;
				case 8217:
					lockHeader = 146;
					break;
				case 8220:
					lockHeader = 147;
					break;
				case 8221:
					lockHeader = 148;
					break;
				case 8211:
					lockHeader = 150;
					break;
				case 8218:
					break;
				case 8219:
					break;
			}
			return lockHeader;
		}

		/// <summary>
		/// Builds a new ReferenceOptions over this context on every call and returns the glyph it
		/// produces for the code and path. No glyph is cached here between calls.
		/// </summary>
		protected override GlyphDefinition SelectPage(int lockHeader, double lastVariable, ExtensibleGraphicPath activeSession)
		{
			ReferenceOptions options = new ReferenceOptions(this);
			GlyphDefinition glyf = options.UnregisterIcon(lockHeader, activeSession);
			return glyf;
		}

		/// <summary>
		/// Looks up a code in two steps: the code indexes versionSet to get a name, and nextUri
		/// turns that name into an index into managerList. The result is null when the code is 256
		/// or more, when the slot in versionSet is null, or when nextUri has no such name.
		/// </summary>
		internal byte[] InsertLine(int lockHeader)
		{
			byte[] wrappersNode = null;
			// Only the upper bound is tested here, so the method relies on versionSet having at
			// least 256 slots.
			if (lockHeader < 256)
			{
				string cycleCode = null;
				cycleCode = versionSet[lockHeader];
				if (cycleCode != null)
				{
					int index = 0;
					// This lookup depends on RemoveIcon having already set nextUri and managerList
					// as a matching pair. Otherwise the index may point into an unrelated array.
					if (nextUri.TryGetValue(cycleCode, out index))
					{
						wrappersNode = managerList[index];
					}
				}
			}
			return wrappersNode;
		}

		/// <summary>
		/// Finds the name's position in versionSet by a linear scan and stops at the first equal
		/// entry, so with duplicate names the lowest index wins.
		/// </summary>
		internal override int DisposeBuilder(string lockHeader)
		{
			int result = 0;
			for (int i = 0; i < versionSet.Length; i++)
			{
				if (versionSet[i] == lockHeader)
				{
					result = i;
					break;
				}
			}
			// Returns 0 when nothing matches, so a missing name gives the same result as a name
			// that sits at index 0.
			return result;
		}

		/// <summary>
		/// Static counterpart of RemoveIcon: it makes the same name-to-table choice, but it pairs
		/// each dictionary with an int array instead of the byte arrays, and it returns a new table
		/// instead of storing state.
		/// </summary>
		internal static int[] EnableBookmark(string lockHeader, string[] lastVariable)
		{
			// idCache and managerMap are the defaults. If the normalized name matches no branch,
			// the method keeps them and still builds a table from them.
			int[] spans = idCache;
			int[] transformTable = null;
			Dictionary<string, int> spansIndex = managerMap;

			// Normalized exactly as in RemoveIcon, so both methods pick the same dictionary for
			// the same input name.
			lockHeader = SaveMenuItem(lockHeader.Substring(1));
			if (lockHeader == ClientSettings.UnregisterIcon(42341))
			{
				spans = idCache;
				spansIndex = managerMap;
			}
			else if (lockHeader == ClientSettings.UnregisterIcon(42360))
			{
				spans = childOptions;
				spansIndex = variablePosition;
			}
			else if (lockHeader == ClientSettings.UnregisterIcon(42389))
			{
				spans = parentKeywords;
				spansIndex = filterInstance;
			}
			else if (lockHeader == ClientSettings.UnregisterIcon(42432))
			{
				spans = nodeCollection;
				spansIndex = firstValues;
			}
			else if (lockHeader == ClientSettings.UnregisterIcon(42467))
			{
				spans = addressEnabled;
				spansIndex = lastLock;
			}
			else if (lockHeader == ClientSettings.UnregisterIcon(42482))
			{
				spans = lastNames;
				spansIndex = wrapperSet;
			}
			else if (lockHeader == ClientSettings.UnregisterIcon(42507))
			{
				spans = keywordsCollection;
				spansIndex = uri;
			}
			else if (lockHeader == ClientSettings.UnregisterIcon(42546))
			{
				spans = previousName;
				spansIndex = rootData;
			}
			else if (lockHeader == ClientSettings.UnregisterIcon(42577))
			{
				spans = userDataToken;
				spansIndex = previousKeywords;
			}
			else if (lockHeader == ClientSettings.UnregisterIcon(42600))
			{
				spans = filterMap;
				spansIndex = firstId;
			}
			else if (lockHeader == ClientSettings.UnregisterIcon(42621))
			{
				spans = queryDisposed;
				spansIndex = previousNode;
			}
			else if (lockHeader == ClientSettings.UnregisterIcon(42654))
			{
				spans = dataPosition;
				spansIndex = containerHeader;
			}
			else if (lockHeader == ClientSettings.UnregisterIcon(42102))
			{
				spans = queryID;
				spansIndex = childCancel;
			}
			else if (lockHeader == ClientSettings.UnregisterIcon(42115))
			{
				spans = parentVersion;
				spansIndex = previousLog;
			}
			// The table is built only when the chosen array is non-null. Otherwise the method
			// returns null.
			double la = 0;
			if (spans != null)
			{
				// The table holds 256 triples laid out back to back, 768 ints in all. Entry i
				// starts at offset i * 3.
				transformTable = new int[256 * 3];
				for (int i = 0; i < 256; i++)
				{
					la = 0;
					// lastVariable must have at least 256 entries, because it is indexed for every
					// code from 0 to 255. A null entry gives that code a value of 0.
					string gap = lastVariable[i];
					if (gap != null)
					{
						int count = 0;
						// If a name is missing from the dictionary, la stays 0 because it is reset
						// at the top of each pass. A value from an earlier code therefore never
						// carries over.
						if (spansIndex.TryGetValue(gap, out count))
						{
							la = spans[count];
						}
					}
					// Worked example: for i = 65, where lastVariable[65] maps to index 33 and
					// spans[33] is 600, offsets 195, 196 and 197 receive 65, 65 and 600.
					transformTable[i * 3] = i;
					transformTable[i * 3 + 1] = i;
					// The value travels through a double and is cast back to int. Since it comes
					// from an int array, it comes back unchanged.
					transformTable[i * 3 + 2] = (int)la;
				}
			}
			return transformTable;
		}

		/// <summary>
		/// Reports whether a name belongs to any group in sessionCollection. It drops one leading
		/// marker string when present, then removes every occurrence of another string, and after
		/// that the name must equal a group member exactly.
		/// </summary>
		internal static bool ExitEditor(string lockHeader)
		{
			// StartsWith with a string argument uses culture-sensitive comparison. Only one
			// leading character is removed, even if the marker repeats.
			if (lockHeader.StartsWith(ClientSettings.UnregisterIcon(1)))
			{
				lockHeader = lockHeader.Substring(1);
			}
			lockHeader = lockHeader.Replace(ClientSettings.UnregisterIcon(42679), "");
			// A group matches if the name appears anywhere in it, not just in its first slot.
			for (int i = 0; i < sessionCollection.Length; i++)
			{
				if (Array.IndexOf(sessionCollection[i], lockHeader) != -1)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Maps any member of a group in sessionCollection to that group's first element, so
		/// different spellings of a name resolve to one name. Unlike ExitEditor, this does not
		/// strip a leading marker.
		/// </summary>
		internal static string SaveMenuItem(string lockHeader)
		{
			// This initial value is overwritten on both paths, so the raw input is never returned.
			string sansName = lockHeader;
			lockHeader = lockHeader.Replace(ClientSettings.UnregisterIcon(42679), "");
			bool found = false;
			// Scans the groups in order and takes the first one that contains the name. A name
			// listed in two groups therefore resolves through the earlier group.
			for (int i = 0; i < sessionCollection.Length; i++)
			{
				if (Array.IndexOf(sessionCollection[i], lockHeader) != -1)
				{
					sansName = sessionCollection[i][0];
					found = true;
					break;
				}
			}
			// Falls back to the same name that the first branch of RemoveIcon and EnableBookmark
			// tests. An unknown name therefore resolves to that branch, which uses managerMap.
			if (!found)
			{
				sansName = ClientSettings.UnregisterIcon(42341);
			}
			return sansName;
		}

		/// <summary>
		/// Builds the default name-to-index dictionary that EnableBookmark starts from and that
		/// RemoveIcon selects for the fallback name. It must run before either method uses
		/// managerMap.
		/// </summary>
		private static void GenerateControl()
		{
			// Creates a new dictionary on every call, so a repeated call discards the old instance
			// instead of adding to it.
			managerMap = new Dictionary<string, int>();
			// The assignments cover indices 0 through 223 in order. The indexer overwrites instead
			// of throwing on duplicate keys, so a key assigned more than once keeps only its last
			// index.
			managerMap[ClientSettings.UnregisterIcon(30922)] = 0;
			managerMap[ClientSettings.UnregisterIcon(30933)] = 1;
			managerMap[ClientSettings.UnregisterIcon(30946)] = 2;
			managerMap[ClientSettings.UnregisterIcon(30963)] = 3;
			managerMap[ClientSettings.UnregisterIcon(30984)] = 4;
			managerMap[ClientSettings.UnregisterIcon(30997)] = 5;
			managerMap[ClientSettings.UnregisterIcon(31012)] = 6;
			managerMap[ClientSettings.UnregisterIcon(31807)] = 7;
			managerMap[ClientSettings.UnregisterIcon(31052)] = 8;
			managerMap[ClientSettings.UnregisterIcon(31071)] = 9;
			managerMap[ClientSettings.UnregisterIcon(31092)] = 10;
			managerMap[ClientSettings.UnregisterIcon(31109)] = 11;
			managerMap[ClientSettings.UnregisterIcon(31118)] = 12;
			managerMap[ClientSettings.UnregisterIcon(31129)] = 13;
			managerMap[ClientSettings.UnregisterIcon(31142)] = 14;
			managerMap[ClientSettings.UnregisterIcon(31155)] = 15;
			managerMap[ClientSettings.UnregisterIcon(31166)] = 16;
			managerMap[ClientSettings.UnregisterIcon(31175)] = 17;
			managerMap[ClientSettings.UnregisterIcon(31182)] = 18;
			managerMap[ClientSettings.UnregisterIcon(31189)] = 19;
			managerMap[ClientSettings.UnregisterIcon(31200)] = 20;
			managerMap[ClientSettings.UnregisterIcon(31209)] = 21;
			managerMap[ClientSettings.UnregisterIcon(31218)] = 22;
			managerMap[ClientSettings.UnregisterIcon(31225)] = 23;
			managerMap[ClientSettings.UnregisterIcon(31236)] = 24;
			managerMap[ClientSettings.UnregisterIcon(31247)] = 25;
			managerMap[ClientSettings.UnregisterIcon(31256)] = 26;
			managerMap[ClientSettings.UnregisterIcon(31267)] = 27;
			managerMap[ClientSettings.UnregisterIcon(31286)] = 28;
			managerMap[ClientSettings.UnregisterIcon(31295)] = 29;
			managerMap[ClientSettings.UnregisterIcon(31306)] = 30;
			managerMap[ClientSettings.UnregisterIcon(31321)] = 31;
			managerMap[ClientSettings.UnregisterIcon(31338)] = 32;
			managerMap[ClientSettings.UnregisterIcon(31343)] = 33;
			managerMap[ClientSettings.UnregisterIcon(31346)] = 34;
			managerMap[ClientSettings.UnregisterIcon(31349)] = 35;
			managerMap[ClientSettings.UnregisterIcon(31352)] = 36;
			managerMap[ClientSettings.UnregisterIcon(31355)] = 37;
			managerMap[ClientSettings.UnregisterIcon(31358)] = 38;
			managerMap[ClientSettings.UnregisterIcon(31361)] = 39;
			managerMap[ClientSettings.UnregisterIcon(166)] = 40;
			managerMap[ClientSettings.UnregisterIcon(31364)] = 41;
			managerMap[ClientSettings.UnregisterIcon(31367)] = 42;
			managerMap[ClientSettings.UnregisterIcon(31370)] = 43;
			managerMap[ClientSettings.UnregisterIcon(31373)] = 44;
			managerMap[ClientSettings.UnregisterIcon(31376)] = 45;
			managerMap[ClientSettings.UnregisterIcon(31379)] = 46;
			managerMap[ClientSettings.UnregisterIcon(31382)] = 47;
			managerMap[ClientSettings.UnregisterIcon(31385)] = 48;
			managerMap[ClientSettings.UnregisterIcon(31388)] = 49;
			managerMap[ClientSettings.UnregisterIcon(31391)] = 50;
			managerMap[ClientSettings.UnregisterIcon(31394)] = 51;
			managerMap[ClientSettings.UnregisterIcon(31397)] = 52;
			managerMap[ClientSettings.UnregisterIcon(31400)] = 53;
			managerMap[ClientSettings.UnregisterIcon(163)] = 54;
			managerMap[ClientSettings.UnregisterIcon(31403)] = 55;
			managerMap[ClientSettings.UnregisterIcon(31406)] = 56;
			managerMap[ClientSettings.UnregisterIcon(31409)] = 57;
			managerMap[ClientSettings.UnregisterIcon(31412)] = 58;
			managerMap[ClientSettings.UnregisterIcon(31415)] = 59;
			managerMap[ClientSettings.UnregisterIcon(31438)] = 60;
			managerMap[ClientSettings.UnregisterIcon(31457)] = 61;
			managerMap[ClientSettings.UnregisterIcon(31482)] = 62;
			managerMap[ClientSettings.UnregisterIcon(31505)] = 63;
			managerMap[ClientSettings.UnregisterIcon(32229)] = 64;
			managerMap[ClientSettings.UnregisterIcon(31545)] = 65;
			managerMap[ClientSettings.UnregisterIcon(31548)] = 66;
			managerMap[ClientSettings.UnregisterIcon(31551)] = 67;
			managerMap[ClientSettings.UnregisterIcon(31554)] = 68;
			managerMap[ClientSettings.UnregisterIcon(31557)] = 69;
			managerMap[ClientSettings.UnregisterIcon(31560)] = 70;
			managerMap[ClientSettings.UnregisterIcon(31563)] = 71;
			managerMap[ClientSettings.UnregisterIcon(31566)] = 72;
			managerMap[ClientSettings.UnregisterIcon(31569)] = 73;
			managerMap[ClientSettings.UnregisterIcon(31572)] = 74;
			managerMap[ClientSettings.UnregisterIcon(31575)] = 75;
			managerMap[ClientSettings.UnregisterIcon(31578)] = 76;
			managerMap[ClientSettings.UnregisterIcon(31581)] = 77;
			managerMap[ClientSettings.UnregisterIcon(31584)] = 78;
			managerMap[ClientSettings.UnregisterIcon(31587)] = 79;
			managerMap[ClientSettings.UnregisterIcon(31590)] = 80;
			managerMap[ClientSettings.UnregisterIcon(31593)] = 81;
			managerMap[ClientSettings.UnregisterIcon(31596)] = 82;
			managerMap[ClientSettings.UnregisterIcon(31599)] = 83;
			managerMap[ClientSettings.UnregisterIcon(31602)] = 84;
			managerMap[ClientSettings.UnregisterIcon(31605)] = 85;
			managerMap[ClientSettings.UnregisterIcon(31608)] = 86;
			managerMap[ClientSettings.UnregisterIcon(31611)] = 87;
			managerMap[ClientSettings.UnregisterIcon(31614)] = 88;
			managerMap[ClientSettings.UnregisterIcon(31617)] = 89;
			managerMap[ClientSettings.UnregisterIcon(31620)] = 90;
			managerMap[ClientSettings.UnregisterIcon(31623)] = 91;
			managerMap[ClientSettings.UnregisterIcon(31642)] = 92;
			managerMap[ClientSettings.UnregisterIcon(31649)] = 93;
			managerMap[ClientSettings.UnregisterIcon(31670)] = 94;
			managerMap[ClientSettings.UnregisterIcon(32041)] = 95;
			managerMap[ClientSettings.UnregisterIcon(38015)] = 96;
			// This key was assigned at index 95 and is assigned again at 109, 111, 112, 117 and
			// 125. Only the last assignment stays, so the key ends up at index 125, and lookups
			// never return 95, 97, 109, 111, 112 or 117 for it.
			managerMap[ClientSettings.UnregisterIcon(32041)] = 97;
			managerMap[ClientSettings.UnregisterIcon(32054)] = 98;
			managerMap[ClientSettings.UnregisterIcon(31762)] = 99;
			managerMap[ClientSettings.UnregisterIcon(32083)] = 100;
			managerMap[ClientSettings.UnregisterIcon(32164)] = 101;
			managerMap[ClientSettings.UnregisterIcon(31961)] = 102;
			managerMap[ClientSettings.UnregisterIcon(31974)] = 103;
			managerMap[ClientSettings.UnregisterIcon(32251)] = 104;
			managerMap[ClientSettings.UnregisterIcon(32181)] = 105;
			managerMap[ClientSettings.UnregisterIcon(33275)] = 106;
			managerMap[ClientSettings.UnregisterIcon(31882)] = 107;
			managerMap[ClientSettings.UnregisterIcon(32483)] = 108;
			managerMap[ClientSettings.UnregisterIcon(32041)] = 109;
			managerMap[ClientSettings.UnregisterIcon(33388)] = 110;
			managerMap[ClientSettings.UnregisterIcon(32041)] = 111;
			managerMap[ClientSettings.UnregisterIcon(32041)] = 112;
			managerMap[ClientSettings.UnregisterIcon(31526)] = 113;
			managerMap[ClientSettings.UnregisterIcon(31031)] = 114;
			managerMap[ClientSettings.UnregisterIcon(31830)] = 115;
			managerMap[ClientSettings.UnregisterIcon(32108)] = 116;
			managerMap[ClientSettings.UnregisterIcon(32041)] = 117;
			managerMap[ClientSettings.UnregisterIcon(31948)] = 118;
			managerMap[ClientSettings.UnregisterIcon(32416)] = 119;
			managerMap[ClientSettings.UnregisterIcon(32272)] = 120;
			managerMap[ClientSettings.UnregisterIcon(32636)] = 121;
			managerMap[ClientSettings.UnregisterIcon(33740)] = 122;
			managerMap[ClientSettings.UnregisterIcon(31909)] = 123;
			managerMap[ClientSettings.UnregisterIcon(32561)] = 124;
			managerMap[ClientSettings.UnregisterIcon(32041)] = 125;
			managerMap[ClientSettings.UnregisterIcon(33853)] = 126;
			managerMap[ClientSettings.UnregisterIcon(33369)] = 127;
			managerMap[ClientSettings.UnregisterIcon(31691)] = 128;
			managerMap[ClientSettings.UnregisterIcon(31712)] = 129;
			managerMap[ClientSettings.UnregisterIcon(31721)] = 130;
			managerMap[ClientSettings.UnregisterIcon(31790)] = 131;
			managerMap[ClientSettings.UnregisterIcon(31755)] = 132;
			managerMap[ClientSettings.UnregisterIcon(32741)] = 133;
			managerMap[ClientSettings.UnregisterIcon(31775)] = 134;
			managerMap[ClientSettings.UnregisterIcon(32326)] = 135;
			managerMap[ClientSettings.UnregisterIcon(32917)] = 136;
			managerMap[ClientSettings.UnregisterIcon(32434)] = 137;
			managerMap[ClientSettings.UnregisterIcon(31855)] = 138;
			managerMap[ClientSettings.UnregisterIcon(32610)] = 139;
			// The same key was set to index 13 earlier, so this assignment moves it to 140, and
			// index 13 can no longer be reached through managerMap.
			managerMap[ClientSettings.UnregisterIcon(31129)] = 140;
			managerMap[ClientSettings.UnregisterIcon(32834)] = 141;
			managerMap[ClientSettings.UnregisterIcon(32283)] = 142;
			managerMap[ClientSettings.UnregisterIcon(32760)] = 143;
			managerMap[ClientSettings.UnregisterIcon(32677)] = 144;
			managerMap[ClientSettings.UnregisterIcon(32811)] = 145;
			managerMap[ClientSettings.UnregisterIcon(32890)] = 146;
			managerMap[ClientSettings.UnregisterIcon(32240)] = 147;
			managerMap[ClientSettings.UnregisterIcon(32631)] = 148;
			managerMap[ClientSettings.UnregisterIcon(32022)] = 149;
			managerMap[ClientSettings.UnregisterIcon(31993)] = 150;
			managerMap[ClientSettings.UnregisterIcon(32352)] = 151;
			managerMap[ClientSettings.UnregisterIcon(32587)] = 152;
			managerMap[ClientSettings.UnregisterIcon(32488)] = 153;
			managerMap[ClientSettings.UnregisterIcon(32135)] = 154;
			managerMap[ClientSettings.UnregisterIcon(32707)] = 155;
			managerMap[ClientSettings.UnregisterIcon(32662)] = 156;
			managerMap[ClientSettings.UnregisterIcon(32784)] = 157;
			managerMap[ClientSettings.UnregisterIcon(32204)] = 158;
			managerMap[ClientSettings.UnregisterIcon(32991)] = 159;
			managerMap[ClientSettings.UnregisterIcon(32936)] = 160;
			managerMap[ClientSettings.UnregisterIcon(32949)] = 161;
			managerMap[ClientSettings.UnregisterIcon(33015)] = 162;
			managerMap[ClientSettings.UnregisterIcon(32972)] = 163;
			managerMap[ClientSettings.UnregisterIcon(33004)] = 164;
			managerMap[ClientSettings.UnregisterIcon(32429)] = 165;
			managerMap[ClientSettings.UnregisterIcon(33028)] = 166;
			managerMap[ClientSettings.UnregisterIcon(33100)] = 167;
			managerMap[ClientSettings.UnregisterIcon(33045)] = 168;
			managerMap[ClientSettings.UnregisterIcon(33058)] = 169;
			managerMap[ClientSettings.UnregisterIcon(33081)] = 170;
			managerMap[ClientSettings.UnregisterIcon(33168)] = 171;
			managerMap[ClientSettings.UnregisterIcon(33113)] = 172;
			managerMap[ClientSettings.UnregisterIcon(33126)] = 173;
			managerMap[ClientSettings.UnregisterIcon(33149)] = 174;
			managerMap[ClientSettings.UnregisterIcon(32655)] = 175;
			managerMap[ClientSettings.UnregisterIcon(33181)] = 176;
			managerMap[ClientSettings.UnregisterIcon(33249)] = 177;
			managerMap[ClientSettings.UnregisterIcon(33194)] = 178;
			managerMap[ClientSettings.UnregisterIcon(33207)] = 179;
			managerMap[ClientSettings.UnregisterIcon(33262)] = 180;
			managerMap[ClientSettings.UnregisterIcon(33230)] = 181;
			managerMap[ClientSettings.UnregisterIcon(32873)] = 182;
			managerMap[ClientSettings.UnregisterIcon(32470)] = 183;
			managerMap[ClientSettings.UnregisterIcon(33343)] = 184;
			managerMap[ClientSettings.UnregisterIcon(33288)] = 185;
			managerMap[ClientSettings.UnregisterIcon(33301)] = 186;
			managerMap[ClientSettings.UnregisterIcon(33324)] = 187;
			managerMap[ClientSettings.UnregisterIcon(33356)] = 188;
			managerMap[ClientSettings.UnregisterIcon(32696)] = 189;
			managerMap[ClientSettings.UnregisterIcon(32566)] = 190;
			managerMap[ClientSettings.UnregisterIcon(33456)] = 191;
			managerMap[ClientSettings.UnregisterIcon(33401)] = 192;
			managerMap[ClientSettings.UnregisterIcon(33414)] = 193;
			managerMap[ClientSettings.UnregisterIcon(33480)] = 194;
			managerMap[ClientSettings.UnregisterIcon(33437)] = 195;
			managerMap[ClientSettings.UnregisterIcon(33469)] = 196;
			managerMap[ClientSettings.UnregisterIcon(32513)] = 197;
			managerMap[ClientSettings.UnregisterIcon(33493)] = 198;
			managerMap[ClientSettings.UnregisterIcon(33565)] = 199;
			managerMap[ClientSettings.UnregisterIcon(33510)] = 200;
			managerMap[ClientSettings.UnregisterIcon(33523)] = 201;
			managerMap[ClientSettings.UnregisterIcon(33546)] = 202;
			managerMap[ClientSettings.UnregisterIcon(33633)] = 203;
			managerMap[ClientSettings.UnregisterIcon(33578)] = 204;
			managerMap[ClientSettings.UnregisterIcon(33591)] = 205;
			managerMap[ClientSettings.UnregisterIcon(33614)] = 206;
			managerMap[ClientSettings.UnregisterIcon(32866)] = 207;
			managerMap[ClientSettings.UnregisterIcon(33646)] = 208;
			managerMap[ClientSettings.UnregisterIcon(33714)] = 209;
			managerMap[ClientSettings.UnregisterIcon(33659)] = 210;
			managerMap[ClientSettings.UnregisterIcon(33672)] = 211;
			managerMap[ClientSettings.UnregisterIcon(33727)] = 212;
			managerMap[ClientSettings.UnregisterIcon(33695)] = 213;
			managerMap[ClientSettings.UnregisterIcon(32728)] = 214;
			managerMap[ClientSettings.UnregisterIcon(32548)] = 215;
			managerMap[ClientSettings.UnregisterIcon(33808)] = 216;
			managerMap[ClientSettings.UnregisterIcon(33753)] = 217;
			managerMap[ClientSettings.UnregisterIcon(33766)] = 218;
			managerMap[ClientSettings.UnregisterIcon(33789)] = 219;
			managerMap[ClientSettings.UnregisterIcon(33821)] = 220;
			managerMap[ClientSettings.UnregisterIcon(32773)] = 221;
			managerMap[ClientSettings.UnregisterIcon(33834)] = 222;
			// Last entry, index 223. Because of the overwritten keys, the dictionary ends with
			// fewer than 224 entries, even though array positions up to 223 still exist.
			managerMap[ClientSettings.UnregisterIcon(32855)] = 223;
		}
	}
}
