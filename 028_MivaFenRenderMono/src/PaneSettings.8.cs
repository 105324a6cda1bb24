/*
 * Builds a static lookup table that maps strings to small integer codes. HideView replaces
 * previousNames with a new Dictionary<string, int>. It then fills the table with one indexer write
 * per entry, each key being the string that VectorProvider.FreeRegistry returns for a numeric
 * argument. Many codes are reached from two different keys. The codes run from 0 to 94 and then
 * from 129 to 222, with nothing assigned between 95 and 128. Code that reads previousNames needs
 * this method to have run first; until then the field holds whatever it held before, possibly
 * null.
 */
using System.Collections.Generic;


namespace MivaFen.Render.Mono
{
	internal partial class PaneSettings : BitmapInfo
	{
		/// <summary>
		/// Takes no input and returns nothing. Its only effect is the new contents of the static
		/// previousNames field, so calling it again throws away every entry added since the last
		/// call and rebuilds the same table from scratch.
		/// </summary>
		private static void HideView()
		{
			// The new dictionary is stored in the field before any entry is added. If a
			// FreeRegistry call throws, or returns null (the Dictionary indexer throws
			// ArgumentNullException for a null key), previousNames is left holding only the
			// entries written up to that point. Keys use the default string comparer, which is
			// ordinal and case-sensitive.
			previousNames = new Dictionary<string, int>();
// Each line writes through the indexer rather than calling Add. A key that already exists has its
// value overwritten instead of raising an exception, so when two lines produce the same string,
// the later line decides the final code.
previousNames[VectorProvider.FreeRegistry(29100)] = 0;
previousNames[VectorProvider.FreeRegistry(29111)] = 1;
// This line and the next give code 2 to the strings for 36208 and 29124. A lookup with either
// string returns 2, so a caller cannot tell from the result which key matched.
previousNames[VectorProvider.FreeRegistry(36208)] = 2;
previousNames[VectorProvider.FreeRegistry(29124)] = 2;
previousNames[VectorProvider.FreeRegistry(29141)] = 3;
// This line and the next give code 4 to the strings for 36227 and 29162, the same
// two-keys-for-one-code pattern seen for code 2.
previousNames[VectorProvider.FreeRegistry(36227)] = 4;
previousNames[VectorProvider.FreeRegistry(29162)] = 4;
previousNames[VectorProvider.FreeRegistry(29175)] = 5;
previousNames[VectorProvider.FreeRegistry(29190)] = 6;
// This line and the next map the strings for 36250 and 29991 to code 7. The arguments differ by
// more than the nearby entries do, so neighbouring lines need not share a narrow range of
// FreeRegistry inputs.
previousNames[VectorProvider.FreeRegistry(36250)] = 7;
previousNames[VectorProvider.FreeRegistry(29991)] = 7;
previousNames[VectorProvider.FreeRegistry(29230)] = 8;
previousNames[VectorProvider.FreeRegistry(29249)] = 9;
previousNames[VectorProvider.FreeRegistry(36267)] = 10;
previousNames[VectorProvider.FreeRegistry(29270)] = 10;
previousNames[VectorProvider.FreeRegistry(29287)] = 11;
previousNames[VectorProvider.FreeRegistry(29296)] = 12;
// The string for 29307 set here is mapped to 13, but the same argument is used again near the end
// of the codes below 150, with code 141. If FreeRegistry returns the same string for the same
// number, that later write replaces 13, and a lookup afterwards yields 141.
previousNames[VectorProvider.FreeRegistry(31039)] = 13;
previousNames[VectorProvider.FreeRegistry(29307)] = 13;
// From code 14 through code 31, each code is set by a single line, so each of these codes has only
// one key in the table.
previousNames[VectorProvider.FreeRegistry(29320)] = 14;
previousNames[VectorProvider.FreeRegistry(29333)] = 15;
previousNames[VectorProvider.FreeRegistry(29344)] = 16;
previousNames[VectorProvider.FreeRegistry(29353)] = 17;
previousNames[VectorProvider.FreeRegistry(29360)] = 18;
previousNames[VectorProvider.FreeRegistry(29367)] = 19;
previousNames[VectorProvider.FreeRegistry(29378)] = 20;
previousNames[VectorProvider.FreeRegistry(29387)] = 21;
previousNames[VectorProvider.FreeRegistry(29396)] = 22;
previousNames[VectorProvider.FreeRegistry(29403)] = 23;
previousNames[VectorProvider.FreeRegistry(29414)] = 24;
previousNames[VectorProvider.FreeRegistry(29425)] = 25;
previousNames[VectorProvider.FreeRegistry(29434)] = 26;
previousNames[VectorProvider.FreeRegistry(29445)] = 27;
previousNames[VectorProvider.FreeRegistry(29464)] = 28;
previousNames[VectorProvider.FreeRegistry(29473)] = 29;
previousNames[VectorProvider.FreeRegistry(29484)] = 30;
previousNames[VectorProvider.FreeRegistry(29499)] = 31;
// From here the lines come in pairs, and each pair shares one code: 36292 and 29516 both give 32,
// then 36311 and 29521 give 33. The pairing continues up to code 58.
previousNames[VectorProvider.FreeRegistry(36292)] = 32;
previousNames[VectorProvider.FreeRegistry(29516)] = 32;
previousNames[VectorProvider.FreeRegistry(36311)] = 33;
previousNames[VectorProvider.FreeRegistry(29521)] = 33;
previousNames[VectorProvider.FreeRegistry(36322)] = 34;
previousNames[VectorProvider.FreeRegistry(29524)] = 34;
previousNames[VectorProvider.FreeRegistry(36331)] = 35;
previousNames[VectorProvider.FreeRegistry(29527)] = 35;
// Code 36 pairs the string for 35972 with the one for 29530. A lookup with either returns 36.
previousNames[VectorProvider.FreeRegistry(35972)] = 36;
previousNames[VectorProvider.FreeRegistry(29530)] = 36;
previousNames[VectorProvider.FreeRegistry(36338)] = 37;
previousNames[VectorProvider.FreeRegistry(29533)] = 37;
previousNames[VectorProvider.FreeRegistry(36353)] = 38;
previousNames[VectorProvider.FreeRegistry(29536)] = 38;
previousNames[VectorProvider.FreeRegistry(36360)] = 39;
previousNames[VectorProvider.FreeRegistry(29539)] = 39;
previousNames[VectorProvider.FreeRegistry(36371)] = 40;
previousNames[VectorProvider.FreeRegistry(29542)] = 40;
previousNames[VectorProvider.FreeRegistry(36378)] = 41;
previousNames[VectorProvider.FreeRegistry(29545)] = 41;
previousNames[VectorProvider.FreeRegistry(36387)] = 42;
previousNames[VectorProvider.FreeRegistry(29548)] = 42;
previousNames[VectorProvider.FreeRegistry(36400)] = 43;
previousNames[VectorProvider.FreeRegistry(29551)] = 43;
previousNames[VectorProvider.FreeRegistry(36411)] = 44;
previousNames[VectorProvider.FreeRegistry(29554)] = 44;
previousNames[VectorProvider.FreeRegistry(36424)] = 45;
previousNames[VectorProvider.FreeRegistry(29557)] = 45;
previousNames[VectorProvider.FreeRegistry(36429)] = 46;
previousNames[VectorProvider.FreeRegistry(29560)] = 46;
previousNames[VectorProvider.FreeRegistry(36434)] = 47;
previousNames[VectorProvider.FreeRegistry(29563)] = 47;
previousNames[VectorProvider.FreeRegistry(36449)] = 48;
previousNames[VectorProvider.FreeRegistry(29566)] = 48;
previousNames[VectorProvider.FreeRegistry(36454)] = 49;
previousNames[VectorProvider.FreeRegistry(29569)] = 49;
previousNames[VectorProvider.FreeRegistry(36465)] = 50;
previousNames[VectorProvider.FreeRegistry(29572)] = 50;
previousNames[VectorProvider.FreeRegistry(36472)] = 51;
previousNames[VectorProvider.FreeRegistry(29575)] = 51;
previousNames[VectorProvider.FreeRegistry(36483)] = 52;
previousNames[VectorProvider.FreeRegistry(29578)] = 52;
previousNames[VectorProvider.FreeRegistry(36490)] = 53;
previousNames[VectorProvider.FreeRegistry(29581)] = 53;
previousNames[VectorProvider.FreeRegistry(36505)] = 54;
previousNames[VectorProvider.FreeRegistry(29584)] = 54;
// Code 55 pairs the string for 35923 with the one for 29587, keeping the two-keys-per-code
// pattern.
previousNames[VectorProvider.FreeRegistry(35923)] = 55;
previousNames[VectorProvider.FreeRegistry(29587)] = 55;
previousNames[VectorProvider.FreeRegistry(36518)] = 56;
previousNames[VectorProvider.FreeRegistry(29590)] = 56;
previousNames[VectorProvider.FreeRegistry(36523)] = 57;
previousNames[VectorProvider.FreeRegistry(29593)] = 57;
previousNames[VectorProvider.FreeRegistry(36530)] = 58;
previousNames[VectorProvider.FreeRegistry(29596)] = 58;
// Code 59 gets only the string for 29599, so it breaks the pairing for a moment. The codes 61 and
// 63 below are likewise single entries between paired codes.
previousNames[VectorProvider.FreeRegistry(29599)] = 59;
previousNames[VectorProvider.FreeRegistry(36539)] = 60;
previousNames[VectorProvider.FreeRegistry(29622)] = 60;
previousNames[VectorProvider.FreeRegistry(29641)] = 61;
previousNames[VectorProvider.FreeRegistry(36558)] = 62;
previousNames[VectorProvider.FreeRegistry(29666)] = 62;
// After code 63, paired entries resume and run through code 90. The first pair maps the strings
// for 36585 and 30413 to code 64.
previousNames[VectorProvider.FreeRegistry(29689)] = 63;
previousNames[VectorProvider.FreeRegistry(36585)] = 64;
previousNames[VectorProvider.FreeRegistry(30413)] = 64;
previousNames[VectorProvider.FreeRegistry(36604)] = 65;
previousNames[VectorProvider.FreeRegistry(29729)] = 65;
previousNames[VectorProvider.FreeRegistry(36615)] = 66;
previousNames[VectorProvider.FreeRegistry(29732)] = 66;
previousNames[VectorProvider.FreeRegistry(36624)] = 67;
previousNames[VectorProvider.FreeRegistry(29735)] = 67;
previousNames[VectorProvider.FreeRegistry(36631)] = 68;
previousNames[VectorProvider.FreeRegistry(29738)] = 68;
previousNames[VectorProvider.FreeRegistry(36642)] = 69;
previousNames[VectorProvider.FreeRegistry(29741)] = 69;
previousNames[VectorProvider.FreeRegistry(36657)] = 70;
previousNames[VectorProvider.FreeRegistry(29744)] = 70;
previousNames[VectorProvider.FreeRegistry(36664)] = 71;
previousNames[VectorProvider.FreeRegistry(29747)] = 71;
previousNames[VectorProvider.FreeRegistry(36675)] = 72;
previousNames[VectorProvider.FreeRegistry(29750)] = 72;
previousNames[VectorProvider.FreeRegistry(36682)] = 73;
previousNames[VectorProvider.FreeRegistry(29753)] = 73;
previousNames[VectorProvider.FreeRegistry(36691)] = 74;
previousNames[VectorProvider.FreeRegistry(29756)] = 74;
previousNames[VectorProvider.FreeRegistry(36700)] = 75;
previousNames[VectorProvider.FreeRegistry(29759)] = 75;
previousNames[VectorProvider.FreeRegistry(36711)] = 76;
previousNames[VectorProvider.FreeRegistry(29762)] = 76;
// The string for 30815 is given code 77 here, and the same argument appears again further down
// with code 149. The later write wins whenever both calls yield the same key, which would leave 77
// with only the key from 29765.
previousNames[VectorProvider.FreeRegistry(30815)] = 77;
previousNames[VectorProvider.FreeRegistry(29765)] = 77;
previousNames[VectorProvider.FreeRegistry(36724)] = 78;
previousNames[VectorProvider.FreeRegistry(29768)] = 78;
previousNames[VectorProvider.FreeRegistry(36729)] = 79;
previousNames[VectorProvider.FreeRegistry(29771)] = 79;
previousNames[VectorProvider.FreeRegistry(35901)] = 80;
previousNames[VectorProvider.FreeRegistry(29774)] = 80;
previousNames[VectorProvider.FreeRegistry(36744)] = 81;
previousNames[VectorProvider.FreeRegistry(29777)] = 81;
previousNames[VectorProvider.FreeRegistry(36755)] = 82;
previousNames[VectorProvider.FreeRegistry(29780)] = 82;
previousNames[VectorProvider.FreeRegistry(36762)] = 83;
previousNames[VectorProvider.FreeRegistry(29783)] = 83;
previousNames[VectorProvider.FreeRegistry(36773)] = 84;
previousNames[VectorProvider.FreeRegistry(29786)] = 84;
previousNames[VectorProvider.FreeRegistry(36780)] = 85;
previousNames[VectorProvider.FreeRegistry(29789)] = 85;
previousNames[VectorProvider.FreeRegistry(36795)] = 86;
previousNames[VectorProvider.FreeRegistry(29792)] = 86;
previousNames[VectorProvider.FreeRegistry(36808)] = 87;
previousNames[VectorProvider.FreeRegistry(29795)] = 87;
previousNames[VectorProvider.FreeRegistry(36819)] = 88;
previousNames[VectorProvider.FreeRegistry(29798)] = 88;
previousNames[VectorProvider.FreeRegistry(36824)] = 89;
previousNames[VectorProvider.FreeRegistry(29801)] = 89;
previousNames[VectorProvider.FreeRegistry(36831)] = 90;
previousNames[VectorProvider.FreeRegistry(29804)] = 90;
// Codes 91, 92 and 93 each get a single key, from 29807, 29826 and 29833 in turn. Code 94, set by
// the next pair, is the last code before the gap.
previousNames[VectorProvider.FreeRegistry(29807)] = 91;
previousNames[VectorProvider.FreeRegistry(29826)] = 92;
previousNames[VectorProvider.FreeRegistry(29833)] = 93;
previousNames[VectorProvider.FreeRegistry(36840)] = 94;
previousNames[VectorProvider.FreeRegistry(29854)] = 94;
// The codes jump from 94 to 129 here. No line assigns 95 through 128, so no key in the table ever
// yields a value in that range.
previousNames[VectorProvider.FreeRegistry(36855)] = 129;
previousNames[VectorProvider.FreeRegistry(29875)] = 129;
previousNames[VectorProvider.FreeRegistry(36872)] = 130;
previousNames[VectorProvider.FreeRegistry(29896)] = 130;
previousNames[VectorProvider.FreeRegistry(35800)] = 131;
previousNames[VectorProvider.FreeRegistry(29905)] = 131;
// Code 132 pairs the strings for 29922 and 29974. Unlike most pairs in this region, neither
// argument falls in the 35000 to 38000 band.
previousNames[VectorProvider.FreeRegistry(29922)] = 132;
previousNames[VectorProvider.FreeRegistry(29974)] = 132;
previousNames[VectorProvider.FreeRegistry(35783)] = 133;
previousNames[VectorProvider.FreeRegistry(29939)] = 133;
previousNames[VectorProvider.FreeRegistry(29946)] = 134;
previousNames[VectorProvider.FreeRegistry(30925)] = 134;
previousNames[VectorProvider.FreeRegistry(36885)] = 135;
previousNames[VectorProvider.FreeRegistry(29959)] = 135;
previousNames[VectorProvider.FreeRegistry(36894)] = 136;
previousNames[VectorProvider.FreeRegistry(30510)] = 136;
previousNames[VectorProvider.FreeRegistry(36909)] = 137;
previousNames[VectorProvider.FreeRegistry(31101)] = 137;
previousNames[VectorProvider.FreeRegistry(36920)] = 138;
previousNames[VectorProvider.FreeRegistry(30618)] = 138;
previousNames[VectorProvider.FreeRegistry(36931)] = 139;
previousNames[VectorProvider.FreeRegistry(30039)] = 139;
previousNames[VectorProvider.FreeRegistry(36950)] = 140;
// The string for 30794 gets code 140 here. The same argument is reused just after the entry that
// gives 31057 code 183, with code 184. If both calls produce one string, the final lookup for it
// returns 184.
previousNames[VectorProvider.FreeRegistry(30794)] = 140;
previousNames[VectorProvider.FreeRegistry(36969)] = 141;
// This reuses the argument 29307, which was first set to code 13. Because the indexer overwrites,
// this later value of 141 is the one that remains for that string after the method finishes,
// provided both calls return the same key.
previousNames[VectorProvider.FreeRegistry(29307)] = 141;
previousNames[VectorProvider.FreeRegistry(36984)] = 142;
previousNames[VectorProvider.FreeRegistry(31018)] = 142;
previousNames[VectorProvider.FreeRegistry(37005)] = 143;
previousNames[VectorProvider.FreeRegistry(30467)] = 143;
// Codes 144 and 145 each have a single key, from 30944 and 30861. Pairs resume at 146.
previousNames[VectorProvider.FreeRegistry(30944)] = 144;
previousNames[VectorProvider.FreeRegistry(30861)] = 145;
previousNames[VectorProvider.FreeRegistry(37024)] = 146;
previousNames[VectorProvider.FreeRegistry(30995)] = 146;
previousNames[VectorProvider.FreeRegistry(35819)] = 147;
previousNames[VectorProvider.FreeRegistry(31074)] = 147;
// The string for 31057 is set to 148 here and set again to 183 further down. A lookup after
// HideView returns 183 for it whenever the two calls agree on the string.
previousNames[VectorProvider.FreeRegistry(31057)] = 148;
previousNames[VectorProvider.FreeRegistry(30424)] = 148;
previousNames[VectorProvider.FreeRegistry(37037)] = 149;
// This is the second use of 30815. It replaces the earlier code 77 with 149 for that string, on
// the same condition that FreeRegistry gives the same result both times.
previousNames[VectorProvider.FreeRegistry(30815)] = 149;
previousNames[VectorProvider.FreeRegistry(35844)] = 150;
previousNames[VectorProvider.FreeRegistry(30206)] = 150;
previousNames[VectorProvider.FreeRegistry(30225)] = 151;
previousNames[VectorProvider.FreeRegistry(30177)] = 151;
// The string for 30912 is given 152 here, and the same argument is written once more near the end
// with code 215. The last write leaves 215 for that key when the strings match.
previousNames[VectorProvider.FreeRegistry(30912)] = 152;
previousNames[VectorProvider.FreeRegistry(30536)] = 152;
previousNames[VectorProvider.FreeRegistry(35766)] = 153;
previousNames[VectorProvider.FreeRegistry(30771)] = 153;
previousNames[VectorProvider.FreeRegistry(37062)] = 154;
previousNames[VectorProvider.FreeRegistry(30672)] = 154;
previousNames[VectorProvider.FreeRegistry(35949)] = 155;
previousNames[VectorProvider.FreeRegistry(30319)] = 155;
previousNames[VectorProvider.FreeRegistry(30348)] = 156;
previousNames[VectorProvider.FreeRegistry(30891)] = 156;
previousNames[VectorProvider.FreeRegistry(37085)] = 157;
previousNames[VectorProvider.FreeRegistry(30846)] = 157;
previousNames[VectorProvider.FreeRegistry(37108)] = 158;
previousNames[VectorProvider.FreeRegistry(30968)] = 158;
previousNames[VectorProvider.FreeRegistry(37133)] = 159;
previousNames[VectorProvider.FreeRegistry(30388)] = 159;
previousNames[VectorProvider.FreeRegistry(37162)] = 160;
previousNames[VectorProvider.FreeRegistry(31175)] = 160;
previousNames[VectorProvider.FreeRegistry(37173)] = 161;
previousNames[VectorProvider.FreeRegistry(31120)] = 161;
previousNames[VectorProvider.FreeRegistry(37190)] = 162;
previousNames[VectorProvider.FreeRegistry(31133)] = 162;
previousNames[VectorProvider.FreeRegistry(37207)] = 163;
previousNames[VectorProvider.FreeRegistry(31199)] = 163;
previousNames[VectorProvider.FreeRegistry(37230)] = 164;
previousNames[VectorProvider.FreeRegistry(31156)] = 164;
previousNames[VectorProvider.FreeRegistry(37259)] = 165;
previousNames[VectorProvider.FreeRegistry(31188)] = 165;
previousNames[VectorProvider.FreeRegistry(37280)] = 166;
previousNames[VectorProvider.FreeRegistry(30613)] = 166;
previousNames[VectorProvider.FreeRegistry(37297)] = 167;
previousNames[VectorProvider.FreeRegistry(31212)] = 167;
previousNames[VectorProvider.FreeRegistry(37322)] = 168;
previousNames[VectorProvider.FreeRegistry(31284)] = 168;
previousNames[VectorProvider.FreeRegistry(37333)] = 169;
previousNames[VectorProvider.FreeRegistry(31229)] = 169;
previousNames[VectorProvider.FreeRegistry(37362)] = 170;
previousNames[VectorProvider.FreeRegistry(31242)] = 170;
previousNames[VectorProvider.FreeRegistry(37391)] = 171;
previousNames[VectorProvider.FreeRegistry(31265)] = 171;
previousNames[VectorProvider.FreeRegistry(37410)] = 172;
previousNames[VectorProvider.FreeRegistry(31352)] = 172;
previousNames[VectorProvider.FreeRegistry(37435)] = 173;
previousNames[VectorProvider.FreeRegistry(31297)] = 173;
previousNames[VectorProvider.FreeRegistry(37460)] = 174;
previousNames[VectorProvider.FreeRegistry(31310)] = 174;
previousNames[VectorProvider.FreeRegistry(37475)] = 175;
previousNames[VectorProvider.FreeRegistry(31333)] = 175;
previousNames[VectorProvider.FreeRegistry(37496)] = 176;
previousNames[VectorProvider.FreeRegistry(30839)] = 176;
previousNames[VectorProvider.FreeRegistry(37507)] = 177;
previousNames[VectorProvider.FreeRegistry(31365)] = 177;
previousNames[VectorProvider.FreeRegistry(37524)] = 178;
previousNames[VectorProvider.FreeRegistry(31433)] = 178;
previousNames[VectorProvider.FreeRegistry(37551)] = 179;
previousNames[VectorProvider.FreeRegistry(31378)] = 179;
previousNames[VectorProvider.FreeRegistry(37580)] = 180;
previousNames[VectorProvider.FreeRegistry(31391)] = 180;
previousNames[VectorProvider.FreeRegistry(35886)] = 181;
previousNames[VectorProvider.FreeRegistry(31446)] = 181;
previousNames[VectorProvider.FreeRegistry(35934)] = 182;
previousNames[VectorProvider.FreeRegistry(31414)] = 182;
previousNames[VectorProvider.FreeRegistry(37609)] = 183;
// This is the second write for 31057. It replaces 148 with 183, so in that case code 148 keeps
// only the key from 30424.
previousNames[VectorProvider.FreeRegistry(31057)] = 183;
// This is the second write for 30794. It replaces 140 with 184, so in that case code 140 keeps
// only the key from 37005.
previousNames[VectorProvider.FreeRegistry(30794)] = 184;
previousNames[VectorProvider.FreeRegistry(30654)] = 184;
previousNames[VectorProvider.FreeRegistry(37624)] = 185;
previousNames[VectorProvider.FreeRegistry(31527)] = 185;
previousNames[VectorProvider.FreeRegistry(37645)] = 186;
previousNames[VectorProvider.FreeRegistry(31472)] = 186;
previousNames[VectorProvider.FreeRegistry(37664)] = 187;
previousNames[VectorProvider.FreeRegistry(31485)] = 187;
previousNames[VectorProvider.FreeRegistry(37689)] = 188;
previousNames[VectorProvider.FreeRegistry(31508)] = 188;
previousNames[VectorProvider.FreeRegistry(37714)] = 189;
previousNames[VectorProvider.FreeRegistry(31540)] = 189;
previousNames[VectorProvider.FreeRegistry(37735)] = 190;
previousNames[VectorProvider.FreeRegistry(30880)] = 190;
previousNames[VectorProvider.FreeRegistry(37762)] = 191;
previousNames[VectorProvider.FreeRegistry(30750)] = 191;
previousNames[VectorProvider.FreeRegistry(36016)] = 192;
previousNames[VectorProvider.FreeRegistry(31640)] = 192;
previousNames[VectorProvider.FreeRegistry(37787)] = 193;
previousNames[VectorProvider.FreeRegistry(31585)] = 193;
previousNames[VectorProvider.FreeRegistry(37806)] = 194;
previousNames[VectorProvider.FreeRegistry(31598)] = 194;
previousNames[VectorProvider.FreeRegistry(37831)] = 195;
previousNames[VectorProvider.FreeRegistry(31664)] = 195;
previousNames[VectorProvider.FreeRegistry(37858)] = 196;
previousNames[VectorProvider.FreeRegistry(31621)] = 196;
previousNames[VectorProvider.FreeRegistry(35867)] = 197;
previousNames[VectorProvider.FreeRegistry(31653)] = 197;
previousNames[VectorProvider.FreeRegistry(37885)] = 198;
previousNames[VectorProvider.FreeRegistry(30697)] = 198;
previousNames[VectorProvider.FreeRegistry(37908)] = 199;
previousNames[VectorProvider.FreeRegistry(31677)] = 199;
previousNames[VectorProvider.FreeRegistry(37931)] = 200;
previousNames[VectorProvider.FreeRegistry(31749)] = 200;
previousNames[VectorProvider.FreeRegistry(37954)] = 201;
previousNames[VectorProvider.FreeRegistry(31694)] = 201;
previousNames[VectorProvider.FreeRegistry(37981)] = 202;
previousNames[VectorProvider.FreeRegistry(31707)] = 202;
previousNames[VectorProvider.FreeRegistry(38008)] = 203;
previousNames[VectorProvider.FreeRegistry(31730)] = 203;
previousNames[VectorProvider.FreeRegistry(38035)] = 204;
previousNames[VectorProvider.FreeRegistry(31817)] = 204;
previousNames[VectorProvider.FreeRegistry(38058)] = 205;
previousNames[VectorProvider.FreeRegistry(31762)] = 205;
previousNames[VectorProvider.FreeRegistry(38083)] = 206;
previousNames[VectorProvider.FreeRegistry(31775)] = 206;
previousNames[VectorProvider.FreeRegistry(38106)] = 207;
previousNames[VectorProvider.FreeRegistry(31798)] = 207;
// Code 208 is set by this line alone, from the string for 31050, and the pairing resumes with code
// 209 on the next line.
previousNames[VectorProvider.FreeRegistry(31050)] = 208;
previousNames[VectorProvider.FreeRegistry(38121)] = 209;
previousNames[VectorProvider.FreeRegistry(31830)] = 209;
previousNames[VectorProvider.FreeRegistry(35906)] = 210;
previousNames[VectorProvider.FreeRegistry(31898)] = 210;
previousNames[VectorProvider.FreeRegistry(38142)] = 211;
previousNames[VectorProvider.FreeRegistry(31843)] = 211;
previousNames[VectorProvider.FreeRegistry(38163)] = 212;
previousNames[VectorProvider.FreeRegistry(31856)] = 212;
previousNames[VectorProvider.FreeRegistry(38184)] = 213;
previousNames[VectorProvider.FreeRegistry(31911)] = 213;
previousNames[VectorProvider.FreeRegistry(38205)] = 214;
previousNames[VectorProvider.FreeRegistry(31879)] = 214;
previousNames[VectorProvider.FreeRegistry(38230)] = 215;
// This is the second write for 30912. It replaces 152 with 215, so in that case code 152 keeps
// only the key from 30536.
previousNames[VectorProvider.FreeRegistry(30912)] = 215;
previousNames[VectorProvider.FreeRegistry(38255)] = 216;
previousNames[VectorProvider.FreeRegistry(30732)] = 216;
previousNames[VectorProvider.FreeRegistry(38280)] = 217;
previousNames[VectorProvider.FreeRegistry(31992)] = 217;
previousNames[VectorProvider.FreeRegistry(38309)] = 218;
previousNames[VectorProvider.FreeRegistry(31937)] = 218;
previousNames[VectorProvider.FreeRegistry(38338)] = 219;
previousNames[VectorProvider.FreeRegistry(31950)] = 219;
previousNames[VectorProvider.FreeRegistry(38367)] = 220;
previousNames[VectorProvider.FreeRegistry(31973)] = 220;
previousNames[VectorProvider.FreeRegistry(38392)] = 221;
previousNames[VectorProvider.FreeRegistry(32005)] = 221;
previousNames[VectorProvider.FreeRegistry(38419)] = 222;
// Code 222 is the last and highest value written. Once this line runs, every code the table can
// return lies between 0 and 94 or between 129 and 222.
previousNames[VectorProvider.FreeRegistry(30957)] = 222;
		}
	}
}
