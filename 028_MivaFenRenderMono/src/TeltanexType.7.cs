/*
 * Builds a lookup that maps strings returned by PartitionStream.FindBuilder to integer codes from
 * 0 to 222, numbered in source order. IncreaseAssembly first puts a fresh Dictionary<string, int>
 * into the static field firstVariable. It then fills that map with one indexer assignment per
 * code, and each key comes from passing a numeric argument to FindBuilder. The method returns
 * nothing, so its only effect is the map left in firstVariable, and any lookup there depends on
 * this having run. Because the indexer overwrites, keys that come back equal keep only the last
 * code assigned to them.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal partial class TeltanexType : MenuStack
    {
        /// <summary>
        /// The method is static and private, so it touches no instance state. Each call throws away
        /// the previous map and repeats all 223 FindBuilder calls. If FindBuilder throws partway
        /// through, the exception propagates out of this method. firstVariable then holds a partly
        /// filled map, because the field is set before the first entry is added.
        /// </summary>
        private static void IncreaseAssembly()
        {
            // The new dictionary uses the default string comparer, which is ordinal and
            // case-sensitive, so keys that differ only in case become separate entries. The
            // half-built map is visible through firstVariable from this point on, while the
            // assignments below are still running.
            firstVariable = new Dictionary<string, int>();
            // Each line uses the indexer setter rather than Add. Add would throw ArgumentException
            // on a key already present, while the setter silently replaces the stored code. A null
            // key would throw ArgumentNullException either way. Worked example: if
            // FindBuilder(29100) returns a string s, then after this line firstVariable[s] is 0,
            // unless a later line stores the same s again.
            firstVariable[PartitionStream.FindBuilder(29100)] = 0;
            firstVariable[PartitionStream.FindBuilder(29111)] = 1;
            firstVariable[PartitionStream.FindBuilder(29124)] = 2;
            firstVariable[PartitionStream.FindBuilder(29141)] = 3;
            firstVariable[PartitionStream.FindBuilder(29162)] = 4;
            firstVariable[PartitionStream.FindBuilder(29175)] = 5;
            firstVariable[PartitionStream.FindBuilder(29190)] = 6;
            // The argument 29991 breaks the rising run of its neighbours (29190 before it, 29230
            // after it), yet the code still counts up by one. Codes follow line order, not
            // argument order, so moving a line changes which string gets which number.
            firstVariable[PartitionStream.FindBuilder(29991)] = 7;
            firstVariable[PartitionStream.FindBuilder(29230)] = 8;
            firstVariable[PartitionStream.FindBuilder(29249)] = 9;
            firstVariable[PartitionStream.FindBuilder(29270)] = 10;
            firstVariable[PartitionStream.FindBuilder(29287)] = 11;
            firstVariable[PartitionStream.FindBuilder(29296)] = 12;
            // The argument 29307 is passed again on the line that assigns code 140. If both calls
            // return the same string, that later line overwrites this entry: the key ends up
            // mapped to 140, and no key keeps code 13.
            firstVariable[PartitionStream.FindBuilder(29307)] = 13;
            firstVariable[PartitionStream.FindBuilder(29320)] = 14;
            firstVariable[PartitionStream.FindBuilder(29333)] = 15;
            firstVariable[PartitionStream.FindBuilder(29344)] = 16;
            firstVariable[PartitionStream.FindBuilder(29353)] = 17;
            firstVariable[PartitionStream.FindBuilder(29360)] = 18;
            firstVariable[PartitionStream.FindBuilder(29367)] = 19;
            firstVariable[PartitionStream.FindBuilder(29378)] = 20;
            firstVariable[PartitionStream.FindBuilder(29387)] = 21;
            firstVariable[PartitionStream.FindBuilder(29396)] = 22;
            firstVariable[PartitionStream.FindBuilder(29403)] = 23;
            firstVariable[PartitionStream.FindBuilder(29414)] = 24;
            firstVariable[PartitionStream.FindBuilder(29425)] = 25;
            firstVariable[PartitionStream.FindBuilder(29434)] = 26;
            firstVariable[PartitionStream.FindBuilder(29445)] = 27;
            firstVariable[PartitionStream.FindBuilder(29464)] = 28;
            firstVariable[PartitionStream.FindBuilder(29473)] = 29;
            firstVariable[PartitionStream.FindBuilder(29484)] = 30;
            firstVariable[PartitionStream.FindBuilder(29499)] = 31;
            firstVariable[PartitionStream.FindBuilder(29516)] = 32;
            // From here through code 59, the arguments rise by exactly 3 per code (29521, 29524,
            // 29527, up to 29599). The next argument then jumps to 29622.
            firstVariable[PartitionStream.FindBuilder(29521)] = 33;
            firstVariable[PartitionStream.FindBuilder(29524)] = 34;
            firstVariable[PartitionStream.FindBuilder(29527)] = 35;
            firstVariable[PartitionStream.FindBuilder(29530)] = 36;
            firstVariable[PartitionStream.FindBuilder(29533)] = 37;
            firstVariable[PartitionStream.FindBuilder(29536)] = 38;
            firstVariable[PartitionStream.FindBuilder(29539)] = 39;
            firstVariable[PartitionStream.FindBuilder(29542)] = 40;
            firstVariable[PartitionStream.FindBuilder(29545)] = 41;
            firstVariable[PartitionStream.FindBuilder(29548)] = 42;
            firstVariable[PartitionStream.FindBuilder(29551)] = 43;
            firstVariable[PartitionStream.FindBuilder(29554)] = 44;
            firstVariable[PartitionStream.FindBuilder(29557)] = 45;
            firstVariable[PartitionStream.FindBuilder(29560)] = 46;
            firstVariable[PartitionStream.FindBuilder(29563)] = 47;
            firstVariable[PartitionStream.FindBuilder(29566)] = 48;
            firstVariable[PartitionStream.FindBuilder(29569)] = 49;
            firstVariable[PartitionStream.FindBuilder(29572)] = 50;
            firstVariable[PartitionStream.FindBuilder(29575)] = 51;
            firstVariable[PartitionStream.FindBuilder(29578)] = 52;
            firstVariable[PartitionStream.FindBuilder(29581)] = 53;
            firstVariable[PartitionStream.FindBuilder(29584)] = 54;
            firstVariable[PartitionStream.FindBuilder(29587)] = 55;
            firstVariable[PartitionStream.FindBuilder(29590)] = 56;
            firstVariable[PartitionStream.FindBuilder(29593)] = 57;
            firstVariable[PartitionStream.FindBuilder(29596)] = 58;
            firstVariable[PartitionStream.FindBuilder(29599)] = 59;
            firstVariable[PartitionStream.FindBuilder(29622)] = 60;
            firstVariable[PartitionStream.FindBuilder(29641)] = 61;
            firstVariable[PartitionStream.FindBuilder(29666)] = 62;
            firstVariable[PartitionStream.FindBuilder(29689)] = 63;
            // The argument 30413 is out of step with its neighbours. After it the arguments resume
            // at 29729 with another run rising by 3, through 29807 for codes 65 to 91.
            firstVariable[PartitionStream.FindBuilder(30413)] = 64;
            firstVariable[PartitionStream.FindBuilder(29729)] = 65;
            firstVariable[PartitionStream.FindBuilder(29732)] = 66;
            firstVariable[PartitionStream.FindBuilder(29735)] = 67;
            firstVariable[PartitionStream.FindBuilder(29738)] = 68;
            firstVariable[PartitionStream.FindBuilder(29741)] = 69;
            firstVariable[PartitionStream.FindBuilder(29744)] = 70;
            firstVariable[PartitionStream.FindBuilder(29747)] = 71;
            firstVariable[PartitionStream.FindBuilder(29750)] = 72;
            firstVariable[PartitionStream.FindBuilder(29753)] = 73;
            firstVariable[PartitionStream.FindBuilder(29756)] = 74;
            firstVariable[PartitionStream.FindBuilder(29759)] = 75;
            firstVariable[PartitionStream.FindBuilder(29762)] = 76;
            firstVariable[PartitionStream.FindBuilder(29765)] = 77;
            firstVariable[PartitionStream.FindBuilder(29768)] = 78;
            firstVariable[PartitionStream.FindBuilder(29771)] = 79;
            firstVariable[PartitionStream.FindBuilder(29774)] = 80;
            firstVariable[PartitionStream.FindBuilder(29777)] = 81;
            firstVariable[PartitionStream.FindBuilder(29780)] = 82;
            firstVariable[PartitionStream.FindBuilder(29783)] = 83;
            firstVariable[PartitionStream.FindBuilder(29786)] = 84;
            firstVariable[PartitionStream.FindBuilder(29789)] = 85;
            firstVariable[PartitionStream.FindBuilder(29792)] = 86;
            firstVariable[PartitionStream.FindBuilder(29795)] = 87;
            firstVariable[PartitionStream.FindBuilder(29798)] = 88;
            firstVariable[PartitionStream.FindBuilder(29801)] = 89;
            firstVariable[PartitionStream.FindBuilder(29804)] = 90;
            firstVariable[PartitionStream.FindBuilder(29807)] = 91;
            firstVariable[PartitionStream.FindBuilder(29826)] = 92;
            firstVariable[PartitionStream.FindBuilder(29833)] = 93;
            firstVariable[PartitionStream.FindBuilder(29854)] = 94;
            // The argument 30225 is passed here and again for codes 97, 109, 111, 112, 117 and
            // 125. If every one of those calls returns the same string, each assignment replaces
            // the one before it. That key then finishes at 125, and codes 95, 97, 109, 111, 112
            // and 117 are not reachable through any key.
            firstVariable[PartitionStream.FindBuilder(30225)] = 95;
            // The argument 36199 lies far above the others, which stay between 29100 and 32037.
            // Nothing in this method treats it differently from any other argument.
            firstVariable[PartitionStream.FindBuilder(36199)] = 96;
            firstVariable[PartitionStream.FindBuilder(30225)] = 97;
            firstVariable[PartitionStream.FindBuilder(30238)] = 98;
            firstVariable[PartitionStream.FindBuilder(29946)] = 99;
            firstVariable[PartitionStream.FindBuilder(30267)] = 100;
            firstVariable[PartitionStream.FindBuilder(30348)] = 101;
            firstVariable[PartitionStream.FindBuilder(30145)] = 102;
            firstVariable[PartitionStream.FindBuilder(30158)] = 103;
            firstVariable[PartitionStream.FindBuilder(30435)] = 104;
            firstVariable[PartitionStream.FindBuilder(30365)] = 105;
            firstVariable[PartitionStream.FindBuilder(31459)] = 106;
            firstVariable[PartitionStream.FindBuilder(30066)] = 107;
            firstVariable[PartitionStream.FindBuilder(30667)] = 108;
            firstVariable[PartitionStream.FindBuilder(30225)] = 109;
            firstVariable[PartitionStream.FindBuilder(31572)] = 110;
            firstVariable[PartitionStream.FindBuilder(30225)] = 111;
            firstVariable[PartitionStream.FindBuilder(30225)] = 112;
            firstVariable[PartitionStream.FindBuilder(29710)] = 113;
            firstVariable[PartitionStream.FindBuilder(29209)] = 114;
            firstVariable[PartitionStream.FindBuilder(30014)] = 115;
            firstVariable[PartitionStream.FindBuilder(30292)] = 116;
            firstVariable[PartitionStream.FindBuilder(30225)] = 117;
            firstVariable[PartitionStream.FindBuilder(30132)] = 118;
            firstVariable[PartitionStream.FindBuilder(30600)] = 119;
            firstVariable[PartitionStream.FindBuilder(30456)] = 120;
            firstVariable[PartitionStream.FindBuilder(30820)] = 121;
            firstVariable[PartitionStream.FindBuilder(31924)] = 122;
            firstVariable[PartitionStream.FindBuilder(30093)] = 123;
            firstVariable[PartitionStream.FindBuilder(30745)] = 124;
            // This is the last of the seven 30225 assignments. If those calls all return one
            // string, the value that entry keeps is 125.
            firstVariable[PartitionStream.FindBuilder(30225)] = 125;
            firstVariable[PartitionStream.FindBuilder(32037)] = 126;
            firstVariable[PartitionStream.FindBuilder(31553)] = 127;
            firstVariable[PartitionStream.FindBuilder(29875)] = 128;
            firstVariable[PartitionStream.FindBuilder(29896)] = 129;
            firstVariable[PartitionStream.FindBuilder(29905)] = 130;
            firstVariable[PartitionStream.FindBuilder(29974)] = 131;
            firstVariable[PartitionStream.FindBuilder(29939)] = 132;
            firstVariable[PartitionStream.FindBuilder(30925)] = 133;
            firstVariable[PartitionStream.FindBuilder(29959)] = 134;
            firstVariable[PartitionStream.FindBuilder(30510)] = 135;
            firstVariable[PartitionStream.FindBuilder(31101)] = 136;
            firstVariable[PartitionStream.FindBuilder(30618)] = 137;
            firstVariable[PartitionStream.FindBuilder(30039)] = 138;
            firstVariable[PartitionStream.FindBuilder(30794)] = 139;
            // This is the second use of 29307; see the code-13 line. Worked count: there are 223
            // assignments in total. If the seven 30225 calls share one string, the two 29307 calls
            // share another, and all other keys are distinct, the dictionary ends with 223 - 6 - 1
            // = 216 entries.
            firstVariable[PartitionStream.FindBuilder(29307)] = 140;
            firstVariable[PartitionStream.FindBuilder(31018)] = 141;
            firstVariable[PartitionStream.FindBuilder(30467)] = 142;
            firstVariable[PartitionStream.FindBuilder(30944)] = 143;
            firstVariable[PartitionStream.FindBuilder(30861)] = 144;
            firstVariable[PartitionStream.FindBuilder(30995)] = 145;
            firstVariable[PartitionStream.FindBuilder(31074)] = 146;
            firstVariable[PartitionStream.FindBuilder(30424)] = 147;
            firstVariable[PartitionStream.FindBuilder(30815)] = 148;
            firstVariable[PartitionStream.FindBuilder(30206)] = 149;
            firstVariable[PartitionStream.FindBuilder(30177)] = 150;
            firstVariable[PartitionStream.FindBuilder(30536)] = 151;
            firstVariable[PartitionStream.FindBuilder(30771)] = 152;
            firstVariable[PartitionStream.FindBuilder(30672)] = 153;
            firstVariable[PartitionStream.FindBuilder(30319)] = 154;
            firstVariable[PartitionStream.FindBuilder(30891)] = 155;
            firstVariable[PartitionStream.FindBuilder(30846)] = 156;
            firstVariable[PartitionStream.FindBuilder(30968)] = 157;
            firstVariable[PartitionStream.FindBuilder(30388)] = 158;
            firstVariable[PartitionStream.FindBuilder(31175)] = 159;
            firstVariable[PartitionStream.FindBuilder(31120)] = 160;
            firstVariable[PartitionStream.FindBuilder(31133)] = 161;
            firstVariable[PartitionStream.FindBuilder(31199)] = 162;
            firstVariable[PartitionStream.FindBuilder(31156)] = 163;
            firstVariable[PartitionStream.FindBuilder(31188)] = 164;
            firstVariable[PartitionStream.FindBuilder(30613)] = 165;
            firstVariable[PartitionStream.FindBuilder(31212)] = 166;
            firstVariable[PartitionStream.FindBuilder(31284)] = 167;
            firstVariable[PartitionStream.FindBuilder(31229)] = 168;
            firstVariable[PartitionStream.FindBuilder(31242)] = 169;
            firstVariable[PartitionStream.FindBuilder(31265)] = 170;
            firstVariable[PartitionStream.FindBuilder(31352)] = 171;
            firstVariable[PartitionStream.FindBuilder(31297)] = 172;
            firstVariable[PartitionStream.FindBuilder(31310)] = 173;
            firstVariable[PartitionStream.FindBuilder(31333)] = 174;
            firstVariable[PartitionStream.FindBuilder(30839)] = 175;
            firstVariable[PartitionStream.FindBuilder(31365)] = 176;
            firstVariable[PartitionStream.FindBuilder(31433)] = 177;
            firstVariable[PartitionStream.FindBuilder(31378)] = 178;
            firstVariable[PartitionStream.FindBuilder(31391)] = 179;
            firstVariable[PartitionStream.FindBuilder(31446)] = 180;
            firstVariable[PartitionStream.FindBuilder(31414)] = 181;
            firstVariable[PartitionStream.FindBuilder(31057)] = 182;
            firstVariable[PartitionStream.FindBuilder(30654)] = 183;
            firstVariable[PartitionStream.FindBuilder(31527)] = 184;
            firstVariable[PartitionStream.FindBuilder(31472)] = 185;
            firstVariable[PartitionStream.FindBuilder(31485)] = 186;
            firstVariable[PartitionStream.FindBuilder(31508)] = 187;
            firstVariable[PartitionStream.FindBuilder(31540)] = 188;
            firstVariable[PartitionStream.FindBuilder(30880)] = 189;
            firstVariable[PartitionStream.FindBuilder(30750)] = 190;
            firstVariable[PartitionStream.FindBuilder(31640)] = 191;
            firstVariable[PartitionStream.FindBuilder(31585)] = 192;
            firstVariable[PartitionStream.FindBuilder(31598)] = 193;
            firstVariable[PartitionStream.FindBuilder(31664)] = 194;
            firstVariable[PartitionStream.FindBuilder(31621)] = 195;
            firstVariable[PartitionStream.FindBuilder(31653)] = 196;
            firstVariable[PartitionStream.FindBuilder(30697)] = 197;
            firstVariable[PartitionStream.FindBuilder(31677)] = 198;
            firstVariable[PartitionStream.FindBuilder(31749)] = 199;
            firstVariable[PartitionStream.FindBuilder(31694)] = 200;
            firstVariable[PartitionStream.FindBuilder(31707)] = 201;
            firstVariable[PartitionStream.FindBuilder(31730)] = 202;
            firstVariable[PartitionStream.FindBuilder(31817)] = 203;
            firstVariable[PartitionStream.FindBuilder(31762)] = 204;
            firstVariable[PartitionStream.FindBuilder(31775)] = 205;
            firstVariable[PartitionStream.FindBuilder(31798)] = 206;
            firstVariable[PartitionStream.FindBuilder(31050)] = 207;
            firstVariable[PartitionStream.FindBuilder(31830)] = 208;
            firstVariable[PartitionStream.FindBuilder(31898)] = 209;
            firstVariable[PartitionStream.FindBuilder(31843)] = 210;
            firstVariable[PartitionStream.FindBuilder(31856)] = 211;
            firstVariable[PartitionStream.FindBuilder(31911)] = 212;
            firstVariable[PartitionStream.FindBuilder(31879)] = 213;
            firstVariable[PartitionStream.FindBuilder(30912)] = 214;
            firstVariable[PartitionStream.FindBuilder(30732)] = 215;
            firstVariable[PartitionStream.FindBuilder(31992)] = 216;
            firstVariable[PartitionStream.FindBuilder(31937)] = 217;
            firstVariable[PartitionStream.FindBuilder(31950)] = 218;
            firstVariable[PartitionStream.FindBuilder(31973)] = 219;
            firstVariable[PartitionStream.FindBuilder(32005)] = 220;
            firstVariable[PartitionStream.FindBuilder(30957)] = 221;
            // Code 222 is the highest and closes the table. The dictionary therefore holds at most
            // 223 entries, one per code from 0 to 222, and fewer whenever keys coincide.
            firstVariable[PartitionStream.FindBuilder(32018)] = 222;
        }
    }
}
