/*
 * Maps a name to one of fourteen built-in table sets and uses the chosen set to turn 8-bit
 * character codes into per-code data. UnregisterStub reduces the incoming name to the first entry
 * of its alias group in rootPropStore, or to a default key. CheckCommand and PublishMenu then test
 * that key against the same fourteen keys, and each key picks the same name-to-index dictionary in
 * both. CheckCommand pairs that dictionary with an array of byte arrays, which SortStream reads
 * through versionList. PublishMenu pairs it with an int array to build a flat table of code
 * triplets. NavigateDeployment fills one of those dictionaries, syncObjectInitialized.
 */
using MivaFen.Core.Encodings;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
	using System;
	using System.Collections.Generic;
	using MivaFen.Graphics.Fonts.Otf;
	using MivaFen.Rendering.Core;

	internal partial class ViewResolver : PaneEditor
	{
		/// <summary>
		/// Sets this instance's active tables from a name. captionID and firstMessage always come
		/// from the same branch, so they stay a matched pair: an index found in captionID is meant
		/// for firstMessage. SortStream depends on that pairing. The name must hold at least one
		/// character, because its first character is dropped before anything is compared.
		/// </summary>
		internal void CheckCommand(string keywordsInstance)
		{
			// The first character is removed whatever it is. UnregisterStub then returns either
			// the first entry of an alias group or the default key PaneStream.ListDevice(42341),
			// so an unknown name ends up in the first branch below.
			keywordsInstance = UnregisterStub(keywordsInstance.Substring(1));

			// If the group's first entry matches none of the fourteen keys, no branch runs and
			// captionID and firstMessage keep their earlier values. The steps after the chain
			// still run.
			if (keywordsInstance == PaneStream.ListDevice(42341))
			{
				captionID = syncObjectInitialized;
				firstMessage = firstQuery;
			}
			else if (keywordsInstance == PaneStream.ListDevice(42360))
			{
				captionID = outputCount;
				firstMessage = captionMap;
			}
			else if (keywordsInstance == PaneStream.ListDevice(42389))
			{
				captionID = windowMap;
				firstMessage = childCategory;
			}
			else if (keywordsInstance == PaneStream.ListDevice(42432))
			{
				captionID = parentAddress;
				firstMessage = activeWindow;
			}
			else if (keywordsInstance == PaneStream.ListDevice(42467))
			{
				captionID = currentFilter;
				firstMessage = queryInstance;
			}
			else if (keywordsInstance == PaneStream.ListDevice(42482))
			{
				captionID = nameAvailable;
				firstMessage = namesCount;
			}
			else if (keywordsInstance == PaneStream.ListDevice(42507))
			{
				captionID = categoryCount;
				firstMessage = userDataDisposed;
			}
			else if (keywordsInstance == PaneStream.ListDevice(42546))
			{
				captionID = parentLock;
				firstMessage = dataLength;
			}
			else if (keywordsInstance == PaneStream.ListDevice(42577))
			{
				captionID = nameToken;
				firstMessage = rootSyncObject;
			}
			else if (keywordsInstance == PaneStream.ListDevice(42600))
			{
				captionID = userDataCollection;
				firstMessage = syncObjectMap;
			}
			else if (keywordsInstance == PaneStream.ListDevice(42621))
			{
				captionID = currentSyncObject;
				firstMessage = idID;
			}
			else if (keywordsInstance == PaneStream.ListDevice(42654))
			{
				captionID = syncObjectHandle;
				firstMessage = dataCollection;
			}
			else if (keywordsInstance == PaneStream.ListDevice(42102))
			{
				captionID = previousContainer;
				firstMessage = reasonMap;

				SortCondition = 4;
				DisableRegistry = PaneStream.ListDevice(42102);
			}
			else if (keywordsInstance == PaneStream.ListDevice(42115))
			{
				captionID = currentWindow;
				firstMessage = lastManager;

				SortCondition = 4;
				DisableRegistry = PaneStream.ListDevice(42115);
			}

			// These steps run for every name, matched or not. The box is rebuilt as the unit
			// square from (0,0) to (1,1).
			dataToken = new BoundingBox(0, 0, 1, 1);
			// A new one-element array replaces the earlier one on each call, so a reference taken
			// before this call still points to the old array.
			previousReason = new OtfEncodingRecordTable[1];

			OtfEncodingRecordTable localResolver = new OtfEncodingRecordTable();
			// Platform 3 with encoding 1 is the OpenType cmap record for Windows Unicode BMP. The
			// Encoding value is a fixed cast of 2.
			localResolver.PlatformID = 3;
			localResolver.EncodingID = 1;
			localResolver.Encoding = (PdfFontEncoding)2;

			previousReason[0] = localResolver;

			// The same record object is placed in the array and in keywordsAvailable, so a change
			// made through either reference shows in the other.
			keywordsAvailable = localResolver;
		}

		/// <summary>
		/// Remaps exactly five input values and returns every other value unchanged. For example,
		/// 8216 becomes 145 and 8221 becomes 148, while 65 comes back as 65.
		/// </summary>
		internal override int CloneSymbol(int keywordsInstance)
		{
			if (keywordsInstance == 8211)
			{
				keywordsInstance = 150;
			}
			else if (keywordsInstance == 8216)
			{
				keywordsInstance = 145;
			}
			else if (keywordsInstance == 8217)
			{
				keywordsInstance = 146;
			}
			else if (keywordsInstance == 8220)
			{
				keywordsInstance = 147;
			}
			else if (keywordsInstance == 8221)
			{
				keywordsInstance = 148;
			}

			return keywordsInstance;
		}

		/// <summary>
		/// Builds a new StreamProvider bound to this resolver on every call and returns what its
		/// ListDevice makes from the code and the path. No provider is cached between calls.
		/// </summary>
		protected override GlyphDefinition NavigateFile(int keywordsInstance, double valuesID, ExtensibleGraphicPath userDataHandle)
		{
			StreamProvider localAdapter = new StreamProvider(this);

			GlyphDefinition localEditor = localAdapter.ListDevice(keywordsInstance, userDataHandle);
			return localEditor;
		}

		/// <summary>
		/// Returns the byte data for one character code, or null. It works in three steps: the code
		/// picks a name in versionList, captionID turns the name into an index, and firstMessage
		/// gives the array at that index. Only the tables chosen by the last CheckCommand are used.
		/// </summary>
		internal byte[] SortStream(int keywordsInstance)
		{
			byte[] localList = null;

			// Codes of 256 and above return null without touching versionList. Only the upper
			// bound is checked here.
			if (keywordsInstance < 256)
			{
				string localMap = null;
				localMap = versionList[keywordsInstance];

				// A slot with no name gives null, and so does a name that the active dictionary
				// does not hold. The caller cannot tell these two cases from each other, or from a
				// stored null entry.
				if (localMap != null)
				{
					int localArgs = 0;

					if (captionID.TryGetValue(localMap, out localArgs))
					{
						localList = firstMessage[localArgs];
					}
				}
			}

			return localList;
		}

		/// <summary>
		/// Scans versionList from the start and returns the index of the first slot equal to the
		/// name, using ordinary string equality.
		/// </summary>
		internal override int ReduceOptions(string keywordsInstance)
		{
			int localOptions = 0;

			for (int localAddress = 0; localAddress < versionList.Length; localAddress++)
			{
				if (versionList[localAddress] == keywordsInstance)
				{
					localOptions = localAddress;
					break;
				}
			}

			// When no slot matches, the result stays 0, which is the same value a match at slot 0
			// gives.
			return localOptions;
		}

		/// <summary>
		/// Static counterpart of CheckCommand. It uses the same key canonicalization and the same
		/// fourteen keys, each paired with the same dictionary, but pairs them with int arrays. It
		/// uses no instance state. valuesID supplies the name for each code 0 to 255 and must hold
		/// at least 256 entries.
		/// </summary>
		internal static int[] PublishMenu(string keywordsInstance, string[] valuesID)
		{
			int[] localWrapper = address;
			int[] localPrimary = null;
			// The first pair is also the default, so an unmatched key falls back to address and
			// syncObjectInitialized.
			Dictionary<string, int> localAttributes = syncObjectInitialized;

			// As in CheckCommand, the first character is dropped before canonicalization, so the
			// name must not be empty.
			keywordsInstance = UnregisterStub(keywordsInstance.Substring(1));

			if (keywordsInstance == PaneStream.ListDevice(42341))
			{
				localWrapper = address;
				localAttributes = syncObjectInitialized;
			}
			else if (keywordsInstance == PaneStream.ListDevice(42360))
			{
				localWrapper = valuesAvailable;
				localAttributes = outputCount;
			}
			else if (keywordsInstance == PaneStream.ListDevice(42389))
			{
				localWrapper = parentContainer;
				localAttributes = windowMap;
			}
			else if (keywordsInstance == PaneStream.ListDevice(42432))
			{
				localWrapper = activeFont;
				localAttributes = parentAddress;
			}
			else if (keywordsInstance == PaneStream.ListDevice(42467))
			{
				localWrapper = outputList;
				localAttributes = currentFilter;
			}
			else if (keywordsInstance == PaneStream.ListDevice(42482))
			{
				localWrapper = childWrapper;
				localAttributes = nameAvailable;
			}
			else if (keywordsInstance == PaneStream.ListDevice(42507))
			{
				localWrapper = valuesHeader;
				localAttributes = categoryCount;
			}
			else if (keywordsInstance == PaneStream.ListDevice(42546))
			{
				localWrapper = queryToken;
				localAttributes = parentLock;
			}
			else if (keywordsInstance == PaneStream.ListDevice(42577))
			{
				localWrapper = lastHandler;
				localAttributes = nameToken;
			}
			else if (keywordsInstance == PaneStream.ListDevice(42600))
			{
				localWrapper = previousCaption;
				localAttributes = userDataCollection;
			}
			else if (keywordsInstance == PaneStream.ListDevice(42621))
			{
				localWrapper = optionsInstance;
				localAttributes = currentSyncObject;
			}
			else if (keywordsInstance == PaneStream.ListDevice(42654))
			{
				localWrapper = rootQuery;
				localAttributes = syncObjectHandle;
			}
			else if (keywordsInstance == PaneStream.ListDevice(42102))
			{
				localWrapper = queryDisposed;
				localAttributes = previousContainer;
			}
			else if (keywordsInstance == PaneStream.ListDevice(42115))
			{
				localWrapper = currentOutput;
				localAttributes = currentWindow;
			}

			// localCount is reset for each code, so a code with no name, or an unknown name, gets
			// 0 rather than the previous code's value.
			double localCount = 0d;

			// The result is null only when the selected int array itself is null. Otherwise all
			// 256 codes get an entry.
			if (localWrapper != null)
			{
				// The table holds three ints for each of the 256 codes, which is 768 in all.
				localPrimary = new int[768];

				for (int localFactory = 0; localFactory < 256; localFactory++)
				{
					localCount = 0;
					string localQueue = valuesID[localFactory];

					if (localQueue != null)
					{
						int localBuilder = 0;

						// The name is looked up in the dictionary paired with the chosen int
						// array. The index found is then read from that array, and the double is
						// truncated back to int when it is stored.
						if (localAttributes.TryGetValue(localQueue, out localBuilder))
						{
							localCount = localWrapper[localBuilder];
						}
					}

					// Code c fills slots 3c, 3c+1 and 3c+2 with c, c and the looked-up value. For
					// example, if valuesID[65] maps to index 33 and the array holds 600 at index
					// 33, slots 195, 196 and 197 get 65, 65 and 600.
					localPrimary[3 * localFactory] = localFactory;
					localPrimary[3 * localFactory + 1] = localFactory;
					localPrimary[3 * localFactory + 2] = (int)localCount;
				}
			}

			return localPrimary;
		}

		/// <summary>
		/// Reports whether a name belongs to any alias group in rootPropStore. Unlike
		/// UnregisterStub's callers, it removes the first character only when it equals
		/// PaneStream.ListDevice(1).
		/// </summary>
		internal static bool BuildEditor(string keywordsInstance)
		{
			if (keywordsInstance.StartsWith(PaneStream.ListDevice(1)))
			{
				keywordsInstance = keywordsInstance.Substring(1);
			}

			// Every occurrence of PaneStream.ListDevice(42679) is removed, not just a leading or
			// trailing one, before the membership test.
			keywordsInstance = keywordsInstance.Replace(PaneStream.ListDevice(42679), "");

			for (int localManager = 0; localManager < rootPropStore.Length; localManager++)
			{
				// Array.IndexOf uses ordinary equality, so the cleaned name must match a group
				// entry exactly. The first group that holds it ends the search.
				if (Array.IndexOf(rootPropStore[localManager], keywordsInstance) != -1)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Reduces a name to a canonical key. It removes every occurrence of
		/// PaneStream.ListDevice(42679), finds the first group in rootPropStore that contains the
		/// result, and returns that group's entry at index 0.
		/// </summary>
		internal static string UnregisterStub(string keywordsInstance)
		{
			// This starting value is overwritten on both paths below, so the result is always a
			// group's first entry or the default key.
			string localEditor = keywordsInstance;

			keywordsInstance = keywordsInstance.Replace(PaneStream.ListDevice(42679), "");

			bool localPrimary = false;

			// Groups are searched in array order, so if a name appears in several groups, the
			// earliest group decides the key.
			for (int localMarkup = 0; localMarkup < rootPropStore.Length; localMarkup++)
			{
				if (Array.IndexOf(rootPropStore[localMarkup], keywordsInstance) != -1)
				{
					localEditor = rootPropStore[localMarkup][0];
					localPrimary = true;
					break;
				}
			}

			// Unknown names fall back to PaneStream.ListDevice(42341). That key is the one
			// CheckCommand and PublishMenu test first.
			if (!localPrimary)
			{
				localEditor = PaneStream.ListDevice(42341);
			}

			return localEditor;
		}

		/// <summary>
		/// Rebuilds the syncObjectInitialized dictionary from scratch, mapping names to slot
		/// indexes 0 through 223. CheckCommand and PublishMenu copy the reference held in the field
		/// at the time they run, so they only see this dictionary if it is built before they are
		/// called.
		/// </summary>
		private static void NavigateDeployment()
		{
			// A new instance replaces the old one, so a reference copied earlier, for example into
			// captionID, keeps pointing at the previous dictionary.
			syncObjectInitialized = new Dictionary<string, int>();

			// Entries use the indexer rather than Add, so a name that appears twice overwrites the
			// earlier index instead of throwing. Every later lookup of that name gets the last
			// index assigned.
			syncObjectInitialized[PaneStream.ListDevice(30922)] = 0;
			syncObjectInitialized[PaneStream.ListDevice(30933)] = 1;
			syncObjectInitialized[PaneStream.ListDevice(30946)] = 2;
			syncObjectInitialized[PaneStream.ListDevice(30963)] = 3;
			syncObjectInitialized[PaneStream.ListDevice(30984)] = 4;
			syncObjectInitialized[PaneStream.ListDevice(30997)] = 5;
			syncObjectInitialized[PaneStream.ListDevice(31012)] = 6;
			syncObjectInitialized[PaneStream.ListDevice(31807)] = 7;
			syncObjectInitialized[PaneStream.ListDevice(31052)] = 8;
			syncObjectInitialized[PaneStream.ListDevice(31071)] = 9;
			syncObjectInitialized[PaneStream.ListDevice(31092)] = 10;
			syncObjectInitialized[PaneStream.ListDevice(31109)] = 11;
			syncObjectInitialized[PaneStream.ListDevice(31118)] = 12;
			syncObjectInitialized[PaneStream.ListDevice(31129)] = 13;
			syncObjectInitialized[PaneStream.ListDevice(31142)] = 14;
			syncObjectInitialized[PaneStream.ListDevice(31155)] = 15;
			syncObjectInitialized[PaneStream.ListDevice(31166)] = 16;
			syncObjectInitialized[PaneStream.ListDevice(31175)] = 17;
			syncObjectInitialized[PaneStream.ListDevice(31182)] = 18;
			syncObjectInitialized[PaneStream.ListDevice(31189)] = 19;
			syncObjectInitialized[PaneStream.ListDevice(31200)] = 20;
			syncObjectInitialized[PaneStream.ListDevice(31209)] = 21;
			syncObjectInitialized[PaneStream.ListDevice(31218)] = 22;
			syncObjectInitialized[PaneStream.ListDevice(31225)] = 23;
			syncObjectInitialized[PaneStream.ListDevice(31236)] = 24;
			syncObjectInitialized[PaneStream.ListDevice(31247)] = 25;
			syncObjectInitialized[PaneStream.ListDevice(31256)] = 26;
			syncObjectInitialized[PaneStream.ListDevice(31267)] = 27;
			syncObjectInitialized[PaneStream.ListDevice(31286)] = 28;
			syncObjectInitialized[PaneStream.ListDevice(31295)] = 29;
			syncObjectInitialized[PaneStream.ListDevice(31306)] = 30;
			syncObjectInitialized[PaneStream.ListDevice(31321)] = 31;
			syncObjectInitialized[PaneStream.ListDevice(31338)] = 32;
			syncObjectInitialized[PaneStream.ListDevice(31343)] = 33;
			syncObjectInitialized[PaneStream.ListDevice(31346)] = 34;
			syncObjectInitialized[PaneStream.ListDevice(31349)] = 35;
			syncObjectInitialized[PaneStream.ListDevice(31352)] = 36;
			syncObjectInitialized[PaneStream.ListDevice(31355)] = 37;
			syncObjectInitialized[PaneStream.ListDevice(31358)] = 38;
			syncObjectInitialized[PaneStream.ListDevice(31361)] = 39;
			syncObjectInitialized[PaneStream.ListDevice(166)] = 40;
			syncObjectInitialized[PaneStream.ListDevice(31364)] = 41;
			syncObjectInitialized[PaneStream.ListDevice(31367)] = 42;
			syncObjectInitialized[PaneStream.ListDevice(31370)] = 43;
			syncObjectInitialized[PaneStream.ListDevice(31373)] = 44;
			syncObjectInitialized[PaneStream.ListDevice(31376)] = 45;
			syncObjectInitialized[PaneStream.ListDevice(31379)] = 46;
			syncObjectInitialized[PaneStream.ListDevice(31382)] = 47;
			syncObjectInitialized[PaneStream.ListDevice(31385)] = 48;
			syncObjectInitialized[PaneStream.ListDevice(31388)] = 49;
			syncObjectInitialized[PaneStream.ListDevice(31391)] = 50;
			syncObjectInitialized[PaneStream.ListDevice(31394)] = 51;
			syncObjectInitialized[PaneStream.ListDevice(31397)] = 52;
			syncObjectInitialized[PaneStream.ListDevice(31400)] = 53;
			syncObjectInitialized[PaneStream.ListDevice(163)] = 54;
			syncObjectInitialized[PaneStream.ListDevice(31403)] = 55;
			syncObjectInitialized[PaneStream.ListDevice(31406)] = 56;
			syncObjectInitialized[PaneStream.ListDevice(31409)] = 57;
			syncObjectInitialized[PaneStream.ListDevice(31412)] = 58;
			syncObjectInitialized[PaneStream.ListDevice(31415)] = 59;
			syncObjectInitialized[PaneStream.ListDevice(31438)] = 60;
			syncObjectInitialized[PaneStream.ListDevice(31457)] = 61;
			syncObjectInitialized[PaneStream.ListDevice(31482)] = 62;
			syncObjectInitialized[PaneStream.ListDevice(31505)] = 63;
			syncObjectInitialized[PaneStream.ListDevice(32229)] = 64;
			syncObjectInitialized[PaneStream.ListDevice(31545)] = 65;
			syncObjectInitialized[PaneStream.ListDevice(31548)] = 66;
			syncObjectInitialized[PaneStream.ListDevice(31551)] = 67;
			syncObjectInitialized[PaneStream.ListDevice(31554)] = 68;
			syncObjectInitialized[PaneStream.ListDevice(31557)] = 69;
			syncObjectInitialized[PaneStream.ListDevice(31560)] = 70;
			syncObjectInitialized[PaneStream.ListDevice(31563)] = 71;
			syncObjectInitialized[PaneStream.ListDevice(31566)] = 72;
			syncObjectInitialized[PaneStream.ListDevice(31569)] = 73;
			syncObjectInitialized[PaneStream.ListDevice(31572)] = 74;
			syncObjectInitialized[PaneStream.ListDevice(31575)] = 75;
			syncObjectInitialized[PaneStream.ListDevice(31578)] = 76;
			syncObjectInitialized[PaneStream.ListDevice(31581)] = 77;
			syncObjectInitialized[PaneStream.ListDevice(31584)] = 78;
			syncObjectInitialized[PaneStream.ListDevice(31587)] = 79;
			syncObjectInitialized[PaneStream.ListDevice(31590)] = 80;
			syncObjectInitialized[PaneStream.ListDevice(31593)] = 81;
			syncObjectInitialized[PaneStream.ListDevice(31596)] = 82;
			syncObjectInitialized[PaneStream.ListDevice(31599)] = 83;
			syncObjectInitialized[PaneStream.ListDevice(31602)] = 84;
			syncObjectInitialized[PaneStream.ListDevice(31605)] = 85;
			syncObjectInitialized[PaneStream.ListDevice(31608)] = 86;
			syncObjectInitialized[PaneStream.ListDevice(31611)] = 87;
			syncObjectInitialized[PaneStream.ListDevice(31614)] = 88;
			syncObjectInitialized[PaneStream.ListDevice(31617)] = 89;
			syncObjectInitialized[PaneStream.ListDevice(31620)] = 90;
			syncObjectInitialized[PaneStream.ListDevice(31623)] = 91;
			syncObjectInitialized[PaneStream.ListDevice(31642)] = 92;
			syncObjectInitialized[PaneStream.ListDevice(31649)] = 93;
			syncObjectInitialized[PaneStream.ListDevice(31670)] = 94;
			// The same argument, 32041, is used again for slots 97, 109, 111, 112, 117 and 125, so
			// after this method runs its name resolves to 125.
			syncObjectInitialized[PaneStream.ListDevice(32041)] = 95;
			syncObjectInitialized[PaneStream.ListDevice(38015)] = 96;
			syncObjectInitialized[PaneStream.ListDevice(32041)] = 97;
			syncObjectInitialized[PaneStream.ListDevice(32054)] = 98;
			syncObjectInitialized[PaneStream.ListDevice(31762)] = 99;
			syncObjectInitialized[PaneStream.ListDevice(32083)] = 100;
			syncObjectInitialized[PaneStream.ListDevice(32164)] = 101;
			syncObjectInitialized[PaneStream.ListDevice(31961)] = 102;
			syncObjectInitialized[PaneStream.ListDevice(31974)] = 103;
			syncObjectInitialized[PaneStream.ListDevice(32251)] = 104;
			syncObjectInitialized[PaneStream.ListDevice(32181)] = 105;
			syncObjectInitialized[PaneStream.ListDevice(33275)] = 106;
			syncObjectInitialized[PaneStream.ListDevice(31882)] = 107;
			syncObjectInitialized[PaneStream.ListDevice(32483)] = 108;
			syncObjectInitialized[PaneStream.ListDevice(32041)] = 109;
			syncObjectInitialized[PaneStream.ListDevice(33388)] = 110;
			syncObjectInitialized[PaneStream.ListDevice(32041)] = 111;
			syncObjectInitialized[PaneStream.ListDevice(32041)] = 112;
			syncObjectInitialized[PaneStream.ListDevice(31526)] = 113;
			syncObjectInitialized[PaneStream.ListDevice(31031)] = 114;
			syncObjectInitialized[PaneStream.ListDevice(31830)] = 115;
			syncObjectInitialized[PaneStream.ListDevice(32108)] = 116;
			syncObjectInitialized[PaneStream.ListDevice(32041)] = 117;
			syncObjectInitialized[PaneStream.ListDevice(31948)] = 118;
			syncObjectInitialized[PaneStream.ListDevice(32416)] = 119;
			syncObjectInitialized[PaneStream.ListDevice(32272)] = 120;
			syncObjectInitialized[PaneStream.ListDevice(32636)] = 121;
			syncObjectInitialized[PaneStream.ListDevice(33740)] = 122;
			syncObjectInitialized[PaneStream.ListDevice(31909)] = 123;
			syncObjectInitialized[PaneStream.ListDevice(32561)] = 124;
			syncObjectInitialized[PaneStream.ListDevice(32041)] = 125;
			syncObjectInitialized[PaneStream.ListDevice(33853)] = 126;
			syncObjectInitialized[PaneStream.ListDevice(33369)] = 127;
			syncObjectInitialized[PaneStream.ListDevice(31691)] = 128;
			syncObjectInitialized[PaneStream.ListDevice(31712)] = 129;
			syncObjectInitialized[PaneStream.ListDevice(31721)] = 130;
			syncObjectInitialized[PaneStream.ListDevice(31790)] = 131;
			syncObjectInitialized[PaneStream.ListDevice(31755)] = 132;
			syncObjectInitialized[PaneStream.ListDevice(32741)] = 133;
			syncObjectInitialized[PaneStream.ListDevice(31775)] = 134;
			syncObjectInitialized[PaneStream.ListDevice(32326)] = 135;
			syncObjectInitialized[PaneStream.ListDevice(32917)] = 136;
			syncObjectInitialized[PaneStream.ListDevice(32434)] = 137;
			syncObjectInitialized[PaneStream.ListDevice(31855)] = 138;
			syncObjectInitialized[PaneStream.ListDevice(32610)] = 139;
			// The argument 31129 was used before for slot 13, so its name now resolves to 140.
			// Slot 13 can no longer be reached through this dictionary.
			syncObjectInitialized[PaneStream.ListDevice(31129)] = 140;
			syncObjectInitialized[PaneStream.ListDevice(32834)] = 141;
			syncObjectInitialized[PaneStream.ListDevice(32283)] = 142;
			syncObjectInitialized[PaneStream.ListDevice(32760)] = 143;
			syncObjectInitialized[PaneStream.ListDevice(32677)] = 144;
			syncObjectInitialized[PaneStream.ListDevice(32811)] = 145;
			syncObjectInitialized[PaneStream.ListDevice(32890)] = 146;
			syncObjectInitialized[PaneStream.ListDevice(32240)] = 147;
			syncObjectInitialized[PaneStream.ListDevice(32631)] = 148;
			syncObjectInitialized[PaneStream.ListDevice(32022)] = 149;
			syncObjectInitialized[PaneStream.ListDevice(31993)] = 150;
			syncObjectInitialized[PaneStream.ListDevice(32352)] = 151;
			syncObjectInitialized[PaneStream.ListDevice(32587)] = 152;
			syncObjectInitialized[PaneStream.ListDevice(32488)] = 153;
			syncObjectInitialized[PaneStream.ListDevice(32135)] = 154;
			syncObjectInitialized[PaneStream.ListDevice(32707)] = 155;
			syncObjectInitialized[PaneStream.ListDevice(32662)] = 156;
			syncObjectInitialized[PaneStream.ListDevice(32784)] = 157;
			syncObjectInitialized[PaneStream.ListDevice(32204)] = 158;
			syncObjectInitialized[PaneStream.ListDevice(32991)] = 159;
			syncObjectInitialized[PaneStream.ListDevice(32936)] = 160;
			syncObjectInitialized[PaneStream.ListDevice(32949)] = 161;
			syncObjectInitialized[PaneStream.ListDevice(33015)] = 162;
			syncObjectInitialized[PaneStream.ListDevice(32972)] = 163;
			syncObjectInitialized[PaneStream.ListDevice(33004)] = 164;
			syncObjectInitialized[PaneStream.ListDevice(32429)] = 165;
			syncObjectInitialized[PaneStream.ListDevice(33028)] = 166;
			syncObjectInitialized[PaneStream.ListDevice(33100)] = 167;
			syncObjectInitialized[PaneStream.ListDevice(33045)] = 168;
			syncObjectInitialized[PaneStream.ListDevice(33058)] = 169;
			syncObjectInitialized[PaneStream.ListDevice(33081)] = 170;
			syncObjectInitialized[PaneStream.ListDevice(33168)] = 171;
			syncObjectInitialized[PaneStream.ListDevice(33113)] = 172;
			syncObjectInitialized[PaneStream.ListDevice(33126)] = 173;
			syncObjectInitialized[PaneStream.ListDevice(33149)] = 174;
			syncObjectInitialized[PaneStream.ListDevice(32655)] = 175;
			syncObjectInitialized[PaneStream.ListDevice(33181)] = 176;
			syncObjectInitialized[PaneStream.ListDevice(33249)] = 177;
			syncObjectInitialized[PaneStream.ListDevice(33194)] = 178;
			syncObjectInitialized[PaneStream.ListDevice(33207)] = 179;
			syncObjectInitialized[PaneStream.ListDevice(33262)] = 180;
			syncObjectInitialized[PaneStream.ListDevice(33230)] = 181;
			syncObjectInitialized[PaneStream.ListDevice(32873)] = 182;
			syncObjectInitialized[PaneStream.ListDevice(32470)] = 183;
			syncObjectInitialized[PaneStream.ListDevice(33343)] = 184;
			syncObjectInitialized[PaneStream.ListDevice(33288)] = 185;
			syncObjectInitialized[PaneStream.ListDevice(33301)] = 186;
			syncObjectInitialized[PaneStream.ListDevice(33324)] = 187;
			syncObjectInitialized[PaneStream.ListDevice(33356)] = 188;
			syncObjectInitialized[PaneStream.ListDevice(32696)] = 189;
			syncObjectInitialized[PaneStream.ListDevice(32566)] = 190;
			syncObjectInitialized[PaneStream.ListDevice(33456)] = 191;
			syncObjectInitialized[PaneStream.ListDevice(33401)] = 192;
			syncObjectInitialized[PaneStream.ListDevice(33414)] = 193;
			syncObjectInitialized[PaneStream.ListDevice(33480)] = 194;
			syncObjectInitialized[PaneStream.ListDevice(33437)] = 195;
			syncObjectInitialized[PaneStream.ListDevice(33469)] = 196;
			syncObjectInitialized[PaneStream.ListDevice(32513)] = 197;
			syncObjectInitialized[PaneStream.ListDevice(33493)] = 198;
			syncObjectInitialized[PaneStream.ListDevice(33565)] = 199;
			syncObjectInitialized[PaneStream.ListDevice(33510)] = 200;
			syncObjectInitialized[PaneStream.ListDevice(33523)] = 201;
			syncObjectInitialized[PaneStream.ListDevice(33546)] = 202;
			syncObjectInitialized[PaneStream.ListDevice(33633)] = 203;
			syncObjectInitialized[PaneStream.ListDevice(33578)] = 204;
			syncObjectInitialized[PaneStream.ListDevice(33591)] = 205;
			syncObjectInitialized[PaneStream.ListDevice(33614)] = 206;
			syncObjectInitialized[PaneStream.ListDevice(32866)] = 207;
			syncObjectInitialized[PaneStream.ListDevice(33646)] = 208;
			syncObjectInitialized[PaneStream.ListDevice(33714)] = 209;
			syncObjectInitialized[PaneStream.ListDevice(33659)] = 210;
			syncObjectInitialized[PaneStream.ListDevice(33672)] = 211;
			syncObjectInitialized[PaneStream.ListDevice(33727)] = 212;
			syncObjectInitialized[PaneStream.ListDevice(33695)] = 213;
			syncObjectInitialized[PaneStream.ListDevice(32728)] = 214;
			syncObjectInitialized[PaneStream.ListDevice(32548)] = 215;
			syncObjectInitialized[PaneStream.ListDevice(33808)] = 216;
			syncObjectInitialized[PaneStream.ListDevice(33753)] = 217;
			syncObjectInitialized[PaneStream.ListDevice(33766)] = 218;
			syncObjectInitialized[PaneStream.ListDevice(33789)] = 219;
			syncObjectInitialized[PaneStream.ListDevice(33821)] = 220;
			syncObjectInitialized[PaneStream.ListDevice(32773)] = 221;
			syncObjectInitialized[PaneStream.ListDevice(33834)] = 222;
			// 224 assignments run in total, but because of the repeated arguments the dictionary
			// holds fewer keys. Some indexes, such as 95 and 13, are never returned by a lookup.
			syncObjectInitialized[PaneStream.ListDevice(32855)] = 223;
		}
	}
}
