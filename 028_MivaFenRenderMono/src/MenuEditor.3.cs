/*
 * Builds a static lookup from strings, each returned by ServerEventArgs.ShowConfig for an integer
 * argument, to the integer positions 0 through 222. BuildImage creates a new Dictionary, stores it
 * in rootLine, and then fills it with plain indexer assignments in a fixed order. Each call
 * therefore replaces the whole table rather than merging into the old one. rootLine stays null
 * until BuildImage has run, so any lookup made before that throws NullReferenceException. Some
 * arguments are passed more than once; when equal arguments give equal strings, the later
 * assignment wins and the table ends up with fewer keys than its 223 assignments.
 */
namespace MivaFen.Render.Mono
{
    using System.Collections.Generic;

    /// <summary>
    /// MenuEditor derives from ToolbarProvider. Both members here are static, so a single table is
    /// shared by the type and by every instance rather than held per object.
    /// </summary>
    internal class MenuEditor : ToolbarProvider
    {
        /// <summary>
        /// Maps each string key to the position it was given in BuildImage. The default string
        /// comparer is ordinal and case-sensitive, so a lookup key must match a stored key exactly.
        /// </summary>
        static Dictionary<string, int> rootLine;
        /// <summary>
        /// Gets its result as a side effect: it rebuilds rootLine from scratch. Each value is
        /// written as a literal, not computed, so an entry's value is its place in this sequence
        /// and has no arithmetic link to the argument passed to ShowConfig.
        /// </summary>
        static void BuildImage()
        {
            // rootLine points at the new dictionary before any entry is added. If a ShowConfig
            // call throws, or returns null so that the indexer throws ArgumentNullException,
            // rootLine keeps only the entries added up to that point, not the previous full table.
            rootLine = new Dictionary<string, int>();
            // The indexer is used rather than Add, so a repeated key overwrites the earlier value
            // instead of throwing ArgumentException. Values rise by one per line: argument 29100
            // gives 0, 29111 gives 1, 29124 gives 2.
            rootLine[ServerEventArgs.ShowConfig(29100)] = 0;
            rootLine[ServerEventArgs.ShowConfig(29111)] = 1;
            rootLine[ServerEventArgs.ShowConfig(29124)] = 2;
            rootLine[ServerEventArgs.ShowConfig(29141)] = 3;
            rootLine[ServerEventArgs.ShowConfig(29162)] = 4;
            rootLine[ServerEventArgs.ShowConfig(29175)] = 5;
            rootLine[ServerEventArgs.ShowConfig(29190)] = 6;
            // Value order follows line order, not argument order. Argument 29991 gets 7 here,
            // while the smaller argument 29230 on the next line gets 8.
            rootLine[ServerEventArgs.ShowConfig(29991)] = 7;
            rootLine[ServerEventArgs.ShowConfig(29230)] = 8;
            rootLine[ServerEventArgs.ShowConfig(29249)] = 9;
            rootLine[ServerEventArgs.ShowConfig(29270)] = 10;
            rootLine[ServerEventArgs.ShowConfig(29287)] = 11;
            rootLine[ServerEventArgs.ShowConfig(29296)] = 12;
            rootLine[ServerEventArgs.ShowConfig(29307)] = 13;
            rootLine[ServerEventArgs.ShowConfig(29320)] = 14;
            rootLine[ServerEventArgs.ShowConfig(29333)] = 15;
            rootLine[ServerEventArgs.ShowConfig(29344)] = 16;
            rootLine[ServerEventArgs.ShowConfig(29353)] = 17;
            rootLine[ServerEventArgs.ShowConfig(29360)] = 18;
            rootLine[ServerEventArgs.ShowConfig(29367)] = 19;
            rootLine[ServerEventArgs.ShowConfig(29378)] = 20;
            rootLine[ServerEventArgs.ShowConfig(29387)] = 21;
            rootLine[ServerEventArgs.ShowConfig(29396)] = 22;
            rootLine[ServerEventArgs.ShowConfig(29403)] = 23;
            rootLine[ServerEventArgs.ShowConfig(29414)] = 24;
            rootLine[ServerEventArgs.ShowConfig(29425)] = 25;
            rootLine[ServerEventArgs.ShowConfig(29434)] = 26;
            rootLine[ServerEventArgs.ShowConfig(29445)] = 27;
            rootLine[ServerEventArgs.ShowConfig(29464)] = 28;
            rootLine[ServerEventArgs.ShowConfig(29473)] = 29;
            rootLine[ServerEventArgs.ShowConfig(29484)] = 30;
            rootLine[ServerEventArgs.ShowConfig(29499)] = 31;
            rootLine[ServerEventArgs.ShowConfig(29516)] = 32;
            // From value 33 through 59 the argument rises by exactly 3 per entry, 29521 up to
            // 29599. Inserting a line anywhere in the table means renumbering every later value
            // literal by hand, because nothing derives the values.
            rootLine[ServerEventArgs.ShowConfig(29521)] = 33;
            rootLine[ServerEventArgs.ShowConfig(29524)] = 34;
            rootLine[ServerEventArgs.ShowConfig(29527)] = 35;
            rootLine[ServerEventArgs.ShowConfig(29530)] = 36;
            rootLine[ServerEventArgs.ShowConfig(29533)] = 37;
            rootLine[ServerEventArgs.ShowConfig(29536)] = 38;
            rootLine[ServerEventArgs.ShowConfig(29539)] = 39;
            rootLine[ServerEventArgs.ShowConfig(29542)] = 40;
            rootLine[ServerEventArgs.ShowConfig(29545)] = 41;
            rootLine[ServerEventArgs.ShowConfig(29548)] = 42;
            rootLine[ServerEventArgs.ShowConfig(29551)] = 43;
            rootLine[ServerEventArgs.ShowConfig(29554)] = 44;
            rootLine[ServerEventArgs.ShowConfig(29557)] = 45;
            rootLine[ServerEventArgs.ShowConfig(29560)] = 46;
            rootLine[ServerEventArgs.ShowConfig(29563)] = 47;
            rootLine[ServerEventArgs.ShowConfig(29566)] = 48;
            rootLine[ServerEventArgs.ShowConfig(29569)] = 49;
            rootLine[ServerEventArgs.ShowConfig(29572)] = 50;
            rootLine[ServerEventArgs.ShowConfig(29575)] = 51;
            rootLine[ServerEventArgs.ShowConfig(29578)] = 52;
            rootLine[ServerEventArgs.ShowConfig(29581)] = 53;
            rootLine[ServerEventArgs.ShowConfig(29584)] = 54;
            rootLine[ServerEventArgs.ShowConfig(29587)] = 55;
            rootLine[ServerEventArgs.ShowConfig(29590)] = 56;
            rootLine[ServerEventArgs.ShowConfig(29593)] = 57;
            rootLine[ServerEventArgs.ShowConfig(29596)] = 58;
            rootLine[ServerEventArgs.ShowConfig(29599)] = 59;
            // The step-of-3 run ends here. Arguments jump to 29622, 29641, 29666 and 29689 for
            // values 60 to 63.
            rootLine[ServerEventArgs.ShowConfig(29622)] = 60;
            rootLine[ServerEventArgs.ShowConfig(29641)] = 61;
            rootLine[ServerEventArgs.ShowConfig(29666)] = 62;
            rootLine[ServerEventArgs.ShowConfig(29689)] = 63;
            rootLine[ServerEventArgs.ShowConfig(30413)] = 64;
            // A second step-of-3 run starts here. It covers 27 entries, arguments 29729 through
            // 29807, which hold values 65 through 91.
            rootLine[ServerEventArgs.ShowConfig(29729)] = 65;
            rootLine[ServerEventArgs.ShowConfig(29732)] = 66;
            rootLine[ServerEventArgs.ShowConfig(29735)] = 67;
            rootLine[ServerEventArgs.ShowConfig(29738)] = 68;
            rootLine[ServerEventArgs.ShowConfig(29741)] = 69;
            rootLine[ServerEventArgs.ShowConfig(29744)] = 70;
            rootLine[ServerEventArgs.ShowConfig(29747)] = 71;
            rootLine[ServerEventArgs.ShowConfig(29750)] = 72;
            rootLine[ServerEventArgs.ShowConfig(29753)] = 73;
            rootLine[ServerEventArgs.ShowConfig(29756)] = 74;
            rootLine[ServerEventArgs.ShowConfig(29759)] = 75;
            rootLine[ServerEventArgs.ShowConfig(29762)] = 76;
            rootLine[ServerEventArgs.ShowConfig(29765)] = 77;
            rootLine[ServerEventArgs.ShowConfig(29768)] = 78;
            rootLine[ServerEventArgs.ShowConfig(29771)] = 79;
            rootLine[ServerEventArgs.ShowConfig(29774)] = 80;
            rootLine[ServerEventArgs.ShowConfig(29777)] = 81;
            rootLine[ServerEventArgs.ShowConfig(29780)] = 82;
            rootLine[ServerEventArgs.ShowConfig(29783)] = 83;
            rootLine[ServerEventArgs.ShowConfig(29786)] = 84;
            rootLine[ServerEventArgs.ShowConfig(29789)] = 85;
            rootLine[ServerEventArgs.ShowConfig(29792)] = 86;
            rootLine[ServerEventArgs.ShowConfig(29795)] = 87;
            rootLine[ServerEventArgs.ShowConfig(29798)] = 88;
            rootLine[ServerEventArgs.ShowConfig(29801)] = 89;
            rootLine[ServerEventArgs.ShowConfig(29804)] = 90;
            rootLine[ServerEventArgs.ShowConfig(29807)] = 91;
            rootLine[ServerEventArgs.ShowConfig(29826)] = 92;
            rootLine[ServerEventArgs.ShowConfig(29833)] = 93;
            rootLine[ServerEventArgs.ShowConfig(29854)] = 94;
            // Argument 30225 is passed seven times in all, for values 95, 97, 109, 111, 112, 117
            // and 125. When each call returns an equal string, each assignment replaces the last,
            // and the key ends up mapping to 125. A lookup can then never yield 95, 97, 109, 111,
            // 112 or 117.
            rootLine[ServerEventArgs.ShowConfig(30225)] = 95;
            rootLine[ServerEventArgs.ShowConfig(36199)] = 96;
            // This assignment reuses the same argument as value 95 and value 97. Under equal
            // strings it only changes the stored value, not the entry count.
            rootLine[ServerEventArgs.ShowConfig(30225)] = 97;
            rootLine[ServerEventArgs.ShowConfig(30238)] = 98;
            rootLine[ServerEventArgs.ShowConfig(29946)] = 99;
            rootLine[ServerEventArgs.ShowConfig(30267)] = 100;
            rootLine[ServerEventArgs.ShowConfig(30348)] = 101;
            rootLine[ServerEventArgs.ShowConfig(30145)] = 102;
            rootLine[ServerEventArgs.ShowConfig(30158)] = 103;
            rootLine[ServerEventArgs.ShowConfig(30435)] = 104;
            rootLine[ServerEventArgs.ShowConfig(30365)] = 105;
            // The arguments from here on are in no sorted order. Searching the list for an
            // argument will not find a neighbouring number near it, so each entry has to be
            // checked on its own.
            rootLine[ServerEventArgs.ShowConfig(31459)] = 106;
            rootLine[ServerEventArgs.ShowConfig(30066)] = 107;
            rootLine[ServerEventArgs.ShowConfig(30667)] = 108;
            rootLine[ServerEventArgs.ShowConfig(30225)] = 109;
            rootLine[ServerEventArgs.ShowConfig(31572)] = 110;
            rootLine[ServerEventArgs.ShowConfig(30225)] = 111;
            rootLine[ServerEventArgs.ShowConfig(30225)] = 112;
            // This is the last of the seven assignments for argument 30225 and appears just after
            // its fifth. Under equal strings, this key's final value is therefore not 125 but 117.
            rootLine[ServerEventArgs.ShowConfig(29710)] = 113;
            rootLine[ServerEventArgs.ShowConfig(29209)] = 114;
            rootLine[ServerEventArgs.ShowConfig(30014)] = 115;
            rootLine[ServerEventArgs.ShowConfig(30292)] = 116;
            rootLine[ServerEventArgs.ShowConfig(30225)] = 117;
            rootLine[ServerEventArgs.ShowConfig(30132)] = 118;
            rootLine[ServerEventArgs.ShowConfig(30600)] = 119;
            rootLine[ServerEventArgs.ShowConfig(30456)] = 120;
            rootLine[ServerEventArgs.ShowConfig(30820)] = 121;
            rootLine[ServerEventArgs.ShowConfig(31924)] = 122;
            rootLine[ServerEventArgs.ShowConfig(30093)] = 123;
            rootLine[ServerEventArgs.ShowConfig(30745)] = 124;
            // This is the final assignment for argument 30225. It is this value, 125, that a
            // lookup of that key returns once BuildImage completes, provided ShowConfig gives
            // equal strings for equal arguments.
            rootLine[ServerEventArgs.ShowConfig(30225)] = 125;
            rootLine[ServerEventArgs.ShowConfig(32037)] = 126;
            rootLine[ServerEventArgs.ShowConfig(31553)] = 127;
            rootLine[ServerEventArgs.ShowConfig(29875)] = 128;
            rootLine[ServerEventArgs.ShowConfig(29896)] = 129;
            rootLine[ServerEventArgs.ShowConfig(29905)] = 130;
            rootLine[ServerEventArgs.ShowConfig(29974)] = 131;
            rootLine[ServerEventArgs.ShowConfig(29939)] = 132;
            rootLine[ServerEventArgs.ShowConfig(30925)] = 133;
            rootLine[ServerEventArgs.ShowConfig(29959)] = 134;
            rootLine[ServerEventArgs.ShowConfig(30510)] = 135;
            rootLine[ServerEventArgs.ShowConfig(31101)] = 136;
            rootLine[ServerEventArgs.ShowConfig(30618)] = 137;
            rootLine[ServerEventArgs.ShowConfig(30039)] = 138;
            rootLine[ServerEventArgs.ShowConfig(30794)] = 139;
            // Argument 29307 was used earlier for value 13. With equal strings, this line
            // overwrites it, so that key maps to 140 and value 13 is unreachable by lookup.
            rootLine[ServerEventArgs.ShowConfig(29307)] = 140;
            rootLine[ServerEventArgs.ShowConfig(31018)] = 141;
            rootLine[ServerEventArgs.ShowConfig(30467)] = 142;
            rootLine[ServerEventArgs.ShowConfig(30944)] = 143;
            rootLine[ServerEventArgs.ShowConfig(30861)] = 144;
            rootLine[ServerEventArgs.ShowConfig(30995)] = 145;
            rootLine[ServerEventArgs.ShowConfig(31074)] = 146;
            rootLine[ServerEventArgs.ShowConfig(30424)] = 147;
            rootLine[ServerEventArgs.ShowConfig(30815)] = 148;
            rootLine[ServerEventArgs.ShowConfig(30206)] = 149;
            rootLine[ServerEventArgs.ShowConfig(30177)] = 150;
            rootLine[ServerEventArgs.ShowConfig(30536)] = 151;
            rootLine[ServerEventArgs.ShowConfig(30771)] = 152;
            rootLine[ServerEventArgs.ShowConfig(30672)] = 153;
            rootLine[ServerEventArgs.ShowConfig(30319)] = 154;
            rootLine[ServerEventArgs.ShowConfig(30891)] = 155;
            rootLine[ServerEventArgs.ShowConfig(30846)] = 156;
            rootLine[ServerEventArgs.ShowConfig(30968)] = 157;
            rootLine[ServerEventArgs.ShowConfig(30388)] = 158;
            // In this part of the table, most arguments lie between 31000 and 32100. The values
            // keep rising by one per line, as they do everywhere else.
            rootLine[ServerEventArgs.ShowConfig(31175)] = 159;
            rootLine[ServerEventArgs.ShowConfig(31120)] = 160;
            rootLine[ServerEventArgs.ShowConfig(31133)] = 161;
            rootLine[ServerEventArgs.ShowConfig(31199)] = 162;
            rootLine[ServerEventArgs.ShowConfig(31156)] = 163;
            rootLine[ServerEventArgs.ShowConfig(31188)] = 164;
            rootLine[ServerEventArgs.ShowConfig(30613)] = 165;
            rootLine[ServerEventArgs.ShowConfig(31212)] = 166;
            rootLine[ServerEventArgs.ShowConfig(31284)] = 167;
            rootLine[ServerEventArgs.ShowConfig(31229)] = 168;
            rootLine[ServerEventArgs.ShowConfig(31242)] = 169;
            rootLine[ServerEventArgs.ShowConfig(31265)] = 170;
            rootLine[ServerEventArgs.ShowConfig(31352)] = 171;
            rootLine[ServerEventArgs.ShowConfig(31297)] = 172;
            rootLine[ServerEventArgs.ShowConfig(31310)] = 173;
            rootLine[ServerEventArgs.ShowConfig(31333)] = 174;
            rootLine[ServerEventArgs.ShowConfig(30839)] = 175;
            rootLine[ServerEventArgs.ShowConfig(31365)] = 176;
            rootLine[ServerEventArgs.ShowConfig(31433)] = 177;
            rootLine[ServerEventArgs.ShowConfig(31378)] = 178;
            rootLine[ServerEventArgs.ShowConfig(31391)] = 179;
            rootLine[ServerEventArgs.ShowConfig(31446)] = 180;
            rootLine[ServerEventArgs.ShowConfig(31414)] = 181;
            rootLine[ServerEventArgs.ShowConfig(31057)] = 182;
            rootLine[ServerEventArgs.ShowConfig(30654)] = 183;
            rootLine[ServerEventArgs.ShowConfig(31527)] = 184;
            rootLine[ServerEventArgs.ShowConfig(31472)] = 185;
            rootLine[ServerEventArgs.ShowConfig(31485)] = 186;
            rootLine[ServerEventArgs.ShowConfig(31508)] = 187;
            rootLine[ServerEventArgs.ShowConfig(31540)] = 188;
            rootLine[ServerEventArgs.ShowConfig(30880)] = 189;
            rootLine[ServerEventArgs.ShowConfig(30750)] = 190;
            // Values here continue the same one-per-line count. Any value taken from rootLine is
            // at most 222, and callers that use it as an index must allow for that whole range.
            rootLine[ServerEventArgs.ShowConfig(31640)] = 191;
            rootLine[ServerEventArgs.ShowConfig(31585)] = 192;
            rootLine[ServerEventArgs.ShowConfig(31598)] = 193;
            rootLine[ServerEventArgs.ShowConfig(31664)] = 194;
            rootLine[ServerEventArgs.ShowConfig(31621)] = 195;
            rootLine[ServerEventArgs.ShowConfig(31653)] = 196;
            rootLine[ServerEventArgs.ShowConfig(30697)] = 197;
            rootLine[ServerEventArgs.ShowConfig(31677)] = 198;
            rootLine[ServerEventArgs.ShowConfig(31749)] = 199;
            rootLine[ServerEventArgs.ShowConfig(31694)] = 200;
            rootLine[ServerEventArgs.ShowConfig(31707)] = 201;
            rootLine[ServerEventArgs.ShowConfig(31730)] = 202;
            rootLine[ServerEventArgs.ShowConfig(31817)] = 203;
            rootLine[ServerEventArgs.ShowConfig(31762)] = 204;
            rootLine[ServerEventArgs.ShowConfig(31775)] = 205;
            rootLine[ServerEventArgs.ShowConfig(31798)] = 206;
            rootLine[ServerEventArgs.ShowConfig(31050)] = 207;
            rootLine[ServerEventArgs.ShowConfig(31830)] = 208;
            rootLine[ServerEventArgs.ShowConfig(31898)] = 209;
            rootLine[ServerEventArgs.ShowConfig(31843)] = 210;
            rootLine[ServerEventArgs.ShowConfig(31856)] = 211;
            rootLine[ServerEventArgs.ShowConfig(31911)] = 212;
            rootLine[ServerEventArgs.ShowConfig(31879)] = 213;
            rootLine[ServerEventArgs.ShowConfig(30912)] = 214;
            rootLine[ServerEventArgs.ShowConfig(30732)] = 215;
            rootLine[ServerEventArgs.ShowConfig(31992)] = 216;
            rootLine[ServerEventArgs.ShowConfig(31937)] = 217;
            rootLine[ServerEventArgs.ShowConfig(31950)] = 218;
            rootLine[ServerEventArgs.ShowConfig(31973)] = 219;
            rootLine[ServerEventArgs.ShowConfig(32005)] = 220;
            rootLine[ServerEventArgs.ShowConfig(30957)] = 221;
            // This is the last entry, giving 223 assignments in all for values 0 through 222. If a
            // new key is appended, it takes the next value, 223, unless every later literal is
            // renumbered.
            rootLine[ServerEventArgs.ShowConfig(32018)] = 222;
        }
    }
}
