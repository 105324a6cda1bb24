/*
 * Builds a static lookup table that turns strings produced by ServerEventArgs.ShowConfig into
 * small integer values. FreeComponent throws away whatever dictionary lastAddress held and fills a
 * new Dictionary<string, int>. Each ShowConfig result is paired with the position of its
 * assignment line, counting from 0 up to 222. Code that reads lastAddress by key relies on this
 * method having run first. Afterwards, a key the table lacks makes the indexer getter throw
 * KeyNotFoundException, while TryGetValue returns false.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
	internal partial class MenuEditor : ToolbarProvider
	{
		/// <summary>
		/// Takes no arguments and returns nothing; its only effect is to replace and populate the
		/// static field. Calling it again rebuilds the table from scratch and drops any entries
		/// that other code added to the previous dictionary.
		/// </summary>
		private static void FreeComponent ()
		{
			// A fresh dictionary with no comparer given, so keys match by ordinal, case-sensitive
			// string equality. The field is assigned before any entry is added, so a lookup that
			// runs while this method is still filling the table sees only the entries added so
			// far.
			lastAddress = new Dictionary<string, int>();
			// Each key is whatever string ShowConfig returns for the integer argument, so a lookup
			// must pass that exact string; for example, the result of ShowConfig(29100) maps to 0.
			// The indexer setter is used rather than Add, so a repeated key replaces its earlier
			// value instead of throwing. A null key would make the setter throw
			// ArgumentNullException.
			lastAddress[ServerEventArgs.ShowConfig(29100)] = 0;
			lastAddress[ServerEventArgs.ShowConfig(29111)] = 1;
			lastAddress[ServerEventArgs.ShowConfig(29124)] = 2;
			lastAddress[ServerEventArgs.ShowConfig(29141)] = 3;
			lastAddress[ServerEventArgs.ShowConfig(29162)] = 4;
			lastAddress[ServerEventArgs.ShowConfig(29175)] = 5;
			lastAddress[ServerEventArgs.ShowConfig(29190)] = 6;
			// Arguments do not rise in step with the values: 29991 sits between 29190 and 29230
			// here. The value stored for a key therefore comes from this line's place in the
			// sequence, not from the size of its argument.
			lastAddress[ServerEventArgs.ShowConfig(29991)] = 7;
			lastAddress[ServerEventArgs.ShowConfig(29230)] = 8;
			lastAddress[ServerEventArgs.ShowConfig(29249)] = 9;
			lastAddress[ServerEventArgs.ShowConfig(29270)] = 10;
			lastAddress[ServerEventArgs.ShowConfig(29287)] = 11;
			lastAddress[ServerEventArgs.ShowConfig(29296)] = 12;
			lastAddress[ServerEventArgs.ShowConfig(29307)] = 13;
			lastAddress[ServerEventArgs.ShowConfig(29320)] = 14;
			lastAddress[ServerEventArgs.ShowConfig(29333)] = 15;
			lastAddress[ServerEventArgs.ShowConfig(29344)] = 16;
			lastAddress[ServerEventArgs.ShowConfig(29353)] = 17;
			lastAddress[ServerEventArgs.ShowConfig(29360)] = 18;
			lastAddress[ServerEventArgs.ShowConfig(29367)] = 19;
			lastAddress[ServerEventArgs.ShowConfig(29378)] = 20;
			lastAddress[ServerEventArgs.ShowConfig(29387)] = 21;
			lastAddress[ServerEventArgs.ShowConfig(29396)] = 22;
			lastAddress[ServerEventArgs.ShowConfig(29403)] = 23;
			lastAddress[ServerEventArgs.ShowConfig(29414)] = 24;
			lastAddress[ServerEventArgs.ShowConfig(29425)] = 25;
			lastAddress[ServerEventArgs.ShowConfig(29434)] = 26;
			lastAddress[ServerEventArgs.ShowConfig(29445)] = 27;
			lastAddress[ServerEventArgs.ShowConfig(29464)] = 28;
			lastAddress[ServerEventArgs.ShowConfig(29473)] = 29;
			lastAddress[ServerEventArgs.ShowConfig(29484)] = 30;
			lastAddress[ServerEventArgs.ShowConfig(29499)] = 31;
			lastAddress[ServerEventArgs.ShowConfig(29516)] = 32;
			// From 29521 to 29599 the arguments rise by exactly 3 per line while the value rises
			// by 1. Inside this run, value = 33 + (argument − 29521) / 3; for example, 29548 gives
			// 33 + 27 / 3 = 42, matching its line below.
			lastAddress[ServerEventArgs.ShowConfig(29521)] = 33;
			lastAddress[ServerEventArgs.ShowConfig(29524)] = 34;
			lastAddress[ServerEventArgs.ShowConfig(29527)] = 35;
			lastAddress[ServerEventArgs.ShowConfig(29530)] = 36;
			lastAddress[ServerEventArgs.ShowConfig(29533)] = 37;
			lastAddress[ServerEventArgs.ShowConfig(29536)] = 38;
			lastAddress[ServerEventArgs.ShowConfig(29539)] = 39;
			lastAddress[ServerEventArgs.ShowConfig(29542)] = 40;
			lastAddress[ServerEventArgs.ShowConfig(29545)] = 41;
			lastAddress[ServerEventArgs.ShowConfig(29548)] = 42;
			lastAddress[ServerEventArgs.ShowConfig(29551)] = 43;
			lastAddress[ServerEventArgs.ShowConfig(29554)] = 44;
			lastAddress[ServerEventArgs.ShowConfig(29557)] = 45;
			lastAddress[ServerEventArgs.ShowConfig(29560)] = 46;
			lastAddress[ServerEventArgs.ShowConfig(29563)] = 47;
			lastAddress[ServerEventArgs.ShowConfig(29566)] = 48;
			lastAddress[ServerEventArgs.ShowConfig(29569)] = 49;
			lastAddress[ServerEventArgs.ShowConfig(29572)] = 50;
			lastAddress[ServerEventArgs.ShowConfig(29575)] = 51;
			lastAddress[ServerEventArgs.ShowConfig(29578)] = 52;
			lastAddress[ServerEventArgs.ShowConfig(29581)] = 53;
			lastAddress[ServerEventArgs.ShowConfig(29584)] = 54;
			lastAddress[ServerEventArgs.ShowConfig(29587)] = 55;
			lastAddress[ServerEventArgs.ShowConfig(29590)] = 56;
			lastAddress[ServerEventArgs.ShowConfig(29593)] = 57;
			lastAddress[ServerEventArgs.ShowConfig(29596)] = 58;
			lastAddress[ServerEventArgs.ShowConfig(29599)] = 59;
			lastAddress[ServerEventArgs.ShowConfig(29622)] = 60;
			lastAddress[ServerEventArgs.ShowConfig(29641)] = 61;
			lastAddress[ServerEventArgs.ShowConfig(29666)] = 62;
			lastAddress[ServerEventArgs.ShowConfig(29689)] = 63;
			// 30413 breaks the rising order of the arguments around it; its value 64 comes only
			// from its position.
			lastAddress[ServerEventArgs.ShowConfig(30413)] = 64;
			// A second run of the same shape: arguments 29729 to 29807 step by 3 and map to 65
			// through 91. For example, 29768 gives 65 + (29768 − 29729) / 3 = 65 + 13 = 78.
			lastAddress[ServerEventArgs.ShowConfig(29729)] = 65;
			lastAddress[ServerEventArgs.ShowConfig(29732)] = 66;
			lastAddress[ServerEventArgs.ShowConfig(29735)] = 67;
			lastAddress[ServerEventArgs.ShowConfig(29738)] = 68;
			lastAddress[ServerEventArgs.ShowConfig(29741)] = 69;
			lastAddress[ServerEventArgs.ShowConfig(29744)] = 70;
			lastAddress[ServerEventArgs.ShowConfig(29747)] = 71;
			lastAddress[ServerEventArgs.ShowConfig(29750)] = 72;
			lastAddress[ServerEventArgs.ShowConfig(29753)] = 73;
			lastAddress[ServerEventArgs.ShowConfig(29756)] = 74;
			lastAddress[ServerEventArgs.ShowConfig(29759)] = 75;
			lastAddress[ServerEventArgs.ShowConfig(29762)] = 76;
			lastAddress[ServerEventArgs.ShowConfig(29765)] = 77;
			lastAddress[ServerEventArgs.ShowConfig(29768)] = 78;
			lastAddress[ServerEventArgs.ShowConfig(29771)] = 79;
			lastAddress[ServerEventArgs.ShowConfig(29774)] = 80;
			lastAddress[ServerEventArgs.ShowConfig(29777)] = 81;
			lastAddress[ServerEventArgs.ShowConfig(29780)] = 82;
			lastAddress[ServerEventArgs.ShowConfig(29783)] = 83;
			lastAddress[ServerEventArgs.ShowConfig(29786)] = 84;
			lastAddress[ServerEventArgs.ShowConfig(29789)] = 85;
			lastAddress[ServerEventArgs.ShowConfig(29792)] = 86;
			lastAddress[ServerEventArgs.ShowConfig(29795)] = 87;
			lastAddress[ServerEventArgs.ShowConfig(29798)] = 88;
			lastAddress[ServerEventArgs.ShowConfig(29801)] = 89;
			lastAddress[ServerEventArgs.ShowConfig(29804)] = 90;
			lastAddress[ServerEventArgs.ShowConfig(29807)] = 91;
			lastAddress[ServerEventArgs.ShowConfig(29826)] = 92;
			lastAddress[ServerEventArgs.ShowConfig(29833)] = 93;
			lastAddress[ServerEventArgs.ShowConfig(29854)] = 94;
			// Argument 30225 is used on seven lines in this method, with values 95, 97, 109, 111,
			// 112, 117 and 125. If ShowConfig returns equal strings for equal arguments, each
			// later line overwrites the one before, so after the method ends that key maps to 125.
			// In that case, 95, 97, 109, 111, 112 and 117 end up stored under no key at all.
			lastAddress[ServerEventArgs.ShowConfig(30225)] = 95;
			lastAddress[ServerEventArgs.ShowConfig(36199)] = 96;
			// Second use of argument 30225; its value 97 lasts only until the next line with that
			// argument.
			lastAddress[ServerEventArgs.ShowConfig(30225)] = 97;
			lastAddress[ServerEventArgs.ShowConfig(30238)] = 98;
			lastAddress[ServerEventArgs.ShowConfig(29946)] = 99;
			lastAddress[ServerEventArgs.ShowConfig(30267)] = 100;
			lastAddress[ServerEventArgs.ShowConfig(30348)] = 101;
			lastAddress[ServerEventArgs.ShowConfig(30145)] = 102;
			lastAddress[ServerEventArgs.ShowConfig(30158)] = 103;
			lastAddress[ServerEventArgs.ShowConfig(30435)] = 104;
			lastAddress[ServerEventArgs.ShowConfig(30365)] = 105;
			lastAddress[ServerEventArgs.ShowConfig(31459)] = 106;
			lastAddress[ServerEventArgs.ShowConfig(30066)] = 107;
			lastAddress[ServerEventArgs.ShowConfig(30667)] = 108;
			lastAddress[ServerEventArgs.ShowConfig(30225)] = 109;
			lastAddress[ServerEventArgs.ShowConfig(31572)] = 110;
			lastAddress[ServerEventArgs.ShowConfig(30225)] = 111;
			lastAddress[ServerEventArgs.ShowConfig(30225)] = 112;
			lastAddress[ServerEventArgs.ShowConfig(29710)] = 113;
			lastAddress[ServerEventArgs.ShowConfig(29209)] = 114;
			lastAddress[ServerEventArgs.ShowConfig(30014)] = 115;
			lastAddress[ServerEventArgs.ShowConfig(30292)] = 116;
			lastAddress[ServerEventArgs.ShowConfig(30225)] = 117;
			lastAddress[ServerEventArgs.ShowConfig(30132)] = 118;
			lastAddress[ServerEventArgs.ShowConfig(30600)] = 119;
			lastAddress[ServerEventArgs.ShowConfig(30456)] = 120;
			lastAddress[ServerEventArgs.ShowConfig(30820)] = 121;
			lastAddress[ServerEventArgs.ShowConfig(31924)] = 122;
			lastAddress[ServerEventArgs.ShowConfig(30093)] = 123;
			lastAddress[ServerEventArgs.ShowConfig(30745)] = 124;
			// Seventh and last use of argument 30225, so 125 is the value that key keeps when the
			// method returns, provided ShowConfig maps equal arguments to equal strings.
			lastAddress[ServerEventArgs.ShowConfig(30225)] = 125;
			lastAddress[ServerEventArgs.ShowConfig(32037)] = 126;
			lastAddress[ServerEventArgs.ShowConfig(31553)] = 127;
			// From here on, the arguments jump around rather than running in fixed steps, so no
			// formula recovers a value from its argument. Each value has to be read off its own
			// line.
			lastAddress[ServerEventArgs.ShowConfig(29875)] = 128;
			lastAddress[ServerEventArgs.ShowConfig(29896)] = 129;
			lastAddress[ServerEventArgs.ShowConfig(29905)] = 130;
			lastAddress[ServerEventArgs.ShowConfig(29974)] = 131;
			lastAddress[ServerEventArgs.ShowConfig(29939)] = 132;
			lastAddress[ServerEventArgs.ShowConfig(30925)] = 133;
			lastAddress[ServerEventArgs.ShowConfig(29959)] = 134;
			lastAddress[ServerEventArgs.ShowConfig(30510)] = 135;
			lastAddress[ServerEventArgs.ShowConfig(31101)] = 136;
			lastAddress[ServerEventArgs.ShowConfig(30618)] = 137;
			lastAddress[ServerEventArgs.ShowConfig(30039)] = 138;
			lastAddress[ServerEventArgs.ShowConfig(30794)] = 139;
			lastAddress[ServerEventArgs.ShowConfig(31039)] = 140;
			lastAddress[ServerEventArgs.ShowConfig(31018)] = 141;
			lastAddress[ServerEventArgs.ShowConfig(30467)] = 142;
			lastAddress[ServerEventArgs.ShowConfig(30944)] = 143;
			lastAddress[ServerEventArgs.ShowConfig(30861)] = 144;
			lastAddress[ServerEventArgs.ShowConfig(30995)] = 145;
			lastAddress[ServerEventArgs.ShowConfig(31074)] = 146;
			lastAddress[ServerEventArgs.ShowConfig(30424)] = 147;
			lastAddress[ServerEventArgs.ShowConfig(30815)] = 148;
			lastAddress[ServerEventArgs.ShowConfig(30206)] = 149;
			lastAddress[ServerEventArgs.ShowConfig(30177)] = 150;
			lastAddress[ServerEventArgs.ShowConfig(30536)] = 151;
			lastAddress[ServerEventArgs.ShowConfig(30771)] = 152;
			lastAddress[ServerEventArgs.ShowConfig(30672)] = 153;
			lastAddress[ServerEventArgs.ShowConfig(30319)] = 154;
			lastAddress[ServerEventArgs.ShowConfig(30891)] = 155;
			lastAddress[ServerEventArgs.ShowConfig(30846)] = 156;
			lastAddress[ServerEventArgs.ShowConfig(30968)] = 157;
			lastAddress[ServerEventArgs.ShowConfig(30388)] = 158;
			lastAddress[ServerEventArgs.ShowConfig(31175)] = 159;
			lastAddress[ServerEventArgs.ShowConfig(31120)] = 160;
			lastAddress[ServerEventArgs.ShowConfig(31133)] = 161;
			lastAddress[ServerEventArgs.ShowConfig(31199)] = 162;
			lastAddress[ServerEventArgs.ShowConfig(31156)] = 163;
			lastAddress[ServerEventArgs.ShowConfig(31188)] = 164;
			lastAddress[ServerEventArgs.ShowConfig(30613)] = 165;
			lastAddress[ServerEventArgs.ShowConfig(31212)] = 166;
			lastAddress[ServerEventArgs.ShowConfig(31284)] = 167;
			lastAddress[ServerEventArgs.ShowConfig(31229)] = 168;
			lastAddress[ServerEventArgs.ShowConfig(31242)] = 169;
			lastAddress[ServerEventArgs.ShowConfig(31265)] = 170;
			lastAddress[ServerEventArgs.ShowConfig(31352)] = 171;
			lastAddress[ServerEventArgs.ShowConfig(31297)] = 172;
			lastAddress[ServerEventArgs.ShowConfig(31310)] = 173;
			lastAddress[ServerEventArgs.ShowConfig(31333)] = 174;
			lastAddress[ServerEventArgs.ShowConfig(30839)] = 175;
			lastAddress[ServerEventArgs.ShowConfig(31365)] = 176;
			lastAddress[ServerEventArgs.ShowConfig(31433)] = 177;
			lastAddress[ServerEventArgs.ShowConfig(31378)] = 178;
			lastAddress[ServerEventArgs.ShowConfig(31391)] = 179;
			lastAddress[ServerEventArgs.ShowConfig(31446)] = 180;
			lastAddress[ServerEventArgs.ShowConfig(31414)] = 181;
			lastAddress[ServerEventArgs.ShowConfig(31057)] = 182;
			lastAddress[ServerEventArgs.ShowConfig(30654)] = 183;
			lastAddress[ServerEventArgs.ShowConfig(31527)] = 184;
			lastAddress[ServerEventArgs.ShowConfig(31472)] = 185;
			lastAddress[ServerEventArgs.ShowConfig(31485)] = 186;
			lastAddress[ServerEventArgs.ShowConfig(31508)] = 187;
			lastAddress[ServerEventArgs.ShowConfig(31540)] = 188;
			lastAddress[ServerEventArgs.ShowConfig(30880)] = 189;
			lastAddress[ServerEventArgs.ShowConfig(30750)] = 190;
			lastAddress[ServerEventArgs.ShowConfig(31640)] = 191;
			lastAddress[ServerEventArgs.ShowConfig(31585)] = 192;
			lastAddress[ServerEventArgs.ShowConfig(31598)] = 193;
			lastAddress[ServerEventArgs.ShowConfig(31664)] = 194;
			lastAddress[ServerEventArgs.ShowConfig(31621)] = 195;
			lastAddress[ServerEventArgs.ShowConfig(31653)] = 196;
			lastAddress[ServerEventArgs.ShowConfig(30697)] = 197;
			lastAddress[ServerEventArgs.ShowConfig(31677)] = 198;
			lastAddress[ServerEventArgs.ShowConfig(31749)] = 199;
			lastAddress[ServerEventArgs.ShowConfig(31694)] = 200;
			lastAddress[ServerEventArgs.ShowConfig(31707)] = 201;
			lastAddress[ServerEventArgs.ShowConfig(31730)] = 202;
			lastAddress[ServerEventArgs.ShowConfig(31817)] = 203;
			lastAddress[ServerEventArgs.ShowConfig(31762)] = 204;
			lastAddress[ServerEventArgs.ShowConfig(31775)] = 205;
			lastAddress[ServerEventArgs.ShowConfig(31798)] = 206;
			lastAddress[ServerEventArgs.ShowConfig(31050)] = 207;
			lastAddress[ServerEventArgs.ShowConfig(31830)] = 208;
			lastAddress[ServerEventArgs.ShowConfig(31898)] = 209;
			lastAddress[ServerEventArgs.ShowConfig(31843)] = 210;
			lastAddress[ServerEventArgs.ShowConfig(31856)] = 211;
			lastAddress[ServerEventArgs.ShowConfig(31911)] = 212;
			lastAddress[ServerEventArgs.ShowConfig(31879)] = 213;
			lastAddress[ServerEventArgs.ShowConfig(30912)] = 214;
			lastAddress[ServerEventArgs.ShowConfig(30732)] = 215;
			lastAddress[ServerEventArgs.ShowConfig(31992)] = 216;
			lastAddress[ServerEventArgs.ShowConfig(31937)] = 217;
			lastAddress[ServerEventArgs.ShowConfig(31950)] = 218;
			lastAddress[ServerEventArgs.ShowConfig(31973)] = 219;
			lastAddress[ServerEventArgs.ShowConfig(32005)] = 220;
			lastAddress[ServerEventArgs.ShowConfig(30957)] = 221;
			// Final entry, so every stored value lies between 0 and 222 inclusive. A table indexed
			// by these values needs 223 slots to cover that whole range.
			lastAddress[ServerEventArgs.ShowConfig(32018)] = 222;
		}
	}
}
