/*
 * Turns a font-style name into a table of 256 integer triples, one per character code, and builds
 * two of the string-to-index maps that this lookup reads. ViewTreeNode drops the name's first
 * character and canonicalizes it with ExtractCommand, which searches the alias rows of
 * previousValues. It then picks one of fourteen array-and-map pairs by the canonical name and
 * reads one number per code from the chosen array. QuoteStream runs the same alias search but only
 * reports whether the name is known. EditTeltanex and NavigateAddin fill logEnabled and
 * parentColor, which ViewTreeNode's lookups depend on.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
	internal partial class BitmapTable : TreeNodeInvoker
	{
		/// <summary>
		/// Returns an int[768] of 256 consecutive triples for codes 0 to 255, or null when the
		/// selected value array is null. valuesPosition is indexed by code and must have at least
		/// 256 entries, otherwise the loop throws IndexOutOfRangeException. A null entry, or a name
		/// missing from the selected map, yields 0 for that code.
		/// </summary>
		internal static int[] ViewTreeNode(string parentOptions, string[] valuesPosition)
		{
			// Starts with the parentFilter/logEnabled pair, so a canonical name that matches none
			// of the branches below falls back to this pair instead of leaving the selection
			// empty.
			int[] currentNode = parentFilter;
			// Stays null unless the chosen value array is non-null, and in that case it is the
			// method's return value.
			int[] previousParent = null;
			Dictionary<string,int> comparisonConstraints = logEnabled;
			// Substring(1) removes exactly one leading character before the alias search. A
			// one-character name therefore searches for an empty string, an empty name makes
			// Substring throw, and a null name throws before any lookup. ExtractCommand never
			// returns an unknown name: it returns either the first entry of a matching alias row
			// or the CleanVector(40721) default.
			parentOptions = ExtractCommand(parentOptions.Substring(1));
			// The branches are tested in order and the first equal string wins. Each branch swaps
			// both the value array and its map together, because a map's indices are only valid
			// for the array it was built for. Mixing pairs would read wrong numbers or run past
			// the array's end.
			if(parentOptions == StubType.CleanVector(40721))
			{
				// Repeats the initial pair so that the default name returned by ExtractCommand
				// selects it explicitly.
				currentNode = parentFilter;
				comparisonConstraints = logEnabled;
			}
			else if(parentOptions == StubType.CleanVector(40740))
			{
				// parentColor is the map that NavigateAddin fills, paired here with the
				// currentContainer array.
				currentNode = currentContainer;
				comparisonConstraints = parentColor;
			}
			else if(parentOptions == StubType.CleanVector(40769))
			{
				currentNode = sessionInitialized;
				comparisonConstraints = uriLength;
			}
			else if(parentOptions == StubType.CleanVector(40812))
			{
				currentNode = nextNode;
				comparisonConstraints = firstFilter;
			}
			else if(parentOptions == StubType.CleanVector(40847))
			{
				currentNode = firstCaption;
				comparisonConstraints = queryHandle;
			}
			else if(parentOptions == StubType.CleanVector(40862))
			{
				currentNode = windowID;
				comparisonConstraints = colorPosition;
			}
			else if(parentOptions == StubType.CleanVector(40887))
			{
				currentNode = containerInitialized;
				comparisonConstraints = activeLock;
			}
			else if(parentOptions == StubType.CleanVector(40926))
			{
				currentNode = lastUserData;
				comparisonConstraints = urlMap;
			}
			else if(parentOptions == StubType.CleanVector(40957))
			{
				currentNode = previousPath;
				comparisonConstraints = propStoreID;
			}
			else if(parentOptions == StubType.CleanVector(40980))
			{
				currentNode = lineLength;
				comparisonConstraints = containerInstance;
			}
			else if(parentOptions == StubType.CleanVector(41001))
			{
				currentNode = addressAvailable;
				comparisonConstraints = nodeToken;
			}
			else if(parentOptions == StubType.CleanVector(41034))
			{
				currentNode = parentNames;
				comparisonConstraints = lockCollection;
			}
			else if(parentOptions == StubType.CleanVector(40286))
			{
				// These last two pairs are checked after the others. Their order matters only if
				// two CleanVector results were equal, in which case the earlier branch would win.
				currentNode = sessionMap;
				comparisonConstraints = generatorAvailable;
			}
			else if(parentOptions == StubType.CleanVector(40299))
			{
				currentNode = generatorPosition;
				comparisonConstraints = urlDisposed;
			}
			// Holds the number read for the current code. It starts as an int and is cast back to
			// int, so the round trip through double leaves the value unchanged.
			double validationPosition = 0;
			// A null array means nothing was selected that can be read, so the method returns null
			// instead of a table of zeros.
			if(currentNode != null)
			{
				// 768 = 256 codes × 3 ints per code. The layout is [code, code, value] repeated.
				previousParent = new int[768];
				// The loop covers codes 0 to 255 regardless of valuesPosition.Length. Shorter
				// input throws, and entries beyond 255 are ignored.
				for(int documentFilter = 0; documentFilter < 256; documentFilter++)
				{
					// Reset on each pass so a code with no name or an unknown name gets 0, not the
					// previous code's value.
					validationPosition = 0;
					string defaultListeners = valuesPosition[documentFilter];
					if(defaultListeners != null)
					{
						int sessionData = 0;
						// TryGetValue leaves a missing name at the 0 default without throwing. The
						// map must be non-null here whenever the array is non-null.
						if(comparisonConstraints.TryGetValue(defaultListeners, out sessionData))
						{
							// The map's index must be below currentNode.Length. For logEnabled
							// that means the paired array needs at least 224 entries, since
							// indices run up to 223.
							validationPosition = currentNode[sessionData];
						}
					}
					// Example: code 65 whose name maps to index 33, with currentNode[33] = 600,
					// writes 65 to slot 195, 65 to slot 196, and 600 to slot 197. Slots 3×65
					// through 3×65+2 belong to that code.
					previousParent[3*documentFilter] = documentFilter;
					previousParent[3*documentFilter + 1] = documentFilter;
					// Every code gets a triple, so the array is always fully written when it is
					// returned.
					previousParent[3*documentFilter + 2] = (int) validationPosition;
				}
			}
			return previousParent;
		}

		/// <summary>
		/// Returns true when the name, after normalization, appears anywhere in any alias row of
		/// previousValues, and false otherwise. Unlike ExtractCommand, it does not fall back to a
		/// default name. A null argument throws at StartsWith.
		/// </summary>
		internal static bool QuoteStream(string parentOptions)
		{
			// Only a name starting with the CleanVector(41059) string loses its first character.
			// ViewTreeNode, by contrast, always drops one character.
			if(parentOptions.StartsWith(StubType.CleanVector(41059)))
			{
				// Substring(1) removes exactly one character, whatever the length of the prefix
				// matched above.
				parentOptions = parentOptions.Substring(1);
			}
			// Every occurrence of the CleanVector(41062) string is removed before comparing, so
			// names that differ only by that string are treated as the same name. ExtractCommand
			// applies the same removal.
			parentOptions = parentOptions.Replace(StubType.CleanVector(41062), "");
			// Rows are scanned in order and the first hit returns. The loop looks at every element
			// of a row, including element 0, which ExtractCommand treats as the canonical name.
			for(int lockConfiguration = 0; lockConfiguration < previousValues.Length; lockConfiguration++)
			{
				// Array.IndexOf uses string equality, so the match is exact and case-sensitive.
				if(Array.IndexOf(previousValues[lockConfiguration], parentOptions) != -1)
				{
					return true;
				}
			}
			// Reached only when no row contains the normalized name, including when previousValues
			// has no rows.
			return false;
		}

		/// <summary>
		/// Maps a name to its canonical form: the first element of the first alias row in
		/// previousValues that contains it. A name found in no row maps to the CleanVector(40721)
		/// default, which ViewTreeNode treats as its default pair. The caller strips any leading
		/// character beforehand; this method only removes the CleanVector(41062) string.
		/// </summary>
		internal static string ExtractCommand(string parentOptions)
		{
			string parentMap = parentOptions;
			// The same removal as in QuoteStream, so both methods agree on which names are known.
			parentOptions = parentOptions.Replace(StubType.CleanVector(41062), "");
			bool listenerAddress = false;
			// The break below makes the earliest row win when a name appears in more than one row.
			for(int lockConfiguration = 0; lockConfiguration < previousValues.Length; lockConfiguration++)
			{
				if(Array.IndexOf(previousValues[lockConfiguration], parentOptions) != -1)
				{
					// Returns the row's first entry even when the match was at a later index. This
					// is how an alias resolves to its canonical name.
					parentMap = previousValues[lockConfiguration][0];
					listenerAddress = true;
					break;
				}
			}
			if(!listenerAddress)
			{
				// Unknown names resolve to the same string as ViewTreeNode's first branch, so they
				// select the parentFilter/logEnabled pair.
				parentMap = StubType.CleanVector(40721);
			}
			return parentMap;
		}

		/// <summary>
		/// Rebuilds logEnabled as a new dictionary that maps names to indices 0 to 223.
		/// ViewTreeNode uses these indices on the array paired with logEnabled. Each assignment
		/// uses the indexer, so a repeated key overwrites its earlier index instead of throwing as
		/// Add would.
		/// </summary>
		private static void EditTeltanex()
		{
			// Assigning a fresh dictionary replaces the previous map, so stale keys from an
			// earlier call do not survive.
			logEnabled = new Dictionary<string,int>();
			// Indices are consecutive from 0 and match positions in the paired value array;
			// shifting one entry shifts every lookup after it.
			logEnabled[StubType.CleanVector(29100)] = 0;
			logEnabled[StubType.CleanVector(29111)] = 1;
			logEnabled[StubType.CleanVector(29124)] = 2;
			logEnabled[StubType.CleanVector(29141)] = 3;
			logEnabled[StubType.CleanVector(29162)] = 4;
			logEnabled[StubType.CleanVector(29175)] = 5;
			logEnabled[StubType.CleanVector(29190)] = 6;
			logEnabled[StubType.CleanVector(29991)] = 7;
			logEnabled[StubType.CleanVector(29230)] = 8;
			logEnabled[StubType.CleanVector(29249)] = 9;
			logEnabled[StubType.CleanVector(29270)] = 10;
			logEnabled[StubType.CleanVector(29287)] = 11;
			logEnabled[StubType.CleanVector(29296)] = 12;
			logEnabled[StubType.CleanVector(29307)] = 13;
			logEnabled[StubType.CleanVector(29320)] = 14;
			logEnabled[StubType.CleanVector(29333)] = 15;
			logEnabled[StubType.CleanVector(29344)] = 16;
			logEnabled[StubType.CleanVector(29353)] = 17;
			logEnabled[StubType.CleanVector(29360)] = 18;
			logEnabled[StubType.CleanVector(29367)] = 19;
			logEnabled[StubType.CleanVector(29378)] = 20;
			logEnabled[StubType.CleanVector(29387)] = 21;
			logEnabled[StubType.CleanVector(29396)] = 22;
			logEnabled[StubType.CleanVector(29403)] = 23;
			logEnabled[StubType.CleanVector(29414)] = 24;
			logEnabled[StubType.CleanVector(29425)] = 25;
			logEnabled[StubType.CleanVector(29434)] = 26;
			logEnabled[StubType.CleanVector(29445)] = 27;
			logEnabled[StubType.CleanVector(29464)] = 28;
			logEnabled[StubType.CleanVector(29473)] = 29;
			logEnabled[StubType.CleanVector(29484)] = 30;
			logEnabled[StubType.CleanVector(29499)] = 31;
			logEnabled[StubType.CleanVector(29516)] = 32;
			logEnabled[StubType.CleanVector(29521)] = 33;
			logEnabled[StubType.CleanVector(29524)] = 34;
			logEnabled[StubType.CleanVector(29527)] = 35;
			logEnabled[StubType.CleanVector(29530)] = 36;
			logEnabled[StubType.CleanVector(29533)] = 37;
			logEnabled[StubType.CleanVector(29536)] = 38;
			logEnabled[StubType.CleanVector(29539)] = 39;
			logEnabled[StubType.CleanVector(29542)] = 40;
			logEnabled[StubType.CleanVector(29545)] = 41;
			logEnabled[StubType.CleanVector(29548)] = 42;
			logEnabled[StubType.CleanVector(29551)] = 43;
			logEnabled[StubType.CleanVector(29554)] = 44;
			logEnabled[StubType.CleanVector(29557)] = 45;
			logEnabled[StubType.CleanVector(29560)] = 46;
			logEnabled[StubType.CleanVector(29563)] = 47;
			logEnabled[StubType.CleanVector(29566)] = 48;
			logEnabled[StubType.CleanVector(29569)] = 49;
			logEnabled[StubType.CleanVector(29572)] = 50;
			logEnabled[StubType.CleanVector(29575)] = 51;
			logEnabled[StubType.CleanVector(29578)] = 52;
			logEnabled[StubType.CleanVector(29581)] = 53;
			logEnabled[StubType.CleanVector(29584)] = 54;
			logEnabled[StubType.CleanVector(29587)] = 55;
			logEnabled[StubType.CleanVector(29590)] = 56;
			logEnabled[StubType.CleanVector(29593)] = 57;
			logEnabled[StubType.CleanVector(29596)] = 58;
			logEnabled[StubType.CleanVector(29599)] = 59;
			logEnabled[StubType.CleanVector(29622)] = 60;
			logEnabled[StubType.CleanVector(29641)] = 61;
			logEnabled[StubType.CleanVector(29666)] = 62;
			logEnabled[StubType.CleanVector(29689)] = 63;
			logEnabled[StubType.CleanVector(30413)] = 64;
			logEnabled[StubType.CleanVector(29729)] = 65;
			logEnabled[StubType.CleanVector(29732)] = 66;
			logEnabled[StubType.CleanVector(29735)] = 67;
			logEnabled[StubType.CleanVector(29738)] = 68;
			logEnabled[StubType.CleanVector(29741)] = 69;
			logEnabled[StubType.CleanVector(29744)] = 70;
			logEnabled[StubType.CleanVector(29747)] = 71;
			logEnabled[StubType.CleanVector(29750)] = 72;
			logEnabled[StubType.CleanVector(29753)] = 73;
			logEnabled[StubType.CleanVector(29756)] = 74;
			logEnabled[StubType.CleanVector(29759)] = 75;
			logEnabled[StubType.CleanVector(29762)] = 76;
			logEnabled[StubType.CleanVector(29765)] = 77;
			logEnabled[StubType.CleanVector(29768)] = 78;
			logEnabled[StubType.CleanVector(29771)] = 79;
			logEnabled[StubType.CleanVector(29774)] = 80;
			logEnabled[StubType.CleanVector(29777)] = 81;
			logEnabled[StubType.CleanVector(29780)] = 82;
			logEnabled[StubType.CleanVector(29783)] = 83;
			logEnabled[StubType.CleanVector(29786)] = 84;
			logEnabled[StubType.CleanVector(29789)] = 85;
			logEnabled[StubType.CleanVector(29792)] = 86;
			logEnabled[StubType.CleanVector(29795)] = 87;
			logEnabled[StubType.CleanVector(29798)] = 88;
			logEnabled[StubType.CleanVector(29801)] = 89;
			logEnabled[StubType.CleanVector(29804)] = 90;
			logEnabled[StubType.CleanVector(29807)] = 91;
			logEnabled[StubType.CleanVector(29826)] = 92;
			logEnabled[StubType.CleanVector(29833)] = 93;
			logEnabled[StubType.CleanVector(29854)] = 94;
			// The CleanVector(30225) key recurs at indices 97, 109, 111, 112, 117 and 125. Because
			// the indexer overwrites, the key ends at 125, and those earlier indices are never
			// returned by a lookup.
			logEnabled[StubType.CleanVector(30225)] = 95;
			logEnabled[StubType.CleanVector(36199)] = 96;
			// Overwrites index 95 from two lines above for the same key.
			logEnabled[StubType.CleanVector(30225)] = 97;
			logEnabled[StubType.CleanVector(30238)] = 98;
			logEnabled[StubType.CleanVector(29946)] = 99;
			logEnabled[StubType.CleanVector(30267)] = 100;
			logEnabled[StubType.CleanVector(30348)] = 101;
			logEnabled[StubType.CleanVector(30145)] = 102;
			logEnabled[StubType.CleanVector(30158)] = 103;
			logEnabled[StubType.CleanVector(30435)] = 104;
			logEnabled[StubType.CleanVector(30365)] = 105;
			logEnabled[StubType.CleanVector(31459)] = 106;
			logEnabled[StubType.CleanVector(30066)] = 107;
			logEnabled[StubType.CleanVector(30667)] = 108;
			logEnabled[StubType.CleanVector(30225)] = 109;
			logEnabled[StubType.CleanVector(31572)] = 110;
			logEnabled[StubType.CleanVector(30225)] = 111;
			logEnabled[StubType.CleanVector(30225)] = 112;
			logEnabled[StubType.CleanVector(29710)] = 113;
			logEnabled[StubType.CleanVector(29209)] = 114;
			logEnabled[StubType.CleanVector(30014)] = 115;
			logEnabled[StubType.CleanVector(30292)] = 116;
			logEnabled[StubType.CleanVector(30225)] = 117;
			logEnabled[StubType.CleanVector(30132)] = 118;
			logEnabled[StubType.CleanVector(30600)] = 119;
			logEnabled[StubType.CleanVector(30456)] = 120;
			logEnabled[StubType.CleanVector(30820)] = 121;
			logEnabled[StubType.CleanVector(31924)] = 122;
			logEnabled[StubType.CleanVector(30093)] = 123;
			logEnabled[StubType.CleanVector(30745)] = 124;
			logEnabled[StubType.CleanVector(30225)] = 125;
			logEnabled[StubType.CleanVector(32037)] = 126;
			logEnabled[StubType.CleanVector(31553)] = 127;
			logEnabled[StubType.CleanVector(29875)] = 128;
			logEnabled[StubType.CleanVector(29896)] = 129;
			logEnabled[StubType.CleanVector(29905)] = 130;
			logEnabled[StubType.CleanVector(29974)] = 131;
			logEnabled[StubType.CleanVector(29939)] = 132;
			logEnabled[StubType.CleanVector(30925)] = 133;
			logEnabled[StubType.CleanVector(29959)] = 134;
			logEnabled[StubType.CleanVector(30510)] = 135;
			logEnabled[StubType.CleanVector(31101)] = 136;
			logEnabled[StubType.CleanVector(30618)] = 137;
			logEnabled[StubType.CleanVector(30039)] = 138;
			logEnabled[StubType.CleanVector(30794)] = 139;
			// The CleanVector(29307) key was first set to 13 above. This line overwrites it, so
			// lookups of that name return 140.
			logEnabled[StubType.CleanVector(29307)] = 140;
			logEnabled[StubType.CleanVector(31018)] = 141;
			logEnabled[StubType.CleanVector(30467)] = 142;
			logEnabled[StubType.CleanVector(30944)] = 143;
			logEnabled[StubType.CleanVector(30861)] = 144;
			logEnabled[StubType.CleanVector(30995)] = 145;
			logEnabled[StubType.CleanVector(31074)] = 146;
			logEnabled[StubType.CleanVector(30424)] = 147;
			logEnabled[StubType.CleanVector(30815)] = 148;
			logEnabled[StubType.CleanVector(30206)] = 149;
			logEnabled[StubType.CleanVector(30177)] = 150;
			logEnabled[StubType.CleanVector(30536)] = 151;
			logEnabled[StubType.CleanVector(30771)] = 152;
			logEnabled[StubType.CleanVector(30672)] = 153;
			logEnabled[StubType.CleanVector(30319)] = 154;
			logEnabled[StubType.CleanVector(30891)] = 155;
			logEnabled[StubType.CleanVector(30846)] = 156;
			logEnabled[StubType.CleanVector(30968)] = 157;
			logEnabled[StubType.CleanVector(30388)] = 158;
			logEnabled[StubType.CleanVector(31175)] = 159;
			logEnabled[StubType.CleanVector(31120)] = 160;
			logEnabled[StubType.CleanVector(31133)] = 161;
			logEnabled[StubType.CleanVector(31199)] = 162;
			logEnabled[StubType.CleanVector(31156)] = 163;
			logEnabled[StubType.CleanVector(31188)] = 164;
			logEnabled[StubType.CleanVector(30613)] = 165;
			logEnabled[StubType.CleanVector(31212)] = 166;
			logEnabled[StubType.CleanVector(31284)] = 167;
			logEnabled[StubType.CleanVector(31229)] = 168;
			logEnabled[StubType.CleanVector(31242)] = 169;
			logEnabled[StubType.CleanVector(31265)] = 170;
			logEnabled[StubType.CleanVector(31352)] = 171;
			logEnabled[StubType.CleanVector(31297)] = 172;
			logEnabled[StubType.CleanVector(31310)] = 173;
			logEnabled[StubType.CleanVector(31333)] = 174;
			logEnabled[StubType.CleanVector(30839)] = 175;
			logEnabled[StubType.CleanVector(31365)] = 176;
			logEnabled[StubType.CleanVector(31433)] = 177;
			logEnabled[StubType.CleanVector(31378)] = 178;
			logEnabled[StubType.CleanVector(31391)] = 179;
			logEnabled[StubType.CleanVector(31446)] = 180;
			logEnabled[StubType.CleanVector(31414)] = 181;
			logEnabled[StubType.CleanVector(31057)] = 182;
			logEnabled[StubType.CleanVector(30654)] = 183;
			logEnabled[StubType.CleanVector(31527)] = 184;
			logEnabled[StubType.CleanVector(31472)] = 185;
			logEnabled[StubType.CleanVector(31485)] = 186;
			logEnabled[StubType.CleanVector(31508)] = 187;
			logEnabled[StubType.CleanVector(31540)] = 188;
			logEnabled[StubType.CleanVector(30880)] = 189;
			logEnabled[StubType.CleanVector(30750)] = 190;
			logEnabled[StubType.CleanVector(31640)] = 191;
			logEnabled[StubType.CleanVector(31585)] = 192;
			logEnabled[StubType.CleanVector(31598)] = 193;
			logEnabled[StubType.CleanVector(31664)] = 194;
			logEnabled[StubType.CleanVector(31621)] = 195;
			logEnabled[StubType.CleanVector(31653)] = 196;
			logEnabled[StubType.CleanVector(30697)] = 197;
			logEnabled[StubType.CleanVector(31677)] = 198;
			logEnabled[StubType.CleanVector(31749)] = 199;
			logEnabled[StubType.CleanVector(31694)] = 200;
			logEnabled[StubType.CleanVector(31707)] = 201;
			logEnabled[StubType.CleanVector(31730)] = 202;
			logEnabled[StubType.CleanVector(31817)] = 203;
			logEnabled[StubType.CleanVector(31762)] = 204;
			logEnabled[StubType.CleanVector(31775)] = 205;
			logEnabled[StubType.CleanVector(31798)] = 206;
			logEnabled[StubType.CleanVector(31050)] = 207;
			logEnabled[StubType.CleanVector(31830)] = 208;
			logEnabled[StubType.CleanVector(31898)] = 209;
			logEnabled[StubType.CleanVector(31843)] = 210;
			logEnabled[StubType.CleanVector(31856)] = 211;
			logEnabled[StubType.CleanVector(31911)] = 212;
			logEnabled[StubType.CleanVector(31879)] = 213;
			logEnabled[StubType.CleanVector(30912)] = 214;
			logEnabled[StubType.CleanVector(30732)] = 215;
			logEnabled[StubType.CleanVector(31992)] = 216;
			logEnabled[StubType.CleanVector(31937)] = 217;
			logEnabled[StubType.CleanVector(31950)] = 218;
			logEnabled[StubType.CleanVector(31973)] = 219;
			logEnabled[StubType.CleanVector(32005)] = 220;
			logEnabled[StubType.CleanVector(30957)] = 221;
			logEnabled[StubType.CleanVector(32018)] = 222;
			// Index 223 is the highest index in this map, so the paired array needs at least 224
			// entries for every lookup to stay in range.
			logEnabled[StubType.CleanVector(31039)] = 223;
		}

		/// <summary>
		/// Builds the map for the second family, using the same name-to-index scheme as
		/// EditTeltanex. The values index only that family's width array.
		/// </summary>
		private static void NavigateAddin()
		{
			// The map is rebuilt from scratch on every call, as in EditTeltanex.
			parentColor = new Dictionary<string,int>();
			// The keys and indices match EditTeltanex entry for entry up to 222. The same
			// overwrites apply, so the CleanVector(30225) key ends at 125 and the
			// CleanVector(29307) key at 140.
			parentColor[StubType.CleanVector(29100)] = 0;
			parentColor[StubType.CleanVector(29111)] = 1;
			parentColor[StubType.CleanVector(29124)] = 2;
			parentColor[StubType.CleanVector(29141)] = 3;
			parentColor[StubType.CleanVector(29162)] = 4;
			parentColor[StubType.CleanVector(29175)] = 5;
			parentColor[StubType.CleanVector(29190)] = 6;
			parentColor[StubType.CleanVector(29991)] = 7;
			parentColor[StubType.CleanVector(29230)] = 8;
			parentColor[StubType.CleanVector(29249)] = 9;
			parentColor[StubType.CleanVector(29270)] = 10;
			parentColor[StubType.CleanVector(29287)] = 11;
			parentColor[StubType.CleanVector(29296)] = 12;
			parentColor[StubType.CleanVector(29307)] = 13;
			parentColor[StubType.CleanVector(29320)] = 14;
			parentColor[StubType.CleanVector(29333)] = 15;
			parentColor[StubType.CleanVector(29344)] = 16;
			parentColor[StubType.CleanVector(29353)] = 17;
			parentColor[StubType.CleanVector(29360)] = 18;
			parentColor[StubType.CleanVector(29367)] = 19;
			parentColor[StubType.CleanVector(29378)] = 20;
			parentColor[StubType.CleanVector(29387)] = 21;
			parentColor[StubType.CleanVector(29396)] = 22;
			parentColor[StubType.CleanVector(29403)] = 23;
			parentColor[StubType.CleanVector(29414)] = 24;
			parentColor[StubType.CleanVector(29425)] = 25;
			parentColor[StubType.CleanVector(29434)] = 26;
			parentColor[StubType.CleanVector(29445)] = 27;
			parentColor[StubType.CleanVector(29464)] = 28;
			parentColor[StubType.CleanVector(29473)] = 29;
			parentColor[StubType.CleanVector(29484)] = 30;
			parentColor[StubType.CleanVector(29499)] = 31;
			parentColor[StubType.CleanVector(29516)] = 32;
			parentColor[StubType.CleanVector(29521)] = 33;
			parentColor[StubType.CleanVector(29524)] = 34;
			parentColor[StubType.CleanVector(29527)] = 35;
			parentColor[StubType.CleanVector(29530)] = 36;
			parentColor[StubType.CleanVector(29533)] = 37;
			parentColor[StubType.CleanVector(29536)] = 38;
			parentColor[StubType.CleanVector(29539)] = 39;
			parentColor[StubType.CleanVector(29542)] = 40;
			parentColor[StubType.CleanVector(29545)] = 41;
			parentColor[StubType.CleanVector(29548)] = 42;
			parentColor[StubType.CleanVector(29551)] = 43;
			parentColor[StubType.CleanVector(29554)] = 44;
			parentColor[StubType.CleanVector(29557)] = 45;
			parentColor[StubType.CleanVector(29560)] = 46;
			parentColor[StubType.CleanVector(29563)] = 47;
			parentColor[StubType.CleanVector(29566)] = 48;
			parentColor[StubType.CleanVector(29569)] = 49;
			parentColor[StubType.CleanVector(29572)] = 50;
			parentColor[StubType.CleanVector(29575)] = 51;
			parentColor[StubType.CleanVector(29578)] = 52;
			parentColor[StubType.CleanVector(29581)] = 53;
			parentColor[StubType.CleanVector(29584)] = 54;
			parentColor[StubType.CleanVector(29587)] = 55;
			parentColor[StubType.CleanVector(29590)] = 56;
			parentColor[StubType.CleanVector(29593)] = 57;
			parentColor[StubType.CleanVector(29596)] = 58;
			parentColor[StubType.CleanVector(29599)] = 59;
			parentColor[StubType.CleanVector(29622)] = 60;
			parentColor[StubType.CleanVector(29641)] = 61;
			parentColor[StubType.CleanVector(29666)] = 62;
			parentColor[StubType.CleanVector(29689)] = 63;
			parentColor[StubType.CleanVector(30413)] = 64;
			parentColor[StubType.CleanVector(29729)] = 65;
			parentColor[StubType.CleanVector(29732)] = 66;
			parentColor[StubType.CleanVector(29735)] = 67;
			parentColor[StubType.CleanVector(29738)] = 68;
			parentColor[StubType.CleanVector(29741)] = 69;
			parentColor[StubType.CleanVector(29744)] = 70;
			parentColor[StubType.CleanVector(29747)] = 71;
			parentColor[StubType.CleanVector(29750)] = 72;
			parentColor[StubType.CleanVector(29753)] = 73;
			parentColor[StubType.CleanVector(29756)] = 74;
			parentColor[StubType.CleanVector(29759)] = 75;
			parentColor[StubType.CleanVector(29762)] = 76;
			parentColor[StubType.CleanVector(29765)] = 77;
			parentColor[StubType.CleanVector(29768)] = 78;
			parentColor[StubType.CleanVector(29771)] = 79;
			parentColor[StubType.CleanVector(29774)] = 80;
			parentColor[StubType.CleanVector(29777)] = 81;
			parentColor[StubType.CleanVector(29780)] = 82;
			parentColor[StubType.CleanVector(29783)] = 83;
			parentColor[StubType.CleanVector(29786)] = 84;
			parentColor[StubType.CleanVector(29789)] = 85;
			parentColor[StubType.CleanVector(29792)] = 86;
			parentColor[StubType.CleanVector(29795)] = 87;
			parentColor[StubType.CleanVector(29798)] = 88;
			parentColor[StubType.CleanVector(29801)] = 89;
			parentColor[StubType.CleanVector(29804)] = 90;
			parentColor[StubType.CleanVector(29807)] = 91;
			parentColor[StubType.CleanVector(29826)] = 92;
			parentColor[StubType.CleanVector(29833)] = 93;
			parentColor[StubType.CleanVector(29854)] = 94;
			// Because the indexer overwrites, only this key's last assignment, 125, is kept after
			// the method finishes.
			parentColor[StubType.CleanVector(30225)] = 95;
			parentColor[StubType.CleanVector(36199)] = 96;
			parentColor[StubType.CleanVector(30225)] = 97;
			parentColor[StubType.CleanVector(30238)] = 98;
			parentColor[StubType.CleanVector(29946)] = 99;
			parentColor[StubType.CleanVector(30267)] = 100;
			parentColor[StubType.CleanVector(30348)] = 101;
			parentColor[StubType.CleanVector(30145)] = 102;
			parentColor[StubType.CleanVector(30158)] = 103;
			parentColor[StubType.CleanVector(30435)] = 104;
			parentColor[StubType.CleanVector(30365)] = 105;
			parentColor[StubType.CleanVector(31459)] = 106;
			parentColor[StubType.CleanVector(30066)] = 107;
			parentColor[StubType.CleanVector(30667)] = 108;
			parentColor[StubType.CleanVector(30225)] = 109;
			parentColor[StubType.CleanVector(31572)] = 110;
			parentColor[StubType.CleanVector(30225)] = 111;
			parentColor[StubType.CleanVector(30225)] = 112;
			parentColor[StubType.CleanVector(29710)] = 113;
			parentColor[StubType.CleanVector(29209)] = 114;
			parentColor[StubType.CleanVector(30014)] = 115;
			parentColor[StubType.CleanVector(30292)] = 116;
			parentColor[StubType.CleanVector(30225)] = 117;
			parentColor[StubType.CleanVector(30132)] = 118;
			parentColor[StubType.CleanVector(30600)] = 119;
			parentColor[StubType.CleanVector(30456)] = 120;
			parentColor[StubType.CleanVector(30820)] = 121;
			parentColor[StubType.CleanVector(31924)] = 122;
			parentColor[StubType.CleanVector(30093)] = 123;
			parentColor[StubType.CleanVector(30745)] = 124;
			parentColor[StubType.CleanVector(30225)] = 125;
			parentColor[StubType.CleanVector(32037)] = 126;
			parentColor[StubType.CleanVector(31553)] = 127;
			parentColor[StubType.CleanVector(29875)] = 128;
			parentColor[StubType.CleanVector(29896)] = 129;
			parentColor[StubType.CleanVector(29905)] = 130;
			parentColor[StubType.CleanVector(29974)] = 131;
			parentColor[StubType.CleanVector(29939)] = 132;
			parentColor[StubType.CleanVector(30925)] = 133;
			parentColor[StubType.CleanVector(29959)] = 134;
			parentColor[StubType.CleanVector(30510)] = 135;
			parentColor[StubType.CleanVector(31101)] = 136;
			parentColor[StubType.CleanVector(30618)] = 137;
			parentColor[StubType.CleanVector(30039)] = 138;
			parentColor[StubType.CleanVector(30794)] = 139;
			// Replaces index 13, set earlier for the same key.
			parentColor[StubType.CleanVector(29307)] = 140;
			parentColor[StubType.CleanVector(31018)] = 141;
			parentColor[StubType.CleanVector(30467)] = 142;
			parentColor[StubType.CleanVector(30944)] = 143;
			parentColor[StubType.CleanVector(30861)] = 144;
			parentColor[StubType.CleanVector(30995)] = 145;
			parentColor[StubType.CleanVector(31074)] = 146;
			parentColor[StubType.CleanVector(30424)] = 147;
			parentColor[StubType.CleanVector(30815)] = 148;
			parentColor[StubType.CleanVector(30206)] = 149;
			parentColor[StubType.CleanVector(30177)] = 150;
			parentColor[StubType.CleanVector(30536)] = 151;
			parentColor[StubType.CleanVector(30771)] = 152;
			parentColor[StubType.CleanVector(30672)] = 153;
			parentColor[StubType.CleanVector(30319)] = 154;
			parentColor[StubType.CleanVector(30891)] = 155;
			parentColor[StubType.CleanVector(30846)] = 156;
			parentColor[StubType.CleanVector(30968)] = 157;
			parentColor[StubType.CleanVector(30388)] = 158;
			parentColor[StubType.CleanVector(31175)] = 159;
			parentColor[StubType.CleanVector(31120)] = 160;
			parentColor[StubType.CleanVector(31133)] = 161;
			parentColor[StubType.CleanVector(31199)] = 162;
			parentColor[StubType.CleanVector(31156)] = 163;
			parentColor[StubType.CleanVector(31188)] = 164;
			parentColor[StubType.CleanVector(30613)] = 165;
			parentColor[StubType.CleanVector(31212)] = 166;
			parentColor[StubType.CleanVector(31284)] = 167;
			parentColor[StubType.CleanVector(31229)] = 168;
			parentColor[StubType.CleanVector(31242)] = 169;
			parentColor[StubType.CleanVector(31265)] = 170;
			parentColor[StubType.CleanVector(31352)] = 171;
			parentColor[StubType.CleanVector(31297)] = 172;
			parentColor[StubType.CleanVector(31310)] = 173;
			parentColor[StubType.CleanVector(31333)] = 174;
			parentColor[StubType.CleanVector(30839)] = 175;
			parentColor[StubType.CleanVector(31365)] = 176;
			parentColor[StubType.CleanVector(31433)] = 177;
			parentColor[StubType.CleanVector(31378)] = 178;
			parentColor[StubType.CleanVector(31391)] = 179;
			parentColor[StubType.CleanVector(31446)] = 180;
			parentColor[StubType.CleanVector(31414)] = 181;
			parentColor[StubType.CleanVector(31057)] = 182;
			parentColor[StubType.CleanVector(30654)] = 183;
			parentColor[StubType.CleanVector(31527)] = 184;
			parentColor[StubType.CleanVector(31472)] = 185;
			parentColor[StubType.CleanVector(31485)] = 186;
			parentColor[StubType.CleanVector(31508)] = 187;
			parentColor[StubType.CleanVector(31540)] = 188;
			parentColor[StubType.CleanVector(30880)] = 189;
			parentColor[StubType.CleanVector(30750)] = 190;
			parentColor[StubType.CleanVector(31640)] = 191;
			parentColor[StubType.CleanVector(31585)] = 192;
			parentColor[StubType.CleanVector(31598)] = 193;
			parentColor[StubType.CleanVector(31664)] = 194;
			parentColor[StubType.CleanVector(31621)] = 195;
			parentColor[StubType.CleanVector(31653)] = 196;
			parentColor[StubType.CleanVector(30697)] = 197;
			parentColor[StubType.CleanVector(31677)] = 198;
			parentColor[StubType.CleanVector(31749)] = 199;
			parentColor[StubType.CleanVector(31694)] = 200;
			parentColor[StubType.CleanVector(31707)] = 201;
			parentColor[StubType.CleanVector(31730)] = 202;
			parentColor[StubType.CleanVector(31817)] = 203;
			parentColor[StubType.CleanVector(31762)] = 204;
			parentColor[StubType.CleanVector(31775)] = 205;
			parentColor[StubType.CleanVector(31798)] = 206;
			parentColor[StubType.CleanVector(31050)] = 207;
			parentColor[StubType.CleanVector(31830)] = 208;
			parentColor[StubType.CleanVector(31898)] = 209;
			parentColor[StubType.CleanVector(31843)] = 210;
			parentColor[StubType.CleanVector(31856)] = 211;
			parentColor[StubType.CleanVector(31911)] = 212;
			parentColor[StubType.CleanVector(31879)] = 213;
			parentColor[StubType.CleanVector(30912)] = 214;
			parentColor[StubType.CleanVector(30732)] = 215;
			parentColor[StubType.CleanVector(31992)] = 216;
			parentColor[StubType.CleanVector(31937)] = 217;
			parentColor[StubType.CleanVector(31950)] = 218;
			parentColor[StubType.CleanVector(31973)] = 219;
			parentColor[StubType.CleanVector(32005)] = 220;
			parentColor[StubType.CleanVector(30957)] = 221;
			// The map stops at 222: unlike logEnabled, it has no entry for the CleanVector(31039)
			// key. A name resolving to that key is absent here, so TryGetValue fails and
			// ViewTreeNode writes 0 for that code.
			parentColor[StubType.CleanVector(32018)] = 222;
		}

	}

}
