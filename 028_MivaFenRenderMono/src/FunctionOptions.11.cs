/*
 * Fills the static rootName lookup with string keys mapped to the integers 0 to 222. Each key is
 * whatever TreeNodeList.DisposeToolbox returns for an integer argument. ShowAssistant does all the
 * work in one pass: it creates a fresh Dictionary, then runs 223 indexer assignments in order of
 * ascending value. The indexer overwrites rather than throws, so the order of the assignments
 * decides which value a repeated key keeps. After the method runs, rootName turns each resulting
 * key string back into its number.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
	partial class FunctionOptions : FileSite
	{
		/// <summary>
		/// The method is static, parameterless and void, so its only results are the new rootName
		/// and any effects inside DisposeToolbox. Calling it again replaces the whole dictionary
		/// instead of merging into it, so entries added to rootName elsewhere after one call are
		/// lost on the next.
		/// </summary>
		static void ShowAssistant()
		{

			// The dictionary uses the default string comparer, so lookups are ordinal and
			// case-sensitive. No capacity is given, so the table grows as entries arrive. If
			// DisposeToolbox returned null, the indexer assignment would throw
			// ArgumentNullException and leave rootName holding only the entries set before that
			// line.
			rootName = new Dictionary<string, int>();
			// Values rise by one per line, starting at 0, so each value equals the count of
			// assignment lines above it. The integer argument only selects the key string; the
			// value is fixed by the line's position.
			rootName[TreeNodeList.DisposeToolbox(29100)] = 0;
			rootName[TreeNodeList.DisposeToolbox(29111)] = 1;
			rootName[TreeNodeList.DisposeToolbox(29124)] = 2;
			rootName[TreeNodeList.DisposeToolbox(29141)] = 3;
			rootName[TreeNodeList.DisposeToolbox(29162)] = 4;
			rootName[TreeNodeList.DisposeToolbox(29175)] = 5;
			rootName[TreeNodeList.DisposeToolbox(29190)] = 6;
			// Arguments mostly climb line by line, but not always, as here. The table follows the
			// order of values, not of arguments, so reordering lines by argument would shift no
			// values but could change which value wins for a repeated key.
			rootName[TreeNodeList.DisposeToolbox(29991)] = 7;
			rootName[TreeNodeList.DisposeToolbox(29230)] = 8;
			rootName[TreeNodeList.DisposeToolbox(29249)] = 9;
			rootName[TreeNodeList.DisposeToolbox(29270)] = 10;
			rootName[TreeNodeList.DisposeToolbox(29287)] = 11;
			rootName[TreeNodeList.DisposeToolbox(29296)] = 12;
			rootName[TreeNodeList.DisposeToolbox(29307)] = 13;
			rootName[TreeNodeList.DisposeToolbox(29320)] = 14;
			rootName[TreeNodeList.DisposeToolbox(29333)] = 15;
			rootName[TreeNodeList.DisposeToolbox(29344)] = 16;
			rootName[TreeNodeList.DisposeToolbox(29353)] = 17;
			rootName[TreeNodeList.DisposeToolbox(29360)] = 18;
			rootName[TreeNodeList.DisposeToolbox(29367)] = 19;
			rootName[TreeNodeList.DisposeToolbox(29378)] = 20;
			rootName[TreeNodeList.DisposeToolbox(29387)] = 21;
			rootName[TreeNodeList.DisposeToolbox(29396)] = 22;
			rootName[TreeNodeList.DisposeToolbox(29403)] = 23;
			rootName[TreeNodeList.DisposeToolbox(29414)] = 24;
			rootName[TreeNodeList.DisposeToolbox(29425)] = 25;
			rootName[TreeNodeList.DisposeToolbox(29434)] = 26;
			rootName[TreeNodeList.DisposeToolbox(29445)] = 27;
			rootName[TreeNodeList.DisposeToolbox(29464)] = 28;
			rootName[TreeNodeList.DisposeToolbox(29473)] = 29;
			rootName[TreeNodeList.DisposeToolbox(29484)] = 30;
			rootName[TreeNodeList.DisposeToolbox(29499)] = 31;
			rootName[TreeNodeList.DisposeToolbox(29516)] = 32;
			// The indexer accepts a key equal to one set earlier, whatever argument produced it,
			// and silently replaces the value. Only the last value written for a given string
			// remains, and the count of entries drops by one for each such repeat.
			rootName[TreeNodeList.DisposeToolbox(29521)] = 33;
			rootName[TreeNodeList.DisposeToolbox(29524)] = 34;
			rootName[TreeNodeList.DisposeToolbox(29527)] = 35;
			rootName[TreeNodeList.DisposeToolbox(29530)] = 36;
			rootName[TreeNodeList.DisposeToolbox(29533)] = 37;
			rootName[TreeNodeList.DisposeToolbox(29536)] = 38;
			rootName[TreeNodeList.DisposeToolbox(29539)] = 39;
			rootName[TreeNodeList.DisposeToolbox(29542)] = 40;
			rootName[TreeNodeList.DisposeToolbox(29545)] = 41;
			rootName[TreeNodeList.DisposeToolbox(29548)] = 42;
			rootName[TreeNodeList.DisposeToolbox(29551)] = 43;
			rootName[TreeNodeList.DisposeToolbox(29554)] = 44;
			rootName[TreeNodeList.DisposeToolbox(29557)] = 45;
			rootName[TreeNodeList.DisposeToolbox(29560)] = 46;
			rootName[TreeNodeList.DisposeToolbox(29563)] = 47;
			rootName[TreeNodeList.DisposeToolbox(29566)] = 48;
			rootName[TreeNodeList.DisposeToolbox(29569)] = 49;
			rootName[TreeNodeList.DisposeToolbox(29572)] = 50;
			rootName[TreeNodeList.DisposeToolbox(29575)] = 51;
			rootName[TreeNodeList.DisposeToolbox(29578)] = 52;
			rootName[TreeNodeList.DisposeToolbox(29581)] = 53;
			rootName[TreeNodeList.DisposeToolbox(29584)] = 54;
			rootName[TreeNodeList.DisposeToolbox(29587)] = 55;
			rootName[TreeNodeList.DisposeToolbox(29590)] = 56;
			rootName[TreeNodeList.DisposeToolbox(29593)] = 57;
			rootName[TreeNodeList.DisposeToolbox(29596)] = 58;
			rootName[TreeNodeList.DisposeToolbox(29599)] = 59;
			rootName[TreeNodeList.DisposeToolbox(29622)] = 60;
			rootName[TreeNodeList.DisposeToolbox(29641)] = 61;
			rootName[TreeNodeList.DisposeToolbox(29666)] = 62;
			rootName[TreeNodeList.DisposeToolbox(29689)] = 63;
			rootName[TreeNodeList.DisposeToolbox(30413)] = 64;
			rootName[TreeNodeList.DisposeToolbox(29729)] = 65;
			rootName[TreeNodeList.DisposeToolbox(29732)] = 66;
			rootName[TreeNodeList.DisposeToolbox(29735)] = 67;
			rootName[TreeNodeList.DisposeToolbox(29738)] = 68;
			rootName[TreeNodeList.DisposeToolbox(29741)] = 69;
			rootName[TreeNodeList.DisposeToolbox(29744)] = 70;
			rootName[TreeNodeList.DisposeToolbox(29747)] = 71;
			rootName[TreeNodeList.DisposeToolbox(29750)] = 72;
			rootName[TreeNodeList.DisposeToolbox(29753)] = 73;
			rootName[TreeNodeList.DisposeToolbox(29756)] = 74;
			rootName[TreeNodeList.DisposeToolbox(29759)] = 75;
			rootName[TreeNodeList.DisposeToolbox(29762)] = 76;
			rootName[TreeNodeList.DisposeToolbox(29765)] = 77;
			rootName[TreeNodeList.DisposeToolbox(29768)] = 78;
			rootName[TreeNodeList.DisposeToolbox(29771)] = 79;
			rootName[TreeNodeList.DisposeToolbox(29774)] = 80;
			rootName[TreeNodeList.DisposeToolbox(29777)] = 81;
			rootName[TreeNodeList.DisposeToolbox(29780)] = 82;
			rootName[TreeNodeList.DisposeToolbox(29783)] = 83;
			rootName[TreeNodeList.DisposeToolbox(29786)] = 84;
			rootName[TreeNodeList.DisposeToolbox(29789)] = 85;
			rootName[TreeNodeList.DisposeToolbox(29792)] = 86;
			rootName[TreeNodeList.DisposeToolbox(29795)] = 87;
			rootName[TreeNodeList.DisposeToolbox(29798)] = 88;
			rootName[TreeNodeList.DisposeToolbox(29801)] = 89;
			rootName[TreeNodeList.DisposeToolbox(29804)] = 90;
			rootName[TreeNodeList.DisposeToolbox(29807)] = 91;
			rootName[TreeNodeList.DisposeToolbox(29826)] = 92;
			rootName[TreeNodeList.DisposeToolbox(29833)] = 93;
			rootName[TreeNodeList.DisposeToolbox(29854)] = 94;
			// Argument 30225 first appears here with value 95 and recurs for values 97, 109, 111,
			// 112, 117 and 125. If DisposeToolbox gives the same string for the same argument,
			// each later line overwrites this one, so a lookup of that string never yields 95.
			rootName[TreeNodeList.DisposeToolbox(30225)] = 95;
			rootName[TreeNodeList.DisposeToolbox(36199)] = 96;
			// This is the second use of argument 30225. Under the same-argument assumption it
			// moves the shared key from 95 to 97, and the key is reassigned again further down.
			rootName[TreeNodeList.DisposeToolbox(30225)] = 97;
			rootName[TreeNodeList.DisposeToolbox(30238)] = 98;
			rootName[TreeNodeList.DisposeToolbox(29946)] = 99;
			rootName[TreeNodeList.DisposeToolbox(30267)] = 100;
			rootName[TreeNodeList.DisposeToolbox(30348)] = 101;
			rootName[TreeNodeList.DisposeToolbox(30145)] = 102;
			rootName[TreeNodeList.DisposeToolbox(30158)] = 103;
			rootName[TreeNodeList.DisposeToolbox(30435)] = 104;
			rootName[TreeNodeList.DisposeToolbox(30365)] = 105;
			rootName[TreeNodeList.DisposeToolbox(31459)] = 106;
			rootName[TreeNodeList.DisposeToolbox(30066)] = 107;
			rootName[TreeNodeList.DisposeToolbox(30667)] = 108;
			rootName[TreeNodeList.DisposeToolbox(30225)] = 109;
			rootName[TreeNodeList.DisposeToolbox(31572)] = 110;
			rootName[TreeNodeList.DisposeToolbox(30225)] = 111;
			rootName[TreeNodeList.DisposeToolbox(30225)] = 112;
			rootName[TreeNodeList.DisposeToolbox(29710)] = 113;
			rootName[TreeNodeList.DisposeToolbox(29209)] = 114;
			rootName[TreeNodeList.DisposeToolbox(30014)] = 115;
			rootName[TreeNodeList.DisposeToolbox(30292)] = 116;
			// This is another reuse of argument 30225; value 117 holds for that key only until the
			// assignment for 125.
			rootName[TreeNodeList.DisposeToolbox(30225)] = 117;
			rootName[TreeNodeList.DisposeToolbox(30132)] = 118;
			rootName[TreeNodeList.DisposeToolbox(30600)] = 119;
			rootName[TreeNodeList.DisposeToolbox(30456)] = 120;
			rootName[TreeNodeList.DisposeToolbox(30820)] = 121;
			rootName[TreeNodeList.DisposeToolbox(31924)] = 122;
			rootName[TreeNodeList.DisposeToolbox(30093)] = 123;
			rootName[TreeNodeList.DisposeToolbox(30745)] = 124;
			// This is the last assignment for argument 30225. If equal arguments give equal
			// strings, the shared key finally maps to 125, and none of the earlier values 95, 97,
			// 109, 111, 112 or 117 can be read back through it.
			rootName[TreeNodeList.DisposeToolbox(30225)] = 125;
			rootName[TreeNodeList.DisposeToolbox(32037)] = 126;
			rootName[TreeNodeList.DisposeToolbox(31553)] = 127;
			rootName[TreeNodeList.DisposeToolbox(29875)] = 128;
			rootName[TreeNodeList.DisposeToolbox(29896)] = 129;
			rootName[TreeNodeList.DisposeToolbox(29905)] = 130;
			rootName[TreeNodeList.DisposeToolbox(29974)] = 131;
			rootName[TreeNodeList.DisposeToolbox(29939)] = 132;
			rootName[TreeNodeList.DisposeToolbox(30925)] = 133;
			rootName[TreeNodeList.DisposeToolbox(29959)] = 134;
			rootName[TreeNodeList.DisposeToolbox(30510)] = 135;
			rootName[TreeNodeList.DisposeToolbox(31101)] = 136;
			rootName[TreeNodeList.DisposeToolbox(30618)] = 137;
			rootName[TreeNodeList.DisposeToolbox(30039)] = 138;
			rootName[TreeNodeList.DisposeToolbox(30794)] = 139;
			// Argument 29307 was already used for value 13. If it yields the same string, this
			// line replaces 13 with 140, and no key in rootName maps to 13 afterwards.
			rootName[TreeNodeList.DisposeToolbox(29307)] = 140;
			rootName[TreeNodeList.DisposeToolbox(31018)] = 141;
			rootName[TreeNodeList.DisposeToolbox(30467)] = 142;
			rootName[TreeNodeList.DisposeToolbox(30944)] = 143;
			rootName[TreeNodeList.DisposeToolbox(30861)] = 144;
			rootName[TreeNodeList.DisposeToolbox(30995)] = 145;
			rootName[TreeNodeList.DisposeToolbox(31074)] = 146;
			rootName[TreeNodeList.DisposeToolbox(30424)] = 147;
			rootName[TreeNodeList.DisposeToolbox(30815)] = 148;
			rootName[TreeNodeList.DisposeToolbox(30206)] = 149;
			rootName[TreeNodeList.DisposeToolbox(30177)] = 150;
			rootName[TreeNodeList.DisposeToolbox(30536)] = 151;
			rootName[TreeNodeList.DisposeToolbox(30771)] = 152;
			rootName[TreeNodeList.DisposeToolbox(30672)] = 153;
			rootName[TreeNodeList.DisposeToolbox(30319)] = 154;
			rootName[TreeNodeList.DisposeToolbox(30891)] = 155;
			rootName[TreeNodeList.DisposeToolbox(30846)] = 156;
			rootName[TreeNodeList.DisposeToolbox(30968)] = 157;
			rootName[TreeNodeList.DisposeToolbox(30388)] = 158;
			rootName[TreeNodeList.DisposeToolbox(31175)] = 159;
			rootName[TreeNodeList.DisposeToolbox(31120)] = 160;
			rootName[TreeNodeList.DisposeToolbox(31133)] = 161;
			// Worked lookup: once the method has run, rootName[TreeNodeList.DisposeToolbox(31199)]
			// gives 162, provided no later line produces an equal string. A string never produced
			// here makes the indexer throw KeyNotFoundException, while TryGetValue returns false.
			rootName[TreeNodeList.DisposeToolbox(31199)] = 162;
			rootName[TreeNodeList.DisposeToolbox(31156)] = 163;
			rootName[TreeNodeList.DisposeToolbox(31188)] = 164;
			rootName[TreeNodeList.DisposeToolbox(30613)] = 165;
			rootName[TreeNodeList.DisposeToolbox(31212)] = 166;
			rootName[TreeNodeList.DisposeToolbox(31284)] = 167;
			rootName[TreeNodeList.DisposeToolbox(31229)] = 168;
			rootName[TreeNodeList.DisposeToolbox(31242)] = 169;
			rootName[TreeNodeList.DisposeToolbox(31265)] = 170;
			rootName[TreeNodeList.DisposeToolbox(31352)] = 171;
			rootName[TreeNodeList.DisposeToolbox(31297)] = 172;
			rootName[TreeNodeList.DisposeToolbox(31310)] = 173;
			rootName[TreeNodeList.DisposeToolbox(31333)] = 174;
			rootName[TreeNodeList.DisposeToolbox(30839)] = 175;
			rootName[TreeNodeList.DisposeToolbox(31365)] = 176;
			rootName[TreeNodeList.DisposeToolbox(31433)] = 177;
			rootName[TreeNodeList.DisposeToolbox(31378)] = 178;
			rootName[TreeNodeList.DisposeToolbox(31391)] = 179;
			rootName[TreeNodeList.DisposeToolbox(31446)] = 180;
			rootName[TreeNodeList.DisposeToolbox(31414)] = 181;
			rootName[TreeNodeList.DisposeToolbox(31057)] = 182;
			rootName[TreeNodeList.DisposeToolbox(30654)] = 183;
			rootName[TreeNodeList.DisposeToolbox(31527)] = 184;
			rootName[TreeNodeList.DisposeToolbox(31472)] = 185;
			rootName[TreeNodeList.DisposeToolbox(31485)] = 186;
			rootName[TreeNodeList.DisposeToolbox(31508)] = 187;
			rootName[TreeNodeList.DisposeToolbox(31540)] = 188;
			rootName[TreeNodeList.DisposeToolbox(30880)] = 189;
			rootName[TreeNodeList.DisposeToolbox(30750)] = 190;
			rootName[TreeNodeList.DisposeToolbox(31640)] = 191;
			rootName[TreeNodeList.DisposeToolbox(31585)] = 192;
			rootName[TreeNodeList.DisposeToolbox(31598)] = 193;
			rootName[TreeNodeList.DisposeToolbox(31664)] = 194;
			rootName[TreeNodeList.DisposeToolbox(31621)] = 195;
			rootName[TreeNodeList.DisposeToolbox(31653)] = 196;
			rootName[TreeNodeList.DisposeToolbox(30697)] = 197;
			rootName[TreeNodeList.DisposeToolbox(31677)] = 198;
			rootName[TreeNodeList.DisposeToolbox(31749)] = 199;
			rootName[TreeNodeList.DisposeToolbox(31694)] = 200;
			rootName[TreeNodeList.DisposeToolbox(31707)] = 201;
			rootName[TreeNodeList.DisposeToolbox(31730)] = 202;
			rootName[TreeNodeList.DisposeToolbox(31817)] = 203;
			rootName[TreeNodeList.DisposeToolbox(31762)] = 204;
			rootName[TreeNodeList.DisposeToolbox(31775)] = 205;
			rootName[TreeNodeList.DisposeToolbox(31798)] = 206;
			rootName[TreeNodeList.DisposeToolbox(31050)] = 207;
			rootName[TreeNodeList.DisposeToolbox(31830)] = 208;
			rootName[TreeNodeList.DisposeToolbox(31898)] = 209;
			// The values stay consecutive to the end with no gaps in the sequence of writes. Gaps
			// appear only in what can be read back, where an overwritten key hides its earlier
			// numbers.
			rootName[TreeNodeList.DisposeToolbox(31843)] = 210;
			rootName[TreeNodeList.DisposeToolbox(31856)] = 211;
			rootName[TreeNodeList.DisposeToolbox(31911)] = 212;
			rootName[TreeNodeList.DisposeToolbox(31879)] = 213;
			rootName[TreeNodeList.DisposeToolbox(30912)] = 214;
			rootName[TreeNodeList.DisposeToolbox(30732)] = 215;
			rootName[TreeNodeList.DisposeToolbox(31992)] = 216;
			rootName[TreeNodeList.DisposeToolbox(31937)] = 217;
			rootName[TreeNodeList.DisposeToolbox(31950)] = 218;
			rootName[TreeNodeList.DisposeToolbox(31973)] = 219;
			rootName[TreeNodeList.DisposeToolbox(32005)] = 220;
			rootName[TreeNodeList.DisposeToolbox(30957)] = 221;
			// This final write gives value 222. rootName holds at most 223 entries. If equal
			// arguments give equal strings, the six repeats of 30225 and the one repeat of 29307
			// bring the count to at most 216, and fewer still if distinct arguments produce equal
			// strings.
			rootName[TreeNodeList.DisposeToolbox(32018)] = 222;
		}
	}
}
