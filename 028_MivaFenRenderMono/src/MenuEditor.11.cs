/*
 * Builds a lookup table that maps strings produced by ServerEventArgs.ShowConfig to small
 * integers, so other MenuEditor code can turn such a string into a position number through the
 * shared static field childQuery. DeployOutline creates a new Dictionary and stores it in
 * childQuery at once. It then fills the dictionary with 223 assignments whose values run from 0 to
 * 222 in statement order. Every entry is written with the indexer rather than Add, so a repeated
 * key does not throw; the later write replaces the earlier value. The order of the statements
 * therefore decides which number a repeated key ends up with, and lookups through childQuery
 * depend on this method having run first.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Mono {
	internal partial class MenuEditor : ToolbarProvider {
		/// <summary>
		/// Its only effect is to replace childQuery with a newly filled table. Calling it again
		/// discards the previous dictionary and rebuilds the same mapping from scratch. Code still
		/// holding a reference to the old dictionary keeps seeing the old object.
		/// </summary>
		static void DeployOutline ()
        {
            // The new dictionary is stored in childQuery before any entry is added. If a
            // ShowConfig call throws, or returns null (which makes the indexer throw
            // ArgumentNullException), childQuery keeps only the entries written so far. The
            // default string comparer is used, so keys match ordinally and case-sensitively.
            childQuery = new Dictionary<string, int>();
            // Each key is whatever string ShowConfig returns for the given number. The value is
            // the entry's position in this sequence, starting at 0 here and rising by one per
            // statement.
            childQuery[ServerEventArgs.ShowConfig(29100)] = 0;
            childQuery[ServerEventArgs.ShowConfig(29111)] = 1;
            childQuery[ServerEventArgs.ShowConfig(29124)] = 2;
            childQuery[ServerEventArgs.ShowConfig(29141)] = 3;
            childQuery[ServerEventArgs.ShowConfig(29162)] = 4;
            childQuery[ServerEventArgs.ShowConfig(29175)] = 5;
            childQuery[ServerEventArgs.ShowConfig(29190)] = 6;
            childQuery[ServerEventArgs.ShowConfig(29991)] = 7;
            childQuery[ServerEventArgs.ShowConfig(29230)] = 8;
            childQuery[ServerEventArgs.ShowConfig(29249)] = 9;
            childQuery[ServerEventArgs.ShowConfig(29270)] = 10;
            childQuery[ServerEventArgs.ShowConfig(29287)] = 11;
            childQuery[ServerEventArgs.ShowConfig(29296)] = 12;
            // This key is written again further down with the value 140. Assuming ShowConfig
            // returns the same string for the same argument, that later write replaces 13, so a
            // lookup yields 140 and no key is left mapped to 13.
            childQuery[ServerEventArgs.ShowConfig(29307)] = 13;
            childQuery[ServerEventArgs.ShowConfig(29320)] = 14;
            childQuery[ServerEventArgs.ShowConfig(29333)] = 15;
            childQuery[ServerEventArgs.ShowConfig(29344)] = 16;
            childQuery[ServerEventArgs.ShowConfig(29353)] = 17;
            childQuery[ServerEventArgs.ShowConfig(29360)] = 18;
            childQuery[ServerEventArgs.ShowConfig(29367)] = 19;
            childQuery[ServerEventArgs.ShowConfig(29378)] = 20;
            childQuery[ServerEventArgs.ShowConfig(29387)] = 21;
            childQuery[ServerEventArgs.ShowConfig(29396)] = 22;
            childQuery[ServerEventArgs.ShowConfig(29403)] = 23;
            childQuery[ServerEventArgs.ShowConfig(29414)] = 24;
            childQuery[ServerEventArgs.ShowConfig(29425)] = 25;
            childQuery[ServerEventArgs.ShowConfig(29434)] = 26;
            childQuery[ServerEventArgs.ShowConfig(29445)] = 27;
            childQuery[ServerEventArgs.ShowConfig(29464)] = 28;
            childQuery[ServerEventArgs.ShowConfig(29473)] = 29;
            childQuery[ServerEventArgs.ShowConfig(29484)] = 30;
            childQuery[ServerEventArgs.ShowConfig(29499)] = 31;
            childQuery[ServerEventArgs.ShowConfig(29516)] = 32;
            childQuery[ServerEventArgs.ShowConfig(29521)] = 33;
            childQuery[ServerEventArgs.ShowConfig(29524)] = 34;
            childQuery[ServerEventArgs.ShowConfig(29527)] = 35;
            childQuery[ServerEventArgs.ShowConfig(29530)] = 36;
            childQuery[ServerEventArgs.ShowConfig(29533)] = 37;
            childQuery[ServerEventArgs.ShowConfig(29536)] = 38;
            childQuery[ServerEventArgs.ShowConfig(29539)] = 39;
            childQuery[ServerEventArgs.ShowConfig(29542)] = 40;
            childQuery[ServerEventArgs.ShowConfig(29545)] = 41;
            childQuery[ServerEventArgs.ShowConfig(29548)] = 42;
            childQuery[ServerEventArgs.ShowConfig(29551)] = 43;
            childQuery[ServerEventArgs.ShowConfig(29554)] = 44;
            childQuery[ServerEventArgs.ShowConfig(29557)] = 45;
            childQuery[ServerEventArgs.ShowConfig(29560)] = 46;
            childQuery[ServerEventArgs.ShowConfig(29563)] = 47;
            childQuery[ServerEventArgs.ShowConfig(29566)] = 48;
            childQuery[ServerEventArgs.ShowConfig(29569)] = 49;
            childQuery[ServerEventArgs.ShowConfig(29572)] = 50;
            childQuery[ServerEventArgs.ShowConfig(29575)] = 51;
            childQuery[ServerEventArgs.ShowConfig(29578)] = 52;
            childQuery[ServerEventArgs.ShowConfig(29581)] = 53;
            childQuery[ServerEventArgs.ShowConfig(29584)] = 54;
            childQuery[ServerEventArgs.ShowConfig(29587)] = 55;
            childQuery[ServerEventArgs.ShowConfig(29590)] = 56;
            childQuery[ServerEventArgs.ShowConfig(29593)] = 57;
            childQuery[ServerEventArgs.ShowConfig(29596)] = 58;
            childQuery[ServerEventArgs.ShowConfig(29599)] = 59;
            childQuery[ServerEventArgs.ShowConfig(29622)] = 60;
            childQuery[ServerEventArgs.ShowConfig(29641)] = 61;
            childQuery[ServerEventArgs.ShowConfig(29666)] = 62;
            childQuery[ServerEventArgs.ShowConfig(29689)] = 63;
            // The arguments passed to ShowConfig do not follow the value order. Values are
            // numbered by statement position alone, so an entry placed in the middle would mean
            // renumbering every later value to keep the sequence.
            childQuery[ServerEventArgs.ShowConfig(30413)] = 64;
            childQuery[ServerEventArgs.ShowConfig(29729)] = 65;
            childQuery[ServerEventArgs.ShowConfig(29732)] = 66;
            childQuery[ServerEventArgs.ShowConfig(29735)] = 67;
            childQuery[ServerEventArgs.ShowConfig(29738)] = 68;
            childQuery[ServerEventArgs.ShowConfig(29741)] = 69;
            childQuery[ServerEventArgs.ShowConfig(29744)] = 70;
            childQuery[ServerEventArgs.ShowConfig(29747)] = 71;
            childQuery[ServerEventArgs.ShowConfig(29750)] = 72;
            childQuery[ServerEventArgs.ShowConfig(29753)] = 73;
            childQuery[ServerEventArgs.ShowConfig(29756)] = 74;
            childQuery[ServerEventArgs.ShowConfig(29759)] = 75;
            childQuery[ServerEventArgs.ShowConfig(29762)] = 76;
            childQuery[ServerEventArgs.ShowConfig(29765)] = 77;
            childQuery[ServerEventArgs.ShowConfig(29768)] = 78;
            childQuery[ServerEventArgs.ShowConfig(29771)] = 79;
            childQuery[ServerEventArgs.ShowConfig(29774)] = 80;
            childQuery[ServerEventArgs.ShowConfig(29777)] = 81;
            childQuery[ServerEventArgs.ShowConfig(29780)] = 82;
            childQuery[ServerEventArgs.ShowConfig(29783)] = 83;
            childQuery[ServerEventArgs.ShowConfig(29786)] = 84;
            childQuery[ServerEventArgs.ShowConfig(29789)] = 85;
            childQuery[ServerEventArgs.ShowConfig(29792)] = 86;
            childQuery[ServerEventArgs.ShowConfig(29795)] = 87;
            childQuery[ServerEventArgs.ShowConfig(29798)] = 88;
            childQuery[ServerEventArgs.ShowConfig(29801)] = 89;
            childQuery[ServerEventArgs.ShowConfig(29804)] = 90;
            childQuery[ServerEventArgs.ShowConfig(29807)] = 91;
            childQuery[ServerEventArgs.ShowConfig(29826)] = 92;
            childQuery[ServerEventArgs.ShowConfig(29833)] = 93;
            childQuery[ServerEventArgs.ShowConfig(29854)] = 94;
            // The argument 30225 appears seven times in this method, with values 95, 97, 109, 111,
            // 112, 117 and finally 125. If equal arguments give equal strings, only the last write
            // survives. That key maps to 125, and the six earlier numbers end with no key pointing
            // at them.
            childQuery[ServerEventArgs.ShowConfig(30225)] = 95;
            childQuery[ServerEventArgs.ShowConfig(36199)] = 96;
            // Same argument as the write just above, so this replaces 95 with 97 for that key, and
            // this value is itself replaced later.
            childQuery[ServerEventArgs.ShowConfig(30225)] = 97;
            childQuery[ServerEventArgs.ShowConfig(30238)] = 98;
            childQuery[ServerEventArgs.ShowConfig(29946)] = 99;
            childQuery[ServerEventArgs.ShowConfig(30267)] = 100;
            childQuery[ServerEventArgs.ShowConfig(30348)] = 101;
            childQuery[ServerEventArgs.ShowConfig(30145)] = 102;
            childQuery[ServerEventArgs.ShowConfig(30158)] = 103;
            childQuery[ServerEventArgs.ShowConfig(30435)] = 104;
            childQuery[ServerEventArgs.ShowConfig(30365)] = 105;
            childQuery[ServerEventArgs.ShowConfig(31459)] = 106;
            childQuery[ServerEventArgs.ShowConfig(30066)] = 107;
            childQuery[ServerEventArgs.ShowConfig(30667)] = 108;
            // Third write for the 30225 key, replacing 97 with 109. The next two writes for it,
            // 111 and 112, follow immediately below.
            childQuery[ServerEventArgs.ShowConfig(30225)] = 109;
            childQuery[ServerEventArgs.ShowConfig(31572)] = 110;
            childQuery[ServerEventArgs.ShowConfig(30225)] = 111;
            childQuery[ServerEventArgs.ShowConfig(30225)] = 112;
            childQuery[ServerEventArgs.ShowConfig(29710)] = 113;
            childQuery[ServerEventArgs.ShowConfig(29209)] = 114;
            childQuery[ServerEventArgs.ShowConfig(30014)] = 115;
            childQuery[ServerEventArgs.ShowConfig(30292)] = 116;
            // Sixth write for the 30225 key, replacing 112 with 117. One more write for this key
            // follows.
            childQuery[ServerEventArgs.ShowConfig(30225)] = 117;
            childQuery[ServerEventArgs.ShowConfig(30132)] = 118;
            childQuery[ServerEventArgs.ShowConfig(30600)] = 119;
            childQuery[ServerEventArgs.ShowConfig(30456)] = 120;
            childQuery[ServerEventArgs.ShowConfig(30820)] = 121;
            childQuery[ServerEventArgs.ShowConfig(31924)] = 122;
            childQuery[ServerEventArgs.ShowConfig(30093)] = 123;
            childQuery[ServerEventArgs.ShowConfig(30745)] = 124;
            // Last write for the 30225 key, so 125 is the value a lookup returns for it.
            childQuery[ServerEventArgs.ShowConfig(30225)] = 125;
            childQuery[ServerEventArgs.ShowConfig(32037)] = 126;
            childQuery[ServerEventArgs.ShowConfig(31553)] = 127;
            childQuery[ServerEventArgs.ShowConfig(29875)] = 128;
            childQuery[ServerEventArgs.ShowConfig(29896)] = 129;
            childQuery[ServerEventArgs.ShowConfig(29905)] = 130;
            childQuery[ServerEventArgs.ShowConfig(29974)] = 131;
            childQuery[ServerEventArgs.ShowConfig(29939)] = 132;
            childQuery[ServerEventArgs.ShowConfig(30925)] = 133;
            childQuery[ServerEventArgs.ShowConfig(29959)] = 134;
            childQuery[ServerEventArgs.ShowConfig(30510)] = 135;
            childQuery[ServerEventArgs.ShowConfig(31101)] = 136;
            childQuery[ServerEventArgs.ShowConfig(30618)] = 137;
            childQuery[ServerEventArgs.ShowConfig(30039)] = 138;
            childQuery[ServerEventArgs.ShowConfig(30794)] = 139;
            // Second write for the key that was given 13 near the start. Because this one runs
            // later it wins, and the key ends mapped to 140.
            childQuery[ServerEventArgs.ShowConfig(29307)] = 140;
            childQuery[ServerEventArgs.ShowConfig(31018)] = 141;
            childQuery[ServerEventArgs.ShowConfig(30467)] = 142;
            childQuery[ServerEventArgs.ShowConfig(30944)] = 143;
            childQuery[ServerEventArgs.ShowConfig(30861)] = 144;
            childQuery[ServerEventArgs.ShowConfig(30995)] = 145;
            childQuery[ServerEventArgs.ShowConfig(31074)] = 146;
            childQuery[ServerEventArgs.ShowConfig(30424)] = 147;
            childQuery[ServerEventArgs.ShowConfig(30815)] = 148;
            childQuery[ServerEventArgs.ShowConfig(30206)] = 149;
            childQuery[ServerEventArgs.ShowConfig(30177)] = 150;
            childQuery[ServerEventArgs.ShowConfig(30536)] = 151;
            childQuery[ServerEventArgs.ShowConfig(30771)] = 152;
            childQuery[ServerEventArgs.ShowConfig(30672)] = 153;
            childQuery[ServerEventArgs.ShowConfig(30319)] = 154;
            childQuery[ServerEventArgs.ShowConfig(30891)] = 155;
            childQuery[ServerEventArgs.ShowConfig(30846)] = 156;
            childQuery[ServerEventArgs.ShowConfig(30968)] = 157;
            childQuery[ServerEventArgs.ShowConfig(30388)] = 158;
            childQuery[ServerEventArgs.ShowConfig(31175)] = 159;
            childQuery[ServerEventArgs.ShowConfig(31120)] = 160;
            childQuery[ServerEventArgs.ShowConfig(31133)] = 161;
            childQuery[ServerEventArgs.ShowConfig(31199)] = 162;
            childQuery[ServerEventArgs.ShowConfig(31156)] = 163;
            childQuery[ServerEventArgs.ShowConfig(31188)] = 164;
            childQuery[ServerEventArgs.ShowConfig(30613)] = 165;
            childQuery[ServerEventArgs.ShowConfig(31212)] = 166;
            childQuery[ServerEventArgs.ShowConfig(31284)] = 167;
            childQuery[ServerEventArgs.ShowConfig(31229)] = 168;
            childQuery[ServerEventArgs.ShowConfig(31242)] = 169;
            childQuery[ServerEventArgs.ShowConfig(31265)] = 170;
            childQuery[ServerEventArgs.ShowConfig(31352)] = 171;
            childQuery[ServerEventArgs.ShowConfig(31297)] = 172;
            childQuery[ServerEventArgs.ShowConfig(31310)] = 173;
            childQuery[ServerEventArgs.ShowConfig(31333)] = 174;
            childQuery[ServerEventArgs.ShowConfig(30839)] = 175;
            childQuery[ServerEventArgs.ShowConfig(31365)] = 176;
            childQuery[ServerEventArgs.ShowConfig(31433)] = 177;
            childQuery[ServerEventArgs.ShowConfig(31378)] = 178;
            childQuery[ServerEventArgs.ShowConfig(31391)] = 179;
            childQuery[ServerEventArgs.ShowConfig(31446)] = 180;
            childQuery[ServerEventArgs.ShowConfig(31414)] = 181;
            childQuery[ServerEventArgs.ShowConfig(31057)] = 182;
            childQuery[ServerEventArgs.ShowConfig(30654)] = 183;
            childQuery[ServerEventArgs.ShowConfig(31527)] = 184;
            childQuery[ServerEventArgs.ShowConfig(31472)] = 185;
            childQuery[ServerEventArgs.ShowConfig(31485)] = 186;
            childQuery[ServerEventArgs.ShowConfig(31508)] = 187;
            childQuery[ServerEventArgs.ShowConfig(31540)] = 188;
            childQuery[ServerEventArgs.ShowConfig(30880)] = 189;
            childQuery[ServerEventArgs.ShowConfig(30750)] = 190;
            childQuery[ServerEventArgs.ShowConfig(31640)] = 191;
            childQuery[ServerEventArgs.ShowConfig(31585)] = 192;
            childQuery[ServerEventArgs.ShowConfig(31598)] = 193;
            childQuery[ServerEventArgs.ShowConfig(31664)] = 194;
            childQuery[ServerEventArgs.ShowConfig(31621)] = 195;
            childQuery[ServerEventArgs.ShowConfig(31653)] = 196;
            childQuery[ServerEventArgs.ShowConfig(30697)] = 197;
            childQuery[ServerEventArgs.ShowConfig(31677)] = 198;
            childQuery[ServerEventArgs.ShowConfig(31749)] = 199;
            childQuery[ServerEventArgs.ShowConfig(31694)] = 200;
            childQuery[ServerEventArgs.ShowConfig(31707)] = 201;
            childQuery[ServerEventArgs.ShowConfig(31730)] = 202;
            childQuery[ServerEventArgs.ShowConfig(31817)] = 203;
            childQuery[ServerEventArgs.ShowConfig(31762)] = 204;
            childQuery[ServerEventArgs.ShowConfig(31775)] = 205;
            childQuery[ServerEventArgs.ShowConfig(31798)] = 206;
            childQuery[ServerEventArgs.ShowConfig(31050)] = 207;
            childQuery[ServerEventArgs.ShowConfig(31830)] = 208;
            childQuery[ServerEventArgs.ShowConfig(31898)] = 209;
            childQuery[ServerEventArgs.ShowConfig(31843)] = 210;
            childQuery[ServerEventArgs.ShowConfig(31856)] = 211;
            childQuery[ServerEventArgs.ShowConfig(31911)] = 212;
            childQuery[ServerEventArgs.ShowConfig(31879)] = 213;
            childQuery[ServerEventArgs.ShowConfig(30912)] = 214;
            childQuery[ServerEventArgs.ShowConfig(30732)] = 215;
            childQuery[ServerEventArgs.ShowConfig(31992)] = 216;
            childQuery[ServerEventArgs.ShowConfig(31937)] = 217;
            childQuery[ServerEventArgs.ShowConfig(31950)] = 218;
            childQuery[ServerEventArgs.ShowConfig(31973)] = 219;
            childQuery[ServerEventArgs.ShowConfig(32005)] = 220;
            childQuery[ServerEventArgs.ShowConfig(30957)] = 221;
            // Last entry, value 222. The repeated keys noted above each collapse onto a single
            // entry. The dictionary therefore holds at most 216 entries even though the values
            // reach 222, so its entry count cannot be taken as the largest value plus one.
            childQuery[ServerEventArgs.ShowConfig(32018)] = 222;
        }
	}
}
