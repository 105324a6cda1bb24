/*
 * Builds a string-to-number lookup table and stores it in the static field generatorHandle. The
 * one method here drops whatever the field held and fills a fresh Dictionary<String, Int32> with
 * 223 assignments. Each key is the string GroupDictionary.PrintGroup returns for a fixed integer
 * argument. Each value is the next number from 0 to 222, in statement order, so a caller holding
 * one of those strings gets its number back in a single hash lookup. The table only exists once
 * this method has run, and keys are set through the indexer, so when a string comes up more than
 * once only the number from its last assignment stays.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal partial class FileSerializer : BitmapDictionary
    {
        /// <summary>
        /// Rebuilds the whole table on every call instead of adding to the existing one, so calling
        /// it again never fails over keys that are already present. Being private and static, it
        /// can only be called from code in FileSerializer, and the table it builds is shared by
        /// every instance rather than held per object. It takes no arguments and returns nothing;
        /// its only effect is the new dictionary left in the field.
        /// </summary>
        private static void ClearActivator()
        {
            // The new, empty dictionary is stored in the field before any key is added, so the
            // field fills up one entry per statement. If PrintGroup throws, or returns null (the
            // indexer then throws ArgumentNullException), the method stops and the field keeps a
            // partly filled table. A reference to the earlier dictionary taken before this call
            // still points at the old object. The default string comparer makes keys match only on
            // exact, case-sensitive ordinal equality.
            generatorHandle = new Dictionary<String, Int32>();
            // Every statement follows this pattern: call PrintGroup with a literal integer, use
            // the returned string as the key, and store the statement's position as the value,
            // counting from 0 here. The method does nothing else with the integers. Because they
            // are neither sorted nor evenly spaced, only the order of the statements decides which
            // number a key receives, so inserting or moving a line shifts the values of every line
            // after it.
            generatorHandle[GroupDictionary.PrintGroup(29100)] = 0;
            generatorHandle[GroupDictionary.PrintGroup(29111)] = 1;
            generatorHandle[GroupDictionary.PrintGroup(29124)] = 2;
            generatorHandle[GroupDictionary.PrintGroup(29141)] = 3;
            generatorHandle[GroupDictionary.PrintGroup(29162)] = 4;
            generatorHandle[GroupDictionary.PrintGroup(29175)] = 5;
            generatorHandle[GroupDictionary.PrintGroup(29190)] = 6;
            // The values keep rising by one per line even where the argument falls outside the
            // rising run around it, as 29991 does between 29190 and 29230.
            generatorHandle[GroupDictionary.PrintGroup(29991)] = 7;
            generatorHandle[GroupDictionary.PrintGroup(29230)] = 8;
            generatorHandle[GroupDictionary.PrintGroup(29249)] = 9;
            generatorHandle[GroupDictionary.PrintGroup(29270)] = 10;
            generatorHandle[GroupDictionary.PrintGroup(29287)] = 11;
            generatorHandle[GroupDictionary.PrintGroup(29296)] = 12;
            // Argument 29307 is passed a second time further down, for value 140, and that later
            // assignment decides what this key finally holds.
            generatorHandle[GroupDictionary.PrintGroup(29307)] = 13;
            generatorHandle[GroupDictionary.PrintGroup(29320)] = 14;
            generatorHandle[GroupDictionary.PrintGroup(29333)] = 15;
            generatorHandle[GroupDictionary.PrintGroup(29344)] = 16;
            generatorHandle[GroupDictionary.PrintGroup(29353)] = 17;
            generatorHandle[GroupDictionary.PrintGroup(29360)] = 18;
            generatorHandle[GroupDictionary.PrintGroup(29367)] = 19;
            generatorHandle[GroupDictionary.PrintGroup(29378)] = 20;
            generatorHandle[GroupDictionary.PrintGroup(29387)] = 21;
            generatorHandle[GroupDictionary.PrintGroup(29396)] = 22;
            generatorHandle[GroupDictionary.PrintGroup(29403)] = 23;
            generatorHandle[GroupDictionary.PrintGroup(29414)] = 24;
            generatorHandle[GroupDictionary.PrintGroup(29425)] = 25;
            generatorHandle[GroupDictionary.PrintGroup(29434)] = 26;
            generatorHandle[GroupDictionary.PrintGroup(29445)] = 27;
            generatorHandle[GroupDictionary.PrintGroup(29464)] = 28;
            generatorHandle[GroupDictionary.PrintGroup(29473)] = 29;
            generatorHandle[GroupDictionary.PrintGroup(29484)] = 30;
            generatorHandle[GroupDictionary.PrintGroup(29499)] = 31;
            generatorHandle[GroupDictionary.PrintGroup(29516)] = 32;
            // From value 33 to value 59 the arguments rise by exactly 3 per line, 29521, 29524,
            // 29527 and on to 29599, while the values rise by 1. Each key still comes from its own
            // literal, not from a formula, so changing one line affects only that entry.
            generatorHandle[GroupDictionary.PrintGroup(29521)] = 33;
            generatorHandle[GroupDictionary.PrintGroup(29524)] = 34;
            generatorHandle[GroupDictionary.PrintGroup(29527)] = 35;
            generatorHandle[GroupDictionary.PrintGroup(29530)] = 36;
            generatorHandle[GroupDictionary.PrintGroup(29533)] = 37;
            generatorHandle[GroupDictionary.PrintGroup(29536)] = 38;
            generatorHandle[GroupDictionary.PrintGroup(29539)] = 39;
            generatorHandle[GroupDictionary.PrintGroup(29542)] = 40;
            generatorHandle[GroupDictionary.PrintGroup(29545)] = 41;
            generatorHandle[GroupDictionary.PrintGroup(29548)] = 42;
            generatorHandle[GroupDictionary.PrintGroup(29551)] = 43;
            generatorHandle[GroupDictionary.PrintGroup(29554)] = 44;
            generatorHandle[GroupDictionary.PrintGroup(29557)] = 45;
            generatorHandle[GroupDictionary.PrintGroup(29560)] = 46;
            generatorHandle[GroupDictionary.PrintGroup(29563)] = 47;
            generatorHandle[GroupDictionary.PrintGroup(29566)] = 48;
            generatorHandle[GroupDictionary.PrintGroup(29569)] = 49;
            generatorHandle[GroupDictionary.PrintGroup(29572)] = 50;
            generatorHandle[GroupDictionary.PrintGroup(29575)] = 51;
            generatorHandle[GroupDictionary.PrintGroup(29578)] = 52;
            generatorHandle[GroupDictionary.PrintGroup(29581)] = 53;
            generatorHandle[GroupDictionary.PrintGroup(29584)] = 54;
            generatorHandle[GroupDictionary.PrintGroup(29587)] = 55;
            generatorHandle[GroupDictionary.PrintGroup(29590)] = 56;
            generatorHandle[GroupDictionary.PrintGroup(29593)] = 57;
            generatorHandle[GroupDictionary.PrintGroup(29596)] = 58;
            generatorHandle[GroupDictionary.PrintGroup(29599)] = 59;
            // After value 59 the gaps between arguments widen again (29599, 29622, 29641, 29666,
            // 29689), and 30413 for value 64 comes before a second run of threes resumes at value
            // 65.
            generatorHandle[GroupDictionary.PrintGroup(29622)] = 60;
            generatorHandle[GroupDictionary.PrintGroup(29641)] = 61;
            generatorHandle[GroupDictionary.PrintGroup(29666)] = 62;
            generatorHandle[GroupDictionary.PrintGroup(29689)] = 63;
            generatorHandle[GroupDictionary.PrintGroup(30413)] = 64;
            // Values 65 to 91 form the second evenly spaced run: the arguments rise by 3 from
            // 29729 to 29807, twenty-seven lines with one value each.
            generatorHandle[GroupDictionary.PrintGroup(29729)] = 65;
            generatorHandle[GroupDictionary.PrintGroup(29732)] = 66;
            generatorHandle[GroupDictionary.PrintGroup(29735)] = 67;
            generatorHandle[GroupDictionary.PrintGroup(29738)] = 68;
            generatorHandle[GroupDictionary.PrintGroup(29741)] = 69;
            generatorHandle[GroupDictionary.PrintGroup(29744)] = 70;
            generatorHandle[GroupDictionary.PrintGroup(29747)] = 71;
            generatorHandle[GroupDictionary.PrintGroup(29750)] = 72;
            generatorHandle[GroupDictionary.PrintGroup(29753)] = 73;
            generatorHandle[GroupDictionary.PrintGroup(29756)] = 74;
            generatorHandle[GroupDictionary.PrintGroup(29759)] = 75;
            generatorHandle[GroupDictionary.PrintGroup(29762)] = 76;
            generatorHandle[GroupDictionary.PrintGroup(29765)] = 77;
            generatorHandle[GroupDictionary.PrintGroup(29768)] = 78;
            generatorHandle[GroupDictionary.PrintGroup(29771)] = 79;
            generatorHandle[GroupDictionary.PrintGroup(29774)] = 80;
            generatorHandle[GroupDictionary.PrintGroup(29777)] = 81;
            generatorHandle[GroupDictionary.PrintGroup(29780)] = 82;
            generatorHandle[GroupDictionary.PrintGroup(29783)] = 83;
            generatorHandle[GroupDictionary.PrintGroup(29786)] = 84;
            generatorHandle[GroupDictionary.PrintGroup(29789)] = 85;
            generatorHandle[GroupDictionary.PrintGroup(29792)] = 86;
            generatorHandle[GroupDictionary.PrintGroup(29795)] = 87;
            generatorHandle[GroupDictionary.PrintGroup(29798)] = 88;
            generatorHandle[GroupDictionary.PrintGroup(29801)] = 89;
            generatorHandle[GroupDictionary.PrintGroup(29804)] = 90;
            generatorHandle[GroupDictionary.PrintGroup(29807)] = 91;
            generatorHandle[GroupDictionary.PrintGroup(29826)] = 92;
            generatorHandle[GroupDictionary.PrintGroup(29833)] = 93;
            generatorHandle[GroupDictionary.PrintGroup(29854)] = 94;
            // Argument 30225 is passed for values 95, 97, 109, 111, 112, 117 and 125. If
            // PrintGroup gives the same string each time, the indexer replaces the old value
            // without throwing, where Add would have thrown. The key then ends up mapped to 125,
            // and lookups by that string never return the six earlier numbers.
            generatorHandle[GroupDictionary.PrintGroup(30225)] = 95;
            // Value 96 takes the largest argument in the table, 36199, and sits between two uses
            // of 30225, so removing either neighbouring line would shift the values of everything
            // after it.
            generatorHandle[GroupDictionary.PrintGroup(36199)] = 96;
            generatorHandle[GroupDictionary.PrintGroup(30225)] = 97;
            generatorHandle[GroupDictionary.PrintGroup(30238)] = 98;
            generatorHandle[GroupDictionary.PrintGroup(29946)] = 99;
            generatorHandle[GroupDictionary.PrintGroup(30267)] = 100;
            generatorHandle[GroupDictionary.PrintGroup(30348)] = 101;
            generatorHandle[GroupDictionary.PrintGroup(30145)] = 102;
            generatorHandle[GroupDictionary.PrintGroup(30158)] = 103;
            generatorHandle[GroupDictionary.PrintGroup(30435)] = 104;
            generatorHandle[GroupDictionary.PrintGroup(30365)] = 105;
            generatorHandle[GroupDictionary.PrintGroup(31459)] = 106;
            generatorHandle[GroupDictionary.PrintGroup(30066)] = 107;
            generatorHandle[GroupDictionary.PrintGroup(30667)] = 108;
            // Another use of 30225; under equal strings this assignment of 109 lasts only until
            // the next use of the same argument below.
            generatorHandle[GroupDictionary.PrintGroup(30225)] = 109;
            generatorHandle[GroupDictionary.PrintGroup(31572)] = 110;
            generatorHandle[GroupDictionary.PrintGroup(30225)] = 111;
            generatorHandle[GroupDictionary.PrintGroup(30225)] = 112;
            generatorHandle[GroupDictionary.PrintGroup(29710)] = 113;
            generatorHandle[GroupDictionary.PrintGroup(29209)] = 114;
            generatorHandle[GroupDictionary.PrintGroup(30014)] = 115;
            generatorHandle[GroupDictionary.PrintGroup(30292)] = 116;
            generatorHandle[GroupDictionary.PrintGroup(30225)] = 117;
            generatorHandle[GroupDictionary.PrintGroup(30132)] = 118;
            generatorHandle[GroupDictionary.PrintGroup(30600)] = 119;
            generatorHandle[GroupDictionary.PrintGroup(30456)] = 120;
            generatorHandle[GroupDictionary.PrintGroup(30820)] = 121;
            generatorHandle[GroupDictionary.PrintGroup(31924)] = 122;
            generatorHandle[GroupDictionary.PrintGroup(30093)] = 123;
            generatorHandle[GroupDictionary.PrintGroup(30745)] = 124;
            // Last use of argument 30225. If the repeated calls return equal strings, 125 is the
            // value that key keeps once the method finishes.
            generatorHandle[GroupDictionary.PrintGroup(30225)] = 125;
            generatorHandle[GroupDictionary.PrintGroup(32037)] = 126;
            generatorHandle[GroupDictionary.PrintGroup(31553)] = 127;
            // From value 128 to the end the arguments lie between 29875 and 32037 in no sorted
            // order. Finding the number for a given argument therefore means searching for its
            // line, because no formula links the two.
            generatorHandle[GroupDictionary.PrintGroup(29875)] = 128;
            generatorHandle[GroupDictionary.PrintGroup(29896)] = 129;
            generatorHandle[GroupDictionary.PrintGroup(29905)] = 130;
            generatorHandle[GroupDictionary.PrintGroup(29974)] = 131;
            generatorHandle[GroupDictionary.PrintGroup(29939)] = 132;
            generatorHandle[GroupDictionary.PrintGroup(30925)] = 133;
            generatorHandle[GroupDictionary.PrintGroup(29959)] = 134;
            generatorHandle[GroupDictionary.PrintGroup(30510)] = 135;
            generatorHandle[GroupDictionary.PrintGroup(31101)] = 136;
            generatorHandle[GroupDictionary.PrintGroup(30618)] = 137;
            generatorHandle[GroupDictionary.PrintGroup(30039)] = 138;
            generatorHandle[GroupDictionary.PrintGroup(30794)] = 139;
            // Reuses the argument first given for value 13. If both calls return the same string,
            // this later line replaces 13, so that key maps to 140.
            generatorHandle[GroupDictionary.PrintGroup(29307)] = 140;
            generatorHandle[GroupDictionary.PrintGroup(31018)] = 141;
            generatorHandle[GroupDictionary.PrintGroup(30467)] = 142;
            generatorHandle[GroupDictionary.PrintGroup(30944)] = 143;
            generatorHandle[GroupDictionary.PrintGroup(30861)] = 144;
            generatorHandle[GroupDictionary.PrintGroup(30995)] = 145;
            generatorHandle[GroupDictionary.PrintGroup(31074)] = 146;
            generatorHandle[GroupDictionary.PrintGroup(30424)] = 147;
            generatorHandle[GroupDictionary.PrintGroup(30815)] = 148;
            generatorHandle[GroupDictionary.PrintGroup(30206)] = 149;
            generatorHandle[GroupDictionary.PrintGroup(30177)] = 150;
            generatorHandle[GroupDictionary.PrintGroup(30536)] = 151;
            generatorHandle[GroupDictionary.PrintGroup(30771)] = 152;
            generatorHandle[GroupDictionary.PrintGroup(30672)] = 153;
            generatorHandle[GroupDictionary.PrintGroup(30319)] = 154;
            generatorHandle[GroupDictionary.PrintGroup(30891)] = 155;
            generatorHandle[GroupDictionary.PrintGroup(30846)] = 156;
            generatorHandle[GroupDictionary.PrintGroup(30968)] = 157;
            generatorHandle[GroupDictionary.PrintGroup(30388)] = 158;
            generatorHandle[GroupDictionary.PrintGroup(31175)] = 159;
            generatorHandle[GroupDictionary.PrintGroup(31120)] = 160;
            generatorHandle[GroupDictionary.PrintGroup(31133)] = 161;
            generatorHandle[GroupDictionary.PrintGroup(31199)] = 162;
            generatorHandle[GroupDictionary.PrintGroup(31156)] = 163;
            generatorHandle[GroupDictionary.PrintGroup(31188)] = 164;
            generatorHandle[GroupDictionary.PrintGroup(30613)] = 165;
            generatorHandle[GroupDictionary.PrintGroup(31212)] = 166;
            generatorHandle[GroupDictionary.PrintGroup(31284)] = 167;
            generatorHandle[GroupDictionary.PrintGroup(31229)] = 168;
            generatorHandle[GroupDictionary.PrintGroup(31242)] = 169;
            generatorHandle[GroupDictionary.PrintGroup(31265)] = 170;
            generatorHandle[GroupDictionary.PrintGroup(31352)] = 171;
            generatorHandle[GroupDictionary.PrintGroup(31297)] = 172;
            generatorHandle[GroupDictionary.PrintGroup(31310)] = 173;
            generatorHandle[GroupDictionary.PrintGroup(31333)] = 174;
            // The values stay consecutive here even though the argument, 30839, is lower than
            // those just before and after it. The key's number depends only on where its line
            // sits.
            generatorHandle[GroupDictionary.PrintGroup(30839)] = 175;
            generatorHandle[GroupDictionary.PrintGroup(31365)] = 176;
            generatorHandle[GroupDictionary.PrintGroup(31433)] = 177;
            generatorHandle[GroupDictionary.PrintGroup(31378)] = 178;
            generatorHandle[GroupDictionary.PrintGroup(31391)] = 179;
            generatorHandle[GroupDictionary.PrintGroup(31446)] = 180;
            generatorHandle[GroupDictionary.PrintGroup(31414)] = 181;
            generatorHandle[GroupDictionary.PrintGroup(31057)] = 182;
            generatorHandle[GroupDictionary.PrintGroup(30654)] = 183;
            generatorHandle[GroupDictionary.PrintGroup(31527)] = 184;
            generatorHandle[GroupDictionary.PrintGroup(31472)] = 185;
            generatorHandle[GroupDictionary.PrintGroup(31485)] = 186;
            generatorHandle[GroupDictionary.PrintGroup(31508)] = 187;
            generatorHandle[GroupDictionary.PrintGroup(31540)] = 188;
            generatorHandle[GroupDictionary.PrintGroup(30880)] = 189;
            generatorHandle[GroupDictionary.PrintGroup(30750)] = 190;
            generatorHandle[GroupDictionary.PrintGroup(31640)] = 191;
            generatorHandle[GroupDictionary.PrintGroup(31585)] = 192;
            generatorHandle[GroupDictionary.PrintGroup(31598)] = 193;
            generatorHandle[GroupDictionary.PrintGroup(31664)] = 194;
            generatorHandle[GroupDictionary.PrintGroup(31621)] = 195;
            generatorHandle[GroupDictionary.PrintGroup(31653)] = 196;
            generatorHandle[GroupDictionary.PrintGroup(30697)] = 197;
            generatorHandle[GroupDictionary.PrintGroup(31677)] = 198;
            generatorHandle[GroupDictionary.PrintGroup(31749)] = 199;
            generatorHandle[GroupDictionary.PrintGroup(31694)] = 200;
            generatorHandle[GroupDictionary.PrintGroup(31707)] = 201;
            generatorHandle[GroupDictionary.PrintGroup(31730)] = 202;
            generatorHandle[GroupDictionary.PrintGroup(31817)] = 203;
            generatorHandle[GroupDictionary.PrintGroup(31762)] = 204;
            generatorHandle[GroupDictionary.PrintGroup(31775)] = 205;
            generatorHandle[GroupDictionary.PrintGroup(31798)] = 206;
            generatorHandle[GroupDictionary.PrintGroup(31050)] = 207;
            generatorHandle[GroupDictionary.PrintGroup(31830)] = 208;
            generatorHandle[GroupDictionary.PrintGroup(31898)] = 209;
            generatorHandle[GroupDictionary.PrintGroup(31843)] = 210;
            generatorHandle[GroupDictionary.PrintGroup(31856)] = 211;
            generatorHandle[GroupDictionary.PrintGroup(31911)] = 212;
            generatorHandle[GroupDictionary.PrintGroup(31879)] = 213;
            generatorHandle[GroupDictionary.PrintGroup(30912)] = 214;
            generatorHandle[GroupDictionary.PrintGroup(30732)] = 215;
            generatorHandle[GroupDictionary.PrintGroup(31992)] = 216;
            generatorHandle[GroupDictionary.PrintGroup(31937)] = 217;
            generatorHandle[GroupDictionary.PrintGroup(31950)] = 218;
            generatorHandle[GroupDictionary.PrintGroup(31973)] = 219;
            generatorHandle[GroupDictionary.PrintGroup(32005)] = 220;
            generatorHandle[GroupDictionary.PrintGroup(30957)] = 221;
            // Last assignment, so the values run without gaps from 0 to 222, and every number read
            // from this table falls in that range. If equal arguments yield equal strings, the
            // seven repeats (six for 30225, one for 29307) leave at most 216 entries out of 223
            // assignments. In that case the overwritten numbers 13, 95, 97, 109, 111, 112 and 117
            // cannot be reached by any lookup.
            generatorHandle[GroupDictionary.PrintGroup(32018)] = 222;
        }
    }
}
