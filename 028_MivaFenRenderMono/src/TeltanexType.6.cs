/*
 * Builds two static lookup tables that map strings, each returned by PartitionStream.FindBuilder
 * for an integer argument, to integer positions 0 through 222. SelectAssembly fills rootSession
 * and ViewMenu fills fontHeader. Both make the same 223 calls in the same order with the same
 * values, so if FindBuilder returns equal strings for equal arguments, the two maps end with equal
 * contents. Each method creates a new Dictionary, stores it in its field, then adds entries
 * through the indexer, so a repeated key keeps the value from its last assignment. Neither method
 * reads the other's field, so they can run in either order.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal partial class TeltanexType : MenuStack
    {
        /// <summary>
        /// Rebuilds rootSession from nothing on every call. The value stored for each key is its
        /// position in this listing, counting up by one per line from 0 to 222, and is not computed
        /// from the FindBuilder argument. Because the indexer is used instead of Add, a key that
        /// comes back twice raises no exception: the later line replaces the earlier value. A null
        /// key would make the indexer throw ArgumentNullException and leave the map partly filled.
        /// An exception from FindBuilder partway through would also leave it partly filled.
        /// </summary>
        private static void SelectAssembly()
        {
            // The field is pointed at the empty map before any entry is added. Code that reads
            // rootSession should wait until this method returns, or it may see only part of the
            // entries. The default comparer for string keys is ordinal and case-sensitive, so a
            // lookup must match the returned string exactly. Any map the field held before is
            // dropped from the field, but references copied from it earlier still see the old
            // contents.
            rootSession = new Dictionary<string, int>();
            // Position 0. For example, a later rootSession lookup of the string from
            // FindBuilder(29100) yields 0, unless a later line assigns that same string again.
            rootSession[PartitionStream.FindBuilder(29100)] = 0;
            rootSession[PartitionStream.FindBuilder(29111)] = 1;
            rootSession[PartitionStream.FindBuilder(29124)] = 2;
            rootSession[PartitionStream.FindBuilder(29141)] = 3;
            rootSession[PartitionStream.FindBuilder(29162)] = 4;
            rootSession[PartitionStream.FindBuilder(29175)] = 5;
            rootSession[PartitionStream.FindBuilder(29190)] = 6;
            // This argument, 29991, falls outside the rising run of arguments around it. The value
            // is still the next position, 7, which shows again that values follow line order and
            // not argument order.
            rootSession[PartitionStream.FindBuilder(29991)] = 7;
            rootSession[PartitionStream.FindBuilder(29230)] = 8;
            rootSession[PartitionStream.FindBuilder(29249)] = 9;
            rootSession[PartitionStream.FindBuilder(29270)] = 10;
            rootSession[PartitionStream.FindBuilder(29287)] = 11;
            rootSession[PartitionStream.FindBuilder(29296)] = 12;
            rootSession[PartitionStream.FindBuilder(29307)] = 13;
            rootSession[PartitionStream.FindBuilder(29320)] = 14;
            rootSession[PartitionStream.FindBuilder(29333)] = 15;
            rootSession[PartitionStream.FindBuilder(29344)] = 16;
            rootSession[PartitionStream.FindBuilder(29353)] = 17;
            rootSession[PartitionStream.FindBuilder(29360)] = 18;
            rootSession[PartitionStream.FindBuilder(29367)] = 19;
            rootSession[PartitionStream.FindBuilder(29378)] = 20;
            rootSession[PartitionStream.FindBuilder(29387)] = 21;
            rootSession[PartitionStream.FindBuilder(29396)] = 22;
            rootSession[PartitionStream.FindBuilder(29403)] = 23;
            rootSession[PartitionStream.FindBuilder(29414)] = 24;
            rootSession[PartitionStream.FindBuilder(29425)] = 25;
            rootSession[PartitionStream.FindBuilder(29434)] = 26;
            rootSession[PartitionStream.FindBuilder(29445)] = 27;
            rootSession[PartitionStream.FindBuilder(29464)] = 28;
            rootSession[PartitionStream.FindBuilder(29473)] = 29;
            rootSession[PartitionStream.FindBuilder(29484)] = 30;
            rootSession[PartitionStream.FindBuilder(29499)] = 31;
            rootSession[PartitionStream.FindBuilder(29516)] = 32;
            // From 29521 through 29599 the arguments rise by exactly three per line, while the
            // values rise by one. For example, 29521 gives 33, 29524 gives 34, and 29599 gives 59.
            rootSession[PartitionStream.FindBuilder(29521)] = 33;
            rootSession[PartitionStream.FindBuilder(29524)] = 34;
            rootSession[PartitionStream.FindBuilder(29527)] = 35;
            rootSession[PartitionStream.FindBuilder(29530)] = 36;
            rootSession[PartitionStream.FindBuilder(29533)] = 37;
            rootSession[PartitionStream.FindBuilder(29536)] = 38;
            rootSession[PartitionStream.FindBuilder(29539)] = 39;
            rootSession[PartitionStream.FindBuilder(29542)] = 40;
            rootSession[PartitionStream.FindBuilder(29545)] = 41;
            rootSession[PartitionStream.FindBuilder(29548)] = 42;
            rootSession[PartitionStream.FindBuilder(29551)] = 43;
            rootSession[PartitionStream.FindBuilder(29554)] = 44;
            rootSession[PartitionStream.FindBuilder(29557)] = 45;
            rootSession[PartitionStream.FindBuilder(29560)] = 46;
            rootSession[PartitionStream.FindBuilder(29563)] = 47;
            rootSession[PartitionStream.FindBuilder(29566)] = 48;
            rootSession[PartitionStream.FindBuilder(29569)] = 49;
            rootSession[PartitionStream.FindBuilder(29572)] = 50;
            rootSession[PartitionStream.FindBuilder(29575)] = 51;
            rootSession[PartitionStream.FindBuilder(29578)] = 52;
            rootSession[PartitionStream.FindBuilder(29581)] = 53;
            rootSession[PartitionStream.FindBuilder(29584)] = 54;
            rootSession[PartitionStream.FindBuilder(29587)] = 55;
            rootSession[PartitionStream.FindBuilder(29590)] = 56;
            rootSession[PartitionStream.FindBuilder(29593)] = 57;
            rootSession[PartitionStream.FindBuilder(29596)] = 58;
            rootSession[PartitionStream.FindBuilder(29599)] = 59;
            // The steady three-step run ends here. From this line on, arguments jump by varying
            // amounts but values keep counting up by one.
            rootSession[PartitionStream.FindBuilder(29622)] = 60;
            rootSession[PartitionStream.FindBuilder(29641)] = 61;
            rootSession[PartitionStream.FindBuilder(29666)] = 62;
            rootSession[PartitionStream.FindBuilder(29689)] = 63;
            // This argument, 30413, breaks the rising sequence before the next three-step run,
            // which covers 29729 through 29807 for positions 65 through 91.
            rootSession[PartitionStream.FindBuilder(30413)] = 64;
            rootSession[PartitionStream.FindBuilder(29729)] = 65;
            rootSession[PartitionStream.FindBuilder(29732)] = 66;
            rootSession[PartitionStream.FindBuilder(29735)] = 67;
            rootSession[PartitionStream.FindBuilder(29738)] = 68;
            rootSession[PartitionStream.FindBuilder(29741)] = 69;
            rootSession[PartitionStream.FindBuilder(29744)] = 70;
            rootSession[PartitionStream.FindBuilder(29747)] = 71;
            rootSession[PartitionStream.FindBuilder(29750)] = 72;
            rootSession[PartitionStream.FindBuilder(29753)] = 73;
            rootSession[PartitionStream.FindBuilder(29756)] = 74;
            rootSession[PartitionStream.FindBuilder(29759)] = 75;
            rootSession[PartitionStream.FindBuilder(29762)] = 76;
            rootSession[PartitionStream.FindBuilder(29765)] = 77;
            rootSession[PartitionStream.FindBuilder(29768)] = 78;
            rootSession[PartitionStream.FindBuilder(29771)] = 79;
            rootSession[PartitionStream.FindBuilder(29774)] = 80;
            rootSession[PartitionStream.FindBuilder(29777)] = 81;
            rootSession[PartitionStream.FindBuilder(29780)] = 82;
            rootSession[PartitionStream.FindBuilder(29783)] = 83;
            rootSession[PartitionStream.FindBuilder(29786)] = 84;
            rootSession[PartitionStream.FindBuilder(29789)] = 85;
            rootSession[PartitionStream.FindBuilder(29792)] = 86;
            rootSession[PartitionStream.FindBuilder(29795)] = 87;
            rootSession[PartitionStream.FindBuilder(29798)] = 88;
            rootSession[PartitionStream.FindBuilder(29801)] = 89;
            rootSession[PartitionStream.FindBuilder(29804)] = 90;
            rootSession[PartitionStream.FindBuilder(29807)] = 91;
            rootSession[PartitionStream.FindBuilder(29826)] = 92;
            rootSession[PartitionStream.FindBuilder(29833)] = 93;
            rootSession[PartitionStream.FindBuilder(29854)] = 94;
            // This is the first of seven lines that pass 30225, at positions 95, 97, 109, 111,
            // 112, 117 and 125. If FindBuilder returns the same string each time, every line
            // overwrites the one before. Only 125 is left, so a lookup of that key never returns
            // 95.
            rootSession[PartitionStream.FindBuilder(30225)] = 95;
            // Position 96 uses 36199, far above the other arguments, which stay between 29100 and
            // 32037.
            rootSession[PartitionStream.FindBuilder(36199)] = 96;
            // Second use of 30225. The key set by position 95 now maps to 97 instead, and the
            // dictionary's entry count does not grow.
            rootSession[PartitionStream.FindBuilder(30225)] = 97;
            rootSession[PartitionStream.FindBuilder(30238)] = 98;
            rootSession[PartitionStream.FindBuilder(29946)] = 99;
            rootSession[PartitionStream.FindBuilder(30267)] = 100;
            rootSession[PartitionStream.FindBuilder(30348)] = 101;
            rootSession[PartitionStream.FindBuilder(30145)] = 102;
            rootSession[PartitionStream.FindBuilder(30158)] = 103;
            rootSession[PartitionStream.FindBuilder(30435)] = 104;
            rootSession[PartitionStream.FindBuilder(30365)] = 105;
            rootSession[PartitionStream.FindBuilder(31459)] = 106;
            rootSession[PartitionStream.FindBuilder(30066)] = 107;
            rootSession[PartitionStream.FindBuilder(30667)] = 108;
            // Third use of 30225. The value becomes 109, and this line adds no new entry if the
            // string matches the earlier ones.
            rootSession[PartitionStream.FindBuilder(30225)] = 109;
            rootSession[PartitionStream.FindBuilder(31572)] = 110;
            // This line and the next both pass 30225 again. Their values, 111 and then 112, each
            // replace the one before within two lines.
            rootSession[PartitionStream.FindBuilder(30225)] = 111;
            rootSession[PartitionStream.FindBuilder(30225)] = 112;
            rootSession[PartitionStream.FindBuilder(29710)] = 113;
            rootSession[PartitionStream.FindBuilder(29209)] = 114;
            rootSession[PartitionStream.FindBuilder(30014)] = 115;
            rootSession[PartitionStream.FindBuilder(30292)] = 116;
            // Sixth use of 30225. The value becomes 117, and it is replaced again at position 125.
            rootSession[PartitionStream.FindBuilder(30225)] = 117;
            rootSession[PartitionStream.FindBuilder(30132)] = 118;
            rootSession[PartitionStream.FindBuilder(30600)] = 119;
            rootSession[PartitionStream.FindBuilder(30456)] = 120;
            rootSession[PartitionStream.FindBuilder(30820)] = 121;
            rootSession[PartitionStream.FindBuilder(31924)] = 122;
            rootSession[PartitionStream.FindBuilder(30093)] = 123;
            rootSession[PartitionStream.FindBuilder(30745)] = 124;
            // Last use of 30225, so the key's final value is 125. Worked trace: 95, then 97, 109,
            // 111, 112, 117, and finally 125. Positions 95, 97, 109, 111, 112 and 117 then have no
            // key that maps to them.
            rootSession[PartitionStream.FindBuilder(30225)] = 125;
            rootSession[PartitionStream.FindBuilder(32037)] = 126;
            rootSession[PartitionStream.FindBuilder(31553)] = 127;
            rootSession[PartitionStream.FindBuilder(29875)] = 128;
            rootSession[PartitionStream.FindBuilder(29896)] = 129;
            rootSession[PartitionStream.FindBuilder(29905)] = 130;
            rootSession[PartitionStream.FindBuilder(29974)] = 131;
            rootSession[PartitionStream.FindBuilder(29939)] = 132;
            rootSession[PartitionStream.FindBuilder(30925)] = 133;
            rootSession[PartitionStream.FindBuilder(29959)] = 134;
            rootSession[PartitionStream.FindBuilder(30510)] = 135;
            rootSession[PartitionStream.FindBuilder(31101)] = 136;
            rootSession[PartitionStream.FindBuilder(30618)] = 137;
            rootSession[PartitionStream.FindBuilder(30039)] = 138;
            rootSession[PartitionStream.FindBuilder(30794)] = 139;
            // 29307 was already used for position 13. If both calls return the same string, this
            // line replaces 13 with 140. Together with the six lost 30225 positions, that leaves
            // at most 216 distinct keys out of 223 lines.
            rootSession[PartitionStream.FindBuilder(29307)] = 140;
            rootSession[PartitionStream.FindBuilder(31018)] = 141;
            rootSession[PartitionStream.FindBuilder(30467)] = 142;
            rootSession[PartitionStream.FindBuilder(30944)] = 143;
            rootSession[PartitionStream.FindBuilder(30861)] = 144;
            rootSession[PartitionStream.FindBuilder(30995)] = 145;
            rootSession[PartitionStream.FindBuilder(31074)] = 146;
            rootSession[PartitionStream.FindBuilder(30424)] = 147;
            rootSession[PartitionStream.FindBuilder(30815)] = 148;
            rootSession[PartitionStream.FindBuilder(30206)] = 149;
            rootSession[PartitionStream.FindBuilder(30177)] = 150;
            rootSession[PartitionStream.FindBuilder(30536)] = 151;
            rootSession[PartitionStream.FindBuilder(30771)] = 152;
            rootSession[PartitionStream.FindBuilder(30672)] = 153;
            rootSession[PartitionStream.FindBuilder(30319)] = 154;
            rootSession[PartitionStream.FindBuilder(30891)] = 155;
            rootSession[PartitionStream.FindBuilder(30846)] = 156;
            rootSession[PartitionStream.FindBuilder(30968)] = 157;
            rootSession[PartitionStream.FindBuilder(30388)] = 158;
            // No argument from this point on repeats an earlier one in this method, so each of
            // these lines adds a new entry unless FindBuilder returns equal strings for different
            // arguments.
            rootSession[PartitionStream.FindBuilder(31175)] = 159;
            rootSession[PartitionStream.FindBuilder(31120)] = 160;
            rootSession[PartitionStream.FindBuilder(31133)] = 161;
            rootSession[PartitionStream.FindBuilder(31199)] = 162;
            rootSession[PartitionStream.FindBuilder(31156)] = 163;
            rootSession[PartitionStream.FindBuilder(31188)] = 164;
            rootSession[PartitionStream.FindBuilder(30613)] = 165;
            rootSession[PartitionStream.FindBuilder(31212)] = 166;
            rootSession[PartitionStream.FindBuilder(31284)] = 167;
            rootSession[PartitionStream.FindBuilder(31229)] = 168;
            rootSession[PartitionStream.FindBuilder(31242)] = 169;
            rootSession[PartitionStream.FindBuilder(31265)] = 170;
            rootSession[PartitionStream.FindBuilder(31352)] = 171;
            rootSession[PartitionStream.FindBuilder(31297)] = 172;
            rootSession[PartitionStream.FindBuilder(31310)] = 173;
            rootSession[PartitionStream.FindBuilder(31333)] = 174;
            rootSession[PartitionStream.FindBuilder(30839)] = 175;
            rootSession[PartitionStream.FindBuilder(31365)] = 176;
            rootSession[PartitionStream.FindBuilder(31433)] = 177;
            rootSession[PartitionStream.FindBuilder(31378)] = 178;
            // Lookups cost the same whatever the position, because Dictionary hashes the key. The
            // unordered argument list has no effect on lookup speed.
            rootSession[PartitionStream.FindBuilder(31391)] = 179;
            rootSession[PartitionStream.FindBuilder(31446)] = 180;
            rootSession[PartitionStream.FindBuilder(31414)] = 181;
            rootSession[PartitionStream.FindBuilder(31057)] = 182;
            rootSession[PartitionStream.FindBuilder(30654)] = 183;
            rootSession[PartitionStream.FindBuilder(31527)] = 184;
            rootSession[PartitionStream.FindBuilder(31472)] = 185;
            rootSession[PartitionStream.FindBuilder(31485)] = 186;
            rootSession[PartitionStream.FindBuilder(31508)] = 187;
            rootSession[PartitionStream.FindBuilder(31540)] = 188;
            rootSession[PartitionStream.FindBuilder(30880)] = 189;
            rootSession[PartitionStream.FindBuilder(30750)] = 190;
            rootSession[PartitionStream.FindBuilder(31640)] = 191;
            rootSession[PartitionStream.FindBuilder(31585)] = 192;
            rootSession[PartitionStream.FindBuilder(31598)] = 193;
            rootSession[PartitionStream.FindBuilder(31664)] = 194;
            rootSession[PartitionStream.FindBuilder(31621)] = 195;
            rootSession[PartitionStream.FindBuilder(31653)] = 196;
            rootSession[PartitionStream.FindBuilder(30697)] = 197;
            rootSession[PartitionStream.FindBuilder(31677)] = 198;
            // Values still run in line order: 199 here, then 200, 201 and so on, even though the
            // arguments jump back and forth between about 30600 and 31800.
            rootSession[PartitionStream.FindBuilder(31749)] = 199;
            rootSession[PartitionStream.FindBuilder(31694)] = 200;
            rootSession[PartitionStream.FindBuilder(31707)] = 201;
            rootSession[PartitionStream.FindBuilder(31730)] = 202;
            rootSession[PartitionStream.FindBuilder(31817)] = 203;
            rootSession[PartitionStream.FindBuilder(31762)] = 204;
            rootSession[PartitionStream.FindBuilder(31775)] = 205;
            rootSession[PartitionStream.FindBuilder(31798)] = 206;
            rootSession[PartitionStream.FindBuilder(31050)] = 207;
            rootSession[PartitionStream.FindBuilder(31830)] = 208;
            rootSession[PartitionStream.FindBuilder(31898)] = 209;
            rootSession[PartitionStream.FindBuilder(31843)] = 210;
            rootSession[PartitionStream.FindBuilder(31856)] = 211;
            rootSession[PartitionStream.FindBuilder(31911)] = 212;
            rootSession[PartitionStream.FindBuilder(31879)] = 213;
            rootSession[PartitionStream.FindBuilder(30912)] = 214;
            rootSession[PartitionStream.FindBuilder(30732)] = 215;
            rootSession[PartitionStream.FindBuilder(31992)] = 216;
            rootSession[PartitionStream.FindBuilder(31937)] = 217;
            rootSession[PartitionStream.FindBuilder(31950)] = 218;
            rootSession[PartitionStream.FindBuilder(31973)] = 219;
            rootSession[PartitionStream.FindBuilder(32005)] = 220;
            rootSession[PartitionStream.FindBuilder(30957)] = 221;
            // Final entry, position 222, which is the highest value the map can return. A caller
            // that sizes an array from these values needs 223 slots, and some of those slots, such
            // as 13 and 95, are never returned by any key.
            rootSession[PartitionStream.FindBuilder(32018)] = 222;
        }

        /// <summary>
        /// Builds fontHeader with exactly the same arguments and values as SelectAssembly builds
        /// rootSession, line for line. A change to one listing has to be made in the other too, or
        /// the two maps stop agreeing. Calling it again replaces fontHeader with a new map, and the
        /// same rules apply: repeated keys keep their last value, and a null key or an exception
        /// partway through leaves the map partly filled.
        /// </summary>
        private static void ViewMenu()
        {
            // As in SelectAssembly, the field refers to the new empty map before it is filled.
            // Readers of fontHeader should run only after this method returns.
            fontHeader = new Dictionary<string, int>();
            // Position 0 for FindBuilder(29100), the same pairing as the first rootSession line.
            fontHeader[PartitionStream.FindBuilder(29100)] = 0;
            fontHeader[PartitionStream.FindBuilder(29111)] = 1;
            fontHeader[PartitionStream.FindBuilder(29124)] = 2;
            fontHeader[PartitionStream.FindBuilder(29141)] = 3;
            fontHeader[PartitionStream.FindBuilder(29162)] = 4;
            fontHeader[PartitionStream.FindBuilder(29175)] = 5;
            fontHeader[PartitionStream.FindBuilder(29190)] = 6;
            fontHeader[PartitionStream.FindBuilder(29991)] = 7;
            fontHeader[PartitionStream.FindBuilder(29230)] = 8;
            fontHeader[PartitionStream.FindBuilder(29249)] = 9;
            fontHeader[PartitionStream.FindBuilder(29270)] = 10;
            fontHeader[PartitionStream.FindBuilder(29287)] = 11;
            fontHeader[PartitionStream.FindBuilder(29296)] = 12;
            // 29307 first gets position 13 here. The same argument comes back at position 140, so
            // the value 13 does not last.
            fontHeader[PartitionStream.FindBuilder(29307)] = 13;
            fontHeader[PartitionStream.FindBuilder(29320)] = 14;
            fontHeader[PartitionStream.FindBuilder(29333)] = 15;
            fontHeader[PartitionStream.FindBuilder(29344)] = 16;
            fontHeader[PartitionStream.FindBuilder(29353)] = 17;
            fontHeader[PartitionStream.FindBuilder(29360)] = 18;
            fontHeader[PartitionStream.FindBuilder(29367)] = 19;
            fontHeader[PartitionStream.FindBuilder(29378)] = 20;
            fontHeader[PartitionStream.FindBuilder(29387)] = 21;
            fontHeader[PartitionStream.FindBuilder(29396)] = 22;
            fontHeader[PartitionStream.FindBuilder(29403)] = 23;
            fontHeader[PartitionStream.FindBuilder(29414)] = 24;
            fontHeader[PartitionStream.FindBuilder(29425)] = 25;
            fontHeader[PartitionStream.FindBuilder(29434)] = 26;
            fontHeader[PartitionStream.FindBuilder(29445)] = 27;
            fontHeader[PartitionStream.FindBuilder(29464)] = 28;
            fontHeader[PartitionStream.FindBuilder(29473)] = 29;
            fontHeader[PartitionStream.FindBuilder(29484)] = 30;
            fontHeader[PartitionStream.FindBuilder(29499)] = 31;
            fontHeader[PartitionStream.FindBuilder(29516)] = 32;
            // Start of the run where arguments rise by three per line, ending at 29599 with
            // position 59, the same as in rootSession.
            fontHeader[PartitionStream.FindBuilder(29521)] = 33;
            fontHeader[PartitionStream.FindBuilder(29524)] = 34;
            fontHeader[PartitionStream.FindBuilder(29527)] = 35;
            fontHeader[PartitionStream.FindBuilder(29530)] = 36;
            fontHeader[PartitionStream.FindBuilder(29533)] = 37;
            fontHeader[PartitionStream.FindBuilder(29536)] = 38;
            fontHeader[PartitionStream.FindBuilder(29539)] = 39;
            fontHeader[PartitionStream.FindBuilder(29542)] = 40;
            fontHeader[PartitionStream.FindBuilder(29545)] = 41;
            fontHeader[PartitionStream.FindBuilder(29548)] = 42;
            fontHeader[PartitionStream.FindBuilder(29551)] = 43;
            fontHeader[PartitionStream.FindBuilder(29554)] = 44;
            fontHeader[PartitionStream.FindBuilder(29557)] = 45;
            fontHeader[PartitionStream.FindBuilder(29560)] = 46;
            fontHeader[PartitionStream.FindBuilder(29563)] = 47;
            fontHeader[PartitionStream.FindBuilder(29566)] = 48;
            fontHeader[PartitionStream.FindBuilder(29569)] = 49;
            fontHeader[PartitionStream.FindBuilder(29572)] = 50;
            fontHeader[PartitionStream.FindBuilder(29575)] = 51;
            fontHeader[PartitionStream.FindBuilder(29578)] = 52;
            fontHeader[PartitionStream.FindBuilder(29581)] = 53;
            fontHeader[PartitionStream.FindBuilder(29584)] = 54;
            fontHeader[PartitionStream.FindBuilder(29587)] = 55;
            fontHeader[PartitionStream.FindBuilder(29590)] = 56;
            fontHeader[PartitionStream.FindBuilder(29593)] = 57;
            fontHeader[PartitionStream.FindBuilder(29596)] = 58;
            fontHeader[PartitionStream.FindBuilder(29599)] = 59;
            fontHeader[PartitionStream.FindBuilder(29622)] = 60;
            fontHeader[PartitionStream.FindBuilder(29641)] = 61;
            fontHeader[PartitionStream.FindBuilder(29666)] = 62;
            fontHeader[PartitionStream.FindBuilder(29689)] = 63;
            // 30413 again breaks the rising order at position 64, matching rootSession.
            fontHeader[PartitionStream.FindBuilder(30413)] = 64;
            fontHeader[PartitionStream.FindBuilder(29729)] = 65;
            fontHeader[PartitionStream.FindBuilder(29732)] = 66;
            fontHeader[PartitionStream.FindBuilder(29735)] = 67;
            fontHeader[PartitionStream.FindBuilder(29738)] = 68;
            fontHeader[PartitionStream.FindBuilder(29741)] = 69;
            fontHeader[PartitionStream.FindBuilder(29744)] = 70;
            fontHeader[PartitionStream.FindBuilder(29747)] = 71;
            fontHeader[PartitionStream.FindBuilder(29750)] = 72;
            fontHeader[PartitionStream.FindBuilder(29753)] = 73;
            fontHeader[PartitionStream.FindBuilder(29756)] = 74;
            fontHeader[PartitionStream.FindBuilder(29759)] = 75;
            fontHeader[PartitionStream.FindBuilder(29762)] = 76;
            fontHeader[PartitionStream.FindBuilder(29765)] = 77;
            fontHeader[PartitionStream.FindBuilder(29768)] = 78;
            fontHeader[PartitionStream.FindBuilder(29771)] = 79;
            fontHeader[PartitionStream.FindBuilder(29774)] = 80;
            fontHeader[PartitionStream.FindBuilder(29777)] = 81;
            fontHeader[PartitionStream.FindBuilder(29780)] = 82;
            fontHeader[PartitionStream.FindBuilder(29783)] = 83;
            fontHeader[PartitionStream.FindBuilder(29786)] = 84;
            fontHeader[PartitionStream.FindBuilder(29789)] = 85;
            fontHeader[PartitionStream.FindBuilder(29792)] = 86;
            fontHeader[PartitionStream.FindBuilder(29795)] = 87;
            fontHeader[PartitionStream.FindBuilder(29798)] = 88;
            fontHeader[PartitionStream.FindBuilder(29801)] = 89;
            fontHeader[PartitionStream.FindBuilder(29804)] = 90;
            fontHeader[PartitionStream.FindBuilder(29807)] = 91;
            fontHeader[PartitionStream.FindBuilder(29826)] = 92;
            fontHeader[PartitionStream.FindBuilder(29833)] = 93;
            fontHeader[PartitionStream.FindBuilder(29854)] = 94;
            // First of the seven 30225 lines in this map, at positions 95, 97, 109, 111, 112, 117
            // and 125. Only the last value survives a lookup.
            fontHeader[PartitionStream.FindBuilder(30225)] = 95;
            // 36199 at position 96, the same outlying argument as in rootSession.
            fontHeader[PartitionStream.FindBuilder(36199)] = 96;
            fontHeader[PartitionStream.FindBuilder(30225)] = 97;
            fontHeader[PartitionStream.FindBuilder(30238)] = 98;
            fontHeader[PartitionStream.FindBuilder(29946)] = 99;
            fontHeader[PartitionStream.FindBuilder(30267)] = 100;
            fontHeader[PartitionStream.FindBuilder(30348)] = 101;
            fontHeader[PartitionStream.FindBuilder(30145)] = 102;
            fontHeader[PartitionStream.FindBuilder(30158)] = 103;
            fontHeader[PartitionStream.FindBuilder(30435)] = 104;
            fontHeader[PartitionStream.FindBuilder(30365)] = 105;
            fontHeader[PartitionStream.FindBuilder(31459)] = 106;
            fontHeader[PartitionStream.FindBuilder(30066)] = 107;
            fontHeader[PartitionStream.FindBuilder(30667)] = 108;
            fontHeader[PartitionStream.FindBuilder(30225)] = 109;
            fontHeader[PartitionStream.FindBuilder(31572)] = 110;
            fontHeader[PartitionStream.FindBuilder(30225)] = 111;
            fontHeader[PartitionStream.FindBuilder(30225)] = 112;
            fontHeader[PartitionStream.FindBuilder(29710)] = 113;
            fontHeader[PartitionStream.FindBuilder(29209)] = 114;
            fontHeader[PartitionStream.FindBuilder(30014)] = 115;
            fontHeader[PartitionStream.FindBuilder(30292)] = 116;
            fontHeader[PartitionStream.FindBuilder(30225)] = 117;
            fontHeader[PartitionStream.FindBuilder(30132)] = 118;
            fontHeader[PartitionStream.FindBuilder(30600)] = 119;
            fontHeader[PartitionStream.FindBuilder(30456)] = 120;
            fontHeader[PartitionStream.FindBuilder(30820)] = 121;
            fontHeader[PartitionStream.FindBuilder(31924)] = 122;
            fontHeader[PartitionStream.FindBuilder(30093)] = 123;
            fontHeader[PartitionStream.FindBuilder(30745)] = 124;
            // Final use of 30225, so the fontHeader lookup for that key returns 125, just as
            // rootSession does.
            fontHeader[PartitionStream.FindBuilder(30225)] = 125;
            fontHeader[PartitionStream.FindBuilder(32037)] = 126;
            fontHeader[PartitionStream.FindBuilder(31553)] = 127;
            fontHeader[PartitionStream.FindBuilder(29875)] = 128;
            fontHeader[PartitionStream.FindBuilder(29896)] = 129;
            fontHeader[PartitionStream.FindBuilder(29905)] = 130;
            fontHeader[PartitionStream.FindBuilder(29974)] = 131;
            fontHeader[PartitionStream.FindBuilder(29939)] = 132;
            fontHeader[PartitionStream.FindBuilder(30925)] = 133;
            fontHeader[PartitionStream.FindBuilder(29959)] = 134;
            fontHeader[PartitionStream.FindBuilder(30510)] = 135;
            fontHeader[PartitionStream.FindBuilder(31101)] = 136;
            fontHeader[PartitionStream.FindBuilder(30618)] = 137;
            fontHeader[PartitionStream.FindBuilder(30039)] = 138;
            fontHeader[PartitionStream.FindBuilder(30794)] = 139;
            // Second use of 29307. Its fontHeader value ends as 140, replacing 13, so fontHeader
            // has the same gaps in returned values as rootSession.
            fontHeader[PartitionStream.FindBuilder(29307)] = 140;
            fontHeader[PartitionStream.FindBuilder(31018)] = 141;
            fontHeader[PartitionStream.FindBuilder(30467)] = 142;
            fontHeader[PartitionStream.FindBuilder(30944)] = 143;
            fontHeader[PartitionStream.FindBuilder(30861)] = 144;
            fontHeader[PartitionStream.FindBuilder(30995)] = 145;
            fontHeader[PartitionStream.FindBuilder(31074)] = 146;
            fontHeader[PartitionStream.FindBuilder(30424)] = 147;
            fontHeader[PartitionStream.FindBuilder(30815)] = 148;
            fontHeader[PartitionStream.FindBuilder(30206)] = 149;
            fontHeader[PartitionStream.FindBuilder(30177)] = 150;
            fontHeader[PartitionStream.FindBuilder(30536)] = 151;
            fontHeader[PartitionStream.FindBuilder(30771)] = 152;
            fontHeader[PartitionStream.FindBuilder(30672)] = 153;
            fontHeader[PartitionStream.FindBuilder(30319)] = 154;
            fontHeader[PartitionStream.FindBuilder(30891)] = 155;
            fontHeader[PartitionStream.FindBuilder(30846)] = 156;
            fontHeader[PartitionStream.FindBuilder(30968)] = 157;
            fontHeader[PartitionStream.FindBuilder(30388)] = 158;
            fontHeader[PartitionStream.FindBuilder(31175)] = 159;
            fontHeader[PartitionStream.FindBuilder(31120)] = 160;
            // Values here, 160 through 164, come from arguments that are not in order. Moving a
            // line would change which string maps to which number, and both maps would have to
            // change together.
            fontHeader[PartitionStream.FindBuilder(31133)] = 161;
            fontHeader[PartitionStream.FindBuilder(31199)] = 162;
            fontHeader[PartitionStream.FindBuilder(31156)] = 163;
            fontHeader[PartitionStream.FindBuilder(31188)] = 164;
            fontHeader[PartitionStream.FindBuilder(30613)] = 165;
            fontHeader[PartitionStream.FindBuilder(31212)] = 166;
            fontHeader[PartitionStream.FindBuilder(31284)] = 167;
            fontHeader[PartitionStream.FindBuilder(31229)] = 168;
            fontHeader[PartitionStream.FindBuilder(31242)] = 169;
            fontHeader[PartitionStream.FindBuilder(31265)] = 170;
            fontHeader[PartitionStream.FindBuilder(31352)] = 171;
            fontHeader[PartitionStream.FindBuilder(31297)] = 172;
            fontHeader[PartitionStream.FindBuilder(31310)] = 173;
            fontHeader[PartitionStream.FindBuilder(31333)] = 174;
            fontHeader[PartitionStream.FindBuilder(30839)] = 175;
            fontHeader[PartitionStream.FindBuilder(31365)] = 176;
            fontHeader[PartitionStream.FindBuilder(31433)] = 177;
            fontHeader[PartitionStream.FindBuilder(31378)] = 178;
            fontHeader[PartitionStream.FindBuilder(31391)] = 179;
            fontHeader[PartitionStream.FindBuilder(31446)] = 180;
            fontHeader[PartitionStream.FindBuilder(31414)] = 181;
            fontHeader[PartitionStream.FindBuilder(31057)] = 182;
            fontHeader[PartitionStream.FindBuilder(30654)] = 183;
            fontHeader[PartitionStream.FindBuilder(31527)] = 184;
            fontHeader[PartitionStream.FindBuilder(31472)] = 185;
            fontHeader[PartitionStream.FindBuilder(31485)] = 186;
            fontHeader[PartitionStream.FindBuilder(31508)] = 187;
            fontHeader[PartitionStream.FindBuilder(31540)] = 188;
            fontHeader[PartitionStream.FindBuilder(30880)] = 189;
            fontHeader[PartitionStream.FindBuilder(30750)] = 190;
            // Every key from this point to the end is used only once in this method, so each line
            // adds a new entry unless FindBuilder returns equal strings for different arguments.
            fontHeader[PartitionStream.FindBuilder(31640)] = 191;
            fontHeader[PartitionStream.FindBuilder(31585)] = 192;
            fontHeader[PartitionStream.FindBuilder(31598)] = 193;
            fontHeader[PartitionStream.FindBuilder(31664)] = 194;
            fontHeader[PartitionStream.FindBuilder(31621)] = 195;
            fontHeader[PartitionStream.FindBuilder(31653)] = 196;
            fontHeader[PartitionStream.FindBuilder(30697)] = 197;
            fontHeader[PartitionStream.FindBuilder(31677)] = 198;
            fontHeader[PartitionStream.FindBuilder(31749)] = 199;
            fontHeader[PartitionStream.FindBuilder(31694)] = 200;
            fontHeader[PartitionStream.FindBuilder(31707)] = 201;
            fontHeader[PartitionStream.FindBuilder(31730)] = 202;
            fontHeader[PartitionStream.FindBuilder(31817)] = 203;
            fontHeader[PartitionStream.FindBuilder(31762)] = 204;
            fontHeader[PartitionStream.FindBuilder(31775)] = 205;
            fontHeader[PartitionStream.FindBuilder(31798)] = 206;
            fontHeader[PartitionStream.FindBuilder(31050)] = 207;
            fontHeader[PartitionStream.FindBuilder(31830)] = 208;
            fontHeader[PartitionStream.FindBuilder(31898)] = 209;
            fontHeader[PartitionStream.FindBuilder(31843)] = 210;
            fontHeader[PartitionStream.FindBuilder(31856)] = 211;
            fontHeader[PartitionStream.FindBuilder(31911)] = 212;
            fontHeader[PartitionStream.FindBuilder(31879)] = 213;
            fontHeader[PartitionStream.FindBuilder(30912)] = 214;
            fontHeader[PartitionStream.FindBuilder(30732)] = 215;
            fontHeader[PartitionStream.FindBuilder(31992)] = 216;
            fontHeader[PartitionStream.FindBuilder(31937)] = 217;
            fontHeader[PartitionStream.FindBuilder(31950)] = 218;
            fontHeader[PartitionStream.FindBuilder(31973)] = 219;
            fontHeader[PartitionStream.FindBuilder(32005)] = 220;
            fontHeader[PartitionStream.FindBuilder(30957)] = 221;
            // Last entry, position 222 for 32018, the same final pairing as in rootSession. After
            // this line fontHeader holds at most 216 distinct keys if FindBuilder returns equal
            // strings for equal arguments.
            fontHeader[PartitionStream.FindBuilder(32018)] = 222;
        }
    }
    
}
