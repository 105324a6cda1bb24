/*
 * Fills the static managerPosition table, which maps strings returned by IconManager.UpdateDrive
 * for fixed integer arguments to integer positions. ProcessConnection creates a new Dictionary,
 * stores it in the field, and then writes the entries one line at a time, so each call drops
 * whatever the previous table held. Most positions are reached from two keys and some from one.
 * The values run from 0 to 94 and then from 129 to 222, with nothing in between. Entries are
 * written through the indexer, so a key produced twice keeps the value from its last assignment,
 * and the order of the lines is part of the result.
 */
using global::System;
using global::System.Collections.Generic;
using global::System.Linq;
namespace MivaFen.Render.Mono
{
    internal partial class MemoryAttribute : MenuItemSite
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is the new dictionary left in
        /// managerPosition. In this file the field is assigned only here, so this method has to run
        /// before code in the class reads managerPosition. Otherwise that code finds the field
        /// unset or holding an older table.
        /// </summary>
        private static void ProcessConnection()
        {
            // The field is replaced before any entry is added. Code that reads managerPosition
            // while this method runs therefore sees the new, partly filled dictionary, not the
            // previous one. No comparer is passed, so keys use the default ordinal, case-sensitive
            // string equality, and a lookup must match the produced string exactly, character for
            // character.
            managerPosition = new Dictionary<string, int>();
            // Each key is whatever IconManager.UpdateDrive returns for the literal argument; the
            // integer argument itself is not stored anywhere. Assigning through the indexer adds
            // the key if it is absent and overwrites the value if it is present, so unlike Add it
            // never throws on a repeated key. A null key would throw ArgumentNullException.
            managerPosition[IconManager.UpdateDrive(29100)] = 0;
            managerPosition[IconManager.UpdateDrive(29111)] = 1;
            // Two different arguments, 36208 here and 29124 on the next line, both get position 2.
            // For example, looking up the string produced for 29124 yields 2, and so does the one
            // produced for 36208. This pairing of two keys to one value is the usual pattern, so a
            // position cannot be turned back into a single key from this table alone.
            managerPosition[IconManager.UpdateDrive(36208)] = 2;
            managerPosition[IconManager.UpdateDrive(29124)] = 2;
            // Position 3 has a single key, as do 0, 1, 5, 6, 8, 9, 11 and 12 above and below. Not
            // every position has the paired form, and code that counts keys per position must
            // allow for one or two.
            managerPosition[IconManager.UpdateDrive(29141)] = 3;
            managerPosition[IconManager.UpdateDrive(36227)] = 4;
            managerPosition[IconManager.UpdateDrive(29162)] = 4;
            managerPosition[IconManager.UpdateDrive(29175)] = 5;
            managerPosition[IconManager.UpdateDrive(29190)] = 6;
            managerPosition[IconManager.UpdateDrive(36250)] = 7;
            managerPosition[IconManager.UpdateDrive(29991)] = 7;
            managerPosition[IconManager.UpdateDrive(29230)] = 8;
            managerPosition[IconManager.UpdateDrive(29249)] = 9;
            managerPosition[IconManager.UpdateDrive(36267)] = 10;
            managerPosition[IconManager.UpdateDrive(29270)] = 10;
            managerPosition[IconManager.UpdateDrive(29287)] = 11;
            managerPosition[IconManager.UpdateDrive(29296)] = 12;
            // Position 13 gets two keys here, from 31039 and 29307. The argument 29307 is passed
            // again much further down for position 141. If UpdateDrive returns the same string for
            // the same argument, that later line replaces this value, and position 13 is left with
            // only the key from 31039.
            managerPosition[IconManager.UpdateDrive(31039)] = 13;
            managerPosition[IconManager.UpdateDrive(29307)] = 13;
            // Positions 14 through 31 each have exactly one key, one line per position. The
            // argument rises on every line, from 29320 up to 29499, so these eighteen entries form
            // an ordered run.
            managerPosition[IconManager.UpdateDrive(29320)] = 14;
            managerPosition[IconManager.UpdateDrive(29333)] = 15;
            managerPosition[IconManager.UpdateDrive(29344)] = 16;
            managerPosition[IconManager.UpdateDrive(29353)] = 17;
            managerPosition[IconManager.UpdateDrive(29360)] = 18;
            managerPosition[IconManager.UpdateDrive(29367)] = 19;
            managerPosition[IconManager.UpdateDrive(29378)] = 20;
            managerPosition[IconManager.UpdateDrive(29387)] = 21;
            managerPosition[IconManager.UpdateDrive(29396)] = 22;
            managerPosition[IconManager.UpdateDrive(29403)] = 23;
            managerPosition[IconManager.UpdateDrive(29414)] = 24;
            managerPosition[IconManager.UpdateDrive(29425)] = 25;
            managerPosition[IconManager.UpdateDrive(29434)] = 26;
            managerPosition[IconManager.UpdateDrive(29445)] = 27;
            managerPosition[IconManager.UpdateDrive(29464)] = 28;
            managerPosition[IconManager.UpdateDrive(29473)] = 29;
            managerPosition[IconManager.UpdateDrive(29484)] = 30;
            managerPosition[IconManager.UpdateDrive(29499)] = 31;
            // The paired form starts again at position 32 and, apart from a few single-key
            // positions, holds through 94. The first line of most pairs uses an argument above
            // 35000. Up to position 58 the second line uses one that, from 29521 onward, grows by
            // exactly 3 per position: 29521, 29524, 29527 and so on to 29596.
            managerPosition[IconManager.UpdateDrive(36292)] = 32;
            managerPosition[IconManager.UpdateDrive(29516)] = 32;
            managerPosition[IconManager.UpdateDrive(36311)] = 33;
            managerPosition[IconManager.UpdateDrive(29521)] = 33;
            managerPosition[IconManager.UpdateDrive(36322)] = 34;
            managerPosition[IconManager.UpdateDrive(29524)] = 34;
            managerPosition[IconManager.UpdateDrive(36331)] = 35;
            managerPosition[IconManager.UpdateDrive(29527)] = 35;
            managerPosition[IconManager.UpdateDrive(35972)] = 36;
            managerPosition[IconManager.UpdateDrive(29530)] = 36;
            managerPosition[IconManager.UpdateDrive(36338)] = 37;
            managerPosition[IconManager.UpdateDrive(29533)] = 37;
            managerPosition[IconManager.UpdateDrive(36353)] = 38;
            managerPosition[IconManager.UpdateDrive(29536)] = 38;
            managerPosition[IconManager.UpdateDrive(36360)] = 39;
            managerPosition[IconManager.UpdateDrive(29539)] = 39;
            managerPosition[IconManager.UpdateDrive(36371)] = 40;
            managerPosition[IconManager.UpdateDrive(29542)] = 40;
            managerPosition[IconManager.UpdateDrive(36378)] = 41;
            managerPosition[IconManager.UpdateDrive(29545)] = 41;
            managerPosition[IconManager.UpdateDrive(36387)] = 42;
            managerPosition[IconManager.UpdateDrive(29548)] = 42;
            managerPosition[IconManager.UpdateDrive(36400)] = 43;
            managerPosition[IconManager.UpdateDrive(29551)] = 43;
            managerPosition[IconManager.UpdateDrive(36411)] = 44;
            managerPosition[IconManager.UpdateDrive(29554)] = 44;
            managerPosition[IconManager.UpdateDrive(36424)] = 45;
            managerPosition[IconManager.UpdateDrive(29557)] = 45;
            managerPosition[IconManager.UpdateDrive(36429)] = 46;
            managerPosition[IconManager.UpdateDrive(29560)] = 46;
            managerPosition[IconManager.UpdateDrive(36434)] = 47;
            managerPosition[IconManager.UpdateDrive(29563)] = 47;
            managerPosition[IconManager.UpdateDrive(36449)] = 48;
            managerPosition[IconManager.UpdateDrive(29566)] = 48;
            managerPosition[IconManager.UpdateDrive(36454)] = 49;
            managerPosition[IconManager.UpdateDrive(29569)] = 49;
            managerPosition[IconManager.UpdateDrive(36465)] = 50;
            managerPosition[IconManager.UpdateDrive(29572)] = 50;
            managerPosition[IconManager.UpdateDrive(36472)] = 51;
            managerPosition[IconManager.UpdateDrive(29575)] = 51;
            managerPosition[IconManager.UpdateDrive(36483)] = 52;
            managerPosition[IconManager.UpdateDrive(29578)] = 52;
            managerPosition[IconManager.UpdateDrive(36490)] = 53;
            managerPosition[IconManager.UpdateDrive(29581)] = 53;
            managerPosition[IconManager.UpdateDrive(36505)] = 54;
            managerPosition[IconManager.UpdateDrive(29584)] = 54;
            managerPosition[IconManager.UpdateDrive(35923)] = 55;
            managerPosition[IconManager.UpdateDrive(29587)] = 55;
            managerPosition[IconManager.UpdateDrive(36518)] = 56;
            managerPosition[IconManager.UpdateDrive(29590)] = 56;
            managerPosition[IconManager.UpdateDrive(36523)] = 57;
            managerPosition[IconManager.UpdateDrive(29593)] = 57;
            managerPosition[IconManager.UpdateDrive(36530)] = 58;
            managerPosition[IconManager.UpdateDrive(29596)] = 58;
            // Position 59 has only one key, from 29599, and the run of steps of 3 in the second
            // arguments stops here. Positions 61 and 63 just below are also single-key entries.
            managerPosition[IconManager.UpdateDrive(29599)] = 59;
            managerPosition[IconManager.UpdateDrive(36539)] = 60;
            managerPosition[IconManager.UpdateDrive(29622)] = 60;
            managerPosition[IconManager.UpdateDrive(29641)] = 61;
            managerPosition[IconManager.UpdateDrive(36558)] = 62;
            managerPosition[IconManager.UpdateDrive(29666)] = 62;
            managerPosition[IconManager.UpdateDrive(29689)] = 63;
            // Position 64 pairs 36585 with 30413, which falls outside the nearby 29600–29700
            // range. From position 65 the second arguments again rise by 3 per position, starting
            // at 29729.
            managerPosition[IconManager.UpdateDrive(36585)] = 64;
            managerPosition[IconManager.UpdateDrive(30413)] = 64;
            managerPosition[IconManager.UpdateDrive(36604)] = 65;
            managerPosition[IconManager.UpdateDrive(29729)] = 65;
            managerPosition[IconManager.UpdateDrive(36615)] = 66;
            managerPosition[IconManager.UpdateDrive(29732)] = 66;
            managerPosition[IconManager.UpdateDrive(36624)] = 67;
            managerPosition[IconManager.UpdateDrive(29735)] = 67;
            managerPosition[IconManager.UpdateDrive(36631)] = 68;
            managerPosition[IconManager.UpdateDrive(29738)] = 68;
            managerPosition[IconManager.UpdateDrive(36642)] = 69;
            managerPosition[IconManager.UpdateDrive(29741)] = 69;
            managerPosition[IconManager.UpdateDrive(36657)] = 70;
            managerPosition[IconManager.UpdateDrive(29744)] = 70;
            managerPosition[IconManager.UpdateDrive(36664)] = 71;
            managerPosition[IconManager.UpdateDrive(29747)] = 71;
            managerPosition[IconManager.UpdateDrive(36675)] = 72;
            managerPosition[IconManager.UpdateDrive(29750)] = 72;
            managerPosition[IconManager.UpdateDrive(36682)] = 73;
            managerPosition[IconManager.UpdateDrive(29753)] = 73;
            managerPosition[IconManager.UpdateDrive(36691)] = 74;
            managerPosition[IconManager.UpdateDrive(29756)] = 74;
            managerPosition[IconManager.UpdateDrive(36700)] = 75;
            managerPosition[IconManager.UpdateDrive(29759)] = 75;
            managerPosition[IconManager.UpdateDrive(36711)] = 76;
            managerPosition[IconManager.UpdateDrive(29762)] = 76;
            // The argument 30815 used here for position 77 is passed again below for position 149.
            // Under the same-string condition that later line overwrites this entry, so position
            // 77 keeps only its other key, from 29765. The step-of-3 sequence in the second
            // arguments carries on through this pair.
            managerPosition[IconManager.UpdateDrive(30815)] = 77;
            managerPosition[IconManager.UpdateDrive(29765)] = 77;
            managerPosition[IconManager.UpdateDrive(36724)] = 78;
            managerPosition[IconManager.UpdateDrive(29768)] = 78;
            managerPosition[IconManager.UpdateDrive(36729)] = 79;
            managerPosition[IconManager.UpdateDrive(29771)] = 79;
            managerPosition[IconManager.UpdateDrive(35901)] = 80;
            managerPosition[IconManager.UpdateDrive(29774)] = 80;
            managerPosition[IconManager.UpdateDrive(36744)] = 81;
            managerPosition[IconManager.UpdateDrive(29777)] = 81;
            managerPosition[IconManager.UpdateDrive(36755)] = 82;
            managerPosition[IconManager.UpdateDrive(29780)] = 82;
            managerPosition[IconManager.UpdateDrive(36762)] = 83;
            managerPosition[IconManager.UpdateDrive(29783)] = 83;
            managerPosition[IconManager.UpdateDrive(36773)] = 84;
            managerPosition[IconManager.UpdateDrive(29786)] = 84;
            managerPosition[IconManager.UpdateDrive(36780)] = 85;
            managerPosition[IconManager.UpdateDrive(29789)] = 85;
            managerPosition[IconManager.UpdateDrive(36795)] = 86;
            managerPosition[IconManager.UpdateDrive(29792)] = 86;
            managerPosition[IconManager.UpdateDrive(36808)] = 87;
            managerPosition[IconManager.UpdateDrive(29795)] = 87;
            managerPosition[IconManager.UpdateDrive(36819)] = 88;
            managerPosition[IconManager.UpdateDrive(29798)] = 88;
            managerPosition[IconManager.UpdateDrive(36824)] = 89;
            managerPosition[IconManager.UpdateDrive(29801)] = 89;
            managerPosition[IconManager.UpdateDrive(36831)] = 90;
            managerPosition[IconManager.UpdateDrive(29804)] = 90;
            // Positions 91, 92 and 93 have one key each. After 94 the numbering jumps straight to
            // 129, so no entry written by this method holds a value from 95 to 128.
            managerPosition[IconManager.UpdateDrive(29807)] = 91;
            managerPosition[IconManager.UpdateDrive(29826)] = 92;
            managerPosition[IconManager.UpdateDrive(29833)] = 93;
            managerPosition[IconManager.UpdateDrive(36840)] = 94;
            managerPosition[IconManager.UpdateDrive(29854)] = 94;
            // From here the values run from 129 to 222 without further gaps, mostly in pairs. A
            // lookup expecting a position between 95 and 128 finds none in this table. The second
            // arguments in this part no longer follow a fixed step; many repeat arguments used
            // elsewhere, so duplicates have to be checked by hand when lines are added.
            managerPosition[IconManager.UpdateDrive(36855)] = 129;
            managerPosition[IconManager.UpdateDrive(29875)] = 129;
            managerPosition[IconManager.UpdateDrive(36872)] = 130;
            managerPosition[IconManager.UpdateDrive(29896)] = 130;
            managerPosition[IconManager.UpdateDrive(35800)] = 131;
            managerPosition[IconManager.UpdateDrive(29905)] = 131;
            // Position 132 pairs two arguments below 30000, 29922 and 29974, instead of the usual
            // above-35000 first argument. The lookup result is unaffected; only the keys differ.
            managerPosition[IconManager.UpdateDrive(29922)] = 132;
            managerPosition[IconManager.UpdateDrive(29974)] = 132;
            managerPosition[IconManager.UpdateDrive(35783)] = 133;
            managerPosition[IconManager.UpdateDrive(29939)] = 133;
            managerPosition[IconManager.UpdateDrive(29946)] = 134;
            managerPosition[IconManager.UpdateDrive(30925)] = 134;
            managerPosition[IconManager.UpdateDrive(36885)] = 135;
            managerPosition[IconManager.UpdateDrive(29959)] = 135;
            managerPosition[IconManager.UpdateDrive(36894)] = 136;
            managerPosition[IconManager.UpdateDrive(30510)] = 136;
            managerPosition[IconManager.UpdateDrive(36909)] = 137;
            managerPosition[IconManager.UpdateDrive(31101)] = 137;
            managerPosition[IconManager.UpdateDrive(36920)] = 138;
            managerPosition[IconManager.UpdateDrive(30618)] = 138;
            managerPosition[IconManager.UpdateDrive(36931)] = 139;
            managerPosition[IconManager.UpdateDrive(30039)] = 139;
            managerPosition[IconManager.UpdateDrive(36950)] = 140;
            // The argument 30794 set here for position 140 is set again further down for 184. If
            // it yields the same string, the later line wins and position 140 keeps only the key
            // from 36950.
            managerPosition[IconManager.UpdateDrive(30794)] = 140;
            managerPosition[IconManager.UpdateDrive(36969)] = 141;
            // The argument 29307 already appeared for position 13 near the top. When it produces
            // the same string, this line replaces that value: the key ends up mapped to 141, and
            // both 141 and 13 rely on it only through this final assignment.
            managerPosition[IconManager.UpdateDrive(29307)] = 141;
            managerPosition[IconManager.UpdateDrive(36984)] = 142;
            managerPosition[IconManager.UpdateDrive(31018)] = 142;
            managerPosition[IconManager.UpdateDrive(37005)] = 143;
            managerPosition[IconManager.UpdateDrive(30467)] = 143;
            // Positions 144 and 145 each have a single key, from 30944 and 30861. In this upper
            // range these are two of only three single-key positions; the third is 208.
            managerPosition[IconManager.UpdateDrive(30944)] = 144;
            managerPosition[IconManager.UpdateDrive(30861)] = 145;
            managerPosition[IconManager.UpdateDrive(37024)] = 146;
            managerPosition[IconManager.UpdateDrive(30995)] = 146;
            managerPosition[IconManager.UpdateDrive(35819)] = 147;
            managerPosition[IconManager.UpdateDrive(31074)] = 147;
            // The argument 31057 written here for position 148 is written again below for position
            // 183. Under the same-string condition the later value replaces this one, and position
            // 148 keeps only the key from 30424.
            managerPosition[IconManager.UpdateDrive(31057)] = 148;
            managerPosition[IconManager.UpdateDrive(30424)] = 148;
            managerPosition[IconManager.UpdateDrive(37037)] = 149;
            // This is the second use of 30815, first seen with position 77. Because this line
            // comes later, 149 is the value that key keeps after the method finishes.
            managerPosition[IconManager.UpdateDrive(30815)] = 149;
            managerPosition[IconManager.UpdateDrive(35844)] = 150;
            managerPosition[IconManager.UpdateDrive(30206)] = 150;
            managerPosition[IconManager.UpdateDrive(30225)] = 151;
            managerPosition[IconManager.UpdateDrive(30177)] = 151;
            // The argument 30912 set here for position 152 is set again near the end for 215. The
            // later line decides the final value, leaving 152 with only the key from 30536.
            managerPosition[IconManager.UpdateDrive(30912)] = 152;
            managerPosition[IconManager.UpdateDrive(30536)] = 152;
            managerPosition[IconManager.UpdateDrive(35766)] = 153;
            managerPosition[IconManager.UpdateDrive(30771)] = 153;
            managerPosition[IconManager.UpdateDrive(37062)] = 154;
            managerPosition[IconManager.UpdateDrive(30672)] = 154;
            managerPosition[IconManager.UpdateDrive(35949)] = 155;
            managerPosition[IconManager.UpdateDrive(30319)] = 155;
            managerPosition[IconManager.UpdateDrive(30348)] = 156;
            managerPosition[IconManager.UpdateDrive(30891)] = 156;
            managerPosition[IconManager.UpdateDrive(37085)] = 157;
            managerPosition[IconManager.UpdateDrive(30846)] = 157;
            managerPosition[IconManager.UpdateDrive(37108)] = 158;
            managerPosition[IconManager.UpdateDrive(30968)] = 158;
            managerPosition[IconManager.UpdateDrive(37133)] = 159;
            managerPosition[IconManager.UpdateDrive(30388)] = 159;
            managerPosition[IconManager.UpdateDrive(37162)] = 160;
            managerPosition[IconManager.UpdateDrive(31175)] = 160;
            managerPosition[IconManager.UpdateDrive(37173)] = 161;
            managerPosition[IconManager.UpdateDrive(31120)] = 161;
            managerPosition[IconManager.UpdateDrive(37190)] = 162;
            managerPosition[IconManager.UpdateDrive(31133)] = 162;
            managerPosition[IconManager.UpdateDrive(37207)] = 163;
            managerPosition[IconManager.UpdateDrive(31199)] = 163;
            managerPosition[IconManager.UpdateDrive(37230)] = 164;
            managerPosition[IconManager.UpdateDrive(31156)] = 164;
            managerPosition[IconManager.UpdateDrive(37259)] = 165;
            managerPosition[IconManager.UpdateDrive(31188)] = 165;
            managerPosition[IconManager.UpdateDrive(37280)] = 166;
            managerPosition[IconManager.UpdateDrive(30613)] = 166;
            managerPosition[IconManager.UpdateDrive(37297)] = 167;
            managerPosition[IconManager.UpdateDrive(31212)] = 167;
            managerPosition[IconManager.UpdateDrive(37322)] = 168;
            managerPosition[IconManager.UpdateDrive(31284)] = 168;
            managerPosition[IconManager.UpdateDrive(37333)] = 169;
            managerPosition[IconManager.UpdateDrive(31229)] = 169;
            managerPosition[IconManager.UpdateDrive(37362)] = 170;
            managerPosition[IconManager.UpdateDrive(31242)] = 170;
            managerPosition[IconManager.UpdateDrive(37391)] = 171;
            managerPosition[IconManager.UpdateDrive(31265)] = 171;
            managerPosition[IconManager.UpdateDrive(37410)] = 172;
            managerPosition[IconManager.UpdateDrive(31352)] = 172;
            managerPosition[IconManager.UpdateDrive(37435)] = 173;
            managerPosition[IconManager.UpdateDrive(31297)] = 173;
            managerPosition[IconManager.UpdateDrive(37460)] = 174;
            managerPosition[IconManager.UpdateDrive(31310)] = 174;
            managerPosition[IconManager.UpdateDrive(37475)] = 175;
            managerPosition[IconManager.UpdateDrive(31333)] = 175;
            managerPosition[IconManager.UpdateDrive(37496)] = 176;
            managerPosition[IconManager.UpdateDrive(30839)] = 176;
            managerPosition[IconManager.UpdateDrive(37507)] = 177;
            managerPosition[IconManager.UpdateDrive(31365)] = 177;
            managerPosition[IconManager.UpdateDrive(37524)] = 178;
            managerPosition[IconManager.UpdateDrive(31433)] = 178;
            managerPosition[IconManager.UpdateDrive(37551)] = 179;
            managerPosition[IconManager.UpdateDrive(31378)] = 179;
            managerPosition[IconManager.UpdateDrive(37580)] = 180;
            managerPosition[IconManager.UpdateDrive(31391)] = 180;
            managerPosition[IconManager.UpdateDrive(35886)] = 181;
            managerPosition[IconManager.UpdateDrive(31446)] = 181;
            managerPosition[IconManager.UpdateDrive(35934)] = 182;
            managerPosition[IconManager.UpdateDrive(31414)] = 182;
            managerPosition[IconManager.UpdateDrive(37609)] = 183;
            // This is the later use of 31057, first written for 148. Its key therefore keeps 183
            // once the method returns.
            managerPosition[IconManager.UpdateDrive(31057)] = 183;
            // This is the later use of 30794, first written for 140. Its key therefore keeps 184,
            // and position 184 also has the key from 30654.
            managerPosition[IconManager.UpdateDrive(30794)] = 184;
            managerPosition[IconManager.UpdateDrive(30654)] = 184;
            managerPosition[IconManager.UpdateDrive(37624)] = 185;
            managerPosition[IconManager.UpdateDrive(31527)] = 185;
            managerPosition[IconManager.UpdateDrive(37645)] = 186;
            managerPosition[IconManager.UpdateDrive(31472)] = 186;
            managerPosition[IconManager.UpdateDrive(37664)] = 187;
            managerPosition[IconManager.UpdateDrive(31485)] = 187;
            managerPosition[IconManager.UpdateDrive(37689)] = 188;
            managerPosition[IconManager.UpdateDrive(31508)] = 188;
            managerPosition[IconManager.UpdateDrive(37714)] = 189;
            managerPosition[IconManager.UpdateDrive(31540)] = 189;
            managerPosition[IconManager.UpdateDrive(37735)] = 190;
            managerPosition[IconManager.UpdateDrive(30880)] = 190;
            managerPosition[IconManager.UpdateDrive(37762)] = 191;
            managerPosition[IconManager.UpdateDrive(30750)] = 191;
            managerPosition[IconManager.UpdateDrive(36016)] = 192;
            managerPosition[IconManager.UpdateDrive(31640)] = 192;
            managerPosition[IconManager.UpdateDrive(37787)] = 193;
            managerPosition[IconManager.UpdateDrive(31585)] = 193;
            managerPosition[IconManager.UpdateDrive(37806)] = 194;
            managerPosition[IconManager.UpdateDrive(31598)] = 194;
            managerPosition[IconManager.UpdateDrive(37831)] = 195;
            managerPosition[IconManager.UpdateDrive(31664)] = 195;
            managerPosition[IconManager.UpdateDrive(37858)] = 196;
            managerPosition[IconManager.UpdateDrive(31621)] = 196;
            managerPosition[IconManager.UpdateDrive(35867)] = 197;
            managerPosition[IconManager.UpdateDrive(31653)] = 197;
            managerPosition[IconManager.UpdateDrive(37885)] = 198;
            managerPosition[IconManager.UpdateDrive(30697)] = 198;
            managerPosition[IconManager.UpdateDrive(37908)] = 199;
            managerPosition[IconManager.UpdateDrive(31677)] = 199;
            managerPosition[IconManager.UpdateDrive(37931)] = 200;
            managerPosition[IconManager.UpdateDrive(31749)] = 200;
            managerPosition[IconManager.UpdateDrive(37954)] = 201;
            managerPosition[IconManager.UpdateDrive(31694)] = 201;
            managerPosition[IconManager.UpdateDrive(37981)] = 202;
            managerPosition[IconManager.UpdateDrive(31707)] = 202;
            managerPosition[IconManager.UpdateDrive(38008)] = 203;
            managerPosition[IconManager.UpdateDrive(31730)] = 203;
            managerPosition[IconManager.UpdateDrive(38035)] = 204;
            managerPosition[IconManager.UpdateDrive(31817)] = 204;
            managerPosition[IconManager.UpdateDrive(38058)] = 205;
            managerPosition[IconManager.UpdateDrive(31762)] = 205;
            managerPosition[IconManager.UpdateDrive(38083)] = 206;
            managerPosition[IconManager.UpdateDrive(31775)] = 206;
            managerPosition[IconManager.UpdateDrive(38106)] = 207;
            managerPosition[IconManager.UpdateDrive(31798)] = 207;
            // Position 208 has a single key, from 31050, with no paired line. Code that expects
            // two keys for every upper-range position would not find a second one here.
            managerPosition[IconManager.UpdateDrive(31050)] = 208;
            managerPosition[IconManager.UpdateDrive(38121)] = 209;
            managerPosition[IconManager.UpdateDrive(31830)] = 209;
            managerPosition[IconManager.UpdateDrive(35906)] = 210;
            managerPosition[IconManager.UpdateDrive(31898)] = 210;
            managerPosition[IconManager.UpdateDrive(38142)] = 211;
            managerPosition[IconManager.UpdateDrive(31843)] = 211;
            managerPosition[IconManager.UpdateDrive(38163)] = 212;
            managerPosition[IconManager.UpdateDrive(31856)] = 212;
            managerPosition[IconManager.UpdateDrive(38184)] = 213;
            managerPosition[IconManager.UpdateDrive(31911)] = 213;
            managerPosition[IconManager.UpdateDrive(38205)] = 214;
            managerPosition[IconManager.UpdateDrive(31879)] = 214;
            managerPosition[IconManager.UpdateDrive(38230)] = 215;
            // This is the later use of 30912, first written for 152. Its key therefore ends at
            // 215, and position 215 is paired with the key from 38230.
            managerPosition[IconManager.UpdateDrive(30912)] = 215;
            managerPosition[IconManager.UpdateDrive(38255)] = 216;
            managerPosition[IconManager.UpdateDrive(30732)] = 216;
            managerPosition[IconManager.UpdateDrive(38280)] = 217;
            managerPosition[IconManager.UpdateDrive(31992)] = 217;
            managerPosition[IconManager.UpdateDrive(38309)] = 218;
            managerPosition[IconManager.UpdateDrive(31937)] = 218;
            managerPosition[IconManager.UpdateDrive(38338)] = 219;
            managerPosition[IconManager.UpdateDrive(31950)] = 219;
            managerPosition[IconManager.UpdateDrive(38367)] = 220;
            managerPosition[IconManager.UpdateDrive(31973)] = 220;
            managerPosition[IconManager.UpdateDrive(38392)] = 221;
            managerPosition[IconManager.UpdateDrive(32005)] = 221;
            // The table ends at position 222, the highest value written. The method only ever adds
            // or overwrites entries, so a new position needs a new line here. Placing it after any
            // line with the same argument decides which value that key keeps.
            managerPosition[IconManager.UpdateDrive(38419)] = 222;
            managerPosition[IconManager.UpdateDrive(30957)] = 222;
        }
    }
}
