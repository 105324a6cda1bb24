/*
 * Fills a shared lookup table that maps strings to small integer codes. BatchBuildMemory points
 * the static field parentGenerator at a new Dictionary<string,int> and then stores entries one by
 * one. Each key is a string returned at run time by TreeNodeList.DisposeToolbox for an integer
 * argument, so no key text appears in the source. Many codes get two keys and some get one, so
 * several strings can resolve to the same number. Code that reads parentGenerator relies on this
 * method having run first, and each run replaces the previous table with a new one.
 */
using System.Collections.Generic;
using System.Security.Cryptography;

namespace MivaFen.Render.Mono
{
    internal partial class FunctionOptions : FileSite
    {
        /// <summary>
        /// Builds the string-to-code table kept in the static field parentGenerator. It takes no
        /// arguments and keeps no local state. Its only inputs are the strings from
        /// TreeNodeList.DisposeToolbox, and its only output is that field. Calling it again swaps
        /// in a freshly built dictionary. Code that still holds a reference to the old dictionary
        /// keeps seeing the old one.
        /// </summary>
        private static void BatchBuildMemory()
        {
            // The field points at the new, empty dictionary before any entry is added. While the
            // lines below run, or after one of them throws, parentGenerator therefore holds a
            // partly filled table rather than the previous one. No comparer is passed, so keys use
            // default string equality, which is ordinal and case-sensitive. A lookup string must
            // match a key character for character.
            parentGenerator = new Dictionary<string, int>();
            // Each line stores one pair through the indexer. Unlike Add, the indexer overwrites an
            // existing key instead of throwing. If two calls below return equal strings, the value
            // from the later line is the one kept, so the order of these lines matters. A null key
            // makes the indexer throw ArgumentNullException. Here the string from
            // DisposeToolbox(29100) maps to 0, the lowest code stored.
            parentGenerator[TreeNodeList.DisposeToolbox(29100)] = 0;
            parentGenerator[TreeNodeList.DisposeToolbox(29111)] = 1;
            // Here the first two-key code appears: the strings from DisposeToolbox(36208) and
            // DisposeToolbox(29124) both map to 2, so looking up either one returns 2. Going back
            // from such a code to a single string is therefore ambiguous.
            parentGenerator[TreeNodeList.DisposeToolbox(36208)] = 2;
            parentGenerator[TreeNodeList.DisposeToolbox(29124)] = 2;
            // Code 3 has a single key, as do 5, 6, 8, 9, 11 and 12 nearby. Single and paired codes
            // follow no fixed pattern, so giving a code another key means adding a separate line
            // with the same value.
            parentGenerator[TreeNodeList.DisposeToolbox(29141)] = 3;
            parentGenerator[TreeNodeList.DisposeToolbox(36227)] = 4;
            parentGenerator[TreeNodeList.DisposeToolbox(29162)] = 4;
            parentGenerator[TreeNodeList.DisposeToolbox(29175)] = 5;
            parentGenerator[TreeNodeList.DisposeToolbox(29190)] = 6;
            // For code 7 the second argument is 29991, well above its 291xx–292xx neighbours.
            // Argument order does not follow code order, so an argument alone says nothing about
            // which code it maps to.
            parentGenerator[TreeNodeList.DisposeToolbox(36250)] = 7;
            parentGenerator[TreeNodeList.DisposeToolbox(29991)] = 7;
            parentGenerator[TreeNodeList.DisposeToolbox(29230)] = 8;
            parentGenerator[TreeNodeList.DisposeToolbox(29249)] = 9;
            parentGenerator[TreeNodeList.DisposeToolbox(36267)] = 10;
            parentGenerator[TreeNodeList.DisposeToolbox(29270)] = 10;
            parentGenerator[TreeNodeList.DisposeToolbox(29287)] = 11;
            parentGenerator[TreeNodeList.DisposeToolbox(29296)] = 12;
            parentGenerator[TreeNodeList.DisposeToolbox(31039)] = 13;
            parentGenerator[TreeNodeList.DisposeToolbox(29307)] = 13;
            // Codes 14 through 31 each have exactly one key, one line per code, in rising order.
            parentGenerator[TreeNodeList.DisposeToolbox(29320)] = 14;
            parentGenerator[TreeNodeList.DisposeToolbox(29333)] = 15;
            parentGenerator[TreeNodeList.DisposeToolbox(29344)] = 16;
            parentGenerator[TreeNodeList.DisposeToolbox(29353)] = 17;
            parentGenerator[TreeNodeList.DisposeToolbox(29360)] = 18;
            parentGenerator[TreeNodeList.DisposeToolbox(29367)] = 19;
            parentGenerator[TreeNodeList.DisposeToolbox(29378)] = 20;
            parentGenerator[TreeNodeList.DisposeToolbox(29387)] = 21;
            parentGenerator[TreeNodeList.DisposeToolbox(29396)] = 22;
            parentGenerator[TreeNodeList.DisposeToolbox(29403)] = 23;
            parentGenerator[TreeNodeList.DisposeToolbox(29414)] = 24;
            parentGenerator[TreeNodeList.DisposeToolbox(29425)] = 25;
            parentGenerator[TreeNodeList.DisposeToolbox(29434)] = 26;
            parentGenerator[TreeNodeList.DisposeToolbox(29445)] = 27;
            parentGenerator[TreeNodeList.DisposeToolbox(29464)] = 28;
            parentGenerator[TreeNodeList.DisposeToolbox(29473)] = 29;
            parentGenerator[TreeNodeList.DisposeToolbox(29484)] = 30;
            parentGenerator[TreeNodeList.DisposeToolbox(29499)] = 31;
            // From 32 through 58 every code has two keys. The first argument falls in the
            // 35xxx–36xxx range and the second in the 29xxx range, and both strings resolve to the
            // same code.
            parentGenerator[TreeNodeList.DisposeToolbox(36292)] = 32;
            parentGenerator[TreeNodeList.DisposeToolbox(29516)] = 32;
            parentGenerator[TreeNodeList.DisposeToolbox(36311)] = 33;
            parentGenerator[TreeNodeList.DisposeToolbox(29521)] = 33;
            parentGenerator[TreeNodeList.DisposeToolbox(36322)] = 34;
            parentGenerator[TreeNodeList.DisposeToolbox(29524)] = 34;
            parentGenerator[TreeNodeList.DisposeToolbox(36331)] = 35;
            parentGenerator[TreeNodeList.DisposeToolbox(29527)] = 35;
            parentGenerator[TreeNodeList.DisposeToolbox(35972)] = 36;
            parentGenerator[TreeNodeList.DisposeToolbox(29530)] = 36;
            parentGenerator[TreeNodeList.DisposeToolbox(36338)] = 37;
            parentGenerator[TreeNodeList.DisposeToolbox(29533)] = 37;
            parentGenerator[TreeNodeList.DisposeToolbox(36353)] = 38;
            parentGenerator[TreeNodeList.DisposeToolbox(29536)] = 38;
            parentGenerator[TreeNodeList.DisposeToolbox(36360)] = 39;
            parentGenerator[TreeNodeList.DisposeToolbox(29539)] = 39;
            parentGenerator[TreeNodeList.DisposeToolbox(36371)] = 40;
            parentGenerator[TreeNodeList.DisposeToolbox(29542)] = 40;
            parentGenerator[TreeNodeList.DisposeToolbox(36378)] = 41;
            parentGenerator[TreeNodeList.DisposeToolbox(29545)] = 41;
            parentGenerator[TreeNodeList.DisposeToolbox(36387)] = 42;
            parentGenerator[TreeNodeList.DisposeToolbox(29548)] = 42;
            parentGenerator[TreeNodeList.DisposeToolbox(36400)] = 43;
            parentGenerator[TreeNodeList.DisposeToolbox(29551)] = 43;
            parentGenerator[TreeNodeList.DisposeToolbox(36411)] = 44;
            parentGenerator[TreeNodeList.DisposeToolbox(29554)] = 44;
            parentGenerator[TreeNodeList.DisposeToolbox(36424)] = 45;
            parentGenerator[TreeNodeList.DisposeToolbox(29557)] = 45;
            parentGenerator[TreeNodeList.DisposeToolbox(36429)] = 46;
            parentGenerator[TreeNodeList.DisposeToolbox(29560)] = 46;
            parentGenerator[TreeNodeList.DisposeToolbox(36434)] = 47;
            parentGenerator[TreeNodeList.DisposeToolbox(29563)] = 47;
            parentGenerator[TreeNodeList.DisposeToolbox(36449)] = 48;
            parentGenerator[TreeNodeList.DisposeToolbox(29566)] = 48;
            parentGenerator[TreeNodeList.DisposeToolbox(36454)] = 49;
            parentGenerator[TreeNodeList.DisposeToolbox(29569)] = 49;
            parentGenerator[TreeNodeList.DisposeToolbox(36465)] = 50;
            parentGenerator[TreeNodeList.DisposeToolbox(29572)] = 50;
            parentGenerator[TreeNodeList.DisposeToolbox(36472)] = 51;
            parentGenerator[TreeNodeList.DisposeToolbox(29575)] = 51;
            parentGenerator[TreeNodeList.DisposeToolbox(36483)] = 52;
            parentGenerator[TreeNodeList.DisposeToolbox(29578)] = 52;
            parentGenerator[TreeNodeList.DisposeToolbox(36490)] = 53;
            parentGenerator[TreeNodeList.DisposeToolbox(29581)] = 53;
            parentGenerator[TreeNodeList.DisposeToolbox(36505)] = 54;
            parentGenerator[TreeNodeList.DisposeToolbox(29584)] = 54;
            parentGenerator[TreeNodeList.DisposeToolbox(35923)] = 55;
            parentGenerator[TreeNodeList.DisposeToolbox(29587)] = 55;
            parentGenerator[TreeNodeList.DisposeToolbox(36518)] = 56;
            parentGenerator[TreeNodeList.DisposeToolbox(29590)] = 56;
            parentGenerator[TreeNodeList.DisposeToolbox(36523)] = 57;
            parentGenerator[TreeNodeList.DisposeToolbox(29593)] = 57;
            parentGenerator[TreeNodeList.DisposeToolbox(36530)] = 58;
            parentGenerator[TreeNodeList.DisposeToolbox(29596)] = 58;
            // Code 59 has one key and breaks the run of pairs. Codes 61 and 63 below are also
            // single, while 60 and 62 have two keys each.
            parentGenerator[TreeNodeList.DisposeToolbox(29599)] = 59;
            parentGenerator[TreeNodeList.DisposeToolbox(36539)] = 60;
            parentGenerator[TreeNodeList.DisposeToolbox(29622)] = 60;
            parentGenerator[TreeNodeList.DisposeToolbox(29641)] = 61;
            parentGenerator[TreeNodeList.DisposeToolbox(36558)] = 62;
            parentGenerator[TreeNodeList.DisposeToolbox(29666)] = 62;
            parentGenerator[TreeNodeList.DisposeToolbox(29689)] = 63;
            // Codes 64 through 90 return to two keys each. The second argument for 64, 30413, lies
            // outside the neighbouring 297xx arguments.
            parentGenerator[TreeNodeList.DisposeToolbox(36585)] = 64;
            parentGenerator[TreeNodeList.DisposeToolbox(30413)] = 64;
            parentGenerator[TreeNodeList.DisposeToolbox(36604)] = 65;
            parentGenerator[TreeNodeList.DisposeToolbox(29729)] = 65;
            parentGenerator[TreeNodeList.DisposeToolbox(36615)] = 66;
            parentGenerator[TreeNodeList.DisposeToolbox(29732)] = 66;
            parentGenerator[TreeNodeList.DisposeToolbox(36624)] = 67;
            parentGenerator[TreeNodeList.DisposeToolbox(29735)] = 67;
            parentGenerator[TreeNodeList.DisposeToolbox(36631)] = 68;
            parentGenerator[TreeNodeList.DisposeToolbox(29738)] = 68;
            parentGenerator[TreeNodeList.DisposeToolbox(36642)] = 69;
            parentGenerator[TreeNodeList.DisposeToolbox(29741)] = 69;
            parentGenerator[TreeNodeList.DisposeToolbox(36657)] = 70;
            parentGenerator[TreeNodeList.DisposeToolbox(29744)] = 70;
            parentGenerator[TreeNodeList.DisposeToolbox(36664)] = 71;
            parentGenerator[TreeNodeList.DisposeToolbox(29747)] = 71;
            parentGenerator[TreeNodeList.DisposeToolbox(36675)] = 72;
            parentGenerator[TreeNodeList.DisposeToolbox(29750)] = 72;
            parentGenerator[TreeNodeList.DisposeToolbox(36682)] = 73;
            parentGenerator[TreeNodeList.DisposeToolbox(29753)] = 73;
            parentGenerator[TreeNodeList.DisposeToolbox(36691)] = 74;
            parentGenerator[TreeNodeList.DisposeToolbox(29756)] = 74;
            parentGenerator[TreeNodeList.DisposeToolbox(36700)] = 75;
            parentGenerator[TreeNodeList.DisposeToolbox(29759)] = 75;
            parentGenerator[TreeNodeList.DisposeToolbox(36711)] = 76;
            parentGenerator[TreeNodeList.DisposeToolbox(29762)] = 76;
            // DisposeToolbox(30815) is called again later for code 149. If both calls return the
            // same string, the later assignment overwrites this one and that key ends up mapped to
            // 149, not 77. The key on the next line still gives 77.
            parentGenerator[TreeNodeList.DisposeToolbox(30815)] = 77;
            parentGenerator[TreeNodeList.DisposeToolbox(29765)] = 77;
            parentGenerator[TreeNodeList.DisposeToolbox(36724)] = 78;
            parentGenerator[TreeNodeList.DisposeToolbox(29768)] = 78;
            parentGenerator[TreeNodeList.DisposeToolbox(36729)] = 79;
            parentGenerator[TreeNodeList.DisposeToolbox(29771)] = 79;
            parentGenerator[TreeNodeList.DisposeToolbox(35901)] = 80;
            parentGenerator[TreeNodeList.DisposeToolbox(29774)] = 80;
            parentGenerator[TreeNodeList.DisposeToolbox(36744)] = 81;
            parentGenerator[TreeNodeList.DisposeToolbox(29777)] = 81;
            parentGenerator[TreeNodeList.DisposeToolbox(36755)] = 82;
            parentGenerator[TreeNodeList.DisposeToolbox(29780)] = 82;
            parentGenerator[TreeNodeList.DisposeToolbox(36762)] = 83;
            parentGenerator[TreeNodeList.DisposeToolbox(29783)] = 83;
            parentGenerator[TreeNodeList.DisposeToolbox(36773)] = 84;
            parentGenerator[TreeNodeList.DisposeToolbox(29786)] = 84;
            parentGenerator[TreeNodeList.DisposeToolbox(36780)] = 85;
            parentGenerator[TreeNodeList.DisposeToolbox(29789)] = 85;
            parentGenerator[TreeNodeList.DisposeToolbox(36795)] = 86;
            parentGenerator[TreeNodeList.DisposeToolbox(29792)] = 86;
            parentGenerator[TreeNodeList.DisposeToolbox(36808)] = 87;
            parentGenerator[TreeNodeList.DisposeToolbox(29795)] = 87;
            parentGenerator[TreeNodeList.DisposeToolbox(36819)] = 88;
            parentGenerator[TreeNodeList.DisposeToolbox(29798)] = 88;
            parentGenerator[TreeNodeList.DisposeToolbox(36824)] = 89;
            parentGenerator[TreeNodeList.DisposeToolbox(29801)] = 89;
            parentGenerator[TreeNodeList.DisposeToolbox(36831)] = 90;
            parentGenerator[TreeNodeList.DisposeToolbox(29804)] = 90;
            // Codes 91, 92 and 93 have one key each, and 94, the last code of the low range, has
            // two.
            parentGenerator[TreeNodeList.DisposeToolbox(29807)] = 91;
            parentGenerator[TreeNodeList.DisposeToolbox(29826)] = 92;
            parentGenerator[TreeNodeList.DisposeToolbox(29833)] = 93;
            parentGenerator[TreeNodeList.DisposeToolbox(36840)] = 94;
            parentGenerator[TreeNodeList.DisposeToolbox(29854)] = 94;
            // Codes jump here from 94 to 129. No line in this method stores any value from 95 to
            // 128, so a code read from this table never falls in that span.
            parentGenerator[TreeNodeList.DisposeToolbox(36855)] = 129;
            parentGenerator[TreeNodeList.DisposeToolbox(29875)] = 129;
            parentGenerator[TreeNodeList.DisposeToolbox(36872)] = 130;
            parentGenerator[TreeNodeList.DisposeToolbox(29896)] = 130;
            parentGenerator[TreeNodeList.DisposeToolbox(35800)] = 131;
            parentGenerator[TreeNodeList.DisposeToolbox(29905)] = 131;
            // Both keys for code 132 come from 29xxx arguments, unlike most pairs from here on,
            // whose first argument lies in the 35xxx–37xxx range.
            parentGenerator[TreeNodeList.DisposeToolbox(29922)] = 132;
            parentGenerator[TreeNodeList.DisposeToolbox(29974)] = 132;
            parentGenerator[TreeNodeList.DisposeToolbox(35783)] = 133;
            parentGenerator[TreeNodeList.DisposeToolbox(29939)] = 133;
            parentGenerator[TreeNodeList.DisposeToolbox(29946)] = 134;
            parentGenerator[TreeNodeList.DisposeToolbox(30925)] = 134;
            parentGenerator[TreeNodeList.DisposeToolbox(36885)] = 135;
            parentGenerator[TreeNodeList.DisposeToolbox(29959)] = 135;
            parentGenerator[TreeNodeList.DisposeToolbox(36894)] = 136;
            parentGenerator[TreeNodeList.DisposeToolbox(30510)] = 136;
            parentGenerator[TreeNodeList.DisposeToolbox(36909)] = 137;
            parentGenerator[TreeNodeList.DisposeToolbox(31101)] = 137;
            parentGenerator[TreeNodeList.DisposeToolbox(36920)] = 138;
            parentGenerator[TreeNodeList.DisposeToolbox(30618)] = 138;
            parentGenerator[TreeNodeList.DisposeToolbox(36931)] = 139;
            parentGenerator[TreeNodeList.DisposeToolbox(30039)] = 139;
            parentGenerator[TreeNodeList.DisposeToolbox(36950)] = 140;
            // Argument 30794 is used again as the first key of code 184. If the strings are equal,
            // this key ends up mapped to 184, and code 140 stays reachable only through the key
            // from DisposeToolbox(36950).
            parentGenerator[TreeNodeList.DisposeToolbox(30794)] = 140;
            parentGenerator[TreeNodeList.DisposeToolbox(36969)] = 141;
            // Argument 29307 was already used for code 13. If DisposeToolbox returns the same
            // string both times, this line replaces 13 with 141 for that key. Code 13 then stays
            // reachable only through the key from DisposeToolbox(31039). Moving this line above
            // the earlier one would reverse which code that key keeps.
            parentGenerator[TreeNodeList.DisposeToolbox(29307)] = 141;
            parentGenerator[TreeNodeList.DisposeToolbox(36984)] = 142;
            parentGenerator[TreeNodeList.DisposeToolbox(31018)] = 142;
            parentGenerator[TreeNodeList.DisposeToolbox(37005)] = 143;
            parentGenerator[TreeNodeList.DisposeToolbox(30467)] = 143;
            // Codes 144 and 145 each have a single key.
            parentGenerator[TreeNodeList.DisposeToolbox(30944)] = 144;
            parentGenerator[TreeNodeList.DisposeToolbox(30861)] = 145;
            parentGenerator[TreeNodeList.DisposeToolbox(37024)] = 146;
            parentGenerator[TreeNodeList.DisposeToolbox(30995)] = 146;
            parentGenerator[TreeNodeList.DisposeToolbox(35819)] = 147;
            parentGenerator[TreeNodeList.DisposeToolbox(31074)] = 147;
            // DisposeToolbox(31057) is called again for code 183 further down. If it returns an
            // equal string there, this key ends up mapped to 183, and code 148 stays reachable
            // only through the key from DisposeToolbox(30424).
            parentGenerator[TreeNodeList.DisposeToolbox(31057)] = 148;
            parentGenerator[TreeNodeList.DisposeToolbox(30424)] = 148;
            parentGenerator[TreeNodeList.DisposeToolbox(37037)] = 149;
            // This repeats the argument used for code 77. When the two strings are equal,
            // whichever line runs last sets the value, and here that gives 149.
            parentGenerator[TreeNodeList.DisposeToolbox(30815)] = 149;
            parentGenerator[TreeNodeList.DisposeToolbox(35844)] = 150;
            parentGenerator[TreeNodeList.DisposeToolbox(30206)] = 150;
            parentGenerator[TreeNodeList.DisposeToolbox(30225)] = 151;
            parentGenerator[TreeNodeList.DisposeToolbox(30177)] = 151;
            // Argument 30912 comes back for code 215. If the strings match, 215 is what remains
            // for this key, and 152 keeps only the key from DisposeToolbox(30536).
            parentGenerator[TreeNodeList.DisposeToolbox(30912)] = 152;
            parentGenerator[TreeNodeList.DisposeToolbox(30536)] = 152;
            parentGenerator[TreeNodeList.DisposeToolbox(35766)] = 153;
            parentGenerator[TreeNodeList.DisposeToolbox(30771)] = 153;
            parentGenerator[TreeNodeList.DisposeToolbox(37062)] = 154;
            parentGenerator[TreeNodeList.DisposeToolbox(30672)] = 154;
            parentGenerator[TreeNodeList.DisposeToolbox(35949)] = 155;
            parentGenerator[TreeNodeList.DisposeToolbox(30319)] = 155;
            parentGenerator[TreeNodeList.DisposeToolbox(30348)] = 156;
            parentGenerator[TreeNodeList.DisposeToolbox(30891)] = 156;
            parentGenerator[TreeNodeList.DisposeToolbox(37085)] = 157;
            parentGenerator[TreeNodeList.DisposeToolbox(30846)] = 157;
            parentGenerator[TreeNodeList.DisposeToolbox(37108)] = 158;
            parentGenerator[TreeNodeList.DisposeToolbox(30968)] = 158;
            parentGenerator[TreeNodeList.DisposeToolbox(37133)] = 159;
            parentGenerator[TreeNodeList.DisposeToolbox(30388)] = 159;
            parentGenerator[TreeNodeList.DisposeToolbox(37162)] = 160;
            parentGenerator[TreeNodeList.DisposeToolbox(31175)] = 160;
            parentGenerator[TreeNodeList.DisposeToolbox(37173)] = 161;
            parentGenerator[TreeNodeList.DisposeToolbox(31120)] = 161;
            parentGenerator[TreeNodeList.DisposeToolbox(37190)] = 162;
            parentGenerator[TreeNodeList.DisposeToolbox(31133)] = 162;
            parentGenerator[TreeNodeList.DisposeToolbox(37207)] = 163;
            parentGenerator[TreeNodeList.DisposeToolbox(31199)] = 163;
            parentGenerator[TreeNodeList.DisposeToolbox(37230)] = 164;
            parentGenerator[TreeNodeList.DisposeToolbox(31156)] = 164;
            parentGenerator[TreeNodeList.DisposeToolbox(37259)] = 165;
            parentGenerator[TreeNodeList.DisposeToolbox(31188)] = 165;
            parentGenerator[TreeNodeList.DisposeToolbox(37280)] = 166;
            parentGenerator[TreeNodeList.DisposeToolbox(30613)] = 166;
            parentGenerator[TreeNodeList.DisposeToolbox(37297)] = 167;
            parentGenerator[TreeNodeList.DisposeToolbox(31212)] = 167;
            parentGenerator[TreeNodeList.DisposeToolbox(37322)] = 168;
            parentGenerator[TreeNodeList.DisposeToolbox(31284)] = 168;
            parentGenerator[TreeNodeList.DisposeToolbox(37333)] = 169;
            parentGenerator[TreeNodeList.DisposeToolbox(31229)] = 169;
            parentGenerator[TreeNodeList.DisposeToolbox(37362)] = 170;
            parentGenerator[TreeNodeList.DisposeToolbox(31242)] = 170;
            parentGenerator[TreeNodeList.DisposeToolbox(37391)] = 171;
            parentGenerator[TreeNodeList.DisposeToolbox(31265)] = 171;
            parentGenerator[TreeNodeList.DisposeToolbox(37410)] = 172;
            parentGenerator[TreeNodeList.DisposeToolbox(31352)] = 172;
            parentGenerator[TreeNodeList.DisposeToolbox(37435)] = 173;
            parentGenerator[TreeNodeList.DisposeToolbox(31297)] = 173;
            parentGenerator[TreeNodeList.DisposeToolbox(37460)] = 174;
            parentGenerator[TreeNodeList.DisposeToolbox(31310)] = 174;
            parentGenerator[TreeNodeList.DisposeToolbox(37475)] = 175;
            parentGenerator[TreeNodeList.DisposeToolbox(31333)] = 175;
            parentGenerator[TreeNodeList.DisposeToolbox(37496)] = 176;
            parentGenerator[TreeNodeList.DisposeToolbox(30839)] = 176;
            parentGenerator[TreeNodeList.DisposeToolbox(37507)] = 177;
            parentGenerator[TreeNodeList.DisposeToolbox(31365)] = 177;
            parentGenerator[TreeNodeList.DisposeToolbox(37524)] = 178;
            parentGenerator[TreeNodeList.DisposeToolbox(31433)] = 178;
            parentGenerator[TreeNodeList.DisposeToolbox(37551)] = 179;
            parentGenerator[TreeNodeList.DisposeToolbox(31378)] = 179;
            parentGenerator[TreeNodeList.DisposeToolbox(37580)] = 180;
            parentGenerator[TreeNodeList.DisposeToolbox(31391)] = 180;
            parentGenerator[TreeNodeList.DisposeToolbox(35886)] = 181;
            parentGenerator[TreeNodeList.DisposeToolbox(31446)] = 181;
            parentGenerator[TreeNodeList.DisposeToolbox(35934)] = 182;
            parentGenerator[TreeNodeList.DisposeToolbox(31414)] = 182;
            parentGenerator[TreeNodeList.DisposeToolbox(37609)] = 183;
            // This is the second call with 31057, first seen for code 148. If the string is equal,
            // this line sets that key's final value to 183.
            parentGenerator[TreeNodeList.DisposeToolbox(31057)] = 183;
            parentGenerator[TreeNodeList.DisposeToolbox(30794)] = 184;
            parentGenerator[TreeNodeList.DisposeToolbox(30654)] = 184;
            parentGenerator[TreeNodeList.DisposeToolbox(37624)] = 185;
            parentGenerator[TreeNodeList.DisposeToolbox(31527)] = 185;
            parentGenerator[TreeNodeList.DisposeToolbox(37645)] = 186;
            parentGenerator[TreeNodeList.DisposeToolbox(31472)] = 186;
            parentGenerator[TreeNodeList.DisposeToolbox(37664)] = 187;
            parentGenerator[TreeNodeList.DisposeToolbox(31485)] = 187;
            parentGenerator[TreeNodeList.DisposeToolbox(37689)] = 188;
            parentGenerator[TreeNodeList.DisposeToolbox(31508)] = 188;
            parentGenerator[TreeNodeList.DisposeToolbox(37714)] = 189;
            parentGenerator[TreeNodeList.DisposeToolbox(31540)] = 189;
            parentGenerator[TreeNodeList.DisposeToolbox(37735)] = 190;
            parentGenerator[TreeNodeList.DisposeToolbox(30880)] = 190;
            parentGenerator[TreeNodeList.DisposeToolbox(37762)] = 191;
            parentGenerator[TreeNodeList.DisposeToolbox(30750)] = 191;
            parentGenerator[TreeNodeList.DisposeToolbox(36016)] = 192;
            parentGenerator[TreeNodeList.DisposeToolbox(31640)] = 192;
            parentGenerator[TreeNodeList.DisposeToolbox(37787)] = 193;
            parentGenerator[TreeNodeList.DisposeToolbox(31585)] = 193;
            parentGenerator[TreeNodeList.DisposeToolbox(37806)] = 194;
            parentGenerator[TreeNodeList.DisposeToolbox(31598)] = 194;
            parentGenerator[TreeNodeList.DisposeToolbox(37831)] = 195;
            parentGenerator[TreeNodeList.DisposeToolbox(31664)] = 195;
            parentGenerator[TreeNodeList.DisposeToolbox(37858)] = 196;
            parentGenerator[TreeNodeList.DisposeToolbox(31621)] = 196;
            parentGenerator[TreeNodeList.DisposeToolbox(35867)] = 197;
            parentGenerator[TreeNodeList.DisposeToolbox(31653)] = 197;
            parentGenerator[TreeNodeList.DisposeToolbox(37885)] = 198;
            parentGenerator[TreeNodeList.DisposeToolbox(30697)] = 198;
            parentGenerator[TreeNodeList.DisposeToolbox(37908)] = 199;
            parentGenerator[TreeNodeList.DisposeToolbox(31677)] = 199;
            parentGenerator[TreeNodeList.DisposeToolbox(37931)] = 200;
            parentGenerator[TreeNodeList.DisposeToolbox(31749)] = 200;
            parentGenerator[TreeNodeList.DisposeToolbox(37954)] = 201;
            parentGenerator[TreeNodeList.DisposeToolbox(31694)] = 201;
            parentGenerator[TreeNodeList.DisposeToolbox(37981)] = 202;
            parentGenerator[TreeNodeList.DisposeToolbox(31707)] = 202;
            parentGenerator[TreeNodeList.DisposeToolbox(38008)] = 203;
            parentGenerator[TreeNodeList.DisposeToolbox(31730)] = 203;
            parentGenerator[TreeNodeList.DisposeToolbox(38035)] = 204;
            parentGenerator[TreeNodeList.DisposeToolbox(31817)] = 204;
            parentGenerator[TreeNodeList.DisposeToolbox(38058)] = 205;
            parentGenerator[TreeNodeList.DisposeToolbox(31762)] = 205;
            parentGenerator[TreeNodeList.DisposeToolbox(38083)] = 206;
            parentGenerator[TreeNodeList.DisposeToolbox(31775)] = 206;
            parentGenerator[TreeNodeList.DisposeToolbox(38106)] = 207;
            parentGenerator[TreeNodeList.DisposeToolbox(31798)] = 207;
            // Code 208 has a single key and is the last single-key code. Every code after it, from
            // 209 to 222, has two keys.
            parentGenerator[TreeNodeList.DisposeToolbox(31050)] = 208;
            parentGenerator[TreeNodeList.DisposeToolbox(38121)] = 209;
            parentGenerator[TreeNodeList.DisposeToolbox(31830)] = 209;
            parentGenerator[TreeNodeList.DisposeToolbox(35906)] = 210;
            parentGenerator[TreeNodeList.DisposeToolbox(31898)] = 210;
            parentGenerator[TreeNodeList.DisposeToolbox(38142)] = 211;
            parentGenerator[TreeNodeList.DisposeToolbox(31843)] = 211;
            parentGenerator[TreeNodeList.DisposeToolbox(38163)] = 212;
            parentGenerator[TreeNodeList.DisposeToolbox(31856)] = 212;
            parentGenerator[TreeNodeList.DisposeToolbox(38184)] = 213;
            parentGenerator[TreeNodeList.DisposeToolbox(31911)] = 213;
            parentGenerator[TreeNodeList.DisposeToolbox(38205)] = 214;
            parentGenerator[TreeNodeList.DisposeToolbox(31879)] = 214;
            parentGenerator[TreeNodeList.DisposeToolbox(38230)] = 215;
            // This is the second call with 30912, first seen for code 152. An equal string here
            // leaves that key mapped to 215.
            parentGenerator[TreeNodeList.DisposeToolbox(30912)] = 215;
            parentGenerator[TreeNodeList.DisposeToolbox(38255)] = 216;
            parentGenerator[TreeNodeList.DisposeToolbox(30732)] = 216;
            parentGenerator[TreeNodeList.DisposeToolbox(38280)] = 217;
            parentGenerator[TreeNodeList.DisposeToolbox(31992)] = 217;
            parentGenerator[TreeNodeList.DisposeToolbox(38309)] = 218;
            parentGenerator[TreeNodeList.DisposeToolbox(31937)] = 218;
            parentGenerator[TreeNodeList.DisposeToolbox(38338)] = 219;
            parentGenerator[TreeNodeList.DisposeToolbox(31950)] = 219;
            parentGenerator[TreeNodeList.DisposeToolbox(38367)] = 220;
            parentGenerator[TreeNodeList.DisposeToolbox(31973)] = 220;
            parentGenerator[TreeNodeList.DisposeToolbox(38392)] = 221;
            parentGenerator[TreeNodeList.DisposeToolbox(32005)] = 221;
            // Code 222 is the highest value stored. With 0 as the lowest and no values from 95 to
            // 128, every code lies in 0–94 or 129–222. Nothing follows this assignment and nothing
            // marks the table as finished, so readers can only rely on it once the method has
            // returned.
            parentGenerator[TreeNodeList.DisposeToolbox(38419)] = 222;
            parentGenerator[TreeNodeList.DisposeToolbox(30957)] = 222;
        }

    }

}
