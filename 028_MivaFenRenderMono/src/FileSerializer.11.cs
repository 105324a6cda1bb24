/*
 * Fills a string-to-integer map, propStoreHandle, by pairing the string that
 * GroupDictionary.PrintGroup returns for a fixed numeric argument with a running index from 0 to
 * 222. Replace builds a fresh dictionary and then makes 223 indexer assignments in source order.
 * The map's contents therefore depend both on what PrintGroup returns and on that order: whenever
 * two assignments produce the same key, the later index survives. The method reads no other state
 * and returns nothing. Its only effect is the new dictionary stored in the static member.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal partial class FileSerializer : BitmapDictionary
    {
		/// <summary>
		/// Each call rebuilds the map from scratch. The new dictionary is stored in the field first
		/// and filled afterward, so the field holds an incomplete map until the final assignment
		/// runs. A second call gives the same contents as the first as long as PrintGroup returns
		/// the same strings.
		/// </summary>
		private static void Replace()
		{
			// Uses the default string comparer, which is ordinal and case-sensitive, so keys that
			// differ only in letter case stay separate entries. Entries from an earlier call are
			// dropped because the old dictionary is replaced, not cleared.
			propStoreHandle = new Dictionary<string, int>();
			// The indexer setter adds the key if it is absent and overwrites it if it is present;
			// unlike Add, it never throws on a duplicate key. It does throw ArgumentNullException
			// if PrintGroup returns null, which would end the method with the map only partly
			// filled.
			propStoreHandle[GroupDictionary.PrintGroup(29100)] = 0;
			propStoreHandle[GroupDictionary.PrintGroup(29111)] = 1;
			// Example of the index order: the argument 29124 is paired with 2 because this is the
			// third assignment. Each value is the zero-based position of its assignment in this
			// list and is not computed from the argument.
			propStoreHandle[GroupDictionary.PrintGroup(29124)] = 2;
			propStoreHandle[GroupDictionary.PrintGroup(29141)] = 3;
			propStoreHandle[GroupDictionary.PrintGroup(29162)] = 4;
			propStoreHandle[GroupDictionary.PrintGroup(29175)] = 5;
			propStoreHandle[GroupDictionary.PrintGroup(29190)] = 6;
			// The argument 29991 breaks the rising run of arguments around it. The index still
			// follows position, so this key maps to 7 whatever the size of its argument.
			propStoreHandle[GroupDictionary.PrintGroup(29991)] = 7;
			propStoreHandle[GroupDictionary.PrintGroup(29230)] = 8;
			propStoreHandle[GroupDictionary.PrintGroup(29249)] = 9;
			propStoreHandle[GroupDictionary.PrintGroup(29270)] = 10;
			propStoreHandle[GroupDictionary.PrintGroup(29287)] = 11;
			propStoreHandle[GroupDictionary.PrintGroup(29296)] = 12;
			// 29307 is passed again further down, for index 140. If both calls return equal
			// strings, this entry's 13 is overwritten and the key ends up mapped to 140.
			propStoreHandle[GroupDictionary.PrintGroup(29307)] = 13;
			propStoreHandle[GroupDictionary.PrintGroup(29320)] = 14;
			propStoreHandle[GroupDictionary.PrintGroup(29333)] = 15;
			propStoreHandle[GroupDictionary.PrintGroup(29344)] = 16;
			propStoreHandle[GroupDictionary.PrintGroup(29353)] = 17;
			propStoreHandle[GroupDictionary.PrintGroup(29360)] = 18;
			propStoreHandle[GroupDictionary.PrintGroup(29367)] = 19;
			propStoreHandle[GroupDictionary.PrintGroup(29378)] = 20;
			propStoreHandle[GroupDictionary.PrintGroup(29387)] = 21;
			propStoreHandle[GroupDictionary.PrintGroup(29396)] = 22;
			propStoreHandle[GroupDictionary.PrintGroup(29403)] = 23;
			propStoreHandle[GroupDictionary.PrintGroup(29414)] = 24;
			propStoreHandle[GroupDictionary.PrintGroup(29425)] = 25;
			propStoreHandle[GroupDictionary.PrintGroup(29434)] = 26;
			propStoreHandle[GroupDictionary.PrintGroup(29445)] = 27;
			propStoreHandle[GroupDictionary.PrintGroup(29464)] = 28;
			propStoreHandle[GroupDictionary.PrintGroup(29473)] = 29;
			propStoreHandle[GroupDictionary.PrintGroup(29484)] = 30;
			propStoreHandle[GroupDictionary.PrintGroup(29499)] = 31;
			// From here to index 59, the arguments climb in steps of three after a step of five
			// into 29521, while the indexes still climb by one.
			propStoreHandle[GroupDictionary.PrintGroup(29516)] = 32;
			propStoreHandle[GroupDictionary.PrintGroup(29521)] = 33;
			propStoreHandle[GroupDictionary.PrintGroup(29524)] = 34;
			propStoreHandle[GroupDictionary.PrintGroup(29527)] = 35;
			propStoreHandle[GroupDictionary.PrintGroup(29530)] = 36;
			propStoreHandle[GroupDictionary.PrintGroup(29533)] = 37;
			propStoreHandle[GroupDictionary.PrintGroup(29536)] = 38;
			propStoreHandle[GroupDictionary.PrintGroup(29539)] = 39;
			propStoreHandle[GroupDictionary.PrintGroup(29542)] = 40;
			propStoreHandle[GroupDictionary.PrintGroup(29545)] = 41;
			propStoreHandle[GroupDictionary.PrintGroup(29548)] = 42;
			propStoreHandle[GroupDictionary.PrintGroup(29551)] = 43;
			propStoreHandle[GroupDictionary.PrintGroup(29554)] = 44;
			propStoreHandle[GroupDictionary.PrintGroup(29557)] = 45;
			propStoreHandle[GroupDictionary.PrintGroup(29560)] = 46;
			propStoreHandle[GroupDictionary.PrintGroup(29563)] = 47;
			propStoreHandle[GroupDictionary.PrintGroup(29566)] = 48;
			propStoreHandle[GroupDictionary.PrintGroup(29569)] = 49;
			propStoreHandle[GroupDictionary.PrintGroup(29572)] = 50;
			propStoreHandle[GroupDictionary.PrintGroup(29575)] = 51;
			propStoreHandle[GroupDictionary.PrintGroup(29578)] = 52;
			propStoreHandle[GroupDictionary.PrintGroup(29581)] = 53;
			propStoreHandle[GroupDictionary.PrintGroup(29584)] = 54;
			propStoreHandle[GroupDictionary.PrintGroup(29587)] = 55;
			propStoreHandle[GroupDictionary.PrintGroup(29590)] = 56;
			propStoreHandle[GroupDictionary.PrintGroup(29593)] = 57;
			propStoreHandle[GroupDictionary.PrintGroup(29596)] = 58;
			propStoreHandle[GroupDictionary.PrintGroup(29599)] = 59;
			propStoreHandle[GroupDictionary.PrintGroup(29622)] = 60;
			propStoreHandle[GroupDictionary.PrintGroup(29641)] = 61;
			propStoreHandle[GroupDictionary.PrintGroup(29666)] = 62;
			propStoreHandle[GroupDictionary.PrintGroup(29689)] = 63;
			// 30413 is another argument outside the run, and it maps to 64 by position, just as
			// 29991 did above.
			propStoreHandle[GroupDictionary.PrintGroup(30413)] = 64;
			// A second run of arguments rising by three begins here, from 29729 at index 65 to
			// 29807 at index 91.
			propStoreHandle[GroupDictionary.PrintGroup(29729)] = 65;
			propStoreHandle[GroupDictionary.PrintGroup(29732)] = 66;
			propStoreHandle[GroupDictionary.PrintGroup(29735)] = 67;
			propStoreHandle[GroupDictionary.PrintGroup(29738)] = 68;
			propStoreHandle[GroupDictionary.PrintGroup(29741)] = 69;
			propStoreHandle[GroupDictionary.PrintGroup(29744)] = 70;
			propStoreHandle[GroupDictionary.PrintGroup(29747)] = 71;
			propStoreHandle[GroupDictionary.PrintGroup(29750)] = 72;
			propStoreHandle[GroupDictionary.PrintGroup(29753)] = 73;
			propStoreHandle[GroupDictionary.PrintGroup(29756)] = 74;
			propStoreHandle[GroupDictionary.PrintGroup(29759)] = 75;
			propStoreHandle[GroupDictionary.PrintGroup(29762)] = 76;
			propStoreHandle[GroupDictionary.PrintGroup(29765)] = 77;
			propStoreHandle[GroupDictionary.PrintGroup(29768)] = 78;
			propStoreHandle[GroupDictionary.PrintGroup(29771)] = 79;
			propStoreHandle[GroupDictionary.PrintGroup(29774)] = 80;
			propStoreHandle[GroupDictionary.PrintGroup(29777)] = 81;
			propStoreHandle[GroupDictionary.PrintGroup(29780)] = 82;
			propStoreHandle[GroupDictionary.PrintGroup(29783)] = 83;
			propStoreHandle[GroupDictionary.PrintGroup(29786)] = 84;
			propStoreHandle[GroupDictionary.PrintGroup(29789)] = 85;
			propStoreHandle[GroupDictionary.PrintGroup(29792)] = 86;
			propStoreHandle[GroupDictionary.PrintGroup(29795)] = 87;
			propStoreHandle[GroupDictionary.PrintGroup(29798)] = 88;
			propStoreHandle[GroupDictionary.PrintGroup(29801)] = 89;
			propStoreHandle[GroupDictionary.PrintGroup(29804)] = 90;
			propStoreHandle[GroupDictionary.PrintGroup(29807)] = 91;
			propStoreHandle[GroupDictionary.PrintGroup(29826)] = 92;
			propStoreHandle[GroupDictionary.PrintGroup(29833)] = 93;
			propStoreHandle[GroupDictionary.PrintGroup(29854)] = 94;
			// This is the first of seven calls with 30225, at indexes 95, 97, 109, 111, 112, 117
			// and 125. If those calls give equal strings, each later assignment overwrites the one
			// before. Only 125 then survives, and the values 95, 97, 109, 111, 112 and 117 do not
			// appear anywhere in the final map.
			propStoreHandle[GroupDictionary.PrintGroup(30225)] = 95;
			// 36199 lies far above the neighbouring arguments, but like every other entry it is
			// paired with its position, 96.
			propStoreHandle[GroupDictionary.PrintGroup(36199)] = 96;
			propStoreHandle[GroupDictionary.PrintGroup(30225)] = 97;
			propStoreHandle[GroupDictionary.PrintGroup(30238)] = 98;
			propStoreHandle[GroupDictionary.PrintGroup(29946)] = 99;
			propStoreHandle[GroupDictionary.PrintGroup(30267)] = 100;
			propStoreHandle[GroupDictionary.PrintGroup(30348)] = 101;
			propStoreHandle[GroupDictionary.PrintGroup(30145)] = 102;
			propStoreHandle[GroupDictionary.PrintGroup(30158)] = 103;
			propStoreHandle[GroupDictionary.PrintGroup(30435)] = 104;
			propStoreHandle[GroupDictionary.PrintGroup(30365)] = 105;
			propStoreHandle[GroupDictionary.PrintGroup(31459)] = 106;
			propStoreHandle[GroupDictionary.PrintGroup(30066)] = 107;
			propStoreHandle[GroupDictionary.PrintGroup(30667)] = 108;
			propStoreHandle[GroupDictionary.PrintGroup(30225)] = 109;
			propStoreHandle[GroupDictionary.PrintGroup(31572)] = 110;
			propStoreHandle[GroupDictionary.PrintGroup(30225)] = 111;
			propStoreHandle[GroupDictionary.PrintGroup(30225)] = 112;
			propStoreHandle[GroupDictionary.PrintGroup(29710)] = 113;
			propStoreHandle[GroupDictionary.PrintGroup(29209)] = 114;
			propStoreHandle[GroupDictionary.PrintGroup(30014)] = 115;
			propStoreHandle[GroupDictionary.PrintGroup(30292)] = 116;
			propStoreHandle[GroupDictionary.PrintGroup(30225)] = 117;
			propStoreHandle[GroupDictionary.PrintGroup(30132)] = 118;
			propStoreHandle[GroupDictionary.PrintGroup(30600)] = 119;
			propStoreHandle[GroupDictionary.PrintGroup(30456)] = 120;
			propStoreHandle[GroupDictionary.PrintGroup(30820)] = 121;
			propStoreHandle[GroupDictionary.PrintGroup(31924)] = 122;
			propStoreHandle[GroupDictionary.PrintGroup(30093)] = 123;
			propStoreHandle[GroupDictionary.PrintGroup(30745)] = 124;
			// This is the last assignment with 30225, because nothing after this line passes that
			// argument again. If the strings are equal, 125 is the value that key keeps.
			propStoreHandle[GroupDictionary.PrintGroup(30225)] = 125;
			propStoreHandle[GroupDictionary.PrintGroup(32037)] = 126;
			propStoreHandle[GroupDictionary.PrintGroup(31553)] = 127;
			// From index 128 onward the arguments no longer rise. Lookups are unaffected, since a
			// dictionary finds keys without regard to insertion order, and only the pairing of
			// each string with its index matters.
			propStoreHandle[GroupDictionary.PrintGroup(29875)] = 128;
			propStoreHandle[GroupDictionary.PrintGroup(29896)] = 129;
			propStoreHandle[GroupDictionary.PrintGroup(29905)] = 130;
			propStoreHandle[GroupDictionary.PrintGroup(29974)] = 131;
			propStoreHandle[GroupDictionary.PrintGroup(29939)] = 132;
			propStoreHandle[GroupDictionary.PrintGroup(30925)] = 133;
			propStoreHandle[GroupDictionary.PrintGroup(29959)] = 134;
			propStoreHandle[GroupDictionary.PrintGroup(30510)] = 135;
			propStoreHandle[GroupDictionary.PrintGroup(31101)] = 136;
			propStoreHandle[GroupDictionary.PrintGroup(30618)] = 137;
			propStoreHandle[GroupDictionary.PrintGroup(30039)] = 138;
			propStoreHandle[GroupDictionary.PrintGroup(30794)] = 139;
			// This is the second use of 29307. As the later of the two assignments, its 140
			// replaces the 13 set earlier whenever the two strings match.
			propStoreHandle[GroupDictionary.PrintGroup(29307)] = 140;
			propStoreHandle[GroupDictionary.PrintGroup(31018)] = 141;
			propStoreHandle[GroupDictionary.PrintGroup(30467)] = 142;
			propStoreHandle[GroupDictionary.PrintGroup(30944)] = 143;
			propStoreHandle[GroupDictionary.PrintGroup(30861)] = 144;
			propStoreHandle[GroupDictionary.PrintGroup(30995)] = 145;
			propStoreHandle[GroupDictionary.PrintGroup(31074)] = 146;
			propStoreHandle[GroupDictionary.PrintGroup(30424)] = 147;
			propStoreHandle[GroupDictionary.PrintGroup(30815)] = 148;
			propStoreHandle[GroupDictionary.PrintGroup(30206)] = 149;
			propStoreHandle[GroupDictionary.PrintGroup(30177)] = 150;
			propStoreHandle[GroupDictionary.PrintGroup(30536)] = 151;
			propStoreHandle[GroupDictionary.PrintGroup(30771)] = 152;
			propStoreHandle[GroupDictionary.PrintGroup(30672)] = 153;
			propStoreHandle[GroupDictionary.PrintGroup(30319)] = 154;
			propStoreHandle[GroupDictionary.PrintGroup(30891)] = 155;
			propStoreHandle[GroupDictionary.PrintGroup(30846)] = 156;
			propStoreHandle[GroupDictionary.PrintGroup(30968)] = 157;
			propStoreHandle[GroupDictionary.PrintGroup(30388)] = 158;
			propStoreHandle[GroupDictionary.PrintGroup(31175)] = 159;
			propStoreHandle[GroupDictionary.PrintGroup(31120)] = 160;
			propStoreHandle[GroupDictionary.PrintGroup(31133)] = 161;
			propStoreHandle[GroupDictionary.PrintGroup(31199)] = 162;
			propStoreHandle[GroupDictionary.PrintGroup(31156)] = 163;
			propStoreHandle[GroupDictionary.PrintGroup(31188)] = 164;
			propStoreHandle[GroupDictionary.PrintGroup(30613)] = 165;
			propStoreHandle[GroupDictionary.PrintGroup(31212)] = 166;
			propStoreHandle[GroupDictionary.PrintGroup(31284)] = 167;
			propStoreHandle[GroupDictionary.PrintGroup(31229)] = 168;
			propStoreHandle[GroupDictionary.PrintGroup(31242)] = 169;
			propStoreHandle[GroupDictionary.PrintGroup(31265)] = 170;
			propStoreHandle[GroupDictionary.PrintGroup(31352)] = 171;
			propStoreHandle[GroupDictionary.PrintGroup(31297)] = 172;
			propStoreHandle[GroupDictionary.PrintGroup(31310)] = 173;
			propStoreHandle[GroupDictionary.PrintGroup(31333)] = 174;
			propStoreHandle[GroupDictionary.PrintGroup(30839)] = 175;
			propStoreHandle[GroupDictionary.PrintGroup(31365)] = 176;
			propStoreHandle[GroupDictionary.PrintGroup(31433)] = 177;
			propStoreHandle[GroupDictionary.PrintGroup(31378)] = 178;
			propStoreHandle[GroupDictionary.PrintGroup(31391)] = 179;
			propStoreHandle[GroupDictionary.PrintGroup(31446)] = 180;
			propStoreHandle[GroupDictionary.PrintGroup(31414)] = 181;
			propStoreHandle[GroupDictionary.PrintGroup(31057)] = 182;
			propStoreHandle[GroupDictionary.PrintGroup(30654)] = 183;
			propStoreHandle[GroupDictionary.PrintGroup(31527)] = 184;
			propStoreHandle[GroupDictionary.PrintGroup(31472)] = 185;
			propStoreHandle[GroupDictionary.PrintGroup(31485)] = 186;
			propStoreHandle[GroupDictionary.PrintGroup(31508)] = 187;
			propStoreHandle[GroupDictionary.PrintGroup(31540)] = 188;
			propStoreHandle[GroupDictionary.PrintGroup(30880)] = 189;
			propStoreHandle[GroupDictionary.PrintGroup(30750)] = 190;
			propStoreHandle[GroupDictionary.PrintGroup(31640)] = 191;
			propStoreHandle[GroupDictionary.PrintGroup(31585)] = 192;
			propStoreHandle[GroupDictionary.PrintGroup(31598)] = 193;
			propStoreHandle[GroupDictionary.PrintGroup(31664)] = 194;
			propStoreHandle[GroupDictionary.PrintGroup(31621)] = 195;
			propStoreHandle[GroupDictionary.PrintGroup(31653)] = 196;
			propStoreHandle[GroupDictionary.PrintGroup(30697)] = 197;
			propStoreHandle[GroupDictionary.PrintGroup(31677)] = 198;
			propStoreHandle[GroupDictionary.PrintGroup(31749)] = 199;
			propStoreHandle[GroupDictionary.PrintGroup(31694)] = 200;
			propStoreHandle[GroupDictionary.PrintGroup(31707)] = 201;
			propStoreHandle[GroupDictionary.PrintGroup(31730)] = 202;
			propStoreHandle[GroupDictionary.PrintGroup(31817)] = 203;
			propStoreHandle[GroupDictionary.PrintGroup(31762)] = 204;
			propStoreHandle[GroupDictionary.PrintGroup(31775)] = 205;
			propStoreHandle[GroupDictionary.PrintGroup(31798)] = 206;
			propStoreHandle[GroupDictionary.PrintGroup(31050)] = 207;
			propStoreHandle[GroupDictionary.PrintGroup(31830)] = 208;
			propStoreHandle[GroupDictionary.PrintGroup(31898)] = 209;
			propStoreHandle[GroupDictionary.PrintGroup(31843)] = 210;
			propStoreHandle[GroupDictionary.PrintGroup(31856)] = 211;
			propStoreHandle[GroupDictionary.PrintGroup(31911)] = 212;
			propStoreHandle[GroupDictionary.PrintGroup(31879)] = 213;
			propStoreHandle[GroupDictionary.PrintGroup(30912)] = 214;
			propStoreHandle[GroupDictionary.PrintGroup(30732)] = 215;
			propStoreHandle[GroupDictionary.PrintGroup(31992)] = 216;
			propStoreHandle[GroupDictionary.PrintGroup(31937)] = 217;
			propStoreHandle[GroupDictionary.PrintGroup(31950)] = 218;
			propStoreHandle[GroupDictionary.PrintGroup(31973)] = 219;
			propStoreHandle[GroupDictionary.PrintGroup(32005)] = 220;
			propStoreHandle[GroupDictionary.PrintGroup(30957)] = 221;
			// The final assignment sets index 222, so the values run from 0 through 222 across 223
			// assignments. If the repeats of 30225 and 29307 collapse onto single keys, the map
			// holds at most 216 keys. It holds fewer if other distinct arguments also return equal
			// strings.
			propStoreHandle[GroupDictionary.PrintGroup(32018)] = 222;
		}
    }
}
