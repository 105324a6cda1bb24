/*
 * Builds a static lookup from strings to small integer positions: each string comes from
 * StreamSet.ExitXmlFile called with a fixed integer argument, and each statement pairs it with the
 * next index counting from 0 to 222. ConnectPage is the only method here, and it shares its result
 * with the rest of the partial MenuConverter class through the static pathPosition field. No
 * lookup is done here; other code that reads pathPosition relies on this method having run first.
 * The index a key receives follows the order of the statements, not the size of the argument, and
 * an argument that appears more than once keeps only its last index.
 */
namespace MivaFen.Render.Mono
{

    using System.Collections.Generic;


    internal partial class MenuConverter : DiskStack
    {
        /// <summary>
        /// Fills pathPosition by calling StreamSet.ExitXmlFile once per statement, 223 calls in
        /// all. Each call's string becomes a key, and the key's value is the statement's place in
        /// the sequence. The method takes no input and returns nothing, so its whole effect is the
        /// new dictionary left in the static field. Calling it again does the full work again and
        /// replaces the field with a fresh dictionary.
        /// </summary>
        private static void ConnectPage()
        {
            // A new dictionary is assigned rather than the old one being cleared, so any other
            // code still holding the previous instance keeps its old contents. The default
            // comparer for string keys is ordinal and case-sensitive, so lookups must match the
            // returned strings exactly.
            pathPosition = new Dictionary<string, int>();
            // The indexer is used instead of Add, so a repeated key replaces the earlier value
            // instead of throwing. A null string from ExitXmlFile would still throw
            // ArgumentNullException here, and every later entry would then be missing.
            pathPosition[StreamSet.ExitXmlFile(29100)] = 0;
            pathPosition[StreamSet.ExitXmlFile(29111)] = 1;
            pathPosition[StreamSet.ExitXmlFile(29124)] = 2;
            pathPosition[StreamSet.ExitXmlFile(29141)] = 3;
            pathPosition[StreamSet.ExitXmlFile(29162)] = 4;
            pathPosition[StreamSet.ExitXmlFile(29175)] = 5;
            pathPosition[StreamSet.ExitXmlFile(29190)] = 6;
            // The index follows statement order, not the argument's size: the argument 29991
            // receives 7 and sits between 29190 (6) and 29230 (8), even though it is far larger
            // than both.
            pathPosition[StreamSet.ExitXmlFile(29991)] = 7;
            pathPosition[StreamSet.ExitXmlFile(29230)] = 8;
            pathPosition[StreamSet.ExitXmlFile(29249)] = 9;
            pathPosition[StreamSet.ExitXmlFile(29270)] = 10;
            pathPosition[StreamSet.ExitXmlFile(29287)] = 11;
            pathPosition[StreamSet.ExitXmlFile(29296)] = 12;
            pathPosition[StreamSet.ExitXmlFile(29307)] = 13;
            pathPosition[StreamSet.ExitXmlFile(29320)] = 14;
            pathPosition[StreamSet.ExitXmlFile(29333)] = 15;
            pathPosition[StreamSet.ExitXmlFile(29344)] = 16;
            pathPosition[StreamSet.ExitXmlFile(29353)] = 17;
            pathPosition[StreamSet.ExitXmlFile(29360)] = 18;
            pathPosition[StreamSet.ExitXmlFile(29367)] = 19;
            pathPosition[StreamSet.ExitXmlFile(29378)] = 20;
            pathPosition[StreamSet.ExitXmlFile(29387)] = 21;
            pathPosition[StreamSet.ExitXmlFile(29396)] = 22;
            pathPosition[StreamSet.ExitXmlFile(29403)] = 23;
            pathPosition[StreamSet.ExitXmlFile(29414)] = 24;
            pathPosition[StreamSet.ExitXmlFile(29425)] = 25;
            pathPosition[StreamSet.ExitXmlFile(29434)] = 26;
            pathPosition[StreamSet.ExitXmlFile(29445)] = 27;
            pathPosition[StreamSet.ExitXmlFile(29464)] = 28;
            pathPosition[StreamSet.ExitXmlFile(29473)] = 29;
            pathPosition[StreamSet.ExitXmlFile(29484)] = 30;
            pathPosition[StreamSet.ExitXmlFile(29499)] = 31;
            pathPosition[StreamSet.ExitXmlFile(29516)] = 32;
            // From this statement through index 59, the argument grows by a fixed step of 3 per
            // statement while the index grows by 1. Arguments 29521, 29524 and 29527 map to
            // indices 33, 34 and 35.
            pathPosition[StreamSet.ExitXmlFile(29521)] = 33;
            pathPosition[StreamSet.ExitXmlFile(29524)] = 34;
            pathPosition[StreamSet.ExitXmlFile(29527)] = 35;
            pathPosition[StreamSet.ExitXmlFile(29530)] = 36;
            pathPosition[StreamSet.ExitXmlFile(29533)] = 37;
            pathPosition[StreamSet.ExitXmlFile(29536)] = 38;
            pathPosition[StreamSet.ExitXmlFile(29539)] = 39;
            pathPosition[StreamSet.ExitXmlFile(29542)] = 40;
            pathPosition[StreamSet.ExitXmlFile(29545)] = 41;
            pathPosition[StreamSet.ExitXmlFile(29548)] = 42;
            pathPosition[StreamSet.ExitXmlFile(29551)] = 43;
            pathPosition[StreamSet.ExitXmlFile(29554)] = 44;
            pathPosition[StreamSet.ExitXmlFile(29557)] = 45;
            pathPosition[StreamSet.ExitXmlFile(29560)] = 46;
            pathPosition[StreamSet.ExitXmlFile(29563)] = 47;
            pathPosition[StreamSet.ExitXmlFile(29566)] = 48;
            pathPosition[StreamSet.ExitXmlFile(29569)] = 49;
            pathPosition[StreamSet.ExitXmlFile(29572)] = 50;
            pathPosition[StreamSet.ExitXmlFile(29575)] = 51;
            pathPosition[StreamSet.ExitXmlFile(29578)] = 52;
            pathPosition[StreamSet.ExitXmlFile(29581)] = 53;
            pathPosition[StreamSet.ExitXmlFile(29584)] = 54;
            pathPosition[StreamSet.ExitXmlFile(29587)] = 55;
            pathPosition[StreamSet.ExitXmlFile(29590)] = 56;
            pathPosition[StreamSet.ExitXmlFile(29593)] = 57;
            pathPosition[StreamSet.ExitXmlFile(29596)] = 58;
            pathPosition[StreamSet.ExitXmlFile(29599)] = 59;
            pathPosition[StreamSet.ExitXmlFile(29622)] = 60;
            pathPosition[StreamSet.ExitXmlFile(29641)] = 61;
            pathPosition[StreamSet.ExitXmlFile(29666)] = 62;
            pathPosition[StreamSet.ExitXmlFile(29689)] = 63;
            // This is another entry placed by order alone. The argument 30413 receives 64, while
            // its neighbours 29689 and 29729 receive 63 and 65.
            pathPosition[StreamSet.ExitXmlFile(30413)] = 64;
            pathPosition[StreamSet.ExitXmlFile(29729)] = 65;
            pathPosition[StreamSet.ExitXmlFile(29732)] = 66;
            pathPosition[StreamSet.ExitXmlFile(29735)] = 67;
            pathPosition[StreamSet.ExitXmlFile(29738)] = 68;
            pathPosition[StreamSet.ExitXmlFile(29741)] = 69;
            pathPosition[StreamSet.ExitXmlFile(29744)] = 70;
            pathPosition[StreamSet.ExitXmlFile(29747)] = 71;
            pathPosition[StreamSet.ExitXmlFile(29750)] = 72;
            pathPosition[StreamSet.ExitXmlFile(29753)] = 73;
            pathPosition[StreamSet.ExitXmlFile(29756)] = 74;
            pathPosition[StreamSet.ExitXmlFile(29759)] = 75;
            pathPosition[StreamSet.ExitXmlFile(29762)] = 76;
            pathPosition[StreamSet.ExitXmlFile(29765)] = 77;
            pathPosition[StreamSet.ExitXmlFile(29768)] = 78;
            pathPosition[StreamSet.ExitXmlFile(29771)] = 79;
            pathPosition[StreamSet.ExitXmlFile(29774)] = 80;
            pathPosition[StreamSet.ExitXmlFile(29777)] = 81;
            pathPosition[StreamSet.ExitXmlFile(29780)] = 82;
            pathPosition[StreamSet.ExitXmlFile(29783)] = 83;
            pathPosition[StreamSet.ExitXmlFile(29786)] = 84;
            pathPosition[StreamSet.ExitXmlFile(29789)] = 85;
            pathPosition[StreamSet.ExitXmlFile(29792)] = 86;
            pathPosition[StreamSet.ExitXmlFile(29795)] = 87;
            pathPosition[StreamSet.ExitXmlFile(29798)] = 88;
            pathPosition[StreamSet.ExitXmlFile(29801)] = 89;
            pathPosition[StreamSet.ExitXmlFile(29804)] = 90;
            pathPosition[StreamSet.ExitXmlFile(29807)] = 91;
            pathPosition[StreamSet.ExitXmlFile(29826)] = 92;
            pathPosition[StreamSet.ExitXmlFile(29833)] = 93;
            pathPosition[StreamSet.ExitXmlFile(29854)] = 94;
            // The argument 30225 first appears here with index 95. It is passed again at indices
            // 97, 109, 111, 112, 117 and 125. If each of these calls yields the same string, every
            // later assignment overwrites this value.
            pathPosition[StreamSet.ExitXmlFile(30225)] = 95;
            pathPosition[StreamSet.ExitXmlFile(36199)] = 96;
            // Tracing the repeated argument: after the statement above, the key maps to 95, and
            // after this statement it maps to 97. The value 95 is then held by no key, so not
            // every index from 0 to 222 can be found in the finished dictionary.
            pathPosition[StreamSet.ExitXmlFile(30225)] = 97;
            pathPosition[StreamSet.ExitXmlFile(30238)] = 98;
            pathPosition[StreamSet.ExitXmlFile(29946)] = 99;
            pathPosition[StreamSet.ExitXmlFile(30267)] = 100;
            pathPosition[StreamSet.ExitXmlFile(30348)] = 101;
            pathPosition[StreamSet.ExitXmlFile(30145)] = 102;
            pathPosition[StreamSet.ExitXmlFile(30158)] = 103;
            pathPosition[StreamSet.ExitXmlFile(30435)] = 104;
            pathPosition[StreamSet.ExitXmlFile(30365)] = 105;
            pathPosition[StreamSet.ExitXmlFile(31459)] = 106;
            pathPosition[StreamSet.ExitXmlFile(30066)] = 107;
            pathPosition[StreamSet.ExitXmlFile(30667)] = 108;
            // The same argument 30225 is passed once more, moving that key's value from 97 to 109.
            // Two more statements shortly below move it to 111 and then 112.
            pathPosition[StreamSet.ExitXmlFile(30225)] = 109;
            pathPosition[StreamSet.ExitXmlFile(31572)] = 110;
            pathPosition[StreamSet.ExitXmlFile(30225)] = 111;
            pathPosition[StreamSet.ExitXmlFile(30225)] = 112;
            pathPosition[StreamSet.ExitXmlFile(29710)] = 113;
            pathPosition[StreamSet.ExitXmlFile(29209)] = 114;
            pathPosition[StreamSet.ExitXmlFile(30014)] = 115;
            pathPosition[StreamSet.ExitXmlFile(30292)] = 116;
            // The argument 30225 is passed again here, so the key's value becomes 117. It changes
            // only once more, at index 125.
            pathPosition[StreamSet.ExitXmlFile(30225)] = 117;
            pathPosition[StreamSet.ExitXmlFile(30132)] = 118;
            pathPosition[StreamSet.ExitXmlFile(30600)] = 119;
            pathPosition[StreamSet.ExitXmlFile(30456)] = 120;
            pathPosition[StreamSet.ExitXmlFile(30820)] = 121;
            pathPosition[StreamSet.ExitXmlFile(31924)] = 122;
            pathPosition[StreamSet.ExitXmlFile(30093)] = 123;
            pathPosition[StreamSet.ExitXmlFile(30745)] = 124;
            // This is the last statement that passes 30225. If the calls return equal strings, the
            // key's final value is 125, and the indices 95, 97, 109, 111, 112 and 117 end up held
            // by no key.
            pathPosition[StreamSet.ExitXmlFile(30225)] = 125;
            pathPosition[StreamSet.ExitXmlFile(32037)] = 126;
            pathPosition[StreamSet.ExitXmlFile(31553)] = 127;
            pathPosition[StreamSet.ExitXmlFile(29875)] = 128;
            pathPosition[StreamSet.ExitXmlFile(29896)] = 129;
            pathPosition[StreamSet.ExitXmlFile(29905)] = 130;
            pathPosition[StreamSet.ExitXmlFile(29974)] = 131;
            pathPosition[StreamSet.ExitXmlFile(29939)] = 132;
            pathPosition[StreamSet.ExitXmlFile(30925)] = 133;
            pathPosition[StreamSet.ExitXmlFile(29959)] = 134;
            pathPosition[StreamSet.ExitXmlFile(30510)] = 135;
            pathPosition[StreamSet.ExitXmlFile(31101)] = 136;
            pathPosition[StreamSet.ExitXmlFile(30618)] = 137;
            pathPosition[StreamSet.ExitXmlFile(30039)] = 138;
            pathPosition[StreamSet.ExitXmlFile(30794)] = 139;
            // The argument 29307 was also passed earlier, at index 13. Under the same overwrite
            // rule, that key finishes with 140, and index 13 ends up held by no key.
            pathPosition[StreamSet.ExitXmlFile(29307)] = 140;
            pathPosition[StreamSet.ExitXmlFile(31018)] = 141;
            pathPosition[StreamSet.ExitXmlFile(30467)] = 142;
            pathPosition[StreamSet.ExitXmlFile(30944)] = 143;
            pathPosition[StreamSet.ExitXmlFile(30861)] = 144;
            pathPosition[StreamSet.ExitXmlFile(30995)] = 145;
            pathPosition[StreamSet.ExitXmlFile(31074)] = 146;
            pathPosition[StreamSet.ExitXmlFile(30424)] = 147;
            pathPosition[StreamSet.ExitXmlFile(30815)] = 148;
            pathPosition[StreamSet.ExitXmlFile(30206)] = 149;
            pathPosition[StreamSet.ExitXmlFile(30177)] = 150;
            pathPosition[StreamSet.ExitXmlFile(30536)] = 151;
            pathPosition[StreamSet.ExitXmlFile(30771)] = 152;
            pathPosition[StreamSet.ExitXmlFile(30672)] = 153;
            pathPosition[StreamSet.ExitXmlFile(30319)] = 154;
            pathPosition[StreamSet.ExitXmlFile(30891)] = 155;
            pathPosition[StreamSet.ExitXmlFile(30846)] = 156;
            pathPosition[StreamSet.ExitXmlFile(30968)] = 157;
            pathPosition[StreamSet.ExitXmlFile(30388)] = 158;
            pathPosition[StreamSet.ExitXmlFile(31175)] = 159;
            pathPosition[StreamSet.ExitXmlFile(31120)] = 160;
            pathPosition[StreamSet.ExitXmlFile(31133)] = 161;
            // The entries continue in the same pattern: one ExitXmlFile call and one new index per
            // statement. Here, 31199 receives 162, although it falls between arguments that
            // received 161 and 163 in the order of the statements.
            pathPosition[StreamSet.ExitXmlFile(31199)] = 162;
            pathPosition[StreamSet.ExitXmlFile(31156)] = 163;
            pathPosition[StreamSet.ExitXmlFile(31188)] = 164;
            pathPosition[StreamSet.ExitXmlFile(30613)] = 165;
            pathPosition[StreamSet.ExitXmlFile(31212)] = 166;
            pathPosition[StreamSet.ExitXmlFile(31284)] = 167;
            pathPosition[StreamSet.ExitXmlFile(31229)] = 168;
            pathPosition[StreamSet.ExitXmlFile(31242)] = 169;
            pathPosition[StreamSet.ExitXmlFile(31265)] = 170;
            pathPosition[StreamSet.ExitXmlFile(31352)] = 171;
            pathPosition[StreamSet.ExitXmlFile(31297)] = 172;
            pathPosition[StreamSet.ExitXmlFile(31310)] = 173;
            pathPosition[StreamSet.ExitXmlFile(31333)] = 174;
            pathPosition[StreamSet.ExitXmlFile(30839)] = 175;
            pathPosition[StreamSet.ExitXmlFile(31365)] = 176;
            pathPosition[StreamSet.ExitXmlFile(31433)] = 177;
            pathPosition[StreamSet.ExitXmlFile(31378)] = 178;
            pathPosition[StreamSet.ExitXmlFile(31391)] = 179;
            pathPosition[StreamSet.ExitXmlFile(31446)] = 180;
            pathPosition[StreamSet.ExitXmlFile(31414)] = 181;
            pathPosition[StreamSet.ExitXmlFile(31057)] = 182;
            pathPosition[StreamSet.ExitXmlFile(30654)] = 183;
            pathPosition[StreamSet.ExitXmlFile(31527)] = 184;
            pathPosition[StreamSet.ExitXmlFile(31472)] = 185;
            pathPosition[StreamSet.ExitXmlFile(31485)] = 186;
            pathPosition[StreamSet.ExitXmlFile(31508)] = 187;
            pathPosition[StreamSet.ExitXmlFile(31540)] = 188;
            pathPosition[StreamSet.ExitXmlFile(30880)] = 189;
            pathPosition[StreamSet.ExitXmlFile(30750)] = 190;
            // Arguments in this stretch do not rise steadily. For example, 31640 receives 191
            // before 31585 receives 192. Code that reads pathPosition should therefore use the
            // stored value directly and not try to work out an index from the order of the
            // arguments.
            pathPosition[StreamSet.ExitXmlFile(31640)] = 191;
            pathPosition[StreamSet.ExitXmlFile(31585)] = 192;
            pathPosition[StreamSet.ExitXmlFile(31598)] = 193;
            pathPosition[StreamSet.ExitXmlFile(31664)] = 194;
            pathPosition[StreamSet.ExitXmlFile(31621)] = 195;
            pathPosition[StreamSet.ExitXmlFile(31653)] = 196;
            pathPosition[StreamSet.ExitXmlFile(30697)] = 197;
            pathPosition[StreamSet.ExitXmlFile(31677)] = 198;
            pathPosition[StreamSet.ExitXmlFile(31749)] = 199;
            pathPosition[StreamSet.ExitXmlFile(31694)] = 200;
            pathPosition[StreamSet.ExitXmlFile(31707)] = 201;
            pathPosition[StreamSet.ExitXmlFile(31730)] = 202;
            pathPosition[StreamSet.ExitXmlFile(31817)] = 203;
            pathPosition[StreamSet.ExitXmlFile(31762)] = 204;
            pathPosition[StreamSet.ExitXmlFile(31775)] = 205;
            pathPosition[StreamSet.ExitXmlFile(31798)] = 206;
            pathPosition[StreamSet.ExitXmlFile(31050)] = 207;
            pathPosition[StreamSet.ExitXmlFile(31830)] = 208;
            pathPosition[StreamSet.ExitXmlFile(31898)] = 209;
            pathPosition[StreamSet.ExitXmlFile(31843)] = 210;
            pathPosition[StreamSet.ExitXmlFile(31856)] = 211;
            pathPosition[StreamSet.ExitXmlFile(31911)] = 212;
            pathPosition[StreamSet.ExitXmlFile(31879)] = 213;
            pathPosition[StreamSet.ExitXmlFile(30912)] = 214;
            pathPosition[StreamSet.ExitXmlFile(30732)] = 215;
            pathPosition[StreamSet.ExitXmlFile(31992)] = 216;
            pathPosition[StreamSet.ExitXmlFile(31937)] = 217;
            pathPosition[StreamSet.ExitXmlFile(31950)] = 218;
            pathPosition[StreamSet.ExitXmlFile(31973)] = 219;
            pathPosition[StreamSet.ExitXmlFile(32005)] = 220;
            pathPosition[StreamSet.ExitXmlFile(30957)] = 221;
            // This is the last entry, and 222 is the largest value assigned. The dictionary's
            // Count is therefore at most 223 and drops by one for each statement whose string
            // repeats an earlier key.
            pathPosition[StreamSet.ExitXmlFile(32018)] = 222;
        }
    }
}
