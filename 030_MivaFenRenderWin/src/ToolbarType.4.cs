/*
 * Chooses per-key lookup tables for a single-byte encoding and answers code lookups against them.
 * An incoming key string loses its first character and goes through DisconnectPlugin, which folds
 * any member of a previousLog group to that group's first entry; the result is compared with
 * fourteen known keys. Each key selects a name-to-index dictionary, which is then paired with
 * arrays indexed the same way. OrderAction stores that choice in instance fields and installs a
 * Windows cmap record, and UnregisterLine reads those fields, so OrderAction must run first;
 * ProcessDisk makes the same choice statically and returns packed triples.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win {
	internal partial class ToolbarType : ProcessSet {
		/// <summary>
		/// Builds a fresh BuilderDictionary over this instance for every call and hands back
		/// whatever its NavigateActivity produces for the given options and path; no state is kept
		/// here between calls.
		/// </summary>
		protected override GlyphDefinition DisableFile(int options, double manager, ExtensibleGraphicPath sharedUri) {
			return new BuilderDictionary(this).NavigateActivity(options, sharedUri);
		}

		/// <summary>
		/// Precondition: host must be non-null and at least one character long, because
		/// Substring(1) throws on an empty string. A one-character host becomes empty, matches no
		/// previousLog group, and so falls back to the default key.
		/// </summary>
		internal void OrderAction(string host) {
			// After normalization host is either the first entry of a previousLog group or the
			// 41684 key, so the first branch below also serves as the fallback. A group whose
			// first entry equals none of the fourteen keys matches no branch, and activeKeywords
			// and variableList keep their previous values.
			host = DisconnectPlugin(host.Substring(1));
            // Each branch pairs a dictionary with an array read through that dictionary's indices,
            // so the two must stay in step. The key-to-dictionary pairing here is the same one
            // ProcessDisk uses; a key added or changed here needs the matching edit there.
            if (host == Addin.NavigateActivity(41684))
            {
                activeKeywords = activeName;
                variableList = windowInstance;
            }
            else if (host == Addin.NavigateActivity(41703))
            {
                activeKeywords = previousCategory;
                variableList = sessionToken;
            }
            else if (host == Addin.NavigateActivity(41732))
            {
                activeKeywords = reasonToken;
                variableList = propStoreID;
            }
            else if (host == Addin.NavigateActivity(41775))
            {
                activeKeywords = propStoreCount;
                variableList = containerMap;
            }
            else if (host == Addin.NavigateActivity(41810))
            {
                activeKeywords = userDataToken;
                variableList = logSet;
            }
            else if (host == Addin.NavigateActivity(41825))
            {
                activeKeywords = sessionEnabled;
                variableList = fontMap;
            }
            else if (host == Addin.NavigateActivity(41850))
            {
                activeKeywords = categoryLength;
                variableList = previousTimer;
            }
            else if (host == Addin.NavigateActivity(41889))
            {
                activeKeywords = managerEnabled;
                variableList = cancelInitialized;
            }
            else if (host == Addin.NavigateActivity(41920))
            {
                activeKeywords = previousUri;
                variableList = activeTimer;
            }
            else if (host == Addin.NavigateActivity(41943))
            {
                activeKeywords = nextNode;
                variableList = childFilter;
            }
            else if (host == Addin.NavigateActivity(41964))
            {
                activeKeywords = messageList;
                variableList = valuesLength;
            }
            else if (host == Addin.NavigateActivity(41997))
            {
                activeKeywords = windowCache;
                variableList = categoryEnabled;
            }
            else if (host == Addin.NavigateActivity(41249))
            {
                activeKeywords = lineLength;
                variableList = nodeHeader;
                DetachProject = 4;
                ProcessIcon = Addin.NavigateActivity(41249);
            }
            else if (host == Addin.NavigateActivity(41262))
            {
                activeKeywords = optionsEnabled;
                variableList = messageSet;
                DetachProject = 4;
                ProcessIcon = Addin.NavigateActivity(41262);
            }
			// These assignments run whichever branch matched, so every call resets logCollection
			// to the 0,0 to 1,1 box and replaces the encoding table.
			logCollection = new BoundingBox(0, 0, 1, 1);
			
			// Builds a one-element encoding record array; pathPosition holds the array and pathMap
			// holds the same record object, so a change through either reference shows in both.
			OtfEncodingRecordTable winSymbol = new OtfEncodingRecordTable();
            OtfEncodingRecordTable[] windowsSymbolTable = { winSymbol };
			
			// Platform 3 with encoding 1 is the OpenType cmap pair for Windows Unicode BMP, here
			// tied to the WinAnsi byte encoding.
			winSymbol.PlatformID = 3;
			winSymbol.EncodingID = 1;
			winSymbol.Encoding = MivaFen.Core.Encodings.PdfFontEncoding.WinAnsiEncoding;
			pathPosition = windowsSymbolTable;
            pathMap = winSymbol;
        }

		/// <summary>
		/// Maps five Unicode punctuation code points, the en dash and the curly single and double
		/// quotes, to their single-byte WinAnsi positions. For example 0x2019 returns 0x92 and
		/// 0x201c returns 0x93.
		/// </summary>
		internal override int DeleteBitmap(int macSymbol) {
			switch (macSymbol) {
			    case 0x2013:
				    return 0x96;
			    case 0x2019:
				    return 0x92;
			    case 0x2018:
				    return 0x91;
			    case 0x201c:
				    return 0x93;
			    case 0x201d:
				    return 0x94;
				    
			    // Any other value, including plain ASCII such as 0x41, is returned unchanged, so
			    // callers get the input back when no remapping applies.
			    default:
				    return macSymbol;
			}
		}

		/// <summary>
		/// Turns a byte code into the data entry chosen by the last OrderAction call: code, then
		/// messageLength name, then activeKeywords index, then variableList entry. Example: if
		/// messageLength[65] holds a name that activeKeywords maps to 3, the result is
		/// variableList[3].
		/// </summary>
		internal byte[] UnregisterLine(int code) {
			byte[] result = null;
			
			// Codes of 256 and above return null without any lookup; code must not be negative,
			// since messageLength is indexed directly.
			if (code < 256) {
				// A null slot in messageLength means that code has no name, and the result stays
				// null.
				string glyphName = messageLength[code]; 
				if (glyphName != null) {
					int index = 0;
					// A name missing from the current dictionary also yields null, so callers must
					// treat null as no data rather than as an error.
					if (activeKeywords.TryGetValue(glyphName, out index)) {
						result = variableList[index];
					}
				}
			}
			
			return result;
		}	
		
		/// <summary>
		/// Reverse of the name table: the first slot of messageLength whose string equals name,
		/// compared with ordinal string equality.
		/// </summary>
		internal override int ViewGroup(string name) {
			int result = 0;
			// Scans all of messageLength in order and stops at the first match, so when a name
			// appears more than once the lowest slot wins.
			for (int i = 0; i < messageLength.Length; i++) {
				if (messageLength[i] == name) {
					result = i;
					break;
				}
			}
			// A name that is not found returns 0, the same value as a match at slot 0, so callers
			// cannot tell the two apart from the result alone.
			return result;		
		}
		
		/// <summary>
		/// Folds an alias to its group's canonical key: each previousLog entry is a string group
		/// whose element 0 is returned when any element of the group equals the cleaned host. The
		/// initial copy of host is always overwritten, either by a group's first entry or by the
		/// fallback.
		/// </summary>
		internal static string DisconnectPlugin(string host){
		    string plugin = host;
            // Every occurrence of the 42025 string is removed before matching, so the previousLog
            // groups hold names without that text.
            host = host.Replace(Addin.NavigateActivity(42025), "");
			bool securityLevel = false;
			// Groups are searched in array order and the loop stops at the first group containing
			// the name, so a name present in two groups resolves to the earlier one.
			for (int i = 0; i < previousLog.Length; i++) {
				if (Array.IndexOf<string>(previousLog[i], host) >= 0) {					
					plugin = previousLog[i][0];
					securityLevel = true;
					break;
                }
            }
            // Names found in no group resolve to the 41684 key, which the callers treat as their
            // default table.
            if (!securityLevel)
            {
                plugin = Addin.NavigateActivity(41684);
            }
            return plugin;
		}
		
		/// <summary>
		/// Static counterpart of OrderAction: picks an int array and its index dictionary for the
		/// key, then packs 256 triples (code, code, value). trustedHost must hold at least 256
		/// names, one per code, since it is read at every index from 0 to 255.
		/// </summary>
		internal static int[] ProcessDisk(string host, string[] trustedHost) {
		    // Defaults equal the 41684 branch, so a normalized key that matches no branch still
		    // yields the default arrays instead of null.
		    int[] host2 = nextKeywords;
            int[] whiteList = null;
            Dictionary<string, int> sourceList = activeName;
            // Same first-character strip and same normalization as OrderAction, so the same
            // precondition applies: host must be non-empty.
            host = DisconnectPlugin(host.Substring(1));
            if (host == Addin.NavigateActivity(41684))
            {
                host2 = nextKeywords;
                sourceList = activeName;
            }
            else if (host == Addin.NavigateActivity(41703))
            {
                host2 = propStoreList;
                sourceList = previousCategory;
            }
            else if (host == Addin.NavigateActivity(41732))
            {
                host2 = wrapperLength;
                sourceList = reasonToken;
            }
            else if (host == Addin.NavigateActivity(41775))
            {
                host2 = fontInitialized;
                sourceList = propStoreCount;
            }
            else if (host == Addin.NavigateActivity(41810))
            {
                host2 = optionsAvailable;
                sourceList = userDataToken;
            }
            else if (host == Addin.NavigateActivity(41825))
            {
                host2 = colorCollection;
                sourceList = sessionEnabled;
            }
            else if (host == Addin.NavigateActivity(41850))
            {
                host2 = childNames;
                sourceList = categoryLength;
            }
            else if (host == Addin.NavigateActivity(41889))
            {
                host2 = messageHeader;
                sourceList = managerEnabled;
            }
            else if (host == Addin.NavigateActivity(41920))
            {
                host2 = userDataAvailable;
                sourceList = previousUri;
            }
            else if (host == Addin.NavigateActivity(41943))
            {
                host2 = optionsMap;
                sourceList = nextNode;
            }
            else if (host == Addin.NavigateActivity(41964))
            {
                host2 = parentName;
                sourceList = messageList;
            }
            else if (host == Addin.NavigateActivity(41997))
            {
                host2 = dataPosition;
                sourceList = windowCache;
            }
            else if (host == Addin.NavigateActivity(41249))
            {
                host2 = parentCancel;
                sourceList = lineLength;
            }
            else if (host == Addin.NavigateActivity(41262))
            {
                host2 = previousCancel;
                sourceList = optionsEnabled;
            }
			// Kept as a double across the loop but reset to 0 on every pass, so a code with no
			// name or an unknown name always gets 0 rather than the previous code's value.
			double result = 0;
			
			// The output array is only built when the chosen array is non-null; otherwise the
			// method returns null.
			if (host2 != null) {
				// Three ints per code for 256 codes, 768 in all. Triple i sits at offsets 3i, 3i+1
				// and 3i+2.
				whiteList = new int[256 * 3];
				for (int i = 0; i < 256; i++) {
					result = 0;
					// Names are read from the caller's array, not from messageLength, so the
					// result follows whatever encoding the caller passes.
					string activeKeyword = trustedHost[i];
					if (activeKeyword != null) {
						int index = 0;
						if (sourceList.TryGetValue(activeKeyword, out index)) {
							result = host2[index];
						}
					}
					// Example: if trustedHost[65] holds a name that sourceList maps to 7 and
					// host2[7] is 500, offsets 195, 196 and 197 receive 65, 65 and 500; the first
					// two values of a triple are always equal.
					whiteList[3 * i] = i;
					whiteList[3 * i + 1] = i;
					whiteList[3 * i + 2] = (int)result;
				}
			}
			return whiteList;
		}

        /// <summary>
        /// Reports whether a name belongs to any previousLog group, without resolving it to the
        /// group's first entry the way DisconnectPlugin does.
        /// </summary>
        internal static bool FindIcon(string host)
        {
            // Unlike OrderAction and ProcessDisk, which always drop the first character, this
            // drops one character only when host begins with the 42022 string, so names with and
            // without that prefix are both accepted.
            if (host.StartsWith(Addin.NavigateActivity(42022)))
            {
                host = host.Substring(1);
            }
            // Removes the 42025 text in the same way as DisconnectPlugin, so the two methods agree
            // on which names are members of a group.
            host = host.Replace(Addin.NavigateActivity(42025), "");
            // Any match in any group is enough, so group order has no effect on the result here.
            for (int i = 0; i < previousLog.Length; i++)
            {
                if (Array.IndexOf<string>(previousLog[i], host) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Fills the previousCategory dictionary, which the 41703 branch pairs with sessionToken in
        /// OrderAction and with propStoreList in ProcessDisk. The values 0 to 222 are positions
        /// into those arrays, so their length and order must match this table.
        /// </summary>
        private static void ShowForm() {
            // A new dictionary replaces any previous one on every call, so entries from an earlier
            // call do not carry over.
            previousCategory = new Dictionary<string, int>();
            
            previousCategory[Addin.NavigateActivity(30069)] = 0;
            previousCategory[Addin.NavigateActivity(30080)] = 1;
            previousCategory[Addin.NavigateActivity(30093)] = 2;
            previousCategory[Addin.NavigateActivity(30110)] = 3;
            previousCategory[Addin.NavigateActivity(30131)] = 4;
            previousCategory[Addin.NavigateActivity(30144)] = 5;
            previousCategory[Addin.NavigateActivity(30159)] = 6;
            previousCategory[Addin.NavigateActivity(30954)] = 7;
            previousCategory[Addin.NavigateActivity(30199)] = 8;
            previousCategory[Addin.NavigateActivity(30218)] = 9;
            previousCategory[Addin.NavigateActivity(30239)] = 10;
            previousCategory[Addin.NavigateActivity(30256)] = 11;
            previousCategory[Addin.NavigateActivity(30265)] = 12;
            previousCategory[Addin.NavigateActivity(30276)] = 13;
            previousCategory[Addin.NavigateActivity(30289)] = 14;
            previousCategory[Addin.NavigateActivity(30302)] = 15;
            previousCategory[Addin.NavigateActivity(30313)] = 16;
            previousCategory[Addin.NavigateActivity(30322)] = 17;
            previousCategory[Addin.NavigateActivity(30329)] = 18;
            previousCategory[Addin.NavigateActivity(30336)] = 19;
            previousCategory[Addin.NavigateActivity(30347)] = 20;
            previousCategory[Addin.NavigateActivity(30356)] = 21;
            previousCategory[Addin.NavigateActivity(30365)] = 22;
            previousCategory[Addin.NavigateActivity(30372)] = 23;
            previousCategory[Addin.NavigateActivity(30383)] = 24;
            previousCategory[Addin.NavigateActivity(30394)] = 25;
            previousCategory[Addin.NavigateActivity(30403)] = 26;
            previousCategory[Addin.NavigateActivity(30414)] = 27;
            previousCategory[Addin.NavigateActivity(30433)] = 28;
            previousCategory[Addin.NavigateActivity(30442)] = 29;
            previousCategory[Addin.NavigateActivity(30453)] = 30;
            previousCategory[Addin.NavigateActivity(30468)] = 31;
            previousCategory[Addin.NavigateActivity(30485)] = 32;
            previousCategory[Addin.NavigateActivity(30490)] = 33;
            previousCategory[Addin.NavigateActivity(30493)] = 34;
            previousCategory[Addin.NavigateActivity(30496)] = 35;
            previousCategory[Addin.NavigateActivity(30499)] = 36;
            previousCategory[Addin.NavigateActivity(30502)] = 37;
            previousCategory[Addin.NavigateActivity(30505)] = 38;
            previousCategory[Addin.NavigateActivity(30508)] = 39;
            previousCategory[Addin.NavigateActivity(30511)] = 40;
            previousCategory[Addin.NavigateActivity(30514)] = 41;
            previousCategory[Addin.NavigateActivity(30517)] = 42;
            previousCategory[Addin.NavigateActivity(30520)] = 43;
            previousCategory[Addin.NavigateActivity(30523)] = 44;
            previousCategory[Addin.NavigateActivity(30526)] = 45;
            previousCategory[Addin.NavigateActivity(30529)] = 46;
            previousCategory[Addin.NavigateActivity(30532)] = 47;
            previousCategory[Addin.NavigateActivity(30535)] = 48;
            previousCategory[Addin.NavigateActivity(30538)] = 49;
            previousCategory[Addin.NavigateActivity(30541)] = 50;
            previousCategory[Addin.NavigateActivity(30544)] = 51;
            previousCategory[Addin.NavigateActivity(30547)] = 52;
            previousCategory[Addin.NavigateActivity(30550)] = 53;
            previousCategory[Addin.NavigateActivity(30553)] = 54;
            previousCategory[Addin.NavigateActivity(30556)] = 55;
            previousCategory[Addin.NavigateActivity(30559)] = 56;
            previousCategory[Addin.NavigateActivity(30562)] = 57;
            previousCategory[Addin.NavigateActivity(30565)] = 58;
            previousCategory[Addin.NavigateActivity(30568)] = 59;
            previousCategory[Addin.NavigateActivity(30591)] = 60;
            previousCategory[Addin.NavigateActivity(30610)] = 61;
            previousCategory[Addin.NavigateActivity(30635)] = 62;
            previousCategory[Addin.NavigateActivity(30658)] = 63;
            previousCategory[Addin.NavigateActivity(31376)] = 64;
            previousCategory[Addin.NavigateActivity(30698)] = 65;
            previousCategory[Addin.NavigateActivity(30701)] = 66;
            previousCategory[Addin.NavigateActivity(30704)] = 67;
            previousCategory[Addin.NavigateActivity(28812)] = 68;
            previousCategory[Addin.NavigateActivity(30707)] = 69;
            previousCategory[Addin.NavigateActivity(30710)] = 70;
            previousCategory[Addin.NavigateActivity(29210)] = 71;
            previousCategory[Addin.NavigateActivity(30713)] = 72;
            previousCategory[Addin.NavigateActivity(30716)] = 73;
            previousCategory[Addin.NavigateActivity(30719)] = 74;
            previousCategory[Addin.NavigateActivity(30722)] = 75;
            previousCategory[Addin.NavigateActivity(30725)] = 76;
            previousCategory[Addin.NavigateActivity(30728)] = 77;
            previousCategory[Addin.NavigateActivity(30731)] = 78;
            previousCategory[Addin.NavigateActivity(30734)] = 79;
            previousCategory[Addin.NavigateActivity(30737)] = 80;
            previousCategory[Addin.NavigateActivity(30740)] = 81;
            previousCategory[Addin.NavigateActivity(30743)] = 82;
            previousCategory[Addin.NavigateActivity(30746)] = 83;
            previousCategory[Addin.NavigateActivity(30749)] = 84;
            previousCategory[Addin.NavigateActivity(30752)] = 85;
            previousCategory[Addin.NavigateActivity(30755)] = 86;
            previousCategory[Addin.NavigateActivity(30758)] = 87;
            previousCategory[Addin.NavigateActivity(30761)] = 88;
            previousCategory[Addin.NavigateActivity(30764)] = 89;
            previousCategory[Addin.NavigateActivity(30767)] = 90;
            previousCategory[Addin.NavigateActivity(30770)] = 91;
            previousCategory[Addin.NavigateActivity(30789)] = 92;
            previousCategory[Addin.NavigateActivity(30796)] = 93;
            previousCategory[Addin.NavigateActivity(30817)] = 94;
            previousCategory[Addin.NavigateActivity(31188)] = 95;
            previousCategory[Addin.NavigateActivity(37162)] = 96;
            // The indexer overwrites existing keys, so a key assigned more than once keeps its
            // last index: the 31188 entry, also set at 95, 97, 109, 111, 112 and 117, ends at 125.
            previousCategory[Addin.NavigateActivity(31188)] = 97;
            previousCategory[Addin.NavigateActivity(31201)] = 98;
            previousCategory[Addin.NavigateActivity(30909)] = 99;
            previousCategory[Addin.NavigateActivity(31230)] = 100;
            previousCategory[Addin.NavigateActivity(31311)] = 101;
            previousCategory[Addin.NavigateActivity(31108)] = 102;
            previousCategory[Addin.NavigateActivity(31121)] = 103;
            previousCategory[Addin.NavigateActivity(31398)] = 104;
            previousCategory[Addin.NavigateActivity(31328)] = 105;
            previousCategory[Addin.NavigateActivity(32422)] = 106;
            previousCategory[Addin.NavigateActivity(31029)] = 107;
            previousCategory[Addin.NavigateActivity(31630)] = 108;
            previousCategory[Addin.NavigateActivity(31188)] = 109;
            previousCategory[Addin.NavigateActivity(32535)] = 110;
            previousCategory[Addin.NavigateActivity(31188)] = 111;
            previousCategory[Addin.NavigateActivity(31188)] = 112;
            previousCategory[Addin.NavigateActivity(30679)] = 113;
            previousCategory[Addin.NavigateActivity(30178)] = 114;
            previousCategory[Addin.NavigateActivity(30977)] = 115;
            previousCategory[Addin.NavigateActivity(31255)] = 116;
            previousCategory[Addin.NavigateActivity(31188)] = 117;
            previousCategory[Addin.NavigateActivity(31095)] = 118;
            previousCategory[Addin.NavigateActivity(31563)] = 119;
            previousCategory[Addin.NavigateActivity(31419)] = 120;
            previousCategory[Addin.NavigateActivity(31783)] = 121;
            previousCategory[Addin.NavigateActivity(32887)] = 122;
            previousCategory[Addin.NavigateActivity(31056)] = 123;
            previousCategory[Addin.NavigateActivity(31708)] = 124;
            previousCategory[Addin.NavigateActivity(31188)] = 125;
            previousCategory[Addin.NavigateActivity(33000)] = 126;
            previousCategory[Addin.NavigateActivity(32516)] = 127;
            previousCategory[Addin.NavigateActivity(30838)] = 128;
            previousCategory[Addin.NavigateActivity(30859)] = 129;
            previousCategory[Addin.NavigateActivity(30868)] = 130;
            previousCategory[Addin.NavigateActivity(30937)] = 131;
            previousCategory[Addin.NavigateActivity(30902)] = 132;
            previousCategory[Addin.NavigateActivity(31888)] = 133;
            previousCategory[Addin.NavigateActivity(30922)] = 134;
            previousCategory[Addin.NavigateActivity(31473)] = 135;
            previousCategory[Addin.NavigateActivity(32064)] = 136;
            previousCategory[Addin.NavigateActivity(31581)] = 137;
            previousCategory[Addin.NavigateActivity(31002)] = 138;
            previousCategory[Addin.NavigateActivity(31757)] = 139;
            // The 30276 entry was already given 13 above; this assignment replaces it, so that key
            // maps to 140.
            previousCategory[Addin.NavigateActivity(30276)] = 140;
            previousCategory[Addin.NavigateActivity(31981)] = 141;
            previousCategory[Addin.NavigateActivity(31430)] = 142;
            previousCategory[Addin.NavigateActivity(31907)] = 143;
            previousCategory[Addin.NavigateActivity(31824)] = 144;
            previousCategory[Addin.NavigateActivity(31958)] = 145;
            previousCategory[Addin.NavigateActivity(32037)] = 146;
            previousCategory[Addin.NavigateActivity(31387)] = 147;
            previousCategory[Addin.NavigateActivity(31778)] = 148;
            previousCategory[Addin.NavigateActivity(31169)] = 149;
            previousCategory[Addin.NavigateActivity(31140)] = 150;
            previousCategory[Addin.NavigateActivity(31499)] = 151;
            previousCategory[Addin.NavigateActivity(31734)] = 152;
            previousCategory[Addin.NavigateActivity(31635)] = 153;
            previousCategory[Addin.NavigateActivity(31282)] = 154;
            previousCategory[Addin.NavigateActivity(31854)] = 155;
            previousCategory[Addin.NavigateActivity(31809)] = 156;
            previousCategory[Addin.NavigateActivity(31931)] = 157;
            previousCategory[Addin.NavigateActivity(31351)] = 158;
            previousCategory[Addin.NavigateActivity(32138)] = 159;
            previousCategory[Addin.NavigateActivity(32083)] = 160;
            previousCategory[Addin.NavigateActivity(32096)] = 161;
            previousCategory[Addin.NavigateActivity(32162)] = 162;
            previousCategory[Addin.NavigateActivity(32119)] = 163;
            previousCategory[Addin.NavigateActivity(32151)] = 164;
            previousCategory[Addin.NavigateActivity(31576)] = 165;
            previousCategory[Addin.NavigateActivity(32175)] = 166;
            previousCategory[Addin.NavigateActivity(32247)] = 167;
            previousCategory[Addin.NavigateActivity(32192)] = 168;
            previousCategory[Addin.NavigateActivity(32205)] = 169;
            previousCategory[Addin.NavigateActivity(32228)] = 170;
            previousCategory[Addin.NavigateActivity(32315)] = 171;
            previousCategory[Addin.NavigateActivity(32260)] = 172;
            previousCategory[Addin.NavigateActivity(32273)] = 173;
            previousCategory[Addin.NavigateActivity(32296)] = 174;
            previousCategory[Addin.NavigateActivity(31802)] = 175;
            previousCategory[Addin.NavigateActivity(32328)] = 176;
            previousCategory[Addin.NavigateActivity(32396)] = 177;
            previousCategory[Addin.NavigateActivity(32341)] = 178;
            previousCategory[Addin.NavigateActivity(32354)] = 179;
            previousCategory[Addin.NavigateActivity(32409)] = 180;
            previousCategory[Addin.NavigateActivity(32377)] = 181;
            previousCategory[Addin.NavigateActivity(32020)] = 182;
            previousCategory[Addin.NavigateActivity(31617)] = 183;
            previousCategory[Addin.NavigateActivity(32490)] = 184;
            previousCategory[Addin.NavigateActivity(32435)] = 185;
            previousCategory[Addin.NavigateActivity(32448)] = 186;
            previousCategory[Addin.NavigateActivity(32471)] = 187;
            previousCategory[Addin.NavigateActivity(32503)] = 188;
            previousCategory[Addin.NavigateActivity(31843)] = 189;
            previousCategory[Addin.NavigateActivity(31713)] = 190;
            previousCategory[Addin.NavigateActivity(32603)] = 191;
            previousCategory[Addin.NavigateActivity(32548)] = 192;
            previousCategory[Addin.NavigateActivity(32561)] = 193;
            previousCategory[Addin.NavigateActivity(32627)] = 194;
            previousCategory[Addin.NavigateActivity(32584)] = 195;
            previousCategory[Addin.NavigateActivity(32616)] = 196;
            previousCategory[Addin.NavigateActivity(31660)] = 197;
            previousCategory[Addin.NavigateActivity(32640)] = 198;
            previousCategory[Addin.NavigateActivity(32712)] = 199;
            previousCategory[Addin.NavigateActivity(32657)] = 200;
            previousCategory[Addin.NavigateActivity(32670)] = 201;
            previousCategory[Addin.NavigateActivity(32693)] = 202;
            previousCategory[Addin.NavigateActivity(32780)] = 203;
            previousCategory[Addin.NavigateActivity(32725)] = 204;
            previousCategory[Addin.NavigateActivity(32738)] = 205;
            previousCategory[Addin.NavigateActivity(32761)] = 206;
            previousCategory[Addin.NavigateActivity(32013)] = 207;
            previousCategory[Addin.NavigateActivity(32793)] = 208;
            previousCategory[Addin.NavigateActivity(32861)] = 209;
            previousCategory[Addin.NavigateActivity(32806)] = 210;
            previousCategory[Addin.NavigateActivity(32819)] = 211;
            previousCategory[Addin.NavigateActivity(32874)] = 212;
            previousCategory[Addin.NavigateActivity(32842)] = 213;
            previousCategory[Addin.NavigateActivity(31875)] = 214;
            previousCategory[Addin.NavigateActivity(31695)] = 215;
            previousCategory[Addin.NavigateActivity(32955)] = 216;
            previousCategory[Addin.NavigateActivity(32900)] = 217;
            previousCategory[Addin.NavigateActivity(32913)] = 218;
            previousCategory[Addin.NavigateActivity(32936)] = 219;
            previousCategory[Addin.NavigateActivity(32968)] = 220;
            previousCategory[Addin.NavigateActivity(31920)] = 221;
            // Highest index is 222, so a lookup through this dictionary never reads past slot 222
            // of the arrays paired with it.
            previousCategory[Addin.NavigateActivity(32981)] = 222;
        }		
	}
}
