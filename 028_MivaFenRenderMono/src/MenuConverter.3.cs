/*
 * Builds a lookup from strings to the integers 0 through 222 and stores it in the static field
 * nodeHeader of MenuConverter. PublishTeltanex creates a new Dictionary<string, int>, stores it in
 * that field, and then adds one entry per line. Each key is whatever StreamSet.ExitXmlFile returns
 * for the integer literal on that line. After the method returns, any string present in the map
 * gives its integer through a single hash lookup. The values follow line order, not the order of
 * the arguments passed to ExitXmlFile.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal partial class MenuConverter : DiskStack
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is replacing and filling nodeHeader.
        /// The field is overwritten at the start, so every call discards the previous map and
        /// rebuilds it from the same fixed list. Repeated calls give the same contents only as far
        /// as ExitXmlFile returns the same strings each time.
        /// </summary>
        private static void PublishTeltanex()
        {
            // The new dictionary is stored in the field before any entry is added, so code that
            // reads nodeHeader while this method runs sees a partly filled map. If an ExitXmlFile
            // call throws, or returns null (the Dictionary indexer throws ArgumentNullException on
            // a null key), the field keeps only the entries added up to that point. No comparer is
            // passed, so keys are matched with the default ordinal, case-sensitive string
            // comparison.
            nodeHeader = new Dictionary<string, int>();
            // Each line assigns through the indexer rather than calling Add, so an existing key
            // raises no error and its earlier value is replaced by the later line's value. The
            // values run 0, 1, 2 and on by line, so the value a line assigns equals its position
            // in this list, counting from zero.
            nodeHeader[StreamSet.ExitXmlFile(29100)] = 0;
            nodeHeader[StreamSet.ExitXmlFile(29111)] = 1;
            nodeHeader[StreamSet.ExitXmlFile(29124)] = 2;
            nodeHeader[StreamSet.ExitXmlFile(29141)] = 3;
            nodeHeader[StreamSet.ExitXmlFile(29162)] = 4;
            nodeHeader[StreamSet.ExitXmlFile(29175)] = 5;
            nodeHeader[StreamSet.ExitXmlFile(29190)] = 6;
            nodeHeader[StreamSet.ExitXmlFile(29991)] = 7;
            nodeHeader[StreamSet.ExitXmlFile(29230)] = 8;
            nodeHeader[StreamSet.ExitXmlFile(29249)] = 9;
            nodeHeader[StreamSet.ExitXmlFile(29270)] = 10;
            nodeHeader[StreamSet.ExitXmlFile(29287)] = 11;
            nodeHeader[StreamSet.ExitXmlFile(29296)] = 12;
            // The argument 29307 is passed again further down for value 140. If both calls return
            // the same string, the 13 written here does not survive, and no key maps to 13.
            nodeHeader[StreamSet.ExitXmlFile(29307)] = 13;
            nodeHeader[StreamSet.ExitXmlFile(29320)] = 14;
            nodeHeader[StreamSet.ExitXmlFile(29333)] = 15;
            nodeHeader[StreamSet.ExitXmlFile(29344)] = 16;
            nodeHeader[StreamSet.ExitXmlFile(29353)] = 17;
            nodeHeader[StreamSet.ExitXmlFile(29360)] = 18;
            nodeHeader[StreamSet.ExitXmlFile(29367)] = 19;
            nodeHeader[StreamSet.ExitXmlFile(29378)] = 20;
            nodeHeader[StreamSet.ExitXmlFile(29387)] = 21;
            nodeHeader[StreamSet.ExitXmlFile(29396)] = 22;
            nodeHeader[StreamSet.ExitXmlFile(29403)] = 23;
            nodeHeader[StreamSet.ExitXmlFile(29414)] = 24;
            nodeHeader[StreamSet.ExitXmlFile(29425)] = 25;
            nodeHeader[StreamSet.ExitXmlFile(29434)] = 26;
            nodeHeader[StreamSet.ExitXmlFile(29445)] = 27;
            nodeHeader[StreamSet.ExitXmlFile(29464)] = 28;
            nodeHeader[StreamSet.ExitXmlFile(29473)] = 29;
            nodeHeader[StreamSet.ExitXmlFile(29484)] = 30;
            nodeHeader[StreamSet.ExitXmlFile(29499)] = 31;
            nodeHeader[StreamSet.ExitXmlFile(29516)] = 32;
            // From here through value 59 the arguments are spaced exactly 3 apart (29521, 29524 up
            // to 29599), and the run for values 65 to 91 does the same. This method depends only
            // on the returned strings, not on any relation between the arguments.
            nodeHeader[StreamSet.ExitXmlFile(29521)] = 33;
            nodeHeader[StreamSet.ExitXmlFile(29524)] = 34;
            nodeHeader[StreamSet.ExitXmlFile(29527)] = 35;
            nodeHeader[StreamSet.ExitXmlFile(29530)] = 36;
            nodeHeader[StreamSet.ExitXmlFile(29533)] = 37;
            nodeHeader[StreamSet.ExitXmlFile(29536)] = 38;
            nodeHeader[StreamSet.ExitXmlFile(29539)] = 39;
            nodeHeader[StreamSet.ExitXmlFile(29542)] = 40;
            nodeHeader[StreamSet.ExitXmlFile(29545)] = 41;
            nodeHeader[StreamSet.ExitXmlFile(29548)] = 42;
            nodeHeader[StreamSet.ExitXmlFile(29551)] = 43;
            nodeHeader[StreamSet.ExitXmlFile(29554)] = 44;
            nodeHeader[StreamSet.ExitXmlFile(29557)] = 45;
            nodeHeader[StreamSet.ExitXmlFile(29560)] = 46;
            nodeHeader[StreamSet.ExitXmlFile(29563)] = 47;
            nodeHeader[StreamSet.ExitXmlFile(29566)] = 48;
            nodeHeader[StreamSet.ExitXmlFile(29569)] = 49;
            nodeHeader[StreamSet.ExitXmlFile(29572)] = 50;
            nodeHeader[StreamSet.ExitXmlFile(29575)] = 51;
            nodeHeader[StreamSet.ExitXmlFile(29578)] = 52;
            nodeHeader[StreamSet.ExitXmlFile(29581)] = 53;
            nodeHeader[StreamSet.ExitXmlFile(29584)] = 54;
            nodeHeader[StreamSet.ExitXmlFile(29587)] = 55;
            nodeHeader[StreamSet.ExitXmlFile(29590)] = 56;
            nodeHeader[StreamSet.ExitXmlFile(29593)] = 57;
            nodeHeader[StreamSet.ExitXmlFile(29596)] = 58;
            nodeHeader[StreamSet.ExitXmlFile(29599)] = 59;
            // After value 59 the arguments stop rising steadily. For example, value 64 passes
            // 30413, which falls outside the range of the lines around it, so sorting this list by
            // argument would change which value each key receives.
            nodeHeader[StreamSet.ExitXmlFile(29622)] = 60;
            nodeHeader[StreamSet.ExitXmlFile(29641)] = 61;
            nodeHeader[StreamSet.ExitXmlFile(29666)] = 62;
            nodeHeader[StreamSet.ExitXmlFile(29689)] = 63;
            nodeHeader[StreamSet.ExitXmlFile(30413)] = 64;
            nodeHeader[StreamSet.ExitXmlFile(29729)] = 65;
            nodeHeader[StreamSet.ExitXmlFile(29732)] = 66;
            nodeHeader[StreamSet.ExitXmlFile(29735)] = 67;
            nodeHeader[StreamSet.ExitXmlFile(29738)] = 68;
            nodeHeader[StreamSet.ExitXmlFile(29741)] = 69;
            nodeHeader[StreamSet.ExitXmlFile(29744)] = 70;
            nodeHeader[StreamSet.ExitXmlFile(29747)] = 71;
            nodeHeader[StreamSet.ExitXmlFile(29750)] = 72;
            nodeHeader[StreamSet.ExitXmlFile(29753)] = 73;
            nodeHeader[StreamSet.ExitXmlFile(29756)] = 74;
            nodeHeader[StreamSet.ExitXmlFile(29759)] = 75;
            nodeHeader[StreamSet.ExitXmlFile(29762)] = 76;
            nodeHeader[StreamSet.ExitXmlFile(29765)] = 77;
            nodeHeader[StreamSet.ExitXmlFile(29768)] = 78;
            nodeHeader[StreamSet.ExitXmlFile(29771)] = 79;
            nodeHeader[StreamSet.ExitXmlFile(29774)] = 80;
            nodeHeader[StreamSet.ExitXmlFile(29777)] = 81;
            nodeHeader[StreamSet.ExitXmlFile(29780)] = 82;
            nodeHeader[StreamSet.ExitXmlFile(29783)] = 83;
            nodeHeader[StreamSet.ExitXmlFile(29786)] = 84;
            nodeHeader[StreamSet.ExitXmlFile(29789)] = 85;
            nodeHeader[StreamSet.ExitXmlFile(29792)] = 86;
            nodeHeader[StreamSet.ExitXmlFile(29795)] = 87;
            nodeHeader[StreamSet.ExitXmlFile(29798)] = 88;
            nodeHeader[StreamSet.ExitXmlFile(29801)] = 89;
            nodeHeader[StreamSet.ExitXmlFile(29804)] = 90;
            nodeHeader[StreamSet.ExitXmlFile(29807)] = 91;
            nodeHeader[StreamSet.ExitXmlFile(29826)] = 92;
            nodeHeader[StreamSet.ExitXmlFile(29833)] = 93;
            nodeHeader[StreamSet.ExitXmlFile(29854)] = 94;
            // The argument 30225 is passed here for value 95 and again for values 97, 109, 111,
            // 112, 117 and 125. If ExitXmlFile yields the same string for the same argument, each
            // later line overwrites the earlier one. That key then ends up mapped to 125, and no
            // key holds 95, 97, 109, 111, 112 or 117.
            nodeHeader[StreamSet.ExitXmlFile(30225)] = 95;
            nodeHeader[StreamSet.ExitXmlFile(36199)] = 96;
            nodeHeader[StreamSet.ExitXmlFile(30225)] = 97;
            nodeHeader[StreamSet.ExitXmlFile(30238)] = 98;
            nodeHeader[StreamSet.ExitXmlFile(29946)] = 99;
            nodeHeader[StreamSet.ExitXmlFile(30267)] = 100;
            nodeHeader[StreamSet.ExitXmlFile(30348)] = 101;
            nodeHeader[StreamSet.ExitXmlFile(30145)] = 102;
            nodeHeader[StreamSet.ExitXmlFile(30158)] = 103;
            nodeHeader[StreamSet.ExitXmlFile(30435)] = 104;
            nodeHeader[StreamSet.ExitXmlFile(30365)] = 105;
            nodeHeader[StreamSet.ExitXmlFile(31459)] = 106;
            nodeHeader[StreamSet.ExitXmlFile(30066)] = 107;
            nodeHeader[StreamSet.ExitXmlFile(30667)] = 108;
            nodeHeader[StreamSet.ExitXmlFile(30225)] = 109;
            nodeHeader[StreamSet.ExitXmlFile(31572)] = 110;
            nodeHeader[StreamSet.ExitXmlFile(30225)] = 111;
            nodeHeader[StreamSet.ExitXmlFile(30225)] = 112;
            nodeHeader[StreamSet.ExitXmlFile(29710)] = 113;
            nodeHeader[StreamSet.ExitXmlFile(29209)] = 114;
            nodeHeader[StreamSet.ExitXmlFile(30014)] = 115;
            nodeHeader[StreamSet.ExitXmlFile(30292)] = 116;
            nodeHeader[StreamSet.ExitXmlFile(30225)] = 117;
            nodeHeader[StreamSet.ExitXmlFile(30132)] = 118;
            nodeHeader[StreamSet.ExitXmlFile(30600)] = 119;
            nodeHeader[StreamSet.ExitXmlFile(30456)] = 120;
            nodeHeader[StreamSet.ExitXmlFile(30820)] = 121;
            nodeHeader[StreamSet.ExitXmlFile(31924)] = 122;
            nodeHeader[StreamSet.ExitXmlFile(30093)] = 123;
            nodeHeader[StreamSet.ExitXmlFile(30745)] = 124;
            // This is the last line that passes 30225, so 125 is the value that key keeps when the
            // method returns, provided equal arguments give equal strings. Deleting this line
            // would leave that key mapped to 117 from the earlier line.
            nodeHeader[StreamSet.ExitXmlFile(30225)] = 125;
            nodeHeader[StreamSet.ExitXmlFile(32037)] = 126;
            nodeHeader[StreamSet.ExitXmlFile(31553)] = 127;
            nodeHeader[StreamSet.ExitXmlFile(29875)] = 128;
            nodeHeader[StreamSet.ExitXmlFile(29896)] = 129;
            nodeHeader[StreamSet.ExitXmlFile(29905)] = 130;
            nodeHeader[StreamSet.ExitXmlFile(29974)] = 131;
            nodeHeader[StreamSet.ExitXmlFile(29939)] = 132;
            nodeHeader[StreamSet.ExitXmlFile(30925)] = 133;
            nodeHeader[StreamSet.ExitXmlFile(29959)] = 134;
            nodeHeader[StreamSet.ExitXmlFile(30510)] = 135;
            nodeHeader[StreamSet.ExitXmlFile(31101)] = 136;
            nodeHeader[StreamSet.ExitXmlFile(30618)] = 137;
            nodeHeader[StreamSet.ExitXmlFile(30039)] = 138;
            nodeHeader[StreamSet.ExitXmlFile(30794)] = 139;
            // The argument 29307 was also passed for value 13 near the top. Under the same
            // condition, this later line replaces that entry, so the key maps to 140.
            nodeHeader[StreamSet.ExitXmlFile(29307)] = 140;
            nodeHeader[StreamSet.ExitXmlFile(31018)] = 141;
            nodeHeader[StreamSet.ExitXmlFile(30467)] = 142;
            nodeHeader[StreamSet.ExitXmlFile(30944)] = 143;
            nodeHeader[StreamSet.ExitXmlFile(30861)] = 144;
            nodeHeader[StreamSet.ExitXmlFile(30995)] = 145;
            nodeHeader[StreamSet.ExitXmlFile(31074)] = 146;
            nodeHeader[StreamSet.ExitXmlFile(30424)] = 147;
            nodeHeader[StreamSet.ExitXmlFile(30815)] = 148;
            nodeHeader[StreamSet.ExitXmlFile(30206)] = 149;
            nodeHeader[StreamSet.ExitXmlFile(30177)] = 150;
            nodeHeader[StreamSet.ExitXmlFile(30536)] = 151;
            nodeHeader[StreamSet.ExitXmlFile(30771)] = 152;
            nodeHeader[StreamSet.ExitXmlFile(30672)] = 153;
            nodeHeader[StreamSet.ExitXmlFile(30319)] = 154;
            nodeHeader[StreamSet.ExitXmlFile(30891)] = 155;
            nodeHeader[StreamSet.ExitXmlFile(30846)] = 156;
            nodeHeader[StreamSet.ExitXmlFile(30968)] = 157;
            nodeHeader[StreamSet.ExitXmlFile(30388)] = 158;
            nodeHeader[StreamSet.ExitXmlFile(31175)] = 159;
            nodeHeader[StreamSet.ExitXmlFile(31120)] = 160;
            nodeHeader[StreamSet.ExitXmlFile(31133)] = 161;
            nodeHeader[StreamSet.ExitXmlFile(31199)] = 162;
            nodeHeader[StreamSet.ExitXmlFile(31156)] = 163;
            nodeHeader[StreamSet.ExitXmlFile(31188)] = 164;
            nodeHeader[StreamSet.ExitXmlFile(30613)] = 165;
            nodeHeader[StreamSet.ExitXmlFile(31212)] = 166;
            nodeHeader[StreamSet.ExitXmlFile(31284)] = 167;
            nodeHeader[StreamSet.ExitXmlFile(31229)] = 168;
            nodeHeader[StreamSet.ExitXmlFile(31242)] = 169;
            nodeHeader[StreamSet.ExitXmlFile(31265)] = 170;
            nodeHeader[StreamSet.ExitXmlFile(31352)] = 171;
            nodeHeader[StreamSet.ExitXmlFile(31297)] = 172;
            nodeHeader[StreamSet.ExitXmlFile(31310)] = 173;
            nodeHeader[StreamSet.ExitXmlFile(31333)] = 174;
            nodeHeader[StreamSet.ExitXmlFile(30839)] = 175;
            nodeHeader[StreamSet.ExitXmlFile(31365)] = 176;
            nodeHeader[StreamSet.ExitXmlFile(31433)] = 177;
            nodeHeader[StreamSet.ExitXmlFile(31378)] = 178;
            nodeHeader[StreamSet.ExitXmlFile(31391)] = 179;
            nodeHeader[StreamSet.ExitXmlFile(31446)] = 180;
            nodeHeader[StreamSet.ExitXmlFile(31414)] = 181;
            nodeHeader[StreamSet.ExitXmlFile(31057)] = 182;
            nodeHeader[StreamSet.ExitXmlFile(30654)] = 183;
            nodeHeader[StreamSet.ExitXmlFile(31527)] = 184;
            nodeHeader[StreamSet.ExitXmlFile(31472)] = 185;
            nodeHeader[StreamSet.ExitXmlFile(31485)] = 186;
            nodeHeader[StreamSet.ExitXmlFile(31508)] = 187;
            nodeHeader[StreamSet.ExitXmlFile(31540)] = 188;
            nodeHeader[StreamSet.ExitXmlFile(30880)] = 189;
            nodeHeader[StreamSet.ExitXmlFile(30750)] = 190;
            nodeHeader[StreamSet.ExitXmlFile(31640)] = 191;
            nodeHeader[StreamSet.ExitXmlFile(31585)] = 192;
            nodeHeader[StreamSet.ExitXmlFile(31598)] = 193;
            nodeHeader[StreamSet.ExitXmlFile(31664)] = 194;
            nodeHeader[StreamSet.ExitXmlFile(31621)] = 195;
            nodeHeader[StreamSet.ExitXmlFile(31653)] = 196;
            nodeHeader[StreamSet.ExitXmlFile(30697)] = 197;
            nodeHeader[StreamSet.ExitXmlFile(31677)] = 198;
            nodeHeader[StreamSet.ExitXmlFile(31749)] = 199;
            nodeHeader[StreamSet.ExitXmlFile(31694)] = 200;
            nodeHeader[StreamSet.ExitXmlFile(31707)] = 201;
            nodeHeader[StreamSet.ExitXmlFile(31730)] = 202;
            nodeHeader[StreamSet.ExitXmlFile(31817)] = 203;
            nodeHeader[StreamSet.ExitXmlFile(31762)] = 204;
            nodeHeader[StreamSet.ExitXmlFile(31775)] = 205;
            nodeHeader[StreamSet.ExitXmlFile(31798)] = 206;
            nodeHeader[StreamSet.ExitXmlFile(31050)] = 207;
            nodeHeader[StreamSet.ExitXmlFile(31830)] = 208;
            nodeHeader[StreamSet.ExitXmlFile(31898)] = 209;
            nodeHeader[StreamSet.ExitXmlFile(31843)] = 210;
            nodeHeader[StreamSet.ExitXmlFile(31856)] = 211;
            nodeHeader[StreamSet.ExitXmlFile(31911)] = 212;
            nodeHeader[StreamSet.ExitXmlFile(31879)] = 213;
            nodeHeader[StreamSet.ExitXmlFile(30912)] = 214;
            nodeHeader[StreamSet.ExitXmlFile(30732)] = 215;
            nodeHeader[StreamSet.ExitXmlFile(31992)] = 216;
            nodeHeader[StreamSet.ExitXmlFile(31937)] = 217;
            nodeHeader[StreamSet.ExitXmlFile(31950)] = 218;
            nodeHeader[StreamSet.ExitXmlFile(31973)] = 219;
            nodeHeader[StreamSet.ExitXmlFile(32005)] = 220;
            nodeHeader[StreamSet.ExitXmlFile(30957)] = 221;
            // The last value is 222, so 223 values are handed out, but the map holds at most 223
            // entries. If equal arguments give equal strings, the repeats of 30225 and 29307 bring
            // that down to at most 216. The count falls further if different arguments happen to
            // return equal strings.
            nodeHeader[StreamSet.ExitXmlFile(32018)] = 222;
        }
    }
}
