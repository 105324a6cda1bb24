#pragma warning disable 108

namespace MivaFen.Render.Mono {

	internal partial class MenuConverter : DiskStack {

		/// <summary>
		/// Rebuilds outputPosition from scratch. A fresh dictionary replaces whatever the field
		/// held, so entries that other code added since the last call are dropped, and any code
		/// still holding the previous dictionary keeps reading that old object. Values are simply
		/// line order, so inserting or removing a line in the middle means renumbering every value
		/// after it.
		/// </summary>
		private static void RebuildOptions ()
		{
			// The dictionary uses the default string comparer, which compares ordinally and
			// case-sensitively, so a lookup must use exactly the string ExitXmlFile returns.
			// Indexing with a string that is not in the table throws KeyNotFoundException, while
			// TryGetValue returns false.
			outputPosition = new System.Collections.Generic.Dictionary<string, int> ();
			// Each pair is stored through the indexer, not Add, so a key equal to one already
			// stored replaces the earlier value instead of throwing ArgumentException. Example:
			// the string from ExitXmlFile(29100) maps to 0, so a lookup with that string yields 0.
			outputPosition [StreamSet.ExitXmlFile (29100)] = 0;
			outputPosition [StreamSet.ExitXmlFile (29111)] = 1;
			outputPosition [StreamSet.ExitXmlFile (29124)] = 2;
			outputPosition [StreamSet.ExitXmlFile (29141)] = 3;
			outputPosition [StreamSet.ExitXmlFile (29162)] = 4;
			outputPosition [StreamSet.ExitXmlFile (29175)] = 5;
			outputPosition [StreamSet.ExitXmlFile (29190)] = 6;
			// The arguments rise in order around this line except for this one. Positions still
			// follow line order, so this key gets 7 whatever its argument is.
			outputPosition [StreamSet.ExitXmlFile (29991)] = 7;
			outputPosition [StreamSet.ExitXmlFile (29230)] = 8;
			outputPosition [StreamSet.ExitXmlFile (29249)] = 9;
			outputPosition [StreamSet.ExitXmlFile (29270)] = 10;
			outputPosition [StreamSet.ExitXmlFile (29287)] = 11;
			outputPosition [StreamSet.ExitXmlFile (29296)] = 12;
			outputPosition [StreamSet.ExitXmlFile (29307)] = 13;
			outputPosition [StreamSet.ExitXmlFile (29320)] = 14;
			outputPosition [StreamSet.ExitXmlFile (29333)] = 15;
			outputPosition [StreamSet.ExitXmlFile (29344)] = 16;
			outputPosition [StreamSet.ExitXmlFile (29353)] = 17;
			outputPosition [StreamSet.ExitXmlFile (29360)] = 18;
			outputPosition [StreamSet.ExitXmlFile (29367)] = 19;
			outputPosition [StreamSet.ExitXmlFile (29378)] = 20;
			outputPosition [StreamSet.ExitXmlFile (29387)] = 21;
			outputPosition [StreamSet.ExitXmlFile (29396)] = 22;
			outputPosition [StreamSet.ExitXmlFile (29403)] = 23;
			outputPosition [StreamSet.ExitXmlFile (29414)] = 24;
			outputPosition [StreamSet.ExitXmlFile (29425)] = 25;
			outputPosition [StreamSet.ExitXmlFile (29434)] = 26;
			outputPosition [StreamSet.ExitXmlFile (29445)] = 27;
			outputPosition [StreamSet.ExitXmlFile (29464)] = 28;
			outputPosition [StreamSet.ExitXmlFile (29473)] = 29;
			outputPosition [StreamSet.ExitXmlFile (29484)] = 30;
			outputPosition [StreamSet.ExitXmlFile (29499)] = 31;
			outputPosition [StreamSet.ExitXmlFile (29516)] = 32;
			// From here through position 59 the arguments step by 3 while positions step by 1, so
			// position = 33 + (argument - 29521) / 3. For example, 29536 gives 33 + 15 / 3 = 38,
			// and 29599 gives 33 + 26 = 59.
			outputPosition [StreamSet.ExitXmlFile (29521)] = 33;
			outputPosition [StreamSet.ExitXmlFile (29524)] = 34;
			outputPosition [StreamSet.ExitXmlFile (29527)] = 35;
			outputPosition [StreamSet.ExitXmlFile (29530)] = 36;
			outputPosition [StreamSet.ExitXmlFile (29533)] = 37;
			outputPosition [StreamSet.ExitXmlFile (29536)] = 38;
			outputPosition [StreamSet.ExitXmlFile (29539)] = 39;
			outputPosition [StreamSet.ExitXmlFile (29542)] = 40;
			outputPosition [StreamSet.ExitXmlFile (29545)] = 41;
			outputPosition [StreamSet.ExitXmlFile (29548)] = 42;
			outputPosition [StreamSet.ExitXmlFile (29551)] = 43;
			outputPosition [StreamSet.ExitXmlFile (29554)] = 44;
			outputPosition [StreamSet.ExitXmlFile (29557)] = 45;
			outputPosition [StreamSet.ExitXmlFile (29560)] = 46;
			outputPosition [StreamSet.ExitXmlFile (29563)] = 47;
			outputPosition [StreamSet.ExitXmlFile (29566)] = 48;
			outputPosition [StreamSet.ExitXmlFile (29569)] = 49;
			outputPosition [StreamSet.ExitXmlFile (29572)] = 50;
			outputPosition [StreamSet.ExitXmlFile (29575)] = 51;
			outputPosition [StreamSet.ExitXmlFile (29578)] = 52;
			outputPosition [StreamSet.ExitXmlFile (29581)] = 53;
			outputPosition [StreamSet.ExitXmlFile (29584)] = 54;
			outputPosition [StreamSet.ExitXmlFile (29587)] = 55;
			outputPosition [StreamSet.ExitXmlFile (29590)] = 56;
			outputPosition [StreamSet.ExitXmlFile (29593)] = 57;
			outputPosition [StreamSet.ExitXmlFile (29596)] = 58;
			outputPosition [StreamSet.ExitXmlFile (29599)] = 59;
			outputPosition [StreamSet.ExitXmlFile (29622)] = 60;
			outputPosition [StreamSet.ExitXmlFile (29641)] = 61;
			outputPosition [StreamSet.ExitXmlFile (29666)] = 62;
			outputPosition [StreamSet.ExitXmlFile (29689)] = 63;
			outputPosition [StreamSet.ExitXmlFile (30413)] = 64;
			// After the out-of-sequence 30413 at 64, a second run of steps by 3 starts: position =
			// 65 + (argument - 29729) / 3, so 29807 gives 65 + 78 / 3 = 91.
			outputPosition [StreamSet.ExitXmlFile (29729)] = 65;
			outputPosition [StreamSet.ExitXmlFile (29732)] = 66;
			outputPosition [StreamSet.ExitXmlFile (29735)] = 67;
			outputPosition [StreamSet.ExitXmlFile (29738)] = 68;
			outputPosition [StreamSet.ExitXmlFile (29741)] = 69;
			outputPosition [StreamSet.ExitXmlFile (29744)] = 70;
			outputPosition [StreamSet.ExitXmlFile (29747)] = 71;
			outputPosition [StreamSet.ExitXmlFile (29750)] = 72;
			outputPosition [StreamSet.ExitXmlFile (29753)] = 73;
			outputPosition [StreamSet.ExitXmlFile (29756)] = 74;
			outputPosition [StreamSet.ExitXmlFile (29759)] = 75;
			outputPosition [StreamSet.ExitXmlFile (29762)] = 76;
			outputPosition [StreamSet.ExitXmlFile (29765)] = 77;
			outputPosition [StreamSet.ExitXmlFile (29768)] = 78;
			outputPosition [StreamSet.ExitXmlFile (29771)] = 79;
			outputPosition [StreamSet.ExitXmlFile (29774)] = 80;
			outputPosition [StreamSet.ExitXmlFile (29777)] = 81;
			outputPosition [StreamSet.ExitXmlFile (29780)] = 82;
			outputPosition [StreamSet.ExitXmlFile (29783)] = 83;
			outputPosition [StreamSet.ExitXmlFile (29786)] = 84;
			outputPosition [StreamSet.ExitXmlFile (29789)] = 85;
			outputPosition [StreamSet.ExitXmlFile (29792)] = 86;
			outputPosition [StreamSet.ExitXmlFile (29795)] = 87;
			outputPosition [StreamSet.ExitXmlFile (29798)] = 88;
			outputPosition [StreamSet.ExitXmlFile (29801)] = 89;
			outputPosition [StreamSet.ExitXmlFile (29804)] = 90;
			outputPosition [StreamSet.ExitXmlFile (29807)] = 91;
			outputPosition [StreamSet.ExitXmlFile (29826)] = 92;
			outputPosition [StreamSet.ExitXmlFile (29833)] = 93;
			outputPosition [StreamSet.ExitXmlFile (29854)] = 94;
			// ExitXmlFile(30225) is passed here and again for positions 97, 109, 111, 112, 117 and
			// 125. If those calls return equal strings, each assignment overwrites the one before
			// and the key ends up mapped to 125, the last of them. In that case no key holds 95,
			// 97, 109, 111, 112 or 117 as its value.
			outputPosition [StreamSet.ExitXmlFile (30225)] = 95;
			outputPosition [StreamSet.ExitXmlFile (36199)] = 96;
			outputPosition [StreamSet.ExitXmlFile (30225)] = 97;
			outputPosition [StreamSet.ExitXmlFile (30238)] = 98;
			outputPosition [StreamSet.ExitXmlFile (29946)] = 99;
			outputPosition [StreamSet.ExitXmlFile (30267)] = 100;
			outputPosition [StreamSet.ExitXmlFile (30348)] = 101;
			outputPosition [StreamSet.ExitXmlFile (30145)] = 102;
			outputPosition [StreamSet.ExitXmlFile (30158)] = 103;
			outputPosition [StreamSet.ExitXmlFile (30435)] = 104;
			outputPosition [StreamSet.ExitXmlFile (30365)] = 105;
			outputPosition [StreamSet.ExitXmlFile (31459)] = 106;
			outputPosition [StreamSet.ExitXmlFile (30066)] = 107;
			outputPosition [StreamSet.ExitXmlFile (30667)] = 108;
			outputPosition [StreamSet.ExitXmlFile (30225)] = 109;
			outputPosition [StreamSet.ExitXmlFile (31572)] = 110;
			outputPosition [StreamSet.ExitXmlFile (30225)] = 111;
			outputPosition [StreamSet.ExitXmlFile (30225)] = 112;
			outputPosition [StreamSet.ExitXmlFile (29710)] = 113;
			outputPosition [StreamSet.ExitXmlFile (29209)] = 114;
			outputPosition [StreamSet.ExitXmlFile (30014)] = 115;
			outputPosition [StreamSet.ExitXmlFile (30292)] = 116;
			outputPosition [StreamSet.ExitXmlFile (30225)] = 117;
			outputPosition [StreamSet.ExitXmlFile (30132)] = 118;
			outputPosition [StreamSet.ExitXmlFile (30600)] = 119;
			outputPosition [StreamSet.ExitXmlFile (30456)] = 120;
			outputPosition [StreamSet.ExitXmlFile (30820)] = 121;
			outputPosition [StreamSet.ExitXmlFile (31924)] = 122;
			outputPosition [StreamSet.ExitXmlFile (30093)] = 123;
			outputPosition [StreamSet.ExitXmlFile (30745)] = 124;
			// This is the last assignment that uses 30225. When that call returns the same string
			// as the earlier ones, this line decides the stored value, so moving or deleting it
			// changes what that key maps to.
			outputPosition [StreamSet.ExitXmlFile (30225)] = 125;
			outputPosition [StreamSet.ExitXmlFile (32037)] = 126;
			outputPosition [StreamSet.ExitXmlFile (31553)] = 127;
			// From this point on the arguments follow no order, so a key's position can only be
			// read from its line. It cannot be computed from its argument.
			outputPosition [StreamSet.ExitXmlFile (29875)] = 128;
			outputPosition [StreamSet.ExitXmlFile (29896)] = 129;
			outputPosition [StreamSet.ExitXmlFile (29905)] = 130;
			outputPosition [StreamSet.ExitXmlFile (29974)] = 131;
			outputPosition [StreamSet.ExitXmlFile (29939)] = 132;
			outputPosition [StreamSet.ExitXmlFile (30925)] = 133;
			outputPosition [StreamSet.ExitXmlFile (29959)] = 134;
			outputPosition [StreamSet.ExitXmlFile (30510)] = 135;
			outputPosition [StreamSet.ExitXmlFile (31101)] = 136;
			outputPosition [StreamSet.ExitXmlFile (30618)] = 137;
			outputPosition [StreamSet.ExitXmlFile (30039)] = 138;
			outputPosition [StreamSet.ExitXmlFile (30794)] = 139;
			outputPosition [StreamSet.ExitXmlFile (31039)] = 140;
			outputPosition [StreamSet.ExitXmlFile (31018)] = 141;
			outputPosition [StreamSet.ExitXmlFile (30467)] = 142;
			outputPosition [StreamSet.ExitXmlFile (30944)] = 143;
			outputPosition [StreamSet.ExitXmlFile (30861)] = 144;
			outputPosition [StreamSet.ExitXmlFile (30995)] = 145;
			outputPosition [StreamSet.ExitXmlFile (31074)] = 146;
			outputPosition [StreamSet.ExitXmlFile (30424)] = 147;
			outputPosition [StreamSet.ExitXmlFile (30815)] = 148;
			outputPosition [StreamSet.ExitXmlFile (30206)] = 149;
			outputPosition [StreamSet.ExitXmlFile (30177)] = 150;
			outputPosition [StreamSet.ExitXmlFile (30536)] = 151;
			outputPosition [StreamSet.ExitXmlFile (30771)] = 152;
			outputPosition [StreamSet.ExitXmlFile (30672)] = 153;
			outputPosition [StreamSet.ExitXmlFile (30319)] = 154;
			outputPosition [StreamSet.ExitXmlFile (30891)] = 155;
			outputPosition [StreamSet.ExitXmlFile (30846)] = 156;
			outputPosition [StreamSet.ExitXmlFile (30968)] = 157;
			outputPosition [StreamSet.ExitXmlFile (30388)] = 158;
			outputPosition [StreamSet.ExitXmlFile (31175)] = 159;
			outputPosition [StreamSet.ExitXmlFile (31120)] = 160;
			outputPosition [StreamSet.ExitXmlFile (31133)] = 161;
			outputPosition [StreamSet.ExitXmlFile (31199)] = 162;
			outputPosition [StreamSet.ExitXmlFile (31156)] = 163;
			outputPosition [StreamSet.ExitXmlFile (31188)] = 164;
			outputPosition [StreamSet.ExitXmlFile (30613)] = 165;
			outputPosition [StreamSet.ExitXmlFile (31212)] = 166;
			outputPosition [StreamSet.ExitXmlFile (31284)] = 167;
			outputPosition [StreamSet.ExitXmlFile (31229)] = 168;
			outputPosition [StreamSet.ExitXmlFile (31242)] = 169;
			outputPosition [StreamSet.ExitXmlFile (31265)] = 170;
			outputPosition [StreamSet.ExitXmlFile (31352)] = 171;
			outputPosition [StreamSet.ExitXmlFile (31297)] = 172;
			outputPosition [StreamSet.ExitXmlFile (31310)] = 173;
			outputPosition [StreamSet.ExitXmlFile (31333)] = 174;
			outputPosition [StreamSet.ExitXmlFile (30839)] = 175;
			outputPosition [StreamSet.ExitXmlFile (31365)] = 176;
			outputPosition [StreamSet.ExitXmlFile (31433)] = 177;
			outputPosition [StreamSet.ExitXmlFile (31378)] = 178;
			outputPosition [StreamSet.ExitXmlFile (31391)] = 179;
			outputPosition [StreamSet.ExitXmlFile (31446)] = 180;
			outputPosition [StreamSet.ExitXmlFile (31414)] = 181;
			outputPosition [StreamSet.ExitXmlFile (31057)] = 182;
			outputPosition [StreamSet.ExitXmlFile (30654)] = 183;
			outputPosition [StreamSet.ExitXmlFile (31527)] = 184;
			outputPosition [StreamSet.ExitXmlFile (31472)] = 185;
			outputPosition [StreamSet.ExitXmlFile (31485)] = 186;
			outputPosition [StreamSet.ExitXmlFile (31508)] = 187;
			outputPosition [StreamSet.ExitXmlFile (31540)] = 188;
			outputPosition [StreamSet.ExitXmlFile (30880)] = 189;
			outputPosition [StreamSet.ExitXmlFile (30750)] = 190;
			outputPosition [StreamSet.ExitXmlFile (31640)] = 191;
			outputPosition [StreamSet.ExitXmlFile (31585)] = 192;
			outputPosition [StreamSet.ExitXmlFile (31598)] = 193;
			outputPosition [StreamSet.ExitXmlFile (31664)] = 194;
			outputPosition [StreamSet.ExitXmlFile (31621)] = 195;
			outputPosition [StreamSet.ExitXmlFile (31653)] = 196;
			outputPosition [StreamSet.ExitXmlFile (30697)] = 197;
			outputPosition [StreamSet.ExitXmlFile (31677)] = 198;
			outputPosition [StreamSet.ExitXmlFile (31749)] = 199;
			outputPosition [StreamSet.ExitXmlFile (31694)] = 200;
			outputPosition [StreamSet.ExitXmlFile (31707)] = 201;
			outputPosition [StreamSet.ExitXmlFile (31730)] = 202;
			outputPosition [StreamSet.ExitXmlFile (31817)] = 203;
			outputPosition [StreamSet.ExitXmlFile (31762)] = 204;
			outputPosition [StreamSet.ExitXmlFile (31775)] = 205;
			outputPosition [StreamSet.ExitXmlFile (31798)] = 206;
			outputPosition [StreamSet.ExitXmlFile (31050)] = 207;
			outputPosition [StreamSet.ExitXmlFile (31830)] = 208;
			outputPosition [StreamSet.ExitXmlFile (31898)] = 209;
			outputPosition [StreamSet.ExitXmlFile (31843)] = 210;
			outputPosition [StreamSet.ExitXmlFile (31856)] = 211;
			outputPosition [StreamSet.ExitXmlFile (31911)] = 212;
			outputPosition [StreamSet.ExitXmlFile (31879)] = 213;
			outputPosition [StreamSet.ExitXmlFile (30912)] = 214;
			outputPosition [StreamSet.ExitXmlFile (30732)] = 215;
			outputPosition [StreamSet.ExitXmlFile (31992)] = 216;
			outputPosition [StreamSet.ExitXmlFile (31937)] = 217;
			outputPosition [StreamSet.ExitXmlFile (31950)] = 218;
			outputPosition [StreamSet.ExitXmlFile (31973)] = 219;
			outputPosition [StreamSet.ExitXmlFile (32005)] = 220;
			outputPosition [StreamSet.ExitXmlFile (30957)] = 221;
			// Position 222 is the highest value stored. The table's Count is 223 only if all 223
			// keys differ; each assignment that reuses an existing key lowers it by one.
			outputPosition [StreamSet.ExitXmlFile (32018)] = 222;
		}
	}
}
