/*
 * Builds a lookup table that maps each string returned by TreeNodeList.DisposeToolbox for a fixed
 * integer argument to a small integer. The integers count up from 0 in statement order. The single
 * method SelectVector does all the work: it replaces the static nameInitialized field with a fresh
 * dictionary and then fills it with 223 indexer writes, so the field holds the full table only
 * after the method returns. Because the writes use the indexer rather than Add, a key that comes
 * up twice keeps the last value written instead of raising an exception.
 */
using System.Collections.Generic;
using MivaFen;

namespace MivaFen.Render.Mono
{
    partial class FunctionOptions : FileSite
    {
        /// <summary>
        /// Rebuilds the table from scratch on every call. It takes no input and returns nothing,
        /// and leaves its result in the static field, where every instance of FunctionOptions sees
        /// the same table. Each run calls DisposeToolbox 223 times, once per entry.
        /// </summary>
        private static void SelectVector()
        {
            // The new dictionary is stored in the field before any entry is added, so code that
            // reads nameInitialized while this method is still running sees a partly filled table;
            // treat the table as ready only once SelectVector has returned. The previous
            // dictionary is dropped from the field, but a reference taken to it before the call
            // still sees the old contents. No comparer is passed, so keys match by the default
            // string equality, which is exact, ordinal and case-sensitive.
            nameInitialized = new Dictionary<string, int>();
            // Each line computes one key by calling DisposeToolbox with an integer literal and
            // assigns it the next number in sequence. The value depends only on where the line
            // sits, not on the argument, so inserting or removing a line shifts every later value
            // unless the literals on the right are renumbered by hand. If two different arguments
            // yield equal strings, they share one key and the later line wins. A null key returned
            // here would make the indexer throw ArgumentNullException and leave the table partly
            // filled.
            nameInitialized[TreeNodeList.DisposeToolbox(29100)] = 0;
            nameInitialized[TreeNodeList.DisposeToolbox(29111)] = 1;
            nameInitialized[TreeNodeList.DisposeToolbox(29124)] = 2;
            nameInitialized[TreeNodeList.DisposeToolbox(29141)] = 3;
            nameInitialized[TreeNodeList.DisposeToolbox(29162)] = 4;
            nameInitialized[TreeNodeList.DisposeToolbox(29175)] = 5;
            nameInitialized[TreeNodeList.DisposeToolbox(29190)] = 6;
            // The arguments do not rise in step with the values. Here 29991 gets value 7 between
            // 29190 and 29230, so the size of an argument says nothing about the number its key
            // receives.
            nameInitialized[TreeNodeList.DisposeToolbox(29991)] = 7;
            nameInitialized[TreeNodeList.DisposeToolbox(29230)] = 8;
            nameInitialized[TreeNodeList.DisposeToolbox(29249)] = 9;
            nameInitialized[TreeNodeList.DisposeToolbox(29270)] = 10;
            nameInitialized[TreeNodeList.DisposeToolbox(29287)] = 11;
            nameInitialized[TreeNodeList.DisposeToolbox(29296)] = 12;
            nameInitialized[TreeNodeList.DisposeToolbox(29307)] = 13;
            nameInitialized[TreeNodeList.DisposeToolbox(29320)] = 14;
            nameInitialized[TreeNodeList.DisposeToolbox(29333)] = 15;
            nameInitialized[TreeNodeList.DisposeToolbox(29344)] = 16;
            nameInitialized[TreeNodeList.DisposeToolbox(29353)] = 17;
            nameInitialized[TreeNodeList.DisposeToolbox(29360)] = 18;
            nameInitialized[TreeNodeList.DisposeToolbox(29367)] = 19;
            nameInitialized[TreeNodeList.DisposeToolbox(29378)] = 20;
            nameInitialized[TreeNodeList.DisposeToolbox(29387)] = 21;
            nameInitialized[TreeNodeList.DisposeToolbox(29396)] = 22;
            nameInitialized[TreeNodeList.DisposeToolbox(29403)] = 23;
            nameInitialized[TreeNodeList.DisposeToolbox(29414)] = 24;
            nameInitialized[TreeNodeList.DisposeToolbox(29425)] = 25;
            nameInitialized[TreeNodeList.DisposeToolbox(29434)] = 26;
            nameInitialized[TreeNodeList.DisposeToolbox(29445)] = 27;
            nameInitialized[TreeNodeList.DisposeToolbox(29464)] = 28;
            nameInitialized[TreeNodeList.DisposeToolbox(29473)] = 29;
            nameInitialized[TreeNodeList.DisposeToolbox(29484)] = 30;
            nameInitialized[TreeNodeList.DisposeToolbox(29499)] = 31;
            nameInitialized[TreeNodeList.DisposeToolbox(29516)] = 32;
            // From here through value 59 the arguments rise by a fixed step of 3, 29521, 29524 and
            // so on, but the values still come only from line order.
            nameInitialized[TreeNodeList.DisposeToolbox(29521)] = 33;
            nameInitialized[TreeNodeList.DisposeToolbox(29524)] = 34;
            nameInitialized[TreeNodeList.DisposeToolbox(29527)] = 35;
            nameInitialized[TreeNodeList.DisposeToolbox(29530)] = 36;
            nameInitialized[TreeNodeList.DisposeToolbox(29533)] = 37;
            nameInitialized[TreeNodeList.DisposeToolbox(29536)] = 38;
            nameInitialized[TreeNodeList.DisposeToolbox(29539)] = 39;
            nameInitialized[TreeNodeList.DisposeToolbox(29542)] = 40;
            nameInitialized[TreeNodeList.DisposeToolbox(29545)] = 41;
            nameInitialized[TreeNodeList.DisposeToolbox(29548)] = 42;
            nameInitialized[TreeNodeList.DisposeToolbox(29551)] = 43;
            nameInitialized[TreeNodeList.DisposeToolbox(29554)] = 44;
            nameInitialized[TreeNodeList.DisposeToolbox(29557)] = 45;
            nameInitialized[TreeNodeList.DisposeToolbox(29560)] = 46;
            nameInitialized[TreeNodeList.DisposeToolbox(29563)] = 47;
            nameInitialized[TreeNodeList.DisposeToolbox(29566)] = 48;
            nameInitialized[TreeNodeList.DisposeToolbox(29569)] = 49;
            nameInitialized[TreeNodeList.DisposeToolbox(29572)] = 50;
            nameInitialized[TreeNodeList.DisposeToolbox(29575)] = 51;
            nameInitialized[TreeNodeList.DisposeToolbox(29578)] = 52;
            nameInitialized[TreeNodeList.DisposeToolbox(29581)] = 53;
            nameInitialized[TreeNodeList.DisposeToolbox(29584)] = 54;
            nameInitialized[TreeNodeList.DisposeToolbox(29587)] = 55;
            nameInitialized[TreeNodeList.DisposeToolbox(29590)] = 56;
            nameInitialized[TreeNodeList.DisposeToolbox(29593)] = 57;
            nameInitialized[TreeNodeList.DisposeToolbox(29596)] = 58;
            nameInitialized[TreeNodeList.DisposeToolbox(29599)] = 59;
            nameInitialized[TreeNodeList.DisposeToolbox(29622)] = 60;
            nameInitialized[TreeNodeList.DisposeToolbox(29641)] = 61;
            nameInitialized[TreeNodeList.DisposeToolbox(29666)] = 62;
            nameInitialized[TreeNodeList.DisposeToolbox(29689)] = 63;
            nameInitialized[TreeNodeList.DisposeToolbox(30413)] = 64;
            // Another run with a step of 3 starts here and ends at 29807 with value 91. As before,
            // only line order sets the numbers.
            nameInitialized[TreeNodeList.DisposeToolbox(29729)] = 65;
            nameInitialized[TreeNodeList.DisposeToolbox(29732)] = 66;
            nameInitialized[TreeNodeList.DisposeToolbox(29735)] = 67;
            nameInitialized[TreeNodeList.DisposeToolbox(29738)] = 68;
            nameInitialized[TreeNodeList.DisposeToolbox(29741)] = 69;
            nameInitialized[TreeNodeList.DisposeToolbox(29744)] = 70;
            nameInitialized[TreeNodeList.DisposeToolbox(29747)] = 71;
            nameInitialized[TreeNodeList.DisposeToolbox(29750)] = 72;
            nameInitialized[TreeNodeList.DisposeToolbox(29753)] = 73;
            nameInitialized[TreeNodeList.DisposeToolbox(29756)] = 74;
            nameInitialized[TreeNodeList.DisposeToolbox(29759)] = 75;
            nameInitialized[TreeNodeList.DisposeToolbox(29762)] = 76;
            nameInitialized[TreeNodeList.DisposeToolbox(29765)] = 77;
            nameInitialized[TreeNodeList.DisposeToolbox(29768)] = 78;
            nameInitialized[TreeNodeList.DisposeToolbox(29771)] = 79;
            nameInitialized[TreeNodeList.DisposeToolbox(29774)] = 80;
            nameInitialized[TreeNodeList.DisposeToolbox(29777)] = 81;
            nameInitialized[TreeNodeList.DisposeToolbox(29780)] = 82;
            nameInitialized[TreeNodeList.DisposeToolbox(29783)] = 83;
            nameInitialized[TreeNodeList.DisposeToolbox(29786)] = 84;
            nameInitialized[TreeNodeList.DisposeToolbox(29789)] = 85;
            nameInitialized[TreeNodeList.DisposeToolbox(29792)] = 86;
            nameInitialized[TreeNodeList.DisposeToolbox(29795)] = 87;
            nameInitialized[TreeNodeList.DisposeToolbox(29798)] = 88;
            nameInitialized[TreeNodeList.DisposeToolbox(29801)] = 89;
            nameInitialized[TreeNodeList.DisposeToolbox(29804)] = 90;
            nameInitialized[TreeNodeList.DisposeToolbox(29807)] = 91;
            nameInitialized[TreeNodeList.DisposeToolbox(29826)] = 92;
            nameInitialized[TreeNodeList.DisposeToolbox(29833)] = 93;
            nameInitialized[TreeNodeList.DisposeToolbox(29854)] = 94;
            // Argument 30225 is mapped here to 95, but the same argument comes back for values 97,
            // 109, 111, 112, 117 and 125. The indexer overwrites an existing key, so the string it
            // yields ends up mapped to 125, the last write. Once the method finishes, no key holds
            // 95, 97, 109, 111, 112 or 117.
            nameInitialized[TreeNodeList.DisposeToolbox(30225)] = 95;
            // 36199 lies well outside the range of the arguments around it, but it is passed the
            // same way as the others. Its value, 96, is fixed only by its place in this sequence.
            nameInitialized[TreeNodeList.DisposeToolbox(36199)] = 96;
            // This is the second write for the 30225 key. It replaces 95 with 97, and later lines
            // overwrite it again.
            nameInitialized[TreeNodeList.DisposeToolbox(30225)] = 97;
            nameInitialized[TreeNodeList.DisposeToolbox(30238)] = 98;
            nameInitialized[TreeNodeList.DisposeToolbox(29946)] = 99;
            nameInitialized[TreeNodeList.DisposeToolbox(30267)] = 100;
            nameInitialized[TreeNodeList.DisposeToolbox(30348)] = 101;
            nameInitialized[TreeNodeList.DisposeToolbox(30145)] = 102;
            nameInitialized[TreeNodeList.DisposeToolbox(30158)] = 103;
            nameInitialized[TreeNodeList.DisposeToolbox(30435)] = 104;
            nameInitialized[TreeNodeList.DisposeToolbox(30365)] = 105;
            nameInitialized[TreeNodeList.DisposeToolbox(31459)] = 106;
            nameInitialized[TreeNodeList.DisposeToolbox(30066)] = 107;
            nameInitialized[TreeNodeList.DisposeToolbox(30667)] = 108;
            // This is the third write for the 30225 key, replacing 97 with 109. The next two lines
            // at values 111 and 112 replace it again straight away.
            nameInitialized[TreeNodeList.DisposeToolbox(30225)] = 109;
            nameInitialized[TreeNodeList.DisposeToolbox(31572)] = 110;
            nameInitialized[TreeNodeList.DisposeToolbox(30225)] = 111;
            nameInitialized[TreeNodeList.DisposeToolbox(30225)] = 112;
            nameInitialized[TreeNodeList.DisposeToolbox(29710)] = 113;
            nameInitialized[TreeNodeList.DisposeToolbox(29209)] = 114;
            nameInitialized[TreeNodeList.DisposeToolbox(30014)] = 115;
            nameInitialized[TreeNodeList.DisposeToolbox(30292)] = 116;
            nameInitialized[TreeNodeList.DisposeToolbox(30225)] = 117;
            nameInitialized[TreeNodeList.DisposeToolbox(30132)] = 118;
            nameInitialized[TreeNodeList.DisposeToolbox(30600)] = 119;
            nameInitialized[TreeNodeList.DisposeToolbox(30456)] = 120;
            nameInitialized[TreeNodeList.DisposeToolbox(30820)] = 121;
            nameInitialized[TreeNodeList.DisposeToolbox(31924)] = 122;
            nameInitialized[TreeNodeList.DisposeToolbox(30093)] = 123;
            nameInitialized[TreeNodeList.DisposeToolbox(30745)] = 124;
            // This is the final write for argument 30225, so its key keeps 125. No later line
            // passes that argument again.
            nameInitialized[TreeNodeList.DisposeToolbox(30225)] = 125;
            nameInitialized[TreeNodeList.DisposeToolbox(32037)] = 126;
            nameInitialized[TreeNodeList.DisposeToolbox(31553)] = 127;
            nameInitialized[TreeNodeList.DisposeToolbox(29875)] = 128;
            nameInitialized[TreeNodeList.DisposeToolbox(29896)] = 129;
            nameInitialized[TreeNodeList.DisposeToolbox(29905)] = 130;
            nameInitialized[TreeNodeList.DisposeToolbox(29974)] = 131;
            nameInitialized[TreeNodeList.DisposeToolbox(29939)] = 132;
            nameInitialized[TreeNodeList.DisposeToolbox(30925)] = 133;
            nameInitialized[TreeNodeList.DisposeToolbox(29959)] = 134;
            nameInitialized[TreeNodeList.DisposeToolbox(30510)] = 135;
            nameInitialized[TreeNodeList.DisposeToolbox(31101)] = 136;
            nameInitialized[TreeNodeList.DisposeToolbox(30618)] = 137;
            nameInitialized[TreeNodeList.DisposeToolbox(30039)] = 138;
            nameInitialized[TreeNodeList.DisposeToolbox(30794)] = 139;
            nameInitialized[TreeNodeList.DisposeToolbox(31039)] = 140;
            nameInitialized[TreeNodeList.DisposeToolbox(31018)] = 141;
            nameInitialized[TreeNodeList.DisposeToolbox(30467)] = 142;
            nameInitialized[TreeNodeList.DisposeToolbox(30944)] = 143;
            nameInitialized[TreeNodeList.DisposeToolbox(30861)] = 144;
            nameInitialized[TreeNodeList.DisposeToolbox(30995)] = 145;
            nameInitialized[TreeNodeList.DisposeToolbox(31074)] = 146;
            nameInitialized[TreeNodeList.DisposeToolbox(30424)] = 147;
            nameInitialized[TreeNodeList.DisposeToolbox(30815)] = 148;
            nameInitialized[TreeNodeList.DisposeToolbox(30206)] = 149;
            nameInitialized[TreeNodeList.DisposeToolbox(30177)] = 150;
            nameInitialized[TreeNodeList.DisposeToolbox(30536)] = 151;
            nameInitialized[TreeNodeList.DisposeToolbox(30771)] = 152;
            nameInitialized[TreeNodeList.DisposeToolbox(30672)] = 153;
            nameInitialized[TreeNodeList.DisposeToolbox(30319)] = 154;
            nameInitialized[TreeNodeList.DisposeToolbox(30891)] = 155;
            nameInitialized[TreeNodeList.DisposeToolbox(30846)] = 156;
            nameInitialized[TreeNodeList.DisposeToolbox(30968)] = 157;
            nameInitialized[TreeNodeList.DisposeToolbox(30388)] = 158;
            nameInitialized[TreeNodeList.DisposeToolbox(31175)] = 159;
            nameInitialized[TreeNodeList.DisposeToolbox(31120)] = 160;
            nameInitialized[TreeNodeList.DisposeToolbox(31133)] = 161;
            nameInitialized[TreeNodeList.DisposeToolbox(31199)] = 162;
            nameInitialized[TreeNodeList.DisposeToolbox(31156)] = 163;
            nameInitialized[TreeNodeList.DisposeToolbox(31188)] = 164;
            nameInitialized[TreeNodeList.DisposeToolbox(30613)] = 165;
            nameInitialized[TreeNodeList.DisposeToolbox(31212)] = 166;
            nameInitialized[TreeNodeList.DisposeToolbox(31284)] = 167;
            nameInitialized[TreeNodeList.DisposeToolbox(31229)] = 168;
            nameInitialized[TreeNodeList.DisposeToolbox(31242)] = 169;
            nameInitialized[TreeNodeList.DisposeToolbox(31265)] = 170;
            nameInitialized[TreeNodeList.DisposeToolbox(31352)] = 171;
            nameInitialized[TreeNodeList.DisposeToolbox(31297)] = 172;
            nameInitialized[TreeNodeList.DisposeToolbox(31310)] = 173;
            nameInitialized[TreeNodeList.DisposeToolbox(31333)] = 174;
            nameInitialized[TreeNodeList.DisposeToolbox(30839)] = 175;
            nameInitialized[TreeNodeList.DisposeToolbox(31365)] = 176;
            nameInitialized[TreeNodeList.DisposeToolbox(31433)] = 177;
            nameInitialized[TreeNodeList.DisposeToolbox(31378)] = 178;
            nameInitialized[TreeNodeList.DisposeToolbox(31391)] = 179;
            nameInitialized[TreeNodeList.DisposeToolbox(31446)] = 180;
            nameInitialized[TreeNodeList.DisposeToolbox(31414)] = 181;
            nameInitialized[TreeNodeList.DisposeToolbox(31057)] = 182;
            nameInitialized[TreeNodeList.DisposeToolbox(30654)] = 183;
            nameInitialized[TreeNodeList.DisposeToolbox(31527)] = 184;
            nameInitialized[TreeNodeList.DisposeToolbox(31472)] = 185;
            nameInitialized[TreeNodeList.DisposeToolbox(31485)] = 186;
            nameInitialized[TreeNodeList.DisposeToolbox(31508)] = 187;
            nameInitialized[TreeNodeList.DisposeToolbox(31540)] = 188;
            nameInitialized[TreeNodeList.DisposeToolbox(30880)] = 189;
            nameInitialized[TreeNodeList.DisposeToolbox(30750)] = 190;
            nameInitialized[TreeNodeList.DisposeToolbox(31640)] = 191;
            nameInitialized[TreeNodeList.DisposeToolbox(31585)] = 192;
            nameInitialized[TreeNodeList.DisposeToolbox(31598)] = 193;
            nameInitialized[TreeNodeList.DisposeToolbox(31664)] = 194;
            nameInitialized[TreeNodeList.DisposeToolbox(31621)] = 195;
            nameInitialized[TreeNodeList.DisposeToolbox(31653)] = 196;
            nameInitialized[TreeNodeList.DisposeToolbox(30697)] = 197;
            nameInitialized[TreeNodeList.DisposeToolbox(31677)] = 198;
            nameInitialized[TreeNodeList.DisposeToolbox(31749)] = 199;
            nameInitialized[TreeNodeList.DisposeToolbox(31694)] = 200;
            nameInitialized[TreeNodeList.DisposeToolbox(31707)] = 201;
            nameInitialized[TreeNodeList.DisposeToolbox(31730)] = 202;
            nameInitialized[TreeNodeList.DisposeToolbox(31817)] = 203;
            nameInitialized[TreeNodeList.DisposeToolbox(31762)] = 204;
            nameInitialized[TreeNodeList.DisposeToolbox(31775)] = 205;
            nameInitialized[TreeNodeList.DisposeToolbox(31798)] = 206;
            nameInitialized[TreeNodeList.DisposeToolbox(31050)] = 207;
            nameInitialized[TreeNodeList.DisposeToolbox(31830)] = 208;
            nameInitialized[TreeNodeList.DisposeToolbox(31898)] = 209;
            nameInitialized[TreeNodeList.DisposeToolbox(31843)] = 210;
            nameInitialized[TreeNodeList.DisposeToolbox(31856)] = 211;
            nameInitialized[TreeNodeList.DisposeToolbox(31911)] = 212;
            nameInitialized[TreeNodeList.DisposeToolbox(31879)] = 213;
            nameInitialized[TreeNodeList.DisposeToolbox(30912)] = 214;
            nameInitialized[TreeNodeList.DisposeToolbox(30732)] = 215;
            nameInitialized[TreeNodeList.DisposeToolbox(31992)] = 216;
            nameInitialized[TreeNodeList.DisposeToolbox(31937)] = 217;
            nameInitialized[TreeNodeList.DisposeToolbox(31950)] = 218;
            nameInitialized[TreeNodeList.DisposeToolbox(31973)] = 219;
            nameInitialized[TreeNodeList.DisposeToolbox(32005)] = 220;
            nameInitialized[TreeNodeList.DisposeToolbox(30957)] = 221;
            // This is the last entry, so 222 is the highest value the table holds. Code that
            // indexes an array by these values needs 223 slots, even though fewer distinct keys
            // remain after the overwrites of the 30225 key.
            nameInitialized[TreeNodeList.DisposeToolbox(32018)] = 222;
        }
    }
}
