/*
 * Fills the static field syncObjectCollection of DialogCollection with a lookup from strings to
 * small integers. ReplaceIcon creates a new Dictionary<string, int> and writes 223 entries. Each
 * key is the string that PaneStack.CloneDirectory returns for a fixed number, and each value is
 * that line's position, counting from 0 up to 222. The method must have run before anything looks
 * a string up in the field. Running it again throws the old map away and builds a new one from
 * scratch.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
	internal partial class DialogCollection : PluginResolver
	{
		/// <summary>
		/// The method is private and static, so it acts on the type and not on an instance. It
		/// takes no input and returns nothing; its whole result is left in syncObjectCollection.
		/// Every call repeats all 223 CloneDirectory calls. The contents come out the same each
		/// time only if CloneDirectory returns the same string for the same number.
		/// </summary>
		private static void ReplaceIcon()
		{
			// Assigning a new dictionary first drops the entries of any earlier call instead of
			// merging with them. The field holds the new object from this line on, so a lookup
			// made while the method is still running sees only the entries written so far. The
			// default string comparer is used, so keys match ordinally and case-sensitively; a
			// string that differs only in letter case finds nothing.
			DialogCollection.syncObjectCollection = new Dictionary<string, int>();
			// Each line uses the indexer, not Add, so a key that is already present gets its value
			// replaced instead of raising an exception, and the last write for a given string
			// wins. The value is the line's order, starting here at 0. If CloneDirectory returns
			// null, the indexer throws ArgumentNullException and the map is left partly filled.
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29100)] = 0;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29111)] = 1;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29124)] = 2;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29141)] = 3;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29162)] = 4;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29175)] = 5;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29190)] = 6;
			// The arguments in this first run mostly rise from line to line, but not always: 29991
			// sits here between 29190 and 29230. The stored value follows line order, not the size
			// of the argument.
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29991)] = 7;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29230)] = 8;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29249)] = 9;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29270)] = 10;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29287)] = 11;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29296)] = 12;
			// The argument 29307 is passed again later for value 140. If both calls return the
			// same string, that key ends up holding 140, and the 13 stored here does not survive.
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29307)] = 13;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29320)] = 14;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29333)] = 15;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29344)] = 16;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29353)] = 17;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29360)] = 18;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29367)] = 19;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29378)] = 20;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29387)] = 21;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29396)] = 22;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29403)] = 23;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29414)] = 24;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29425)] = 25;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29434)] = 26;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29445)] = 27;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29464)] = 28;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29473)] = 29;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29484)] = 30;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29499)] = 31;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29516)] = 32;
			// From here up to value 59, the arguments step by exactly 3 (29521, 29524 and so on to
			// 29599), while the values still count up by one per line.
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29521)] = 33;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29524)] = 34;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29527)] = 35;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29530)] = 36;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29533)] = 37;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29536)] = 38;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29539)] = 39;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29542)] = 40;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29545)] = 41;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29548)] = 42;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29551)] = 43;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29554)] = 44;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29557)] = 45;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29560)] = 46;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29563)] = 47;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29566)] = 48;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29569)] = 49;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29572)] = 50;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29575)] = 51;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29578)] = 52;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29581)] = 53;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29584)] = 54;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29587)] = 55;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29590)] = 56;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29593)] = 57;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29596)] = 58;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29599)] = 59;
			// The step of 3 ends here: after 29599 come 29622, 29641, 29666 and 29689, for values
			// 60 to 63.
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29622)] = 60;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29641)] = 61;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29666)] = 62;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29689)] = 63;
			// 30413 breaks the pattern for value 64. A second run stepping by 3 follows, from
			// 29729 for value 65 up to 29807 for value 91.
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30413)] = 64;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29729)] = 65;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29732)] = 66;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29735)] = 67;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29738)] = 68;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29741)] = 69;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29744)] = 70;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29747)] = 71;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29750)] = 72;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29753)] = 73;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29756)] = 74;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29759)] = 75;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29762)] = 76;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29765)] = 77;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29768)] = 78;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29771)] = 79;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29774)] = 80;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29777)] = 81;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29780)] = 82;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29783)] = 83;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29786)] = 84;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29789)] = 85;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29792)] = 86;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29795)] = 87;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29798)] = 88;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29801)] = 89;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29804)] = 90;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29807)] = 91;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29826)] = 92;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29833)] = 93;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29854)] = 94;
			// The argument 30225 first appears here with value 95. It comes back for values 97,
			// 109, 111, 112, 117 and 125. If each of those calls returns an equal string, they all
			// write a single entry, which ends up holding 125, and a lookup of that string never
			// yields 95.
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30225)] = 95;
			// 36199 is the largest argument in the method. Every other argument lies between 29100
			// and 32037.
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(36199)] = 96;
			// This is the second write with 30225. If the strings are equal, it replaces the 95
			// just stored with 97.
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30225)] = 97;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30238)] = 98;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29946)] = 99;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30267)] = 100;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30348)] = 101;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30145)] = 102;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30158)] = 103;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30435)] = 104;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30365)] = 105;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31459)] = 106;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30066)] = 107;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30667)] = 108;
			// This is another write with 30225. If the strings are equal, 109 replaces the earlier
			// 97 here, and the next two writes with the same argument replace it again with 111
			// and then 112.
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30225)] = 109;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31572)] = 110;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30225)] = 111;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30225)] = 112;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29710)] = 113;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29209)] = 114;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30014)] = 115;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30292)] = 116;
			// This is another write with 30225, this time with value 117. If the strings are
			// equal, only the later write for value 125 is kept.
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30225)] = 117;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30132)] = 118;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30600)] = 119;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30456)] = 120;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30820)] = 121;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31924)] = 122;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30093)] = 123;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30745)] = 124;
			// This is the last write with 30225, so if the strings are equal its entry holds 125
			// once the method returns. Counting the repeats gives a worked bound: 30225 is used
			// seven times, which means six overwrites, and 29307 adds one more. If equal arguments
			// give equal strings, Count ends at no more than 216, even though the values run up to
			// 222. Code should therefore not take Count to be the highest value plus one.
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30225)] = 125;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(32037)] = 126;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31553)] = 127;
			// At value 128 the arguments drop back below 30000 and then climb again. Each value
			// still comes only from the line's position.
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29875)] = 128;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29896)] = 129;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29905)] = 130;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29974)] = 131;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29939)] = 132;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30925)] = 133;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29959)] = 134;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30510)] = 135;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31101)] = 136;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30618)] = 137;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30039)] = 138;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30794)] = 139;
			// This is the second use of 29307. If CloneDirectory returns the same string as
			// before, that entry changes here from 13 to 140.
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(29307)] = 140;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31018)] = 141;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30467)] = 142;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30944)] = 143;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30861)] = 144;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30995)] = 145;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31074)] = 146;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30424)] = 147;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30815)] = 148;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30206)] = 149;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30177)] = 150;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30536)] = 151;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30771)] = 152;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30672)] = 153;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30319)] = 154;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30891)] = 155;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30846)] = 156;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30968)] = 157;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30388)] = 158;
			// From here to the end, the arguments move between about 30600 and 32037 with no fixed
			// step, and line order alone sets each value. Inserting a line anywhere would shift
			// the value of every line below it.
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31175)] = 159;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31120)] = 160;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31133)] = 161;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31199)] = 162;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31156)] = 163;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31188)] = 164;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30613)] = 165;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31212)] = 166;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31284)] = 167;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31229)] = 168;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31242)] = 169;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31265)] = 170;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31352)] = 171;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31297)] = 172;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31310)] = 173;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31333)] = 174;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30839)] = 175;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31365)] = 176;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31433)] = 177;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31378)] = 178;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31391)] = 179;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31446)] = 180;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31414)] = 181;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31057)] = 182;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30654)] = 183;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31527)] = 184;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31472)] = 185;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31485)] = 186;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31508)] = 187;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31540)] = 188;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30880)] = 189;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30750)] = 190;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31640)] = 191;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31585)] = 192;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31598)] = 193;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31664)] = 194;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31621)] = 195;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31653)] = 196;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30697)] = 197;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31677)] = 198;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31749)] = 199;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31694)] = 200;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31707)] = 201;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31730)] = 202;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31817)] = 203;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31762)] = 204;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31775)] = 205;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31798)] = 206;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31050)] = 207;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31830)] = 208;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31898)] = 209;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31843)] = 210;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31856)] = 211;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31911)] = 212;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31879)] = 213;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30912)] = 214;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30732)] = 215;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31992)] = 216;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31937)] = 217;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31950)] = 218;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(31973)] = 219;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(32005)] = 220;
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(30957)] = 221;
			// This final write stores 222, the highest value in the map, and the method then
			// returns. Nothing here compares the 223 strings, so whether each value from 0 to 222
			// keeps its own key depends on what CloneDirectory returns.
			DialogCollection.syncObjectCollection[PaneStack.CloneDirectory(32018)] = 222;
		}
	}
}
