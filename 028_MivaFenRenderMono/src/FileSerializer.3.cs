/*
 * Builds a static lookup table that maps strings returned by GroupDictionary.PrintGroup to the
 * integers 0 through 222, assigning the numbers in the order the lines run. NavigateStub puts a
 * new Dictionary into the generatorInitialized field and then fills it with one indexer assignment
 * per entry. Because the indexer overwrites instead of throwing, a key that comes back more than
 * once keeps only the number from its last assignment, so the finished map can hold fewer than 223
 * entries. Lookups give complete results only after the method has returned.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
	internal partial class FileSerializer : BitmapDictionary
	{
		/// <summary>
		/// Takes no input and returns nothing; its only effect is to replace generatorInitialized.
		/// Calling it again swaps in a new dictionary and drops every entry of the previous one,
		/// including any that were added elsewhere after an earlier call.
		/// </summary>
		static void NavigateStub()
		{
			// The field gets the new, empty dictionary before any entry is added, so code that
			// reads the field while this method is still running sees only the entries added so
			// far. The default comparer is used, which means keys match by ordinal, case-sensitive
			// string equality.
			generatorInitialized = new Dictionary<string, int>();
			// Each line calls GroupDictionary.PrintGroup with a fixed integer and uses the
			// returned string as the key. The integer on the right is the value that a lookup of
			// that string returns. Assigning a null key through the Dictionary indexer throws
			// ArgumentNullException, and that would end the fill partway through.
			generatorInitialized[GroupDictionary.PrintGroup(29100)] = 0;
			generatorInitialized[GroupDictionary.PrintGroup(29111)] = 1;
			generatorInitialized[GroupDictionary.PrintGroup(29124)] = 2;
			generatorInitialized[GroupDictionary.PrintGroup(29141)] = 3;
			generatorInitialized[GroupDictionary.PrintGroup(29162)] = 4;
			generatorInitialized[GroupDictionary.PrintGroup(29175)] = 5;
			generatorInitialized[GroupDictionary.PrintGroup(29190)] = 6;
			generatorInitialized[GroupDictionary.PrintGroup(29991)] = 7;
			generatorInitialized[GroupDictionary.PrintGroup(29230)] = 8;
			generatorInitialized[GroupDictionary.PrintGroup(29249)] = 9;
			// Values go up by exactly one on each line, from 0 here up to 222 on the last line, so
			// every number in that range is assigned once. A number survives in the finished map
			// only if no later line sets the same key again.
			generatorInitialized[GroupDictionary.PrintGroup(29270)] = 10;
			generatorInitialized[GroupDictionary.PrintGroup(29287)] = 11;
			generatorInitialized[GroupDictionary.PrintGroup(29296)] = 12;
			// PrintGroup(29307) is first given 13 here and is given 140 again further down. If
			// PrintGroup returns equal strings for equal arguments, the later line replaces this
			// entry, and a lookup of that string yields 140, not 13.
			generatorInitialized[GroupDictionary.PrintGroup(29307)] = 13;
			generatorInitialized[GroupDictionary.PrintGroup(29320)] = 14;
			generatorInitialized[GroupDictionary.PrintGroup(29333)] = 15;
			generatorInitialized[GroupDictionary.PrintGroup(29344)] = 16;
			generatorInitialized[GroupDictionary.PrintGroup(29353)] = 17;
			generatorInitialized[GroupDictionary.PrintGroup(29360)] = 18;
			generatorInitialized[GroupDictionary.PrintGroup(29367)] = 19;
			generatorInitialized[GroupDictionary.PrintGroup(29378)] = 20;
			generatorInitialized[GroupDictionary.PrintGroup(29387)] = 21;
			generatorInitialized[GroupDictionary.PrintGroup(29396)] = 22;
			generatorInitialized[GroupDictionary.PrintGroup(29403)] = 23;
			generatorInitialized[GroupDictionary.PrintGroup(29414)] = 24;
			generatorInitialized[GroupDictionary.PrintGroup(29425)] = 25;
			generatorInitialized[GroupDictionary.PrintGroup(29434)] = 26;
			generatorInitialized[GroupDictionary.PrintGroup(29445)] = 27;
			generatorInitialized[GroupDictionary.PrintGroup(29464)] = 28;
			generatorInitialized[GroupDictionary.PrintGroup(29473)] = 29;
			generatorInitialized[GroupDictionary.PrintGroup(29484)] = 30;
			generatorInitialized[GroupDictionary.PrintGroup(29499)] = 31;
			// The PrintGroup arguments do not increase steadily, and some of them repeat. Only the
			// string each call returns matters as a key, and the value depends only on where the
			// line stands in the sequence.
			generatorInitialized[GroupDictionary.PrintGroup(29516)] = 32;
			generatorInitialized[GroupDictionary.PrintGroup(29521)] = 33;
			generatorInitialized[GroupDictionary.PrintGroup(29524)] = 34;
			generatorInitialized[GroupDictionary.PrintGroup(29527)] = 35;
			generatorInitialized[GroupDictionary.PrintGroup(29530)] = 36;
			generatorInitialized[GroupDictionary.PrintGroup(29533)] = 37;
			generatorInitialized[GroupDictionary.PrintGroup(29536)] = 38;
			generatorInitialized[GroupDictionary.PrintGroup(29539)] = 39;
			generatorInitialized[GroupDictionary.PrintGroup(29542)] = 40;
			generatorInitialized[GroupDictionary.PrintGroup(29545)] = 41;
			generatorInitialized[GroupDictionary.PrintGroup(29548)] = 42;
			generatorInitialized[GroupDictionary.PrintGroup(29551)] = 43;
			generatorInitialized[GroupDictionary.PrintGroup(29554)] = 44;
			generatorInitialized[GroupDictionary.PrintGroup(29557)] = 45;
			generatorInitialized[GroupDictionary.PrintGroup(29560)] = 46;
			generatorInitialized[GroupDictionary.PrintGroup(29563)] = 47;
			generatorInitialized[GroupDictionary.PrintGroup(29566)] = 48;
			generatorInitialized[GroupDictionary.PrintGroup(29569)] = 49;
			generatorInitialized[GroupDictionary.PrintGroup(29572)] = 50;
			generatorInitialized[GroupDictionary.PrintGroup(29575)] = 51;
			generatorInitialized[GroupDictionary.PrintGroup(29578)] = 52;
			generatorInitialized[GroupDictionary.PrintGroup(29581)] = 53;
			generatorInitialized[GroupDictionary.PrintGroup(29584)] = 54;
			generatorInitialized[GroupDictionary.PrintGroup(29587)] = 55;
			generatorInitialized[GroupDictionary.PrintGroup(29590)] = 56;
			generatorInitialized[GroupDictionary.PrintGroup(29593)] = 57;
			generatorInitialized[GroupDictionary.PrintGroup(29596)] = 58;
			generatorInitialized[GroupDictionary.PrintGroup(29599)] = 59;
			generatorInitialized[GroupDictionary.PrintGroup(29622)] = 60;
			generatorInitialized[GroupDictionary.PrintGroup(29641)] = 61;
			generatorInitialized[GroupDictionary.PrintGroup(29666)] = 62;
			generatorInitialized[GroupDictionary.PrintGroup(29689)] = 63;
			generatorInitialized[GroupDictionary.PrintGroup(30413)] = 64;
			generatorInitialized[GroupDictionary.PrintGroup(29729)] = 65;
			generatorInitialized[GroupDictionary.PrintGroup(29732)] = 66;
			generatorInitialized[GroupDictionary.PrintGroup(29735)] = 67;
			generatorInitialized[GroupDictionary.PrintGroup(29738)] = 68;
			generatorInitialized[GroupDictionary.PrintGroup(29741)] = 69;
			generatorInitialized[GroupDictionary.PrintGroup(29744)] = 70;
			generatorInitialized[GroupDictionary.PrintGroup(29747)] = 71;
			generatorInitialized[GroupDictionary.PrintGroup(29750)] = 72;
			generatorInitialized[GroupDictionary.PrintGroup(29753)] = 73;
			generatorInitialized[GroupDictionary.PrintGroup(29756)] = 74;
			generatorInitialized[GroupDictionary.PrintGroup(29759)] = 75;
			generatorInitialized[GroupDictionary.PrintGroup(29762)] = 76;
			generatorInitialized[GroupDictionary.PrintGroup(29765)] = 77;
			generatorInitialized[GroupDictionary.PrintGroup(29768)] = 78;
			generatorInitialized[GroupDictionary.PrintGroup(29771)] = 79;
			generatorInitialized[GroupDictionary.PrintGroup(29774)] = 80;
			generatorInitialized[GroupDictionary.PrintGroup(29777)] = 81;
			generatorInitialized[GroupDictionary.PrintGroup(29780)] = 82;
			generatorInitialized[GroupDictionary.PrintGroup(29783)] = 83;
			generatorInitialized[GroupDictionary.PrintGroup(29786)] = 84;
			generatorInitialized[GroupDictionary.PrintGroup(29789)] = 85;
			generatorInitialized[GroupDictionary.PrintGroup(29792)] = 86;
			generatorInitialized[GroupDictionary.PrintGroup(29795)] = 87;
			generatorInitialized[GroupDictionary.PrintGroup(29798)] = 88;
			generatorInitialized[GroupDictionary.PrintGroup(29801)] = 89;
			generatorInitialized[GroupDictionary.PrintGroup(29804)] = 90;
			generatorInitialized[GroupDictionary.PrintGroup(29807)] = 91;
			generatorInitialized[GroupDictionary.PrintGroup(29826)] = 92;
			generatorInitialized[GroupDictionary.PrintGroup(29833)] = 93;
			generatorInitialized[GroupDictionary.PrintGroup(29854)] = 94;
			// PrintGroup(30225) is given 95 here and is assigned again with 97, 109, 111, 112, 117
			// and 125. With equal strings coming back for equal arguments, the indexer keeps only
			// the last assignment, so that key ends up mapped to 125 and the numbers 95, 97, 109,
			// 111, 112 and 117 stay in the map for no key.
			generatorInitialized[GroupDictionary.PrintGroup(30225)] = 95;
			generatorInitialized[GroupDictionary.PrintGroup(36199)] = 96;
			// This assigns the same argument as two lines above, so the 95 set there is replaced
			// by 97. Because the indexer replaces the value instead of throwing as Add would, the
			// method runs to the end even with these repeats.
			generatorInitialized[GroupDictionary.PrintGroup(30225)] = 97;
			generatorInitialized[GroupDictionary.PrintGroup(30238)] = 98;
			generatorInitialized[GroupDictionary.PrintGroup(29946)] = 99;
			generatorInitialized[GroupDictionary.PrintGroup(30267)] = 100;
			generatorInitialized[GroupDictionary.PrintGroup(30348)] = 101;
			generatorInitialized[GroupDictionary.PrintGroup(30145)] = 102;
			generatorInitialized[GroupDictionary.PrintGroup(30158)] = 103;
			generatorInitialized[GroupDictionary.PrintGroup(30435)] = 104;
			generatorInitialized[GroupDictionary.PrintGroup(30365)] = 105;
			generatorInitialized[GroupDictionary.PrintGroup(31459)] = 106;
			generatorInitialized[GroupDictionary.PrintGroup(30066)] = 107;
			generatorInitialized[GroupDictionary.PrintGroup(30667)] = 108;
			// This is another assignment for PrintGroup(30225). It replaces the 97 set earlier
			// with 109, and that value is itself replaced by the lines that follow.
			generatorInitialized[GroupDictionary.PrintGroup(30225)] = 109;
			generatorInitialized[GroupDictionary.PrintGroup(31572)] = 110;
			// This line and the next one set the same key twice in a row, first to 111 and then to
			// 112. Only the second assignment has any effect on the finished map.
			generatorInitialized[GroupDictionary.PrintGroup(30225)] = 111;
			generatorInitialized[GroupDictionary.PrintGroup(30225)] = 112;
			generatorInitialized[GroupDictionary.PrintGroup(29710)] = 113;
			generatorInitialized[GroupDictionary.PrintGroup(29209)] = 114;
			generatorInitialized[GroupDictionary.PrintGroup(30014)] = 115;
			generatorInitialized[GroupDictionary.PrintGroup(30292)] = 116;
			// This sets the same key to 117. It is still not the last assignment for that key,
			// since 125 is assigned further down.
			generatorInitialized[GroupDictionary.PrintGroup(30225)] = 117;
			generatorInitialized[GroupDictionary.PrintGroup(30132)] = 118;
			generatorInitialized[GroupDictionary.PrintGroup(30600)] = 119;
			generatorInitialized[GroupDictionary.PrintGroup(30456)] = 120;
			generatorInitialized[GroupDictionary.PrintGroup(30820)] = 121;
			generatorInitialized[GroupDictionary.PrintGroup(31924)] = 122;
			generatorInitialized[GroupDictionary.PrintGroup(30093)] = 123;
			generatorInitialized[GroupDictionary.PrintGroup(30745)] = 124;
			// This is the final assignment for PrintGroup(30225). Its value of 125 is the one that
			// code reading the dictionary after this method finds for that string.
			generatorInitialized[GroupDictionary.PrintGroup(30225)] = 125;
			generatorInitialized[GroupDictionary.PrintGroup(32037)] = 126;
			generatorInitialized[GroupDictionary.PrintGroup(31553)] = 127;
			generatorInitialized[GroupDictionary.PrintGroup(29875)] = 128;
			generatorInitialized[GroupDictionary.PrintGroup(29896)] = 129;
			generatorInitialized[GroupDictionary.PrintGroup(29905)] = 130;
			generatorInitialized[GroupDictionary.PrintGroup(29974)] = 131;
			generatorInitialized[GroupDictionary.PrintGroup(29939)] = 132;
			generatorInitialized[GroupDictionary.PrintGroup(30925)] = 133;
			generatorInitialized[GroupDictionary.PrintGroup(29959)] = 134;
			generatorInitialized[GroupDictionary.PrintGroup(30510)] = 135;
			generatorInitialized[GroupDictionary.PrintGroup(31101)] = 136;
			generatorInitialized[GroupDictionary.PrintGroup(30618)] = 137;
			generatorInitialized[GroupDictionary.PrintGroup(30039)] = 138;
			generatorInitialized[GroupDictionary.PrintGroup(30794)] = 139;
			// This assigns PrintGroup(29307) a second time and replaces the 13 set near the top.
			// After this line, 13 is no longer the value of any key, assuming the two calls return
			// the same string.
			generatorInitialized[GroupDictionary.PrintGroup(29307)] = 140;
			generatorInitialized[GroupDictionary.PrintGroup(31018)] = 141;
			generatorInitialized[GroupDictionary.PrintGroup(30467)] = 142;
			generatorInitialized[GroupDictionary.PrintGroup(30944)] = 143;
			generatorInitialized[GroupDictionary.PrintGroup(30861)] = 144;
			generatorInitialized[GroupDictionary.PrintGroup(30995)] = 145;
			generatorInitialized[GroupDictionary.PrintGroup(31074)] = 146;
			generatorInitialized[GroupDictionary.PrintGroup(30424)] = 147;
			generatorInitialized[GroupDictionary.PrintGroup(30815)] = 148;
			generatorInitialized[GroupDictionary.PrintGroup(30206)] = 149;
			generatorInitialized[GroupDictionary.PrintGroup(30177)] = 150;
			generatorInitialized[GroupDictionary.PrintGroup(30536)] = 151;
			generatorInitialized[GroupDictionary.PrintGroup(30771)] = 152;
			generatorInitialized[GroupDictionary.PrintGroup(30672)] = 153;
			generatorInitialized[GroupDictionary.PrintGroup(30319)] = 154;
			generatorInitialized[GroupDictionary.PrintGroup(30891)] = 155;
			generatorInitialized[GroupDictionary.PrintGroup(30846)] = 156;
			generatorInitialized[GroupDictionary.PrintGroup(30968)] = 157;
			generatorInitialized[GroupDictionary.PrintGroup(30388)] = 158;
			generatorInitialized[GroupDictionary.PrintGroup(31175)] = 159;
			generatorInitialized[GroupDictionary.PrintGroup(31120)] = 160;
			generatorInitialized[GroupDictionary.PrintGroup(31133)] = 161;
			generatorInitialized[GroupDictionary.PrintGroup(31199)] = 162;
			generatorInitialized[GroupDictionary.PrintGroup(31156)] = 163;
			// From here on the arguments jump around more widely, but each line still gives the
			// next number in the sequence. Reordering lines changes which number each string maps
			// to, and it also changes which assignment wins wherever a key repeats.
			generatorInitialized[GroupDictionary.PrintGroup(31188)] = 164;
			generatorInitialized[GroupDictionary.PrintGroup(30613)] = 165;
			generatorInitialized[GroupDictionary.PrintGroup(31212)] = 166;
			generatorInitialized[GroupDictionary.PrintGroup(31284)] = 167;
			generatorInitialized[GroupDictionary.PrintGroup(31229)] = 168;
			generatorInitialized[GroupDictionary.PrintGroup(31242)] = 169;
			generatorInitialized[GroupDictionary.PrintGroup(31265)] = 170;
			generatorInitialized[GroupDictionary.PrintGroup(31352)] = 171;
			generatorInitialized[GroupDictionary.PrintGroup(31297)] = 172;
			generatorInitialized[GroupDictionary.PrintGroup(31310)] = 173;
			generatorInitialized[GroupDictionary.PrintGroup(31333)] = 174;
			generatorInitialized[GroupDictionary.PrintGroup(30839)] = 175;
			generatorInitialized[GroupDictionary.PrintGroup(31365)] = 176;
			generatorInitialized[GroupDictionary.PrintGroup(31433)] = 177;
			generatorInitialized[GroupDictionary.PrintGroup(31378)] = 178;
			generatorInitialized[GroupDictionary.PrintGroup(31391)] = 179;
			generatorInitialized[GroupDictionary.PrintGroup(31446)] = 180;
			generatorInitialized[GroupDictionary.PrintGroup(31414)] = 181;
			generatorInitialized[GroupDictionary.PrintGroup(31057)] = 182;
			generatorInitialized[GroupDictionary.PrintGroup(30654)] = 183;
			generatorInitialized[GroupDictionary.PrintGroup(31527)] = 184;
			generatorInitialized[GroupDictionary.PrintGroup(31472)] = 185;
			generatorInitialized[GroupDictionary.PrintGroup(31485)] = 186;
			generatorInitialized[GroupDictionary.PrintGroup(31508)] = 187;
			generatorInitialized[GroupDictionary.PrintGroup(31540)] = 188;
			// Moving a line from before to after a repeated key, or the other way round, changes
			// which value wins. So edits anywhere in the list need a check against every other
			// line that passes the same argument.
			generatorInitialized[GroupDictionary.PrintGroup(30880)] = 189;
			generatorInitialized[GroupDictionary.PrintGroup(30750)] = 190;
			generatorInitialized[GroupDictionary.PrintGroup(31640)] = 191;
			generatorInitialized[GroupDictionary.PrintGroup(31585)] = 192;
			generatorInitialized[GroupDictionary.PrintGroup(31598)] = 193;
			generatorInitialized[GroupDictionary.PrintGroup(31664)] = 194;
			generatorInitialized[GroupDictionary.PrintGroup(31621)] = 195;
			generatorInitialized[GroupDictionary.PrintGroup(31653)] = 196;
			generatorInitialized[GroupDictionary.PrintGroup(30697)] = 197;
			generatorInitialized[GroupDictionary.PrintGroup(31677)] = 198;
			generatorInitialized[GroupDictionary.PrintGroup(31749)] = 199;
			generatorInitialized[GroupDictionary.PrintGroup(31694)] = 200;
			generatorInitialized[GroupDictionary.PrintGroup(31707)] = 201;
			generatorInitialized[GroupDictionary.PrintGroup(31730)] = 202;
			generatorInitialized[GroupDictionary.PrintGroup(31817)] = 203;
			generatorInitialized[GroupDictionary.PrintGroup(31762)] = 204;
			generatorInitialized[GroupDictionary.PrintGroup(31775)] = 205;
			generatorInitialized[GroupDictionary.PrintGroup(31798)] = 206;
			generatorInitialized[GroupDictionary.PrintGroup(31050)] = 207;
			generatorInitialized[GroupDictionary.PrintGroup(31830)] = 208;
			generatorInitialized[GroupDictionary.PrintGroup(31898)] = 209;
			generatorInitialized[GroupDictionary.PrintGroup(31843)] = 210;
			generatorInitialized[GroupDictionary.PrintGroup(31856)] = 211;
			generatorInitialized[GroupDictionary.PrintGroup(31911)] = 212;
			generatorInitialized[GroupDictionary.PrintGroup(31879)] = 213;
			generatorInitialized[GroupDictionary.PrintGroup(30912)] = 214;
			generatorInitialized[GroupDictionary.PrintGroup(30732)] = 215;
			generatorInitialized[GroupDictionary.PrintGroup(31992)] = 216;
			generatorInitialized[GroupDictionary.PrintGroup(31937)] = 217;
			generatorInitialized[GroupDictionary.PrintGroup(31950)] = 218;
			generatorInitialized[GroupDictionary.PrintGroup(31973)] = 219;
			generatorInitialized[GroupDictionary.PrintGroup(32005)] = 220;
			generatorInitialized[GroupDictionary.PrintGroup(30957)] = 221;
			// The last entry gives 222, the highest value in the table. The count of distinct keys
			// is 223 minus the number of repeat assignments, and with equal strings for equal
			// arguments that is 215: six repeats of 30225 and one of 29307. This also assumes that
			// no two different arguments produce the same string.
			generatorInitialized[GroupDictionary.PrintGroup(32018)] = 222;
		}
	}
}
