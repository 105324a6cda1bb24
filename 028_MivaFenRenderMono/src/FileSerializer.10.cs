/*
 * Builds a static lookup table that maps strings to small integer codes from 0 to 222. Each key is
 * produced at run time by GroupDictionary.PrintGroup from an integer argument, and each value is
 * written as a literal right beside it. The class holds the table in one shared static field that
 * IncreaseToolbar replaces and fills in a single pass. Most codes get two keys, one from each of
 * two argument ranges, while some get only one. Because entries are written with the indexer, an
 * argument that appears twice keeps only the code from its last line.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Derives from BitmapDictionary; the only members declared here are the static table and the
    /// method that fills it, so no instance state is involved.
    /// </summary>
    internal class FileSerializer : BitmapDictionary
    {
        /// <summary>
        /// Starts as null and holds a value only once IncreaseToolbar has run. Code that reads it
        /// before that call would find no dictionary at all. Each later call swaps in a new,
        /// separately built instance.
        /// </summary>
        private static Dictionary<string, int> timerCache;
        /// <summary>
        /// Takes no input and returns nothing; its whole effect is to replace timerCache. It runs
        /// 342 indexer assignments, one for each line from the first entry to the last. Five
        /// arguments appear twice, so if PrintGroup returns the same string for the same argument,
        /// the finished table holds at most 337 keys. Running it again gives the same table,
        /// because every key and value comes from a fixed argument and a literal.
        /// </summary>
        private static void IncreaseToolbar()
        {
            // The field is pointed at the empty dictionary before any entry is added. Code that
            // reads timerCache while this method runs therefore sees only the entries written so
            // far. Any earlier dictionary is dropped, not merged into.
            timerCache = new Dictionary<string, int>();
            // Every entry follows this pattern: decode a string key from a fixed integer, then
            // store a literal code. Writing through the indexer adds a missing key and silently
            // replaces an existing one. Dictionary.Add would throw on the repeat keys further
            // down. A null string from PrintGroup would make this setter throw
            // ArgumentNullException.
            timerCache[GroupDictionary.PrintGroup(29100)] = 0;
            timerCache[GroupDictionary.PrintGroup(29111)] = 1;
            // Codes 2, 4, 7 and 10 each get two keys. One comes from an argument in the 36xxx
            // range and the other from a 29xxx argument, so both strings resolve to the same code.
            timerCache[GroupDictionary.PrintGroup(36208)] = 2;
            timerCache[GroupDictionary.PrintGroup(29124)] = 2;
            // Codes 3, 5, 6, 8, 9, 11 and 12 each have a single key, so only one string leads to
            // each of them.
            timerCache[GroupDictionary.PrintGroup(29141)] = 3;
            timerCache[GroupDictionary.PrintGroup(36227)] = 4;
            timerCache[GroupDictionary.PrintGroup(29162)] = 4;
            timerCache[GroupDictionary.PrintGroup(29175)] = 5;
            timerCache[GroupDictionary.PrintGroup(29190)] = 6;
            timerCache[GroupDictionary.PrintGroup(36250)] = 7;
            timerCache[GroupDictionary.PrintGroup(29991)] = 7;
            timerCache[GroupDictionary.PrintGroup(29230)] = 8;
            timerCache[GroupDictionary.PrintGroup(29249)] = 9;
            timerCache[GroupDictionary.PrintGroup(36267)] = 10;
            timerCache[GroupDictionary.PrintGroup(29270)] = 10;
            timerCache[GroupDictionary.PrintGroup(29287)] = 11;
            timerCache[GroupDictionary.PrintGroup(29296)] = 12;
            // Code 13 gets keys from arguments 31039 and 29307. Argument 29307 is passed again
            // further down with code 141, which is written later. If both calls return the same
            // string, that key ends at 141 and code 13 keeps only the 31039 key.
            timerCache[GroupDictionary.PrintGroup(31039)] = 13;
            timerCache[GroupDictionary.PrintGroup(29307)] = 13;
            // Codes 14 through 31 run in steps of one with a single key each, and each argument
            // here is larger than the one before.
            timerCache[GroupDictionary.PrintGroup(29320)] = 14;
            timerCache[GroupDictionary.PrintGroup(29333)] = 15;
            timerCache[GroupDictionary.PrintGroup(29344)] = 16;
            timerCache[GroupDictionary.PrintGroup(29353)] = 17;
            timerCache[GroupDictionary.PrintGroup(29360)] = 18;
            timerCache[GroupDictionary.PrintGroup(29367)] = 19;
            timerCache[GroupDictionary.PrintGroup(29378)] = 20;
            timerCache[GroupDictionary.PrintGroup(29387)] = 21;
            timerCache[GroupDictionary.PrintGroup(29396)] = 22;
            timerCache[GroupDictionary.PrintGroup(29403)] = 23;
            timerCache[GroupDictionary.PrintGroup(29414)] = 24;
            timerCache[GroupDictionary.PrintGroup(29425)] = 25;
            timerCache[GroupDictionary.PrintGroup(29434)] = 26;
            timerCache[GroupDictionary.PrintGroup(29445)] = 27;
            timerCache[GroupDictionary.PrintGroup(29464)] = 28;
            timerCache[GroupDictionary.PrintGroup(29473)] = 29;
            timerCache[GroupDictionary.PrintGroup(29484)] = 30;
            timerCache[GroupDictionary.PrintGroup(29499)] = 31;
            // From code 32 on, most codes take a pair: a 36xxx argument first, then a 29xxx
            // argument about three above the previous 29xxx one. For example, 29516, 29521, 29524,
            // 29527 map to 32, 33, 34, 35. Line order within a pair does not change the result,
            // because the two keys differ.
            timerCache[GroupDictionary.PrintGroup(36292)] = 32;
            timerCache[GroupDictionary.PrintGroup(29516)] = 32;
            timerCache[GroupDictionary.PrintGroup(36311)] = 33;
            timerCache[GroupDictionary.PrintGroup(29521)] = 33;
            timerCache[GroupDictionary.PrintGroup(36322)] = 34;
            timerCache[GroupDictionary.PrintGroup(29524)] = 34;
            timerCache[GroupDictionary.PrintGroup(36331)] = 35;
            timerCache[GroupDictionary.PrintGroup(29527)] = 35;
            // Argument 35972 breaks the rising order of the 36xxx column. Insertion order has no
            // effect on lookups, so codes 36 and 37 still resolve the same way.
            timerCache[GroupDictionary.PrintGroup(35972)] = 36;
            timerCache[GroupDictionary.PrintGroup(29530)] = 36;
            timerCache[GroupDictionary.PrintGroup(36338)] = 37;
            timerCache[GroupDictionary.PrintGroup(29533)] = 37;
            timerCache[GroupDictionary.PrintGroup(36353)] = 38;
            timerCache[GroupDictionary.PrintGroup(29536)] = 38;
            timerCache[GroupDictionary.PrintGroup(36360)] = 39;
            timerCache[GroupDictionary.PrintGroup(29539)] = 39;
            timerCache[GroupDictionary.PrintGroup(36371)] = 40;
            timerCache[GroupDictionary.PrintGroup(29542)] = 40;
            timerCache[GroupDictionary.PrintGroup(36378)] = 41;
            timerCache[GroupDictionary.PrintGroup(29545)] = 41;
            timerCache[GroupDictionary.PrintGroup(36387)] = 42;
            timerCache[GroupDictionary.PrintGroup(29548)] = 42;
            timerCache[GroupDictionary.PrintGroup(36400)] = 43;
            timerCache[GroupDictionary.PrintGroup(29551)] = 43;
            timerCache[GroupDictionary.PrintGroup(36411)] = 44;
            timerCache[GroupDictionary.PrintGroup(29554)] = 44;
            timerCache[GroupDictionary.PrintGroup(36424)] = 45;
            timerCache[GroupDictionary.PrintGroup(29557)] = 45;
            timerCache[GroupDictionary.PrintGroup(36429)] = 46;
            timerCache[GroupDictionary.PrintGroup(29560)] = 46;
            timerCache[GroupDictionary.PrintGroup(36434)] = 47;
            timerCache[GroupDictionary.PrintGroup(29563)] = 47;
            timerCache[GroupDictionary.PrintGroup(36449)] = 48;
            timerCache[GroupDictionary.PrintGroup(29566)] = 48;
            timerCache[GroupDictionary.PrintGroup(36454)] = 49;
            timerCache[GroupDictionary.PrintGroup(29569)] = 49;
            timerCache[GroupDictionary.PrintGroup(36465)] = 50;
            timerCache[GroupDictionary.PrintGroup(29572)] = 50;
            timerCache[GroupDictionary.PrintGroup(36472)] = 51;
            timerCache[GroupDictionary.PrintGroup(29575)] = 51;
            timerCache[GroupDictionary.PrintGroup(36483)] = 52;
            timerCache[GroupDictionary.PrintGroup(29578)] = 52;
            timerCache[GroupDictionary.PrintGroup(36490)] = 53;
            timerCache[GroupDictionary.PrintGroup(29581)] = 53;
            timerCache[GroupDictionary.PrintGroup(36505)] = 54;
            timerCache[GroupDictionary.PrintGroup(29584)] = 54;
            // Another argument out of order, 35923, paired with 29587 for code 55. Only the two
            // keys matter, not where they fall in the sequence.
            timerCache[GroupDictionary.PrintGroup(35923)] = 55;
            timerCache[GroupDictionary.PrintGroup(29587)] = 55;
            timerCache[GroupDictionary.PrintGroup(36518)] = 56;
            timerCache[GroupDictionary.PrintGroup(29590)] = 56;
            timerCache[GroupDictionary.PrintGroup(36523)] = 57;
            timerCache[GroupDictionary.PrintGroup(29593)] = 57;
            timerCache[GroupDictionary.PrintGroup(36530)] = 58;
            timerCache[GroupDictionary.PrintGroup(29596)] = 58;
            // Code 59 has one key, from 29599. Codes 61 and 63 below are also single.
            timerCache[GroupDictionary.PrintGroup(29599)] = 59;
            timerCache[GroupDictionary.PrintGroup(36539)] = 60;
            timerCache[GroupDictionary.PrintGroup(29622)] = 60;
            timerCache[GroupDictionary.PrintGroup(29641)] = 61;
            timerCache[GroupDictionary.PrintGroup(36558)] = 62;
            timerCache[GroupDictionary.PrintGroup(29666)] = 62;
            timerCache[GroupDictionary.PrintGroup(29689)] = 63;
            timerCache[GroupDictionary.PrintGroup(36585)] = 64;
            // Code 64 pairs 36585 with 30413, which lies well outside the neighbouring 29xxx
            // arguments. The pairing comes only from the shared literal.
            timerCache[GroupDictionary.PrintGroup(30413)] = 64;
            timerCache[GroupDictionary.PrintGroup(36604)] = 65;
            timerCache[GroupDictionary.PrintGroup(29729)] = 65;
            timerCache[GroupDictionary.PrintGroup(36615)] = 66;
            timerCache[GroupDictionary.PrintGroup(29732)] = 66;
            timerCache[GroupDictionary.PrintGroup(36624)] = 67;
            timerCache[GroupDictionary.PrintGroup(29735)] = 67;
            timerCache[GroupDictionary.PrintGroup(36631)] = 68;
            timerCache[GroupDictionary.PrintGroup(29738)] = 68;
            timerCache[GroupDictionary.PrintGroup(36642)] = 69;
            timerCache[GroupDictionary.PrintGroup(29741)] = 69;
            timerCache[GroupDictionary.PrintGroup(36657)] = 70;
            timerCache[GroupDictionary.PrintGroup(29744)] = 70;
            timerCache[GroupDictionary.PrintGroup(36664)] = 71;
            timerCache[GroupDictionary.PrintGroup(29747)] = 71;
            timerCache[GroupDictionary.PrintGroup(36675)] = 72;
            timerCache[GroupDictionary.PrintGroup(29750)] = 72;
            timerCache[GroupDictionary.PrintGroup(36682)] = 73;
            timerCache[GroupDictionary.PrintGroup(29753)] = 73;
            timerCache[GroupDictionary.PrintGroup(36691)] = 74;
            timerCache[GroupDictionary.PrintGroup(29756)] = 74;
            timerCache[GroupDictionary.PrintGroup(36700)] = 75;
            timerCache[GroupDictionary.PrintGroup(29759)] = 75;
            timerCache[GroupDictionary.PrintGroup(36711)] = 76;
            timerCache[GroupDictionary.PrintGroup(29762)] = 76;
            // Code 77 first receives a key from 30815. The same argument is written again with
            // 149, and that later line decides the final value. If both calls return the same
            // string, code 77 is left with only the 29765 key.
            timerCache[GroupDictionary.PrintGroup(30815)] = 77;
            timerCache[GroupDictionary.PrintGroup(29765)] = 77;
            timerCache[GroupDictionary.PrintGroup(36724)] = 78;
            timerCache[GroupDictionary.PrintGroup(29768)] = 78;
            timerCache[GroupDictionary.PrintGroup(36729)] = 79;
            timerCache[GroupDictionary.PrintGroup(29771)] = 79;
            // Code 80 pairs 35901 with 29774; like 35923 and 35972 above, its first argument sits
            // below the 36xxx run around it.
            timerCache[GroupDictionary.PrintGroup(35901)] = 80;
            timerCache[GroupDictionary.PrintGroup(29774)] = 80;
            timerCache[GroupDictionary.PrintGroup(36744)] = 81;
            timerCache[GroupDictionary.PrintGroup(29777)] = 81;
            timerCache[GroupDictionary.PrintGroup(36755)] = 82;
            timerCache[GroupDictionary.PrintGroup(29780)] = 82;
            timerCache[GroupDictionary.PrintGroup(36762)] = 83;
            timerCache[GroupDictionary.PrintGroup(29783)] = 83;
            timerCache[GroupDictionary.PrintGroup(36773)] = 84;
            timerCache[GroupDictionary.PrintGroup(29786)] = 84;
            timerCache[GroupDictionary.PrintGroup(36780)] = 85;
            timerCache[GroupDictionary.PrintGroup(29789)] = 85;
            timerCache[GroupDictionary.PrintGroup(36795)] = 86;
            timerCache[GroupDictionary.PrintGroup(29792)] = 86;
            timerCache[GroupDictionary.PrintGroup(36808)] = 87;
            timerCache[GroupDictionary.PrintGroup(29795)] = 87;
            timerCache[GroupDictionary.PrintGroup(36819)] = 88;
            timerCache[GroupDictionary.PrintGroup(29798)] = 88;
            timerCache[GroupDictionary.PrintGroup(36824)] = 89;
            timerCache[GroupDictionary.PrintGroup(29801)] = 89;
            timerCache[GroupDictionary.PrintGroup(36831)] = 90;
            timerCache[GroupDictionary.PrintGroup(29804)] = 90;
            // Codes 91, 92 and 93 each have one key. Code 94 is the last code below the gap that
            // follows.
            timerCache[GroupDictionary.PrintGroup(29807)] = 91;
            timerCache[GroupDictionary.PrintGroup(29826)] = 92;
            timerCache[GroupDictionary.PrintGroup(29833)] = 93;
            timerCache[GroupDictionary.PrintGroup(36840)] = 94;
            timerCache[GroupDictionary.PrintGroup(29854)] = 94;
            // The codes jump from 94 to 129. No line in this method stores any code from 95 to
            // 128, so no key in the finished table maps to that range.
            timerCache[GroupDictionary.PrintGroup(36855)] = 129;
            timerCache[GroupDictionary.PrintGroup(29875)] = 129;
            timerCache[GroupDictionary.PrintGroup(36872)] = 130;
            timerCache[GroupDictionary.PrintGroup(29896)] = 130;
            timerCache[GroupDictionary.PrintGroup(35800)] = 131;
            timerCache[GroupDictionary.PrintGroup(29905)] = 131;
            // Code 132 takes both keys from the 29xxx range, 29922 and 29974, unlike the
            // 36xxx/29xxx pairs around it. Code 134 below mixes 29946 with 30925.
            timerCache[GroupDictionary.PrintGroup(29922)] = 132;
            timerCache[GroupDictionary.PrintGroup(29974)] = 132;
            timerCache[GroupDictionary.PrintGroup(35783)] = 133;
            timerCache[GroupDictionary.PrintGroup(29939)] = 133;
            timerCache[GroupDictionary.PrintGroup(29946)] = 134;
            timerCache[GroupDictionary.PrintGroup(30925)] = 134;
            timerCache[GroupDictionary.PrintGroup(36885)] = 135;
            timerCache[GroupDictionary.PrintGroup(29959)] = 135;
            timerCache[GroupDictionary.PrintGroup(36894)] = 136;
            timerCache[GroupDictionary.PrintGroup(30510)] = 136;
            timerCache[GroupDictionary.PrintGroup(36909)] = 137;
            timerCache[GroupDictionary.PrintGroup(31101)] = 137;
            timerCache[GroupDictionary.PrintGroup(36920)] = 138;
            timerCache[GroupDictionary.PrintGroup(30618)] = 138;
            timerCache[GroupDictionary.PrintGroup(36931)] = 139;
            timerCache[GroupDictionary.PrintGroup(30039)] = 139;
            timerCache[GroupDictionary.PrintGroup(36950)] = 140;
            // Code 140 pairs 36950 with 30794. Argument 30794 is written again later with 184, so
            // if the strings match, code 140 ends with only the 36950 key.
            timerCache[GroupDictionary.PrintGroup(30794)] = 140;
            timerCache[GroupDictionary.PrintGroup(36969)] = 141;
            // This repeats argument 29307, first stored with code 13, and overwrites it. Tracing
            // the two writes: the first sets the key to 13, and this one replaces it with 141.
            // Lookups see 141, and the dictionary's count does not grow.
            timerCache[GroupDictionary.PrintGroup(29307)] = 141;
            timerCache[GroupDictionary.PrintGroup(36984)] = 142;
            timerCache[GroupDictionary.PrintGroup(31018)] = 142;
            timerCache[GroupDictionary.PrintGroup(37005)] = 143;
            timerCache[GroupDictionary.PrintGroup(30467)] = 143;
            // Codes 144 and 145 have one key each, from 30944 and 30861, with no 36xxx partner.
            timerCache[GroupDictionary.PrintGroup(30944)] = 144;
            timerCache[GroupDictionary.PrintGroup(30861)] = 145;
            timerCache[GroupDictionary.PrintGroup(37024)] = 146;
            timerCache[GroupDictionary.PrintGroup(30995)] = 146;
            timerCache[GroupDictionary.PrintGroup(35819)] = 147;
            timerCache[GroupDictionary.PrintGroup(31074)] = 147;
            // Code 148 takes 31057 and 30424. Argument 31057 is stored again later with 183, so if
            // the strings match, code 148 keeps only the 30424 key.
            timerCache[GroupDictionary.PrintGroup(31057)] = 148;
            timerCache[GroupDictionary.PrintGroup(30424)] = 148;
            timerCache[GroupDictionary.PrintGroup(37037)] = 149;
            // Second write for argument 30815, which replaces code 77 with 149. Code 149 therefore
            // has two keys, 37037 and 30815.
            timerCache[GroupDictionary.PrintGroup(30815)] = 149;
            timerCache[GroupDictionary.PrintGroup(35844)] = 150;
            timerCache[GroupDictionary.PrintGroup(30206)] = 150;
            timerCache[GroupDictionary.PrintGroup(30225)] = 151;
            timerCache[GroupDictionary.PrintGroup(30177)] = 151;
            // Code 152 takes 30912 and 30536. Argument 30912 comes back later with 215, so if the
            // strings match, code 152 ends with only the 30536 key.
            timerCache[GroupDictionary.PrintGroup(30912)] = 152;
            timerCache[GroupDictionary.PrintGroup(30536)] = 152;
            timerCache[GroupDictionary.PrintGroup(35766)] = 153;
            timerCache[GroupDictionary.PrintGroup(30771)] = 153;
            timerCache[GroupDictionary.PrintGroup(37062)] = 154;
            timerCache[GroupDictionary.PrintGroup(30672)] = 154;
            timerCache[GroupDictionary.PrintGroup(35949)] = 155;
            timerCache[GroupDictionary.PrintGroup(30319)] = 155;
            timerCache[GroupDictionary.PrintGroup(30348)] = 156;
            timerCache[GroupDictionary.PrintGroup(30891)] = 156;
            timerCache[GroupDictionary.PrintGroup(37085)] = 157;
            timerCache[GroupDictionary.PrintGroup(30846)] = 157;
            timerCache[GroupDictionary.PrintGroup(37108)] = 158;
            timerCache[GroupDictionary.PrintGroup(30968)] = 158;
            timerCache[GroupDictionary.PrintGroup(37133)] = 159;
            timerCache[GroupDictionary.PrintGroup(30388)] = 159;
            // From code 160 on, the first argument keeps rising in the 37xxx range, while the
            // second jumps around in the 31xxx range. For example, 31175, 31120 and 31133 map to
            // 160, 161 and 162.
            timerCache[GroupDictionary.PrintGroup(37162)] = 160;
            timerCache[GroupDictionary.PrintGroup(31175)] = 160;
            timerCache[GroupDictionary.PrintGroup(37173)] = 161;
            timerCache[GroupDictionary.PrintGroup(31120)] = 161;
            timerCache[GroupDictionary.PrintGroup(37190)] = 162;
            timerCache[GroupDictionary.PrintGroup(31133)] = 162;
            timerCache[GroupDictionary.PrintGroup(37207)] = 163;
            timerCache[GroupDictionary.PrintGroup(31199)] = 163;
            timerCache[GroupDictionary.PrintGroup(37230)] = 164;
            timerCache[GroupDictionary.PrintGroup(31156)] = 164;
            timerCache[GroupDictionary.PrintGroup(37259)] = 165;
            timerCache[GroupDictionary.PrintGroup(31188)] = 165;
            timerCache[GroupDictionary.PrintGroup(37280)] = 166;
            timerCache[GroupDictionary.PrintGroup(30613)] = 166;
            timerCache[GroupDictionary.PrintGroup(37297)] = 167;
            timerCache[GroupDictionary.PrintGroup(31212)] = 167;
            timerCache[GroupDictionary.PrintGroup(37322)] = 168;
            timerCache[GroupDictionary.PrintGroup(31284)] = 168;
            timerCache[GroupDictionary.PrintGroup(37333)] = 169;
            timerCache[GroupDictionary.PrintGroup(31229)] = 169;
            timerCache[GroupDictionary.PrintGroup(37362)] = 170;
            timerCache[GroupDictionary.PrintGroup(31242)] = 170;
            timerCache[GroupDictionary.PrintGroup(37391)] = 171;
            timerCache[GroupDictionary.PrintGroup(31265)] = 171;
            timerCache[GroupDictionary.PrintGroup(37410)] = 172;
            timerCache[GroupDictionary.PrintGroup(31352)] = 172;
            timerCache[GroupDictionary.PrintGroup(37435)] = 173;
            timerCache[GroupDictionary.PrintGroup(31297)] = 173;
            timerCache[GroupDictionary.PrintGroup(37460)] = 174;
            timerCache[GroupDictionary.PrintGroup(31310)] = 174;
            timerCache[GroupDictionary.PrintGroup(37475)] = 175;
            timerCache[GroupDictionary.PrintGroup(31333)] = 175;
            timerCache[GroupDictionary.PrintGroup(37496)] = 176;
            timerCache[GroupDictionary.PrintGroup(30839)] = 176;
            timerCache[GroupDictionary.PrintGroup(37507)] = 177;
            timerCache[GroupDictionary.PrintGroup(31365)] = 177;
            timerCache[GroupDictionary.PrintGroup(37524)] = 178;
            timerCache[GroupDictionary.PrintGroup(31433)] = 178;
            timerCache[GroupDictionary.PrintGroup(37551)] = 179;
            timerCache[GroupDictionary.PrintGroup(31378)] = 179;
            timerCache[GroupDictionary.PrintGroup(37580)] = 180;
            timerCache[GroupDictionary.PrintGroup(31391)] = 180;
            timerCache[GroupDictionary.PrintGroup(35886)] = 181;
            timerCache[GroupDictionary.PrintGroup(31446)] = 181;
            timerCache[GroupDictionary.PrintGroup(35934)] = 182;
            timerCache[GroupDictionary.PrintGroup(31414)] = 182;
            timerCache[GroupDictionary.PrintGroup(37609)] = 183;
            // Second write for argument 31057: its earlier code 148 becomes 183. Code 183
            // therefore has keys from 37609 and 31057.
            timerCache[GroupDictionary.PrintGroup(31057)] = 183;
            // Second write for argument 30794: its earlier code 140 becomes 184. This line also
            // adds a second key to 184, from 30654.
            timerCache[GroupDictionary.PrintGroup(30794)] = 184;
            timerCache[GroupDictionary.PrintGroup(30654)] = 184;
            timerCache[GroupDictionary.PrintGroup(37624)] = 185;
            timerCache[GroupDictionary.PrintGroup(31527)] = 185;
            timerCache[GroupDictionary.PrintGroup(37645)] = 186;
            timerCache[GroupDictionary.PrintGroup(31472)] = 186;
            timerCache[GroupDictionary.PrintGroup(37664)] = 187;
            timerCache[GroupDictionary.PrintGroup(31485)] = 187;
            timerCache[GroupDictionary.PrintGroup(37689)] = 188;
            timerCache[GroupDictionary.PrintGroup(31508)] = 188;
            timerCache[GroupDictionary.PrintGroup(37714)] = 189;
            timerCache[GroupDictionary.PrintGroup(31540)] = 189;
            timerCache[GroupDictionary.PrintGroup(37735)] = 190;
            timerCache[GroupDictionary.PrintGroup(30880)] = 190;
            timerCache[GroupDictionary.PrintGroup(37762)] = 191;
            timerCache[GroupDictionary.PrintGroup(30750)] = 191;
            // Argument 36016 sits far below the 37xxx run around it; it pairs with 31640 for code
            // 192. Codes 197 and 210 below follow the same pattern, with 35867 and 35906.
            timerCache[GroupDictionary.PrintGroup(36016)] = 192;
            timerCache[GroupDictionary.PrintGroup(31640)] = 192;
            timerCache[GroupDictionary.PrintGroup(37787)] = 193;
            timerCache[GroupDictionary.PrintGroup(31585)] = 193;
            timerCache[GroupDictionary.PrintGroup(37806)] = 194;
            timerCache[GroupDictionary.PrintGroup(31598)] = 194;
            timerCache[GroupDictionary.PrintGroup(37831)] = 195;
            timerCache[GroupDictionary.PrintGroup(31664)] = 195;
            timerCache[GroupDictionary.PrintGroup(37858)] = 196;
            timerCache[GroupDictionary.PrintGroup(31621)] = 196;
            timerCache[GroupDictionary.PrintGroup(35867)] = 197;
            timerCache[GroupDictionary.PrintGroup(31653)] = 197;
            timerCache[GroupDictionary.PrintGroup(37885)] = 198;
            timerCache[GroupDictionary.PrintGroup(30697)] = 198;
            timerCache[GroupDictionary.PrintGroup(37908)] = 199;
            timerCache[GroupDictionary.PrintGroup(31677)] = 199;
            timerCache[GroupDictionary.PrintGroup(37931)] = 200;
            timerCache[GroupDictionary.PrintGroup(31749)] = 200;
            timerCache[GroupDictionary.PrintGroup(37954)] = 201;
            timerCache[GroupDictionary.PrintGroup(31694)] = 201;
            timerCache[GroupDictionary.PrintGroup(37981)] = 202;
            timerCache[GroupDictionary.PrintGroup(31707)] = 202;
            timerCache[GroupDictionary.PrintGroup(38008)] = 203;
            timerCache[GroupDictionary.PrintGroup(31730)] = 203;
            timerCache[GroupDictionary.PrintGroup(38035)] = 204;
            timerCache[GroupDictionary.PrintGroup(31817)] = 204;
            timerCache[GroupDictionary.PrintGroup(38058)] = 205;
            timerCache[GroupDictionary.PrintGroup(31762)] = 205;
            timerCache[GroupDictionary.PrintGroup(38083)] = 206;
            timerCache[GroupDictionary.PrintGroup(31775)] = 206;
            timerCache[GroupDictionary.PrintGroup(38106)] = 207;
            timerCache[GroupDictionary.PrintGroup(31798)] = 207;
            // Code 208 has a single key, from 31050; every other code from 200 to 222 takes two.
            timerCache[GroupDictionary.PrintGroup(31050)] = 208;
            timerCache[GroupDictionary.PrintGroup(38121)] = 209;
            timerCache[GroupDictionary.PrintGroup(31830)] = 209;
            timerCache[GroupDictionary.PrintGroup(35906)] = 210;
            timerCache[GroupDictionary.PrintGroup(31898)] = 210;
            timerCache[GroupDictionary.PrintGroup(38142)] = 211;
            timerCache[GroupDictionary.PrintGroup(31843)] = 211;
            timerCache[GroupDictionary.PrintGroup(38163)] = 212;
            timerCache[GroupDictionary.PrintGroup(31856)] = 212;
            timerCache[GroupDictionary.PrintGroup(38184)] = 213;
            timerCache[GroupDictionary.PrintGroup(31911)] = 213;
            timerCache[GroupDictionary.PrintGroup(38205)] = 214;
            timerCache[GroupDictionary.PrintGroup(31879)] = 214;
            timerCache[GroupDictionary.PrintGroup(38230)] = 215;
            // Second write for argument 30912: its earlier code 152 becomes 215. Code 215
            // therefore has keys from 38230 and 30912.
            timerCache[GroupDictionary.PrintGroup(30912)] = 215;
            timerCache[GroupDictionary.PrintGroup(38255)] = 216;
            timerCache[GroupDictionary.PrintGroup(30732)] = 216;
            timerCache[GroupDictionary.PrintGroup(38280)] = 217;
            timerCache[GroupDictionary.PrintGroup(31992)] = 217;
            timerCache[GroupDictionary.PrintGroup(38309)] = 218;
            timerCache[GroupDictionary.PrintGroup(31937)] = 218;
            timerCache[GroupDictionary.PrintGroup(38338)] = 219;
            timerCache[GroupDictionary.PrintGroup(31950)] = 219;
            timerCache[GroupDictionary.PrintGroup(38367)] = 220;
            timerCache[GroupDictionary.PrintGroup(31973)] = 220;
            timerCache[GroupDictionary.PrintGroup(38392)] = 221;
            timerCache[GroupDictionary.PrintGroup(32005)] = 221;
            timerCache[GroupDictionary.PrintGroup(38419)] = 222;
            // Last entry and highest code. The method ends without reading the table back, so the
            // field's entries stand exactly as these lines left them.
            timerCache[GroupDictionary.PrintGroup(30957)] = 222;
        }
    }
}
