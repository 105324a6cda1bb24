/*
 * Builds the static lookup table logSet, which maps the strings returned by
 * ServerEventArgs.ShowConfig for fixed integer arguments to small integer codes. QuoteMenu
 * replaces any earlier table with a fresh Dictionary and then fills it with indexer assignments in
 * source order, so when two assignments use an equal key the later one decides that key's code.
 * Many codes are reachable from two different strings, a few from only one. The codes run from 0
 * to 94 and then from 129 to 222, with nothing in between. The method takes no input and returns
 * nothing, so its whole effect is the new contents of logSet.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal partial class MenuEditor : ToolbarProvider
    {
        /// <summary>
        /// Each call rebuilds the whole table from nothing, so repeated calls give the same
        /// contents as long as ShowConfig returns the same string for the same number. Being
        /// private and static, it can only be reached from inside MenuEditor and does not touch any
        /// instance state.
        /// </summary>
        private static void QuoteMenu()
        {
            // The new dictionary is stored in the field before any entry is added, so code that
            // reads logSet while this method is still running sees a partly filled table. Any
            // reference to the previous dictionary held elsewhere keeps pointing at the old
            // object. With no comparer passed, string keys use the default ordinal comparison, so
            // a lookup must match the returned text exactly, including case.
            logSet = new Dictionary<string, int>();
            // Code 0 is a real entry here, not a placeholder. A caller using TryGetValue also gets
            // 0 in its out parameter when a key is missing, so only the boolean result tells a
            // miss apart from this entry.
            logSet[ServerEventArgs.ShowConfig(29100)] = 0;
            // The indexer setter adds or replaces without throwing on an existing key, unlike Add,
            // which would throw ArgumentException. If ShowConfig returned null, the setter would
            // throw ArgumentNullException and leave logSet holding only the entries added before
            // that point.
            logSet[ServerEventArgs.ShowConfig(29111)] = 1;
            // This is the first code with two keys: ShowConfig(36208) and, on the next line,
            // ShowConfig(29124) both map to 2. Because several strings share one code, the table
            // cannot be turned around to recover a unique string from a code.
            logSet[ServerEventArgs.ShowConfig(36208)] = 2;
            logSet[ServerEventArgs.ShowConfig(29124)] = 2;
            logSet[ServerEventArgs.ShowConfig(29141)] = 3;
            logSet[ServerEventArgs.ShowConfig(36227)] = 4;
            logSet[ServerEventArgs.ShowConfig(29162)] = 4;
            // Codes 5 and 6 each get a single key. In this early stretch single and paired keys
            // are mixed, so the number of strings per code cannot be inferred from the code
            // itself.
            logSet[ServerEventArgs.ShowConfig(29175)] = 5;
            logSet[ServerEventArgs.ShowConfig(29190)] = 6;
            logSet[ServerEventArgs.ShowConfig(36250)] = 7;
            logSet[ServerEventArgs.ShowConfig(29991)] = 7;
            logSet[ServerEventArgs.ShowConfig(29230)] = 8;
            logSet[ServerEventArgs.ShowConfig(29249)] = 9;
            logSet[ServerEventArgs.ShowConfig(36267)] = 10;
            logSet[ServerEventArgs.ShowConfig(29270)] = 10;
            logSet[ServerEventArgs.ShowConfig(29287)] = 11;
            logSet[ServerEventArgs.ShowConfig(29296)] = 12;
            logSet[ServerEventArgs.ShowConfig(31039)] = 13;
            // ShowConfig(29307) is set to 13 here, but a later line in this method sets the same
            // argument to 141. Since the last write wins, the final table maps it to 141, and code
            // 13 stays reachable only through ShowConfig(31039) from the line above.
            logSet[ServerEventArgs.ShowConfig(29307)] = 13;
            // Codes 14 through 31 each get exactly one key, and each key's argument is larger than
            // the one before it. That order is only a pattern in the source and is not required by
            // the dictionary.
            logSet[ServerEventArgs.ShowConfig(29320)] = 14;
            logSet[ServerEventArgs.ShowConfig(29333)] = 15;
            logSet[ServerEventArgs.ShowConfig(29344)] = 16;
            logSet[ServerEventArgs.ShowConfig(29353)] = 17;
            logSet[ServerEventArgs.ShowConfig(29360)] = 18;
            logSet[ServerEventArgs.ShowConfig(29367)] = 19;
            logSet[ServerEventArgs.ShowConfig(29378)] = 20;
            logSet[ServerEventArgs.ShowConfig(29387)] = 21;
            logSet[ServerEventArgs.ShowConfig(29396)] = 22;
            logSet[ServerEventArgs.ShowConfig(29403)] = 23;
            logSet[ServerEventArgs.ShowConfig(29414)] = 24;
            logSet[ServerEventArgs.ShowConfig(29425)] = 25;
            logSet[ServerEventArgs.ShowConfig(29434)] = 26;
            logSet[ServerEventArgs.ShowConfig(29445)] = 27;
            logSet[ServerEventArgs.ShowConfig(29464)] = 28;
            logSet[ServerEventArgs.ShowConfig(29473)] = 29;
            logSet[ServerEventArgs.ShowConfig(29484)] = 30;
            logSet[ServerEventArgs.ShowConfig(29499)] = 31;
            // From code 32 onward most codes come in pairs. In most pairs the first argument lies
            // between about 35000 and 38200 and the second between about 29500 and 32000. Keep
            // both lines of a pair together when editing, so that neither string loses its code.
            logSet[ServerEventArgs.ShowConfig(36292)] = 32;
            logSet[ServerEventArgs.ShowConfig(29516)] = 32;
            logSet[ServerEventArgs.ShowConfig(36311)] = 33;
            logSet[ServerEventArgs.ShowConfig(29521)] = 33;
            logSet[ServerEventArgs.ShowConfig(36322)] = 34;
            logSet[ServerEventArgs.ShowConfig(29524)] = 34;
            logSet[ServerEventArgs.ShowConfig(36331)] = 35;
            logSet[ServerEventArgs.ShowConfig(29527)] = 35;
            logSet[ServerEventArgs.ShowConfig(35972)] = 36;
            logSet[ServerEventArgs.ShowConfig(29530)] = 36;
            logSet[ServerEventArgs.ShowConfig(36338)] = 37;
            logSet[ServerEventArgs.ShowConfig(29533)] = 37;
            logSet[ServerEventArgs.ShowConfig(36353)] = 38;
            logSet[ServerEventArgs.ShowConfig(29536)] = 38;
            logSet[ServerEventArgs.ShowConfig(36360)] = 39;
            logSet[ServerEventArgs.ShowConfig(29539)] = 39;
            logSet[ServerEventArgs.ShowConfig(36371)] = 40;
            logSet[ServerEventArgs.ShowConfig(29542)] = 40;
            logSet[ServerEventArgs.ShowConfig(36378)] = 41;
            logSet[ServerEventArgs.ShowConfig(29545)] = 41;
            logSet[ServerEventArgs.ShowConfig(36387)] = 42;
            logSet[ServerEventArgs.ShowConfig(29548)] = 42;
            logSet[ServerEventArgs.ShowConfig(36400)] = 43;
            logSet[ServerEventArgs.ShowConfig(29551)] = 43;
            logSet[ServerEventArgs.ShowConfig(36411)] = 44;
            logSet[ServerEventArgs.ShowConfig(29554)] = 44;
            logSet[ServerEventArgs.ShowConfig(36424)] = 45;
            logSet[ServerEventArgs.ShowConfig(29557)] = 45;
            logSet[ServerEventArgs.ShowConfig(36429)] = 46;
            logSet[ServerEventArgs.ShowConfig(29560)] = 46;
            logSet[ServerEventArgs.ShowConfig(36434)] = 47;
            logSet[ServerEventArgs.ShowConfig(29563)] = 47;
            logSet[ServerEventArgs.ShowConfig(36449)] = 48;
            logSet[ServerEventArgs.ShowConfig(29566)] = 48;
            logSet[ServerEventArgs.ShowConfig(36454)] = 49;
            logSet[ServerEventArgs.ShowConfig(29569)] = 49;
            logSet[ServerEventArgs.ShowConfig(36465)] = 50;
            logSet[ServerEventArgs.ShowConfig(29572)] = 50;
            logSet[ServerEventArgs.ShowConfig(36472)] = 51;
            logSet[ServerEventArgs.ShowConfig(29575)] = 51;
            logSet[ServerEventArgs.ShowConfig(36483)] = 52;
            logSet[ServerEventArgs.ShowConfig(29578)] = 52;
            logSet[ServerEventArgs.ShowConfig(36490)] = 53;
            logSet[ServerEventArgs.ShowConfig(29581)] = 53;
            logSet[ServerEventArgs.ShowConfig(36505)] = 54;
            logSet[ServerEventArgs.ShowConfig(29584)] = 54;
            logSet[ServerEventArgs.ShowConfig(35923)] = 55;
            logSet[ServerEventArgs.ShowConfig(29587)] = 55;
            logSet[ServerEventArgs.ShowConfig(36518)] = 56;
            logSet[ServerEventArgs.ShowConfig(29590)] = 56;
            logSet[ServerEventArgs.ShowConfig(36523)] = 57;
            logSet[ServerEventArgs.ShowConfig(29593)] = 57;
            logSet[ServerEventArgs.ShowConfig(36530)] = 58;
            logSet[ServerEventArgs.ShowConfig(29596)] = 58;
            // Code 59 has only one key, which breaks the run of pairs. Codes 61 and 63 just below
            // are single entries in the same way.
            logSet[ServerEventArgs.ShowConfig(29599)] = 59;
            logSet[ServerEventArgs.ShowConfig(36539)] = 60;
            logSet[ServerEventArgs.ShowConfig(29622)] = 60;
            logSet[ServerEventArgs.ShowConfig(29641)] = 61;
            logSet[ServerEventArgs.ShowConfig(36558)] = 62;
            logSet[ServerEventArgs.ShowConfig(29666)] = 62;
            logSet[ServerEventArgs.ShowConfig(29689)] = 63;
            logSet[ServerEventArgs.ShowConfig(36585)] = 64;
            logSet[ServerEventArgs.ShowConfig(30413)] = 64;
            logSet[ServerEventArgs.ShowConfig(36604)] = 65;
            logSet[ServerEventArgs.ShowConfig(29729)] = 65;
            logSet[ServerEventArgs.ShowConfig(36615)] = 66;
            logSet[ServerEventArgs.ShowConfig(29732)] = 66;
            logSet[ServerEventArgs.ShowConfig(36624)] = 67;
            logSet[ServerEventArgs.ShowConfig(29735)] = 67;
            logSet[ServerEventArgs.ShowConfig(36631)] = 68;
            logSet[ServerEventArgs.ShowConfig(29738)] = 68;
            logSet[ServerEventArgs.ShowConfig(36642)] = 69;
            logSet[ServerEventArgs.ShowConfig(29741)] = 69;
            logSet[ServerEventArgs.ShowConfig(36657)] = 70;
            logSet[ServerEventArgs.ShowConfig(29744)] = 70;
            logSet[ServerEventArgs.ShowConfig(36664)] = 71;
            logSet[ServerEventArgs.ShowConfig(29747)] = 71;
            logSet[ServerEventArgs.ShowConfig(36675)] = 72;
            logSet[ServerEventArgs.ShowConfig(29750)] = 72;
            logSet[ServerEventArgs.ShowConfig(36682)] = 73;
            logSet[ServerEventArgs.ShowConfig(29753)] = 73;
            logSet[ServerEventArgs.ShowConfig(36691)] = 74;
            logSet[ServerEventArgs.ShowConfig(29756)] = 74;
            logSet[ServerEventArgs.ShowConfig(36700)] = 75;
            logSet[ServerEventArgs.ShowConfig(29759)] = 75;
            logSet[ServerEventArgs.ShowConfig(36711)] = 76;
            logSet[ServerEventArgs.ShowConfig(29762)] = 76;
            // ShowConfig(30815) is assigned 77 here and reassigned to 149 further down. After the
            // method finishes, code 77 is reachable only through ShowConfig(29765) on the next
            // line.
            logSet[ServerEventArgs.ShowConfig(30815)] = 77;
            logSet[ServerEventArgs.ShowConfig(29765)] = 77;
            logSet[ServerEventArgs.ShowConfig(36724)] = 78;
            logSet[ServerEventArgs.ShowConfig(29768)] = 78;
            logSet[ServerEventArgs.ShowConfig(36729)] = 79;
            logSet[ServerEventArgs.ShowConfig(29771)] = 79;
            logSet[ServerEventArgs.ShowConfig(35901)] = 80;
            logSet[ServerEventArgs.ShowConfig(29774)] = 80;
            logSet[ServerEventArgs.ShowConfig(36744)] = 81;
            logSet[ServerEventArgs.ShowConfig(29777)] = 81;
            logSet[ServerEventArgs.ShowConfig(36755)] = 82;
            logSet[ServerEventArgs.ShowConfig(29780)] = 82;
            logSet[ServerEventArgs.ShowConfig(36762)] = 83;
            logSet[ServerEventArgs.ShowConfig(29783)] = 83;
            logSet[ServerEventArgs.ShowConfig(36773)] = 84;
            logSet[ServerEventArgs.ShowConfig(29786)] = 84;
            logSet[ServerEventArgs.ShowConfig(36780)] = 85;
            logSet[ServerEventArgs.ShowConfig(29789)] = 85;
            logSet[ServerEventArgs.ShowConfig(36795)] = 86;
            logSet[ServerEventArgs.ShowConfig(29792)] = 86;
            logSet[ServerEventArgs.ShowConfig(36808)] = 87;
            logSet[ServerEventArgs.ShowConfig(29795)] = 87;
            logSet[ServerEventArgs.ShowConfig(36819)] = 88;
            logSet[ServerEventArgs.ShowConfig(29798)] = 88;
            logSet[ServerEventArgs.ShowConfig(36824)] = 89;
            logSet[ServerEventArgs.ShowConfig(29801)] = 89;
            logSet[ServerEventArgs.ShowConfig(36831)] = 90;
            logSet[ServerEventArgs.ShowConfig(29804)] = 90;
            // Codes 91, 92 and 93 each have a single key. Code 94 after them is the last value in
            // the lower block.
            logSet[ServerEventArgs.ShowConfig(29807)] = 91;
            logSet[ServerEventArgs.ShowConfig(29826)] = 92;
            logSet[ServerEventArgs.ShowConfig(29833)] = 93;
            logSet[ServerEventArgs.ShowConfig(36840)] = 94;
            logSet[ServerEventArgs.ShowConfig(29854)] = 94;
            // The codes jump from 94 straight to 129. No assignment in this method produces any
            // value from 95 through 128, so no string in the table yields a code in that range.
            logSet[ServerEventArgs.ShowConfig(36855)] = 129;
            logSet[ServerEventArgs.ShowConfig(29875)] = 129;
            logSet[ServerEventArgs.ShowConfig(36872)] = 130;
            logSet[ServerEventArgs.ShowConfig(29896)] = 130;
            logSet[ServerEventArgs.ShowConfig(35800)] = 131;
            logSet[ServerEventArgs.ShowConfig(29905)] = 131;
            logSet[ServerEventArgs.ShowConfig(29922)] = 132;
            // Code 132 is one of the few pairs whose second argument, 29974, is also below 30000.
            // In most pairs that is true only of the second argument.
            logSet[ServerEventArgs.ShowConfig(29974)] = 132;
            logSet[ServerEventArgs.ShowConfig(35783)] = 133;
            logSet[ServerEventArgs.ShowConfig(29939)] = 133;
            logSet[ServerEventArgs.ShowConfig(29946)] = 134;
            logSet[ServerEventArgs.ShowConfig(30925)] = 134;
            logSet[ServerEventArgs.ShowConfig(36885)] = 135;
            logSet[ServerEventArgs.ShowConfig(29959)] = 135;
            logSet[ServerEventArgs.ShowConfig(36894)] = 136;
            logSet[ServerEventArgs.ShowConfig(30510)] = 136;
            logSet[ServerEventArgs.ShowConfig(36909)] = 137;
            logSet[ServerEventArgs.ShowConfig(31101)] = 137;
            logSet[ServerEventArgs.ShowConfig(36920)] = 138;
            logSet[ServerEventArgs.ShowConfig(30618)] = 138;
            logSet[ServerEventArgs.ShowConfig(36931)] = 139;
            logSet[ServerEventArgs.ShowConfig(30039)] = 139;
            logSet[ServerEventArgs.ShowConfig(36950)] = 140;
            // ShowConfig(30794) gets 140 here, but a later assignment sets it to 184. As a result,
            // code 140 ends up reachable only through ShowConfig(36950) on the line above.
            logSet[ServerEventArgs.ShowConfig(30794)] = 140;
            logSet[ServerEventArgs.ShowConfig(36969)] = 141;
            // This write overwrites the earlier 13 for ShowConfig(29307), so that string finally
            // maps to 141. Moving this line above the earlier one would reverse the outcome.
            logSet[ServerEventArgs.ShowConfig(29307)] = 141;
            logSet[ServerEventArgs.ShowConfig(36984)] = 142;
            logSet[ServerEventArgs.ShowConfig(31018)] = 142;
            logSet[ServerEventArgs.ShowConfig(37005)] = 143;
            logSet[ServerEventArgs.ShowConfig(30467)] = 143;
            // Codes 144 and 145 each have a single key, both with arguments in the lower range.
            logSet[ServerEventArgs.ShowConfig(30944)] = 144;
            logSet[ServerEventArgs.ShowConfig(30861)] = 145;
            logSet[ServerEventArgs.ShowConfig(37024)] = 146;
            logSet[ServerEventArgs.ShowConfig(30995)] = 146;
            logSet[ServerEventArgs.ShowConfig(35819)] = 147;
            logSet[ServerEventArgs.ShowConfig(31074)] = 147;
            // ShowConfig(31057) is set to 148 here and overwritten with 183 further down. After
            // that, code 148 is reached only through ShowConfig(30424) on the next line.
            logSet[ServerEventArgs.ShowConfig(31057)] = 148;
            logSet[ServerEventArgs.ShowConfig(30424)] = 148;
            logSet[ServerEventArgs.ShowConfig(37037)] = 149;
            // This second assignment for ShowConfig(30815) replaces the earlier 77, leaving 149
            // with two keys, 37037 and 30815, in the final table.
            logSet[ServerEventArgs.ShowConfig(30815)] = 149;
            logSet[ServerEventArgs.ShowConfig(35844)] = 150;
            logSet[ServerEventArgs.ShowConfig(30206)] = 150;
            logSet[ServerEventArgs.ShowConfig(30225)] = 151;
            logSet[ServerEventArgs.ShowConfig(30177)] = 151;
            // ShowConfig(30912) is set to 152 here and later set to 215. In the finished table,
            // code 152 keeps only ShowConfig(30536) from the next line.
            logSet[ServerEventArgs.ShowConfig(30912)] = 152;
            logSet[ServerEventArgs.ShowConfig(30536)] = 152;
            logSet[ServerEventArgs.ShowConfig(35766)] = 153;
            logSet[ServerEventArgs.ShowConfig(30771)] = 153;
            logSet[ServerEventArgs.ShowConfig(37062)] = 154;
            logSet[ServerEventArgs.ShowConfig(30672)] = 154;
            logSet[ServerEventArgs.ShowConfig(35949)] = 155;
            logSet[ServerEventArgs.ShowConfig(30319)] = 155;
            logSet[ServerEventArgs.ShowConfig(30348)] = 156;
            logSet[ServerEventArgs.ShowConfig(30891)] = 156;
            logSet[ServerEventArgs.ShowConfig(37085)] = 157;
            logSet[ServerEventArgs.ShowConfig(30846)] = 157;
            logSet[ServerEventArgs.ShowConfig(37108)] = 158;
            logSet[ServerEventArgs.ShowConfig(30968)] = 158;
            logSet[ServerEventArgs.ShowConfig(37133)] = 159;
            logSet[ServerEventArgs.ShowConfig(30388)] = 159;
            logSet[ServerEventArgs.ShowConfig(37162)] = 160;
            logSet[ServerEventArgs.ShowConfig(31175)] = 160;
            logSet[ServerEventArgs.ShowConfig(37173)] = 161;
            logSet[ServerEventArgs.ShowConfig(31120)] = 161;
            logSet[ServerEventArgs.ShowConfig(37190)] = 162;
            logSet[ServerEventArgs.ShowConfig(31133)] = 162;
            logSet[ServerEventArgs.ShowConfig(37207)] = 163;
            logSet[ServerEventArgs.ShowConfig(31199)] = 163;
            logSet[ServerEventArgs.ShowConfig(37230)] = 164;
            logSet[ServerEventArgs.ShowConfig(31156)] = 164;
            logSet[ServerEventArgs.ShowConfig(37259)] = 165;
            logSet[ServerEventArgs.ShowConfig(31188)] = 165;
            logSet[ServerEventArgs.ShowConfig(37280)] = 166;
            logSet[ServerEventArgs.ShowConfig(30613)] = 166;
            logSet[ServerEventArgs.ShowConfig(37297)] = 167;
            logSet[ServerEventArgs.ShowConfig(31212)] = 167;
            logSet[ServerEventArgs.ShowConfig(37322)] = 168;
            logSet[ServerEventArgs.ShowConfig(31284)] = 168;
            logSet[ServerEventArgs.ShowConfig(37333)] = 169;
            logSet[ServerEventArgs.ShowConfig(31229)] = 169;
            logSet[ServerEventArgs.ShowConfig(37362)] = 170;
            logSet[ServerEventArgs.ShowConfig(31242)] = 170;
            logSet[ServerEventArgs.ShowConfig(37391)] = 171;
            logSet[ServerEventArgs.ShowConfig(31265)] = 171;
            logSet[ServerEventArgs.ShowConfig(37410)] = 172;
            logSet[ServerEventArgs.ShowConfig(31352)] = 172;
            logSet[ServerEventArgs.ShowConfig(37435)] = 173;
            logSet[ServerEventArgs.ShowConfig(31297)] = 173;
            logSet[ServerEventArgs.ShowConfig(37460)] = 174;
            logSet[ServerEventArgs.ShowConfig(31310)] = 174;
            logSet[ServerEventArgs.ShowConfig(37475)] = 175;
            logSet[ServerEventArgs.ShowConfig(31333)] = 175;
            logSet[ServerEventArgs.ShowConfig(37496)] = 176;
            logSet[ServerEventArgs.ShowConfig(30839)] = 176;
            logSet[ServerEventArgs.ShowConfig(37507)] = 177;
            logSet[ServerEventArgs.ShowConfig(31365)] = 177;
            logSet[ServerEventArgs.ShowConfig(37524)] = 178;
            logSet[ServerEventArgs.ShowConfig(31433)] = 178;
            logSet[ServerEventArgs.ShowConfig(37551)] = 179;
            logSet[ServerEventArgs.ShowConfig(31378)] = 179;
            logSet[ServerEventArgs.ShowConfig(37580)] = 180;
            logSet[ServerEventArgs.ShowConfig(31391)] = 180;
            logSet[ServerEventArgs.ShowConfig(35886)] = 181;
            logSet[ServerEventArgs.ShowConfig(31446)] = 181;
            logSet[ServerEventArgs.ShowConfig(35934)] = 182;
            logSet[ServerEventArgs.ShowConfig(31414)] = 182;
            logSet[ServerEventArgs.ShowConfig(37609)] = 183;
            // This write is the final one for ShowConfig(31057), so it maps to 183, and 183 keeps
            // both of its keys.
            logSet[ServerEventArgs.ShowConfig(31057)] = 183;
            // This reassigns ShowConfig(30794) from 140 to 184. Both keys of code 184 have
            // arguments below 31000, unlike most pairs in this stretch.
            logSet[ServerEventArgs.ShowConfig(30794)] = 184;
            logSet[ServerEventArgs.ShowConfig(30654)] = 184;
            logSet[ServerEventArgs.ShowConfig(37624)] = 185;
            logSet[ServerEventArgs.ShowConfig(31527)] = 185;
            logSet[ServerEventArgs.ShowConfig(37645)] = 186;
            logSet[ServerEventArgs.ShowConfig(31472)] = 186;
            logSet[ServerEventArgs.ShowConfig(37664)] = 187;
            logSet[ServerEventArgs.ShowConfig(31485)] = 187;
            logSet[ServerEventArgs.ShowConfig(37689)] = 188;
            logSet[ServerEventArgs.ShowConfig(31508)] = 188;
            logSet[ServerEventArgs.ShowConfig(37714)] = 189;
            logSet[ServerEventArgs.ShowConfig(31540)] = 189;
            logSet[ServerEventArgs.ShowConfig(37735)] = 190;
            logSet[ServerEventArgs.ShowConfig(30880)] = 190;
            logSet[ServerEventArgs.ShowConfig(37762)] = 191;
            logSet[ServerEventArgs.ShowConfig(30750)] = 191;
            logSet[ServerEventArgs.ShowConfig(36016)] = 192;
            logSet[ServerEventArgs.ShowConfig(31640)] = 192;
            logSet[ServerEventArgs.ShowConfig(37787)] = 193;
            logSet[ServerEventArgs.ShowConfig(31585)] = 193;
            logSet[ServerEventArgs.ShowConfig(37806)] = 194;
            logSet[ServerEventArgs.ShowConfig(31598)] = 194;
            logSet[ServerEventArgs.ShowConfig(37831)] = 195;
            logSet[ServerEventArgs.ShowConfig(31664)] = 195;
            logSet[ServerEventArgs.ShowConfig(37858)] = 196;
            logSet[ServerEventArgs.ShowConfig(31621)] = 196;
            logSet[ServerEventArgs.ShowConfig(35867)] = 197;
            logSet[ServerEventArgs.ShowConfig(31653)] = 197;
            logSet[ServerEventArgs.ShowConfig(37885)] = 198;
            logSet[ServerEventArgs.ShowConfig(30697)] = 198;
            logSet[ServerEventArgs.ShowConfig(37908)] = 199;
            logSet[ServerEventArgs.ShowConfig(31677)] = 199;
            logSet[ServerEventArgs.ShowConfig(37931)] = 200;
            logSet[ServerEventArgs.ShowConfig(31749)] = 200;
            logSet[ServerEventArgs.ShowConfig(37954)] = 201;
            logSet[ServerEventArgs.ShowConfig(31694)] = 201;
            logSet[ServerEventArgs.ShowConfig(37981)] = 202;
            logSet[ServerEventArgs.ShowConfig(31707)] = 202;
            logSet[ServerEventArgs.ShowConfig(38008)] = 203;
            logSet[ServerEventArgs.ShowConfig(31730)] = 203;
            logSet[ServerEventArgs.ShowConfig(38035)] = 204;
            logSet[ServerEventArgs.ShowConfig(31817)] = 204;
            logSet[ServerEventArgs.ShowConfig(38058)] = 205;
            logSet[ServerEventArgs.ShowConfig(31762)] = 205;
            logSet[ServerEventArgs.ShowConfig(38083)] = 206;
            logSet[ServerEventArgs.ShowConfig(31775)] = 206;
            logSet[ServerEventArgs.ShowConfig(38106)] = 207;
            logSet[ServerEventArgs.ShowConfig(31798)] = 207;
            // Code 208 has a single key, an exception in the paired run that surrounds it.
            logSet[ServerEventArgs.ShowConfig(31050)] = 208;
            logSet[ServerEventArgs.ShowConfig(38121)] = 209;
            logSet[ServerEventArgs.ShowConfig(31830)] = 209;
            logSet[ServerEventArgs.ShowConfig(35906)] = 210;
            logSet[ServerEventArgs.ShowConfig(31898)] = 210;
            logSet[ServerEventArgs.ShowConfig(38142)] = 211;
            logSet[ServerEventArgs.ShowConfig(31843)] = 211;
            logSet[ServerEventArgs.ShowConfig(38163)] = 212;
            logSet[ServerEventArgs.ShowConfig(31856)] = 212;
            logSet[ServerEventArgs.ShowConfig(38184)] = 213;
            logSet[ServerEventArgs.ShowConfig(31911)] = 213;
            logSet[ServerEventArgs.ShowConfig(38205)] = 214;
            logSet[ServerEventArgs.ShowConfig(31879)] = 214;
            logSet[ServerEventArgs.ShowConfig(38230)] = 215;
            // The last write for ShowConfig(30912) makes it 215 rather than 152. If these
            // overwritten arguments were ever changed, the codes 13, 77, 140, 148 and 152 would
            // each regain a second key.
            logSet[ServerEventArgs.ShowConfig(30912)] = 215;
            logSet[ServerEventArgs.ShowConfig(38255)] = 216;
            logSet[ServerEventArgs.ShowConfig(30732)] = 216;
            logSet[ServerEventArgs.ShowConfig(38280)] = 217;
            logSet[ServerEventArgs.ShowConfig(31992)] = 217;
            logSet[ServerEventArgs.ShowConfig(38309)] = 218;
            logSet[ServerEventArgs.ShowConfig(31937)] = 218;
            logSet[ServerEventArgs.ShowConfig(38338)] = 219;
            logSet[ServerEventArgs.ShowConfig(31950)] = 219;
            logSet[ServerEventArgs.ShowConfig(38367)] = 220;
            logSet[ServerEventArgs.ShowConfig(31973)] = 220;
            logSet[ServerEventArgs.ShowConfig(38392)] = 221;
            logSet[ServerEventArgs.ShowConfig(32005)] = 221;
            logSet[ServerEventArgs.ShowConfig(38419)] = 222;
            // This is the last entry; 222 is the highest code the table holds. Once this line
            // runs, logSet is complete, and every string not added above is simply absent from it.
            logSet[ServerEventArgs.ShowConfig(30957)] = 222;

        }
    }
}
