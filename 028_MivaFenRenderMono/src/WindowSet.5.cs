/*
 * Builds a static lookup table that maps strings to small integer codes, rebuilding the shared
 * currentFilter field from scratch on each call. Every key is the string returned by
 * AssistantSet.EditComponent for an integer argument, and each value is a literal code. Most codes
 * get two keys, so two different strings resolve to the same number. The codes fall into two runs,
 * 0 through 94 and 129 through 222, with nothing between them. A few arguments are written twice
 * with different codes, and because the indexer overwrites, the later line decides the value that
 * remains.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    partial class WindowSet : MethodLoader
    {
        /// <summary>
        /// Fills currentFilter in one straight pass with no branching, loops or reads of other
        /// state. Each line first calls EditComponent to get a key string, then stores the literal
        /// code under it with the indexer. The indexer replaces an existing entry instead of
        /// throwing, which Add would do, so repeated keys are legal here and line order matters.
        /// With the default comparer for string, keys match by exact, case-sensitive ordinal
        /// comparison. Nothing is returned; callers see the result only through the static field.
        /// </summary>
        private static void TestPane()
        {
            // A fresh dictionary replaces whatever table the field held before, so a second call
            // drops any entries added elsewhere since the last build. The field is set before any
            // entry is written, so code that reads currentFilter while this method is still
            // running sees a partly filled table.
            currentFilter = new Dictionary<string, int>();
            // Codes 0 and 1 each get a single key. A string that is never inserted here has no
            // entry at all, so a caller looking it up gets no code.
            currentFilter[AssistantSet.EditComponent(29100)] = 0;
            currentFilter[AssistantSet.EditComponent(29111)] = 1;
            // Code 2 is the first code with two keys, from arguments 36208 and 29124. Looking up
            // either returned string yields 2. From here on, a pair of lines with the same literal
            // means two spellings of one code.
            currentFilter[AssistantSet.EditComponent(36208)] = 2;
            currentFilter[AssistantSet.EditComponent(29124)] = 2;
            // Code 3 has only the single key from 29141. Codes 5, 6, 8, 9, 11 and 12 likewise get
            // one key each in the lines below.
            currentFilter[AssistantSet.EditComponent(29141)] = 3;
            currentFilter[AssistantSet.EditComponent(36227)] = 4;
            currentFilter[AssistantSet.EditComponent(29162)] = 4;
            currentFilter[AssistantSet.EditComponent(29175)] = 5;
            currentFilter[AssistantSet.EditComponent(29190)] = 6;
            // The pair for code 7 mixes arguments 36250 and 29991. That second argument is far
            // from its neighbours, so the arguments do not follow the order of the codes. Nothing
            // in the method relates an argument to its code except the line it sits on.
            currentFilter[AssistantSet.EditComponent(36250)] = 7;
            currentFilter[AssistantSet.EditComponent(29991)] = 7;
            currentFilter[AssistantSet.EditComponent(29230)] = 8;
            currentFilter[AssistantSet.EditComponent(29249)] = 9;
            currentFilter[AssistantSet.EditComponent(36267)] = 10;
            currentFilter[AssistantSet.EditComponent(29270)] = 10;
            currentFilter[AssistantSet.EditComponent(29287)] = 11;
            currentFilter[AssistantSet.EditComponent(29296)] = 12;
            // Code 13 is paired from 31039 and 29307. Argument 29307 is written again further down
            // with code 141. If EditComponent returns the same string for the same argument, that
            // later line overwrites this entry, and code 13 is left reachable only through the
            // 31039 string.
            currentFilter[AssistantSet.EditComponent(31039)] = 13;
            currentFilter[AssistantSet.EditComponent(29307)] = 13;
            // Codes 14 through 31 form an unbroken run with exactly one key each. Each line adds
            // one entry, unless EditComponent returns a string that is already present.
            currentFilter[AssistantSet.EditComponent(29320)] = 14;
            currentFilter[AssistantSet.EditComponent(29333)] = 15;
            currentFilter[AssistantSet.EditComponent(29344)] = 16;
            currentFilter[AssistantSet.EditComponent(29353)] = 17;
            currentFilter[AssistantSet.EditComponent(29360)] = 18;
            currentFilter[AssistantSet.EditComponent(29367)] = 19;
            currentFilter[AssistantSet.EditComponent(29378)] = 20;
            currentFilter[AssistantSet.EditComponent(29387)] = 21;
            currentFilter[AssistantSet.EditComponent(29396)] = 22;
            currentFilter[AssistantSet.EditComponent(29403)] = 23;
            currentFilter[AssistantSet.EditComponent(29414)] = 24;
            currentFilter[AssistantSet.EditComponent(29425)] = 25;
            currentFilter[AssistantSet.EditComponent(29434)] = 26;
            currentFilter[AssistantSet.EditComponent(29445)] = 27;
            currentFilter[AssistantSet.EditComponent(29464)] = 28;
            currentFilter[AssistantSet.EditComponent(29473)] = 29;
            currentFilter[AssistantSet.EditComponent(29484)] = 30;
            currentFilter[AssistantSet.EditComponent(29499)] = 31;
            // From code 32 through code 58, every code is written as a pair. The first argument of
            // each pair lies in the higher 35000 to 36000 range, and the second in the 29000
            // range, which rises by 3 per code, for example 29521, 29524, 29527 for codes 33, 34,
            // 35.
            currentFilter[AssistantSet.EditComponent(36292)] = 32;
            currentFilter[AssistantSet.EditComponent(29516)] = 32;
            currentFilter[AssistantSet.EditComponent(36311)] = 33;
            currentFilter[AssistantSet.EditComponent(29521)] = 33;
            currentFilter[AssistantSet.EditComponent(36322)] = 34;
            currentFilter[AssistantSet.EditComponent(29524)] = 34;
            currentFilter[AssistantSet.EditComponent(36331)] = 35;
            currentFilter[AssistantSet.EditComponent(29527)] = 35;
            // Code 36 breaks the rising order of the first arguments: it uses 35972 where the
            // neighbouring pairs use 363xx values. The same happens for code 55 with 35923. Only
            // the literal on each line ties a key to a code, so nothing depends on that ordering.
            currentFilter[AssistantSet.EditComponent(35972)] = 36;
            currentFilter[AssistantSet.EditComponent(29530)] = 36;
            currentFilter[AssistantSet.EditComponent(36338)] = 37;
            currentFilter[AssistantSet.EditComponent(29533)] = 37;
            currentFilter[AssistantSet.EditComponent(36353)] = 38;
            currentFilter[AssistantSet.EditComponent(29536)] = 38;
            currentFilter[AssistantSet.EditComponent(36360)] = 39;
            currentFilter[AssistantSet.EditComponent(29539)] = 39;
            currentFilter[AssistantSet.EditComponent(36371)] = 40;
            currentFilter[AssistantSet.EditComponent(29542)] = 40;
            currentFilter[AssistantSet.EditComponent(36378)] = 41;
            currentFilter[AssistantSet.EditComponent(29545)] = 41;
            currentFilter[AssistantSet.EditComponent(36387)] = 42;
            currentFilter[AssistantSet.EditComponent(29548)] = 42;
            currentFilter[AssistantSet.EditComponent(36400)] = 43;
            currentFilter[AssistantSet.EditComponent(29551)] = 43;
            currentFilter[AssistantSet.EditComponent(36411)] = 44;
            currentFilter[AssistantSet.EditComponent(29554)] = 44;
            currentFilter[AssistantSet.EditComponent(36424)] = 45;
            currentFilter[AssistantSet.EditComponent(29557)] = 45;
            currentFilter[AssistantSet.EditComponent(36429)] = 46;
            currentFilter[AssistantSet.EditComponent(29560)] = 46;
            currentFilter[AssistantSet.EditComponent(36434)] = 47;
            currentFilter[AssistantSet.EditComponent(29563)] = 47;
            currentFilter[AssistantSet.EditComponent(36449)] = 48;
            currentFilter[AssistantSet.EditComponent(29566)] = 48;
            currentFilter[AssistantSet.EditComponent(36454)] = 49;
            currentFilter[AssistantSet.EditComponent(29569)] = 49;
            currentFilter[AssistantSet.EditComponent(36465)] = 50;
            currentFilter[AssistantSet.EditComponent(29572)] = 50;
            currentFilter[AssistantSet.EditComponent(36472)] = 51;
            currentFilter[AssistantSet.EditComponent(29575)] = 51;
            currentFilter[AssistantSet.EditComponent(36483)] = 52;
            currentFilter[AssistantSet.EditComponent(29578)] = 52;
            currentFilter[AssistantSet.EditComponent(36490)] = 53;
            currentFilter[AssistantSet.EditComponent(29581)] = 53;
            currentFilter[AssistantSet.EditComponent(36505)] = 54;
            currentFilter[AssistantSet.EditComponent(29584)] = 54;
            currentFilter[AssistantSet.EditComponent(35923)] = 55;
            currentFilter[AssistantSet.EditComponent(29587)] = 55;
            currentFilter[AssistantSet.EditComponent(36518)] = 56;
            currentFilter[AssistantSet.EditComponent(29590)] = 56;
            currentFilter[AssistantSet.EditComponent(36523)] = 57;
            currentFilter[AssistantSet.EditComponent(29593)] = 57;
            currentFilter[AssistantSet.EditComponent(36530)] = 58;
            currentFilter[AssistantSet.EditComponent(29596)] = 58;
            // Code 59 has a single key, from 29599. It sits between two runs of pairs.
            currentFilter[AssistantSet.EditComponent(29599)] = 59;
            currentFilter[AssistantSet.EditComponent(36539)] = 60;
            currentFilter[AssistantSet.EditComponent(29622)] = 60;
            // Code 61 also has only one key, from 29641, between the pairs for 60 and 62.
            currentFilter[AssistantSet.EditComponent(29641)] = 61;
            currentFilter[AssistantSet.EditComponent(36558)] = 62;
            currentFilter[AssistantSet.EditComponent(29666)] = 62;
            // Code 63 is another single-key code, from 29689. The pair for code 64 that follows
            // uses 30413 as its second argument, outside the step-by-3 run that resumes at 29729
            // for code 65.
            currentFilter[AssistantSet.EditComponent(29689)] = 63;
            currentFilter[AssistantSet.EditComponent(36585)] = 64;
            currentFilter[AssistantSet.EditComponent(30413)] = 64;
            // Codes 65 through 90 repeat the pairing scheme. The second arguments rise by 3 each
            // time, from 29729 to 29804, and the first arguments mostly come from the 366xx to
            // 368xx range.
            currentFilter[AssistantSet.EditComponent(36604)] = 65;
            currentFilter[AssistantSet.EditComponent(29729)] = 65;
            currentFilter[AssistantSet.EditComponent(36615)] = 66;
            currentFilter[AssistantSet.EditComponent(29732)] = 66;
            currentFilter[AssistantSet.EditComponent(36624)] = 67;
            currentFilter[AssistantSet.EditComponent(29735)] = 67;
            currentFilter[AssistantSet.EditComponent(36631)] = 68;
            currentFilter[AssistantSet.EditComponent(29738)] = 68;
            currentFilter[AssistantSet.EditComponent(36642)] = 69;
            currentFilter[AssistantSet.EditComponent(29741)] = 69;
            currentFilter[AssistantSet.EditComponent(36657)] = 70;
            currentFilter[AssistantSet.EditComponent(29744)] = 70;
            currentFilter[AssistantSet.EditComponent(36664)] = 71;
            currentFilter[AssistantSet.EditComponent(29747)] = 71;
            currentFilter[AssistantSet.EditComponent(36675)] = 72;
            currentFilter[AssistantSet.EditComponent(29750)] = 72;
            currentFilter[AssistantSet.EditComponent(36682)] = 73;
            currentFilter[AssistantSet.EditComponent(29753)] = 73;
            currentFilter[AssistantSet.EditComponent(36691)] = 74;
            currentFilter[AssistantSet.EditComponent(29756)] = 74;
            currentFilter[AssistantSet.EditComponent(36700)] = 75;
            currentFilter[AssistantSet.EditComponent(29759)] = 75;
            currentFilter[AssistantSet.EditComponent(36711)] = 76;
            currentFilter[AssistantSet.EditComponent(29762)] = 76;
            // Code 77 pairs argument 30815 with 29765. Argument 30815 is written again later with
            // code 149. If EditComponent is deterministic, that later write moves the 30815 string
            // to 149, and code 77 keeps only its 29765 key.
            currentFilter[AssistantSet.EditComponent(30815)] = 77;
            currentFilter[AssistantSet.EditComponent(29765)] = 77;
            currentFilter[AssistantSet.EditComponent(36724)] = 78;
            currentFilter[AssistantSet.EditComponent(29768)] = 78;
            currentFilter[AssistantSet.EditComponent(36729)] = 79;
            currentFilter[AssistantSet.EditComponent(29771)] = 79;
            // The first argument for code 80 is 35901, out of step with the 367xx values around
            // it. As elsewhere, only the literal on the line ties the key to its code.
            currentFilter[AssistantSet.EditComponent(35901)] = 80;
            currentFilter[AssistantSet.EditComponent(29774)] = 80;
            currentFilter[AssistantSet.EditComponent(36744)] = 81;
            currentFilter[AssistantSet.EditComponent(29777)] = 81;
            currentFilter[AssistantSet.EditComponent(36755)] = 82;
            currentFilter[AssistantSet.EditComponent(29780)] = 82;
            currentFilter[AssistantSet.EditComponent(36762)] = 83;
            currentFilter[AssistantSet.EditComponent(29783)] = 83;
            currentFilter[AssistantSet.EditComponent(36773)] = 84;
            currentFilter[AssistantSet.EditComponent(29786)] = 84;
            currentFilter[AssistantSet.EditComponent(36780)] = 85;
            currentFilter[AssistantSet.EditComponent(29789)] = 85;
            currentFilter[AssistantSet.EditComponent(36795)] = 86;
            currentFilter[AssistantSet.EditComponent(29792)] = 86;
            currentFilter[AssistantSet.EditComponent(36808)] = 87;
            currentFilter[AssistantSet.EditComponent(29795)] = 87;
            currentFilter[AssistantSet.EditComponent(36819)] = 88;
            currentFilter[AssistantSet.EditComponent(29798)] = 88;
            currentFilter[AssistantSet.EditComponent(36824)] = 89;
            currentFilter[AssistantSet.EditComponent(29801)] = 89;
            currentFilter[AssistantSet.EditComponent(36831)] = 90;
            currentFilter[AssistantSet.EditComponent(29804)] = 90;
            // Codes 91, 92 and 93 each have a single key, from 29807, 29826 and 29833.
            currentFilter[AssistantSet.EditComponent(29807)] = 91;
            currentFilter[AssistantSet.EditComponent(29826)] = 92;
            currentFilter[AssistantSet.EditComponent(29833)] = 93;
            // Code 94 is the last code of the lower run. After it, the values jump straight to
            // 129.
            currentFilter[AssistantSet.EditComponent(36840)] = 94;
            currentFilter[AssistantSet.EditComponent(29854)] = 94;

            // The upper run starts at code 129 and rises by one per pair up to code 222. No line
            // writes any code from 95 to 128, so a lookup never produces one of those numbers from
            // this table.
            currentFilter[AssistantSet.EditComponent(36855)] = 129;
            currentFilter[AssistantSet.EditComponent(29875)] = 129;
            currentFilter[AssistantSet.EditComponent(36872)] = 130;
            currentFilter[AssistantSet.EditComponent(29896)] = 130;
            currentFilter[AssistantSet.EditComponent(35800)] = 131;
            currentFilter[AssistantSet.EditComponent(29905)] = 131;
            // Both arguments for code 132, 29922 and 29974, come from the lower range that the
            // other pairs here do not use. The second argument breaks the usual pattern of a
            // 36000-plus first argument followed by a 30000-plus second.
            currentFilter[AssistantSet.EditComponent(29922)] = 132;
            currentFilter[AssistantSet.EditComponent(29974)] = 132;
            currentFilter[AssistantSet.EditComponent(35783)] = 133;
            currentFilter[AssistantSet.EditComponent(29939)] = 133;
            currentFilter[AssistantSet.EditComponent(29946)] = 134;
            currentFilter[AssistantSet.EditComponent(30925)] = 134;
            // Codes 135 through 143 keep the pairing, each with a higher argument followed by a
            // lower one. Several of the lower arguments appear more than once in the method, so
            // the final content depends on line order.
            currentFilter[AssistantSet.EditComponent(36885)] = 135;
            currentFilter[AssistantSet.EditComponent(29959)] = 135;
            currentFilter[AssistantSet.EditComponent(36894)] = 136;
            currentFilter[AssistantSet.EditComponent(30510)] = 136;
            currentFilter[AssistantSet.EditComponent(36909)] = 137;
            currentFilter[AssistantSet.EditComponent(31101)] = 137;
            currentFilter[AssistantSet.EditComponent(36920)] = 138;
            currentFilter[AssistantSet.EditComponent(30618)] = 138;
            currentFilter[AssistantSet.EditComponent(36931)] = 139;
            currentFilter[AssistantSet.EditComponent(30039)] = 139;
            currentFilter[AssistantSet.EditComponent(36950)] = 140;
            // Argument 30794 is first stored with code 140 here. It is written again later with
            // code 184, so after the full method runs, code 140 would keep only its 36950 key,
            // provided EditComponent returns equal strings for equal arguments.
            currentFilter[AssistantSet.EditComponent(30794)] = 140;
            currentFilter[AssistantSet.EditComponent(36969)] = 141;
            // Argument 29307 was already stored above with code 13. This indexer write replaces
            // that value with 141 for the same string, and it does not throw. Swapping the two
            // lines would leave the string mapped to 13 instead.
            currentFilter[AssistantSet.EditComponent(29307)] = 141;
            currentFilter[AssistantSet.EditComponent(36984)] = 142;
            currentFilter[AssistantSet.EditComponent(31018)] = 142;
            currentFilter[AssistantSet.EditComponent(37005)] = 143;
            currentFilter[AssistantSet.EditComponent(30467)] = 143;
            // Codes 144 and 145 each have a single key, from 30944 and 30861, in the middle of a
            // run of pairs.
            currentFilter[AssistantSet.EditComponent(30944)] = 144;
            currentFilter[AssistantSet.EditComponent(30861)] = 145;
            currentFilter[AssistantSet.EditComponent(37024)] = 146;
            currentFilter[AssistantSet.EditComponent(30995)] = 146;
            currentFilter[AssistantSet.EditComponent(35819)] = 147;
            currentFilter[AssistantSet.EditComponent(31074)] = 147;
            // Argument 31057 first receives code 148 here, then code 183 further down. After both
            // writes, the 31057 string maps to 183, and code 148 keeps only its 30424 key.
            currentFilter[AssistantSet.EditComponent(31057)] = 148;
            currentFilter[AssistantSet.EditComponent(30424)] = 148;
            currentFilter[AssistantSet.EditComponent(37037)] = 149;
            // Argument 30815 was stored with code 77 earlier. This line overwrites it with 149, so
            // the string for 30815 ends up paired with the one for 37037.
            currentFilter[AssistantSet.EditComponent(30815)] = 149;
            currentFilter[AssistantSet.EditComponent(35844)] = 150;
            currentFilter[AssistantSet.EditComponent(30206)] = 150;
            currentFilter[AssistantSet.EditComponent(30225)] = 151;
            currentFilter[AssistantSet.EditComponent(30177)] = 151;
            // Argument 30912 first gets code 152 here and code 215 much later. The later line
            // wins, leaving code 152 with just the 30536 key.
            currentFilter[AssistantSet.EditComponent(30912)] = 152;
            currentFilter[AssistantSet.EditComponent(30536)] = 152;
            currentFilter[AssistantSet.EditComponent(35766)] = 153;
            currentFilter[AssistantSet.EditComponent(30771)] = 153;
            currentFilter[AssistantSet.EditComponent(37062)] = 154;
            currentFilter[AssistantSet.EditComponent(30672)] = 154;
            currentFilter[AssistantSet.EditComponent(35949)] = 155;
            currentFilter[AssistantSet.EditComponent(30319)] = 155;
            currentFilter[AssistantSet.EditComponent(30348)] = 156;
            currentFilter[AssistantSet.EditComponent(30891)] = 156;
            currentFilter[AssistantSet.EditComponent(37085)] = 157;
            currentFilter[AssistantSet.EditComponent(30846)] = 157;
            currentFilter[AssistantSet.EditComponent(37108)] = 158;
            currentFilter[AssistantSet.EditComponent(30968)] = 158;
            currentFilter[AssistantSet.EditComponent(37133)] = 159;
            currentFilter[AssistantSet.EditComponent(30388)] = 159;
            currentFilter[AssistantSet.EditComponent(37162)] = 160;
            currentFilter[AssistantSet.EditComponent(31175)] = 160;
            currentFilter[AssistantSet.EditComponent(37173)] = 161;
            currentFilter[AssistantSet.EditComponent(31120)] = 161;
            currentFilter[AssistantSet.EditComponent(37190)] = 162;
            currentFilter[AssistantSet.EditComponent(31133)] = 162;
            currentFilter[AssistantSet.EditComponent(37207)] = 163;
            currentFilter[AssistantSet.EditComponent(31199)] = 163;
            currentFilter[AssistantSet.EditComponent(37230)] = 164;
            currentFilter[AssistantSet.EditComponent(31156)] = 164;
            currentFilter[AssistantSet.EditComponent(37259)] = 165;
            currentFilter[AssistantSet.EditComponent(31188)] = 165;
            currentFilter[AssistantSet.EditComponent(37280)] = 166;
            currentFilter[AssistantSet.EditComponent(30613)] = 166;
            currentFilter[AssistantSet.EditComponent(37297)] = 167;
            currentFilter[AssistantSet.EditComponent(31212)] = 167;
            currentFilter[AssistantSet.EditComponent(37322)] = 168;
            currentFilter[AssistantSet.EditComponent(31284)] = 168;
            currentFilter[AssistantSet.EditComponent(37333)] = 169;
            currentFilter[AssistantSet.EditComponent(31229)] = 169;
            currentFilter[AssistantSet.EditComponent(37362)] = 170;
            currentFilter[AssistantSet.EditComponent(31242)] = 170;
            currentFilter[AssistantSet.EditComponent(37391)] = 171;
            currentFilter[AssistantSet.EditComponent(31265)] = 171;
            currentFilter[AssistantSet.EditComponent(37410)] = 172;
            currentFilter[AssistantSet.EditComponent(31352)] = 172;
            currentFilter[AssistantSet.EditComponent(37435)] = 173;
            currentFilter[AssistantSet.EditComponent(31297)] = 173;
            currentFilter[AssistantSet.EditComponent(37460)] = 174;
            currentFilter[AssistantSet.EditComponent(31310)] = 174;
            currentFilter[AssistantSet.EditComponent(37475)] = 175;
            currentFilter[AssistantSet.EditComponent(31333)] = 175;
            currentFilter[AssistantSet.EditComponent(37496)] = 176;
            currentFilter[AssistantSet.EditComponent(30839)] = 176;
            currentFilter[AssistantSet.EditComponent(37507)] = 177;
            currentFilter[AssistantSet.EditComponent(31365)] = 177;
            currentFilter[AssistantSet.EditComponent(37524)] = 178;
            currentFilter[AssistantSet.EditComponent(31433)] = 178;
            currentFilter[AssistantSet.EditComponent(37551)] = 179;
            currentFilter[AssistantSet.EditComponent(31378)] = 179;
            currentFilter[AssistantSet.EditComponent(37580)] = 180;
            currentFilter[AssistantSet.EditComponent(31391)] = 180;
            currentFilter[AssistantSet.EditComponent(35886)] = 181;
            currentFilter[AssistantSet.EditComponent(31446)] = 181;
            currentFilter[AssistantSet.EditComponent(35934)] = 182;
            currentFilter[AssistantSet.EditComponent(31414)] = 182;
            currentFilter[AssistantSet.EditComponent(37609)] = 183;
            // This second write of argument 31057 replaces its earlier code 148 with 183, pairing
            // it with the 37609 string.
            currentFilter[AssistantSet.EditComponent(31057)] = 183;
            // Both arguments of this pair were seen before. Argument 30794 moves from code 140 to
            // 184 here, and 30654 joins it as the second key.
            currentFilter[AssistantSet.EditComponent(30794)] = 184;
            currentFilter[AssistantSet.EditComponent(30654)] = 184;
            currentFilter[AssistantSet.EditComponent(37624)] = 185;
            currentFilter[AssistantSet.EditComponent(31527)] = 185;
            currentFilter[AssistantSet.EditComponent(37645)] = 186;
            currentFilter[AssistantSet.EditComponent(31472)] = 186;
            currentFilter[AssistantSet.EditComponent(37664)] = 187;
            currentFilter[AssistantSet.EditComponent(31485)] = 187;
            currentFilter[AssistantSet.EditComponent(37689)] = 188;
            currentFilter[AssistantSet.EditComponent(31508)] = 188;
            currentFilter[AssistantSet.EditComponent(37714)] = 189;
            currentFilter[AssistantSet.EditComponent(31540)] = 189;
            currentFilter[AssistantSet.EditComponent(37735)] = 190;
            currentFilter[AssistantSet.EditComponent(30880)] = 190;
            currentFilter[AssistantSet.EditComponent(37762)] = 191;
            currentFilter[AssistantSet.EditComponent(30750)] = 191;
            // The first argument for code 192, 36016, falls outside the 37xxx range used by the
            // neighbouring first arguments. Only the literal on the line decides the code.
            currentFilter[AssistantSet.EditComponent(36016)] = 192;
            currentFilter[AssistantSet.EditComponent(31640)] = 192;
            currentFilter[AssistantSet.EditComponent(37787)] = 193;
            currentFilter[AssistantSet.EditComponent(31585)] = 193;
            currentFilter[AssistantSet.EditComponent(37806)] = 194;
            currentFilter[AssistantSet.EditComponent(31598)] = 194;
            currentFilter[AssistantSet.EditComponent(37831)] = 195;
            currentFilter[AssistantSet.EditComponent(31664)] = 195;
            currentFilter[AssistantSet.EditComponent(37858)] = 196;
            currentFilter[AssistantSet.EditComponent(31621)] = 196;
            currentFilter[AssistantSet.EditComponent(35867)] = 197;
            currentFilter[AssistantSet.EditComponent(31653)] = 197;
            currentFilter[AssistantSet.EditComponent(37885)] = 198;
            currentFilter[AssistantSet.EditComponent(30697)] = 198;
            currentFilter[AssistantSet.EditComponent(37908)] = 199;
            currentFilter[AssistantSet.EditComponent(31677)] = 199;
            currentFilter[AssistantSet.EditComponent(37931)] = 200;
            currentFilter[AssistantSet.EditComponent(31749)] = 200;
            currentFilter[AssistantSet.EditComponent(37954)] = 201;
            currentFilter[AssistantSet.EditComponent(31694)] = 201;
            currentFilter[AssistantSet.EditComponent(37981)] = 202;
            currentFilter[AssistantSet.EditComponent(31707)] = 202;
            currentFilter[AssistantSet.EditComponent(38008)] = 203;
            currentFilter[AssistantSet.EditComponent(31730)] = 203;
            currentFilter[AssistantSet.EditComponent(38035)] = 204;
            currentFilter[AssistantSet.EditComponent(31817)] = 204;
            currentFilter[AssistantSet.EditComponent(38058)] = 205;
            currentFilter[AssistantSet.EditComponent(31762)] = 205;
            currentFilter[AssistantSet.EditComponent(38083)] = 206;
            currentFilter[AssistantSet.EditComponent(31775)] = 206;
            currentFilter[AssistantSet.EditComponent(38106)] = 207;
            currentFilter[AssistantSet.EditComponent(31798)] = 207;
            // Code 208 has a single key, from 31050. It is the last one-key code in the method.
            currentFilter[AssistantSet.EditComponent(31050)] = 208;
            currentFilter[AssistantSet.EditComponent(38121)] = 209;
            currentFilter[AssistantSet.EditComponent(31830)] = 209;
            currentFilter[AssistantSet.EditComponent(35906)] = 210;
            currentFilter[AssistantSet.EditComponent(31898)] = 210;
            currentFilter[AssistantSet.EditComponent(38142)] = 211;
            currentFilter[AssistantSet.EditComponent(31843)] = 211;
            currentFilter[AssistantSet.EditComponent(38163)] = 212;
            currentFilter[AssistantSet.EditComponent(31856)] = 212;
            currentFilter[AssistantSet.EditComponent(38184)] = 213;
            currentFilter[AssistantSet.EditComponent(31911)] = 213;
            currentFilter[AssistantSet.EditComponent(38205)] = 214;
            currentFilter[AssistantSet.EditComponent(31879)] = 214;
            currentFilter[AssistantSet.EditComponent(38230)] = 215;
            // This is the last repeated argument: 30912 moves from code 152 to 215. Any new line
            // placed after this one that reuses an argument would override it in the same way.
            currentFilter[AssistantSet.EditComponent(30912)] = 215;
            currentFilter[AssistantSet.EditComponent(38255)] = 216;
            currentFilter[AssistantSet.EditComponent(30732)] = 216;
            currentFilter[AssistantSet.EditComponent(38280)] = 217;
            currentFilter[AssistantSet.EditComponent(31992)] = 217;
            currentFilter[AssistantSet.EditComponent(38309)] = 218;
            currentFilter[AssistantSet.EditComponent(31937)] = 218;
            currentFilter[AssistantSet.EditComponent(38338)] = 219;
            currentFilter[AssistantSet.EditComponent(31950)] = 219;
            currentFilter[AssistantSet.EditComponent(38367)] = 220;
            currentFilter[AssistantSet.EditComponent(31973)] = 220;
            currentFilter[AssistantSet.EditComponent(38392)] = 221;
            currentFilter[AssistantSet.EditComponent(32005)] = 221;
            // The final pair maps arguments 38419 and 30957 to code 222, the highest code in the
            // table. The method ends without sorting, checking or freezing the dictionary, so it
            // stays mutable through the field.
            currentFilter[AssistantSet.EditComponent(38419)] = 222;
            currentFilter[AssistantSet.EditComponent(30957)] = 222;
        }
    }
}
