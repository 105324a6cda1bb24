using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
#pragma warning disable 618
	partial class BitmapSet : Selection
	{
		static void InsertQueue()
		{
			// Each call builds a new dictionary and swaps it into urlCollection, so any earlier
			// table is dropped rather than merged. Keys are compared with the default ordinal,
			// case-sensitive string comparer. A caller that reads urlCollection before this method
			// has run finds whatever the field held before, which may be null.
			urlCollection = new Dictionary<string, int>();
			// Keys come from BitmapSerializer.ProcessBookmark and values run from 0 up to 222 in
			// the order written. Every entry uses the indexer rather than Add. So a key that comes
			// up twice never throws: the later assignment silently replaces the earlier value. A
			// null key would still throw ArgumentNullException from the dictionary.
			urlCollection[BitmapSerializer.ProcessBookmark(29100)] = 0;
			urlCollection[BitmapSerializer.ProcessBookmark(29111)] = 1;
			urlCollection[BitmapSerializer.ProcessBookmark(29124)] = 2;
			urlCollection[BitmapSerializer.ProcessBookmark(29141)] = 3;
			urlCollection[BitmapSerializer.ProcessBookmark(29162)] = 4;
			urlCollection[BitmapSerializer.ProcessBookmark(29175)] = 5;
			urlCollection[BitmapSerializer.ProcessBookmark(29190)] = 6;
			urlCollection[BitmapSerializer.ProcessBookmark(29991)] = 7;
			urlCollection[BitmapSerializer.ProcessBookmark(29230)] = 8;
			urlCollection[BitmapSerializer.ProcessBookmark(29249)] = 9;
			urlCollection[BitmapSerializer.ProcessBookmark(29270)] = 10;
			urlCollection[BitmapSerializer.ProcessBookmark(29287)] = 11;
			// The argument 29307 is used again further down with code 140. If ProcessBookmark
			// gives the same string for the same argument, lookups for this name return 140, not
			// 13. Moving either line changes which code wins.
			urlCollection[BitmapSerializer.ProcessBookmark(29296)] = 12;
			urlCollection[BitmapSerializer.ProcessBookmark(29307)] = 13;
			urlCollection[BitmapSerializer.ProcessBookmark(29320)] = 14;
			urlCollection[BitmapSerializer.ProcessBookmark(29333)] = 15;
			urlCollection[BitmapSerializer.ProcessBookmark(29344)] = 16;
			urlCollection[BitmapSerializer.ProcessBookmark(29353)] = 17;
			urlCollection[BitmapSerializer.ProcessBookmark(29360)] = 18;
			urlCollection[BitmapSerializer.ProcessBookmark(29367)] = 19;
			urlCollection[BitmapSerializer.ProcessBookmark(29378)] = 20;
			urlCollection[BitmapSerializer.ProcessBookmark(29387)] = 21;
			urlCollection[BitmapSerializer.ProcessBookmark(29396)] = 22;
			urlCollection[BitmapSerializer.ProcessBookmark(29403)] = 23;
			urlCollection[BitmapSerializer.ProcessBookmark(29414)] = 24;
			urlCollection[BitmapSerializer.ProcessBookmark(29425)] = 25;
			urlCollection[BitmapSerializer.ProcessBookmark(29434)] = 26;
			urlCollection[BitmapSerializer.ProcessBookmark(29445)] = 27;
			urlCollection[BitmapSerializer.ProcessBookmark(29464)] = 28;
			urlCollection[BitmapSerializer.ProcessBookmark(29473)] = 29;
			urlCollection[BitmapSerializer.ProcessBookmark(29484)] = 30;
			urlCollection[BitmapSerializer.ProcessBookmark(29499)] = 31;
			urlCollection[BitmapSerializer.ProcessBookmark(29516)] = 32;
			// From code 33 through 59, and again from 65 through 91, the arguments step by exactly
			// 3 (29521, 29524, ... 29599). Inserting or removing a line inside these runs shifts
			// every later code by one. Anything that stores these codes elsewhere would then point
			// at the wrong name.
			urlCollection[BitmapSerializer.ProcessBookmark(29521)] = 33;
			urlCollection[BitmapSerializer.ProcessBookmark(29524)] = 34;
			urlCollection[BitmapSerializer.ProcessBookmark(29527)] = 35;
			urlCollection[BitmapSerializer.ProcessBookmark(29530)] = 36;
			urlCollection[BitmapSerializer.ProcessBookmark(29533)] = 37;
			urlCollection[BitmapSerializer.ProcessBookmark(29536)] = 38;
			urlCollection[BitmapSerializer.ProcessBookmark(29539)] = 39;
			urlCollection[BitmapSerializer.ProcessBookmark(29542)] = 40;
			urlCollection[BitmapSerializer.ProcessBookmark(29545)] = 41;
			urlCollection[BitmapSerializer.ProcessBookmark(29548)] = 42;
			urlCollection[BitmapSerializer.ProcessBookmark(29551)] = 43;
			urlCollection[BitmapSerializer.ProcessBookmark(29554)] = 44;
			urlCollection[BitmapSerializer.ProcessBookmark(29557)] = 45;
			urlCollection[BitmapSerializer.ProcessBookmark(29560)] = 46;
			urlCollection[BitmapSerializer.ProcessBookmark(29563)] = 47;
			urlCollection[BitmapSerializer.ProcessBookmark(29566)] = 48;
			urlCollection[BitmapSerializer.ProcessBookmark(29569)] = 49;
			urlCollection[BitmapSerializer.ProcessBookmark(29572)] = 50;
			urlCollection[BitmapSerializer.ProcessBookmark(29575)] = 51;
			urlCollection[BitmapSerializer.ProcessBookmark(29578)] = 52;
			urlCollection[BitmapSerializer.ProcessBookmark(29581)] = 53;
			urlCollection[BitmapSerializer.ProcessBookmark(29584)] = 54;
			urlCollection[BitmapSerializer.ProcessBookmark(29587)] = 55;
			urlCollection[BitmapSerializer.ProcessBookmark(29590)] = 56;
			urlCollection[BitmapSerializer.ProcessBookmark(29593)] = 57;
			urlCollection[BitmapSerializer.ProcessBookmark(29596)] = 58;
			urlCollection[BitmapSerializer.ProcessBookmark(29599)] = 59;
			urlCollection[BitmapSerializer.ProcessBookmark(29622)] = 60;
			urlCollection[BitmapSerializer.ProcessBookmark(29641)] = 61;
			urlCollection[BitmapSerializer.ProcessBookmark(29666)] = 62;
			urlCollection[BitmapSerializer.ProcessBookmark(29689)] = 63;
			// The arguments mostly rise with the codes, but not everywhere. Here 30413 sits among
			// values near 29700, and the same happens at codes 7, 96 and 106. Code order is set by
			// the value on the right, not by the argument, so sorting these lines by argument
			// would renumber nothing. It would still change the outcome for repeated keys.
			urlCollection[BitmapSerializer.ProcessBookmark(30413)] = 64;
			urlCollection[BitmapSerializer.ProcessBookmark(29729)] = 65;
			urlCollection[BitmapSerializer.ProcessBookmark(29732)] = 66;
			urlCollection[BitmapSerializer.ProcessBookmark(29735)] = 67;
			urlCollection[BitmapSerializer.ProcessBookmark(29738)] = 68;
			urlCollection[BitmapSerializer.ProcessBookmark(29741)] = 69;
			urlCollection[BitmapSerializer.ProcessBookmark(29744)] = 70;
			urlCollection[BitmapSerializer.ProcessBookmark(29747)] = 71;
			urlCollection[BitmapSerializer.ProcessBookmark(29750)] = 72;
			urlCollection[BitmapSerializer.ProcessBookmark(29753)] = 73;
			urlCollection[BitmapSerializer.ProcessBookmark(29756)] = 74;
			urlCollection[BitmapSerializer.ProcessBookmark(29759)] = 75;
			urlCollection[BitmapSerializer.ProcessBookmark(29762)] = 76;
			urlCollection[BitmapSerializer.ProcessBookmark(29765)] = 77;
			urlCollection[BitmapSerializer.ProcessBookmark(29768)] = 78;
			urlCollection[BitmapSerializer.ProcessBookmark(29771)] = 79;
			urlCollection[BitmapSerializer.ProcessBookmark(29774)] = 80;
			urlCollection[BitmapSerializer.ProcessBookmark(29777)] = 81;
			urlCollection[BitmapSerializer.ProcessBookmark(29780)] = 82;
			urlCollection[BitmapSerializer.ProcessBookmark(29783)] = 83;
			urlCollection[BitmapSerializer.ProcessBookmark(29786)] = 84;
			urlCollection[BitmapSerializer.ProcessBookmark(29789)] = 85;
			urlCollection[BitmapSerializer.ProcessBookmark(29792)] = 86;
			urlCollection[BitmapSerializer.ProcessBookmark(29795)] = 87;
			urlCollection[BitmapSerializer.ProcessBookmark(29798)] = 88;
			urlCollection[BitmapSerializer.ProcessBookmark(29801)] = 89;
			urlCollection[BitmapSerializer.ProcessBookmark(29804)] = 90;
			urlCollection[BitmapSerializer.ProcessBookmark(29807)] = 91;
			urlCollection[BitmapSerializer.ProcessBookmark(29826)] = 92;
			urlCollection[BitmapSerializer.ProcessBookmark(29833)] = 93;
			urlCollection[BitmapSerializer.ProcessBookmark(29854)] = 94;
			// The argument 30225 is passed for codes 95, 97, 109, 111, 112, 117 and 125. Under
			// last-write-wins, that one name ends up mapped to 125, and the earlier codes on that
			// argument cannot be reached by name. Reordering these lines, or turning them into Add
			// calls, changes the result or throws at startup.
			urlCollection[BitmapSerializer.ProcessBookmark(30225)] = 95;
			urlCollection[BitmapSerializer.ProcessBookmark(36199)] = 96;
			// This is the second use of 30225. It overwrites code 95 with 97, and later lines
			// overwrite it again.
			urlCollection[BitmapSerializer.ProcessBookmark(30225)] = 97;
			urlCollection[BitmapSerializer.ProcessBookmark(30238)] = 98;
			urlCollection[BitmapSerializer.ProcessBookmark(29946)] = 99;
			urlCollection[BitmapSerializer.ProcessBookmark(30267)] = 100;
			urlCollection[BitmapSerializer.ProcessBookmark(30348)] = 101;
			urlCollection[BitmapSerializer.ProcessBookmark(30145)] = 102;
			urlCollection[BitmapSerializer.ProcessBookmark(30158)] = 103;
			urlCollection[BitmapSerializer.ProcessBookmark(30435)] = 104;
			urlCollection[BitmapSerializer.ProcessBookmark(30365)] = 105;
			urlCollection[BitmapSerializer.ProcessBookmark(31459)] = 106;
			urlCollection[BitmapSerializer.ProcessBookmark(30066)] = 107;
			urlCollection[BitmapSerializer.ProcessBookmark(30667)] = 108;
			// Another use of 30225. The value 109 is replaced later, at 111, 112, 117 and finally
			// 125.
			urlCollection[BitmapSerializer.ProcessBookmark(30225)] = 109;
			urlCollection[BitmapSerializer.ProcessBookmark(31572)] = 110;
			// Codes 111 and 112 both sit on 30225 and are replaced before the method returns.
			urlCollection[BitmapSerializer.ProcessBookmark(30225)] = 111;
			urlCollection[BitmapSerializer.ProcessBookmark(30225)] = 112;
			urlCollection[BitmapSerializer.ProcessBookmark(29710)] = 113;
			urlCollection[BitmapSerializer.ProcessBookmark(29209)] = 114;
			urlCollection[BitmapSerializer.ProcessBookmark(30014)] = 115;
			urlCollection[BitmapSerializer.ProcessBookmark(30292)] = 116;
			// Another use of 30225. The value 117 is overwritten once more, at 125.
			urlCollection[BitmapSerializer.ProcessBookmark(30225)] = 117;
			urlCollection[BitmapSerializer.ProcessBookmark(30132)] = 118;
			urlCollection[BitmapSerializer.ProcessBookmark(30600)] = 119;
			urlCollection[BitmapSerializer.ProcessBookmark(30456)] = 120;
			urlCollection[BitmapSerializer.ProcessBookmark(30820)] = 121;
			urlCollection[BitmapSerializer.ProcessBookmark(31924)] = 122;
			urlCollection[BitmapSerializer.ProcessBookmark(30093)] = 123;
			urlCollection[BitmapSerializer.ProcessBookmark(30745)] = 124;
			// This is the last assignment for 30225, so code 125 is the value that key keeps.
			urlCollection[BitmapSerializer.ProcessBookmark(30225)] = 125;
			urlCollection[BitmapSerializer.ProcessBookmark(32037)] = 126;
			urlCollection[BitmapSerializer.ProcessBookmark(31553)] = 127;
			urlCollection[BitmapSerializer.ProcessBookmark(29875)] = 128;
			urlCollection[BitmapSerializer.ProcessBookmark(29896)] = 129;
			urlCollection[BitmapSerializer.ProcessBookmark(29905)] = 130;
			urlCollection[BitmapSerializer.ProcessBookmark(29974)] = 131;
			urlCollection[BitmapSerializer.ProcessBookmark(29939)] = 132;
			urlCollection[BitmapSerializer.ProcessBookmark(30925)] = 133;
			urlCollection[BitmapSerializer.ProcessBookmark(29959)] = 134;
			urlCollection[BitmapSerializer.ProcessBookmark(30510)] = 135;
			urlCollection[BitmapSerializer.ProcessBookmark(31101)] = 136;
			urlCollection[BitmapSerializer.ProcessBookmark(30618)] = 137;
			urlCollection[BitmapSerializer.ProcessBookmark(30039)] = 138;
			urlCollection[BitmapSerializer.ProcessBookmark(30794)] = 139;
			// This repeats the 29307 argument from code 13. Being later, 140 is the value the
			// table keeps for that name.
			urlCollection[BitmapSerializer.ProcessBookmark(29307)] = 140;
			urlCollection[BitmapSerializer.ProcessBookmark(31018)] = 141;
			urlCollection[BitmapSerializer.ProcessBookmark(30467)] = 142;
			urlCollection[BitmapSerializer.ProcessBookmark(30944)] = 143;
			urlCollection[BitmapSerializer.ProcessBookmark(30861)] = 144;
			urlCollection[BitmapSerializer.ProcessBookmark(30995)] = 145;
			urlCollection[BitmapSerializer.ProcessBookmark(31074)] = 146;
			urlCollection[BitmapSerializer.ProcessBookmark(30424)] = 147;
			urlCollection[BitmapSerializer.ProcessBookmark(30815)] = 148;
			urlCollection[BitmapSerializer.ProcessBookmark(30206)] = 149;
			urlCollection[BitmapSerializer.ProcessBookmark(30177)] = 150;
			urlCollection[BitmapSerializer.ProcessBookmark(30536)] = 151;
			urlCollection[BitmapSerializer.ProcessBookmark(30771)] = 152;
			urlCollection[BitmapSerializer.ProcessBookmark(30672)] = 153;
			urlCollection[BitmapSerializer.ProcessBookmark(30319)] = 154;
			urlCollection[BitmapSerializer.ProcessBookmark(30891)] = 155;
			urlCollection[BitmapSerializer.ProcessBookmark(30846)] = 156;
			urlCollection[BitmapSerializer.ProcessBookmark(30968)] = 157;
			urlCollection[BitmapSerializer.ProcessBookmark(30388)] = 158;
			urlCollection[BitmapSerializer.ProcessBookmark(31175)] = 159;
			urlCollection[BitmapSerializer.ProcessBookmark(31120)] = 160;
			urlCollection[BitmapSerializer.ProcessBookmark(31133)] = 161;
			urlCollection[BitmapSerializer.ProcessBookmark(31199)] = 162;
			urlCollection[BitmapSerializer.ProcessBookmark(31156)] = 163;
			urlCollection[BitmapSerializer.ProcessBookmark(31188)] = 164;
			urlCollection[BitmapSerializer.ProcessBookmark(30613)] = 165;
			urlCollection[BitmapSerializer.ProcessBookmark(31212)] = 166;
			urlCollection[BitmapSerializer.ProcessBookmark(31284)] = 167;
			urlCollection[BitmapSerializer.ProcessBookmark(31229)] = 168;
			urlCollection[BitmapSerializer.ProcessBookmark(31242)] = 169;
			urlCollection[BitmapSerializer.ProcessBookmark(31265)] = 170;
			urlCollection[BitmapSerializer.ProcessBookmark(31352)] = 171;
			urlCollection[BitmapSerializer.ProcessBookmark(31297)] = 172;
			urlCollection[BitmapSerializer.ProcessBookmark(31310)] = 173;
			urlCollection[BitmapSerializer.ProcessBookmark(31333)] = 174;
			urlCollection[BitmapSerializer.ProcessBookmark(30839)] = 175;
			urlCollection[BitmapSerializer.ProcessBookmark(31365)] = 176;
			urlCollection[BitmapSerializer.ProcessBookmark(31433)] = 177;
			urlCollection[BitmapSerializer.ProcessBookmark(31378)] = 178;
			urlCollection[BitmapSerializer.ProcessBookmark(31391)] = 179;
			urlCollection[BitmapSerializer.ProcessBookmark(31446)] = 180;
			urlCollection[BitmapSerializer.ProcessBookmark(31414)] = 181;
			urlCollection[BitmapSerializer.ProcessBookmark(31057)] = 182;
			urlCollection[BitmapSerializer.ProcessBookmark(30654)] = 183;
			urlCollection[BitmapSerializer.ProcessBookmark(31527)] = 184;
			urlCollection[BitmapSerializer.ProcessBookmark(31472)] = 185;
			urlCollection[BitmapSerializer.ProcessBookmark(31485)] = 186;
			urlCollection[BitmapSerializer.ProcessBookmark(31508)] = 187;
			urlCollection[BitmapSerializer.ProcessBookmark(31540)] = 188;
			urlCollection[BitmapSerializer.ProcessBookmark(30880)] = 189;
			urlCollection[BitmapSerializer.ProcessBookmark(30750)] = 190;
			urlCollection[BitmapSerializer.ProcessBookmark(31640)] = 191;
			urlCollection[BitmapSerializer.ProcessBookmark(31585)] = 192;
			urlCollection[BitmapSerializer.ProcessBookmark(31598)] = 193;
			urlCollection[BitmapSerializer.ProcessBookmark(31664)] = 194;
			urlCollection[BitmapSerializer.ProcessBookmark(31621)] = 195;
			urlCollection[BitmapSerializer.ProcessBookmark(31653)] = 196;
			urlCollection[BitmapSerializer.ProcessBookmark(30697)] = 197;
			urlCollection[BitmapSerializer.ProcessBookmark(31677)] = 198;
			urlCollection[BitmapSerializer.ProcessBookmark(31749)] = 199;
			urlCollection[BitmapSerializer.ProcessBookmark(31694)] = 200;
			urlCollection[BitmapSerializer.ProcessBookmark(31707)] = 201;
			urlCollection[BitmapSerializer.ProcessBookmark(31730)] = 202;
			urlCollection[BitmapSerializer.ProcessBookmark(31817)] = 203;
			urlCollection[BitmapSerializer.ProcessBookmark(31762)] = 204;
			urlCollection[BitmapSerializer.ProcessBookmark(31775)] = 205;
			urlCollection[BitmapSerializer.ProcessBookmark(31798)] = 206;
			urlCollection[BitmapSerializer.ProcessBookmark(31050)] = 207;
			urlCollection[BitmapSerializer.ProcessBookmark(31830)] = 208;
			urlCollection[BitmapSerializer.ProcessBookmark(31898)] = 209;
			urlCollection[BitmapSerializer.ProcessBookmark(31843)] = 210;
			urlCollection[BitmapSerializer.ProcessBookmark(31856)] = 211;
			urlCollection[BitmapSerializer.ProcessBookmark(31911)] = 212;
			urlCollection[BitmapSerializer.ProcessBookmark(31879)] = 213;
			urlCollection[BitmapSerializer.ProcessBookmark(30912)] = 214;
			urlCollection[BitmapSerializer.ProcessBookmark(30732)] = 215;
			urlCollection[BitmapSerializer.ProcessBookmark(31992)] = 216;
			urlCollection[BitmapSerializer.ProcessBookmark(31937)] = 217;
			urlCollection[BitmapSerializer.ProcessBookmark(31950)] = 218;
			urlCollection[BitmapSerializer.ProcessBookmark(31973)] = 219;
			urlCollection[BitmapSerializer.ProcessBookmark(32005)] = 220;
			urlCollection[BitmapSerializer.ProcessBookmark(30957)] = 221;
			// Code 222 is the highest value written. There are 223 assignments in all. Because of
			// the repeated keys above (six extra uses of 30225 and one extra use of 29307), the
			// dictionary can hold at most 216 entries. Callers that expect one key per code from 0
			// to 222 will not find every code by name.
			urlCollection[BitmapSerializer.ProcessBookmark(32018)] = 222;

		}
	}
#pragma warning restore 618
}
