/*
 * Fills the shared static table parentFont, which maps strings to small integer indices. Each key
 * is the string GroupDictionary.PrintGroup returns for a numeric argument. Each value is that
 * line's position in the list, counting from 0 up to 222. Every run starts from an empty
 * dictionary, so the result never depends on what parentFont held before. The method only writes
 * the table and reads nothing back from it; a caller must run NavigateAction before parentFont
 * holds any of these mappings.
 */
using System.Collections.Generic;
using MivaFen;
namespace MivaFen.Render.Mono
{
    internal partial class FileSerializer: BitmapDictionary
    {
        /// <summary>
        /// Rebuilds parentFont on each call and takes no input, so repeated calls give the same
        /// table as long as PrintGroup returns the same strings each time. Each index is written as
        /// a literal on its own line rather than computed from the argument or from a counter.
        /// Moving, adding or removing a line therefore changes no other line's index, and two lines
        /// can be given the same index by mistake without any error.
        /// </summary>
        private static void NavigateAction()
        {
            // The field is pointed at the new dictionary before any entry goes in, so until the
            // last line has run it holds only the entries added so far. If PrintGroup throws
            // partway through, the table is left in that partial state. The parameterless
            // constructor uses the default string comparer, which matches keys by ordinal,
            // case-sensitive comparison: two strings that differ only in letter case become
            // separate keys.
            parentFont = new Dictionary<string, int>();
            // Entries use the indexer, not Add, so an existing key is overwritten instead of
            // raising an error. Worked example: after this line, looking up the string produced by
            // PrintGroup(29100) yields 0. A string that none of these calls produced has no entry
            // at all.
            parentFont[GroupDictionary.PrintGroup(29100)] = 0;
            parentFont[GroupDictionary.PrintGroup(29111)] = 1;
            parentFont[GroupDictionary.PrintGroup(29124)] = 2;
            parentFont[GroupDictionary.PrintGroup(29141)] = 3;
            parentFont[GroupDictionary.PrintGroup(29162)] = 4;
            parentFont[GroupDictionary.PrintGroup(29175)] = 5;
            parentFont[GroupDictionary.PrintGroup(29190)] = 6;
            // The arguments are not sorted. 29991 sits between 29190 and 29230 yet still gets
            // index 7, because only the position of the line decides the value.
            parentFont[GroupDictionary.PrintGroup(29991)] = 7;
            parentFont[GroupDictionary.PrintGroup(29230)] = 8;
            parentFont[GroupDictionary.PrintGroup(29249)] = 9;
            parentFont[GroupDictionary.PrintGroup(29270)] = 10;
            parentFont[GroupDictionary.PrintGroup(29287)] = 11;
            parentFont[GroupDictionary.PrintGroup(29296)] = 12;
            parentFont[GroupDictionary.PrintGroup(29307)] = 13;
            parentFont[GroupDictionary.PrintGroup(29320)] = 14;
            parentFont[GroupDictionary.PrintGroup(29333)] = 15;
            parentFont[GroupDictionary.PrintGroup(29344)] = 16;
            parentFont[GroupDictionary.PrintGroup(29353)] = 17;
            parentFont[GroupDictionary.PrintGroup(29360)] = 18;
            parentFont[GroupDictionary.PrintGroup(29367)] = 19;
            parentFont[GroupDictionary.PrintGroup(29378)] = 20;
            parentFont[GroupDictionary.PrintGroup(29387)] = 21;
            parentFont[GroupDictionary.PrintGroup(29396)] = 22;
            parentFont[GroupDictionary.PrintGroup(29403)] = 23;
            parentFont[GroupDictionary.PrintGroup(29414)] = 24;
            parentFont[GroupDictionary.PrintGroup(29425)] = 25;
            parentFont[GroupDictionary.PrintGroup(29434)] = 26;
            parentFont[GroupDictionary.PrintGroup(29445)] = 27;
            parentFont[GroupDictionary.PrintGroup(29464)] = 28;
            parentFont[GroupDictionary.PrintGroup(29473)] = 29;
            parentFont[GroupDictionary.PrintGroup(29484)] = 30;
            parentFont[GroupDictionary.PrintGroup(29499)] = 31;
            parentFont[GroupDictionary.PrintGroup(29516)] = 32;
            // From here to index 59, the arguments go up by three on each line (29521, 29524,
            // 29527, …). Changing one literal affects only its own entry, since no index is
            // derived from the argument.
            parentFont[GroupDictionary.PrintGroup(29521)] = 33;
            parentFont[GroupDictionary.PrintGroup(29524)] = 34;
            parentFont[GroupDictionary.PrintGroup(29527)] = 35;
            parentFont[GroupDictionary.PrintGroup(29530)] = 36;
            parentFont[GroupDictionary.PrintGroup(29533)] = 37;
            parentFont[GroupDictionary.PrintGroup(29536)] = 38;
            parentFont[GroupDictionary.PrintGroup(29539)] = 39;
            parentFont[GroupDictionary.PrintGroup(29542)] = 40;
            parentFont[GroupDictionary.PrintGroup(29545)] = 41;
            parentFont[GroupDictionary.PrintGroup(29548)] = 42;
            parentFont[GroupDictionary.PrintGroup(29551)] = 43;
            parentFont[GroupDictionary.PrintGroup(29554)] = 44;
            parentFont[GroupDictionary.PrintGroup(29557)] = 45;
            parentFont[GroupDictionary.PrintGroup(29560)] = 46;
            parentFont[GroupDictionary.PrintGroup(29563)] = 47;
            parentFont[GroupDictionary.PrintGroup(29566)] = 48;
            parentFont[GroupDictionary.PrintGroup(29569)] = 49;
            parentFont[GroupDictionary.PrintGroup(29572)] = 50;
            parentFont[GroupDictionary.PrintGroup(29575)] = 51;
            parentFont[GroupDictionary.PrintGroup(29578)] = 52;
            parentFont[GroupDictionary.PrintGroup(29581)] = 53;
            parentFont[GroupDictionary.PrintGroup(29584)] = 54;
            parentFont[GroupDictionary.PrintGroup(29587)] = 55;
            parentFont[GroupDictionary.PrintGroup(29590)] = 56;
            parentFont[GroupDictionary.PrintGroup(29593)] = 57;
            parentFont[GroupDictionary.PrintGroup(29596)] = 58;
            parentFont[GroupDictionary.PrintGroup(29599)] = 59;
            parentFont[GroupDictionary.PrintGroup(29622)] = 60;
            parentFont[GroupDictionary.PrintGroup(29641)] = 61;
            parentFont[GroupDictionary.PrintGroup(29666)] = 62;
            parentFont[GroupDictionary.PrintGroup(29689)] = 63;
            // 30413 breaks the step-by-three run and takes index 64. The run resumes at 29729 for
            // index 65.
            parentFont[GroupDictionary.PrintGroup(30413)] = 64;
            parentFont[GroupDictionary.PrintGroup(29729)] = 65;
            parentFont[GroupDictionary.PrintGroup(29732)] = 66;
            parentFont[GroupDictionary.PrintGroup(29735)] = 67;
            parentFont[GroupDictionary.PrintGroup(29738)] = 68;
            parentFont[GroupDictionary.PrintGroup(29741)] = 69;
            parentFont[GroupDictionary.PrintGroup(29744)] = 70;
            parentFont[GroupDictionary.PrintGroup(29747)] = 71;
            parentFont[GroupDictionary.PrintGroup(29750)] = 72;
            parentFont[GroupDictionary.PrintGroup(29753)] = 73;
            parentFont[GroupDictionary.PrintGroup(29756)] = 74;
            parentFont[GroupDictionary.PrintGroup(29759)] = 75;
            parentFont[GroupDictionary.PrintGroup(29762)] = 76;
            parentFont[GroupDictionary.PrintGroup(29765)] = 77;
            parentFont[GroupDictionary.PrintGroup(29768)] = 78;
            parentFont[GroupDictionary.PrintGroup(29771)] = 79;
            parentFont[GroupDictionary.PrintGroup(29774)] = 80;
            parentFont[GroupDictionary.PrintGroup(29777)] = 81;
            parentFont[GroupDictionary.PrintGroup(29780)] = 82;
            parentFont[GroupDictionary.PrintGroup(29783)] = 83;
            parentFont[GroupDictionary.PrintGroup(29786)] = 84;
            parentFont[GroupDictionary.PrintGroup(29789)] = 85;
            parentFont[GroupDictionary.PrintGroup(29792)] = 86;
            parentFont[GroupDictionary.PrintGroup(29795)] = 87;
            parentFont[GroupDictionary.PrintGroup(29798)] = 88;
            parentFont[GroupDictionary.PrintGroup(29801)] = 89;
            parentFont[GroupDictionary.PrintGroup(29804)] = 90;
            parentFont[GroupDictionary.PrintGroup(29807)] = 91;
            parentFont[GroupDictionary.PrintGroup(29826)] = 92;
            parentFont[GroupDictionary.PrintGroup(29833)] = 93;
            parentFont[GroupDictionary.PrintGroup(29854)] = 94;
            // First use of argument 30225. The same argument comes back for indices 97, 109, 111,
            // 112, 117 and 125. If PrintGroup returns equal strings for equal arguments, each
            // repeat replaces the stored value, so this line's 95 does not survive.
            parentFont[GroupDictionary.PrintGroup(30225)] = 95;
            parentFont[GroupDictionary.PrintGroup(36199)] = 96;
            // Second use of 30225. Under the same condition, this 97 is also overwritten by a
            // later line, so index 97 belongs to no key from these calls.
            parentFont[GroupDictionary.PrintGroup(30225)] = 97;
            parentFont[GroupDictionary.PrintGroup(30238)] = 98;
            // The arguments from here jump around within roughly 29200 to 32040, with 36199 on the
            // line above as the outlier. Index order is kept only by the order of the lines.
            parentFont[GroupDictionary.PrintGroup(29946)] = 99;
            parentFont[GroupDictionary.PrintGroup(30267)] = 100;
            parentFont[GroupDictionary.PrintGroup(30348)] = 101;
            parentFont[GroupDictionary.PrintGroup(30145)] = 102;
            parentFont[GroupDictionary.PrintGroup(30158)] = 103;
            parentFont[GroupDictionary.PrintGroup(30435)] = 104;
            parentFont[GroupDictionary.PrintGroup(30365)] = 105;
            parentFont[GroupDictionary.PrintGroup(31459)] = 106;
            parentFont[GroupDictionary.PrintGroup(30066)] = 107;
            parentFont[GroupDictionary.PrintGroup(30667)] = 108;
            // 30225 again, with index 109. Under the equal-strings condition this value is
            // overwritten by a later line, like the one at 95.
            parentFont[GroupDictionary.PrintGroup(30225)] = 109;
            parentFont[GroupDictionary.PrintGroup(31572)] = 110;
            // 30225 is repeated on this line and the next, with indices 111 and 112. Neither value
            // lasts past the final repeat at 125.
            parentFont[GroupDictionary.PrintGroup(30225)] = 111;
            parentFont[GroupDictionary.PrintGroup(30225)] = 112;
            parentFont[GroupDictionary.PrintGroup(29710)] = 113;
            parentFont[GroupDictionary.PrintGroup(29209)] = 114;
            parentFont[GroupDictionary.PrintGroup(30014)] = 115;
            parentFont[GroupDictionary.PrintGroup(30292)] = 116;
            // Another 30225 with index 117. It replaces the earlier values for that key and is
            // itself overwritten at 125.
            parentFont[GroupDictionary.PrintGroup(30225)] = 117;
            parentFont[GroupDictionary.PrintGroup(30132)] = 118;
            parentFont[GroupDictionary.PrintGroup(30600)] = 119;
            parentFont[GroupDictionary.PrintGroup(30456)] = 120;
            parentFont[GroupDictionary.PrintGroup(30820)] = 121;
            parentFont[GroupDictionary.PrintGroup(31924)] = 122;
            parentFont[GroupDictionary.PrintGroup(30093)] = 123;
            parentFont[GroupDictionary.PrintGroup(30745)] = 124;
            // Last use of 30225. Under the equal-strings condition the key ends up mapped to 125,
            // and none of the indices 95, 97, 109, 111, 112 or 117 stays in the table for it.
            // Removing this line would leave 117 as the surviving value instead.
            parentFont[GroupDictionary.PrintGroup(30225)] = 125;
            parentFont[GroupDictionary.PrintGroup(32037)] = 126;
            parentFont[GroupDictionary.PrintGroup(31553)] = 127;
            parentFont[GroupDictionary.PrintGroup(29875)] = 128;
            parentFont[GroupDictionary.PrintGroup(29896)] = 129;
            parentFont[GroupDictionary.PrintGroup(29905)] = 130;
            parentFont[GroupDictionary.PrintGroup(29974)] = 131;
            parentFont[GroupDictionary.PrintGroup(29939)] = 132;
            parentFont[GroupDictionary.PrintGroup(30925)] = 133;
            parentFont[GroupDictionary.PrintGroup(29959)] = 134;
            parentFont[GroupDictionary.PrintGroup(30510)] = 135;
            parentFont[GroupDictionary.PrintGroup(31101)] = 136;
            parentFont[GroupDictionary.PrintGroup(30618)] = 137;
            parentFont[GroupDictionary.PrintGroup(30039)] = 138;
            parentFont[GroupDictionary.PrintGroup(30794)] = 139;
            // 29307 was already used for index 13. Under the equal-strings condition this line
            // replaces 13 with 140, and index 13 ends up attached to no key.
            parentFont[GroupDictionary.PrintGroup(29307)] = 140;
            parentFont[GroupDictionary.PrintGroup(31018)] = 141;
            parentFont[GroupDictionary.PrintGroup(30467)] = 142;
            parentFont[GroupDictionary.PrintGroup(30944)] = 143;
            parentFont[GroupDictionary.PrintGroup(30861)] = 144;
            parentFont[GroupDictionary.PrintGroup(30995)] = 145;
            parentFont[GroupDictionary.PrintGroup(31074)] = 146;
            parentFont[GroupDictionary.PrintGroup(30424)] = 147;
            parentFont[GroupDictionary.PrintGroup(30815)] = 148;
            parentFont[GroupDictionary.PrintGroup(30206)] = 149;
            parentFont[GroupDictionary.PrintGroup(30177)] = 150;
            parentFont[GroupDictionary.PrintGroup(30536)] = 151;
            parentFont[GroupDictionary.PrintGroup(30771)] = 152;
            parentFont[GroupDictionary.PrintGroup(30672)] = 153;
            parentFont[GroupDictionary.PrintGroup(30319)] = 154;
            parentFont[GroupDictionary.PrintGroup(30891)] = 155;
            parentFont[GroupDictionary.PrintGroup(30846)] = 156;
            parentFont[GroupDictionary.PrintGroup(30968)] = 157;
            parentFont[GroupDictionary.PrintGroup(30388)] = 158;
            parentFont[GroupDictionary.PrintGroup(31175)] = 159;
            parentFont[GroupDictionary.PrintGroup(31120)] = 160;
            parentFont[GroupDictionary.PrintGroup(31133)] = 161;
            parentFont[GroupDictionary.PrintGroup(31199)] = 162;
            parentFont[GroupDictionary.PrintGroup(31156)] = 163;
            parentFont[GroupDictionary.PrintGroup(31188)] = 164;
            parentFont[GroupDictionary.PrintGroup(30613)] = 165;
            parentFont[GroupDictionary.PrintGroup(31212)] = 166;
            parentFont[GroupDictionary.PrintGroup(31284)] = 167;
            parentFont[GroupDictionary.PrintGroup(31229)] = 168;
            parentFont[GroupDictionary.PrintGroup(31242)] = 169;
            parentFont[GroupDictionary.PrintGroup(31265)] = 170;
            parentFont[GroupDictionary.PrintGroup(31352)] = 171;
            parentFont[GroupDictionary.PrintGroup(31297)] = 172;
            parentFont[GroupDictionary.PrintGroup(31310)] = 173;
            parentFont[GroupDictionary.PrintGroup(31333)] = 174;
            parentFont[GroupDictionary.PrintGroup(30839)] = 175;
            parentFont[GroupDictionary.PrintGroup(31365)] = 176;
            parentFont[GroupDictionary.PrintGroup(31433)] = 177;
            parentFont[GroupDictionary.PrintGroup(31378)] = 178;
            parentFont[GroupDictionary.PrintGroup(31391)] = 179;
            parentFont[GroupDictionary.PrintGroup(31446)] = 180;
            parentFont[GroupDictionary.PrintGroup(31414)] = 181;
            parentFont[GroupDictionary.PrintGroup(31057)] = 182;
            parentFont[GroupDictionary.PrintGroup(30654)] = 183;
            parentFont[GroupDictionary.PrintGroup(31527)] = 184;
            parentFont[GroupDictionary.PrintGroup(31472)] = 185;
            parentFont[GroupDictionary.PrintGroup(31485)] = 186;
            parentFont[GroupDictionary.PrintGroup(31508)] = 187;
            parentFont[GroupDictionary.PrintGroup(31540)] = 188;
            parentFont[GroupDictionary.PrintGroup(30880)] = 189;
            parentFont[GroupDictionary.PrintGroup(30750)] = 190;
            parentFont[GroupDictionary.PrintGroup(31640)] = 191;
            parentFont[GroupDictionary.PrintGroup(31585)] = 192;
            parentFont[GroupDictionary.PrintGroup(31598)] = 193;
            parentFont[GroupDictionary.PrintGroup(31664)] = 194;
            parentFont[GroupDictionary.PrintGroup(31621)] = 195;
            parentFont[GroupDictionary.PrintGroup(31653)] = 196;
            parentFont[GroupDictionary.PrintGroup(30697)] = 197;
            parentFont[GroupDictionary.PrintGroup(31677)] = 198;
            parentFont[GroupDictionary.PrintGroup(31749)] = 199;
            parentFont[GroupDictionary.PrintGroup(31694)] = 200;
            parentFont[GroupDictionary.PrintGroup(31707)] = 201;
            parentFont[GroupDictionary.PrintGroup(31730)] = 202;
            parentFont[GroupDictionary.PrintGroup(31817)] = 203;
            parentFont[GroupDictionary.PrintGroup(31762)] = 204;
            parentFont[GroupDictionary.PrintGroup(31775)] = 205;
            parentFont[GroupDictionary.PrintGroup(31798)] = 206;
            parentFont[GroupDictionary.PrintGroup(31050)] = 207;
            parentFont[GroupDictionary.PrintGroup(31830)] = 208;
            parentFont[GroupDictionary.PrintGroup(31898)] = 209;
            parentFont[GroupDictionary.PrintGroup(31843)] = 210;
            parentFont[GroupDictionary.PrintGroup(31856)] = 211;
            parentFont[GroupDictionary.PrintGroup(31911)] = 212;
            parentFont[GroupDictionary.PrintGroup(31879)] = 213;
            parentFont[GroupDictionary.PrintGroup(30912)] = 214;
            parentFont[GroupDictionary.PrintGroup(30732)] = 215;
            parentFont[GroupDictionary.PrintGroup(31992)] = 216;
            parentFont[GroupDictionary.PrintGroup(31937)] = 217;
            parentFont[GroupDictionary.PrintGroup(31950)] = 218;
            parentFont[GroupDictionary.PrintGroup(31973)] = 219;
            parentFont[GroupDictionary.PrintGroup(32005)] = 220;
            parentFont[GroupDictionary.PrintGroup(30957)] = 221;
            // Final entry, with the highest index, 222. The method makes 223 assignments, but the
            // table ends up smaller if keys repeat. Worked count: if equal arguments give equal
            // strings, the six extra uses of 30225 and the one extra use of 29307 cut the table to
            // at most 216 keys. It holds fewer still if different arguments also return equal
            // strings. Index values run from 0 to 222 with gaps where a value was overwritten, so
            // Count cannot stand in for the highest index.
            parentFont[GroupDictionary.PrintGroup(32018)] = 222;
        }

    }
}
