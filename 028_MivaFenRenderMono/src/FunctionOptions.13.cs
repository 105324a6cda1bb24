/*
 * Builds a lookup table from strings to small integers. The keys are the strings that
 * TreeNodeList.DisposeToolbox returns for fixed integer arguments, and the values are sequence
 * positions running from 0 to 222. The static method BatchBuildGroup replaces the shared static
 * windowCache with a new dictionary and fills it in one pass, so any code that reads windowCache
 * sees the table only after this method has run. Keys are written through the indexer, so a
 * repeated key keeps the value from its last write.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono {
	internal partial class FunctionOptions : FileSite {
		/// <summary>
		/// Fills the static windowCache with 223 indexer writes, one per line. Each write pairs the
		/// string returned for one integer argument with the next value in the run 0, 1, 2 and
		/// onward. The method takes no input and returns nothing, so its only effect is the new
		/// contents of the shared field. Calling it again drops every entry from the earlier call
		/// and builds the whole table from scratch.
		/// </summary>
		private static void BatchBuildGroup() {
			// A fresh dictionary is assigned to the field before any entry is added. Code that
			// reads windowCache while this method is still running sees only the entries written
			// so far. The dictionary uses the default string comparer, so key lookups are ordinal
			// and case-sensitive.
			windowCache = new Dictionary<string, int>();
			// Writing through the indexer never throws when a key already exists; it replaces the
			// stored value. A null key still makes the indexer throw ArgumentNullException. Each
			// value equals the position of its write in this list, so the string from argument
			// 29100 maps to 0 and the string from 29111 maps to 1.
			windowCache[TreeNodeList.DisposeToolbox(29100)] = 0;
			windowCache[TreeNodeList.DisposeToolbox(29111)] = 1;
			windowCache[TreeNodeList.DisposeToolbox(29124)] = 2;
			windowCache[TreeNodeList.DisposeToolbox(29141)] = 3;
			windowCache[TreeNodeList.DisposeToolbox(29162)] = 4;
			windowCache[TreeNodeList.DisposeToolbox(29175)] = 5;
			windowCache[TreeNodeList.DisposeToolbox(29190)] = 6;
			windowCache[TreeNodeList.DisposeToolbox(29991)] = 7;
			windowCache[TreeNodeList.DisposeToolbox(29230)] = 8;
			windowCache[TreeNodeList.DisposeToolbox(29249)] = 9;
			windowCache[TreeNodeList.DisposeToolbox(29270)] = 10;
			windowCache[TreeNodeList.DisposeToolbox(29287)] = 11;
			windowCache[TreeNodeList.DisposeToolbox(29296)] = 12;
			// The argument 29307 is passed here with value 13 and passed again further down with
			// value 140. If the two calls return the same string, the later write replaces this
			// one, and a lookup finds 140, not 13.
			windowCache[TreeNodeList.DisposeToolbox(29307)] = 13;
			windowCache[TreeNodeList.DisposeToolbox(29320)] = 14;
			windowCache[TreeNodeList.DisposeToolbox(29333)] = 15;
			windowCache[TreeNodeList.DisposeToolbox(29344)] = 16;
			windowCache[TreeNodeList.DisposeToolbox(29353)] = 17;
			windowCache[TreeNodeList.DisposeToolbox(29360)] = 18;
			windowCache[TreeNodeList.DisposeToolbox(29367)] = 19;
			windowCache[TreeNodeList.DisposeToolbox(29378)] = 20;
			windowCache[TreeNodeList.DisposeToolbox(29387)] = 21;
			windowCache[TreeNodeList.DisposeToolbox(29396)] = 22;
			windowCache[TreeNodeList.DisposeToolbox(29403)] = 23;
			windowCache[TreeNodeList.DisposeToolbox(29414)] = 24;
			windowCache[TreeNodeList.DisposeToolbox(29425)] = 25;
			windowCache[TreeNodeList.DisposeToolbox(29434)] = 26;
			windowCache[TreeNodeList.DisposeToolbox(29445)] = 27;
			windowCache[TreeNodeList.DisposeToolbox(29464)] = 28;
			windowCache[TreeNodeList.DisposeToolbox(29473)] = 29;
			windowCache[TreeNodeList.DisposeToolbox(29484)] = 30;
			windowCache[TreeNodeList.DisposeToolbox(29499)] = 31;
			windowCache[TreeNodeList.DisposeToolbox(29516)] = 32;
			windowCache[TreeNodeList.DisposeToolbox(29521)] = 33;
			// From here the arguments rise in steps of three for a long run. The values still rise
			// by one per line, so the value depends only on the position in the list and not on
			// the size of the argument.
			windowCache[TreeNodeList.DisposeToolbox(29524)] = 34;
			windowCache[TreeNodeList.DisposeToolbox(29527)] = 35;
			windowCache[TreeNodeList.DisposeToolbox(29530)] = 36;
			windowCache[TreeNodeList.DisposeToolbox(29533)] = 37;
			windowCache[TreeNodeList.DisposeToolbox(29536)] = 38;
			windowCache[TreeNodeList.DisposeToolbox(29539)] = 39;
			windowCache[TreeNodeList.DisposeToolbox(29542)] = 40;
			windowCache[TreeNodeList.DisposeToolbox(29545)] = 41;
			windowCache[TreeNodeList.DisposeToolbox(29548)] = 42;
			windowCache[TreeNodeList.DisposeToolbox(29551)] = 43;
			windowCache[TreeNodeList.DisposeToolbox(29554)] = 44;
			windowCache[TreeNodeList.DisposeToolbox(29557)] = 45;
			windowCache[TreeNodeList.DisposeToolbox(29560)] = 46;
			windowCache[TreeNodeList.DisposeToolbox(29563)] = 47;
			windowCache[TreeNodeList.DisposeToolbox(29566)] = 48;
			windowCache[TreeNodeList.DisposeToolbox(29569)] = 49;
			windowCache[TreeNodeList.DisposeToolbox(29572)] = 50;
			windowCache[TreeNodeList.DisposeToolbox(29575)] = 51;
			windowCache[TreeNodeList.DisposeToolbox(29578)] = 52;
			windowCache[TreeNodeList.DisposeToolbox(29581)] = 53;
			windowCache[TreeNodeList.DisposeToolbox(29584)] = 54;
			windowCache[TreeNodeList.DisposeToolbox(29587)] = 55;
			windowCache[TreeNodeList.DisposeToolbox(29590)] = 56;
			windowCache[TreeNodeList.DisposeToolbox(29593)] = 57;
			windowCache[TreeNodeList.DisposeToolbox(29596)] = 58;
			windowCache[TreeNodeList.DisposeToolbox(29599)] = 59;
			windowCache[TreeNodeList.DisposeToolbox(29622)] = 60;
			windowCache[TreeNodeList.DisposeToolbox(29641)] = 61;
			windowCache[TreeNodeList.DisposeToolbox(29666)] = 62;
			windowCache[TreeNodeList.DisposeToolbox(29689)] = 63;
			// The arguments do not rise in step with the values. This write passes 30413 between
			// two much smaller arguments, yet its value is still simply the next number in the
			// run, 64.
			windowCache[TreeNodeList.DisposeToolbox(30413)] = 64;
			windowCache[TreeNodeList.DisposeToolbox(29729)] = 65;
			windowCache[TreeNodeList.DisposeToolbox(29732)] = 66;
			windowCache[TreeNodeList.DisposeToolbox(29735)] = 67;
			windowCache[TreeNodeList.DisposeToolbox(29738)] = 68;
			windowCache[TreeNodeList.DisposeToolbox(29741)] = 69;
			windowCache[TreeNodeList.DisposeToolbox(29744)] = 70;
			windowCache[TreeNodeList.DisposeToolbox(29747)] = 71;
			windowCache[TreeNodeList.DisposeToolbox(29750)] = 72;
			windowCache[TreeNodeList.DisposeToolbox(29753)] = 73;
			windowCache[TreeNodeList.DisposeToolbox(29756)] = 74;
			windowCache[TreeNodeList.DisposeToolbox(29759)] = 75;
			windowCache[TreeNodeList.DisposeToolbox(29762)] = 76;
			windowCache[TreeNodeList.DisposeToolbox(29765)] = 77;
			windowCache[TreeNodeList.DisposeToolbox(29768)] = 78;
			windowCache[TreeNodeList.DisposeToolbox(29771)] = 79;
			windowCache[TreeNodeList.DisposeToolbox(29774)] = 80;
			windowCache[TreeNodeList.DisposeToolbox(29777)] = 81;
			windowCache[TreeNodeList.DisposeToolbox(29780)] = 82;
			windowCache[TreeNodeList.DisposeToolbox(29783)] = 83;
			windowCache[TreeNodeList.DisposeToolbox(29786)] = 84;
			windowCache[TreeNodeList.DisposeToolbox(29789)] = 85;
			windowCache[TreeNodeList.DisposeToolbox(29792)] = 86;
			windowCache[TreeNodeList.DisposeToolbox(29795)] = 87;
			windowCache[TreeNodeList.DisposeToolbox(29798)] = 88;
			windowCache[TreeNodeList.DisposeToolbox(29801)] = 89;
			windowCache[TreeNodeList.DisposeToolbox(29804)] = 90;
			windowCache[TreeNodeList.DisposeToolbox(29807)] = 91;
			windowCache[TreeNodeList.DisposeToolbox(29826)] = 92;
			windowCache[TreeNodeList.DisposeToolbox(29833)] = 93;
			windowCache[TreeNodeList.DisposeToolbox(29854)] = 94;
			// The argument 30225 first appears here with value 95. It comes back with values 97,
			// 109, 111, 112, 117 and 125. When equal arguments give equal strings, each later
			// write replaces the earlier one, and after the method ends that key holds 125.
			windowCache[TreeNodeList.DisposeToolbox(30225)] = 95;
			windowCache[TreeNodeList.DisposeToolbox(36199)] = 96;
			// This second write of the 30225 key replaces 95 with 97. Because of that, value 95 is
			// not left under that key once this line has run.
			windowCache[TreeNodeList.DisposeToolbox(30225)] = 97;
			windowCache[TreeNodeList.DisposeToolbox(30238)] = 98;
			windowCache[TreeNodeList.DisposeToolbox(29946)] = 99;
			windowCache[TreeNodeList.DisposeToolbox(30267)] = 100;
			windowCache[TreeNodeList.DisposeToolbox(30348)] = 101;
			windowCache[TreeNodeList.DisposeToolbox(30145)] = 102;
			windowCache[TreeNodeList.DisposeToolbox(30158)] = 103;
			windowCache[TreeNodeList.DisposeToolbox(30435)] = 104;
			windowCache[TreeNodeList.DisposeToolbox(30365)] = 105;
			windowCache[TreeNodeList.DisposeToolbox(31459)] = 106;
			windowCache[TreeNodeList.DisposeToolbox(30066)] = 107;
			windowCache[TreeNodeList.DisposeToolbox(30667)] = 108;
			// Same key as before, now set to 109. Values 97 through 108 stay with their own keys,
			// while this key moves on through the run.
			windowCache[TreeNodeList.DisposeToolbox(30225)] = 109;
			windowCache[TreeNodeList.DisposeToolbox(31572)] = 110;
			windowCache[TreeNodeList.DisposeToolbox(30225)] = 111;
			// Two writes in a row to the same key: 111 on the line above, then 112 here. Only 112
			// survives into the steps that follow.
			windowCache[TreeNodeList.DisposeToolbox(30225)] = 112;
			windowCache[TreeNodeList.DisposeToolbox(29710)] = 113;
			windowCache[TreeNodeList.DisposeToolbox(29209)] = 114;
			windowCache[TreeNodeList.DisposeToolbox(30014)] = 115;
			windowCache[TreeNodeList.DisposeToolbox(30292)] = 116;
			// The 30225 key is set to 117 here. One more write remains before its final value is
			// fixed.
			windowCache[TreeNodeList.DisposeToolbox(30225)] = 117;
			windowCache[TreeNodeList.DisposeToolbox(30132)] = 118;
			windowCache[TreeNodeList.DisposeToolbox(30600)] = 119;
			windowCache[TreeNodeList.DisposeToolbox(30456)] = 120;
			windowCache[TreeNodeList.DisposeToolbox(30820)] = 121;
			windowCache[TreeNodeList.DisposeToolbox(31924)] = 122;
			windowCache[TreeNodeList.DisposeToolbox(30093)] = 123;
			windowCache[TreeNodeList.DisposeToolbox(30745)] = 124;
			// This is the last write for the 30225 key, so after the method returns a lookup gives
			// 125. Worked through: 95, 97, 109, 111, 112, 117, 125, and each write replaces the
			// one before it.
			windowCache[TreeNodeList.DisposeToolbox(30225)] = 125;
			windowCache[TreeNodeList.DisposeToolbox(32037)] = 126;
			windowCache[TreeNodeList.DisposeToolbox(31553)] = 127;
			windowCache[TreeNodeList.DisposeToolbox(29875)] = 128;
			windowCache[TreeNodeList.DisposeToolbox(29896)] = 129;
			windowCache[TreeNodeList.DisposeToolbox(29905)] = 130;
			windowCache[TreeNodeList.DisposeToolbox(29974)] = 131;
			windowCache[TreeNodeList.DisposeToolbox(29939)] = 132;
			windowCache[TreeNodeList.DisposeToolbox(30925)] = 133;
			windowCache[TreeNodeList.DisposeToolbox(29959)] = 134;
			windowCache[TreeNodeList.DisposeToolbox(30510)] = 135;
			windowCache[TreeNodeList.DisposeToolbox(31101)] = 136;
			windowCache[TreeNodeList.DisposeToolbox(30618)] = 137;
			windowCache[TreeNodeList.DisposeToolbox(30039)] = 138;
			windowCache[TreeNodeList.DisposeToolbox(30794)] = 139;
			// The second write for argument 29307 sets its key to 140 and replaces the 13 written
			// near the start. Without this line, a lookup of that key would still give 13.
			windowCache[TreeNodeList.DisposeToolbox(29307)] = 140;
			windowCache[TreeNodeList.DisposeToolbox(31018)] = 141;
			windowCache[TreeNodeList.DisposeToolbox(30467)] = 142;
			windowCache[TreeNodeList.DisposeToolbox(30944)] = 143;
			windowCache[TreeNodeList.DisposeToolbox(30861)] = 144;
			windowCache[TreeNodeList.DisposeToolbox(30995)] = 145;
			windowCache[TreeNodeList.DisposeToolbox(31074)] = 146;
			windowCache[TreeNodeList.DisposeToolbox(30424)] = 147;
			windowCache[TreeNodeList.DisposeToolbox(30815)] = 148;
			windowCache[TreeNodeList.DisposeToolbox(30206)] = 149;
			windowCache[TreeNodeList.DisposeToolbox(30177)] = 150;
			windowCache[TreeNodeList.DisposeToolbox(30536)] = 151;
			windowCache[TreeNodeList.DisposeToolbox(30771)] = 152;
			windowCache[TreeNodeList.DisposeToolbox(30672)] = 153;
			windowCache[TreeNodeList.DisposeToolbox(30319)] = 154;
			windowCache[TreeNodeList.DisposeToolbox(30891)] = 155;
			windowCache[TreeNodeList.DisposeToolbox(30846)] = 156;
			windowCache[TreeNodeList.DisposeToolbox(30968)] = 157;
			windowCache[TreeNodeList.DisposeToolbox(30388)] = 158;
			windowCache[TreeNodeList.DisposeToolbox(31175)] = 159;
			windowCache[TreeNodeList.DisposeToolbox(31120)] = 160;
			windowCache[TreeNodeList.DisposeToolbox(31133)] = 161;
			windowCache[TreeNodeList.DisposeToolbox(31199)] = 162;
			windowCache[TreeNodeList.DisposeToolbox(31156)] = 163;
			windowCache[TreeNodeList.DisposeToolbox(31188)] = 164;
			windowCache[TreeNodeList.DisposeToolbox(30613)] = 165;
			windowCache[TreeNodeList.DisposeToolbox(31212)] = 166;
			windowCache[TreeNodeList.DisposeToolbox(31284)] = 167;
			windowCache[TreeNodeList.DisposeToolbox(31229)] = 168;
			windowCache[TreeNodeList.DisposeToolbox(31242)] = 169;
			windowCache[TreeNodeList.DisposeToolbox(31265)] = 170;
			windowCache[TreeNodeList.DisposeToolbox(31352)] = 171;
			windowCache[TreeNodeList.DisposeToolbox(31297)] = 172;
			windowCache[TreeNodeList.DisposeToolbox(31310)] = 173;
			windowCache[TreeNodeList.DisposeToolbox(31333)] = 174;
			windowCache[TreeNodeList.DisposeToolbox(30839)] = 175;
			windowCache[TreeNodeList.DisposeToolbox(31365)] = 176;
			windowCache[TreeNodeList.DisposeToolbox(31433)] = 177;
			windowCache[TreeNodeList.DisposeToolbox(31378)] = 178;
			windowCache[TreeNodeList.DisposeToolbox(31391)] = 179;
			windowCache[TreeNodeList.DisposeToolbox(31446)] = 180;
			windowCache[TreeNodeList.DisposeToolbox(31414)] = 181;
			windowCache[TreeNodeList.DisposeToolbox(31057)] = 182;
			windowCache[TreeNodeList.DisposeToolbox(30654)] = 183;
			windowCache[TreeNodeList.DisposeToolbox(31527)] = 184;
			windowCache[TreeNodeList.DisposeToolbox(31472)] = 185;
			windowCache[TreeNodeList.DisposeToolbox(31485)] = 186;
			windowCache[TreeNodeList.DisposeToolbox(31508)] = 187;
			windowCache[TreeNodeList.DisposeToolbox(31540)] = 188;
			windowCache[TreeNodeList.DisposeToolbox(30880)] = 189;
			windowCache[TreeNodeList.DisposeToolbox(30750)] = 190;
			windowCache[TreeNodeList.DisposeToolbox(31640)] = 191;
			windowCache[TreeNodeList.DisposeToolbox(31585)] = 192;
			windowCache[TreeNodeList.DisposeToolbox(31598)] = 193;
			windowCache[TreeNodeList.DisposeToolbox(31664)] = 194;
			windowCache[TreeNodeList.DisposeToolbox(31621)] = 195;
			windowCache[TreeNodeList.DisposeToolbox(31653)] = 196;
			windowCache[TreeNodeList.DisposeToolbox(30697)] = 197;
			windowCache[TreeNodeList.DisposeToolbox(31677)] = 198;
			windowCache[TreeNodeList.DisposeToolbox(31749)] = 199;
			windowCache[TreeNodeList.DisposeToolbox(31694)] = 200;
			windowCache[TreeNodeList.DisposeToolbox(31707)] = 201;
			windowCache[TreeNodeList.DisposeToolbox(31730)] = 202;
			windowCache[TreeNodeList.DisposeToolbox(31817)] = 203;
			windowCache[TreeNodeList.DisposeToolbox(31762)] = 204;
			windowCache[TreeNodeList.DisposeToolbox(31775)] = 205;
			windowCache[TreeNodeList.DisposeToolbox(31798)] = 206;
			windowCache[TreeNodeList.DisposeToolbox(31050)] = 207;
			windowCache[TreeNodeList.DisposeToolbox(31830)] = 208;
			windowCache[TreeNodeList.DisposeToolbox(31898)] = 209;
			windowCache[TreeNodeList.DisposeToolbox(31843)] = 210;
			windowCache[TreeNodeList.DisposeToolbox(31856)] = 211;
			windowCache[TreeNodeList.DisposeToolbox(31911)] = 212;
			windowCache[TreeNodeList.DisposeToolbox(31879)] = 213;
			windowCache[TreeNodeList.DisposeToolbox(30912)] = 214;
			windowCache[TreeNodeList.DisposeToolbox(30732)] = 215;
			windowCache[TreeNodeList.DisposeToolbox(31992)] = 216;
			windowCache[TreeNodeList.DisposeToolbox(31937)] = 217;
			windowCache[TreeNodeList.DisposeToolbox(31950)] = 218;
			windowCache[TreeNodeList.DisposeToolbox(31973)] = 219;
			windowCache[TreeNodeList.DisposeToolbox(32005)] = 220;
			windowCache[TreeNodeList.DisposeToolbox(30957)] = 221;
			// The final write gives value 222, so the values cover 0 to 222 in 223 writes. The
			// dictionary ends with fewer than 223 entries whenever two calls have returned the
			// same string, as with the repeated arguments above. No code after this point adds or
			// removes entries.
			windowCache[TreeNodeList.DisposeToolbox(32018)] = 222;
		}
	} // class FunctionOptions
} // namespace MivaFen.Render.Mono
