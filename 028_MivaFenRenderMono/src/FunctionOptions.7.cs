/*
 * Builds a lookup table that maps strings to small integer codes and stores it in the shared
 * static field reason rather than returning it. AttachMenu creates a fresh Dictionary<string, int>
 * and fills it with one assignment for each code from 0 to 222. Each key comes from calling
 * TreeNodeList.DisposeToolbox with a fixed integer argument, and each value is that statement's
 * position in the list. Entries are written through the indexer, so a key produced more than once
 * keeps the last code written for it.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal partial class FunctionOptions : FileSite
    {
        /// <summary>
        /// Takes no arguments and returns nothing; its whole effect is to replace what reason
        /// refers to. A lookup in reason before this runs sees whatever the field held before,
        /// which is null unless something else set it. Calling it again throws away the earlier
        /// table and builds a new one from the same fixed arguments, which matches the first as
        /// long as DisposeToolbox gives the same strings for the same inputs.
        /// </summary>
        static void AttachMenu()
        {

            // The new dictionary is assigned first, so entries from an earlier call are dropped,
            // not merged. From this line on the field points at the new, still empty dictionary,
            // which gains one entry per statement below. The default comparer is used, so keys
            // match only by exact, case-sensitive string equality.
            reason = new Dictionary<string, int>();

            // Each statement uses the indexer setter. It adds the key if the key is new and
            // overwrites the value if the key is already there; unlike Add, it never throws on a
            // repeated key. The value is the statement's position in the list, counting from 0,
            // and is not computed from the argument given to DisposeToolbox. A null key would make
            // the setter throw ArgumentNullException and end the method, and the entries already
            // written would stay.
            reason[TreeNodeList.DisposeToolbox(29100)] = 0;
            reason[TreeNodeList.DisposeToolbox(29111)] = 1;
            reason[TreeNodeList.DisposeToolbox(29124)] = 2;
            reason[TreeNodeList.DisposeToolbox(29141)] = 3;
            reason[TreeNodeList.DisposeToolbox(29162)] = 4;
            reason[TreeNodeList.DisposeToolbox(29175)] = 5;
            reason[TreeNodeList.DisposeToolbox(29190)] = 6;
            // This argument breaks the rising run of arguments around it. The value still follows
            // list order, so the key gets 7 whatever the argument is.
            reason[TreeNodeList.DisposeToolbox(29991)] = 7;
            reason[TreeNodeList.DisposeToolbox(29230)] = 8;
            reason[TreeNodeList.DisposeToolbox(29249)] = 9;
            reason[TreeNodeList.DisposeToolbox(29270)] = 10;
            reason[TreeNodeList.DisposeToolbox(29287)] = 11;
            reason[TreeNodeList.DisposeToolbox(29296)] = 12;
            reason[TreeNodeList.DisposeToolbox(29307)] = 13;
            reason[TreeNodeList.DisposeToolbox(29320)] = 14;
            reason[TreeNodeList.DisposeToolbox(29333)] = 15;
            reason[TreeNodeList.DisposeToolbox(29344)] = 16;
            reason[TreeNodeList.DisposeToolbox(29353)] = 17;
            reason[TreeNodeList.DisposeToolbox(29360)] = 18;
            reason[TreeNodeList.DisposeToolbox(29367)] = 19;
            reason[TreeNodeList.DisposeToolbox(29378)] = 20;
            reason[TreeNodeList.DisposeToolbox(29387)] = 21;
            reason[TreeNodeList.DisposeToolbox(29396)] = 22;
            reason[TreeNodeList.DisposeToolbox(29403)] = 23;
            reason[TreeNodeList.DisposeToolbox(29414)] = 24;
            reason[TreeNodeList.DisposeToolbox(29425)] = 25;
            reason[TreeNodeList.DisposeToolbox(29434)] = 26;
            reason[TreeNodeList.DisposeToolbox(29445)] = 27;
            reason[TreeNodeList.DisposeToolbox(29464)] = 28;
            reason[TreeNodeList.DisposeToolbox(29473)] = 29;
            reason[TreeNodeList.DisposeToolbox(29484)] = 30;
            reason[TreeNodeList.DisposeToolbox(29499)] = 31;
            reason[TreeNodeList.DisposeToolbox(29516)] = 32;
            // From here to code 59 the arguments rise by 3 at each step (29521, 29524, 29527 and
            // on), while the values rise by 1. No formula links argument and value across the
            // whole list, so each code needs its own explicit line.
            reason[TreeNodeList.DisposeToolbox(29521)] = 33;
            reason[TreeNodeList.DisposeToolbox(29524)] = 34;
            reason[TreeNodeList.DisposeToolbox(29527)] = 35;
            reason[TreeNodeList.DisposeToolbox(29530)] = 36;
            reason[TreeNodeList.DisposeToolbox(29533)] = 37;
            reason[TreeNodeList.DisposeToolbox(29536)] = 38;
            reason[TreeNodeList.DisposeToolbox(29539)] = 39;
            reason[TreeNodeList.DisposeToolbox(29542)] = 40;
            reason[TreeNodeList.DisposeToolbox(29545)] = 41;
            reason[TreeNodeList.DisposeToolbox(29548)] = 42;
            reason[TreeNodeList.DisposeToolbox(29551)] = 43;
            reason[TreeNodeList.DisposeToolbox(29554)] = 44;
            reason[TreeNodeList.DisposeToolbox(29557)] = 45;
            reason[TreeNodeList.DisposeToolbox(29560)] = 46;
            reason[TreeNodeList.DisposeToolbox(29563)] = 47;
            reason[TreeNodeList.DisposeToolbox(29566)] = 48;
            reason[TreeNodeList.DisposeToolbox(29569)] = 49;
            reason[TreeNodeList.DisposeToolbox(29572)] = 50;
            reason[TreeNodeList.DisposeToolbox(29575)] = 51;
            reason[TreeNodeList.DisposeToolbox(29578)] = 52;
            reason[TreeNodeList.DisposeToolbox(29581)] = 53;
            reason[TreeNodeList.DisposeToolbox(29584)] = 54;
            reason[TreeNodeList.DisposeToolbox(29587)] = 55;
            reason[TreeNodeList.DisposeToolbox(29590)] = 56;
            reason[TreeNodeList.DisposeToolbox(29593)] = 57;
            reason[TreeNodeList.DisposeToolbox(29596)] = 58;
            reason[TreeNodeList.DisposeToolbox(29599)] = 59;
            // The step of 3 ends at code 59. Codes 60 to 63 use wider, uneven gaps, and the step
            // of 3 resumes from code 65 to code 91. Throughout, the values still count only list
            // position.
            reason[TreeNodeList.DisposeToolbox(29622)] = 60;
            reason[TreeNodeList.DisposeToolbox(29641)] = 61;
            reason[TreeNodeList.DisposeToolbox(29666)] = 62;
            reason[TreeNodeList.DisposeToolbox(29689)] = 63;
            reason[TreeNodeList.DisposeToolbox(30413)] = 64;
            reason[TreeNodeList.DisposeToolbox(29729)] = 65;
            reason[TreeNodeList.DisposeToolbox(29732)] = 66;
            reason[TreeNodeList.DisposeToolbox(29735)] = 67;
            reason[TreeNodeList.DisposeToolbox(29738)] = 68;
            reason[TreeNodeList.DisposeToolbox(29741)] = 69;
            reason[TreeNodeList.DisposeToolbox(29744)] = 70;
            reason[TreeNodeList.DisposeToolbox(29747)] = 71;
            reason[TreeNodeList.DisposeToolbox(29750)] = 72;
            reason[TreeNodeList.DisposeToolbox(29753)] = 73;
            reason[TreeNodeList.DisposeToolbox(29756)] = 74;
            reason[TreeNodeList.DisposeToolbox(29759)] = 75;
            reason[TreeNodeList.DisposeToolbox(29762)] = 76;
            reason[TreeNodeList.DisposeToolbox(29765)] = 77;
            reason[TreeNodeList.DisposeToolbox(29768)] = 78;
            reason[TreeNodeList.DisposeToolbox(29771)] = 79;
            reason[TreeNodeList.DisposeToolbox(29774)] = 80;
            reason[TreeNodeList.DisposeToolbox(29777)] = 81;
            reason[TreeNodeList.DisposeToolbox(29780)] = 82;
            reason[TreeNodeList.DisposeToolbox(29783)] = 83;
            reason[TreeNodeList.DisposeToolbox(29786)] = 84;
            reason[TreeNodeList.DisposeToolbox(29789)] = 85;
            reason[TreeNodeList.DisposeToolbox(29792)] = 86;
            reason[TreeNodeList.DisposeToolbox(29795)] = 87;
            reason[TreeNodeList.DisposeToolbox(29798)] = 88;
            reason[TreeNodeList.DisposeToolbox(29801)] = 89;
            reason[TreeNodeList.DisposeToolbox(29804)] = 90;
            reason[TreeNodeList.DisposeToolbox(29807)] = 91;
            reason[TreeNodeList.DisposeToolbox(29826)] = 92;
            reason[TreeNodeList.DisposeToolbox(29833)] = 93;
            reason[TreeNodeList.DisposeToolbox(29854)] = 94;
            // The argument 30225 first appears here with code 95 and comes back with codes 97,
            // 109, 111, 112, 117 and 125. If DisposeToolbox returns the same string each time,
            // every later line overwrites the one before it. The key then ends with 125, and codes
            // 95, 97, 109, 111, 112 and 117 are not stored for any key.
            reason[TreeNodeList.DisposeToolbox(30225)] = 95;
            reason[TreeNodeList.DisposeToolbox(36199)] = 96;
            reason[TreeNodeList.DisposeToolbox(30225)] = 97;
            reason[TreeNodeList.DisposeToolbox(30238)] = 98;
            reason[TreeNodeList.DisposeToolbox(29946)] = 99;
            reason[TreeNodeList.DisposeToolbox(30267)] = 100;
            reason[TreeNodeList.DisposeToolbox(30348)] = 101;
            reason[TreeNodeList.DisposeToolbox(30145)] = 102;
            reason[TreeNodeList.DisposeToolbox(30158)] = 103;
            reason[TreeNodeList.DisposeToolbox(30435)] = 104;
            reason[TreeNodeList.DisposeToolbox(30365)] = 105;
            reason[TreeNodeList.DisposeToolbox(31459)] = 106;
            reason[TreeNodeList.DisposeToolbox(30066)] = 107;
            reason[TreeNodeList.DisposeToolbox(30667)] = 108;
            reason[TreeNodeList.DisposeToolbox(30225)] = 109;
            reason[TreeNodeList.DisposeToolbox(31572)] = 110;
            reason[TreeNodeList.DisposeToolbox(30225)] = 111;
            reason[TreeNodeList.DisposeToolbox(30225)] = 112;
            reason[TreeNodeList.DisposeToolbox(29710)] = 113;
            reason[TreeNodeList.DisposeToolbox(29209)] = 114;
            reason[TreeNodeList.DisposeToolbox(30014)] = 115;
            reason[TreeNodeList.DisposeToolbox(30292)] = 116;
            reason[TreeNodeList.DisposeToolbox(30225)] = 117;
            reason[TreeNodeList.DisposeToolbox(30132)] = 118;
            reason[TreeNodeList.DisposeToolbox(30600)] = 119;
            reason[TreeNodeList.DisposeToolbox(30456)] = 120;
            reason[TreeNodeList.DisposeToolbox(30820)] = 121;
            reason[TreeNodeList.DisposeToolbox(31924)] = 122;
            reason[TreeNodeList.DisposeToolbox(30093)] = 123;
            reason[TreeNodeList.DisposeToolbox(30745)] = 124;
            // This is the last use of argument 30225, so under the overwrite rule 125 is the value
            // that stays for that key.
            reason[TreeNodeList.DisposeToolbox(30225)] = 125;
            reason[TreeNodeList.DisposeToolbox(32037)] = 126;
            reason[TreeNodeList.DisposeToolbox(31553)] = 127;
            reason[TreeNodeList.DisposeToolbox(29875)] = 128;
            reason[TreeNodeList.DisposeToolbox(29896)] = 129;
            reason[TreeNodeList.DisposeToolbox(29905)] = 130;
            reason[TreeNodeList.DisposeToolbox(29974)] = 131;
            reason[TreeNodeList.DisposeToolbox(29939)] = 132;
            reason[TreeNodeList.DisposeToolbox(30925)] = 133;
            reason[TreeNodeList.DisposeToolbox(29959)] = 134;
            reason[TreeNodeList.DisposeToolbox(30510)] = 135;
            reason[TreeNodeList.DisposeToolbox(31101)] = 136;
            reason[TreeNodeList.DisposeToolbox(30618)] = 137;
            reason[TreeNodeList.DisposeToolbox(30039)] = 138;
            reason[TreeNodeList.DisposeToolbox(30794)] = 139;
            // The argument 29307 was already used for code 13. If the same string comes back, this
            // line replaces 13 with 140. A lookup of that key then gives 140, and no key maps to
            // 13.
            reason[TreeNodeList.DisposeToolbox(29307)] = 140;
            reason[TreeNodeList.DisposeToolbox(31018)] = 141;
            reason[TreeNodeList.DisposeToolbox(30467)] = 142;
            reason[TreeNodeList.DisposeToolbox(30944)] = 143;
            reason[TreeNodeList.DisposeToolbox(30861)] = 144;
            reason[TreeNodeList.DisposeToolbox(30995)] = 145;
            reason[TreeNodeList.DisposeToolbox(31074)] = 146;
            reason[TreeNodeList.DisposeToolbox(30424)] = 147;
            reason[TreeNodeList.DisposeToolbox(30815)] = 148;
            reason[TreeNodeList.DisposeToolbox(30206)] = 149;
            reason[TreeNodeList.DisposeToolbox(30177)] = 150;
            reason[TreeNodeList.DisposeToolbox(30536)] = 151;
            reason[TreeNodeList.DisposeToolbox(30771)] = 152;
            reason[TreeNodeList.DisposeToolbox(30672)] = 153;
            reason[TreeNodeList.DisposeToolbox(30319)] = 154;
            reason[TreeNodeList.DisposeToolbox(30891)] = 155;
            reason[TreeNodeList.DisposeToolbox(30846)] = 156;
            reason[TreeNodeList.DisposeToolbox(30968)] = 157;
            reason[TreeNodeList.DisposeToolbox(30388)] = 158;
            reason[TreeNodeList.DisposeToolbox(31175)] = 159;
            reason[TreeNodeList.DisposeToolbox(31120)] = 160;
            reason[TreeNodeList.DisposeToolbox(31133)] = 161;
            reason[TreeNodeList.DisposeToolbox(31199)] = 162;
            reason[TreeNodeList.DisposeToolbox(31156)] = 163;
            reason[TreeNodeList.DisposeToolbox(31188)] = 164;
            reason[TreeNodeList.DisposeToolbox(30613)] = 165;
            reason[TreeNodeList.DisposeToolbox(31212)] = 166;
            reason[TreeNodeList.DisposeToolbox(31284)] = 167;
            reason[TreeNodeList.DisposeToolbox(31229)] = 168;
            reason[TreeNodeList.DisposeToolbox(31242)] = 169;
            reason[TreeNodeList.DisposeToolbox(31265)] = 170;
            reason[TreeNodeList.DisposeToolbox(31352)] = 171;
            reason[TreeNodeList.DisposeToolbox(31297)] = 172;
            reason[TreeNodeList.DisposeToolbox(31310)] = 173;
            reason[TreeNodeList.DisposeToolbox(31333)] = 174;
            reason[TreeNodeList.DisposeToolbox(30839)] = 175;
            reason[TreeNodeList.DisposeToolbox(31365)] = 176;
            reason[TreeNodeList.DisposeToolbox(31433)] = 177;
            reason[TreeNodeList.DisposeToolbox(31378)] = 178;
            reason[TreeNodeList.DisposeToolbox(31391)] = 179;
            reason[TreeNodeList.DisposeToolbox(31446)] = 180;
            reason[TreeNodeList.DisposeToolbox(31414)] = 181;
            reason[TreeNodeList.DisposeToolbox(31057)] = 182;
            reason[TreeNodeList.DisposeToolbox(30654)] = 183;
            reason[TreeNodeList.DisposeToolbox(31527)] = 184;
            reason[TreeNodeList.DisposeToolbox(31472)] = 185;
            reason[TreeNodeList.DisposeToolbox(31485)] = 186;
            reason[TreeNodeList.DisposeToolbox(31508)] = 187;
            reason[TreeNodeList.DisposeToolbox(31540)] = 188;
            reason[TreeNodeList.DisposeToolbox(30880)] = 189;
            reason[TreeNodeList.DisposeToolbox(30750)] = 190;
            reason[TreeNodeList.DisposeToolbox(31640)] = 191;
            reason[TreeNodeList.DisposeToolbox(31585)] = 192;
            reason[TreeNodeList.DisposeToolbox(31598)] = 193;
            reason[TreeNodeList.DisposeToolbox(31664)] = 194;
            reason[TreeNodeList.DisposeToolbox(31621)] = 195;
            reason[TreeNodeList.DisposeToolbox(31653)] = 196;
            reason[TreeNodeList.DisposeToolbox(30697)] = 197;
            reason[TreeNodeList.DisposeToolbox(31677)] = 198;
            reason[TreeNodeList.DisposeToolbox(31749)] = 199;
            reason[TreeNodeList.DisposeToolbox(31694)] = 200;
            reason[TreeNodeList.DisposeToolbox(31707)] = 201;
            reason[TreeNodeList.DisposeToolbox(31730)] = 202;
            reason[TreeNodeList.DisposeToolbox(31817)] = 203;
            reason[TreeNodeList.DisposeToolbox(31762)] = 204;
            reason[TreeNodeList.DisposeToolbox(31775)] = 205;
            reason[TreeNodeList.DisposeToolbox(31798)] = 206;
            reason[TreeNodeList.DisposeToolbox(31050)] = 207;
            reason[TreeNodeList.DisposeToolbox(31830)] = 208;
            // This is the last assignment. The values run from 0 through 222, which makes 223
            // statements. Because of the repeated arguments noted above, the dictionary ends with
            // fewer entries than that. It holds 216 if each argument always yields the same string
            // and different arguments yield different strings.
            reason[TreeNodeList.DisposeToolbox(31898)] = 209;
            reason[TreeNodeList.DisposeToolbox(31843)] = 210;
            reason[TreeNodeList.DisposeToolbox(31856)] = 211;
            reason[TreeNodeList.DisposeToolbox(31911)] = 212;
            reason[TreeNodeList.DisposeToolbox(31879)] = 213;
            reason[TreeNodeList.DisposeToolbox(30912)] = 214;
            reason[TreeNodeList.DisposeToolbox(30732)] = 215;
            reason[TreeNodeList.DisposeToolbox(31992)] = 216;
            reason[TreeNodeList.DisposeToolbox(31937)] = 217;
            reason[TreeNodeList.DisposeToolbox(31950)] = 218;
            reason[TreeNodeList.DisposeToolbox(31973)] = 219;
            reason[TreeNodeList.DisposeToolbox(32005)] = 220;
            reason[TreeNodeList.DisposeToolbox(30957)] = 221;
            reason[TreeNodeList.DisposeToolbox(32018)] = 222;
        }
    }
}
