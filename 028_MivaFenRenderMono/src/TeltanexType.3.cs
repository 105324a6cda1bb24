/*
 * Builds two lookup tables that map strings to small integer positions. EnableMenuItem fills the
 * static field firstPath and ReplaceToolbar fills the static field parentQuery. Both run the same
 * 223 assignments in the same order. Each key is the string PartitionStream.FindBuilder returns
 * for an integer argument, and each value is that assignment's position, from 0 to 222. The
 * dictionary indexer is used rather than Add, so a key produced twice keeps its last value instead
 * of throwing.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal partial class TeltanexType : MenuStack
    {
        /// <summary>
        /// Replaces firstPath with a newly built table on every call. The method takes no input and
        /// returns nothing; its only effect is the new contents of firstPath. Any reference taken
        /// from the field before the call still points at the old dictionary and keeps its old
        /// entries. If FindBuilder returns the same strings each time, repeated calls give tables
        /// with equal contents, because the argument list and value order are fixed here.
        /// </summary>
        private static void EnableMenuItem()
        {
            // The new dictionary is stored in the field before any entry is added. Code that reads
            // firstPath while this method is running can therefore see it empty or only partly
            // filled. No comparer is passed, so keys match by exact, case-sensitive string
            // content.
            firstPath = new Dictionary<string, int>();
            // Each line stores a value equal to its place in the sequence: the first key gets 0
            // and the nth key gets n − 1. The indexer setter adds a missing key or overwrites an
            // existing one. A null string from FindBuilder would throw ArgumentNullException here,
            // and firstPath would keep only the entries added so far.
            firstPath[PartitionStream.FindBuilder(29100)] = 0;
            firstPath[PartitionStream.FindBuilder(29111)] = 1;
            firstPath[PartitionStream.FindBuilder(29124)] = 2;
            firstPath[PartitionStream.FindBuilder(29141)] = 3;
            firstPath[PartitionStream.FindBuilder(29162)] = 4;
            firstPath[PartitionStream.FindBuilder(29175)] = 5;
            firstPath[PartitionStream.FindBuilder(29190)] = 6;
            // The argument here is out of the rising order of its neighbours, yet the value is
            // still 7. Values follow line order, not argument size.
            firstPath[PartitionStream.FindBuilder(29991)] = 7;
            firstPath[PartitionStream.FindBuilder(29230)] = 8;
            firstPath[PartitionStream.FindBuilder(29249)] = 9;
            firstPath[PartitionStream.FindBuilder(29270)] = 10;
            firstPath[PartitionStream.FindBuilder(29287)] = 11;
            firstPath[PartitionStream.FindBuilder(29296)] = 12;
            firstPath[PartitionStream.FindBuilder(29307)] = 13;
            firstPath[PartitionStream.FindBuilder(29320)] = 14;
            firstPath[PartitionStream.FindBuilder(29333)] = 15;
            firstPath[PartitionStream.FindBuilder(29344)] = 16;
            firstPath[PartitionStream.FindBuilder(29353)] = 17;
            firstPath[PartitionStream.FindBuilder(29360)] = 18;
            firstPath[PartitionStream.FindBuilder(29367)] = 19;
            firstPath[PartitionStream.FindBuilder(29378)] = 20;
            firstPath[PartitionStream.FindBuilder(29387)] = 21;
            firstPath[PartitionStream.FindBuilder(29396)] = 22;
            firstPath[PartitionStream.FindBuilder(29403)] = 23;
            firstPath[PartitionStream.FindBuilder(29414)] = 24;
            firstPath[PartitionStream.FindBuilder(29425)] = 25;
            firstPath[PartitionStream.FindBuilder(29434)] = 26;
            firstPath[PartitionStream.FindBuilder(29445)] = 27;
            firstPath[PartitionStream.FindBuilder(29464)] = 28;
            firstPath[PartitionStream.FindBuilder(29473)] = 29;
            firstPath[PartitionStream.FindBuilder(29484)] = 30;
            firstPath[PartitionStream.FindBuilder(29499)] = 31;
            firstPath[PartitionStream.FindBuilder(29516)] = 32;
            // From here to value 59 the arguments rise by 3 and the values by 1. So within this
            // run, value = 33 + (argument − 29521) / 3. For example, 29530 gives 33 + 9 / 3 = 36,
            // and 29599 gives 33 + 78 / 3 = 59.
            firstPath[PartitionStream.FindBuilder(29521)] = 33;
            firstPath[PartitionStream.FindBuilder(29524)] = 34;
            firstPath[PartitionStream.FindBuilder(29527)] = 35;
            firstPath[PartitionStream.FindBuilder(29530)] = 36;
            firstPath[PartitionStream.FindBuilder(29533)] = 37;
            firstPath[PartitionStream.FindBuilder(29536)] = 38;
            firstPath[PartitionStream.FindBuilder(29539)] = 39;
            firstPath[PartitionStream.FindBuilder(29542)] = 40;
            firstPath[PartitionStream.FindBuilder(29545)] = 41;
            firstPath[PartitionStream.FindBuilder(29548)] = 42;
            firstPath[PartitionStream.FindBuilder(29551)] = 43;
            firstPath[PartitionStream.FindBuilder(29554)] = 44;
            firstPath[PartitionStream.FindBuilder(29557)] = 45;
            firstPath[PartitionStream.FindBuilder(29560)] = 46;
            firstPath[PartitionStream.FindBuilder(29563)] = 47;
            firstPath[PartitionStream.FindBuilder(29566)] = 48;
            firstPath[PartitionStream.FindBuilder(29569)] = 49;
            firstPath[PartitionStream.FindBuilder(29572)] = 50;
            firstPath[PartitionStream.FindBuilder(29575)] = 51;
            firstPath[PartitionStream.FindBuilder(29578)] = 52;
            firstPath[PartitionStream.FindBuilder(29581)] = 53;
            firstPath[PartitionStream.FindBuilder(29584)] = 54;
            firstPath[PartitionStream.FindBuilder(29587)] = 55;
            firstPath[PartitionStream.FindBuilder(29590)] = 56;
            firstPath[PartitionStream.FindBuilder(29593)] = 57;
            firstPath[PartitionStream.FindBuilder(29596)] = 58;
            firstPath[PartitionStream.FindBuilder(29599)] = 59;
            firstPath[PartitionStream.FindBuilder(29622)] = 60;
            firstPath[PartitionStream.FindBuilder(29641)] = 61;
            firstPath[PartitionStream.FindBuilder(29666)] = 62;
            firstPath[PartitionStream.FindBuilder(29689)] = 63;
            // This single out-of-order argument takes value 64 and sits between two step-3 runs,
            // so the formula for one run does not carry over to the next.
            firstPath[PartitionStream.FindBuilder(30413)] = 64;
            // A second step-3 run starts here, with 29729 mapping to 65. The last argument, 29807,
            // gives 65 + (29807 − 29729) / 3 = 65 + 26 = 91, which matches the value set for it
            // below.
            firstPath[PartitionStream.FindBuilder(29729)] = 65;
            firstPath[PartitionStream.FindBuilder(29732)] = 66;
            firstPath[PartitionStream.FindBuilder(29735)] = 67;
            firstPath[PartitionStream.FindBuilder(29738)] = 68;
            firstPath[PartitionStream.FindBuilder(29741)] = 69;
            firstPath[PartitionStream.FindBuilder(29744)] = 70;
            firstPath[PartitionStream.FindBuilder(29747)] = 71;
            firstPath[PartitionStream.FindBuilder(29750)] = 72;
            firstPath[PartitionStream.FindBuilder(29753)] = 73;
            firstPath[PartitionStream.FindBuilder(29756)] = 74;
            firstPath[PartitionStream.FindBuilder(29759)] = 75;
            firstPath[PartitionStream.FindBuilder(29762)] = 76;
            firstPath[PartitionStream.FindBuilder(29765)] = 77;
            firstPath[PartitionStream.FindBuilder(29768)] = 78;
            firstPath[PartitionStream.FindBuilder(29771)] = 79;
            firstPath[PartitionStream.FindBuilder(29774)] = 80;
            firstPath[PartitionStream.FindBuilder(29777)] = 81;
            firstPath[PartitionStream.FindBuilder(29780)] = 82;
            firstPath[PartitionStream.FindBuilder(29783)] = 83;
            firstPath[PartitionStream.FindBuilder(29786)] = 84;
            firstPath[PartitionStream.FindBuilder(29789)] = 85;
            firstPath[PartitionStream.FindBuilder(29792)] = 86;
            firstPath[PartitionStream.FindBuilder(29795)] = 87;
            firstPath[PartitionStream.FindBuilder(29798)] = 88;
            firstPath[PartitionStream.FindBuilder(29801)] = 89;
            firstPath[PartitionStream.FindBuilder(29804)] = 90;
            firstPath[PartitionStream.FindBuilder(29807)] = 91;
            // After the second run the arguments no longer follow a fixed step. From here on, the
            // value for a key can only be found by locating its line.
            firstPath[PartitionStream.FindBuilder(29826)] = 92;
            firstPath[PartitionStream.FindBuilder(29833)] = 93;
            firstPath[PartitionStream.FindBuilder(29854)] = 94;
            // The argument 30225 first appears here with value 95 and is passed again for 97, 109,
            // 111, 112, 117 and 125. If FindBuilder returns the same string for the same argument,
            // each later line overwrites this entry. The finished table then maps that string to
            // 125, and no key keeps 95, 97, 109, 111, 112 or 117.
            firstPath[PartitionStream.FindBuilder(30225)] = 95;
            firstPath[PartitionStream.FindBuilder(36199)] = 96;
            // This repeats the argument from two lines above. Given the same string, it changes
            // the existing key from 95 to 97 rather than adding a second entry. This is how the
            // dictionary can end up with fewer entries than the 223 lines that fill it.
            firstPath[PartitionStream.FindBuilder(30225)] = 97;
            firstPath[PartitionStream.FindBuilder(30238)] = 98;
            firstPath[PartitionStream.FindBuilder(29946)] = 99;
            firstPath[PartitionStream.FindBuilder(30267)] = 100;
            firstPath[PartitionStream.FindBuilder(30348)] = 101;
            firstPath[PartitionStream.FindBuilder(30145)] = 102;
            firstPath[PartitionStream.FindBuilder(30158)] = 103;
            firstPath[PartitionStream.FindBuilder(30435)] = 104;
            firstPath[PartitionStream.FindBuilder(30365)] = 105;
            firstPath[PartitionStream.FindBuilder(31459)] = 106;
            firstPath[PartitionStream.FindBuilder(30066)] = 107;
            firstPath[PartitionStream.FindBuilder(30667)] = 108;
            // Another repeat of 30225, so this line moves that key's value from 97 to 109. The
            // lines between still add their own keys, and their values stay the same.
            firstPath[PartitionStream.FindBuilder(30225)] = 109;
            firstPath[PartitionStream.FindBuilder(31572)] = 110;
            firstPath[PartitionStream.FindBuilder(30225)] = 111;
            firstPath[PartitionStream.FindBuilder(30225)] = 112;
            firstPath[PartitionStream.FindBuilder(29710)] = 113;
            firstPath[PartitionStream.FindBuilder(29209)] = 114;
            firstPath[PartitionStream.FindBuilder(30014)] = 115;
            firstPath[PartitionStream.FindBuilder(30292)] = 116;
            firstPath[PartitionStream.FindBuilder(30225)] = 117;
            firstPath[PartitionStream.FindBuilder(30132)] = 118;
            firstPath[PartitionStream.FindBuilder(30600)] = 119;
            firstPath[PartitionStream.FindBuilder(30456)] = 120;
            firstPath[PartitionStream.FindBuilder(30820)] = 121;
            firstPath[PartitionStream.FindBuilder(31924)] = 122;
            firstPath[PartitionStream.FindBuilder(30093)] = 123;
            firstPath[PartitionStream.FindBuilder(30745)] = 124;
            // This is the last assignment for 30225, so 125 is what a lookup of that string
            // returns once the method ends. Moving or removing this line would leave the key with
            // the last earlier value that remains, such as 117.
            firstPath[PartitionStream.FindBuilder(30225)] = 125;
            firstPath[PartitionStream.FindBuilder(32037)] = 126;
            firstPath[PartitionStream.FindBuilder(31553)] = 127;
            firstPath[PartitionStream.FindBuilder(29875)] = 128;
            firstPath[PartitionStream.FindBuilder(29896)] = 129;
            firstPath[PartitionStream.FindBuilder(29905)] = 130;
            firstPath[PartitionStream.FindBuilder(29974)] = 131;
            firstPath[PartitionStream.FindBuilder(29939)] = 132;
            firstPath[PartitionStream.FindBuilder(30925)] = 133;
            firstPath[PartitionStream.FindBuilder(29959)] = 134;
            firstPath[PartitionStream.FindBuilder(30510)] = 135;
            firstPath[PartitionStream.FindBuilder(31101)] = 136;
            firstPath[PartitionStream.FindBuilder(30618)] = 137;
            firstPath[PartitionStream.FindBuilder(30039)] = 138;
            firstPath[PartitionStream.FindBuilder(30794)] = 139;
            // The argument 29307 was already used for value 13. If the same string comes back,
            // this line changes that key to 140, and no key is left with 13. With this and the six
            // repeats of 30225, the table holds at most 216 keys, while values still run from 0 to
            // 222 with gaps.
            firstPath[PartitionStream.FindBuilder(29307)] = 140;
            firstPath[PartitionStream.FindBuilder(31018)] = 141;
            firstPath[PartitionStream.FindBuilder(30467)] = 142;
            firstPath[PartitionStream.FindBuilder(30944)] = 143;
            firstPath[PartitionStream.FindBuilder(30861)] = 144;
            firstPath[PartitionStream.FindBuilder(30995)] = 145;
            firstPath[PartitionStream.FindBuilder(31074)] = 146;
            firstPath[PartitionStream.FindBuilder(30424)] = 147;
            firstPath[PartitionStream.FindBuilder(30815)] = 148;
            firstPath[PartitionStream.FindBuilder(30206)] = 149;
            firstPath[PartitionStream.FindBuilder(30177)] = 150;
            firstPath[PartitionStream.FindBuilder(30536)] = 151;
            firstPath[PartitionStream.FindBuilder(30771)] = 152;
            firstPath[PartitionStream.FindBuilder(30672)] = 153;
            firstPath[PartitionStream.FindBuilder(30319)] = 154;
            firstPath[PartitionStream.FindBuilder(30891)] = 155;
            firstPath[PartitionStream.FindBuilder(30846)] = 156;
            firstPath[PartitionStream.FindBuilder(30968)] = 157;
            firstPath[PartitionStream.FindBuilder(30388)] = 158;
            // Values keep following line order regardless of argument size. Here 31175 gets 159,
            // while the smaller 31120 on the next line gets 160, so the size of an argument says
            // nothing about its value.
            firstPath[PartitionStream.FindBuilder(31175)] = 159;
            firstPath[PartitionStream.FindBuilder(31120)] = 160;
            firstPath[PartitionStream.FindBuilder(31133)] = 161;
            firstPath[PartitionStream.FindBuilder(31199)] = 162;
            firstPath[PartitionStream.FindBuilder(31156)] = 163;
            firstPath[PartitionStream.FindBuilder(31188)] = 164;
            firstPath[PartitionStream.FindBuilder(30613)] = 165;
            firstPath[PartitionStream.FindBuilder(31212)] = 166;
            firstPath[PartitionStream.FindBuilder(31284)] = 167;
            firstPath[PartitionStream.FindBuilder(31229)] = 168;
            firstPath[PartitionStream.FindBuilder(31242)] = 169;
            firstPath[PartitionStream.FindBuilder(31265)] = 170;
            firstPath[PartitionStream.FindBuilder(31352)] = 171;
            firstPath[PartitionStream.FindBuilder(31297)] = 172;
            firstPath[PartitionStream.FindBuilder(31310)] = 173;
            firstPath[PartitionStream.FindBuilder(31333)] = 174;
            firstPath[PartitionStream.FindBuilder(30839)] = 175;
            firstPath[PartitionStream.FindBuilder(31365)] = 176;
            firstPath[PartitionStream.FindBuilder(31433)] = 177;
            firstPath[PartitionStream.FindBuilder(31378)] = 178;
            firstPath[PartitionStream.FindBuilder(31391)] = 179;
            firstPath[PartitionStream.FindBuilder(31446)] = 180;
            firstPath[PartitionStream.FindBuilder(31414)] = 181;
            firstPath[PartitionStream.FindBuilder(31057)] = 182;
            firstPath[PartitionStream.FindBuilder(30654)] = 183;
            firstPath[PartitionStream.FindBuilder(31527)] = 184;
            firstPath[PartitionStream.FindBuilder(31472)] = 185;
            firstPath[PartitionStream.FindBuilder(31485)] = 186;
            firstPath[PartitionStream.FindBuilder(31508)] = 187;
            firstPath[PartitionStream.FindBuilder(31540)] = 188;
            firstPath[PartitionStream.FindBuilder(30880)] = 189;
            firstPath[PartitionStream.FindBuilder(30750)] = 190;
            firstPath[PartitionStream.FindBuilder(31640)] = 191;
            firstPath[PartitionStream.FindBuilder(31585)] = 192;
            firstPath[PartitionStream.FindBuilder(31598)] = 193;
            firstPath[PartitionStream.FindBuilder(31664)] = 194;
            firstPath[PartitionStream.FindBuilder(31621)] = 195;
            firstPath[PartitionStream.FindBuilder(31653)] = 196;
            firstPath[PartitionStream.FindBuilder(30697)] = 197;
            firstPath[PartitionStream.FindBuilder(31677)] = 198;
            firstPath[PartitionStream.FindBuilder(31749)] = 199;
            firstPath[PartitionStream.FindBuilder(31694)] = 200;
            firstPath[PartitionStream.FindBuilder(31707)] = 201;
            firstPath[PartitionStream.FindBuilder(31730)] = 202;
            firstPath[PartitionStream.FindBuilder(31817)] = 203;
            firstPath[PartitionStream.FindBuilder(31762)] = 204;
            firstPath[PartitionStream.FindBuilder(31775)] = 205;
            firstPath[PartitionStream.FindBuilder(31798)] = 206;
            firstPath[PartitionStream.FindBuilder(31050)] = 207;
            firstPath[PartitionStream.FindBuilder(31830)] = 208;
            firstPath[PartitionStream.FindBuilder(31898)] = 209;
            firstPath[PartitionStream.FindBuilder(31843)] = 210;
            firstPath[PartitionStream.FindBuilder(31856)] = 211;
            firstPath[PartitionStream.FindBuilder(31911)] = 212;
            firstPath[PartitionStream.FindBuilder(31879)] = 213;
            firstPath[PartitionStream.FindBuilder(30912)] = 214;
            firstPath[PartitionStream.FindBuilder(30732)] = 215;
            firstPath[PartitionStream.FindBuilder(31992)] = 216;
            firstPath[PartitionStream.FindBuilder(31937)] = 217;
            firstPath[PartitionStream.FindBuilder(31950)] = 218;
            firstPath[PartitionStream.FindBuilder(31973)] = 219;
            firstPath[PartitionStream.FindBuilder(32005)] = 220;
            firstPath[PartitionStream.FindBuilder(30957)] = 221;
            // The last line sets the highest value, 222. An array indexed by these values needs
            // 223 slots even if fewer keys exist, because overwritten keys leave gaps rather than
            // shifting later values down.
            firstPath[PartitionStream.FindBuilder(32018)] = 222;
        }
        /// <summary>
        /// Fills parentQuery with exactly the argument list and value order that EnableMenuItem
        /// uses for firstPath. If FindBuilder gives the same strings on both runs, each key maps to
        /// the same number in both tables. The two tables are separate dictionary objects, so a
        /// later change to one is not seen in the other. Editing one method's list without the
        /// other makes the tables disagree.
        /// </summary>
        private static void ReplaceToolbar()
        {
            // As with firstPath, the new dictionary is visible through parentQuery before it is
            // filled. Any earlier parentQuery instance is replaced, not cleared, so holders of the
            // old reference keep its entries.
            parentQuery = new Dictionary<string, int>();
            // Value i belongs to the (i + 1)th assignment. A null string from FindBuilder would
            // throw ArgumentNullException and stop the build, leaving a partial table in
            // parentQuery.
            parentQuery[PartitionStream.FindBuilder(29100)] = 0;
            parentQuery[PartitionStream.FindBuilder(29111)] = 1;
            parentQuery[PartitionStream.FindBuilder(29124)] = 2;
            parentQuery[PartitionStream.FindBuilder(29141)] = 3;
            parentQuery[PartitionStream.FindBuilder(29162)] = 4;
            parentQuery[PartitionStream.FindBuilder(29175)] = 5;
            parentQuery[PartitionStream.FindBuilder(29190)] = 6;
            // As in the first table, this out-of-order argument still gets 7 from its line
            // position. Keeping the two lists line-for-line identical is what keeps the tables
            // equal.
            parentQuery[PartitionStream.FindBuilder(29991)] = 7;
            parentQuery[PartitionStream.FindBuilder(29230)] = 8;
            parentQuery[PartitionStream.FindBuilder(29249)] = 9;
            parentQuery[PartitionStream.FindBuilder(29270)] = 10;
            parentQuery[PartitionStream.FindBuilder(29287)] = 11;
            parentQuery[PartitionStream.FindBuilder(29296)] = 12;
            parentQuery[PartitionStream.FindBuilder(29307)] = 13;
            parentQuery[PartitionStream.FindBuilder(29320)] = 14;
            parentQuery[PartitionStream.FindBuilder(29333)] = 15;
            parentQuery[PartitionStream.FindBuilder(29344)] = 16;
            parentQuery[PartitionStream.FindBuilder(29353)] = 17;
            parentQuery[PartitionStream.FindBuilder(29360)] = 18;
            parentQuery[PartitionStream.FindBuilder(29367)] = 19;
            parentQuery[PartitionStream.FindBuilder(29378)] = 20;
            parentQuery[PartitionStream.FindBuilder(29387)] = 21;
            parentQuery[PartitionStream.FindBuilder(29396)] = 22;
            parentQuery[PartitionStream.FindBuilder(29403)] = 23;
            parentQuery[PartitionStream.FindBuilder(29414)] = 24;
            parentQuery[PartitionStream.FindBuilder(29425)] = 25;
            parentQuery[PartitionStream.FindBuilder(29434)] = 26;
            parentQuery[PartitionStream.FindBuilder(29445)] = 27;
            parentQuery[PartitionStream.FindBuilder(29464)] = 28;
            parentQuery[PartitionStream.FindBuilder(29473)] = 29;
            parentQuery[PartitionStream.FindBuilder(29484)] = 30;
            parentQuery[PartitionStream.FindBuilder(29499)] = 31;
            parentQuery[PartitionStream.FindBuilder(29516)] = 32;
            // The step-3 run starts here as well: value = 33 + (argument − 29521) / 3. For
            // example, 29542 gives 33 + 21 / 3 = 40.
            parentQuery[PartitionStream.FindBuilder(29521)] = 33;
            parentQuery[PartitionStream.FindBuilder(29524)] = 34;
            parentQuery[PartitionStream.FindBuilder(29527)] = 35;
            parentQuery[PartitionStream.FindBuilder(29530)] = 36;
            parentQuery[PartitionStream.FindBuilder(29533)] = 37;
            parentQuery[PartitionStream.FindBuilder(29536)] = 38;
            parentQuery[PartitionStream.FindBuilder(29539)] = 39;
            parentQuery[PartitionStream.FindBuilder(29542)] = 40;
            parentQuery[PartitionStream.FindBuilder(29545)] = 41;
            parentQuery[PartitionStream.FindBuilder(29548)] = 42;
            parentQuery[PartitionStream.FindBuilder(29551)] = 43;
            parentQuery[PartitionStream.FindBuilder(29554)] = 44;
            parentQuery[PartitionStream.FindBuilder(29557)] = 45;
            parentQuery[PartitionStream.FindBuilder(29560)] = 46;
            parentQuery[PartitionStream.FindBuilder(29563)] = 47;
            parentQuery[PartitionStream.FindBuilder(29566)] = 48;
            parentQuery[PartitionStream.FindBuilder(29569)] = 49;
            parentQuery[PartitionStream.FindBuilder(29572)] = 50;
            parentQuery[PartitionStream.FindBuilder(29575)] = 51;
            parentQuery[PartitionStream.FindBuilder(29578)] = 52;
            parentQuery[PartitionStream.FindBuilder(29581)] = 53;
            parentQuery[PartitionStream.FindBuilder(29584)] = 54;
            parentQuery[PartitionStream.FindBuilder(29587)] = 55;
            parentQuery[PartitionStream.FindBuilder(29590)] = 56;
            parentQuery[PartitionStream.FindBuilder(29593)] = 57;
            parentQuery[PartitionStream.FindBuilder(29596)] = 58;
            parentQuery[PartitionStream.FindBuilder(29599)] = 59;
            parentQuery[PartitionStream.FindBuilder(29622)] = 60;
            parentQuery[PartitionStream.FindBuilder(29641)] = 61;
            parentQuery[PartitionStream.FindBuilder(29666)] = 62;
            parentQuery[PartitionStream.FindBuilder(29689)] = 63;
            parentQuery[PartitionStream.FindBuilder(30413)] = 64;
            // The second step-3 run, starting at 29729 with value 65. For example, 29768 gives 65
            // + 39 / 3 = 78.
            parentQuery[PartitionStream.FindBuilder(29729)] = 65;
            parentQuery[PartitionStream.FindBuilder(29732)] = 66;
            parentQuery[PartitionStream.FindBuilder(29735)] = 67;
            parentQuery[PartitionStream.FindBuilder(29738)] = 68;
            parentQuery[PartitionStream.FindBuilder(29741)] = 69;
            parentQuery[PartitionStream.FindBuilder(29744)] = 70;
            parentQuery[PartitionStream.FindBuilder(29747)] = 71;
            parentQuery[PartitionStream.FindBuilder(29750)] = 72;
            parentQuery[PartitionStream.FindBuilder(29753)] = 73;
            parentQuery[PartitionStream.FindBuilder(29756)] = 74;
            parentQuery[PartitionStream.FindBuilder(29759)] = 75;
            parentQuery[PartitionStream.FindBuilder(29762)] = 76;
            parentQuery[PartitionStream.FindBuilder(29765)] = 77;
            parentQuery[PartitionStream.FindBuilder(29768)] = 78;
            parentQuery[PartitionStream.FindBuilder(29771)] = 79;
            parentQuery[PartitionStream.FindBuilder(29774)] = 80;
            parentQuery[PartitionStream.FindBuilder(29777)] = 81;
            parentQuery[PartitionStream.FindBuilder(29780)] = 82;
            parentQuery[PartitionStream.FindBuilder(29783)] = 83;
            parentQuery[PartitionStream.FindBuilder(29786)] = 84;
            parentQuery[PartitionStream.FindBuilder(29789)] = 85;
            parentQuery[PartitionStream.FindBuilder(29792)] = 86;
            parentQuery[PartitionStream.FindBuilder(29795)] = 87;
            parentQuery[PartitionStream.FindBuilder(29798)] = 88;
            parentQuery[PartitionStream.FindBuilder(29801)] = 89;
            parentQuery[PartitionStream.FindBuilder(29804)] = 90;
            parentQuery[PartitionStream.FindBuilder(29807)] = 91;
            parentQuery[PartitionStream.FindBuilder(29826)] = 92;
            parentQuery[PartitionStream.FindBuilder(29833)] = 93;
            parentQuery[PartitionStream.FindBuilder(29854)] = 94;
            // The first of seven lines passing 30225. With a consistent FindBuilder, only the last
            // of them, value 125, survives in parentQuery.
            parentQuery[PartitionStream.FindBuilder(30225)] = 95;
            parentQuery[PartitionStream.FindBuilder(36199)] = 96;
            // Overwrites the entry set two lines above instead of adding to it. This assumes
            // FindBuilder returns the same string again, which this method relies on for equal
            // arguments.
            parentQuery[PartitionStream.FindBuilder(30225)] = 97;
            parentQuery[PartitionStream.FindBuilder(30238)] = 98;
            parentQuery[PartitionStream.FindBuilder(29946)] = 99;
            parentQuery[PartitionStream.FindBuilder(30267)] = 100;
            parentQuery[PartitionStream.FindBuilder(30348)] = 101;
            parentQuery[PartitionStream.FindBuilder(30145)] = 102;
            parentQuery[PartitionStream.FindBuilder(30158)] = 103;
            parentQuery[PartitionStream.FindBuilder(30435)] = 104;
            parentQuery[PartitionStream.FindBuilder(30365)] = 105;
            parentQuery[PartitionStream.FindBuilder(31459)] = 106;
            parentQuery[PartitionStream.FindBuilder(30066)] = 107;
            parentQuery[PartitionStream.FindBuilder(30667)] = 108;
            parentQuery[PartitionStream.FindBuilder(30225)] = 109;
            parentQuery[PartitionStream.FindBuilder(31572)] = 110;
            parentQuery[PartitionStream.FindBuilder(30225)] = 111;
            parentQuery[PartitionStream.FindBuilder(30225)] = 112;
            parentQuery[PartitionStream.FindBuilder(29710)] = 113;
            parentQuery[PartitionStream.FindBuilder(29209)] = 114;
            parentQuery[PartitionStream.FindBuilder(30014)] = 115;
            parentQuery[PartitionStream.FindBuilder(30292)] = 116;
            parentQuery[PartitionStream.FindBuilder(30225)] = 117;
            parentQuery[PartitionStream.FindBuilder(30132)] = 118;
            parentQuery[PartitionStream.FindBuilder(30600)] = 119;
            parentQuery[PartitionStream.FindBuilder(30456)] = 120;
            parentQuery[PartitionStream.FindBuilder(30820)] = 121;
            parentQuery[PartitionStream.FindBuilder(31924)] = 122;
            parentQuery[PartitionStream.FindBuilder(30093)] = 123;
            parentQuery[PartitionStream.FindBuilder(30745)] = 124;
            // This final repeat of 30225 fixes that key at 125, matching firstPath as long as both
            // lists keep this line in the same place.
            parentQuery[PartitionStream.FindBuilder(30225)] = 125;
            parentQuery[PartitionStream.FindBuilder(32037)] = 126;
            parentQuery[PartitionStream.FindBuilder(31553)] = 127;
            parentQuery[PartitionStream.FindBuilder(29875)] = 128;
            parentQuery[PartitionStream.FindBuilder(29896)] = 129;
            parentQuery[PartitionStream.FindBuilder(29905)] = 130;
            parentQuery[PartitionStream.FindBuilder(29974)] = 131;
            parentQuery[PartitionStream.FindBuilder(29939)] = 132;
            parentQuery[PartitionStream.FindBuilder(30925)] = 133;
            parentQuery[PartitionStream.FindBuilder(29959)] = 134;
            parentQuery[PartitionStream.FindBuilder(30510)] = 135;
            parentQuery[PartitionStream.FindBuilder(31101)] = 136;
            parentQuery[PartitionStream.FindBuilder(30618)] = 137;
            parentQuery[PartitionStream.FindBuilder(30039)] = 138;
            parentQuery[PartitionStream.FindBuilder(30794)] = 139;
            // This repeat of 29307 moves that key from 13 to 140. The same overwrite happens in
            // firstPath, so both tables agree on 140.
            parentQuery[PartitionStream.FindBuilder(29307)] = 140;
            parentQuery[PartitionStream.FindBuilder(31018)] = 141;
            parentQuery[PartitionStream.FindBuilder(30467)] = 142;
            parentQuery[PartitionStream.FindBuilder(30944)] = 143;
            parentQuery[PartitionStream.FindBuilder(30861)] = 144;
            parentQuery[PartitionStream.FindBuilder(30995)] = 145;
            parentQuery[PartitionStream.FindBuilder(31074)] = 146;
            parentQuery[PartitionStream.FindBuilder(30424)] = 147;
            parentQuery[PartitionStream.FindBuilder(30815)] = 148;
            parentQuery[PartitionStream.FindBuilder(30206)] = 149;
            parentQuery[PartitionStream.FindBuilder(30177)] = 150;
            parentQuery[PartitionStream.FindBuilder(30536)] = 151;
            parentQuery[PartitionStream.FindBuilder(30771)] = 152;
            parentQuery[PartitionStream.FindBuilder(30672)] = 153;
            parentQuery[PartitionStream.FindBuilder(30319)] = 154;
            parentQuery[PartitionStream.FindBuilder(30891)] = 155;
            parentQuery[PartitionStream.FindBuilder(30846)] = 156;
            parentQuery[PartitionStream.FindBuilder(30968)] = 157;
            parentQuery[PartitionStream.FindBuilder(30388)] = 158;
            // From here on, values keep following line order whatever the argument size. Here
            // 31175 gets 159 and the smaller 31120 below gets 160, just as in EnableMenuItem.
            parentQuery[PartitionStream.FindBuilder(31175)] = 159;
            parentQuery[PartitionStream.FindBuilder(31120)] = 160;
            parentQuery[PartitionStream.FindBuilder(31133)] = 161;
            parentQuery[PartitionStream.FindBuilder(31199)] = 162;
            parentQuery[PartitionStream.FindBuilder(31156)] = 163;
            parentQuery[PartitionStream.FindBuilder(31188)] = 164;
            parentQuery[PartitionStream.FindBuilder(30613)] = 165;
            parentQuery[PartitionStream.FindBuilder(31212)] = 166;
            parentQuery[PartitionStream.FindBuilder(31284)] = 167;
            parentQuery[PartitionStream.FindBuilder(31229)] = 168;
            parentQuery[PartitionStream.FindBuilder(31242)] = 169;
            parentQuery[PartitionStream.FindBuilder(31265)] = 170;
            parentQuery[PartitionStream.FindBuilder(31352)] = 171;
            parentQuery[PartitionStream.FindBuilder(31297)] = 172;
            parentQuery[PartitionStream.FindBuilder(31310)] = 173;
            parentQuery[PartitionStream.FindBuilder(31333)] = 174;
            parentQuery[PartitionStream.FindBuilder(30839)] = 175;
            parentQuery[PartitionStream.FindBuilder(31365)] = 176;
            parentQuery[PartitionStream.FindBuilder(31433)] = 177;
            parentQuery[PartitionStream.FindBuilder(31378)] = 178;
            parentQuery[PartitionStream.FindBuilder(31391)] = 179;
            parentQuery[PartitionStream.FindBuilder(31446)] = 180;
            parentQuery[PartitionStream.FindBuilder(31414)] = 181;
            parentQuery[PartitionStream.FindBuilder(31057)] = 182;
            parentQuery[PartitionStream.FindBuilder(30654)] = 183;
            parentQuery[PartitionStream.FindBuilder(31527)] = 184;
            parentQuery[PartitionStream.FindBuilder(31472)] = 185;
            parentQuery[PartitionStream.FindBuilder(31485)] = 186;
            parentQuery[PartitionStream.FindBuilder(31508)] = 187;
            parentQuery[PartitionStream.FindBuilder(31540)] = 188;
            parentQuery[PartitionStream.FindBuilder(30880)] = 189;
            parentQuery[PartitionStream.FindBuilder(30750)] = 190;
            parentQuery[PartitionStream.FindBuilder(31640)] = 191;
            parentQuery[PartitionStream.FindBuilder(31585)] = 192;
            parentQuery[PartitionStream.FindBuilder(31598)] = 193;
            parentQuery[PartitionStream.FindBuilder(31664)] = 194;
            parentQuery[PartitionStream.FindBuilder(31621)] = 195;
            parentQuery[PartitionStream.FindBuilder(31653)] = 196;
            parentQuery[PartitionStream.FindBuilder(30697)] = 197;
            parentQuery[PartitionStream.FindBuilder(31677)] = 198;
            parentQuery[PartitionStream.FindBuilder(31749)] = 199;
            parentQuery[PartitionStream.FindBuilder(31694)] = 200;
            parentQuery[PartitionStream.FindBuilder(31707)] = 201;
            parentQuery[PartitionStream.FindBuilder(31730)] = 202;
            parentQuery[PartitionStream.FindBuilder(31817)] = 203;
            parentQuery[PartitionStream.FindBuilder(31762)] = 204;
            parentQuery[PartitionStream.FindBuilder(31775)] = 205;
            parentQuery[PartitionStream.FindBuilder(31798)] = 206;
            parentQuery[PartitionStream.FindBuilder(31050)] = 207;
            parentQuery[PartitionStream.FindBuilder(31830)] = 208;
            parentQuery[PartitionStream.FindBuilder(31898)] = 209;
            parentQuery[PartitionStream.FindBuilder(31843)] = 210;
            parentQuery[PartitionStream.FindBuilder(31856)] = 211;
            parentQuery[PartitionStream.FindBuilder(31911)] = 212;
            parentQuery[PartitionStream.FindBuilder(31879)] = 213;
            parentQuery[PartitionStream.FindBuilder(30912)] = 214;
            parentQuery[PartitionStream.FindBuilder(30732)] = 215;
            parentQuery[PartitionStream.FindBuilder(31992)] = 216;
            parentQuery[PartitionStream.FindBuilder(31937)] = 217;
            parentQuery[PartitionStream.FindBuilder(31950)] = 218;
            parentQuery[PartitionStream.FindBuilder(31973)] = 219;
            parentQuery[PartitionStream.FindBuilder(32005)] = 220;
            parentQuery[PartitionStream.FindBuilder(30957)] = 221;
            // The final value, 222, matches the last line of EnableMenuItem. The two tables have
            // the same highest value and the same gaps left by overwritten keys.
            parentQuery[PartitionStream.FindBuilder(32018)] = 222;
        }
    }
}
