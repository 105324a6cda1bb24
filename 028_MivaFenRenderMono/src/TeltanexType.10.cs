/*
 * Two private static methods each build a fresh string-to-int lookup table and store it in a
 * static field, activeAddress or childOutput, so every instance of the class reads whichever table
 * was built last. Each method turns a fixed list of integer arguments into string keys through
 * PartitionStream.FindBuilder and pairs each key with its position in the list, counting from 0.
 * Both methods pass the same arguments in the same order and assign the same values, so the two
 * tables hold equal contents yet are separate objects. Neither method calls the other, and running
 * one leaves the other's table as it was.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal partial class TeltanexType : MenuStack
    {
        /// <summary>
        /// This fills activeAddress, a static field shared by every TeltanexType. It performs one
        /// FindBuilder call per entry, 223 in all, each time it runs. A lookup for a name not
        /// listed here raises KeyNotFoundException through the indexer, but TryGetValue does not,
        /// so callers choose which behaviour they get.
        /// </summary>
        private static void ToggleRegistry()
        {
            // The field is pointed at the new, still empty dictionary before any key is added.
            // Code that reads activeAddress while this method is still running therefore sees only
            // the entries written so far, and a reader that kept a reference to the previous
            // dictionary goes on seeing the old contents. No comparer is passed, so keys are
            // matched with the default string equality, which is ordinal and case-sensitive: two
            // keys that differ only in letter case become two separate entries.
            activeAddress = new Dictionary <string, int>();
            // Each statement uses the indexer setter rather than Add. The setter stores the value
            // when the key is new and replaces the stored value when an equal key is already
            // present, so a repeated key never throws here and simply ends up with the value of
            // its last write. If FindBuilder returned null, the setter would throw
            // ArgumentNullException and the method would stop, leaving activeAddress with only the
            // entries written before that call. The values are literals counting 0, 1, 2 in
            // statement order, not taken from a counter.
            activeAddress[PartitionStream.FindBuilder(29100)] = 0;
            activeAddress[PartitionStream.FindBuilder(29111)] = 1;
            activeAddress[PartitionStream.FindBuilder(29124)] = 2;
            activeAddress[PartitionStream.FindBuilder(29141)] = 3;
            activeAddress[PartitionStream.FindBuilder(29162)] = 4;
            activeAddress[PartitionStream.FindBuilder(29175)] = 5;
            activeAddress[PartitionStream.FindBuilder(29190)] = 6;
            activeAddress[PartitionStream.FindBuilder(29991)] = 7;
            activeAddress[PartitionStream.FindBuilder(29230)] = 8;
            activeAddress[PartitionStream.FindBuilder(29249)] = 9;
            // Because each value is a literal, removing or inserting a statement does not renumber
            // the ones after it. Today a value equals the statement's position, this being the
            // eleventh call and storing 10, so keeping that rule after an insertion means editing
            // every later literal by hand. The matching statement in LoadImage needs the same
            // edit, or the two tables stop agreeing.
            activeAddress[PartitionStream.FindBuilder(29270)] = 10;
            activeAddress[PartitionStream.FindBuilder(29287)] = 11;
            activeAddress[PartitionStream.FindBuilder(29296)] = 12;
            activeAddress[PartitionStream.FindBuilder(29307)] = 13;
            activeAddress[PartitionStream.FindBuilder(29320)] = 14;
            activeAddress[PartitionStream.FindBuilder(29333)] = 15;
            activeAddress[PartitionStream.FindBuilder(29344)] = 16;
            activeAddress[PartitionStream.FindBuilder(29353)] = 17;
            activeAddress[PartitionStream.FindBuilder(29360)] = 18;
            activeAddress[PartitionStream.FindBuilder(29367)] = 19;
            activeAddress[PartitionStream.FindBuilder(29378)] = 20;
            activeAddress[PartitionStream.FindBuilder(29387)] = 21;
            activeAddress[PartitionStream.FindBuilder(29396)] = 22;
            activeAddress[PartitionStream.FindBuilder(29403)] = 23;
            activeAddress[PartitionStream.FindBuilder(29414)] = 24;
            activeAddress[PartitionStream.FindBuilder(29425)] = 25;
            activeAddress[PartitionStream.FindBuilder(29434)] = 26;
            activeAddress[PartitionStream.FindBuilder(29445)] = 27;
            activeAddress[PartitionStream.FindBuilder(29464)] = 28;
            activeAddress[PartitionStream.FindBuilder(29473)] = 29;
            activeAddress[PartitionStream.FindBuilder(29484)] = 30;
            activeAddress[PartitionStream.FindBuilder(29499)] = 31;
            activeAddress[PartitionStream.FindBuilder(29516)] = 32;
            activeAddress[PartitionStream.FindBuilder(29521)] = 33;
            activeAddress[PartitionStream.FindBuilder(29524)] = 34;
            activeAddress[PartitionStream.FindBuilder(29527)] = 35;
            activeAddress[PartitionStream.FindBuilder(29530)] = 36;
            activeAddress[PartitionStream.FindBuilder(29533)] = 37;
            activeAddress[PartitionStream.FindBuilder(29536)] = 38;
            activeAddress[PartitionStream.FindBuilder(29539)] = 39;
            activeAddress[PartitionStream.FindBuilder(29542)] = 40;
            activeAddress[PartitionStream.FindBuilder(29545)] = 41;
            activeAddress[PartitionStream.FindBuilder(29548)] = 42;
            activeAddress[PartitionStream.FindBuilder(29551)] = 43;
            activeAddress[PartitionStream.FindBuilder(29554)] = 44;
            activeAddress[PartitionStream.FindBuilder(29557)] = 45;
            activeAddress[PartitionStream.FindBuilder(29560)] = 46;
            activeAddress[PartitionStream.FindBuilder(29563)] = 47;
            activeAddress[PartitionStream.FindBuilder(29566)] = 48;
            activeAddress[PartitionStream.FindBuilder(29569)] = 49;
            activeAddress[PartitionStream.FindBuilder(29572)] = 50;
            activeAddress[PartitionStream.FindBuilder(29575)] = 51;
            activeAddress[PartitionStream.FindBuilder(29578)] = 52;
            activeAddress[PartitionStream.FindBuilder(29581)] = 53;
            activeAddress[PartitionStream.FindBuilder(29584)] = 54;
            activeAddress[PartitionStream.FindBuilder(29587)] = 55;
            activeAddress[PartitionStream.FindBuilder(29590)] = 56;
            activeAddress[PartitionStream.FindBuilder(29593)] = 57;
            activeAddress[PartitionStream.FindBuilder(29596)] = 58;
            activeAddress[PartitionStream.FindBuilder(29599)] = 59;
            activeAddress[PartitionStream.FindBuilder(29622)] = 60;
            activeAddress[PartitionStream.FindBuilder(29641)] = 61;
            activeAddress[PartitionStream.FindBuilder(29666)] = 62;
            activeAddress[PartitionStream.FindBuilder(29689)] = 63;
            // This call passes 30413 between much smaller arguments yet stores 64, its position in
            // the list. The stored numbers follow the order of the statements, not the size of the
            // argument, so no value can be worked out from the argument alone; the only way to
            // know a key's number is to find its statement here.
            activeAddress[PartitionStream.FindBuilder(30413)] = 64;
            activeAddress[PartitionStream.FindBuilder(29729)] = 65;
            activeAddress[PartitionStream.FindBuilder(29732)] = 66;
            activeAddress[PartitionStream.FindBuilder(29735)] = 67;
            activeAddress[PartitionStream.FindBuilder(29738)] = 68;
            activeAddress[PartitionStream.FindBuilder(29741)] = 69;
            activeAddress[PartitionStream.FindBuilder(29744)] = 70;
            activeAddress[PartitionStream.FindBuilder(29747)] = 71;
            activeAddress[PartitionStream.FindBuilder(29750)] = 72;
            activeAddress[PartitionStream.FindBuilder(29753)] = 73;
            activeAddress[PartitionStream.FindBuilder(29756)] = 74;
            activeAddress[PartitionStream.FindBuilder(29759)] = 75;
            activeAddress[PartitionStream.FindBuilder(29762)] = 76;
            activeAddress[PartitionStream.FindBuilder(29765)] = 77;
            activeAddress[PartitionStream.FindBuilder(29768)] = 78;
            activeAddress[PartitionStream.FindBuilder(29771)] = 79;
            activeAddress[PartitionStream.FindBuilder(29774)] = 80;
            activeAddress[PartitionStream.FindBuilder(29777)] = 81;
            activeAddress[PartitionStream.FindBuilder(29780)] = 82;
            activeAddress[PartitionStream.FindBuilder(29783)] = 83;
            activeAddress[PartitionStream.FindBuilder(29786)] = 84;
            activeAddress[PartitionStream.FindBuilder(29789)] = 85;
            activeAddress[PartitionStream.FindBuilder(29792)] = 86;
            activeAddress[PartitionStream.FindBuilder(29795)] = 87;
            activeAddress[PartitionStream.FindBuilder(29798)] = 88;
            activeAddress[PartitionStream.FindBuilder(29801)] = 89;
            activeAddress[PartitionStream.FindBuilder(29804)] = 90;
            activeAddress[PartitionStream.FindBuilder(29807)] = 91;
            activeAddress[PartitionStream.FindBuilder(29826)] = 92;
            activeAddress[PartitionStream.FindBuilder(29833)] = 93;
            activeAddress[PartitionStream.FindBuilder(29854)] = 94;
            // The argument 30225 is passed here and again for the values 97, 109, 111, 112, 117
            // and 125, seven calls in all. If those calls return equal strings, each later write
            // overwrites the earlier one and the key ends up mapped to 125, the value of its last
            // write, while 95, 97, 109, 111, 112 and 117 are then stored under no key. Moving any
            // of these statements below the one for 125 would change which value survives, so
            // their relative order matters.
            activeAddress[PartitionStream.FindBuilder(30225)] = 95;
            // Nothing in this method checks that the strings FindBuilder returns differ from one
            // another. The number of entries when the method finishes is therefore at most 223,
            // less one for each call whose string equals that of an earlier call. With the seven
            // calls on 30225 and the two on 29307 each giving equal strings, seven writes would be
            // overwrites and 216 entries would remain.
            activeAddress[PartitionStream.FindBuilder(36199)] = 96;
            activeAddress[PartitionStream.FindBuilder(30225)] = 97;
            activeAddress[PartitionStream.FindBuilder(30238)] = 98;
            activeAddress[PartitionStream.FindBuilder(29946)] = 99;
            activeAddress[PartitionStream.FindBuilder(30267)] = 100;
            activeAddress[PartitionStream.FindBuilder(30348)] = 101;
            activeAddress[PartitionStream.FindBuilder(30145)] = 102;
            activeAddress[PartitionStream.FindBuilder(30158)] = 103;
            activeAddress[PartitionStream.FindBuilder(30435)] = 104;
            activeAddress[PartitionStream.FindBuilder(30365)] = 105;
            activeAddress[PartitionStream.FindBuilder(31459)] = 106;
            activeAddress[PartitionStream.FindBuilder(30066)] = 107;
            activeAddress[PartitionStream.FindBuilder(30667)] = 108;
            activeAddress[PartitionStream.FindBuilder(30225)] = 109;
            activeAddress[PartitionStream.FindBuilder(31572)] = 110;
            activeAddress[PartitionStream.FindBuilder(30225)] = 111;
            activeAddress[PartitionStream.FindBuilder(30225)] = 112;
            activeAddress[PartitionStream.FindBuilder(29710)] = 113;
            activeAddress[PartitionStream.FindBuilder(29209)] = 114;
            activeAddress[PartitionStream.FindBuilder(30014)] = 115;
            activeAddress[PartitionStream.FindBuilder(30292)] = 116;
            activeAddress[PartitionStream.FindBuilder(30225)] = 117;
            activeAddress[PartitionStream.FindBuilder(30132)] = 118;
            activeAddress[PartitionStream.FindBuilder(30600)] = 119;
            activeAddress[PartitionStream.FindBuilder(30456)] = 120;
            activeAddress[PartitionStream.FindBuilder(30820)] = 121;
            activeAddress[PartitionStream.FindBuilder(31924)] = 122;
            activeAddress[PartitionStream.FindBuilder(30093)] = 123;
            activeAddress[PartitionStream.FindBuilder(30745)] = 124;
            activeAddress[PartitionStream.FindBuilder(30225)] = 125;
            activeAddress[PartitionStream.FindBuilder(32037)] = 126;
            activeAddress[PartitionStream.FindBuilder(31553)] = 127;
            activeAddress[PartitionStream.FindBuilder(29875)] = 128;
            activeAddress[PartitionStream.FindBuilder(29896)] = 129;
            activeAddress[PartitionStream.FindBuilder(29905)] = 130;
            activeAddress[PartitionStream.FindBuilder(29974)] = 131;
            activeAddress[PartitionStream.FindBuilder(29939)] = 132;
            activeAddress[PartitionStream.FindBuilder(30925)] = 133;
            activeAddress[PartitionStream.FindBuilder(29959)] = 134;
            activeAddress[PartitionStream.FindBuilder(30510)] = 135;
            activeAddress[PartitionStream.FindBuilder(31101)] = 136;
            activeAddress[PartitionStream.FindBuilder(30618)] = 137;
            activeAddress[PartitionStream.FindBuilder(30039)] = 138;
            activeAddress[PartitionStream.FindBuilder(30794)] = 139;
            // The argument 29307 was already passed for the value 13. Should both calls yield the
            // same string, this write replaces 13 with 140, so lookups under that key return 140
            // and no key maps to 13. A caller expecting a particular number for a key gets
            // whichever write came last in this sequence, not the first.
            activeAddress[PartitionStream.FindBuilder(29307)] = 140;
            activeAddress[PartitionStream.FindBuilder(31018)] = 141;
            activeAddress[PartitionStream.FindBuilder(30467)] = 142;
            activeAddress[PartitionStream.FindBuilder(30944)] = 143;
            activeAddress[PartitionStream.FindBuilder(30861)] = 144;
            activeAddress[PartitionStream.FindBuilder(30995)] = 145;
            activeAddress[PartitionStream.FindBuilder(31074)] = 146;
            activeAddress[PartitionStream.FindBuilder(30424)] = 147;
            activeAddress[PartitionStream.FindBuilder(30815)] = 148;
            activeAddress[PartitionStream.FindBuilder(30206)] = 149;
            activeAddress[PartitionStream.FindBuilder(30177)] = 150;
            activeAddress[PartitionStream.FindBuilder(30536)] = 151;
            activeAddress[PartitionStream.FindBuilder(30771)] = 152;
            activeAddress[PartitionStream.FindBuilder(30672)] = 153;
            activeAddress[PartitionStream.FindBuilder(30319)] = 154;
            activeAddress[PartitionStream.FindBuilder(30891)] = 155;
            activeAddress[PartitionStream.FindBuilder(30846)] = 156;
            activeAddress[PartitionStream.FindBuilder(30968)] = 157;
            activeAddress[PartitionStream.FindBuilder(30388)] = 158;
            activeAddress[PartitionStream.FindBuilder(31175)] = 159;
            activeAddress[PartitionStream.FindBuilder(31120)] = 160;
            activeAddress[PartitionStream.FindBuilder(31133)] = 161;
            activeAddress[PartitionStream.FindBuilder(31199)] = 162;
            activeAddress[PartitionStream.FindBuilder(31156)] = 163;
            activeAddress[PartitionStream.FindBuilder(31188)] = 164;
            activeAddress[PartitionStream.FindBuilder(30613)] = 165;
            activeAddress[PartitionStream.FindBuilder(31212)] = 166;
            activeAddress[PartitionStream.FindBuilder(31284)] = 167;
            activeAddress[PartitionStream.FindBuilder(31229)] = 168;
            activeAddress[PartitionStream.FindBuilder(31242)] = 169;
            activeAddress[PartitionStream.FindBuilder(31265)] = 170;
            activeAddress[PartitionStream.FindBuilder(31352)] = 171;
            activeAddress[PartitionStream.FindBuilder(31297)] = 172;
            activeAddress[PartitionStream.FindBuilder(31310)] = 173;
            activeAddress[PartitionStream.FindBuilder(31333)] = 174;
            activeAddress[PartitionStream.FindBuilder(30839)] = 175;
            activeAddress[PartitionStream.FindBuilder(31365)] = 176;
            activeAddress[PartitionStream.FindBuilder(31433)] = 177;
            activeAddress[PartitionStream.FindBuilder(31378)] = 178;
            activeAddress[PartitionStream.FindBuilder(31391)] = 179;
            activeAddress[PartitionStream.FindBuilder(31446)] = 180;
            activeAddress[PartitionStream.FindBuilder(31414)] = 181;
            activeAddress[PartitionStream.FindBuilder(31057)] = 182;
            // Each literal from 0 to 222 is written by exactly one statement in this method.
            // Because of this, two different keys never share a value, and a value that appears in
            // the table points back to a single statement, even when an overwrite has removed some
            // values entirely.
            activeAddress[PartitionStream.FindBuilder(30654)] = 183;
            activeAddress[PartitionStream.FindBuilder(31527)] = 184;
            activeAddress[PartitionStream.FindBuilder(31472)] = 185;
            activeAddress[PartitionStream.FindBuilder(31485)] = 186;
            activeAddress[PartitionStream.FindBuilder(31508)] = 187;
            activeAddress[PartitionStream.FindBuilder(31540)] = 188;
            activeAddress[PartitionStream.FindBuilder(30880)] = 189;
            activeAddress[PartitionStream.FindBuilder(30750)] = 190;
            activeAddress[PartitionStream.FindBuilder(31640)] = 191;
            activeAddress[PartitionStream.FindBuilder(31585)] = 192;
            activeAddress[PartitionStream.FindBuilder(31598)] = 193;
            activeAddress[PartitionStream.FindBuilder(31664)] = 194;
            activeAddress[PartitionStream.FindBuilder(31621)] = 195;
            activeAddress[PartitionStream.FindBuilder(31653)] = 196;
            activeAddress[PartitionStream.FindBuilder(30697)] = 197;
            activeAddress[PartitionStream.FindBuilder(31677)] = 198;
            activeAddress[PartitionStream.FindBuilder(31749)] = 199;
            activeAddress[PartitionStream.FindBuilder(31694)] = 200;
            activeAddress[PartitionStream.FindBuilder(31707)] = 201;
            activeAddress[PartitionStream.FindBuilder(31730)] = 202;
            activeAddress[PartitionStream.FindBuilder(31817)] = 203;
            activeAddress[PartitionStream.FindBuilder(31762)] = 204;
            activeAddress[PartitionStream.FindBuilder(31775)] = 205;
            activeAddress[PartitionStream.FindBuilder(31798)] = 206;
            activeAddress[PartitionStream.FindBuilder(31050)] = 207;
            activeAddress[PartitionStream.FindBuilder(31830)] = 208;
            activeAddress[PartitionStream.FindBuilder(31898)] = 209;
            activeAddress[PartitionStream.FindBuilder(31843)] = 210;
            activeAddress[PartitionStream.FindBuilder(31856)] = 211;
            activeAddress[PartitionStream.FindBuilder(31911)] = 212;
            activeAddress[PartitionStream.FindBuilder(31879)] = 213;
            activeAddress[PartitionStream.FindBuilder(30912)] = 214;
            activeAddress[PartitionStream.FindBuilder(30732)] = 215;
            activeAddress[PartitionStream.FindBuilder(31992)] = 216;
            activeAddress[PartitionStream.FindBuilder(31937)] = 217;
            activeAddress[PartitionStream.FindBuilder(31950)] = 218;
            activeAddress[PartitionStream.FindBuilder(31973)] = 219;
            activeAddress[PartitionStream.FindBuilder(32005)] = 220;
            activeAddress[PartitionStream.FindBuilder(30957)] = 221;
            // The last statement stores 222, the largest value in the table, so every stored value
            // lies between 0 and 222 and none is negative. Code that uses a looked-up value as an
            // index into a collection needs at least 223 slots for every value to fit, whatever
            // the number of distinct keys. Running the method again builds a new dictionary and
            // repeats every FindBuilder call rather than reusing earlier results.
            activeAddress[PartitionStream.FindBuilder(32018)] = 222;
        }

        /// <summary>
        /// Builds childOutput with the same arguments, in the same order and with the same values
        /// as ToggleRegistry uses for activeAddress, so a key present in one table maps to the same
        /// number in the other. The two dictionaries are distinct objects: adding, removing or
        /// changing an entry in one leaves the other unchanged, and this method calls FindBuilder
        /// again for all 223 arguments instead of copying the other table. Any edit to one list
        /// needs the same edit in the other, or lookups of one key in the two tables can start to
        /// disagree.
        /// </summary>
        private static void LoadImage()
        {
            // As with activeAddress, the new empty dictionary is stored in childOutput first and
            // filled afterward. A reader that runs during the filling sees a partial table, and
            // one holding the previous reference keeps the earlier table. No comparer is given
            // here either, so the default ordinal string equality decides which keys count as
            // equal.
            childOutput = new Dictionary <string, int>();
            // The first key gets 0, so the string FindBuilder returns for 29100 looks up as 0 in
            // both tables, unless a later call returns an equal string and overwrites it. The
            // indexer setter again replaces on an equal key instead of throwing. A null key from
            // FindBuilder would throw ArgumentNullException and leave childOutput partly filled,
            // with the entries before the failing call still present.
            childOutput[PartitionStream.FindBuilder(29100)] = 0;
            childOutput[PartitionStream.FindBuilder(29111)] = 1;
            childOutput[PartitionStream.FindBuilder(29124)] = 2;
            childOutput[PartitionStream.FindBuilder(29141)] = 3;
            childOutput[PartitionStream.FindBuilder(29162)] = 4;
            childOutput[PartitionStream.FindBuilder(29175)] = 5;
            childOutput[PartitionStream.FindBuilder(29190)] = 6;
            childOutput[PartitionStream.FindBuilder(29991)] = 7;
            childOutput[PartitionStream.FindBuilder(29230)] = 8;
            childOutput[PartitionStream.FindBuilder(29249)] = 9;
            childOutput[PartitionStream.FindBuilder(29270)] = 10;
            childOutput[PartitionStream.FindBuilder(29287)] = 11;
            childOutput[PartitionStream.FindBuilder(29296)] = 12;
            childOutput[PartitionStream.FindBuilder(29307)] = 13;
            childOutput[PartitionStream.FindBuilder(29320)] = 14;
            childOutput[PartitionStream.FindBuilder(29333)] = 15;
            childOutput[PartitionStream.FindBuilder(29344)] = 16;
            childOutput[PartitionStream.FindBuilder(29353)] = 17;
            childOutput[PartitionStream.FindBuilder(29360)] = 18;
            childOutput[PartitionStream.FindBuilder(29367)] = 19;
            childOutput[PartitionStream.FindBuilder(29378)] = 20;
            childOutput[PartitionStream.FindBuilder(29387)] = 21;
            childOutput[PartitionStream.FindBuilder(29396)] = 22;
            childOutput[PartitionStream.FindBuilder(29403)] = 23;
            childOutput[PartitionStream.FindBuilder(29414)] = 24;
            childOutput[PartitionStream.FindBuilder(29425)] = 25;
            childOutput[PartitionStream.FindBuilder(29434)] = 26;
            childOutput[PartitionStream.FindBuilder(29445)] = 27;
            childOutput[PartitionStream.FindBuilder(29464)] = 28;
            childOutput[PartitionStream.FindBuilder(29473)] = 29;
            childOutput[PartitionStream.FindBuilder(29484)] = 30;
            childOutput[PartitionStream.FindBuilder(29499)] = 31;
            childOutput[PartitionStream.FindBuilder(29516)] = 32;
            childOutput[PartitionStream.FindBuilder(29521)] = 33;
            childOutput[PartitionStream.FindBuilder(29524)] = 34;
            childOutput[PartitionStream.FindBuilder(29527)] = 35;
            childOutput[PartitionStream.FindBuilder(29530)] = 36;
            childOutput[PartitionStream.FindBuilder(29533)] = 37;
            childOutput[PartitionStream.FindBuilder(29536)] = 38;
            childOutput[PartitionStream.FindBuilder(29539)] = 39;
            childOutput[PartitionStream.FindBuilder(29542)] = 40;
            childOutput[PartitionStream.FindBuilder(29545)] = 41;
            childOutput[PartitionStream.FindBuilder(29548)] = 42;
            childOutput[PartitionStream.FindBuilder(29551)] = 43;
            childOutput[PartitionStream.FindBuilder(29554)] = 44;
            childOutput[PartitionStream.FindBuilder(29557)] = 45;
            childOutput[PartitionStream.FindBuilder(29560)] = 46;
            childOutput[PartitionStream.FindBuilder(29563)] = 47;
            childOutput[PartitionStream.FindBuilder(29566)] = 48;
            childOutput[PartitionStream.FindBuilder(29569)] = 49;
            childOutput[PartitionStream.FindBuilder(29572)] = 50;
            childOutput[PartitionStream.FindBuilder(29575)] = 51;
            childOutput[PartitionStream.FindBuilder(29578)] = 52;
            childOutput[PartitionStream.FindBuilder(29581)] = 53;
            childOutput[PartitionStream.FindBuilder(29584)] = 54;
            childOutput[PartitionStream.FindBuilder(29587)] = 55;
            childOutput[PartitionStream.FindBuilder(29590)] = 56;
            childOutput[PartitionStream.FindBuilder(29593)] = 57;
            childOutput[PartitionStream.FindBuilder(29596)] = 58;
            childOutput[PartitionStream.FindBuilder(29599)] = 59;
            childOutput[PartitionStream.FindBuilder(29622)] = 60;
            childOutput[PartitionStream.FindBuilder(29641)] = 61;
            childOutput[PartitionStream.FindBuilder(29666)] = 62;
            childOutput[PartitionStream.FindBuilder(29689)] = 63;
            // Sorting these statements by argument while keeping each literal beside its call
            // would leave the mapping as it is for keys that appear once. Repeated arguments are
            // the exception: their order decides which value survives. Renumbering the literals to
            // match a new order would change what every moved key returns.
            childOutput[PartitionStream.FindBuilder(30413)] = 64;
            childOutput[PartitionStream.FindBuilder(29729)] = 65;
            childOutput[PartitionStream.FindBuilder(29732)] = 66;
            childOutput[PartitionStream.FindBuilder(29735)] = 67;
            childOutput[PartitionStream.FindBuilder(29738)] = 68;
            childOutput[PartitionStream.FindBuilder(29741)] = 69;
            childOutput[PartitionStream.FindBuilder(29744)] = 70;
            childOutput[PartitionStream.FindBuilder(29747)] = 71;
            childOutput[PartitionStream.FindBuilder(29750)] = 72;
            childOutput[PartitionStream.FindBuilder(29753)] = 73;
            childOutput[PartitionStream.FindBuilder(29756)] = 74;
            childOutput[PartitionStream.FindBuilder(29759)] = 75;
            childOutput[PartitionStream.FindBuilder(29762)] = 76;
            childOutput[PartitionStream.FindBuilder(29765)] = 77;
            childOutput[PartitionStream.FindBuilder(29768)] = 78;
            childOutput[PartitionStream.FindBuilder(29771)] = 79;
            childOutput[PartitionStream.FindBuilder(29774)] = 80;
            childOutput[PartitionStream.FindBuilder(29777)] = 81;
            childOutput[PartitionStream.FindBuilder(29780)] = 82;
            childOutput[PartitionStream.FindBuilder(29783)] = 83;
            childOutput[PartitionStream.FindBuilder(29786)] = 84;
            childOutput[PartitionStream.FindBuilder(29789)] = 85;
            childOutput[PartitionStream.FindBuilder(29792)] = 86;
            childOutput[PartitionStream.FindBuilder(29795)] = 87;
            childOutput[PartitionStream.FindBuilder(29798)] = 88;
            childOutput[PartitionStream.FindBuilder(29801)] = 89;
            childOutput[PartitionStream.FindBuilder(29804)] = 90;
            childOutput[PartitionStream.FindBuilder(29807)] = 91;
            childOutput[PartitionStream.FindBuilder(29826)] = 92;
            childOutput[PartitionStream.FindBuilder(29833)] = 93;
            childOutput[PartitionStream.FindBuilder(29854)] = 94;
            // As in activeAddress, 30225 is passed seven times in this list, for 95, 97, 109, 111,
            // 112, 117 and 125, so when those calls return equal strings childOutput keeps 125 for
            // that key. Keeping both lists identical keeps the surviving value the same in both
            // tables.
            childOutput[PartitionStream.FindBuilder(30225)] = 95;
            childOutput[PartitionStream.FindBuilder(36199)] = 96;
            childOutput[PartitionStream.FindBuilder(30225)] = 97;
            childOutput[PartitionStream.FindBuilder(30238)] = 98;
            childOutput[PartitionStream.FindBuilder(29946)] = 99;
            childOutput[PartitionStream.FindBuilder(30267)] = 100;
            childOutput[PartitionStream.FindBuilder(30348)] = 101;
            childOutput[PartitionStream.FindBuilder(30145)] = 102;
            childOutput[PartitionStream.FindBuilder(30158)] = 103;
            childOutput[PartitionStream.FindBuilder(30435)] = 104;
            childOutput[PartitionStream.FindBuilder(30365)] = 105;
            childOutput[PartitionStream.FindBuilder(31459)] = 106;
            childOutput[PartitionStream.FindBuilder(30066)] = 107;
            childOutput[PartitionStream.FindBuilder(30667)] = 108;
            childOutput[PartitionStream.FindBuilder(30225)] = 109;
            childOutput[PartitionStream.FindBuilder(31572)] = 110;
            childOutput[PartitionStream.FindBuilder(30225)] = 111;
            childOutput[PartitionStream.FindBuilder(30225)] = 112;
            childOutput[PartitionStream.FindBuilder(29710)] = 113;
            childOutput[PartitionStream.FindBuilder(29209)] = 114;
            childOutput[PartitionStream.FindBuilder(30014)] = 115;
            childOutput[PartitionStream.FindBuilder(30292)] = 116;
            childOutput[PartitionStream.FindBuilder(30225)] = 117;
            childOutput[PartitionStream.FindBuilder(30132)] = 118;
            childOutput[PartitionStream.FindBuilder(30600)] = 119;
            childOutput[PartitionStream.FindBuilder(30456)] = 120;
            childOutput[PartitionStream.FindBuilder(30820)] = 121;
            childOutput[PartitionStream.FindBuilder(31924)] = 122;
            childOutput[PartitionStream.FindBuilder(30093)] = 123;
            childOutput[PartitionStream.FindBuilder(30745)] = 124;
            childOutput[PartitionStream.FindBuilder(30225)] = 125;
            childOutput[PartitionStream.FindBuilder(32037)] = 126;
            childOutput[PartitionStream.FindBuilder(31553)] = 127;
            childOutput[PartitionStream.FindBuilder(29875)] = 128;
            childOutput[PartitionStream.FindBuilder(29896)] = 129;
            childOutput[PartitionStream.FindBuilder(29905)] = 130;
            childOutput[PartitionStream.FindBuilder(29974)] = 131;
            childOutput[PartitionStream.FindBuilder(29939)] = 132;
            childOutput[PartitionStream.FindBuilder(30925)] = 133;
            childOutput[PartitionStream.FindBuilder(29959)] = 134;
            childOutput[PartitionStream.FindBuilder(30510)] = 135;
            childOutput[PartitionStream.FindBuilder(31101)] = 136;
            childOutput[PartitionStream.FindBuilder(30618)] = 137;
            childOutput[PartitionStream.FindBuilder(30039)] = 138;
            childOutput[PartitionStream.FindBuilder(30794)] = 139;
            // 29307 appears again after its first use for 13. If both calls give the same string,
            // the key in childOutput ends at 140, matching what activeAddress holds for it.
            childOutput[PartitionStream.FindBuilder(29307)] = 140;
            childOutput[PartitionStream.FindBuilder(31018)] = 141;
            childOutput[PartitionStream.FindBuilder(30467)] = 142;
            childOutput[PartitionStream.FindBuilder(30944)] = 143;
            childOutput[PartitionStream.FindBuilder(30861)] = 144;
            childOutput[PartitionStream.FindBuilder(30995)] = 145;
            childOutput[PartitionStream.FindBuilder(31074)] = 146;
            childOutput[PartitionStream.FindBuilder(30424)] = 147;
            childOutput[PartitionStream.FindBuilder(30815)] = 148;
            childOutput[PartitionStream.FindBuilder(30206)] = 149;
            childOutput[PartitionStream.FindBuilder(30177)] = 150;
            childOutput[PartitionStream.FindBuilder(30536)] = 151;
            childOutput[PartitionStream.FindBuilder(30771)] = 152;
            childOutput[PartitionStream.FindBuilder(30672)] = 153;
            childOutput[PartitionStream.FindBuilder(30319)] = 154;
            childOutput[PartitionStream.FindBuilder(30891)] = 155;
            childOutput[PartitionStream.FindBuilder(30846)] = 156;
            childOutput[PartitionStream.FindBuilder(30968)] = 157;
            childOutput[PartitionStream.FindBuilder(30388)] = 158;
            childOutput[PartitionStream.FindBuilder(31175)] = 159;
            childOutput[PartitionStream.FindBuilder(31120)] = 160;
            childOutput[PartitionStream.FindBuilder(31133)] = 161;
            childOutput[PartitionStream.FindBuilder(31199)] = 162;
            childOutput[PartitionStream.FindBuilder(31156)] = 163;
            childOutput[PartitionStream.FindBuilder(31188)] = 164;
            childOutput[PartitionStream.FindBuilder(30613)] = 165;
            childOutput[PartitionStream.FindBuilder(31212)] = 166;
            childOutput[PartitionStream.FindBuilder(31284)] = 167;
            childOutput[PartitionStream.FindBuilder(31229)] = 168;
            childOutput[PartitionStream.FindBuilder(31242)] = 169;
            childOutput[PartitionStream.FindBuilder(31265)] = 170;
            childOutput[PartitionStream.FindBuilder(31352)] = 171;
            childOutput[PartitionStream.FindBuilder(31297)] = 172;
            childOutput[PartitionStream.FindBuilder(31310)] = 173;
            childOutput[PartitionStream.FindBuilder(31333)] = 174;
            childOutput[PartitionStream.FindBuilder(30839)] = 175;
            childOutput[PartitionStream.FindBuilder(31365)] = 176;
            childOutput[PartitionStream.FindBuilder(31433)] = 177;
            childOutput[PartitionStream.FindBuilder(31378)] = 178;
            childOutput[PartitionStream.FindBuilder(31391)] = 179;
            childOutput[PartitionStream.FindBuilder(31446)] = 180;
            childOutput[PartitionStream.FindBuilder(31414)] = 181;
            childOutput[PartitionStream.FindBuilder(31057)] = 182;
            childOutput[PartitionStream.FindBuilder(30654)] = 183;
            childOutput[PartitionStream.FindBuilder(31527)] = 184;
            childOutput[PartitionStream.FindBuilder(31472)] = 185;
            childOutput[PartitionStream.FindBuilder(31485)] = 186;
            childOutput[PartitionStream.FindBuilder(31508)] = 187;
            childOutput[PartitionStream.FindBuilder(31540)] = 188;
            childOutput[PartitionStream.FindBuilder(30880)] = 189;
            childOutput[PartitionStream.FindBuilder(30750)] = 190;
            childOutput[PartitionStream.FindBuilder(31640)] = 191;
            childOutput[PartitionStream.FindBuilder(31585)] = 192;
            childOutput[PartitionStream.FindBuilder(31598)] = 193;
            childOutput[PartitionStream.FindBuilder(31664)] = 194;
            childOutput[PartitionStream.FindBuilder(31621)] = 195;
            childOutput[PartitionStream.FindBuilder(31653)] = 196;
            childOutput[PartitionStream.FindBuilder(30697)] = 197;
            childOutput[PartitionStream.FindBuilder(31677)] = 198;
            childOutput[PartitionStream.FindBuilder(31749)] = 199;
            childOutput[PartitionStream.FindBuilder(31694)] = 200;
            childOutput[PartitionStream.FindBuilder(31707)] = 201;
            childOutput[PartitionStream.FindBuilder(31730)] = 202;
            childOutput[PartitionStream.FindBuilder(31817)] = 203;
            childOutput[PartitionStream.FindBuilder(31762)] = 204;
            childOutput[PartitionStream.FindBuilder(31775)] = 205;
            childOutput[PartitionStream.FindBuilder(31798)] = 206;
            childOutput[PartitionStream.FindBuilder(31050)] = 207;
            childOutput[PartitionStream.FindBuilder(31830)] = 208;
            childOutput[PartitionStream.FindBuilder(31898)] = 209;
            childOutput[PartitionStream.FindBuilder(31843)] = 210;
            childOutput[PartitionStream.FindBuilder(31856)] = 211;
            childOutput[PartitionStream.FindBuilder(31911)] = 212;
            childOutput[PartitionStream.FindBuilder(31879)] = 213;
            childOutput[PartitionStream.FindBuilder(30912)] = 214;
            childOutput[PartitionStream.FindBuilder(30732)] = 215;
            childOutput[PartitionStream.FindBuilder(31992)] = 216;
            childOutput[PartitionStream.FindBuilder(31937)] = 217;
            childOutput[PartitionStream.FindBuilder(31950)] = 218;
            childOutput[PartitionStream.FindBuilder(31973)] = 219;
            childOutput[PartitionStream.FindBuilder(32005)] = 220;
            childOutput[PartitionStream.FindBuilder(30957)] = 221;
            // The final write stores 222. After this line childOutput is complete and stays as
            // built until the field is assigned again. A second call to LoadImage discards the
            // current dictionary for a new one and repeats every FindBuilder call, so the full
            // cost of building the table is paid on each run.
            childOutput[PartitionStream.FindBuilder(32018)] = 222;
        }


    }
}
