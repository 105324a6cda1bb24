/*
 * Maps character codes to names and names to per-name data for the ActionEditor partial class.
 * Instance members translate between a code and its name through the variableInstance table, fetch
 * a byte array for a code by chaining variableInstance, queryInitialized and lastValues, and remap
 * a few specific codes. The static side first reduces a name to a single form using the name
 * groups in firstWindow. It then uses that name to pick one of several paired tables, an int array
 * plus a name-to-index dictionary, and builds a 256-entry triple array from the pair. OrderSymbol
 * fills one such dictionary, syncObjectToken, which must exist before OpenDialog takes the branch
 * that reads it.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
	internal partial class ActionEditor : EditorToken
	{

		 /// <summary>
		 /// Returns the input unchanged unless it is one of five listed values, each replaced by a
		 /// smaller value; for example 8216 gives 145 and 8211 gives 150. The cases for 8218 and
		 /// 8219 only break, so those two, like any value not listed, come back exactly as passed
		 /// in.
		 /// </summary>
		 internal override int AttachFile(int outputAvailable)
		 {
		 switch (outputAvailable)
		 {
			 case 8216:
				 outputAvailable = 145;
				 break;
			 case 8217:
				 outputAvailable = 146;
				 break;
			 case 8220:
				 outputAvailable = 147;
				 break;
			 case 8221:
				 outputAvailable = 148;
				 break;
			 case 8211:
				 outputAvailable = 150;
				 break;
			 case 8218:
				 break;
			 case 8219:
				 break;
		 }

		return outputAvailable;
	}

		/// <summary>
		/// Builds a new ToolbarDictionary around this editor on every call and returns whatever its
		/// OrderCondition yields for the code; nothing from that object is kept between calls here.
		/// </summary>
		protected override GlyphDefinition FindGroup(int outputAvailable, double lastId)
		{
		ToolbarDictionary fonts = new ToolbarDictionary(this);
		return fonts.OrderCondition(outputAvailable);
	}

		/// <summary>
		/// Resolves a code in three steps: variableInstance turns the code into a name,
		/// queryInitialized turns the name into an index, and lastValues supplies the byte array at
		/// that index. The result is null when the code is 256 or above, when variableInstance has
		/// no name at that slot, or when queryInitialized has no entry for the name. The returned
		/// array is the one held in lastValues, so changes made by a caller show up in later calls.
		/// </summary>
		internal byte[] UpdateDirectory(int outputAvailable)
		{
		byte[] output = null;
		if (outputAvailable < 256)
		{
			string oldName = null;
			oldName = variableInstance[outputAvailable];
			if (oldName != null)
			{
				int idx = 0;
				// On a miss TryGetValue leaves idx at 0 but output stays null, so no entry of
				// lastValues is read.
				if (queryInitialized.TryGetValue(oldName, out idx))
				{
					output = lastValues[idx];
				}
			}
		}
		return output;
	}

		/// <summary>
		/// Does the reverse of the variableInstance lookup. It scans from slot 0 and returns the
		/// first slot whose name equals the argument, comparing the strings ordinally. A name that
		/// is absent also yields 0, so a result of 0 alone does not tell slot 0 apart from no
		/// match.
		/// </summary>
		internal override int ExitDomain(string outputAvailable)
		{
		int glyph = 0;
		for (int i=0;i<variableInstance.Length;i++)
		{
			if (variableInstance[i] == outputAvailable)
			{
				glyph = i;
				break;
			}
		}

		return glyph;
	}

		/// <summary>
		/// Builds a 768-int array holding 256 triples of code, code and value for the table pair
		/// named by the first argument, with lastId serving as the code-to-name table. For code i,
		/// the name lastId[i] is looked up in the chosen dictionary, and the int at that index of
		/// the chosen array becomes the third entry. A null name, or a name the dictionary lacks,
		/// gives 0. lastId must have at least 256 slots.
		/// </summary>
		internal static int[] OpenDialog(string outputAvailable, string[] lastId)
		{
		// These defaults stay in force when the reduced name matches none of the branches below.
		int[] ids = outputInitialized;

		Dictionary<string,int> idNames = lastHandler;

		// The first character is dropped before RemoveVector runs, so the argument must be at
		// least one character long. RemoveVector maps a name to the first entry of its firstWindow
		// group. When no group holds the name, it returns the same string the first branch tests,
		// so an unknown name ends on the default pair.
		outputAvailable = RemoveVector(outputAvailable.Substring(1));
		// Each branch sets an array and its dictionary together, because the dictionary's indices
		// point into that array; the two have to be kept in step as a pair.
		if (outputAvailable == TextFile.OrderCondition(41625))
		{
			ids = outputInitialized;
			idNames = lastHandler;
		}
		else if (outputAvailable == TextFile.OrderCondition(41644))
		{
			ids = timerHeader;
			idNames = syncObjectToken;
		}
		else if (outputAvailable == TextFile.OrderCondition(41673))
		{
			ids = versionLength;
			idNames = variableInitialized;
		}
		else if (outputAvailable == TextFile.OrderCondition(41716))
		{
			ids = namesSet;
			idNames = urlCollection;
		}
		else if (outputAvailable == TextFile.OrderCondition(41751))
		{
			ids = urlList;
			idNames = dataID;
		}
		else if (outputAvailable == TextFile.OrderCondition(41766))
		{
			ids = currentContainer;
			idNames = captionSet;
		}
		else if (outputAvailable == TextFile.OrderCondition(41791))
		{
			ids = addressMap;
			idNames = uriToken;
		}
		else if (outputAvailable == TextFile.OrderCondition(41830))
		{
			ids = namesCache;
			idNames = urlID;
		}
		else if (outputAvailable == TextFile.OrderCondition(41861))
		{
			ids = categoryPosition;
			idNames = namesInstance;
		}
		else if (outputAvailable == TextFile.OrderCondition(41884))
		{
			ids = containerToken;
			idNames = nameCount;
		}
		else if (outputAvailable == TextFile.OrderCondition(41905))
		{
			ids = timerInstance;
			idNames = uriAvailable;
		}
		else if (outputAvailable == TextFile.OrderCondition(41938))
		{
			ids = previousUrl;
			idNames = currentAddress;
		}
		else if (outputAvailable == TextFile.OrderCondition(41190))
		{
			ids = parentPath;
			idNames = currentOptions;
		}
		else if (outputAvailable == TextFile.OrderCondition(41203))
		{
			ids = sessionToken;
			idNames = categorySet;
		}
		double attr = 0;
		int[] retVal = null;

		// If the selected array field has not been set, the method returns null rather than a
		// table of zeros.
		if (ids != null)
		{
			// Three ints per code for 256 codes gives 768 slots; code i fills positions 3*i
			// through 3*i+2.
			retVal = new int[768];

			// The loop always covers codes 0 to 255, whatever the length of lastId.
			for (int i=0;i<256;i++)
			{
				attr = 0;
				string n = lastId[i];
				if (n != null)
				{
					int idx = 0;
					// attr is reset to 0 on each pass, so a name missing from the dictionary gives
					// 0 and no value carries over from the previous code.
					if (idNames.TryGetValue(n, out idx))
					{
						attr = ids[idx];
					}

				}

				// Example: if lastId[65] is a name the dictionary maps to 7, then retVal[195] and
				// retVal[196] are both 65 and retVal[197] is ids[7].
				retVal[i*3] = i;
				retVal[i*3+1] = i;
				retVal[i * 3 + 2] = (int)attr;
			}
		}

		return retVal;
	}

		/// <summary>
		/// Reports whether a name belongs to any group in firstWindow. First, one leading character
		/// is dropped when the name starts with the OrderCondition(41963) string, and every
		/// occurrence of the OrderCondition(29931) string is removed. The remaining name is then
		/// compared exactly and case-sensitively, through Array.IndexOf, against every group, and
		/// the scan stops at the first group that holds it.
		/// </summary>
		internal static bool UnregisterPath(string outputAvailable)
		{
		if (outputAvailable.StartsWith(TextFile.OrderCondition(41963)))
		{
			outputAvailable = outputAvailable.Substring(1);
		}
		outputAvailable = outputAvailable.Replace(TextFile.OrderCondition(29931),"");
		bool retVal = false;
		for (int i=0;i<firstWindow.Length;i++)
		{
			if (Array.IndexOf(firstWindow[i], outputAvailable) != -1)
			{
				retVal = true;
				break;
			}
		}

		return retVal;
	}

		/// <summary>
		/// Reduces a name to the first entry of the firstWindow group that holds it, after removing
		/// every occurrence of the OrderCondition(29931) string. When no group holds the name, the
		/// result is the OrderCondition(41625) string, the name tested by OpenDialog's first
		/// branch. Unlike UnregisterPath, this method strips no leading character, so OpenDialog
		/// removes that character before calling it.
		/// </summary>
		internal static string RemoveVector(string outputAvailable)
		{
		string retVal = outputAvailable;
		outputAvailable = outputAvailable.Replace(TextFile.OrderCondition(29931),"");

		bool containsTimezoneInfo = false;
		// Groups are searched in array order, so a name that appears in more than one group
		// resolves to the earliest of them.
		for (int i = 0; i < firstWindow.Length; i++)
		{
			if (Array.IndexOf<string>(firstWindow[i],outputAvailable) != -1)
			{
				// The first element of each group acts as the single form for every name in it, so
				// reordering a group changes what this method returns for all of its names.
				retVal = firstWindow[i][0];
				containsTimezoneInfo = true;
				break;
			}
		}

		if (!containsTimezoneInfo)
		{
			retVal = TextFile.OrderCondition(41625);
		}

		return retVal;
	}

		/// <summary>
		/// Builds syncObjectToken as a fresh dictionary that maps names to the indices 0 through
		/// 222. OpenDialog uses these indices to read timerHeader. Keys are set through the
		/// dictionary indexer, so a key assigned more than once does not throw and keeps the last
		/// index it was given.
		/// </summary>
		private static void OrderSymbol()
		{
		
		// A new dictionary replaces the old one instead of clearing it, so any code still holding
		// a reference to the earlier dictionary keeps seeing its old contents.
		syncObjectToken = new Dictionary<string, int>();
		syncObjectToken[TextFile.OrderCondition(30031)] = 0;
		syncObjectToken[TextFile.OrderCondition(30042)] = 1;
		syncObjectToken[TextFile.OrderCondition(30055)] = 2;
		syncObjectToken[TextFile.OrderCondition(30072)] = 3;
		syncObjectToken[TextFile.OrderCondition(30093)] = 4;
		syncObjectToken[TextFile.OrderCondition(30106)] = 5;
		syncObjectToken[TextFile.OrderCondition(30121)] = 6;
		syncObjectToken[TextFile.OrderCondition(30895)] = 7;
		syncObjectToken[TextFile.OrderCondition(30161)] = 8;
		syncObjectToken[TextFile.OrderCondition(30180)] = 9;
		syncObjectToken[TextFile.OrderCondition(30201)] = 10;
		syncObjectToken[TextFile.OrderCondition(30218)] = 11;
		syncObjectToken[TextFile.OrderCondition(30227)] = 12;
		syncObjectToken[TextFile.OrderCondition(30238)] = 13;
		syncObjectToken[TextFile.OrderCondition(30251)] = 14;
		syncObjectToken[TextFile.OrderCondition(30264)] = 15;
		syncObjectToken[TextFile.OrderCondition(30275)] = 16;
		syncObjectToken[TextFile.OrderCondition(30284)] = 17;
		syncObjectToken[TextFile.OrderCondition(30291)] = 18;
		syncObjectToken[TextFile.OrderCondition(30298)] = 19;
		syncObjectToken[TextFile.OrderCondition(30309)] = 20;
		syncObjectToken[TextFile.OrderCondition(30318)] = 21;
		syncObjectToken[TextFile.OrderCondition(30327)] = 22;
		syncObjectToken[TextFile.OrderCondition(30334)] = 23;
		syncObjectToken[TextFile.OrderCondition(30345)] = 24;
		syncObjectToken[TextFile.OrderCondition(30356)] = 25;
		syncObjectToken[TextFile.OrderCondition(30365)] = 26;
		syncObjectToken[TextFile.OrderCondition(30376)] = 27;
		syncObjectToken[TextFile.OrderCondition(30395)] = 28;
		syncObjectToken[TextFile.OrderCondition(30404)] = 29;
		syncObjectToken[TextFile.OrderCondition(30415)] = 30;
		syncObjectToken[TextFile.OrderCondition(30430)] = 31;
		syncObjectToken[TextFile.OrderCondition(30447)] = 32;
		syncObjectToken[TextFile.OrderCondition(30452)] = 33;
		syncObjectToken[TextFile.OrderCondition(30455)] = 34;
		syncObjectToken[TextFile.OrderCondition(30458)] = 35;
		syncObjectToken[TextFile.OrderCondition(30461)] = 36;
		syncObjectToken[TextFile.OrderCondition(30464)] = 37;
		syncObjectToken[TextFile.OrderCondition(30467)] = 38;
		syncObjectToken[TextFile.OrderCondition(30470)] = 39;
		syncObjectToken[TextFile.OrderCondition(30473)] = 40;
		syncObjectToken[TextFile.OrderCondition(30476)] = 41;
		syncObjectToken[TextFile.OrderCondition(30479)] = 42;
		syncObjectToken[TextFile.OrderCondition(30482)] = 43;
		syncObjectToken[TextFile.OrderCondition(30485)] = 44;
		syncObjectToken[TextFile.OrderCondition(30488)] = 45;
		syncObjectToken[TextFile.OrderCondition(30491)] = 46;
		syncObjectToken[TextFile.OrderCondition(30494)] = 47;
		syncObjectToken[TextFile.OrderCondition(30497)] = 48;
		syncObjectToken[TextFile.OrderCondition(30500)] = 49;
		syncObjectToken[TextFile.OrderCondition(30503)] = 50;
		syncObjectToken[TextFile.OrderCondition(30506)] = 51;
		syncObjectToken[TextFile.OrderCondition(30509)] = 52;
		syncObjectToken[TextFile.OrderCondition(30512)] = 53;
		syncObjectToken[TextFile.OrderCondition(30515)] = 54;
		syncObjectToken[TextFile.OrderCondition(30518)] = 55;
		syncObjectToken[TextFile.OrderCondition(29961)] = 56;
		syncObjectToken[TextFile.OrderCondition(30521)] = 57;
		syncObjectToken[TextFile.OrderCondition(30524)] = 58;
		syncObjectToken[TextFile.OrderCondition(30527)] = 59;
		syncObjectToken[TextFile.OrderCondition(30550)] = 60;
		syncObjectToken[TextFile.OrderCondition(30569)] = 61;
		syncObjectToken[TextFile.OrderCondition(30594)] = 62;
		syncObjectToken[TextFile.OrderCondition(30617)] = 63;
		syncObjectToken[TextFile.OrderCondition(31317)] = 64;
		syncObjectToken[TextFile.OrderCondition(30657)] = 65;
		syncObjectToken[TextFile.OrderCondition(30660)] = 66;
		syncObjectToken[TextFile.OrderCondition(29970)] = 67;
		syncObjectToken[TextFile.OrderCondition(28759)] = 68;
		syncObjectToken[TextFile.OrderCondition(30663)] = 69;
		syncObjectToken[TextFile.OrderCondition(30666)] = 70;
		syncObjectToken[TextFile.OrderCondition(29157)] = 71;
		syncObjectToken[TextFile.OrderCondition(29979)] = 72;
		syncObjectToken[TextFile.OrderCondition(30669)] = 73;
		syncObjectToken[TextFile.OrderCondition(30672)] = 74;
		syncObjectToken[TextFile.OrderCondition(30675)] = 75;
		syncObjectToken[TextFile.OrderCondition(29967)] = 76;
		syncObjectToken[TextFile.OrderCondition(29964)] = 77;
		syncObjectToken[TextFile.OrderCondition(30678)] = 78;
		syncObjectToken[TextFile.OrderCondition(30681)] = 79;
		syncObjectToken[TextFile.OrderCondition(30684)] = 80;
		syncObjectToken[TextFile.OrderCondition(30687)] = 81;
		syncObjectToken[TextFile.OrderCondition(30690)] = 82;
		syncObjectToken[TextFile.OrderCondition(30693)] = 83;
		syncObjectToken[TextFile.OrderCondition(30696)] = 84;
		syncObjectToken[TextFile.OrderCondition(30699)] = 85;
		syncObjectToken[TextFile.OrderCondition(29973)] = 86;
		syncObjectToken[TextFile.OrderCondition(30702)] = 87;
		syncObjectToken[TextFile.OrderCondition(30705)] = 88;
		syncObjectToken[TextFile.OrderCondition(29976)] = 89;
		syncObjectToken[TextFile.OrderCondition(30708)] = 90;
		syncObjectToken[TextFile.OrderCondition(30711)] = 91;
		syncObjectToken[TextFile.OrderCondition(30730)] = 92;
		syncObjectToken[TextFile.OrderCondition(30737)] = 93;
		syncObjectToken[TextFile.OrderCondition(30758)] = 94;
		syncObjectToken[TextFile.OrderCondition(31129)] = 95;
		syncObjectToken[TextFile.OrderCondition(37103)] = 96;
		// The key from OrderCondition(31129) was already set just above, and it is set again
		// several more times further down. Only its final assignment, to index 125, remains, so a
		// lookup of that name returns 125.
		syncObjectToken[TextFile.OrderCondition(31129)] = 97;
		syncObjectToken[TextFile.OrderCondition(31142)] = 98;
		syncObjectToken[TextFile.OrderCondition(30850)] = 99;
		syncObjectToken[TextFile.OrderCondition(31171)] = 100;
		syncObjectToken[TextFile.OrderCondition(31252)] = 101;
		syncObjectToken[TextFile.OrderCondition(31049)] = 102;
		syncObjectToken[TextFile.OrderCondition(31062)] = 103;
		syncObjectToken[TextFile.OrderCondition(31339)] = 104;
		syncObjectToken[TextFile.OrderCondition(31269)] = 105;
		syncObjectToken[TextFile.OrderCondition(32363)] = 106;
		syncObjectToken[TextFile.OrderCondition(30970)] = 107;
		syncObjectToken[TextFile.OrderCondition(31571)] = 108;
		syncObjectToken[TextFile.OrderCondition(31129)] = 109;
		syncObjectToken[TextFile.OrderCondition(32476)] = 110;
		syncObjectToken[TextFile.OrderCondition(31129)] = 111;
		syncObjectToken[TextFile.OrderCondition(31129)] = 112;
		syncObjectToken[TextFile.OrderCondition(30638)] = 113;
		syncObjectToken[TextFile.OrderCondition(30140)] = 114;
		syncObjectToken[TextFile.OrderCondition(30918)] = 115;
		syncObjectToken[TextFile.OrderCondition(31196)] = 116;
		syncObjectToken[TextFile.OrderCondition(31129)] = 117;
		syncObjectToken[TextFile.OrderCondition(31036)] = 118;
		syncObjectToken[TextFile.OrderCondition(31504)] = 119;
		syncObjectToken[TextFile.OrderCondition(31360)] = 120;
		syncObjectToken[TextFile.OrderCondition(31724)] = 121;
		syncObjectToken[TextFile.OrderCondition(32828)] = 122;
		syncObjectToken[TextFile.OrderCondition(30997)] = 123;
		syncObjectToken[TextFile.OrderCondition(31649)] = 124;
		syncObjectToken[TextFile.OrderCondition(31129)] = 125;
		syncObjectToken[TextFile.OrderCondition(32941)] = 126;
		syncObjectToken[TextFile.OrderCondition(32457)] = 127;
		syncObjectToken[TextFile.OrderCondition(30779)] = 128;
		syncObjectToken[TextFile.OrderCondition(30800)] = 129;
		syncObjectToken[TextFile.OrderCondition(30809)] = 130;
		syncObjectToken[TextFile.OrderCondition(30878)] = 131;
		syncObjectToken[TextFile.OrderCondition(30843)] = 132;
		syncObjectToken[TextFile.OrderCondition(31829)] = 133;
		syncObjectToken[TextFile.OrderCondition(30863)] = 134;
		syncObjectToken[TextFile.OrderCondition(31414)] = 135;
		syncObjectToken[TextFile.OrderCondition(32005)] = 136;
		syncObjectToken[TextFile.OrderCondition(31522)] = 137;
		syncObjectToken[TextFile.OrderCondition(30943)] = 138;
		syncObjectToken[TextFile.OrderCondition(31698)] = 139;
		// The key from OrderCondition(30238) was given index 13 earlier in this method; this
		// assignment changes it to 140, and 140 is what OpenDialog's lookups then use.
		syncObjectToken[TextFile.OrderCondition(30238)] = 140;
		syncObjectToken[TextFile.OrderCondition(31922)] = 141;
		syncObjectToken[TextFile.OrderCondition(31371)] = 142;
		syncObjectToken[TextFile.OrderCondition(31848)] = 143;
		syncObjectToken[TextFile.OrderCondition(31765)] = 144;
		syncObjectToken[TextFile.OrderCondition(31899)] = 145;
		syncObjectToken[TextFile.OrderCondition(31978)] = 146;
		syncObjectToken[TextFile.OrderCondition(31328)] = 147;
		syncObjectToken[TextFile.OrderCondition(31719)] = 148;
		syncObjectToken[TextFile.OrderCondition(31110)] = 149;
		syncObjectToken[TextFile.OrderCondition(31081)] = 150;
		syncObjectToken[TextFile.OrderCondition(31440)] = 151;
		syncObjectToken[TextFile.OrderCondition(31675)] = 152;
		syncObjectToken[TextFile.OrderCondition(31576)] = 153;
		syncObjectToken[TextFile.OrderCondition(31223)] = 154;
		syncObjectToken[TextFile.OrderCondition(31795)] = 155;
		syncObjectToken[TextFile.OrderCondition(31750)] = 156;
		syncObjectToken[TextFile.OrderCondition(31872)] = 157;
		syncObjectToken[TextFile.OrderCondition(31292)] = 158;
		syncObjectToken[TextFile.OrderCondition(32079)] = 159;
		syncObjectToken[TextFile.OrderCondition(32024)] = 160;
		syncObjectToken[TextFile.OrderCondition(32037)] = 161;
		syncObjectToken[TextFile.OrderCondition(32103)] = 162;
		syncObjectToken[TextFile.OrderCondition(32060)] = 163;
		syncObjectToken[TextFile.OrderCondition(32092)] = 164;
		syncObjectToken[TextFile.OrderCondition(31517)] = 165;
		syncObjectToken[TextFile.OrderCondition(32116)] = 166;
		syncObjectToken[TextFile.OrderCondition(32188)] = 167;
		syncObjectToken[TextFile.OrderCondition(32133)] = 168;
		syncObjectToken[TextFile.OrderCondition(32146)] = 169;
		syncObjectToken[TextFile.OrderCondition(32169)] = 170;
		syncObjectToken[TextFile.OrderCondition(32256)] = 171;
		syncObjectToken[TextFile.OrderCondition(32201)] = 172;
		syncObjectToken[TextFile.OrderCondition(32214)] = 173;
		syncObjectToken[TextFile.OrderCondition(32237)] = 174;
		syncObjectToken[TextFile.OrderCondition(31743)] = 175;
		syncObjectToken[TextFile.OrderCondition(32269)] = 176;
		syncObjectToken[TextFile.OrderCondition(32337)] = 177;
		syncObjectToken[TextFile.OrderCondition(32282)] = 178;
		syncObjectToken[TextFile.OrderCondition(32295)] = 179;
		syncObjectToken[TextFile.OrderCondition(32350)] = 180;
		syncObjectToken[TextFile.OrderCondition(32318)] = 181;
		syncObjectToken[TextFile.OrderCondition(31961)] = 182;
		syncObjectToken[TextFile.OrderCondition(31558)] = 183;
		syncObjectToken[TextFile.OrderCondition(32431)] = 184;
		syncObjectToken[TextFile.OrderCondition(32376)] = 185;
		syncObjectToken[TextFile.OrderCondition(32389)] = 186;
		syncObjectToken[TextFile.OrderCondition(32412)] = 187;
		syncObjectToken[TextFile.OrderCondition(32444)] = 188;
		syncObjectToken[TextFile.OrderCondition(31784)] = 189;
		syncObjectToken[TextFile.OrderCondition(31654)] = 190;
		syncObjectToken[TextFile.OrderCondition(32544)] = 191;
		syncObjectToken[TextFile.OrderCondition(32489)] = 192;
		syncObjectToken[TextFile.OrderCondition(32502)] = 193;
		syncObjectToken[TextFile.OrderCondition(32568)] = 194;
		syncObjectToken[TextFile.OrderCondition(32525)] = 195;
		syncObjectToken[TextFile.OrderCondition(32557)] = 196;
		syncObjectToken[TextFile.OrderCondition(31601)] = 197;
		syncObjectToken[TextFile.OrderCondition(32581)] = 198;
		syncObjectToken[TextFile.OrderCondition(32653)] = 199;
		syncObjectToken[TextFile.OrderCondition(32598)] = 200;
		syncObjectToken[TextFile.OrderCondition(32611)] = 201;
		syncObjectToken[TextFile.OrderCondition(32634)] = 202;
		syncObjectToken[TextFile.OrderCondition(32721)] = 203;
		syncObjectToken[TextFile.OrderCondition(32666)] = 204;
		syncObjectToken[TextFile.OrderCondition(32679)] = 205;
		syncObjectToken[TextFile.OrderCondition(32702)] = 206;
		syncObjectToken[TextFile.OrderCondition(31954)] = 207;
		syncObjectToken[TextFile.OrderCondition(32734)] = 208;
		syncObjectToken[TextFile.OrderCondition(32802)] = 209;
		syncObjectToken[TextFile.OrderCondition(32747)] = 210;
		syncObjectToken[TextFile.OrderCondition(32760)] = 211;
		syncObjectToken[TextFile.OrderCondition(32815)] = 212;
		syncObjectToken[TextFile.OrderCondition(32783)] = 213;
		syncObjectToken[TextFile.OrderCondition(31816)] = 214;
		syncObjectToken[TextFile.OrderCondition(31636)] = 215;
		syncObjectToken[TextFile.OrderCondition(32896)] = 216;
		syncObjectToken[TextFile.OrderCondition(32841)] = 217;
		syncObjectToken[TextFile.OrderCondition(32854)] = 218;
		syncObjectToken[TextFile.OrderCondition(32877)] = 219;
		syncObjectToken[TextFile.OrderCondition(32909)] = 220;
		syncObjectToken[TextFile.OrderCondition(31861)] = 221;
		syncObjectToken[TextFile.OrderCondition(32922)] = 222;
	}
	}
}
