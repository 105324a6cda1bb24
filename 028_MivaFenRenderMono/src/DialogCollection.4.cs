/*
 * Builds two static lookup tables that map strings to small integer indices. Each of the two
 * methods makes a new Dictionary<string, int>, stores it in its static field, and fills it with
 * 223 indexer assignments whose values run from 0 to 222 in line order. Every key is the string
 * that PaneStack.CloneDirectory returns for a numeric argument. Both methods pass the same
 * arguments in the same order with the same values, so the two tables get the same contents but
 * stay separate objects. A table should be read only after its method has run, because a fresh,
 * empty dictionary is what each method fills.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
	internal partial class DialogCollection : PluginResolver
	{
		/// <summary>
		/// Fills previousVersion from scratch. The field gets a new dictionary first, so a second
		/// call throws away any earlier table and any entries another method may have added;
		/// readers that kept the old reference still see the old object. Keys come from
		/// PaneStack.CloneDirectory and values from the position of each line, 0 through 222.
		/// Writes go through the indexer and never through Add, so a key that comes back more than
		/// once never throws; its later assignment replaces the earlier one. Nothing here locks, so
		/// concurrent calls or reads while this runs are not coordinated.
		/// </summary>
		private static void SortConnection()
		{
			// The dictionary is built with the default string comparer, so keys match only by
			// exact, case-sensitive ordinal equality. Two strings that differ only in letter case
			// or culture-equivalent characters become separate entries.
			previousVersion = new Dictionary<string, int>();
			// Each call turns a number into the key string, and the number on the right of the
			// assignment is the index stored for it. The index follows line order, not the
			// argument: the arguments do not rise in step with the values. If CloneDirectory
			// returns null for an argument, the Dictionary indexer throws ArgumentNullException
			// and the rest of the table is left unfilled.
			previousVersion[PaneStack.CloneDirectory(29100)] = 0;
			previousVersion[PaneStack.CloneDirectory(29111)] = 1;
			previousVersion[PaneStack.CloneDirectory(29124)] = 2;
			previousVersion[PaneStack.CloneDirectory(29141)] = 3;
			previousVersion[PaneStack.CloneDirectory(29162)] = 4;
			previousVersion[PaneStack.CloneDirectory(29175)] = 5;
			previousVersion[PaneStack.CloneDirectory(29190)] = 6;
			// The argument here is well outside the rising run around it (29190 for 6, then 29991
			// for 7, then 29230 for 8). The index still follows line position. Moving this line
			// would change which number its key maps to.
			previousVersion[PaneStack.CloneDirectory(29991)] = 7;
			previousVersion[PaneStack.CloneDirectory(29230)] = 8;
			previousVersion[PaneStack.CloneDirectory(29249)] = 9;
			previousVersion[PaneStack.CloneDirectory(29270)] = 10;
			previousVersion[PaneStack.CloneDirectory(29287)] = 11;
			previousVersion[PaneStack.CloneDirectory(29296)] = 12;
			previousVersion[PaneStack.CloneDirectory(29307)] = 13;
			previousVersion[PaneStack.CloneDirectory(29320)] = 14;
			previousVersion[PaneStack.CloneDirectory(29333)] = 15;
			previousVersion[PaneStack.CloneDirectory(29344)] = 16;
			previousVersion[PaneStack.CloneDirectory(29353)] = 17;
			previousVersion[PaneStack.CloneDirectory(29360)] = 18;
			previousVersion[PaneStack.CloneDirectory(29367)] = 19;
			previousVersion[PaneStack.CloneDirectory(29378)] = 20;
			previousVersion[PaneStack.CloneDirectory(29387)] = 21;
			previousVersion[PaneStack.CloneDirectory(29396)] = 22;
			previousVersion[PaneStack.CloneDirectory(29403)] = 23;
			previousVersion[PaneStack.CloneDirectory(29414)] = 24;
			previousVersion[PaneStack.CloneDirectory(29425)] = 25;
			previousVersion[PaneStack.CloneDirectory(29434)] = 26;
			previousVersion[PaneStack.CloneDirectory(29445)] = 27;
			previousVersion[PaneStack.CloneDirectory(29464)] = 28;
			previousVersion[PaneStack.CloneDirectory(29473)] = 29;
			previousVersion[PaneStack.CloneDirectory(29484)] = 30;
			previousVersion[PaneStack.CloneDirectory(29499)] = 31;
			previousVersion[PaneStack.CloneDirectory(29516)] = 32;
			// From this line down to index 59, the arguments rise by exactly 3 per line (29521,
			// 29524, ... 29599). The values keep rising by 1, so index = 33 + (argument - 29521) /
			// 3 holds across that stretch. For example, 29545 gives 33 + 24 / 3 = 41, which
			// matches the line for 41.
			previousVersion[PaneStack.CloneDirectory(29521)] = 33;
			previousVersion[PaneStack.CloneDirectory(29524)] = 34;
			previousVersion[PaneStack.CloneDirectory(29527)] = 35;
			previousVersion[PaneStack.CloneDirectory(29530)] = 36;
			previousVersion[PaneStack.CloneDirectory(29533)] = 37;
			previousVersion[PaneStack.CloneDirectory(29536)] = 38;
			previousVersion[PaneStack.CloneDirectory(29539)] = 39;
			previousVersion[PaneStack.CloneDirectory(29542)] = 40;
			previousVersion[PaneStack.CloneDirectory(29545)] = 41;
			previousVersion[PaneStack.CloneDirectory(29548)] = 42;
			previousVersion[PaneStack.CloneDirectory(29551)] = 43;
			previousVersion[PaneStack.CloneDirectory(29554)] = 44;
			previousVersion[PaneStack.CloneDirectory(29557)] = 45;
			previousVersion[PaneStack.CloneDirectory(29560)] = 46;
			previousVersion[PaneStack.CloneDirectory(29563)] = 47;
			previousVersion[PaneStack.CloneDirectory(29566)] = 48;
			previousVersion[PaneStack.CloneDirectory(29569)] = 49;
			previousVersion[PaneStack.CloneDirectory(29572)] = 50;
			previousVersion[PaneStack.CloneDirectory(29575)] = 51;
			previousVersion[PaneStack.CloneDirectory(29578)] = 52;
			previousVersion[PaneStack.CloneDirectory(29581)] = 53;
			previousVersion[PaneStack.CloneDirectory(29584)] = 54;
			previousVersion[PaneStack.CloneDirectory(29587)] = 55;
			previousVersion[PaneStack.CloneDirectory(29590)] = 56;
			previousVersion[PaneStack.CloneDirectory(29593)] = 57;
			previousVersion[PaneStack.CloneDirectory(29596)] = 58;
			previousVersion[PaneStack.CloneDirectory(29599)] = 59;
			previousVersion[PaneStack.CloneDirectory(29622)] = 60;
			previousVersion[PaneStack.CloneDirectory(29641)] = 61;
			previousVersion[PaneStack.CloneDirectory(29666)] = 62;
			previousVersion[PaneStack.CloneDirectory(29689)] = 63;
			// This argument breaks the stepped sequence: 30413 sits between 29689 and 29729 and
			// gets 64. The run of steps of 3 starts again on the next line, from 29729 at 65 up to
			// 29807 at 91, so index = 65 + (argument - 29729) / 3 there.
			previousVersion[PaneStack.CloneDirectory(30413)] = 64;
			previousVersion[PaneStack.CloneDirectory(29729)] = 65;
			previousVersion[PaneStack.CloneDirectory(29732)] = 66;
			previousVersion[PaneStack.CloneDirectory(29735)] = 67;
			previousVersion[PaneStack.CloneDirectory(29738)] = 68;
			previousVersion[PaneStack.CloneDirectory(29741)] = 69;
			previousVersion[PaneStack.CloneDirectory(29744)] = 70;
			previousVersion[PaneStack.CloneDirectory(29747)] = 71;
			previousVersion[PaneStack.CloneDirectory(29750)] = 72;
			previousVersion[PaneStack.CloneDirectory(29753)] = 73;
			previousVersion[PaneStack.CloneDirectory(29756)] = 74;
			previousVersion[PaneStack.CloneDirectory(29759)] = 75;
			previousVersion[PaneStack.CloneDirectory(29762)] = 76;
			previousVersion[PaneStack.CloneDirectory(29765)] = 77;
			previousVersion[PaneStack.CloneDirectory(29768)] = 78;
			previousVersion[PaneStack.CloneDirectory(29771)] = 79;
			previousVersion[PaneStack.CloneDirectory(29774)] = 80;
			previousVersion[PaneStack.CloneDirectory(29777)] = 81;
			previousVersion[PaneStack.CloneDirectory(29780)] = 82;
			previousVersion[PaneStack.CloneDirectory(29783)] = 83;
			previousVersion[PaneStack.CloneDirectory(29786)] = 84;
			previousVersion[PaneStack.CloneDirectory(29789)] = 85;
			previousVersion[PaneStack.CloneDirectory(29792)] = 86;
			previousVersion[PaneStack.CloneDirectory(29795)] = 87;
			previousVersion[PaneStack.CloneDirectory(29798)] = 88;
			previousVersion[PaneStack.CloneDirectory(29801)] = 89;
			previousVersion[PaneStack.CloneDirectory(29804)] = 90;
			previousVersion[PaneStack.CloneDirectory(29807)] = 91;
			previousVersion[PaneStack.CloneDirectory(29826)] = 92;
			previousVersion[PaneStack.CloneDirectory(29833)] = 93;
			previousVersion[PaneStack.CloneDirectory(29854)] = 94;
			// Argument 30225 first appears here with value 95. The same argument is passed again
			// for 97, 109, 111, 112, 117 and 125. Because the indexer overwrites, the entry whose
			// key is this call's string holds only the value from the last of those lines that is
			// reached. If CloneDirectory gives equal strings for equal arguments, that key ends up
			// at 125.
			previousVersion[PaneStack.CloneDirectory(30225)] = 95;
			previousVersion[PaneStack.CloneDirectory(36199)] = 96;
			// Same argument as the line for 95. If the returned strings are equal, this replaces
			// 95 with 97, and the dictionary's count does not grow.
			previousVersion[PaneStack.CloneDirectory(30225)] = 97;
			previousVersion[PaneStack.CloneDirectory(30238)] = 98;
			previousVersion[PaneStack.CloneDirectory(29946)] = 99;
			previousVersion[PaneStack.CloneDirectory(30267)] = 100;
			previousVersion[PaneStack.CloneDirectory(30348)] = 101;
			previousVersion[PaneStack.CloneDirectory(30145)] = 102;
			previousVersion[PaneStack.CloneDirectory(30158)] = 103;
			previousVersion[PaneStack.CloneDirectory(30435)] = 104;
			previousVersion[PaneStack.CloneDirectory(30365)] = 105;
			previousVersion[PaneStack.CloneDirectory(31459)] = 106;
			previousVersion[PaneStack.CloneDirectory(30066)] = 107;
			previousVersion[PaneStack.CloneDirectory(30667)] = 108;
			// Again 30225. Tracing the overwrites so far gives 95, then 97, then 109 here, for a
			// key that resolves to the same string each time.
			previousVersion[PaneStack.CloneDirectory(30225)] = 109;
			previousVersion[PaneStack.CloneDirectory(31572)] = 110;
			// Two lines in a row reassign the 30225 key, to 111 and then 112. Only 112 survives
			// this pair, and later lines overwrite it again.
			previousVersion[PaneStack.CloneDirectory(30225)] = 111;
			previousVersion[PaneStack.CloneDirectory(30225)] = 112;
			previousVersion[PaneStack.CloneDirectory(29710)] = 113;
			previousVersion[PaneStack.CloneDirectory(29209)] = 114;
			previousVersion[PaneStack.CloneDirectory(30014)] = 115;
			previousVersion[PaneStack.CloneDirectory(30292)] = 116;
			// 30225 is reassigned to 117. The lines in between added other keys, so the count of
			// distinct entries keeps growing while this key keeps only its newest value.
			previousVersion[PaneStack.CloneDirectory(30225)] = 117;
			previousVersion[PaneStack.CloneDirectory(30132)] = 118;
			previousVersion[PaneStack.CloneDirectory(30600)] = 119;
			previousVersion[PaneStack.CloneDirectory(30456)] = 120;
			previousVersion[PaneStack.CloneDirectory(30820)] = 121;
			previousVersion[PaneStack.CloneDirectory(31924)] = 122;
			previousVersion[PaneStack.CloneDirectory(30093)] = 123;
			previousVersion[PaneStack.CloneDirectory(30745)] = 124;
			// This is the last use of 30225 in the method, so 125 is the value that stays for its
			// key. Adding another line with this argument below would change what a lookup of that
			// key returns.
			previousVersion[PaneStack.CloneDirectory(30225)] = 125;
			previousVersion[PaneStack.CloneDirectory(32037)] = 126;
			previousVersion[PaneStack.CloneDirectory(31553)] = 127;
			previousVersion[PaneStack.CloneDirectory(29875)] = 128;
			previousVersion[PaneStack.CloneDirectory(29896)] = 129;
			previousVersion[PaneStack.CloneDirectory(29905)] = 130;
			previousVersion[PaneStack.CloneDirectory(29974)] = 131;
			previousVersion[PaneStack.CloneDirectory(29939)] = 132;
			previousVersion[PaneStack.CloneDirectory(30925)] = 133;
			previousVersion[PaneStack.CloneDirectory(29959)] = 134;
			previousVersion[PaneStack.CloneDirectory(30510)] = 135;
			previousVersion[PaneStack.CloneDirectory(31101)] = 136;
			previousVersion[PaneStack.CloneDirectory(30618)] = 137;
			previousVersion[PaneStack.CloneDirectory(30039)] = 138;
			previousVersion[PaneStack.CloneDirectory(30794)] = 139;
			// 29307 was already used for index 13. With the indexer semantics, this line leaves
			// that key mapped to 140, and 13 no longer appears as a value unless CloneDirectory
			// returns different strings for the two calls.
			previousVersion[PaneStack.CloneDirectory(29307)] = 140;
			previousVersion[PaneStack.CloneDirectory(31018)] = 141;
			previousVersion[PaneStack.CloneDirectory(30467)] = 142;
			previousVersion[PaneStack.CloneDirectory(30944)] = 143;
			previousVersion[PaneStack.CloneDirectory(30861)] = 144;
			previousVersion[PaneStack.CloneDirectory(30995)] = 145;
			previousVersion[PaneStack.CloneDirectory(31074)] = 146;
			previousVersion[PaneStack.CloneDirectory(30424)] = 147;
			previousVersion[PaneStack.CloneDirectory(30815)] = 148;
			previousVersion[PaneStack.CloneDirectory(30206)] = 149;
			previousVersion[PaneStack.CloneDirectory(30177)] = 150;
			previousVersion[PaneStack.CloneDirectory(30536)] = 151;
			previousVersion[PaneStack.CloneDirectory(30771)] = 152;
			previousVersion[PaneStack.CloneDirectory(30672)] = 153;
			previousVersion[PaneStack.CloneDirectory(30319)] = 154;
			previousVersion[PaneStack.CloneDirectory(30891)] = 155;
			previousVersion[PaneStack.CloneDirectory(30846)] = 156;
			previousVersion[PaneStack.CloneDirectory(30968)] = 157;
			previousVersion[PaneStack.CloneDirectory(30388)] = 158;
			previousVersion[PaneStack.CloneDirectory(31175)] = 159;
			previousVersion[PaneStack.CloneDirectory(31120)] = 160;
			previousVersion[PaneStack.CloneDirectory(31133)] = 161;
			previousVersion[PaneStack.CloneDirectory(31199)] = 162;
			previousVersion[PaneStack.CloneDirectory(31156)] = 163;
			previousVersion[PaneStack.CloneDirectory(31188)] = 164;
			previousVersion[PaneStack.CloneDirectory(30613)] = 165;
			previousVersion[PaneStack.CloneDirectory(31212)] = 166;
			previousVersion[PaneStack.CloneDirectory(31284)] = 167;
			previousVersion[PaneStack.CloneDirectory(31229)] = 168;
			previousVersion[PaneStack.CloneDirectory(31242)] = 169;
			previousVersion[PaneStack.CloneDirectory(31265)] = 170;
			previousVersion[PaneStack.CloneDirectory(31352)] = 171;
			previousVersion[PaneStack.CloneDirectory(31297)] = 172;
			previousVersion[PaneStack.CloneDirectory(31310)] = 173;
			previousVersion[PaneStack.CloneDirectory(31333)] = 174;
			previousVersion[PaneStack.CloneDirectory(30839)] = 175;
			previousVersion[PaneStack.CloneDirectory(31365)] = 176;
			previousVersion[PaneStack.CloneDirectory(31433)] = 177;
			previousVersion[PaneStack.CloneDirectory(31378)] = 178;
			previousVersion[PaneStack.CloneDirectory(31391)] = 179;
			previousVersion[PaneStack.CloneDirectory(31446)] = 180;
			previousVersion[PaneStack.CloneDirectory(31414)] = 181;
			previousVersion[PaneStack.CloneDirectory(31057)] = 182;
			previousVersion[PaneStack.CloneDirectory(30654)] = 183;
			previousVersion[PaneStack.CloneDirectory(31527)] = 184;
			// From here on, every argument is different from every earlier one in this method.
			// Each line adds a new key and does not overwrite one.
			previousVersion[PaneStack.CloneDirectory(31472)] = 185;
			previousVersion[PaneStack.CloneDirectory(31485)] = 186;
			previousVersion[PaneStack.CloneDirectory(31508)] = 187;
			previousVersion[PaneStack.CloneDirectory(31540)] = 188;
			previousVersion[PaneStack.CloneDirectory(30880)] = 189;
			previousVersion[PaneStack.CloneDirectory(30750)] = 190;
			previousVersion[PaneStack.CloneDirectory(31640)] = 191;
			previousVersion[PaneStack.CloneDirectory(31585)] = 192;
			previousVersion[PaneStack.CloneDirectory(31598)] = 193;
			previousVersion[PaneStack.CloneDirectory(31664)] = 194;
			previousVersion[PaneStack.CloneDirectory(31621)] = 195;
			previousVersion[PaneStack.CloneDirectory(31653)] = 196;
			previousVersion[PaneStack.CloneDirectory(30697)] = 197;
			previousVersion[PaneStack.CloneDirectory(31677)] = 198;
			previousVersion[PaneStack.CloneDirectory(31749)] = 199;
			previousVersion[PaneStack.CloneDirectory(31694)] = 200;
			previousVersion[PaneStack.CloneDirectory(31707)] = 201;
			previousVersion[PaneStack.CloneDirectory(31730)] = 202;
			previousVersion[PaneStack.CloneDirectory(31817)] = 203;
			previousVersion[PaneStack.CloneDirectory(31762)] = 204;
			previousVersion[PaneStack.CloneDirectory(31775)] = 205;
			previousVersion[PaneStack.CloneDirectory(31798)] = 206;
			previousVersion[PaneStack.CloneDirectory(31050)] = 207;
			previousVersion[PaneStack.CloneDirectory(31830)] = 208;
			previousVersion[PaneStack.CloneDirectory(31898)] = 209;
			previousVersion[PaneStack.CloneDirectory(31843)] = 210;
			previousVersion[PaneStack.CloneDirectory(31856)] = 211;
			previousVersion[PaneStack.CloneDirectory(31911)] = 212;
			previousVersion[PaneStack.CloneDirectory(31879)] = 213;
			previousVersion[PaneStack.CloneDirectory(30912)] = 214;
			previousVersion[PaneStack.CloneDirectory(30732)] = 215;
			previousVersion[PaneStack.CloneDirectory(31992)] = 216;
			previousVersion[PaneStack.CloneDirectory(31937)] = 217;
			previousVersion[PaneStack.CloneDirectory(31950)] = 218;
			previousVersion[PaneStack.CloneDirectory(31973)] = 219;
			previousVersion[PaneStack.CloneDirectory(32005)] = 220;
			previousVersion[PaneStack.CloneDirectory(30957)] = 221;
			// The final assignment stores 222. That is the highest index in the table, and it
			// gives 223 assignments in all. Because of the repeated arguments above, the
			// dictionary's Count can be smaller than 223. With deterministic keys it is 216: six
			// extra assignments for 30225 and one for 29307.
			previousVersion[PaneStack.CloneDirectory(32018)] = 222;
		}

		/// <summary>
		/// Builds firstPath with exactly the same argument-to-index pairs, in the same order, as
		/// the method above. The two dictionaries are distinct instances, so adding, removing or
		/// changing an entry in one does not affect the other. A change to either list must be made
		/// in both methods for them to keep matching. Like the method above, it replaces the field
		/// with a new dictionary on every call, and a repeated key keeps its last-written value.
		/// </summary>
		private static void InsertSymbol()
		{
			// A new dictionary with the default ordinal, case-sensitive string comparer. It
			// replaces whatever firstPath held before, so calling this again resets the table to
			// exactly the entries below.
			firstPath = new Dictionary<string, int>();
			// The key comes from CloneDirectory and the stored value is the position, counting
			// from 0. A null key would make the indexer throw and stop filling the table, leaving
			// only the entries written before that line.
			firstPath[PaneStack.CloneDirectory(29100)] = 0;
			firstPath[PaneStack.CloneDirectory(29111)] = 1;
			firstPath[PaneStack.CloneDirectory(29124)] = 2;
			firstPath[PaneStack.CloneDirectory(29141)] = 3;
			firstPath[PaneStack.CloneDirectory(29162)] = 4;
			firstPath[PaneStack.CloneDirectory(29175)] = 5;
			firstPath[PaneStack.CloneDirectory(29190)] = 6;
			firstPath[PaneStack.CloneDirectory(29991)] = 7;
			firstPath[PaneStack.CloneDirectory(29230)] = 8;
			firstPath[PaneStack.CloneDirectory(29249)] = 9;
			firstPath[PaneStack.CloneDirectory(29270)] = 10;
			firstPath[PaneStack.CloneDirectory(29287)] = 11;
			firstPath[PaneStack.CloneDirectory(29296)] = 12;
			firstPath[PaneStack.CloneDirectory(29307)] = 13;
			firstPath[PaneStack.CloneDirectory(29320)] = 14;
			firstPath[PaneStack.CloneDirectory(29333)] = 15;
			firstPath[PaneStack.CloneDirectory(29344)] = 16;
			firstPath[PaneStack.CloneDirectory(29353)] = 17;
			firstPath[PaneStack.CloneDirectory(29360)] = 18;
			firstPath[PaneStack.CloneDirectory(29367)] = 19;
			firstPath[PaneStack.CloneDirectory(29378)] = 20;
			firstPath[PaneStack.CloneDirectory(29387)] = 21;
			firstPath[PaneStack.CloneDirectory(29396)] = 22;
			firstPath[PaneStack.CloneDirectory(29403)] = 23;
			firstPath[PaneStack.CloneDirectory(29414)] = 24;
			firstPath[PaneStack.CloneDirectory(29425)] = 25;
			firstPath[PaneStack.CloneDirectory(29434)] = 26;
			firstPath[PaneStack.CloneDirectory(29445)] = 27;
			firstPath[PaneStack.CloneDirectory(29464)] = 28;
			firstPath[PaneStack.CloneDirectory(29473)] = 29;
			firstPath[PaneStack.CloneDirectory(29484)] = 30;
			firstPath[PaneStack.CloneDirectory(29499)] = 31;
			firstPath[PaneStack.CloneDirectory(29516)] = 32;
			// Stepped stretch: arguments 29521 to 29599 rise by 3 while values rise by 1. So index
			// = 33 + (argument - 29521) / 3. For example, 29599 gives 33 + 78 / 3 = 59.
			firstPath[PaneStack.CloneDirectory(29521)] = 33;
			firstPath[PaneStack.CloneDirectory(29524)] = 34;
			firstPath[PaneStack.CloneDirectory(29527)] = 35;
			firstPath[PaneStack.CloneDirectory(29530)] = 36;
			firstPath[PaneStack.CloneDirectory(29533)] = 37;
			firstPath[PaneStack.CloneDirectory(29536)] = 38;
			firstPath[PaneStack.CloneDirectory(29539)] = 39;
			firstPath[PaneStack.CloneDirectory(29542)] = 40;
			firstPath[PaneStack.CloneDirectory(29545)] = 41;
			firstPath[PaneStack.CloneDirectory(29548)] = 42;
			firstPath[PaneStack.CloneDirectory(29551)] = 43;
			firstPath[PaneStack.CloneDirectory(29554)] = 44;
			firstPath[PaneStack.CloneDirectory(29557)] = 45;
			firstPath[PaneStack.CloneDirectory(29560)] = 46;
			firstPath[PaneStack.CloneDirectory(29563)] = 47;
			firstPath[PaneStack.CloneDirectory(29566)] = 48;
			firstPath[PaneStack.CloneDirectory(29569)] = 49;
			firstPath[PaneStack.CloneDirectory(29572)] = 50;
			firstPath[PaneStack.CloneDirectory(29575)] = 51;
			firstPath[PaneStack.CloneDirectory(29578)] = 52;
			firstPath[PaneStack.CloneDirectory(29581)] = 53;
			firstPath[PaneStack.CloneDirectory(29584)] = 54;
			firstPath[PaneStack.CloneDirectory(29587)] = 55;
			firstPath[PaneStack.CloneDirectory(29590)] = 56;
			firstPath[PaneStack.CloneDirectory(29593)] = 57;
			firstPath[PaneStack.CloneDirectory(29596)] = 58;
			firstPath[PaneStack.CloneDirectory(29599)] = 59;
			firstPath[PaneStack.CloneDirectory(29622)] = 60;
			firstPath[PaneStack.CloneDirectory(29641)] = 61;
			firstPath[PaneStack.CloneDirectory(29666)] = 62;
			firstPath[PaneStack.CloneDirectory(29689)] = 63;
			// 30413 gets 64 here, as in the first table. The step-by-3 pattern resumes on the next
			// line with 29729 at 65 and goes up to 29807 at 91.
			firstPath[PaneStack.CloneDirectory(30413)] = 64;
			firstPath[PaneStack.CloneDirectory(29729)] = 65;
			firstPath[PaneStack.CloneDirectory(29732)] = 66;
			firstPath[PaneStack.CloneDirectory(29735)] = 67;
			firstPath[PaneStack.CloneDirectory(29738)] = 68;
			firstPath[PaneStack.CloneDirectory(29741)] = 69;
			firstPath[PaneStack.CloneDirectory(29744)] = 70;
			firstPath[PaneStack.CloneDirectory(29747)] = 71;
			firstPath[PaneStack.CloneDirectory(29750)] = 72;
			firstPath[PaneStack.CloneDirectory(29753)] = 73;
			firstPath[PaneStack.CloneDirectory(29756)] = 74;
			firstPath[PaneStack.CloneDirectory(29759)] = 75;
			firstPath[PaneStack.CloneDirectory(29762)] = 76;
			firstPath[PaneStack.CloneDirectory(29765)] = 77;
			firstPath[PaneStack.CloneDirectory(29768)] = 78;
			firstPath[PaneStack.CloneDirectory(29771)] = 79;
			firstPath[PaneStack.CloneDirectory(29774)] = 80;
			firstPath[PaneStack.CloneDirectory(29777)] = 81;
			firstPath[PaneStack.CloneDirectory(29780)] = 82;
			firstPath[PaneStack.CloneDirectory(29783)] = 83;
			firstPath[PaneStack.CloneDirectory(29786)] = 84;
			firstPath[PaneStack.CloneDirectory(29789)] = 85;
			firstPath[PaneStack.CloneDirectory(29792)] = 86;
			firstPath[PaneStack.CloneDirectory(29795)] = 87;
			firstPath[PaneStack.CloneDirectory(29798)] = 88;
			firstPath[PaneStack.CloneDirectory(29801)] = 89;
			firstPath[PaneStack.CloneDirectory(29804)] = 90;
			firstPath[PaneStack.CloneDirectory(29807)] = 91;
			firstPath[PaneStack.CloneDirectory(29826)] = 92;
			firstPath[PaneStack.CloneDirectory(29833)] = 93;
			firstPath[PaneStack.CloneDirectory(29854)] = 94;
			// First of seven uses of argument 30225 in this method, at 95, 97, 109, 111, 112, 117
			// and 125. Each later write replaces the value for the key string it produces.
			firstPath[PaneStack.CloneDirectory(30225)] = 95;
			firstPath[PaneStack.CloneDirectory(36199)] = 96;
			firstPath[PaneStack.CloneDirectory(30225)] = 97;
			firstPath[PaneStack.CloneDirectory(30238)] = 98;
			firstPath[PaneStack.CloneDirectory(29946)] = 99;
			firstPath[PaneStack.CloneDirectory(30267)] = 100;
			firstPath[PaneStack.CloneDirectory(30348)] = 101;
			firstPath[PaneStack.CloneDirectory(30145)] = 102;
			firstPath[PaneStack.CloneDirectory(30158)] = 103;
			firstPath[PaneStack.CloneDirectory(30435)] = 104;
			firstPath[PaneStack.CloneDirectory(30365)] = 105;
			firstPath[PaneStack.CloneDirectory(31459)] = 106;
			firstPath[PaneStack.CloneDirectory(30066)] = 107;
			firstPath[PaneStack.CloneDirectory(30667)] = 108;
			firstPath[PaneStack.CloneDirectory(30225)] = 109;
			firstPath[PaneStack.CloneDirectory(31572)] = 110;
			firstPath[PaneStack.CloneDirectory(30225)] = 111;
			firstPath[PaneStack.CloneDirectory(30225)] = 112;
			firstPath[PaneStack.CloneDirectory(29710)] = 113;
			firstPath[PaneStack.CloneDirectory(29209)] = 114;
			firstPath[PaneStack.CloneDirectory(30014)] = 115;
			firstPath[PaneStack.CloneDirectory(30292)] = 116;
			firstPath[PaneStack.CloneDirectory(30225)] = 117;
			firstPath[PaneStack.CloneDirectory(30132)] = 118;
			firstPath[PaneStack.CloneDirectory(30600)] = 119;
			firstPath[PaneStack.CloneDirectory(30456)] = 120;
			firstPath[PaneStack.CloneDirectory(30820)] = 121;
			firstPath[PaneStack.CloneDirectory(31924)] = 122;
			firstPath[PaneStack.CloneDirectory(30093)] = 123;
			firstPath[PaneStack.CloneDirectory(30745)] = 124;
			// Last write for 30225. If equal arguments give equal strings, firstPath maps that key
			// to 125, the same as previousVersion does.
			firstPath[PaneStack.CloneDirectory(30225)] = 125;
			firstPath[PaneStack.CloneDirectory(32037)] = 126;
			firstPath[PaneStack.CloneDirectory(31553)] = 127;
			firstPath[PaneStack.CloneDirectory(29875)] = 128;
			firstPath[PaneStack.CloneDirectory(29896)] = 129;
			firstPath[PaneStack.CloneDirectory(29905)] = 130;
			firstPath[PaneStack.CloneDirectory(29974)] = 131;
			firstPath[PaneStack.CloneDirectory(29939)] = 132;
			firstPath[PaneStack.CloneDirectory(30925)] = 133;
			firstPath[PaneStack.CloneDirectory(29959)] = 134;
			firstPath[PaneStack.CloneDirectory(30510)] = 135;
			firstPath[PaneStack.CloneDirectory(31101)] = 136;
			firstPath[PaneStack.CloneDirectory(30618)] = 137;
			firstPath[PaneStack.CloneDirectory(30039)] = 138;
			firstPath[PaneStack.CloneDirectory(30794)] = 139;
			// 29307 comes back here after index 13. The later assignment wins, so that key holds
			// 140 after the method finishes.
			firstPath[PaneStack.CloneDirectory(29307)] = 140;
			firstPath[PaneStack.CloneDirectory(31018)] = 141;
			firstPath[PaneStack.CloneDirectory(30467)] = 142;
			firstPath[PaneStack.CloneDirectory(30944)] = 143;
			firstPath[PaneStack.CloneDirectory(30861)] = 144;
			firstPath[PaneStack.CloneDirectory(30995)] = 145;
			firstPath[PaneStack.CloneDirectory(31074)] = 146;
			firstPath[PaneStack.CloneDirectory(30424)] = 147;
			firstPath[PaneStack.CloneDirectory(30815)] = 148;
			firstPath[PaneStack.CloneDirectory(30206)] = 149;
			firstPath[PaneStack.CloneDirectory(30177)] = 150;
			firstPath[PaneStack.CloneDirectory(30536)] = 151;
			firstPath[PaneStack.CloneDirectory(30771)] = 152;
			firstPath[PaneStack.CloneDirectory(30672)] = 153;
			firstPath[PaneStack.CloneDirectory(30319)] = 154;
			firstPath[PaneStack.CloneDirectory(30891)] = 155;
			firstPath[PaneStack.CloneDirectory(30846)] = 156;
			firstPath[PaneStack.CloneDirectory(30968)] = 157;
			firstPath[PaneStack.CloneDirectory(30388)] = 158;
			firstPath[PaneStack.CloneDirectory(31175)] = 159;
			firstPath[PaneStack.CloneDirectory(31120)] = 160;
			firstPath[PaneStack.CloneDirectory(31133)] = 161;
			firstPath[PaneStack.CloneDirectory(31199)] = 162;
			firstPath[PaneStack.CloneDirectory(31156)] = 163;
			firstPath[PaneStack.CloneDirectory(31188)] = 164;
			firstPath[PaneStack.CloneDirectory(30613)] = 165;
			firstPath[PaneStack.CloneDirectory(31212)] = 166;
			firstPath[PaneStack.CloneDirectory(31284)] = 167;
			firstPath[PaneStack.CloneDirectory(31229)] = 168;
			firstPath[PaneStack.CloneDirectory(31242)] = 169;
			firstPath[PaneStack.CloneDirectory(31265)] = 170;
			firstPath[PaneStack.CloneDirectory(31352)] = 171;
			firstPath[PaneStack.CloneDirectory(31297)] = 172;
			firstPath[PaneStack.CloneDirectory(31310)] = 173;
			firstPath[PaneStack.CloneDirectory(31333)] = 174;
			firstPath[PaneStack.CloneDirectory(30839)] = 175;
			firstPath[PaneStack.CloneDirectory(31365)] = 176;
			firstPath[PaneStack.CloneDirectory(31433)] = 177;
			firstPath[PaneStack.CloneDirectory(31378)] = 178;
			firstPath[PaneStack.CloneDirectory(31391)] = 179;
			firstPath[PaneStack.CloneDirectory(31446)] = 180;
			firstPath[PaneStack.CloneDirectory(31414)] = 181;
			firstPath[PaneStack.CloneDirectory(31057)] = 182;
			firstPath[PaneStack.CloneDirectory(30654)] = 183;
			firstPath[PaneStack.CloneDirectory(31527)] = 184;
			firstPath[PaneStack.CloneDirectory(31472)] = 185;
			firstPath[PaneStack.CloneDirectory(31485)] = 186;
			firstPath[PaneStack.CloneDirectory(31508)] = 187;
			firstPath[PaneStack.CloneDirectory(31540)] = 188;
			firstPath[PaneStack.CloneDirectory(30880)] = 189;
			firstPath[PaneStack.CloneDirectory(30750)] = 190;
			firstPath[PaneStack.CloneDirectory(31640)] = 191;
			firstPath[PaneStack.CloneDirectory(31585)] = 192;
			firstPath[PaneStack.CloneDirectory(31598)] = 193;
			firstPath[PaneStack.CloneDirectory(31664)] = 194;
			firstPath[PaneStack.CloneDirectory(31621)] = 195;
			firstPath[PaneStack.CloneDirectory(31653)] = 196;
			firstPath[PaneStack.CloneDirectory(30697)] = 197;
			firstPath[PaneStack.CloneDirectory(31677)] = 198;
			firstPath[PaneStack.CloneDirectory(31749)] = 199;
			firstPath[PaneStack.CloneDirectory(31694)] = 200;
			firstPath[PaneStack.CloneDirectory(31707)] = 201;
			firstPath[PaneStack.CloneDirectory(31730)] = 202;
			firstPath[PaneStack.CloneDirectory(31817)] = 203;
			firstPath[PaneStack.CloneDirectory(31762)] = 204;
			firstPath[PaneStack.CloneDirectory(31775)] = 205;
			firstPath[PaneStack.CloneDirectory(31798)] = 206;
			firstPath[PaneStack.CloneDirectory(31050)] = 207;
			firstPath[PaneStack.CloneDirectory(31830)] = 208;
			firstPath[PaneStack.CloneDirectory(31898)] = 209;
			firstPath[PaneStack.CloneDirectory(31843)] = 210;
			firstPath[PaneStack.CloneDirectory(31856)] = 211;
			firstPath[PaneStack.CloneDirectory(31911)] = 212;
			firstPath[PaneStack.CloneDirectory(31879)] = 213;
			firstPath[PaneStack.CloneDirectory(30912)] = 214;
			firstPath[PaneStack.CloneDirectory(30732)] = 215;
			firstPath[PaneStack.CloneDirectory(31992)] = 216;
			firstPath[PaneStack.CloneDirectory(31937)] = 217;
			firstPath[PaneStack.CloneDirectory(31950)] = 218;
			firstPath[PaneStack.CloneDirectory(31973)] = 219;
			firstPath[PaneStack.CloneDirectory(32005)] = 220;
			firstPath[PaneStack.CloneDirectory(30957)] = 221;
			// Ends at index 222, matching the last line of the other method. The two tables agree
			// entry for entry only as long as both lists keep the same arguments in the same
			// order.
			firstPath[PaneStack.CloneDirectory(32018)] = 222;
		}
	}
}
