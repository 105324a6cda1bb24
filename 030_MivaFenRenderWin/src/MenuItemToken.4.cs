/*
 * Selects one of several built-in name tables by a font name and answers per-code lookups against
 * it. DisconnectForm first turns any alias listed in currentVersion into the first entry of its
 * group. SearchFile and CheckQueue then compare that name with a fixed set of strings to pick a
 * name-to-index dictionary paired with a per-index table: byte arrays for the instance, int values
 * for the static path. Once SearchFile has set optionsEnabled and currentNode, CloseStore resolves
 * a code through propStoreDisposed, then the dictionary, then the table. ClearPlugin fills the
 * firstManager dictionary that both selectors use for one of the names.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Graphics.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Core;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Encodings;

namespace MivaFen.Render.Win
{
	internal partial class MenuItemToken : BuilderDictionary
	{
		/// <summary>
		/// Configures this instance for the font named by the argument. The argument must hold at
		/// least one character: Substring(1) throws on an empty string and a null argument throws.
		/// CloseStore depends on the two fields set here, so this must run before it.
		/// </summary>
		internal void SearchFile(string nodeDisposed)
		{
			// The first character is skipped before normalizing, so the name is matched without
			// it. DisconnectForm never returns null, so every comparison below runs against a real
			// string.
			nodeDisposed = DisconnectForm(nodeDisposed.Substring(1));
			// Each branch pairs a dictionary with the table it indexes into, and the pair must
			// stay matched. If the normalized name matches none of the branches, optionsEnabled
			// and currentNode keep whatever they held before.
			if (nodeDisposed == Pane.SplitSolution(41684))
			{
				this.optionsEnabled = MenuItemToken.managerDisposed;
				this.currentNode = MenuItemToken.nameAvailable;
			}
			else if (nodeDisposed == Pane.SplitSolution(41703))
			{
				this.optionsEnabled = MenuItemToken.firstManager;
				this.currentNode = MenuItemToken.firstName;
			}
			else if (nodeDisposed == Pane.SplitSolution(41732))
			{
				this.optionsEnabled = MenuItemToken.nodeInstance;
				this.currentNode = MenuItemToken.nextWrapper;
			}
			else if (nodeDisposed == Pane.SplitSolution(41775))
			{
				this.optionsEnabled = MenuItemToken.parentOutput;
				this.currentNode = MenuItemToken.urlList;
			}
			else if (nodeDisposed == Pane.SplitSolution(41810))
			{
				this.optionsEnabled = MenuItemToken.messageCollection;
				this.currentNode = MenuItemToken.userDataList;
			}
			else if (nodeDisposed == Pane.SplitSolution(41825))
			{
				this.optionsEnabled = MenuItemToken.optionsSet;
				this.currentNode = MenuItemToken.valuesID;
			}
			else if (nodeDisposed == Pane.SplitSolution(41850))
			{
				this.optionsEnabled = MenuItemToken.fontEnabled;
				this.currentNode = MenuItemToken.parentVariable;
			}
			else if (nodeDisposed == Pane.SplitSolution(41889))
			{
				this.optionsEnabled = MenuItemToken.nextVariable;
				this.currentNode = MenuItemToken.rootPropStore;
			}
			else if (nodeDisposed == Pane.SplitSolution(41920))
			{
				this.optionsEnabled = MenuItemToken.namesMap;
				this.currentNode = MenuItemToken.nextNode;
			}
			else if (nodeDisposed == Pane.SplitSolution(41943))
			{
				this.optionsEnabled = MenuItemToken.timerSet;
				this.currentNode = MenuItemToken.parentReason;
			}
			else if (nodeDisposed == Pane.SplitSolution(41964))
			{
				this.optionsEnabled = MenuItemToken.pathToken;
				this.currentNode = MenuItemToken.lineCollection;
			}
			else if (nodeDisposed == Pane.SplitSolution(41997))
			{
				this.optionsEnabled = MenuItemToken.previousAddress;
				this.currentNode = MenuItemToken.firstSyncObject;
			}
			else if (nodeDisposed == Pane.SplitSolution(41249))
			{
				this.optionsEnabled = MenuItemToken.lastId;
				this.currentNode = MenuItemToken.reasonInitialized;
				// Only this branch and the next also set LoadResource to 4 and record the matched
				// name in CleanPartition. The other names leave both base values untouched.
				base.LoadResource = 4;
				base.CleanPartition = Pane.SplitSolution(41249);
			}
			else if (nodeDisposed == Pane.SplitSolution(41262))
			{
				this.optionsEnabled = MenuItemToken.manager;
				this.currentNode = MenuItemToken.containerCount;
				base.LoadResource = 4;
				base.CleanPartition = Pane.SplitSolution(41262);
			}
			// The unit box from (0,0) to (1,1) is set on every call, whichever branch ran.
			base.userDataAvailable = new BoundingBox(0, 0, 1, 1);
			// A one-element record array is rebuilt on each call. The same record instance is also
			// stored in colorInitialized, so a change made through either field shows in both.
			this.lastManager = new OtfEncodingRecordTable[1];
			OtfEncodingRecordTable otfEncodingRecordTable = new OtfEncodingRecordTable();
			// In OpenType cmap terms, platform 3 with encoding 1 is the Windows Unicode BMP pair.
			// It is written together with the Bit32 encoding value.
			otfEncodingRecordTable.PlatformID = 3;
			otfEncodingRecordTable.EncodingID = 1;
			otfEncodingRecordTable.Encoding = PdfFontEncoding.Bit32;
			this.lastManager[0] = otfEncodingRecordTable;
			this.colorInitialized = otfEncodingRecordTable;
		}

		/// <summary>
		/// Maps five specific input values to smaller codes and passes every other value through
		/// unchanged. For example, 8220 returns 147, 8211 returns 150 and 65 returns 65.
		/// </summary>
		internal override int JoinSelection(int nodeDisposed)
		{
			// 8211 is handled outside the switch, but its result lands in the same 145–150 range
			// as the four switch cases.
			if (nodeDisposed != 8211)
			{
				switch (nodeDisposed)
				{
				case 8216:
					nodeDisposed = 145;
					break;
				case 8217:
					nodeDisposed = 146;
					break;
				case 8220:
					nodeDisposed = 147;
					break;
				case 8221:
					nodeDisposed = 148;
					break;
				}
			}
			else
			{
				nodeDisposed = 150;
			}
			return nodeDisposed;
		}

		/// <summary>
		/// Builds a new TextFileEditor around this instance for each call and returns its result
		/// for the code and path. The double argument is not passed on.
		/// </summary>
		protected override GlyphDefinition JoinDisk(int nodeDisposed, double rootVariable, ExtensibleGraphicPath lockEnabled)
		{
			TextFileEditor textFileEditor = new TextFileEditor(this);
			return textFileEditor.SplitSolution(nodeDisposed, lockEnabled);
		}

		/// <summary>
		/// Returns the byte array for a single code, or null. A code of 256 or more returns null
		/// without any lookup. A negative code is not guarded, so the array access throws.
		/// </summary>
		internal byte[] CloseStore(int nodeDisposed)
		{
			byte[] array = null;
			if (nodeDisposed < 256)
			{
				string text = null;
				// propStoreDisposed maps a code to a name. A null slot means no name exists for
				// that code, and the result stays null.
				text = base.propStoreDisposed[nodeDisposed];
				if (text != null)
				{
					int num = 0;
					// The dictionary returns an index into currentNode. For example, if the name
					// maps to 12, the result is currentNode[12]. A name missing from the selected
					// dictionary yields null rather than an exception.
					if (this.optionsEnabled.TryGetValue(text, out num))
					{
						array = this.currentNode[num];
					}
				}
			}
			return array;
		}

		/// <summary>
		/// Linear search of propStoreDisposed for an exact string match, returning the first
		/// matching slot.
		/// </summary>
		internal override int CheckWindow(string nodeDisposed)
		{
			int i = 0;
			while (i < base.propStoreDisposed.Length)
			{
				if (!(base.propStoreDisposed[i] == nodeDisposed))
				{
					i++;
				}
				else
				{
					return i;
				}
			}
			// A name that is not found yields 0, which is the same value as a match in slot 0.
			return 0;
		}

		/// <summary>
		/// Static counterpart of SearchFile that builds a flat list of 256 triples from the names
		/// in rootVariable. rootVariable must have at least 256 entries, or the loop throws. The
		/// name argument needs at least one character, as in SearchFile.
		/// </summary>
		internal static int[] CheckQueue(string nodeDisposed, string[] rootVariable)
		{
			// The defaults match the first branch. A name that matches no branch therefore uses
			// outputSet with managerDisposed instead of leaving the selection empty.
			int[] array = MenuItemToken.outputSet;
			int[] array2 = null;
			Dictionary<string, int> dictionary = MenuItemToken.managerDisposed;
			nodeDisposed = MenuItemToken.DisconnectForm(nodeDisposed.Substring(1));
			if (nodeDisposed == Pane.SplitSolution(41684))
			{
				array = MenuItemToken.outputSet;
				dictionary = MenuItemToken.managerDisposed;
			}
			else if (nodeDisposed == Pane.SplitSolution(41703))
			{
				array = MenuItemToken.querySet;
				dictionary = MenuItemToken.firstManager;
			}
			else if (nodeDisposed == Pane.SplitSolution(41732))
			{
				array = MenuItemToken.rootTimer;
				dictionary = MenuItemToken.nodeInstance;
			}
			else if (nodeDisposed == Pane.SplitSolution(41775))
			{
				array = MenuItemToken.filterList;
				dictionary = MenuItemToken.parentOutput;
			}
			else if (nodeDisposed == Pane.SplitSolution(41810))
			{
				array = MenuItemToken.versionMap;
				dictionary = MenuItemToken.messageCollection;
			}
			else if (nodeDisposed == Pane.SplitSolution(41825))
			{
				array = MenuItemToken.rootUrl;
				dictionary = MenuItemToken.optionsSet;
			}
			else if (nodeDisposed == Pane.SplitSolution(41850))
			{
				array = MenuItemToken.propStoreCache;
				dictionary = MenuItemToken.fontEnabled;
			}
			else if (nodeDisposed == Pane.SplitSolution(41889))
			{
				array = MenuItemToken.variableCollection;
				dictionary = MenuItemToken.nextVariable;
			}
			else if (nodeDisposed == Pane.SplitSolution(41920))
			{
				array = MenuItemToken.nameLength;
				dictionary = MenuItemToken.namesMap;
			}
			else if (nodeDisposed == Pane.SplitSolution(41943))
			{
				array = MenuItemToken.namesCollection;
				dictionary = MenuItemToken.timerSet;
			}
			else if (nodeDisposed == Pane.SplitSolution(41964))
			{
				array = MenuItemToken.nodeHeader;
				dictionary = MenuItemToken.pathToken;
			}
			else if (nodeDisposed == Pane.SplitSolution(41997))
			{
				array = MenuItemToken.sessionInstance;
				dictionary = MenuItemToken.previousAddress;
			}
			else if (nodeDisposed == Pane.SplitSolution(41249))
			{
				array = MenuItemToken.timerMap;
				dictionary = MenuItemToken.lastId;
			}
			else if (nodeDisposed == Pane.SplitSolution(41262))
			{
				array = MenuItemToken.previousNode;
				dictionary = MenuItemToken.manager;
			}
			double num = 0.0;
			// If the chosen static table is null, the method returns null instead of a triple
			// list.
			if (array != null)
			{
				// Three ints per code give 768 entries. Code i occupies slots 3i, 3i+1 and 3i+2.
				array2 = new int[256 * 3];
				for (int i = 0; i < 256; i++)
				{
					// The value is reset for each code. A null name, or a name missing from the
					// dictionary, therefore produces 0 rather than the previous code's value.
					num = 0.0;
					string text = rootVariable[i];
					if (text != null)
					{
						int num2 = 0;
						if (dictionary.TryGetValue(text, out num2))
						{
							// The name's index selects the value from the paired array. For
							// example, a name mapped to 7 in firstManager takes querySet[7]. The
							// value goes through double and back to int unchanged.
							num = (double)array[num2];
						}
					}
					// Each triple repeats the code twice, as a range from i to i, followed by the
					// looked-up value. For code 65, that is 65, 65, then the value.
					array2[3 * i] = i;
					array2[3 * i + 1] = i;
					array2[3 * i + 2] = (int)num;
				}
			}
			return array2;
		}

		/// <summary>
		/// Reports whether a name, after light cleanup, appears in any alias group of
		/// currentVersion. It uses the same matching as DisconnectForm but returns only whether a
		/// match exists.
		/// </summary>
		internal static bool SplitOptions(string nodeDisposed)
		{
			if (nodeDisposed.StartsWith(Pane.SplitSolution(42022)))
			{
				// Substring(1) removes exactly one character whenever the name starts with the
				// prefix string.
				nodeDisposed = nodeDisposed.Substring(1);
			}
			// Every occurrence of this string is removed, not only the first, before the name is
			// compared with the alias groups.
			nodeDisposed = nodeDisposed.Replace(Pane.SplitSolution(42025), "");
			// Groups are checked in order, and the first group containing the exact cleaned name
			// ends the search with true. Matching is case-sensitive, as Array.IndexOf uses default
			// string equality.
			for (int i = 0; i < MenuItemToken.currentVersion.Length; i++)
			{
				if (Array.IndexOf<string>(MenuItemToken.currentVersion[i], nodeDisposed) != -1)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Normalizes a name to the canonical entry of its alias group. It does not strip a leading
		/// prefix, which is why both callers pass the name with its first character already
		/// removed.
		/// </summary>
		internal static string DisconnectForm(string nodeDisposed)
		{
			string text = nodeDisposed;
			nodeDisposed = nodeDisposed.Replace(Pane.SplitSolution(42025), "");
			bool flag = false;
			for (int i = 0; i < MenuItemToken.currentVersion.Length; i++)
			{
				if (Array.IndexOf<string>(MenuItemToken.currentVersion[i], nodeDisposed) != -1)
				{
					// The first element of each group is its canonical name. An alias anywhere in
					// the group, including that first element, resolves to it.
					text = MenuItemToken.currentVersion[i][0];
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				// A name in no group resolves to the same string as the first branch of SearchFile
				// and CheckQueue. Unknown names therefore select that default table pair.
				text = Pane.SplitSolution(41684);
			}
			return text;
		}

		/// <summary>
		/// Builds the firstManager dictionary from names to table indices 0 through 222. SearchFile
		/// pairs it with firstName and CheckQueue pairs it with querySet, so each index is a
		/// position in those tables. A fresh dictionary replaces any earlier one.
		/// </summary>
		private static void ClearPlugin()
		{
			MenuItemToken.firstManager = new Dictionary<string, int>();
			MenuItemToken.firstManager[Pane.SplitSolution(30069)] = 0;
			MenuItemToken.firstManager[Pane.SplitSolution(30080)] = 1;
			MenuItemToken.firstManager[Pane.SplitSolution(30093)] = 2;
			MenuItemToken.firstManager[Pane.SplitSolution(30110)] = 3;
			MenuItemToken.firstManager[Pane.SplitSolution(30131)] = 4;
			MenuItemToken.firstManager[Pane.SplitSolution(30144)] = 5;
			MenuItemToken.firstManager[Pane.SplitSolution(30159)] = 6;
			MenuItemToken.firstManager[Pane.SplitSolution(30954)] = 7;
			MenuItemToken.firstManager[Pane.SplitSolution(30199)] = 8;
			MenuItemToken.firstManager[Pane.SplitSolution(30218)] = 9;
			MenuItemToken.firstManager[Pane.SplitSolution(30239)] = 10;
			MenuItemToken.firstManager[Pane.SplitSolution(30256)] = 11;
			MenuItemToken.firstManager[Pane.SplitSolution(30265)] = 12;
			MenuItemToken.firstManager[Pane.SplitSolution(30276)] = 13;
			MenuItemToken.firstManager[Pane.SplitSolution(30289)] = 14;
			MenuItemToken.firstManager[Pane.SplitSolution(30302)] = 15;
			MenuItemToken.firstManager[Pane.SplitSolution(30313)] = 16;
			MenuItemToken.firstManager[Pane.SplitSolution(30322)] = 17;
			MenuItemToken.firstManager[Pane.SplitSolution(30329)] = 18;
			MenuItemToken.firstManager[Pane.SplitSolution(30336)] = 19;
			MenuItemToken.firstManager[Pane.SplitSolution(30347)] = 20;
			MenuItemToken.firstManager[Pane.SplitSolution(30356)] = 21;
			MenuItemToken.firstManager[Pane.SplitSolution(30365)] = 22;
			MenuItemToken.firstManager[Pane.SplitSolution(30372)] = 23;
			MenuItemToken.firstManager[Pane.SplitSolution(30383)] = 24;
			MenuItemToken.firstManager[Pane.SplitSolution(30394)] = 25;
			MenuItemToken.firstManager[Pane.SplitSolution(30403)] = 26;
			MenuItemToken.firstManager[Pane.SplitSolution(30414)] = 27;
			MenuItemToken.firstManager[Pane.SplitSolution(30433)] = 28;
			MenuItemToken.firstManager[Pane.SplitSolution(30442)] = 29;
			MenuItemToken.firstManager[Pane.SplitSolution(30453)] = 30;
			MenuItemToken.firstManager[Pane.SplitSolution(30468)] = 31;
			MenuItemToken.firstManager[Pane.SplitSolution(30485)] = 32;
			MenuItemToken.firstManager[Pane.SplitSolution(30490)] = 33;
			MenuItemToken.firstManager[Pane.SplitSolution(30493)] = 34;
			MenuItemToken.firstManager[Pane.SplitSolution(30496)] = 35;
			MenuItemToken.firstManager[Pane.SplitSolution(30499)] = 36;
			MenuItemToken.firstManager[Pane.SplitSolution(30502)] = 37;
			MenuItemToken.firstManager[Pane.SplitSolution(30505)] = 38;
			MenuItemToken.firstManager[Pane.SplitSolution(30508)] = 39;
			MenuItemToken.firstManager[Pane.SplitSolution(30511)] = 40;
			MenuItemToken.firstManager[Pane.SplitSolution(30514)] = 41;
			MenuItemToken.firstManager[Pane.SplitSolution(30517)] = 42;
			MenuItemToken.firstManager[Pane.SplitSolution(30520)] = 43;
			MenuItemToken.firstManager[Pane.SplitSolution(30523)] = 44;
			MenuItemToken.firstManager[Pane.SplitSolution(30526)] = 45;
			MenuItemToken.firstManager[Pane.SplitSolution(30529)] = 46;
			MenuItemToken.firstManager[Pane.SplitSolution(30532)] = 47;
			MenuItemToken.firstManager[Pane.SplitSolution(30535)] = 48;
			MenuItemToken.firstManager[Pane.SplitSolution(30538)] = 49;
			MenuItemToken.firstManager[Pane.SplitSolution(30541)] = 50;
			MenuItemToken.firstManager[Pane.SplitSolution(30544)] = 51;
			MenuItemToken.firstManager[Pane.SplitSolution(30547)] = 52;
			MenuItemToken.firstManager[Pane.SplitSolution(30550)] = 53;
			MenuItemToken.firstManager[Pane.SplitSolution(30553)] = 54;
			MenuItemToken.firstManager[Pane.SplitSolution(30556)] = 55;
			MenuItemToken.firstManager[Pane.SplitSolution(30559)] = 56;
			MenuItemToken.firstManager[Pane.SplitSolution(30562)] = 57;
			MenuItemToken.firstManager[Pane.SplitSolution(30565)] = 58;
			MenuItemToken.firstManager[Pane.SplitSolution(30568)] = 59;
			MenuItemToken.firstManager[Pane.SplitSolution(30591)] = 60;
			MenuItemToken.firstManager[Pane.SplitSolution(30610)] = 61;
			MenuItemToken.firstManager[Pane.SplitSolution(30635)] = 62;
			MenuItemToken.firstManager[Pane.SplitSolution(30658)] = 63;
			MenuItemToken.firstManager[Pane.SplitSolution(31376)] = 64;
			MenuItemToken.firstManager[Pane.SplitSolution(30698)] = 65;
			MenuItemToken.firstManager[Pane.SplitSolution(30701)] = 66;
			MenuItemToken.firstManager[Pane.SplitSolution(30704)] = 67;
			MenuItemToken.firstManager[Pane.SplitSolution(28812)] = 68;
			MenuItemToken.firstManager[Pane.SplitSolution(30707)] = 69;
			MenuItemToken.firstManager[Pane.SplitSolution(30710)] = 70;
			MenuItemToken.firstManager[Pane.SplitSolution(29210)] = 71;
			MenuItemToken.firstManager[Pane.SplitSolution(30713)] = 72;
			MenuItemToken.firstManager[Pane.SplitSolution(30716)] = 73;
			MenuItemToken.firstManager[Pane.SplitSolution(30719)] = 74;
			MenuItemToken.firstManager[Pane.SplitSolution(30722)] = 75;
			MenuItemToken.firstManager[Pane.SplitSolution(30725)] = 76;
			MenuItemToken.firstManager[Pane.SplitSolution(30728)] = 77;
			MenuItemToken.firstManager[Pane.SplitSolution(30731)] = 78;
			MenuItemToken.firstManager[Pane.SplitSolution(30734)] = 79;
			MenuItemToken.firstManager[Pane.SplitSolution(30737)] = 80;
			MenuItemToken.firstManager[Pane.SplitSolution(30740)] = 81;
			MenuItemToken.firstManager[Pane.SplitSolution(30743)] = 82;
			MenuItemToken.firstManager[Pane.SplitSolution(30746)] = 83;
			MenuItemToken.firstManager[Pane.SplitSolution(30749)] = 84;
			MenuItemToken.firstManager[Pane.SplitSolution(30752)] = 85;
			MenuItemToken.firstManager[Pane.SplitSolution(30755)] = 86;
			MenuItemToken.firstManager[Pane.SplitSolution(30758)] = 87;
			MenuItemToken.firstManager[Pane.SplitSolution(30761)] = 88;
			MenuItemToken.firstManager[Pane.SplitSolution(30764)] = 89;
			MenuItemToken.firstManager[Pane.SplitSolution(30767)] = 90;
			MenuItemToken.firstManager[Pane.SplitSolution(30770)] = 91;
			MenuItemToken.firstManager[Pane.SplitSolution(30789)] = 92;
			MenuItemToken.firstManager[Pane.SplitSolution(30796)] = 93;
			MenuItemToken.firstManager[Pane.SplitSolution(30817)] = 94;
			MenuItemToken.firstManager[Pane.SplitSolution(31188)] = 95;
			MenuItemToken.firstManager[Pane.SplitSolution(37162)] = 96;
			// Assigning through the indexer replaces the value of an existing key. A name written
			// more than once, as with this one and the one at index 140, keeps the last index
			// assigned to it.
			MenuItemToken.firstManager[Pane.SplitSolution(31188)] = 97;
			MenuItemToken.firstManager[Pane.SplitSolution(31201)] = 98;
			MenuItemToken.firstManager[Pane.SplitSolution(30909)] = 99;
			MenuItemToken.firstManager[Pane.SplitSolution(31230)] = 100;
			MenuItemToken.firstManager[Pane.SplitSolution(31311)] = 101;
			MenuItemToken.firstManager[Pane.SplitSolution(31108)] = 102;
			MenuItemToken.firstManager[Pane.SplitSolution(31121)] = 103;
			MenuItemToken.firstManager[Pane.SplitSolution(31398)] = 104;
			MenuItemToken.firstManager[Pane.SplitSolution(31328)] = 105;
			MenuItemToken.firstManager[Pane.SplitSolution(32422)] = 106;
			MenuItemToken.firstManager[Pane.SplitSolution(31029)] = 107;
			MenuItemToken.firstManager[Pane.SplitSolution(31630)] = 108;
			MenuItemToken.firstManager[Pane.SplitSolution(31188)] = 109;
			MenuItemToken.firstManager[Pane.SplitSolution(32535)] = 110;
			MenuItemToken.firstManager[Pane.SplitSolution(31188)] = 111;
			MenuItemToken.firstManager[Pane.SplitSolution(31188)] = 112;
			MenuItemToken.firstManager[Pane.SplitSolution(30679)] = 113;
			MenuItemToken.firstManager[Pane.SplitSolution(30178)] = 114;
			MenuItemToken.firstManager[Pane.SplitSolution(30977)] = 115;
			MenuItemToken.firstManager[Pane.SplitSolution(31255)] = 116;
			MenuItemToken.firstManager[Pane.SplitSolution(31188)] = 117;
			MenuItemToken.firstManager[Pane.SplitSolution(31095)] = 118;
			MenuItemToken.firstManager[Pane.SplitSolution(31563)] = 119;
			MenuItemToken.firstManager[Pane.SplitSolution(31419)] = 120;
			MenuItemToken.firstManager[Pane.SplitSolution(31783)] = 121;
			MenuItemToken.firstManager[Pane.SplitSolution(32887)] = 122;
			MenuItemToken.firstManager[Pane.SplitSolution(31056)] = 123;
			MenuItemToken.firstManager[Pane.SplitSolution(31708)] = 124;
			MenuItemToken.firstManager[Pane.SplitSolution(31188)] = 125;
			MenuItemToken.firstManager[Pane.SplitSolution(33000)] = 126;
			MenuItemToken.firstManager[Pane.SplitSolution(32516)] = 127;
			MenuItemToken.firstManager[Pane.SplitSolution(30838)] = 128;
			MenuItemToken.firstManager[Pane.SplitSolution(30859)] = 129;
			MenuItemToken.firstManager[Pane.SplitSolution(30868)] = 130;
			MenuItemToken.firstManager[Pane.SplitSolution(30937)] = 131;
			MenuItemToken.firstManager[Pane.SplitSolution(30902)] = 132;
			MenuItemToken.firstManager[Pane.SplitSolution(31888)] = 133;
			MenuItemToken.firstManager[Pane.SplitSolution(30922)] = 134;
			MenuItemToken.firstManager[Pane.SplitSolution(31473)] = 135;
			MenuItemToken.firstManager[Pane.SplitSolution(32064)] = 136;
			MenuItemToken.firstManager[Pane.SplitSolution(31581)] = 137;
			MenuItemToken.firstManager[Pane.SplitSolution(31002)] = 138;
			MenuItemToken.firstManager[Pane.SplitSolution(31757)] = 139;
			MenuItemToken.firstManager[Pane.SplitSolution(30276)] = 140;
			MenuItemToken.firstManager[Pane.SplitSolution(31981)] = 141;
			MenuItemToken.firstManager[Pane.SplitSolution(31430)] = 142;
			MenuItemToken.firstManager[Pane.SplitSolution(31907)] = 143;
			MenuItemToken.firstManager[Pane.SplitSolution(31824)] = 144;
			MenuItemToken.firstManager[Pane.SplitSolution(31958)] = 145;
			MenuItemToken.firstManager[Pane.SplitSolution(32037)] = 146;
			MenuItemToken.firstManager[Pane.SplitSolution(31387)] = 147;
			MenuItemToken.firstManager[Pane.SplitSolution(31778)] = 148;
			MenuItemToken.firstManager[Pane.SplitSolution(31169)] = 149;
			MenuItemToken.firstManager[Pane.SplitSolution(31140)] = 150;
			MenuItemToken.firstManager[Pane.SplitSolution(31499)] = 151;
			MenuItemToken.firstManager[Pane.SplitSolution(31734)] = 152;
			MenuItemToken.firstManager[Pane.SplitSolution(31635)] = 153;
			MenuItemToken.firstManager[Pane.SplitSolution(31282)] = 154;
			MenuItemToken.firstManager[Pane.SplitSolution(31854)] = 155;
			MenuItemToken.firstManager[Pane.SplitSolution(31809)] = 156;
			MenuItemToken.firstManager[Pane.SplitSolution(31931)] = 157;
			MenuItemToken.firstManager[Pane.SplitSolution(31351)] = 158;
			MenuItemToken.firstManager[Pane.SplitSolution(32138)] = 159;
			MenuItemToken.firstManager[Pane.SplitSolution(32083)] = 160;
			MenuItemToken.firstManager[Pane.SplitSolution(32096)] = 161;
			MenuItemToken.firstManager[Pane.SplitSolution(32162)] = 162;
			MenuItemToken.firstManager[Pane.SplitSolution(32119)] = 163;
			MenuItemToken.firstManager[Pane.SplitSolution(32151)] = 164;
			MenuItemToken.firstManager[Pane.SplitSolution(31576)] = 165;
			MenuItemToken.firstManager[Pane.SplitSolution(32175)] = 166;
			MenuItemToken.firstManager[Pane.SplitSolution(32247)] = 167;
			MenuItemToken.firstManager[Pane.SplitSolution(32192)] = 168;
			MenuItemToken.firstManager[Pane.SplitSolution(32205)] = 169;
			MenuItemToken.firstManager[Pane.SplitSolution(32228)] = 170;
			MenuItemToken.firstManager[Pane.SplitSolution(32315)] = 171;
			MenuItemToken.firstManager[Pane.SplitSolution(32260)] = 172;
			MenuItemToken.firstManager[Pane.SplitSolution(32273)] = 173;
			MenuItemToken.firstManager[Pane.SplitSolution(32296)] = 174;
			MenuItemToken.firstManager[Pane.SplitSolution(31802)] = 175;
			MenuItemToken.firstManager[Pane.SplitSolution(32328)] = 176;
			MenuItemToken.firstManager[Pane.SplitSolution(32396)] = 177;
			MenuItemToken.firstManager[Pane.SplitSolution(32341)] = 178;
			MenuItemToken.firstManager[Pane.SplitSolution(32354)] = 179;
			MenuItemToken.firstManager[Pane.SplitSolution(32409)] = 180;
			MenuItemToken.firstManager[Pane.SplitSolution(32377)] = 181;
			MenuItemToken.firstManager[Pane.SplitSolution(32020)] = 182;
			MenuItemToken.firstManager[Pane.SplitSolution(31617)] = 183;
			MenuItemToken.firstManager[Pane.SplitSolution(32490)] = 184;
			MenuItemToken.firstManager[Pane.SplitSolution(32435)] = 185;
			MenuItemToken.firstManager[Pane.SplitSolution(32448)] = 186;
			MenuItemToken.firstManager[Pane.SplitSolution(32471)] = 187;
			MenuItemToken.firstManager[Pane.SplitSolution(32503)] = 188;
			MenuItemToken.firstManager[Pane.SplitSolution(31843)] = 189;
			MenuItemToken.firstManager[Pane.SplitSolution(31713)] = 190;
			MenuItemToken.firstManager[Pane.SplitSolution(32603)] = 191;
			MenuItemToken.firstManager[Pane.SplitSolution(32548)] = 192;
			MenuItemToken.firstManager[Pane.SplitSolution(32561)] = 193;
			MenuItemToken.firstManager[Pane.SplitSolution(32627)] = 194;
			MenuItemToken.firstManager[Pane.SplitSolution(32584)] = 195;
			MenuItemToken.firstManager[Pane.SplitSolution(32616)] = 196;
			MenuItemToken.firstManager[Pane.SplitSolution(31660)] = 197;
			MenuItemToken.firstManager[Pane.SplitSolution(32640)] = 198;
			MenuItemToken.firstManager[Pane.SplitSolution(32712)] = 199;
			MenuItemToken.firstManager[Pane.SplitSolution(32657)] = 200;
			MenuItemToken.firstManager[Pane.SplitSolution(32670)] = 201;
			MenuItemToken.firstManager[Pane.SplitSolution(32693)] = 202;
			MenuItemToken.firstManager[Pane.SplitSolution(32780)] = 203;
			MenuItemToken.firstManager[Pane.SplitSolution(32725)] = 204;
			MenuItemToken.firstManager[Pane.SplitSolution(32738)] = 205;
			MenuItemToken.firstManager[Pane.SplitSolution(32761)] = 206;
			MenuItemToken.firstManager[Pane.SplitSolution(32013)] = 207;
			MenuItemToken.firstManager[Pane.SplitSolution(32793)] = 208;
			MenuItemToken.firstManager[Pane.SplitSolution(32861)] = 209;
			MenuItemToken.firstManager[Pane.SplitSolution(32806)] = 210;
			MenuItemToken.firstManager[Pane.SplitSolution(32819)] = 211;
			MenuItemToken.firstManager[Pane.SplitSolution(32874)] = 212;
			MenuItemToken.firstManager[Pane.SplitSolution(32842)] = 213;
			MenuItemToken.firstManager[Pane.SplitSolution(31875)] = 214;
			MenuItemToken.firstManager[Pane.SplitSolution(31695)] = 215;
			MenuItemToken.firstManager[Pane.SplitSolution(32955)] = 216;
			MenuItemToken.firstManager[Pane.SplitSolution(32900)] = 217;
			MenuItemToken.firstManager[Pane.SplitSolution(32913)] = 218;
			MenuItemToken.firstManager[Pane.SplitSolution(32936)] = 219;
			MenuItemToken.firstManager[Pane.SplitSolution(32968)] = 220;
			MenuItemToken.firstManager[Pane.SplitSolution(31920)] = 221;
			MenuItemToken.firstManager[Pane.SplitSolution(32981)] = 222;
		}
	}
}
