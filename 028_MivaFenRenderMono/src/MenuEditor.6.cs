/*
 * Builds a string-to-integer lookup used by MenuEditor. HideImage creates a new Dictionary<string,
 * int>, stores it in the static nextGenerator field, and fills it with 223 assignments. The keys
 * are the strings returned by ServerEventArgs.ShowConfig, and the values are the integers 0
 * through 222 in source order. The table is rebuilt from scratch on every call, so its contents
 * depend only on what ShowConfig returns at that moment. Repeated keys matter here: the indexer
 * keeps the last assignment, so the order of the lines, not just their values, decides the final
 * mapping.
 */
namespace MivaFen.Render.Mono
{	
	partial class MenuEditor : ToolbarProvider
	{
		/// <summary>
		/// Takes no input and returns nothing; its only effect is replacing nextGenerator. Because
		/// the field is static, the table it builds is shared across all MenuEditor instances
		/// rather than kept per editor.
		/// </summary>
		static void HideImage ()
		{
			// A fresh dictionary is assigned before any entry is written, so no key from an
			// earlier call survives. Code that already holds a reference to the previous
			// dictionary still sees the old table. The parameterless constructor uses the default
			// string comparer, so keys match by exact, case-sensitive ordinal comparison.
			nextGenerator = new System.Collections.Generic.Dictionary<string, int>();
			// Each line calls ShowConfig once and writes through the indexer. Unlike Add, the
			// indexer does not throw on a key that is already present; it replaces the stored
			// value. A null key would throw ArgumentNullException, so each ShowConfig call here
			// has to return a non-null string. Values are written as literals, so inserting or
			// removing a line does not renumber the lines after it.
			nextGenerator[ServerEventArgs.ShowConfig(29100)] = 0;
			nextGenerator[ServerEventArgs.ShowConfig(29111)] = 1;
			nextGenerator[ServerEventArgs.ShowConfig(29124)] = 2;
			nextGenerator[ServerEventArgs.ShowConfig(29141)] = 3;
			nextGenerator[ServerEventArgs.ShowConfig(29162)] = 4;
			nextGenerator[ServerEventArgs.ShowConfig(29175)] = 5;
			nextGenerator[ServerEventArgs.ShowConfig(29190)] = 6;
			// The arguments are not in ascending order throughout; 29991 here at index 7 sits
			// between 29190 and 29230. Reordering lines leaves each key's literal value unchanged,
			// except for repeated keys, where the later line wins.
			nextGenerator[ServerEventArgs.ShowConfig(29991)] = 7;
			nextGenerator[ServerEventArgs.ShowConfig(29230)] = 8;
			nextGenerator[ServerEventArgs.ShowConfig(29249)] = 9;			
			nextGenerator[ServerEventArgs.ShowConfig(29270)] = 10;
			nextGenerator[ServerEventArgs.ShowConfig(29287)] = 11;
			nextGenerator[ServerEventArgs.ShowConfig(29296)] = 12;
			// Argument 29307 is passed again further down with value 140. If ShowConfig returns
			// equal strings for equal arguments, that later write replaces this 13, and no lookup
			// yields 13 once the method finishes.
			nextGenerator[ServerEventArgs.ShowConfig(29307)] = 13;
			nextGenerator[ServerEventArgs.ShowConfig(29320)] = 14;
			nextGenerator[ServerEventArgs.ShowConfig(29333)] = 15;
			nextGenerator[ServerEventArgs.ShowConfig(29344)] = 16;
			nextGenerator[ServerEventArgs.ShowConfig(29353)] = 17;
			nextGenerator[ServerEventArgs.ShowConfig(29360)] = 18;
			nextGenerator[ServerEventArgs.ShowConfig(29367)] = 19;
			nextGenerator[ServerEventArgs.ShowConfig(29378)] = 20;
			nextGenerator[ServerEventArgs.ShowConfig(29387)] = 21;
			nextGenerator[ServerEventArgs.ShowConfig(29396)] = 22;
			nextGenerator[ServerEventArgs.ShowConfig(29403)] = 23;
			nextGenerator[ServerEventArgs.ShowConfig(29414)] = 24;
			nextGenerator[ServerEventArgs.ShowConfig(29425)] = 25;
			nextGenerator[ServerEventArgs.ShowConfig(29434)] = 26;
			nextGenerator[ServerEventArgs.ShowConfig(29445)] = 27;
			nextGenerator[ServerEventArgs.ShowConfig(29464)] = 28;
			nextGenerator[ServerEventArgs.ShowConfig(29473)] = 29;
			nextGenerator[ServerEventArgs.ShowConfig(29484)] = 30;
			nextGenerator[ServerEventArgs.ShowConfig(29499)] = 31;
			nextGenerator[ServerEventArgs.ShowConfig(29516)] = 32;
			nextGenerator[ServerEventArgs.ShowConfig(29521)] = 33;
			nextGenerator[ServerEventArgs.ShowConfig(29524)] = 34;
			nextGenerator[ServerEventArgs.ShowConfig(29527)] = 35;
			nextGenerator[ServerEventArgs.ShowConfig(29530)] = 36;
			nextGenerator[ServerEventArgs.ShowConfig(29533)] = 37;
			nextGenerator[ServerEventArgs.ShowConfig(29536)] = 38;
			nextGenerator[ServerEventArgs.ShowConfig(29539)] = 39;
			nextGenerator[ServerEventArgs.ShowConfig(29542)] = 40;
			nextGenerator[ServerEventArgs.ShowConfig(29545)] = 41;
			nextGenerator[ServerEventArgs.ShowConfig(29548)] = 42;
			nextGenerator[ServerEventArgs.ShowConfig(29551)] = 43;
			nextGenerator[ServerEventArgs.ShowConfig(29554)] = 44;
			nextGenerator[ServerEventArgs.ShowConfig(29557)] = 45;
			nextGenerator[ServerEventArgs.ShowConfig(29560)] = 46;
			nextGenerator[ServerEventArgs.ShowConfig(29563)] = 47;
			nextGenerator[ServerEventArgs.ShowConfig(29566)] = 48;
			nextGenerator[ServerEventArgs.ShowConfig(29569)] = 49;
			nextGenerator[ServerEventArgs.ShowConfig(29572)] = 50;
			nextGenerator[ServerEventArgs.ShowConfig(29575)] = 51;
			nextGenerator[ServerEventArgs.ShowConfig(29578)] = 52;
			nextGenerator[ServerEventArgs.ShowConfig(29581)] = 53;
			nextGenerator[ServerEventArgs.ShowConfig(29584)] = 54;
			nextGenerator[ServerEventArgs.ShowConfig(29587)] = 55;
			nextGenerator[ServerEventArgs.ShowConfig(29590)] = 56;
			nextGenerator[ServerEventArgs.ShowConfig(29593)] = 57;
			nextGenerator[ServerEventArgs.ShowConfig(29596)] = 58;
			nextGenerator[ServerEventArgs.ShowConfig(29599)] = 59;
			nextGenerator[ServerEventArgs.ShowConfig(29622)] = 60;
			nextGenerator[ServerEventArgs.ShowConfig(29641)] = 61;
			nextGenerator[ServerEventArgs.ShowConfig(29666)] = 62;
			nextGenerator[ServerEventArgs.ShowConfig(29689)] = 63;
			nextGenerator[ServerEventArgs.ShowConfig(30413)] = 64;
			nextGenerator[ServerEventArgs.ShowConfig(29729)] = 65;
			nextGenerator[ServerEventArgs.ShowConfig(29732)] = 66;
			nextGenerator[ServerEventArgs.ShowConfig(29735)] = 67;
			nextGenerator[ServerEventArgs.ShowConfig(29738)] = 68;
			nextGenerator[ServerEventArgs.ShowConfig(29741)] = 69;
			nextGenerator[ServerEventArgs.ShowConfig(29744)] = 70;
			nextGenerator[ServerEventArgs.ShowConfig(29747)] = 71;
			nextGenerator[ServerEventArgs.ShowConfig(29750)] = 72;
			nextGenerator[ServerEventArgs.ShowConfig(29753)] = 73;
			nextGenerator[ServerEventArgs.ShowConfig(29756)] = 74;
			nextGenerator[ServerEventArgs.ShowConfig(29759)] = 75;
			nextGenerator[ServerEventArgs.ShowConfig(29762)] = 76;
			nextGenerator[ServerEventArgs.ShowConfig(29765)] = 77;
			nextGenerator[ServerEventArgs.ShowConfig(29768)] = 78;
			nextGenerator[ServerEventArgs.ShowConfig(29771)] = 79;
			nextGenerator[ServerEventArgs.ShowConfig(29774)] = 80;
			nextGenerator[ServerEventArgs.ShowConfig(29777)] = 81;
			nextGenerator[ServerEventArgs.ShowConfig(29780)] = 82;
			nextGenerator[ServerEventArgs.ShowConfig(29783)] = 83;
			nextGenerator[ServerEventArgs.ShowConfig(29786)] = 84;
			nextGenerator[ServerEventArgs.ShowConfig(29789)] = 85;
			nextGenerator[ServerEventArgs.ShowConfig(29792)] = 86;
			nextGenerator[ServerEventArgs.ShowConfig(29795)] = 87;
			nextGenerator[ServerEventArgs.ShowConfig(29798)] = 88;
			nextGenerator[ServerEventArgs.ShowConfig(29801)] = 89;
			nextGenerator[ServerEventArgs.ShowConfig(29804)] = 90;
			nextGenerator[ServerEventArgs.ShowConfig(29807)] = 91;
			nextGenerator[ServerEventArgs.ShowConfig(29826)] = 92;
			nextGenerator[ServerEventArgs.ShowConfig(29833)] = 93;
			nextGenerator[ServerEventArgs.ShowConfig(29854)] = 94;
			// First use of argument 30225, with value 95. The same argument recurs for 97, 109,
			// 111, 112, 117 and 125. When ShowConfig returns the same string each time, each write
			// overwrites the previous one, so only the last of them counts.
			nextGenerator[ServerEventArgs.ShowConfig(30225)] = 95;
			nextGenerator[ServerEventArgs.ShowConfig(36199)] = 96;
			// Example of the overwrite: after this line the key from 30225 maps to 97, replacing
			// the 95 two lines up. The entry for 36199, written between them, is unaffected.
			nextGenerator[ServerEventArgs.ShowConfig(30225)] = 97;
			nextGenerator[ServerEventArgs.ShowConfig(30238)] = 98;
			nextGenerator[ServerEventArgs.ShowConfig(29946)] = 99;
			nextGenerator[ServerEventArgs.ShowConfig(30267)] = 100;
			nextGenerator[ServerEventArgs.ShowConfig(30348)] = 101;
			nextGenerator[ServerEventArgs.ShowConfig(30145)] = 102;
			nextGenerator[ServerEventArgs.ShowConfig(30158)] = 103;
			nextGenerator[ServerEventArgs.ShowConfig(30435)] = 104;
			nextGenerator[ServerEventArgs.ShowConfig(30365)] = 105;
			nextGenerator[ServerEventArgs.ShowConfig(31459)] = 106;
			nextGenerator[ServerEventArgs.ShowConfig(30066)] = 107;
			nextGenerator[ServerEventArgs.ShowConfig(30667)] = 108;
			// Argument 30225 again, so the key now maps to 109. After the method completes,
			// lookups for that key see neither 95 nor 97.
			nextGenerator[ServerEventArgs.ShowConfig(30225)] = 109;
			nextGenerator[ServerEventArgs.ShowConfig(31572)] = 110;
			nextGenerator[ServerEventArgs.ShowConfig(30225)] = 111;
			// Two consecutive writes with the same argument: 111 is replaced by 112 on the very
			// next line, with no trace of 111 visible to callers after the method returns.
			nextGenerator[ServerEventArgs.ShowConfig(30225)] = 112;
			nextGenerator[ServerEventArgs.ShowConfig(29710)] = 113;
			nextGenerator[ServerEventArgs.ShowConfig(29209)] = 114;
			nextGenerator[ServerEventArgs.ShowConfig(30014)] = 115;
			nextGenerator[ServerEventArgs.ShowConfig(30292)] = 116;
			// Argument 30225 now maps to 117, which is still not the final value for that key.
			nextGenerator[ServerEventArgs.ShowConfig(30225)] = 117;
			nextGenerator[ServerEventArgs.ShowConfig(30132)] = 118;
			nextGenerator[ServerEventArgs.ShowConfig(30600)] = 119;
			nextGenerator[ServerEventArgs.ShowConfig(30456)] = 120;
			nextGenerator[ServerEventArgs.ShowConfig(30820)] = 121;
			nextGenerator[ServerEventArgs.ShowConfig(31924)] = 122;
			nextGenerator[ServerEventArgs.ShowConfig(30093)] = 123;
			nextGenerator[ServerEventArgs.ShowConfig(30745)] = 124;
			// Last write for 30225, so its key ends up mapped to 125. Moving any earlier 30225
			// line below this one would change that result, which is why the line order has to be
			// kept when editing the table.
			nextGenerator[ServerEventArgs.ShowConfig(30225)] = 125;
			nextGenerator[ServerEventArgs.ShowConfig(32037)] = 126;
			nextGenerator[ServerEventArgs.ShowConfig(31553)] = 127;
			nextGenerator[ServerEventArgs.ShowConfig(29875)] = 128;
			nextGenerator[ServerEventArgs.ShowConfig(29896)] = 129;
			nextGenerator[ServerEventArgs.ShowConfig(29905)] = 130;
			nextGenerator[ServerEventArgs.ShowConfig(29974)] = 131;
			nextGenerator[ServerEventArgs.ShowConfig(29939)] = 132;
			nextGenerator[ServerEventArgs.ShowConfig(30925)] = 133;
			nextGenerator[ServerEventArgs.ShowConfig(29959)] = 134;
			nextGenerator[ServerEventArgs.ShowConfig(30510)] = 135;
			nextGenerator[ServerEventArgs.ShowConfig(31101)] = 136;
			nextGenerator[ServerEventArgs.ShowConfig(30618)] = 137;
			nextGenerator[ServerEventArgs.ShowConfig(30039)] = 138;
			nextGenerator[ServerEventArgs.ShowConfig(30794)] = 139;
			// Second write with argument 29307. It replaces the 13 set near the top, so this key
			// finally maps to 140.
			nextGenerator[ServerEventArgs.ShowConfig(29307)] = 140;
			nextGenerator[ServerEventArgs.ShowConfig(31018)] = 141;
			nextGenerator[ServerEventArgs.ShowConfig(30467)] = 142;
			nextGenerator[ServerEventArgs.ShowConfig(30944)] = 143;
			nextGenerator[ServerEventArgs.ShowConfig(30861)] = 144;
			nextGenerator[ServerEventArgs.ShowConfig(30995)] = 145;
			nextGenerator[ServerEventArgs.ShowConfig(31074)] = 146;
			nextGenerator[ServerEventArgs.ShowConfig(30424)] = 147;
			nextGenerator[ServerEventArgs.ShowConfig(30815)] = 148;
			nextGenerator[ServerEventArgs.ShowConfig(30206)] = 149;
			nextGenerator[ServerEventArgs.ShowConfig(30177)] = 150;
			nextGenerator[ServerEventArgs.ShowConfig(30536)] = 151;
			nextGenerator[ServerEventArgs.ShowConfig(30771)] = 152;
			nextGenerator[ServerEventArgs.ShowConfig(30672)] = 153;
			nextGenerator[ServerEventArgs.ShowConfig(30319)] = 154;
			nextGenerator[ServerEventArgs.ShowConfig(30891)] = 155;
			nextGenerator[ServerEventArgs.ShowConfig(30846)] = 156;
			nextGenerator[ServerEventArgs.ShowConfig(30968)] = 157;
			nextGenerator[ServerEventArgs.ShowConfig(30388)] = 158;
			nextGenerator[ServerEventArgs.ShowConfig(31175)] = 159;
			nextGenerator[ServerEventArgs.ShowConfig(31120)] = 160;
			nextGenerator[ServerEventArgs.ShowConfig(31133)] = 161;
			nextGenerator[ServerEventArgs.ShowConfig(31199)] = 162;
			nextGenerator[ServerEventArgs.ShowConfig(31156)] = 163;
			nextGenerator[ServerEventArgs.ShowConfig(31188)] = 164;
			// Arguments 30613 here and 30618 at index 137 differ, so they produce separate entries
			// unless ShowConfig returns equal strings for both.
			nextGenerator[ServerEventArgs.ShowConfig(30613)] = 165;
			nextGenerator[ServerEventArgs.ShowConfig(31212)] = 166;
			nextGenerator[ServerEventArgs.ShowConfig(31284)] = 167;
			nextGenerator[ServerEventArgs.ShowConfig(31229)] = 168;
			nextGenerator[ServerEventArgs.ShowConfig(31242)] = 169;
			nextGenerator[ServerEventArgs.ShowConfig(31265)] = 170;
			nextGenerator[ServerEventArgs.ShowConfig(31352)] = 171;
			nextGenerator[ServerEventArgs.ShowConfig(31297)] = 172;
			nextGenerator[ServerEventArgs.ShowConfig(31310)] = 173;
			nextGenerator[ServerEventArgs.ShowConfig(31333)] = 174;
			nextGenerator[ServerEventArgs.ShowConfig(30839)] = 175;
			nextGenerator[ServerEventArgs.ShowConfig(31365)] = 176;
			nextGenerator[ServerEventArgs.ShowConfig(31433)] = 177;
			nextGenerator[ServerEventArgs.ShowConfig(31378)] = 178;
			nextGenerator[ServerEventArgs.ShowConfig(31391)] = 179;
			nextGenerator[ServerEventArgs.ShowConfig(31446)] = 180;
			nextGenerator[ServerEventArgs.ShowConfig(31414)] = 181;
			nextGenerator[ServerEventArgs.ShowConfig(31057)] = 182;
			nextGenerator[ServerEventArgs.ShowConfig(30654)] = 183;
			nextGenerator[ServerEventArgs.ShowConfig(31527)] = 184;
			nextGenerator[ServerEventArgs.ShowConfig(31472)] = 185;
			nextGenerator[ServerEventArgs.ShowConfig(31485)] = 186;
			nextGenerator[ServerEventArgs.ShowConfig(31508)] = 187;
			nextGenerator[ServerEventArgs.ShowConfig(31540)] = 188;
			nextGenerator[ServerEventArgs.ShowConfig(30880)] = 189;
			nextGenerator[ServerEventArgs.ShowConfig(30750)] = 190;
			nextGenerator[ServerEventArgs.ShowConfig(31640)] = 191;
			nextGenerator[ServerEventArgs.ShowConfig(31585)] = 192;
			nextGenerator[ServerEventArgs.ShowConfig(31598)] = 193;
			nextGenerator[ServerEventArgs.ShowConfig(31664)] = 194;
			nextGenerator[ServerEventArgs.ShowConfig(31621)] = 195;
			nextGenerator[ServerEventArgs.ShowConfig(31653)] = 196;
			nextGenerator[ServerEventArgs.ShowConfig(30697)] = 197;
			nextGenerator[ServerEventArgs.ShowConfig(31677)] = 198;
			nextGenerator[ServerEventArgs.ShowConfig(31749)] = 199;
			nextGenerator[ServerEventArgs.ShowConfig(31694)] = 200;
			nextGenerator[ServerEventArgs.ShowConfig(31707)] = 201;
			nextGenerator[ServerEventArgs.ShowConfig(31730)] = 202;
			nextGenerator[ServerEventArgs.ShowConfig(31817)] = 203;
			nextGenerator[ServerEventArgs.ShowConfig(31762)] = 204;
			nextGenerator[ServerEventArgs.ShowConfig(31775)] = 205;
			nextGenerator[ServerEventArgs.ShowConfig(31798)] = 206;
			nextGenerator[ServerEventArgs.ShowConfig(31050)] = 207;
			nextGenerator[ServerEventArgs.ShowConfig(31830)] = 208;
			nextGenerator[ServerEventArgs.ShowConfig(31898)] = 209;
			nextGenerator[ServerEventArgs.ShowConfig(31843)] = 210;
			nextGenerator[ServerEventArgs.ShowConfig(31856)] = 211;
			nextGenerator[ServerEventArgs.ShowConfig(31911)] = 212;
			nextGenerator[ServerEventArgs.ShowConfig(31879)] = 213;
			nextGenerator[ServerEventArgs.ShowConfig(30912)] = 214;
			nextGenerator[ServerEventArgs.ShowConfig(30732)] = 215;
			nextGenerator[ServerEventArgs.ShowConfig(31992)] = 216;
			nextGenerator[ServerEventArgs.ShowConfig(31937)] = 217;
			nextGenerator[ServerEventArgs.ShowConfig(31950)] = 218;
			nextGenerator[ServerEventArgs.ShowConfig(31973)] = 219;
			nextGenerator[ServerEventArgs.ShowConfig(32005)] = 220;
			nextGenerator[ServerEventArgs.ShowConfig(30957)] = 221;
			// Final assignment, so 222 is the highest value stored. Assuming equal arguments give
			// equal strings, the repeats above overwrite 13, 95, 97, 109, 111, 112 and 117, and
			// those values are absent from the finished table.
			nextGenerator[ServerEventArgs.ShowConfig(32018)] = 222;
		}
	}
}
