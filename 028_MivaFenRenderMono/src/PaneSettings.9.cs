/*
 * Builds a lookup table in the static field handlerPosition that maps strings to integer
 * positions. EnableSymbol allocates a new Dictionary<string, int> and fills it with 223 indexer
 * assignments. Each key comes from VectorProvider.FreeRegistry with a fixed integer argument, and
 * each value is a literal running from 0 through 222. Because the field is static, every
 * PaneSettings instance shares the same table, and each call to EnableSymbol discards the table
 * that was there before. When two calls produce the same key, the later assignment wins, so the
 * order of the lines is part of the result.
 */
using System.Collections.Generic;
using System.Linq.Expressions;


namespace MivaFen.Render.Mono
{
    partial class PaneSettings: BitmapInfo
    {
        /// <summary>
        /// Being private and static, it can be called only from inside PaneSettings and touches no
        /// instance state; its only effect is the new contents of handlerPosition. Code that reads
        /// the table depends on this method having run first. Until then the field holds whatever
        /// it held before, which for a static reference field that was never assigned is null.
        /// </summary>
        private static void EnableSymbol()
        {
            // A fresh dictionary is created rather than the old one being cleared, so a reference
            // taken to the previous table keeps its old entries while handlerPosition moves to the
            // new one. The parameterless constructor uses the default string comparer, so keys
            // match only on exact, case-sensitive, ordinal equality.
            handlerPosition = new System.Collections.Generic.Dictionary<string, int>();

            // Each line pairs one key with its position. The position is the literal on the right
            // and is not computed from the argument: argument 29100 gives position 0 and 29111
            // gives 1. Moving or inserting a line therefore does not renumber the others. If
            // FreeRegistry returned null, this indexer set would throw ArgumentNullException and
            // leave the table partly filled.
            handlerPosition[VectorProvider.FreeRegistry(29100)] = 0;
            handlerPosition[VectorProvider.FreeRegistry(29111)] = 1;
            handlerPosition[VectorProvider.FreeRegistry(29124)] = 2;
            handlerPosition[VectorProvider.FreeRegistry(29141)] = 3;
            handlerPosition[VectorProvider.FreeRegistry(29162)] = 4;
            handlerPosition[VectorProvider.FreeRegistry(29175)] = 5;
            handlerPosition[VectorProvider.FreeRegistry(29190)] = 6;
            // This argument, 29991, breaks the rising run around it, yet the position is still 7.
            // Positions come only from the literals, never from the order of the arguments.
            handlerPosition[VectorProvider.FreeRegistry(29991)] = 7;
            handlerPosition[VectorProvider.FreeRegistry(29230)] = 8;
            handlerPosition[VectorProvider.FreeRegistry(29249)] = 9;
            handlerPosition[VectorProvider.FreeRegistry(29270)] = 10;
            handlerPosition[VectorProvider.FreeRegistry(29287)] = 11;
            handlerPosition[VectorProvider.FreeRegistry(29296)] = 12;
            handlerPosition[VectorProvider.FreeRegistry(29307)] = 13;
            handlerPosition[VectorProvider.FreeRegistry(29320)] = 14;
            handlerPosition[VectorProvider.FreeRegistry(29333)] = 15;
            handlerPosition[VectorProvider.FreeRegistry(29344)] = 16;
            handlerPosition[VectorProvider.FreeRegistry(29353)] = 17;
            handlerPosition[VectorProvider.FreeRegistry(29360)] = 18;
            handlerPosition[VectorProvider.FreeRegistry(29367)] = 19;
            handlerPosition[VectorProvider.FreeRegistry(29378)] = 20;
            handlerPosition[VectorProvider.FreeRegistry(29387)] = 21;
            handlerPosition[VectorProvider.FreeRegistry(29396)] = 22;
            handlerPosition[VectorProvider.FreeRegistry(29403)] = 23;
            handlerPosition[VectorProvider.FreeRegistry(29414)] = 24;
            handlerPosition[VectorProvider.FreeRegistry(29425)] = 25;
            handlerPosition[VectorProvider.FreeRegistry(29434)] = 26;
            handlerPosition[VectorProvider.FreeRegistry(29445)] = 27;
            handlerPosition[VectorProvider.FreeRegistry(29464)] = 28;
            handlerPosition[VectorProvider.FreeRegistry(29473)] = 29;
            handlerPosition[VectorProvider.FreeRegistry(29484)] = 30;
            handlerPosition[VectorProvider.FreeRegistry(29499)] = 31;
            handlerPosition[VectorProvider.FreeRegistry(29516)] = 32;
            // From position 33 through 59 each argument is 3 above the one before (29521, 29524,
            // ..., 29599), while the position still rises by 1 per line.
            handlerPosition[VectorProvider.FreeRegistry(29521)] = 33;
            handlerPosition[VectorProvider.FreeRegistry(29524)] = 34;
            handlerPosition[VectorProvider.FreeRegistry(29527)] = 35;
            handlerPosition[VectorProvider.FreeRegistry(29530)] = 36;
            handlerPosition[VectorProvider.FreeRegistry(29533)] = 37;
            handlerPosition[VectorProvider.FreeRegistry(29536)] = 38;
            handlerPosition[VectorProvider.FreeRegistry(29539)] = 39;
            handlerPosition[VectorProvider.FreeRegistry(29542)] = 40;
            handlerPosition[VectorProvider.FreeRegistry(29545)] = 41;
            handlerPosition[VectorProvider.FreeRegistry(29548)] = 42;
            handlerPosition[VectorProvider.FreeRegistry(29551)] = 43;
            handlerPosition[VectorProvider.FreeRegistry(29554)] = 44;
            handlerPosition[VectorProvider.FreeRegistry(29557)] = 45;
            handlerPosition[VectorProvider.FreeRegistry(29560)] = 46;
            handlerPosition[VectorProvider.FreeRegistry(29563)] = 47;
            handlerPosition[VectorProvider.FreeRegistry(29566)] = 48;
            handlerPosition[VectorProvider.FreeRegistry(29569)] = 49;
            handlerPosition[VectorProvider.FreeRegistry(29572)] = 50;
            handlerPosition[VectorProvider.FreeRegistry(29575)] = 51;
            handlerPosition[VectorProvider.FreeRegistry(29578)] = 52;
            handlerPosition[VectorProvider.FreeRegistry(29581)] = 53;
            handlerPosition[VectorProvider.FreeRegistry(29584)] = 54;
            handlerPosition[VectorProvider.FreeRegistry(29587)] = 55;
            handlerPosition[VectorProvider.FreeRegistry(29590)] = 56;
            handlerPosition[VectorProvider.FreeRegistry(29593)] = 57;
            handlerPosition[VectorProvider.FreeRegistry(29596)] = 58;
            handlerPosition[VectorProvider.FreeRegistry(29599)] = 59;
            handlerPosition[VectorProvider.FreeRegistry(29622)] = 60;
            handlerPosition[VectorProvider.FreeRegistry(29641)] = 61;
            handlerPosition[VectorProvider.FreeRegistry(29666)] = 62;
            handlerPosition[VectorProvider.FreeRegistry(29689)] = 63;
            handlerPosition[VectorProvider.FreeRegistry(30413)] = 64;
            // Positions 65 through 91 follow the same pattern, with arguments from 29729 to 29807
            // in steps of 3 and one position per step.
            handlerPosition[VectorProvider.FreeRegistry(29729)] = 65;
            handlerPosition[VectorProvider.FreeRegistry(29732)] = 66;
            handlerPosition[VectorProvider.FreeRegistry(29735)] = 67;
            handlerPosition[VectorProvider.FreeRegistry(29738)] = 68;
            handlerPosition[VectorProvider.FreeRegistry(29741)] = 69;
            handlerPosition[VectorProvider.FreeRegistry(29744)] = 70;
            handlerPosition[VectorProvider.FreeRegistry(29747)] = 71;
            handlerPosition[VectorProvider.FreeRegistry(29750)] = 72;
            handlerPosition[VectorProvider.FreeRegistry(29753)] = 73;
            handlerPosition[VectorProvider.FreeRegistry(29756)] = 74;
            handlerPosition[VectorProvider.FreeRegistry(29759)] = 75;
            handlerPosition[VectorProvider.FreeRegistry(29762)] = 76;
            handlerPosition[VectorProvider.FreeRegistry(29765)] = 77;
            handlerPosition[VectorProvider.FreeRegistry(29768)] = 78;
            handlerPosition[VectorProvider.FreeRegistry(29771)] = 79;
            handlerPosition[VectorProvider.FreeRegistry(29774)] = 80;
            handlerPosition[VectorProvider.FreeRegistry(29777)] = 81;
            handlerPosition[VectorProvider.FreeRegistry(29780)] = 82;
            handlerPosition[VectorProvider.FreeRegistry(29783)] = 83;
            handlerPosition[VectorProvider.FreeRegistry(29786)] = 84;
            handlerPosition[VectorProvider.FreeRegistry(29789)] = 85;
            handlerPosition[VectorProvider.FreeRegistry(29792)] = 86;
            handlerPosition[VectorProvider.FreeRegistry(29795)] = 87;
            handlerPosition[VectorProvider.FreeRegistry(29798)] = 88;
            handlerPosition[VectorProvider.FreeRegistry(29801)] = 89;
            handlerPosition[VectorProvider.FreeRegistry(29804)] = 90;
            handlerPosition[VectorProvider.FreeRegistry(29807)] = 91;
            handlerPosition[VectorProvider.FreeRegistry(29826)] = 92;
            handlerPosition[VectorProvider.FreeRegistry(29833)] = 93;
            handlerPosition[VectorProvider.FreeRegistry(29854)] = 94;
            // This is the first use of argument 30225, which recurs at positions 97, 109, 111,
            // 112, 117 and 125. An indexer set on an existing key replaces its value instead of
            // adding an entry. So if the call returns the same string each time, that key ends up
            // mapped to 125 once the method finishes, not 95.
            handlerPosition[VectorProvider.FreeRegistry(30225)] = 95;
            handlerPosition[VectorProvider.FreeRegistry(36199)] = 96;
            // Tracing the repeated argument: after this line the key for 30225 holds 97, after
            // position 109's line it holds 109, and so on until position 125 sets the final value.
            // No finished entry keeps 95, 97, 109, 111, 112 or 117 as its value.
            handlerPosition[VectorProvider.FreeRegistry(30225)] = 97;
            handlerPosition[VectorProvider.FreeRegistry(30238)] = 98;
            handlerPosition[VectorProvider.FreeRegistry(29946)] = 99;
            handlerPosition[VectorProvider.FreeRegistry(30267)] = 100;
            handlerPosition[VectorProvider.FreeRegistry(30348)] = 101;
            handlerPosition[VectorProvider.FreeRegistry(30145)] = 102;
            handlerPosition[VectorProvider.FreeRegistry(30158)] = 103;
            handlerPosition[VectorProvider.FreeRegistry(30435)] = 104;
            handlerPosition[VectorProvider.FreeRegistry(30365)] = 105;
            handlerPosition[VectorProvider.FreeRegistry(31459)] = 106;
            handlerPosition[VectorProvider.FreeRegistry(30066)] = 107;
            handlerPosition[VectorProvider.FreeRegistry(30667)] = 108;
            handlerPosition[VectorProvider.FreeRegistry(30225)] = 109;
            handlerPosition[VectorProvider.FreeRegistry(31572)] = 110;
            handlerPosition[VectorProvider.FreeRegistry(30225)] = 111;
            handlerPosition[VectorProvider.FreeRegistry(30225)] = 112;
            handlerPosition[VectorProvider.FreeRegistry(29710)] = 113;
            // Argument 29209 lies between the arguments used at positions 6 and 8 (29190 and
            // 29230). It is still a separate argument, so it adds a new key rather than
            // overwriting one unless FreeRegistry returns an equal string for it.
            handlerPosition[VectorProvider.FreeRegistry(29209)] = 114;
            handlerPosition[VectorProvider.FreeRegistry(30014)] = 115;
            handlerPosition[VectorProvider.FreeRegistry(30292)] = 116;
            handlerPosition[VectorProvider.FreeRegistry(30225)] = 117;
            handlerPosition[VectorProvider.FreeRegistry(30132)] = 118;
            handlerPosition[VectorProvider.FreeRegistry(30600)] = 119;
            handlerPosition[VectorProvider.FreeRegistry(30456)] = 120;
            handlerPosition[VectorProvider.FreeRegistry(30820)] = 121;
            handlerPosition[VectorProvider.FreeRegistry(31924)] = 122;
            handlerPosition[VectorProvider.FreeRegistry(30093)] = 123;
            handlerPosition[VectorProvider.FreeRegistry(30745)] = 124;
            // This is the last of the seven assignments with argument 30225, so 125 is the value
            // that key keeps whatever the earlier lines stored under it.
            handlerPosition[VectorProvider.FreeRegistry(30225)] = 125;
            handlerPosition[VectorProvider.FreeRegistry(32037)] = 126;
            handlerPosition[VectorProvider.FreeRegistry(31553)] = 127;
            // From position 128 on, the arguments follow no rising order at all. Lookups go by
            // key, so reordering these lines changes the result only where two lines produce the
            // same key.
            handlerPosition[VectorProvider.FreeRegistry(29875)] = 128;
            handlerPosition[VectorProvider.FreeRegistry(29896)] = 129;
            handlerPosition[VectorProvider.FreeRegistry(29905)] = 130;
            handlerPosition[VectorProvider.FreeRegistry(29974)] = 131;
            handlerPosition[VectorProvider.FreeRegistry(29939)] = 132;
            handlerPosition[VectorProvider.FreeRegistry(30925)] = 133;
            handlerPosition[VectorProvider.FreeRegistry(29959)] = 134;
            handlerPosition[VectorProvider.FreeRegistry(30510)] = 135;
            handlerPosition[VectorProvider.FreeRegistry(31101)] = 136;
            handlerPosition[VectorProvider.FreeRegistry(30618)] = 137;
            handlerPosition[VectorProvider.FreeRegistry(30039)] = 138;
            handlerPosition[VectorProvider.FreeRegistry(30794)] = 139;
            handlerPosition[VectorProvider.FreeRegistry(31039)] = 140;
            handlerPosition[VectorProvider.FreeRegistry(31018)] = 141;
            handlerPosition[VectorProvider.FreeRegistry(30467)] = 142;
            handlerPosition[VectorProvider.FreeRegistry(30944)] = 143;
            handlerPosition[VectorProvider.FreeRegistry(30861)] = 144;
            handlerPosition[VectorProvider.FreeRegistry(30995)] = 145;
            handlerPosition[VectorProvider.FreeRegistry(31074)] = 146;
            handlerPosition[VectorProvider.FreeRegistry(30424)] = 147;
            handlerPosition[VectorProvider.FreeRegistry(30815)] = 148;
            handlerPosition[VectorProvider.FreeRegistry(30206)] = 149;
            handlerPosition[VectorProvider.FreeRegistry(30177)] = 150;
            handlerPosition[VectorProvider.FreeRegistry(30536)] = 151;
            handlerPosition[VectorProvider.FreeRegistry(30771)] = 152;
            handlerPosition[VectorProvider.FreeRegistry(30672)] = 153;
            handlerPosition[VectorProvider.FreeRegistry(30319)] = 154;
            handlerPosition[VectorProvider.FreeRegistry(30891)] = 155;
            handlerPosition[VectorProvider.FreeRegistry(30846)] = 156;
            handlerPosition[VectorProvider.FreeRegistry(30968)] = 157;
            handlerPosition[VectorProvider.FreeRegistry(30388)] = 158;
            handlerPosition[VectorProvider.FreeRegistry(31175)] = 159;
            handlerPosition[VectorProvider.FreeRegistry(31120)] = 160;
            handlerPosition[VectorProvider.FreeRegistry(31133)] = 161;
            handlerPosition[VectorProvider.FreeRegistry(31199)] = 162;
            handlerPosition[VectorProvider.FreeRegistry(31156)] = 163;
            handlerPosition[VectorProvider.FreeRegistry(31188)] = 164;
            handlerPosition[VectorProvider.FreeRegistry(30613)] = 165;
            // Every literal from 0 to 222 appears on exactly one line, so no two keys in the
            // finished table share a value.
            handlerPosition[VectorProvider.FreeRegistry(31212)] = 166;
            handlerPosition[VectorProvider.FreeRegistry(31284)] = 167;
            handlerPosition[VectorProvider.FreeRegistry(31229)] = 168;
            handlerPosition[VectorProvider.FreeRegistry(31242)] = 169;
            handlerPosition[VectorProvider.FreeRegistry(31265)] = 170;
            handlerPosition[VectorProvider.FreeRegistry(31352)] = 171;
            handlerPosition[VectorProvider.FreeRegistry(31297)] = 172;
            handlerPosition[VectorProvider.FreeRegistry(31310)] = 173;
            handlerPosition[VectorProvider.FreeRegistry(31333)] = 174;
            handlerPosition[VectorProvider.FreeRegistry(30839)] = 175;
            handlerPosition[VectorProvider.FreeRegistry(31365)] = 176;
            handlerPosition[VectorProvider.FreeRegistry(31433)] = 177;
            handlerPosition[VectorProvider.FreeRegistry(31378)] = 178;
            handlerPosition[VectorProvider.FreeRegistry(31391)] = 179;
            handlerPosition[VectorProvider.FreeRegistry(31446)] = 180;
            handlerPosition[VectorProvider.FreeRegistry(31414)] = 181;
            handlerPosition[VectorProvider.FreeRegistry(31057)] = 182;
            handlerPosition[VectorProvider.FreeRegistry(30654)] = 183;
            handlerPosition[VectorProvider.FreeRegistry(31527)] = 184;
            handlerPosition[VectorProvider.FreeRegistry(31472)] = 185;
            handlerPosition[VectorProvider.FreeRegistry(31485)] = 186;
            handlerPosition[VectorProvider.FreeRegistry(31508)] = 187;
            handlerPosition[VectorProvider.FreeRegistry(31540)] = 188;
            handlerPosition[VectorProvider.FreeRegistry(30880)] = 189;
            handlerPosition[VectorProvider.FreeRegistry(30750)] = 190;
            handlerPosition[VectorProvider.FreeRegistry(31640)] = 191;
            handlerPosition[VectorProvider.FreeRegistry(31585)] = 192;
            handlerPosition[VectorProvider.FreeRegistry(31598)] = 193;
            handlerPosition[VectorProvider.FreeRegistry(31664)] = 194;
            handlerPosition[VectorProvider.FreeRegistry(31621)] = 195;
            handlerPosition[VectorProvider.FreeRegistry(31653)] = 196;
            handlerPosition[VectorProvider.FreeRegistry(30697)] = 197;
            handlerPosition[VectorProvider.FreeRegistry(31677)] = 198;
            handlerPosition[VectorProvider.FreeRegistry(31749)] = 199;
            handlerPosition[VectorProvider.FreeRegistry(31694)] = 200;
            handlerPosition[VectorProvider.FreeRegistry(31707)] = 201;
            handlerPosition[VectorProvider.FreeRegistry(31730)] = 202;
            handlerPosition[VectorProvider.FreeRegistry(31817)] = 203;
            handlerPosition[VectorProvider.FreeRegistry(31762)] = 204;
            handlerPosition[VectorProvider.FreeRegistry(31775)] = 205;
            handlerPosition[VectorProvider.FreeRegistry(31798)] = 206;
            handlerPosition[VectorProvider.FreeRegistry(31050)] = 207;
            handlerPosition[VectorProvider.FreeRegistry(31830)] = 208;
            handlerPosition[VectorProvider.FreeRegistry(31898)] = 209;
            handlerPosition[VectorProvider.FreeRegistry(31843)] = 210;
            handlerPosition[VectorProvider.FreeRegistry(31856)] = 211;
            handlerPosition[VectorProvider.FreeRegistry(31911)] = 212;
            handlerPosition[VectorProvider.FreeRegistry(31879)] = 213;
            handlerPosition[VectorProvider.FreeRegistry(30912)] = 214;
            handlerPosition[VectorProvider.FreeRegistry(30732)] = 215;
            handlerPosition[VectorProvider.FreeRegistry(31992)] = 216;
            handlerPosition[VectorProvider.FreeRegistry(31937)] = 217;
            handlerPosition[VectorProvider.FreeRegistry(31950)] = 218;
            handlerPosition[VectorProvider.FreeRegistry(31973)] = 219;
            handlerPosition[VectorProvider.FreeRegistry(32005)] = 220;
            handlerPosition[VectorProvider.FreeRegistry(30957)] = 221;
            // This is the last assignment, so 222 is the highest position stored. There are 223
            // assignments and argument 30225 is used seven times. If each argument yields one
            // fixed string, the table ends with at most 217 entries, holding the values 0 to 222
            // without the six overwritten positions.
            handlerPosition[VectorProvider.FreeRegistry(32018)] = 222;
       }
    }
}
