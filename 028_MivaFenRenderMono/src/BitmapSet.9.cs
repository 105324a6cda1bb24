/*
 * Fills a static string-to-integer lookup by storing a fresh Dictionary in namesInitialized. Its
 * keys are the strings BitmapSerializer.ProcessBookmark returns for fixed integer arguments. Its
 * values are the positions 0 through 222, in the order the assignments appear. Entries are written
 * with the indexer, so a key produced twice does not throw but keeps the value of its last
 * assignment, which makes the order of the lines part of the result. Until this method runs the
 * field keeps whatever it held before, so any code that needs these entries has to run after it.
 */
using System;
using System.Collections.Generic;
using System.Resources;

namespace MivaFen.Render.Mono
{
	internal partial class BitmapSet : Selection
	{
		/// <summary>
		/// Takes no input and returns nothing; its whole result is the state left in
		/// namesInitialized. Each call builds the table again from scratch and repeats every
		/// ProcessBookmark call. Calling it twice therefore leaves a new dictionary object in the
		/// field, while references taken to the earlier one keep seeing the earlier entries.
		/// </summary>
		private static void CloneStub ()
		{
			// The new, empty dictionary is stored in the field before any entry is added, so
			// anything that reads namesInitialized while this method runs sees only the entries
			// written so far. No comparer is passed, so keys match by the default string equality,
			// which is ordinal and case-sensitive: two strings that differ only in letter case
			// become separate entries.
			namesInitialized = new Dictionary<String, Int32>();
			// Each line sets one key to one value; here the string ProcessBookmark gives for 29100
			// is mapped to 0. The indexer replaces an existing value instead of throwing as Add
			// would. A null key from ProcessBookmark would make the indexer throw
			// ArgumentNullException, leaving the table filled only up to that line.
			namesInitialized[BitmapSerializer.ProcessBookmark(29100)] = 0;
			namesInitialized[BitmapSerializer.ProcessBookmark(29111)] = 1;
			namesInitialized[BitmapSerializer.ProcessBookmark(29124)] = 2;
			namesInitialized[BitmapSerializer.ProcessBookmark(29141)] = 3;
			namesInitialized[BitmapSerializer.ProcessBookmark(29162)] = 4;
			namesInitialized[BitmapSerializer.ProcessBookmark(29175)] = 5;
			namesInitialized[BitmapSerializer.ProcessBookmark(29190)] = 6;
			// The values follow the order of the lines, not the size of the arguments. Here 29991
			// gets 7, although 29190 just above got 6 and 29230 just below gets 8. Because every
			// value is a literal, inserting a line shifts no other value, but reordering lines
			// changes which value a repeated key ends with.
			namesInitialized[BitmapSerializer.ProcessBookmark(29991)] = 7;
			namesInitialized[BitmapSerializer.ProcessBookmark(29230)] = 8;
			namesInitialized[BitmapSerializer.ProcessBookmark(29249)] = 9;
			namesInitialized[BitmapSerializer.ProcessBookmark(29270)] = 10;
			namesInitialized[BitmapSerializer.ProcessBookmark(29287)] = 11;
			namesInitialized[BitmapSerializer.ProcessBookmark(29296)] = 12;
			// 29307 is passed again further down with value 140. If both calls return the same
			// string, that later line overwrites this 13, and no key is left with the value 13.
			namesInitialized[BitmapSerializer.ProcessBookmark(29307)] = 13;
			namesInitialized[BitmapSerializer.ProcessBookmark(29320)] = 14;
			namesInitialized[BitmapSerializer.ProcessBookmark(29333)] = 15;
			namesInitialized[BitmapSerializer.ProcessBookmark(29344)] = 16;
			namesInitialized[BitmapSerializer.ProcessBookmark(29353)] = 17;
			namesInitialized[BitmapSerializer.ProcessBookmark(29360)] = 18;
			namesInitialized[BitmapSerializer.ProcessBookmark(29367)] = 19;
			namesInitialized[BitmapSerializer.ProcessBookmark(29378)] = 20;
			namesInitialized[BitmapSerializer.ProcessBookmark(29387)] = 21;
			namesInitialized[BitmapSerializer.ProcessBookmark(29396)] = 22;
			namesInitialized[BitmapSerializer.ProcessBookmark(29403)] = 23;
			namesInitialized[BitmapSerializer.ProcessBookmark(29414)] = 24;
			namesInitialized[BitmapSerializer.ProcessBookmark(29425)] = 25;
			namesInitialized[BitmapSerializer.ProcessBookmark(29434)] = 26;
			namesInitialized[BitmapSerializer.ProcessBookmark(29445)] = 27;
			namesInitialized[BitmapSerializer.ProcessBookmark(29464)] = 28;
			namesInitialized[BitmapSerializer.ProcessBookmark(29473)] = 29;
			namesInitialized[BitmapSerializer.ProcessBookmark(29484)] = 30;
			namesInitialized[BitmapSerializer.ProcessBookmark(29499)] = 31;
			namesInitialized[BitmapSerializer.ProcessBookmark(29516)] = 32;
			// From here to value 59 the arguments rise in steps of 3 (29521, 29524, 29527 and so
			// on up to 29599), while the values rise by 1 each line: (29599 - 29521) / 3 = 26
			// steps, and 33 + 26 = 59. The run from 29729 to 29807, for values 65 to 91, follows
			// the same pattern.
			namesInitialized[BitmapSerializer.ProcessBookmark(29521)] = 33;
			namesInitialized[BitmapSerializer.ProcessBookmark(29524)] = 34;
			namesInitialized[BitmapSerializer.ProcessBookmark(29527)] = 35;
			namesInitialized[BitmapSerializer.ProcessBookmark(29530)] = 36;
			namesInitialized[BitmapSerializer.ProcessBookmark(29533)] = 37;
			namesInitialized[BitmapSerializer.ProcessBookmark(29536)] = 38;
			namesInitialized[BitmapSerializer.ProcessBookmark(29539)] = 39;
			namesInitialized[BitmapSerializer.ProcessBookmark(29542)] = 40;
			namesInitialized[BitmapSerializer.ProcessBookmark(29545)] = 41;
			namesInitialized[BitmapSerializer.ProcessBookmark(29548)] = 42;
			namesInitialized[BitmapSerializer.ProcessBookmark(29551)] = 43;
			namesInitialized[BitmapSerializer.ProcessBookmark(29554)] = 44;
			namesInitialized[BitmapSerializer.ProcessBookmark(29557)] = 45;
			namesInitialized[BitmapSerializer.ProcessBookmark(29560)] = 46;
			namesInitialized[BitmapSerializer.ProcessBookmark(29563)] = 47;
			namesInitialized[BitmapSerializer.ProcessBookmark(29566)] = 48;
			namesInitialized[BitmapSerializer.ProcessBookmark(29569)] = 49;
			namesInitialized[BitmapSerializer.ProcessBookmark(29572)] = 50;
			namesInitialized[BitmapSerializer.ProcessBookmark(29575)] = 51;
			namesInitialized[BitmapSerializer.ProcessBookmark(29578)] = 52;
			namesInitialized[BitmapSerializer.ProcessBookmark(29581)] = 53;
			namesInitialized[BitmapSerializer.ProcessBookmark(29584)] = 54;
			namesInitialized[BitmapSerializer.ProcessBookmark(29587)] = 55;
			namesInitialized[BitmapSerializer.ProcessBookmark(29590)] = 56;
			namesInitialized[BitmapSerializer.ProcessBookmark(29593)] = 57;
			namesInitialized[BitmapSerializer.ProcessBookmark(29596)] = 58;
			namesInitialized[BitmapSerializer.ProcessBookmark(29599)] = 59;
			namesInitialized[BitmapSerializer.ProcessBookmark(29622)] = 60;
			namesInitialized[BitmapSerializer.ProcessBookmark(29641)] = 61;
			namesInitialized[BitmapSerializer.ProcessBookmark(29666)] = 62;
			namesInitialized[BitmapSerializer.ProcessBookmark(29689)] = 63;
			// 30413 sits outside the two step-3 runs around it. It is mapped to 64 like any other
			// entry, and the next run restarts at 29729 with value 65.
			namesInitialized[BitmapSerializer.ProcessBookmark(30413)] = 64;
			namesInitialized[BitmapSerializer.ProcessBookmark(29729)] = 65;
			namesInitialized[BitmapSerializer.ProcessBookmark(29732)] = 66;
			namesInitialized[BitmapSerializer.ProcessBookmark(29735)] = 67;
			namesInitialized[BitmapSerializer.ProcessBookmark(29738)] = 68;
			namesInitialized[BitmapSerializer.ProcessBookmark(29741)] = 69;
			namesInitialized[BitmapSerializer.ProcessBookmark(29744)] = 70;
			namesInitialized[BitmapSerializer.ProcessBookmark(29747)] = 71;
			namesInitialized[BitmapSerializer.ProcessBookmark(29750)] = 72;
			namesInitialized[BitmapSerializer.ProcessBookmark(29753)] = 73;
			namesInitialized[BitmapSerializer.ProcessBookmark(29756)] = 74;
			namesInitialized[BitmapSerializer.ProcessBookmark(29759)] = 75;
			namesInitialized[BitmapSerializer.ProcessBookmark(29762)] = 76;
			namesInitialized[BitmapSerializer.ProcessBookmark(29765)] = 77;
			namesInitialized[BitmapSerializer.ProcessBookmark(29768)] = 78;
			namesInitialized[BitmapSerializer.ProcessBookmark(29771)] = 79;
			namesInitialized[BitmapSerializer.ProcessBookmark(29774)] = 80;
			namesInitialized[BitmapSerializer.ProcessBookmark(29777)] = 81;
			namesInitialized[BitmapSerializer.ProcessBookmark(29780)] = 82;
			namesInitialized[BitmapSerializer.ProcessBookmark(29783)] = 83;
			namesInitialized[BitmapSerializer.ProcessBookmark(29786)] = 84;
			namesInitialized[BitmapSerializer.ProcessBookmark(29789)] = 85;
			namesInitialized[BitmapSerializer.ProcessBookmark(29792)] = 86;
			namesInitialized[BitmapSerializer.ProcessBookmark(29795)] = 87;
			namesInitialized[BitmapSerializer.ProcessBookmark(29798)] = 88;
			namesInitialized[BitmapSerializer.ProcessBookmark(29801)] = 89;
			namesInitialized[BitmapSerializer.ProcessBookmark(29804)] = 90;
			namesInitialized[BitmapSerializer.ProcessBookmark(29807)] = 91;
			namesInitialized[BitmapSerializer.ProcessBookmark(29826)] = 92;
			namesInitialized[BitmapSerializer.ProcessBookmark(29833)] = 93;
			namesInitialized[BitmapSerializer.ProcessBookmark(29854)] = 94;
			// First of seven lines that pass 30225, here with value 95; the others assign 97, 109,
			// 111, 112, 117 and 125. If the same argument yields the same string each time, each
			// of these lines overwrites the previous one. The key then ends up mapped to 125, from
			// the last of them.
			namesInitialized[BitmapSerializer.ProcessBookmark(30225)] = 95;
			namesInitialized[BitmapSerializer.ProcessBookmark(36199)] = 96;
			// Second use of 30225. Under the same condition, the 95 written two lines above is
			// replaced by 97, so 95 no longer belongs to any key.
			namesInitialized[BitmapSerializer.ProcessBookmark(30225)] = 97;
			namesInitialized[BitmapSerializer.ProcessBookmark(30238)] = 98;
			namesInitialized[BitmapSerializer.ProcessBookmark(29946)] = 99;
			namesInitialized[BitmapSerializer.ProcessBookmark(30267)] = 100;
			namesInitialized[BitmapSerializer.ProcessBookmark(30348)] = 101;
			namesInitialized[BitmapSerializer.ProcessBookmark(30145)] = 102;
			namesInitialized[BitmapSerializer.ProcessBookmark(30158)] = 103;
			namesInitialized[BitmapSerializer.ProcessBookmark(30435)] = 104;
			namesInitialized[BitmapSerializer.ProcessBookmark(30365)] = 105;
			namesInitialized[BitmapSerializer.ProcessBookmark(31459)] = 106;
			namesInitialized[BitmapSerializer.ProcessBookmark(30066)] = 107;
			namesInitialized[BitmapSerializer.ProcessBookmark(30667)] = 108;
			// Third 30225 line: under the same condition, 97 is replaced by 109.
			namesInitialized[BitmapSerializer.ProcessBookmark(30225)] = 109;
			namesInitialized[BitmapSerializer.ProcessBookmark(31572)] = 110;
			// Fourth 30225 line: 109 is replaced by 111.
			namesInitialized[BitmapSerializer.ProcessBookmark(30225)] = 111;
			// Fifth 30225 line, directly after the fourth: 111 is replaced by 112.
			namesInitialized[BitmapSerializer.ProcessBookmark(30225)] = 112;
			namesInitialized[BitmapSerializer.ProcessBookmark(29710)] = 113;
			namesInitialized[BitmapSerializer.ProcessBookmark(29209)] = 114;
			namesInitialized[BitmapSerializer.ProcessBookmark(30014)] = 115;
			namesInitialized[BitmapSerializer.ProcessBookmark(30292)] = 116;
			// Sixth 30225 line: 112 is replaced by 117.
			namesInitialized[BitmapSerializer.ProcessBookmark(30225)] = 117;
			namesInitialized[BitmapSerializer.ProcessBookmark(30132)] = 118;
			namesInitialized[BitmapSerializer.ProcessBookmark(30600)] = 119;
			namesInitialized[BitmapSerializer.ProcessBookmark(30456)] = 120;
			namesInitialized[BitmapSerializer.ProcessBookmark(30820)] = 121;
			namesInitialized[BitmapSerializer.ProcessBookmark(31924)] = 122;
			namesInitialized[BitmapSerializer.ProcessBookmark(30093)] = 123;
			namesInitialized[BitmapSerializer.ProcessBookmark(30745)] = 124;
			// Last 30225 line, so 125 is the value that key keeps once the method ends. Moving any
			// of the earlier 30225 lines below this one would change that final value.
			namesInitialized[BitmapSerializer.ProcessBookmark(30225)] = 125;
			namesInitialized[BitmapSerializer.ProcessBookmark(32037)] = 126;
			namesInitialized[BitmapSerializer.ProcessBookmark(31553)] = 127;
			namesInitialized[BitmapSerializer.ProcessBookmark(29875)] = 128;
			namesInitialized[BitmapSerializer.ProcessBookmark(29896)] = 129;
			namesInitialized[BitmapSerializer.ProcessBookmark(29905)] = 130;
			namesInitialized[BitmapSerializer.ProcessBookmark(29974)] = 131;
			namesInitialized[BitmapSerializer.ProcessBookmark(29939)] = 132;
			namesInitialized[BitmapSerializer.ProcessBookmark(30925)] = 133;
			namesInitialized[BitmapSerializer.ProcessBookmark(29959)] = 134;
			namesInitialized[BitmapSerializer.ProcessBookmark(30510)] = 135;
			namesInitialized[BitmapSerializer.ProcessBookmark(31101)] = 136;
			namesInitialized[BitmapSerializer.ProcessBookmark(30618)] = 137;
			namesInitialized[BitmapSerializer.ProcessBookmark(30039)] = 138;
			namesInitialized[BitmapSerializer.ProcessBookmark(30794)] = 139;
			// Repeats the argument of the entry with value 13. When both calls give the same
			// string, 140 replaces 13 for that key, as the later assignment.
			namesInitialized[BitmapSerializer.ProcessBookmark(29307)] = 140;
			namesInitialized[BitmapSerializer.ProcessBookmark(31018)] = 141;
			namesInitialized[BitmapSerializer.ProcessBookmark(30467)] = 142;
			namesInitialized[BitmapSerializer.ProcessBookmark(30944)] = 143;
			namesInitialized[BitmapSerializer.ProcessBookmark(30861)] = 144;
			namesInitialized[BitmapSerializer.ProcessBookmark(30995)] = 145;
			namesInitialized[BitmapSerializer.ProcessBookmark(31074)] = 146;
			namesInitialized[BitmapSerializer.ProcessBookmark(30424)] = 147;
			namesInitialized[BitmapSerializer.ProcessBookmark(30815)] = 148;
			namesInitialized[BitmapSerializer.ProcessBookmark(30206)] = 149;
			namesInitialized[BitmapSerializer.ProcessBookmark(30177)] = 150;
			namesInitialized[BitmapSerializer.ProcessBookmark(30536)] = 151;
			namesInitialized[BitmapSerializer.ProcessBookmark(30771)] = 152;
			namesInitialized[BitmapSerializer.ProcessBookmark(30672)] = 153;
			namesInitialized[BitmapSerializer.ProcessBookmark(30319)] = 154;
			namesInitialized[BitmapSerializer.ProcessBookmark(30891)] = 155;
			namesInitialized[BitmapSerializer.ProcessBookmark(30846)] = 156;
			namesInitialized[BitmapSerializer.ProcessBookmark(30968)] = 157;
			namesInitialized[BitmapSerializer.ProcessBookmark(30388)] = 158;
			namesInitialized[BitmapSerializer.ProcessBookmark(31175)] = 159;
			namesInitialized[BitmapSerializer.ProcessBookmark(31120)] = 160;
			namesInitialized[BitmapSerializer.ProcessBookmark(31133)] = 161;
			namesInitialized[BitmapSerializer.ProcessBookmark(31199)] = 162;
			namesInitialized[BitmapSerializer.ProcessBookmark(31156)] = 163;
			namesInitialized[BitmapSerializer.ProcessBookmark(31188)] = 164;
			namesInitialized[BitmapSerializer.ProcessBookmark(30613)] = 165;
			namesInitialized[BitmapSerializer.ProcessBookmark(31212)] = 166;
			namesInitialized[BitmapSerializer.ProcessBookmark(31284)] = 167;
			namesInitialized[BitmapSerializer.ProcessBookmark(31229)] = 168;
			namesInitialized[BitmapSerializer.ProcessBookmark(31242)] = 169;
			namesInitialized[BitmapSerializer.ProcessBookmark(31265)] = 170;
			namesInitialized[BitmapSerializer.ProcessBookmark(31352)] = 171;
			namesInitialized[BitmapSerializer.ProcessBookmark(31297)] = 172;
			namesInitialized[BitmapSerializer.ProcessBookmark(31310)] = 173;
			namesInitialized[BitmapSerializer.ProcessBookmark(31333)] = 174;
			namesInitialized[BitmapSerializer.ProcessBookmark(30839)] = 175;
			namesInitialized[BitmapSerializer.ProcessBookmark(31365)] = 176;
			namesInitialized[BitmapSerializer.ProcessBookmark(31433)] = 177;
			namesInitialized[BitmapSerializer.ProcessBookmark(31378)] = 178;
			namesInitialized[BitmapSerializer.ProcessBookmark(31391)] = 179;
			namesInitialized[BitmapSerializer.ProcessBookmark(31446)] = 180;
			namesInitialized[BitmapSerializer.ProcessBookmark(31414)] = 181;
			namesInitialized[BitmapSerializer.ProcessBookmark(31057)] = 182;
			namesInitialized[BitmapSerializer.ProcessBookmark(30654)] = 183;
			namesInitialized[BitmapSerializer.ProcessBookmark(31527)] = 184;
			namesInitialized[BitmapSerializer.ProcessBookmark(31472)] = 185;
			namesInitialized[BitmapSerializer.ProcessBookmark(31485)] = 186;
			namesInitialized[BitmapSerializer.ProcessBookmark(31508)] = 187;
			namesInitialized[BitmapSerializer.ProcessBookmark(31540)] = 188;
			namesInitialized[BitmapSerializer.ProcessBookmark(30880)] = 189;
			namesInitialized[BitmapSerializer.ProcessBookmark(30750)] = 190;
			namesInitialized[BitmapSerializer.ProcessBookmark(31640)] = 191;
			namesInitialized[BitmapSerializer.ProcessBookmark(31585)] = 192;
			namesInitialized[BitmapSerializer.ProcessBookmark(31598)] = 193;
			namesInitialized[BitmapSerializer.ProcessBookmark(31664)] = 194;
			namesInitialized[BitmapSerializer.ProcessBookmark(31621)] = 195;
			namesInitialized[BitmapSerializer.ProcessBookmark(31653)] = 196;
			namesInitialized[BitmapSerializer.ProcessBookmark(30697)] = 197;
			namesInitialized[BitmapSerializer.ProcessBookmark(31677)] = 198;
			namesInitialized[BitmapSerializer.ProcessBookmark(31749)] = 199;
			namesInitialized[BitmapSerializer.ProcessBookmark(31694)] = 200;
			namesInitialized[BitmapSerializer.ProcessBookmark(31707)] = 201;
			namesInitialized[BitmapSerializer.ProcessBookmark(31730)] = 202;
			namesInitialized[BitmapSerializer.ProcessBookmark(31817)] = 203;
			namesInitialized[BitmapSerializer.ProcessBookmark(31762)] = 204;
			namesInitialized[BitmapSerializer.ProcessBookmark(31775)] = 205;
			namesInitialized[BitmapSerializer.ProcessBookmark(31798)] = 206;
			namesInitialized[BitmapSerializer.ProcessBookmark(31050)] = 207;
			namesInitialized[BitmapSerializer.ProcessBookmark(31830)] = 208;
			namesInitialized[BitmapSerializer.ProcessBookmark(31898)] = 209;
			namesInitialized[BitmapSerializer.ProcessBookmark(31843)] = 210;
			namesInitialized[BitmapSerializer.ProcessBookmark(31856)] = 211;
			namesInitialized[BitmapSerializer.ProcessBookmark(31911)] = 212;
			namesInitialized[BitmapSerializer.ProcessBookmark(31879)] = 213;
			namesInitialized[BitmapSerializer.ProcessBookmark(30912)] = 214;
			namesInitialized[BitmapSerializer.ProcessBookmark(30732)] = 215;
			namesInitialized[BitmapSerializer.ProcessBookmark(31992)] = 216;
			namesInitialized[BitmapSerializer.ProcessBookmark(31937)] = 217;
			namesInitialized[BitmapSerializer.ProcessBookmark(31950)] = 218;
			namesInitialized[BitmapSerializer.ProcessBookmark(31973)] = 219;
			namesInitialized[BitmapSerializer.ProcessBookmark(32005)] = 220;
			namesInitialized[BitmapSerializer.ProcessBookmark(30957)] = 221;
			// Last entry, so 222 is the highest value written. The method makes 223 assignments in
			// all, with values 0 to 222. If equal arguments return equal strings and different
			// arguments return different ones, the six earlier 30225 lines and the 29307 line for
			// 13 are overwritten. Count then ends at 216, and the values 13, 95, 97, 109, 111, 112
			// and 117 belong to no key.
			namesInitialized[BitmapSerializer.ProcessBookmark(32018)] = 222;
		}
	}
}
