/*
 * Fills the static categoryCount lookup that BitmapSet keeps, a Dictionary from strings to integer
 * codes. Every key comes from BitmapSerializer.ProcessBookmark called with an integer literal, so
 * the key text is produced at run time and does not appear here, while each value is a literal
 * code. RebuildActivity puts a new dictionary in the field first and then adds entries one
 * statement at a time, so code that looks up categoryCount should run only after this method has
 * returned. The codes span 0 through 94 and 129 through 222, and most codes from 32 upward are
 * reached by two different keys.
 */
namespace MivaFen.Render.Mono
{
    using System.Collections.Generic;

    internal partial class BitmapSet : Selection
    {
        /// <summary>
        /// Takes no input and returns nothing; its whole effect is the new value of the static
        /// categoryCount field, which every BitmapSet instance shares rather than holding its own
        /// copy. Each call repeats all 342 ProcessBookmark calls and allocates a fresh table, so
        /// calling it again yields the same content only if ProcessBookmark returns the same
        /// strings as it did before.
        /// </summary>
        private static void RebuildActivity()
        {
            // Assigning a new Dictionary instead of clearing the old one means any reference to
            // the previous table that other code kept still sees the old entries, while later
            // reads of the field see only what this call adds. The dictionary uses the default
            // string comparer, which is ordinal and case-sensitive, so a lookup finds an entry
            // only when its string matches the ProcessBookmark result character for character.
            categoryCount = new Dictionary<string, int>();

            // Every entry is written through the indexer rather than Add. A key that is already
            // present has its value replaced instead of raising an exception, and the final value
            // of any key is the one from the last statement that writes it. A null result from
            // ProcessBookmark makes the indexer throw ArgumentNullException, and the field then
            // already points at the partly filled table because the assignment to it comes first.
            categoryCount[BitmapSerializer.ProcessBookmark(29100)] = 0;
            categoryCount[BitmapSerializer.ProcessBookmark(29111)] = 1;
            // Codes 2, 4, 7, 10 and 13 in this opening run each get two keys, while every other
            // code from 0 through 31 gets one. For example, ProcessBookmark(36208) and
            // ProcessBookmark(29124) both map to 2. The table can therefore be read from key to
            // code, but code 2 cannot be turned back into a single key.
            categoryCount[BitmapSerializer.ProcessBookmark(36208)] = 2;
            categoryCount[BitmapSerializer.ProcessBookmark(29124)] = 2;
            categoryCount[BitmapSerializer.ProcessBookmark(29141)] = 3;
            categoryCount[BitmapSerializer.ProcessBookmark(36227)] = 4;
            categoryCount[BitmapSerializer.ProcessBookmark(29162)] = 4;
            categoryCount[BitmapSerializer.ProcessBookmark(29175)] = 5;
            categoryCount[BitmapSerializer.ProcessBookmark(29190)] = 6;
            categoryCount[BitmapSerializer.ProcessBookmark(36250)] = 7;
            categoryCount[BitmapSerializer.ProcessBookmark(29991)] = 7;
            categoryCount[BitmapSerializer.ProcessBookmark(29230)] = 8;
            categoryCount[BitmapSerializer.ProcessBookmark(29249)] = 9;
            categoryCount[BitmapSerializer.ProcessBookmark(36267)] = 10;
            categoryCount[BitmapSerializer.ProcessBookmark(29270)] = 10;
            categoryCount[BitmapSerializer.ProcessBookmark(29287)] = 11;
            categoryCount[BitmapSerializer.ProcessBookmark(29296)] = 12;
            categoryCount[BitmapSerializer.ProcessBookmark(31039)] = 13;
            // Argument 29307 is written again further down with code 141. When both calls return
            // the same string, the later write survives, so that key maps to 141 and code 13 stays
            // reachable only through the preceding key. Moving either statement changes which code
            // the key ends up with.
            categoryCount[BitmapSerializer.ProcessBookmark(29307)] = 13;
            categoryCount[BitmapSerializer.ProcessBookmark(29320)] = 14;
            categoryCount[BitmapSerializer.ProcessBookmark(29333)] = 15;
            categoryCount[BitmapSerializer.ProcessBookmark(29344)] = 16;
            categoryCount[BitmapSerializer.ProcessBookmark(29353)] = 17;
            categoryCount[BitmapSerializer.ProcessBookmark(29360)] = 18;
            categoryCount[BitmapSerializer.ProcessBookmark(29367)] = 19;
            categoryCount[BitmapSerializer.ProcessBookmark(29378)] = 20;
            categoryCount[BitmapSerializer.ProcessBookmark(29387)] = 21;
            categoryCount[BitmapSerializer.ProcessBookmark(29396)] = 22;
            categoryCount[BitmapSerializer.ProcessBookmark(29403)] = 23;
            categoryCount[BitmapSerializer.ProcessBookmark(29414)] = 24;
            categoryCount[BitmapSerializer.ProcessBookmark(29425)] = 25;
            categoryCount[BitmapSerializer.ProcessBookmark(29434)] = 26;
            categoryCount[BitmapSerializer.ProcessBookmark(29445)] = 27;
            categoryCount[BitmapSerializer.ProcessBookmark(29464)] = 28;
            categoryCount[BitmapSerializer.ProcessBookmark(29473)] = 29;
            categoryCount[BitmapSerializer.ProcessBookmark(29484)] = 30;
            categoryCount[BitmapSerializer.ProcessBookmark(29499)] = 31;
            // From code 32 through 58, each code gets exactly two keys. In each pair the first
            // argument is above 35000 and the second is below 30000, and the codes rise by one per
            // pair. So 32 comes from 36292 and 29516, 33 from 36311 and 29521, and so on.
            categoryCount[BitmapSerializer.ProcessBookmark(36292)] = 32;
            categoryCount[BitmapSerializer.ProcessBookmark(29516)] = 32;
            categoryCount[BitmapSerializer.ProcessBookmark(36311)] = 33;
            categoryCount[BitmapSerializer.ProcessBookmark(29521)] = 33;
            categoryCount[BitmapSerializer.ProcessBookmark(36322)] = 34;
            categoryCount[BitmapSerializer.ProcessBookmark(29524)] = 34;
            categoryCount[BitmapSerializer.ProcessBookmark(36331)] = 35;
            categoryCount[BitmapSerializer.ProcessBookmark(29527)] = 35;
            categoryCount[BitmapSerializer.ProcessBookmark(35972)] = 36;
            categoryCount[BitmapSerializer.ProcessBookmark(29530)] = 36;
            categoryCount[BitmapSerializer.ProcessBookmark(36338)] = 37;
            categoryCount[BitmapSerializer.ProcessBookmark(29533)] = 37;
            categoryCount[BitmapSerializer.ProcessBookmark(36353)] = 38;
            categoryCount[BitmapSerializer.ProcessBookmark(29536)] = 38;
            categoryCount[BitmapSerializer.ProcessBookmark(36360)] = 39;
            categoryCount[BitmapSerializer.ProcessBookmark(29539)] = 39;
            categoryCount[BitmapSerializer.ProcessBookmark(36371)] = 40;
            categoryCount[BitmapSerializer.ProcessBookmark(29542)] = 40;
            categoryCount[BitmapSerializer.ProcessBookmark(36378)] = 41;
            categoryCount[BitmapSerializer.ProcessBookmark(29545)] = 41;
            categoryCount[BitmapSerializer.ProcessBookmark(36387)] = 42;
            categoryCount[BitmapSerializer.ProcessBookmark(29548)] = 42;
            categoryCount[BitmapSerializer.ProcessBookmark(36400)] = 43;
            categoryCount[BitmapSerializer.ProcessBookmark(29551)] = 43;
            categoryCount[BitmapSerializer.ProcessBookmark(36411)] = 44;
            categoryCount[BitmapSerializer.ProcessBookmark(29554)] = 44;
            categoryCount[BitmapSerializer.ProcessBookmark(36424)] = 45;
            categoryCount[BitmapSerializer.ProcessBookmark(29557)] = 45;
            categoryCount[BitmapSerializer.ProcessBookmark(36429)] = 46;
            categoryCount[BitmapSerializer.ProcessBookmark(29560)] = 46;
            categoryCount[BitmapSerializer.ProcessBookmark(36434)] = 47;
            categoryCount[BitmapSerializer.ProcessBookmark(29563)] = 47;
            categoryCount[BitmapSerializer.ProcessBookmark(36449)] = 48;
            categoryCount[BitmapSerializer.ProcessBookmark(29566)] = 48;
            categoryCount[BitmapSerializer.ProcessBookmark(36454)] = 49;
            categoryCount[BitmapSerializer.ProcessBookmark(29569)] = 49;
            categoryCount[BitmapSerializer.ProcessBookmark(36465)] = 50;
            categoryCount[BitmapSerializer.ProcessBookmark(29572)] = 50;
            categoryCount[BitmapSerializer.ProcessBookmark(36472)] = 51;
            categoryCount[BitmapSerializer.ProcessBookmark(29575)] = 51;
            categoryCount[BitmapSerializer.ProcessBookmark(36483)] = 52;
            categoryCount[BitmapSerializer.ProcessBookmark(29578)] = 52;
            categoryCount[BitmapSerializer.ProcessBookmark(36490)] = 53;
            categoryCount[BitmapSerializer.ProcessBookmark(29581)] = 53;
            categoryCount[BitmapSerializer.ProcessBookmark(36505)] = 54;
            categoryCount[BitmapSerializer.ProcessBookmark(29584)] = 54;
            categoryCount[BitmapSerializer.ProcessBookmark(35923)] = 55;
            categoryCount[BitmapSerializer.ProcessBookmark(29587)] = 55;
            categoryCount[BitmapSerializer.ProcessBookmark(36518)] = 56;
            categoryCount[BitmapSerializer.ProcessBookmark(29590)] = 56;
            categoryCount[BitmapSerializer.ProcessBookmark(36523)] = 57;
            categoryCount[BitmapSerializer.ProcessBookmark(29593)] = 57;
            categoryCount[BitmapSerializer.ProcessBookmark(36530)] = 58;
            categoryCount[BitmapSerializer.ProcessBookmark(29596)] = 58;
            // Code 59 gets a single key, as do 61 and 63 just below, whereas 60, 62 and 64 each
            // get two. The step-by-one order of codes continues whatever the number of keys for a
            // code.
            categoryCount[BitmapSerializer.ProcessBookmark(29599)] = 59;
            categoryCount[BitmapSerializer.ProcessBookmark(36539)] = 60;
            categoryCount[BitmapSerializer.ProcessBookmark(29622)] = 60;
            categoryCount[BitmapSerializer.ProcessBookmark(29641)] = 61;
            categoryCount[BitmapSerializer.ProcessBookmark(36558)] = 62;
            categoryCount[BitmapSerializer.ProcessBookmark(29666)] = 62;
            categoryCount[BitmapSerializer.ProcessBookmark(29689)] = 63;
            // From code 64 through 90, each code again gets exactly two keys, one pair of
            // statements per code in rising order.
            categoryCount[BitmapSerializer.ProcessBookmark(36585)] = 64;
            categoryCount[BitmapSerializer.ProcessBookmark(30413)] = 64;
            categoryCount[BitmapSerializer.ProcessBookmark(36604)] = 65;
            categoryCount[BitmapSerializer.ProcessBookmark(29729)] = 65;
            categoryCount[BitmapSerializer.ProcessBookmark(36615)] = 66;
            categoryCount[BitmapSerializer.ProcessBookmark(29732)] = 66;
            categoryCount[BitmapSerializer.ProcessBookmark(36624)] = 67;
            categoryCount[BitmapSerializer.ProcessBookmark(29735)] = 67;
            categoryCount[BitmapSerializer.ProcessBookmark(36631)] = 68;
            categoryCount[BitmapSerializer.ProcessBookmark(29738)] = 68;
            categoryCount[BitmapSerializer.ProcessBookmark(36642)] = 69;
            categoryCount[BitmapSerializer.ProcessBookmark(29741)] = 69;
            categoryCount[BitmapSerializer.ProcessBookmark(36657)] = 70;
            categoryCount[BitmapSerializer.ProcessBookmark(29744)] = 70;
            categoryCount[BitmapSerializer.ProcessBookmark(36664)] = 71;
            categoryCount[BitmapSerializer.ProcessBookmark(29747)] = 71;
            categoryCount[BitmapSerializer.ProcessBookmark(36675)] = 72;
            categoryCount[BitmapSerializer.ProcessBookmark(29750)] = 72;
            categoryCount[BitmapSerializer.ProcessBookmark(36682)] = 73;
            categoryCount[BitmapSerializer.ProcessBookmark(29753)] = 73;
            categoryCount[BitmapSerializer.ProcessBookmark(36691)] = 74;
            categoryCount[BitmapSerializer.ProcessBookmark(29756)] = 74;
            categoryCount[BitmapSerializer.ProcessBookmark(36700)] = 75;
            categoryCount[BitmapSerializer.ProcessBookmark(29759)] = 75;
            categoryCount[BitmapSerializer.ProcessBookmark(36711)] = 76;
            categoryCount[BitmapSerializer.ProcessBookmark(29762)] = 76;
            // Argument 30815 appears once more later, paired with code 149. If both calls give the
            // same string, the later write wins and this key reads as 149, leaving 77 reachable
            // only through ProcessBookmark(29765).
            categoryCount[BitmapSerializer.ProcessBookmark(30815)] = 77;
            categoryCount[BitmapSerializer.ProcessBookmark(29765)] = 77;
            categoryCount[BitmapSerializer.ProcessBookmark(36724)] = 78;
            categoryCount[BitmapSerializer.ProcessBookmark(29768)] = 78;
            categoryCount[BitmapSerializer.ProcessBookmark(36729)] = 79;
            categoryCount[BitmapSerializer.ProcessBookmark(29771)] = 79;
            categoryCount[BitmapSerializer.ProcessBookmark(35901)] = 80;
            categoryCount[BitmapSerializer.ProcessBookmark(29774)] = 80;
            categoryCount[BitmapSerializer.ProcessBookmark(36744)] = 81;
            categoryCount[BitmapSerializer.ProcessBookmark(29777)] = 81;
            categoryCount[BitmapSerializer.ProcessBookmark(36755)] = 82;
            categoryCount[BitmapSerializer.ProcessBookmark(29780)] = 82;
            categoryCount[BitmapSerializer.ProcessBookmark(36762)] = 83;
            categoryCount[BitmapSerializer.ProcessBookmark(29783)] = 83;
            categoryCount[BitmapSerializer.ProcessBookmark(36773)] = 84;
            categoryCount[BitmapSerializer.ProcessBookmark(29786)] = 84;
            categoryCount[BitmapSerializer.ProcessBookmark(36780)] = 85;
            categoryCount[BitmapSerializer.ProcessBookmark(29789)] = 85;
            categoryCount[BitmapSerializer.ProcessBookmark(36795)] = 86;
            categoryCount[BitmapSerializer.ProcessBookmark(29792)] = 86;
            categoryCount[BitmapSerializer.ProcessBookmark(36808)] = 87;
            categoryCount[BitmapSerializer.ProcessBookmark(29795)] = 87;
            categoryCount[BitmapSerializer.ProcessBookmark(36819)] = 88;
            categoryCount[BitmapSerializer.ProcessBookmark(29798)] = 88;
            categoryCount[BitmapSerializer.ProcessBookmark(36824)] = 89;
            categoryCount[BitmapSerializer.ProcessBookmark(29801)] = 89;
            categoryCount[BitmapSerializer.ProcessBookmark(36831)] = 90;
            categoryCount[BitmapSerializer.ProcessBookmark(29804)] = 90;
            // Codes 91, 92 and 93 each get one key, and 94, the last code of the lower range, gets
            // two.
            categoryCount[BitmapSerializer.ProcessBookmark(29807)] = 91;
            categoryCount[BitmapSerializer.ProcessBookmark(29826)] = 92;
            categoryCount[BitmapSerializer.ProcessBookmark(29833)] = 93;
            categoryCount[BitmapSerializer.ProcessBookmark(36840)] = 94;
            categoryCount[BitmapSerializer.ProcessBookmark(29854)] = 94;
            // The codes jump from 94 straight to 129. No statement writes any value from 95
            // through 128, so a successful lookup in this table never yields one of those 34
            // codes, and code that tests the result against ranges has to allow for the gap.
            categoryCount[BitmapSerializer.ProcessBookmark(36855)] = 129;
            categoryCount[BitmapSerializer.ProcessBookmark(29875)] = 129;
            categoryCount[BitmapSerializer.ProcessBookmark(36872)] = 130;
            categoryCount[BitmapSerializer.ProcessBookmark(29896)] = 130;
            categoryCount[BitmapSerializer.ProcessBookmark(35800)] = 131;
            categoryCount[BitmapSerializer.ProcessBookmark(29905)] = 131;
            // Both arguments for code 132 are below 30000, so the above-35000 and below-30000
            // split seen in most pairs does not hold for every pair. Only the code value ties the
            // two statements together.
            categoryCount[BitmapSerializer.ProcessBookmark(29922)] = 132;
            categoryCount[BitmapSerializer.ProcessBookmark(29974)] = 132;
            categoryCount[BitmapSerializer.ProcessBookmark(35783)] = 133;
            categoryCount[BitmapSerializer.ProcessBookmark(29939)] = 133;
            categoryCount[BitmapSerializer.ProcessBookmark(29946)] = 134;
            categoryCount[BitmapSerializer.ProcessBookmark(30925)] = 134;
            categoryCount[BitmapSerializer.ProcessBookmark(36885)] = 135;
            categoryCount[BitmapSerializer.ProcessBookmark(29959)] = 135;
            categoryCount[BitmapSerializer.ProcessBookmark(36894)] = 136;
            categoryCount[BitmapSerializer.ProcessBookmark(30510)] = 136;
            categoryCount[BitmapSerializer.ProcessBookmark(36909)] = 137;
            categoryCount[BitmapSerializer.ProcessBookmark(31101)] = 137;
            categoryCount[BitmapSerializer.ProcessBookmark(36920)] = 138;
            categoryCount[BitmapSerializer.ProcessBookmark(30618)] = 138;
            categoryCount[BitmapSerializer.ProcessBookmark(36931)] = 139;
            categoryCount[BitmapSerializer.ProcessBookmark(30039)] = 139;
            categoryCount[BitmapSerializer.ProcessBookmark(36950)] = 140;
            // Argument 30794 is used again later with code 184. If it gives the same string both
            // times, the later write replaces this 140, and code 140 then depends only on
            // ProcessBookmark(36950).
            categoryCount[BitmapSerializer.ProcessBookmark(30794)] = 140;
            categoryCount[BitmapSerializer.ProcessBookmark(36969)] = 141;
            // Argument 29307 was already written above with code 13. This later statement
            // overwrites it when the two calls return the same string, so the key ends mapped to
            // 141, the same code as ProcessBookmark(36969).
            categoryCount[BitmapSerializer.ProcessBookmark(29307)] = 141;
            categoryCount[BitmapSerializer.ProcessBookmark(36984)] = 142;
            categoryCount[BitmapSerializer.ProcessBookmark(31018)] = 142;
            categoryCount[BitmapSerializer.ProcessBookmark(37005)] = 143;
            categoryCount[BitmapSerializer.ProcessBookmark(30467)] = 143;
            // Codes 144 and 145 have one key each, unlike the two keys per code found on either
            // side of them in the upper range.
            categoryCount[BitmapSerializer.ProcessBookmark(30944)] = 144;
            categoryCount[BitmapSerializer.ProcessBookmark(30861)] = 145;
            categoryCount[BitmapSerializer.ProcessBookmark(37024)] = 146;
            categoryCount[BitmapSerializer.ProcessBookmark(30995)] = 146;
            categoryCount[BitmapSerializer.ProcessBookmark(35819)] = 147;
            categoryCount[BitmapSerializer.ProcessBookmark(31074)] = 147;
            // Argument 31057 returns later with code 183. With equal strings that later write
            // wins, so the shared key ends at 183 and code 148 keeps only ProcessBookmark(30424)
            // as a key.
            categoryCount[BitmapSerializer.ProcessBookmark(31057)] = 148;
            categoryCount[BitmapSerializer.ProcessBookmark(30424)] = 148;
            categoryCount[BitmapSerializer.ProcessBookmark(37037)] = 149;
            // This is the second write for argument 30815, after the one with code 77 above.
            // Because it comes later, it decides the key's final code, 149, whenever both calls
            // return the same string.
            categoryCount[BitmapSerializer.ProcessBookmark(30815)] = 149;
            categoryCount[BitmapSerializer.ProcessBookmark(35844)] = 150;
            categoryCount[BitmapSerializer.ProcessBookmark(30206)] = 150;
            categoryCount[BitmapSerializer.ProcessBookmark(30225)] = 151;
            categoryCount[BitmapSerializer.ProcessBookmark(30177)] = 151;
            // Argument 30912 is written again further on with code 215. With identical results the
            // later write holds, leaving 152 reachable only through ProcessBookmark(30536).
            categoryCount[BitmapSerializer.ProcessBookmark(30912)] = 152;
            categoryCount[BitmapSerializer.ProcessBookmark(30536)] = 152;
            categoryCount[BitmapSerializer.ProcessBookmark(35766)] = 153;
            categoryCount[BitmapSerializer.ProcessBookmark(30771)] = 153;
            categoryCount[BitmapSerializer.ProcessBookmark(37062)] = 154;
            categoryCount[BitmapSerializer.ProcessBookmark(30672)] = 154;
            categoryCount[BitmapSerializer.ProcessBookmark(35949)] = 155;
            categoryCount[BitmapSerializer.ProcessBookmark(30319)] = 155;
            categoryCount[BitmapSerializer.ProcessBookmark(30348)] = 156;
            categoryCount[BitmapSerializer.ProcessBookmark(30891)] = 156;
            categoryCount[BitmapSerializer.ProcessBookmark(37085)] = 157;
            categoryCount[BitmapSerializer.ProcessBookmark(30846)] = 157;
            categoryCount[BitmapSerializer.ProcessBookmark(37108)] = 158;
            categoryCount[BitmapSerializer.ProcessBookmark(30968)] = 158;
            categoryCount[BitmapSerializer.ProcessBookmark(37133)] = 159;
            categoryCount[BitmapSerializer.ProcessBookmark(30388)] = 159;
            categoryCount[BitmapSerializer.ProcessBookmark(37162)] = 160;
            categoryCount[BitmapSerializer.ProcessBookmark(31175)] = 160;
            categoryCount[BitmapSerializer.ProcessBookmark(37173)] = 161;
            categoryCount[BitmapSerializer.ProcessBookmark(31120)] = 161;
            categoryCount[BitmapSerializer.ProcessBookmark(37190)] = 162;
            categoryCount[BitmapSerializer.ProcessBookmark(31133)] = 162;
            categoryCount[BitmapSerializer.ProcessBookmark(37207)] = 163;
            categoryCount[BitmapSerializer.ProcessBookmark(31199)] = 163;
            categoryCount[BitmapSerializer.ProcessBookmark(37230)] = 164;
            categoryCount[BitmapSerializer.ProcessBookmark(31156)] = 164;
            categoryCount[BitmapSerializer.ProcessBookmark(37259)] = 165;
            categoryCount[BitmapSerializer.ProcessBookmark(31188)] = 165;
            categoryCount[BitmapSerializer.ProcessBookmark(37280)] = 166;
            categoryCount[BitmapSerializer.ProcessBookmark(30613)] = 166;
            categoryCount[BitmapSerializer.ProcessBookmark(37297)] = 167;
            categoryCount[BitmapSerializer.ProcessBookmark(31212)] = 167;
            categoryCount[BitmapSerializer.ProcessBookmark(37322)] = 168;
            categoryCount[BitmapSerializer.ProcessBookmark(31284)] = 168;
            categoryCount[BitmapSerializer.ProcessBookmark(37333)] = 169;
            categoryCount[BitmapSerializer.ProcessBookmark(31229)] = 169;
            categoryCount[BitmapSerializer.ProcessBookmark(37362)] = 170;
            categoryCount[BitmapSerializer.ProcessBookmark(31242)] = 170;
            categoryCount[BitmapSerializer.ProcessBookmark(37391)] = 171;
            categoryCount[BitmapSerializer.ProcessBookmark(31265)] = 171;
            categoryCount[BitmapSerializer.ProcessBookmark(37410)] = 172;
            categoryCount[BitmapSerializer.ProcessBookmark(31352)] = 172;
            categoryCount[BitmapSerializer.ProcessBookmark(37435)] = 173;
            categoryCount[BitmapSerializer.ProcessBookmark(31297)] = 173;
            categoryCount[BitmapSerializer.ProcessBookmark(37460)] = 174;
            categoryCount[BitmapSerializer.ProcessBookmark(31310)] = 174;
            categoryCount[BitmapSerializer.ProcessBookmark(37475)] = 175;
            categoryCount[BitmapSerializer.ProcessBookmark(31333)] = 175;
            categoryCount[BitmapSerializer.ProcessBookmark(37496)] = 176;
            categoryCount[BitmapSerializer.ProcessBookmark(30839)] = 176;
            categoryCount[BitmapSerializer.ProcessBookmark(37507)] = 177;
            categoryCount[BitmapSerializer.ProcessBookmark(31365)] = 177;
            categoryCount[BitmapSerializer.ProcessBookmark(37524)] = 178;
            categoryCount[BitmapSerializer.ProcessBookmark(31433)] = 178;
            categoryCount[BitmapSerializer.ProcessBookmark(37551)] = 179;
            categoryCount[BitmapSerializer.ProcessBookmark(31378)] = 179;
            categoryCount[BitmapSerializer.ProcessBookmark(37580)] = 180;
            categoryCount[BitmapSerializer.ProcessBookmark(31391)] = 180;
            categoryCount[BitmapSerializer.ProcessBookmark(35886)] = 181;
            categoryCount[BitmapSerializer.ProcessBookmark(31446)] = 181;
            categoryCount[BitmapSerializer.ProcessBookmark(35934)] = 182;
            categoryCount[BitmapSerializer.ProcessBookmark(31414)] = 182;
            categoryCount[BitmapSerializer.ProcessBookmark(37609)] = 183;
            // Two adjacent statements here reuse arguments written earlier: 31057, earlier given
            // 148, now gets 183, and 30794, earlier given 140, now gets 184. Because these
            // statements run later, these are the codes those keys keep whenever the repeated
            // calls return equal strings.
            categoryCount[BitmapSerializer.ProcessBookmark(31057)] = 183;
            categoryCount[BitmapSerializer.ProcessBookmark(30794)] = 184;
            categoryCount[BitmapSerializer.ProcessBookmark(30654)] = 184;
            categoryCount[BitmapSerializer.ProcessBookmark(37624)] = 185;
            categoryCount[BitmapSerializer.ProcessBookmark(31527)] = 185;
            categoryCount[BitmapSerializer.ProcessBookmark(37645)] = 186;
            categoryCount[BitmapSerializer.ProcessBookmark(31472)] = 186;
            categoryCount[BitmapSerializer.ProcessBookmark(37664)] = 187;
            categoryCount[BitmapSerializer.ProcessBookmark(31485)] = 187;
            categoryCount[BitmapSerializer.ProcessBookmark(37689)] = 188;
            categoryCount[BitmapSerializer.ProcessBookmark(31508)] = 188;
            categoryCount[BitmapSerializer.ProcessBookmark(37714)] = 189;
            categoryCount[BitmapSerializer.ProcessBookmark(31540)] = 189;
            categoryCount[BitmapSerializer.ProcessBookmark(37735)] = 190;
            categoryCount[BitmapSerializer.ProcessBookmark(30880)] = 190;
            categoryCount[BitmapSerializer.ProcessBookmark(37762)] = 191;
            categoryCount[BitmapSerializer.ProcessBookmark(30750)] = 191;
            categoryCount[BitmapSerializer.ProcessBookmark(36016)] = 192;
            categoryCount[BitmapSerializer.ProcessBookmark(31640)] = 192;
            categoryCount[BitmapSerializer.ProcessBookmark(37787)] = 193;
            categoryCount[BitmapSerializer.ProcessBookmark(31585)] = 193;
            categoryCount[BitmapSerializer.ProcessBookmark(37806)] = 194;
            categoryCount[BitmapSerializer.ProcessBookmark(31598)] = 194;
            categoryCount[BitmapSerializer.ProcessBookmark(37831)] = 195;
            categoryCount[BitmapSerializer.ProcessBookmark(31664)] = 195;
            categoryCount[BitmapSerializer.ProcessBookmark(37858)] = 196;
            categoryCount[BitmapSerializer.ProcessBookmark(31621)] = 196;
            categoryCount[BitmapSerializer.ProcessBookmark(35867)] = 197;
            categoryCount[BitmapSerializer.ProcessBookmark(31653)] = 197;
            categoryCount[BitmapSerializer.ProcessBookmark(37885)] = 198;
            categoryCount[BitmapSerializer.ProcessBookmark(30697)] = 198;
            categoryCount[BitmapSerializer.ProcessBookmark(37908)] = 199;
            categoryCount[BitmapSerializer.ProcessBookmark(31677)] = 199;
            categoryCount[BitmapSerializer.ProcessBookmark(37931)] = 200;
            categoryCount[BitmapSerializer.ProcessBookmark(31749)] = 200;
            categoryCount[BitmapSerializer.ProcessBookmark(37954)] = 201;
            categoryCount[BitmapSerializer.ProcessBookmark(31694)] = 201;
            categoryCount[BitmapSerializer.ProcessBookmark(37981)] = 202;
            categoryCount[BitmapSerializer.ProcessBookmark(31707)] = 202;
            categoryCount[BitmapSerializer.ProcessBookmark(38008)] = 203;
            categoryCount[BitmapSerializer.ProcessBookmark(31730)] = 203;
            categoryCount[BitmapSerializer.ProcessBookmark(38035)] = 204;
            categoryCount[BitmapSerializer.ProcessBookmark(31817)] = 204;
            categoryCount[BitmapSerializer.ProcessBookmark(38058)] = 205;
            categoryCount[BitmapSerializer.ProcessBookmark(31762)] = 205;
            categoryCount[BitmapSerializer.ProcessBookmark(38083)] = 206;
            categoryCount[BitmapSerializer.ProcessBookmark(31775)] = 206;
            categoryCount[BitmapSerializer.ProcessBookmark(38106)] = 207;
            categoryCount[BitmapSerializer.ProcessBookmark(31798)] = 207;
            // Code 208 gets a single key, while its neighbours 207 and 209 each get two.
            categoryCount[BitmapSerializer.ProcessBookmark(31050)] = 208;
            categoryCount[BitmapSerializer.ProcessBookmark(38121)] = 209;
            categoryCount[BitmapSerializer.ProcessBookmark(31830)] = 209;
            categoryCount[BitmapSerializer.ProcessBookmark(35906)] = 210;
            categoryCount[BitmapSerializer.ProcessBookmark(31898)] = 210;
            categoryCount[BitmapSerializer.ProcessBookmark(38142)] = 211;
            categoryCount[BitmapSerializer.ProcessBookmark(31843)] = 211;
            categoryCount[BitmapSerializer.ProcessBookmark(38163)] = 212;
            categoryCount[BitmapSerializer.ProcessBookmark(31856)] = 212;
            categoryCount[BitmapSerializer.ProcessBookmark(38184)] = 213;
            categoryCount[BitmapSerializer.ProcessBookmark(31911)] = 213;
            categoryCount[BitmapSerializer.ProcessBookmark(38205)] = 214;
            categoryCount[BitmapSerializer.ProcessBookmark(31879)] = 214;
            categoryCount[BitmapSerializer.ProcessBookmark(38230)] = 215;
            // Argument 30912 was written above with code 152 and is written here with 215. This
            // later statement therefore settles the key's final code whenever both calls return
            // the same string.
            categoryCount[BitmapSerializer.ProcessBookmark(30912)] = 215;
            categoryCount[BitmapSerializer.ProcessBookmark(38255)] = 216;
            categoryCount[BitmapSerializer.ProcessBookmark(30732)] = 216;
            categoryCount[BitmapSerializer.ProcessBookmark(38280)] = 217;
            categoryCount[BitmapSerializer.ProcessBookmark(31992)] = 217;
            categoryCount[BitmapSerializer.ProcessBookmark(38309)] = 218;
            categoryCount[BitmapSerializer.ProcessBookmark(31937)] = 218;
            categoryCount[BitmapSerializer.ProcessBookmark(38338)] = 219;
            categoryCount[BitmapSerializer.ProcessBookmark(31950)] = 219;
            categoryCount[BitmapSerializer.ProcessBookmark(38367)] = 220;
            categoryCount[BitmapSerializer.ProcessBookmark(31973)] = 220;
            categoryCount[BitmapSerializer.ProcessBookmark(38392)] = 221;
            categoryCount[BitmapSerializer.ProcessBookmark(32005)] = 221;
            // The final pair gives code 222, the highest in the table. Once this line runs, the
            // dictionary holds at most 342 entries, one per statement. It holds fewer whenever two
            // statements produce equal strings, because each such pair collapses into one entry
            // carrying the later code.
            categoryCount[BitmapSerializer.ProcessBookmark(38419)] = 222;
            categoryCount[BitmapSerializer.ProcessBookmark(30957)] = 222;
        }
    }
}
