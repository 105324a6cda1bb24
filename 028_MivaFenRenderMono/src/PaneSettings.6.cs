/*
 * Builds a static lookup table from strings to small integers by discarding the dictionary held in
 * variableCount and filling a fresh one with 223 assignments, numbered 0 through 222 in line
 * order. Each key is whatever string VectorProvider.FreeRegistry returns for the integer on that
 * line, so what the table holds depends on that call. Code that reads variableCount sees these
 * entries only after this method has run, and a second run swaps in a new dictionary object.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono;


internal partial class PaneSettings : BitmapInfo
{
    /// <summary>
    /// Takes no arguments and returns nothing; its whole effect is the new contents of
    /// variableCount. Being private and static, it runs only when another member of PaneSettings
    /// calls it. Running it again rebuilds the same mapping as long as FreeRegistry returns the
    /// same string for the same argument.
    /// </summary>
    private static void BatchBuildReference()
    {
        // A new dictionary is created rather than the old one cleared, so entries from an earlier
        // call vanish, while code still holding the previous dictionary object keeps seeing the
        // old table. No comparer is passed, so keys match by the default string equality, which is
        // ordinal and case-sensitive: strings differing only in letter case become separate
        // entries.
        variableCount = new Dictionary<string, int>();
        // Every entry is written with the indexer, not Add. The indexer inserts a missing key and
        // replaces the value of an existing key without throwing, so when two lines yield equal
        // strings the later line's number is the one kept. A null key would throw
        // ArgumentNullException and stop the build partway, leaving variableCount pointing at a
        // partly filled table, since the field was assigned before filling began.
        variableCount[VectorProvider.FreeRegistry(29100)] = 0;
        variableCount[VectorProvider.FreeRegistry(29111)] = 1;
        variableCount[VectorProvider.FreeRegistry(29124)] = 2;
        variableCount[VectorProvider.FreeRegistry(29141)] = 3;
        variableCount[VectorProvider.FreeRegistry(29162)] = 4;
        variableCount[VectorProvider.FreeRegistry(29175)] = 5;
        variableCount[VectorProvider.FreeRegistry(29190)] = 6;
        variableCount[VectorProvider.FreeRegistry(29991)] = 7;
        variableCount[VectorProvider.FreeRegistry(29230)] = 8;
        variableCount[VectorProvider.FreeRegistry(29249)] = 9;
        variableCount[VectorProvider.FreeRegistry(29270)] = 10;
        variableCount[VectorProvider.FreeRegistry(29287)] = 11;
        variableCount[VectorProvider.FreeRegistry(29296)] = 12;
        // The argument 29307 is used again for the value 140 further down. If FreeRegistry gives
        // the same string both times, that later write replaces this 13, so a lookup of the string
        // returns 140 and no key is left mapped to 13.
        variableCount[VectorProvider.FreeRegistry(29307)] = 13;
        variableCount[VectorProvider.FreeRegistry(29320)] = 14;
        variableCount[VectorProvider.FreeRegistry(29333)] = 15;
        variableCount[VectorProvider.FreeRegistry(29344)] = 16;
        variableCount[VectorProvider.FreeRegistry(29353)] = 17;
        variableCount[VectorProvider.FreeRegistry(29360)] = 18;
        variableCount[VectorProvider.FreeRegistry(29367)] = 19;
        variableCount[VectorProvider.FreeRegistry(29378)] = 20;
        variableCount[VectorProvider.FreeRegistry(29387)] = 21;
        variableCount[VectorProvider.FreeRegistry(29396)] = 22;
        variableCount[VectorProvider.FreeRegistry(29403)] = 23;
        variableCount[VectorProvider.FreeRegistry(29414)] = 24;
        variableCount[VectorProvider.FreeRegistry(29425)] = 25;
        variableCount[VectorProvider.FreeRegistry(29434)] = 26;
        variableCount[VectorProvider.FreeRegistry(29445)] = 27;
        variableCount[VectorProvider.FreeRegistry(29464)] = 28;
        variableCount[VectorProvider.FreeRegistry(29473)] = 29;
        variableCount[VectorProvider.FreeRegistry(29484)] = 30;
        variableCount[VectorProvider.FreeRegistry(29499)] = 31;
        // Values rise by exactly one per line and come only from position, not from the argument.
        // Inserting or removing a line shifts every later value, and anything that relies on those
        // numbers would see them change.
        variableCount[VectorProvider.FreeRegistry(29516)] = 32;
        variableCount[VectorProvider.FreeRegistry(29521)] = 33;
        variableCount[VectorProvider.FreeRegistry(29524)] = 34;
        variableCount[VectorProvider.FreeRegistry(29527)] = 35;
        variableCount[VectorProvider.FreeRegistry(29530)] = 36;
        variableCount[VectorProvider.FreeRegistry(29533)] = 37;
        variableCount[VectorProvider.FreeRegistry(29536)] = 38;
        variableCount[VectorProvider.FreeRegistry(29539)] = 39;
        variableCount[VectorProvider.FreeRegistry(29542)] = 40;
        variableCount[VectorProvider.FreeRegistry(29545)] = 41;
        variableCount[VectorProvider.FreeRegistry(29548)] = 42;
        variableCount[VectorProvider.FreeRegistry(29551)] = 43;
        variableCount[VectorProvider.FreeRegistry(29554)] = 44;
        variableCount[VectorProvider.FreeRegistry(29557)] = 45;
        variableCount[VectorProvider.FreeRegistry(29560)] = 46;
        variableCount[VectorProvider.FreeRegistry(29563)] = 47;
        variableCount[VectorProvider.FreeRegistry(29566)] = 48;
        variableCount[VectorProvider.FreeRegistry(29569)] = 49;
        variableCount[VectorProvider.FreeRegistry(29572)] = 50;
        variableCount[VectorProvider.FreeRegistry(29575)] = 51;
        variableCount[VectorProvider.FreeRegistry(29578)] = 52;
        variableCount[VectorProvider.FreeRegistry(29581)] = 53;
        variableCount[VectorProvider.FreeRegistry(29584)] = 54;
        variableCount[VectorProvider.FreeRegistry(29587)] = 55;
        variableCount[VectorProvider.FreeRegistry(29590)] = 56;
        variableCount[VectorProvider.FreeRegistry(29593)] = 57;
        variableCount[VectorProvider.FreeRegistry(29596)] = 58;
        variableCount[VectorProvider.FreeRegistry(29599)] = 59;
        variableCount[VectorProvider.FreeRegistry(29622)] = 60;
        variableCount[VectorProvider.FreeRegistry(29641)] = 61;
        variableCount[VectorProvider.FreeRegistry(29666)] = 62;
        variableCount[VectorProvider.FreeRegistry(29689)] = 63;
        variableCount[VectorProvider.FreeRegistry(30413)] = 64;
        variableCount[VectorProvider.FreeRegistry(29729)] = 65;
        variableCount[VectorProvider.FreeRegistry(29732)] = 66;
        variableCount[VectorProvider.FreeRegistry(29735)] = 67;
        variableCount[VectorProvider.FreeRegistry(29738)] = 68;
        variableCount[VectorProvider.FreeRegistry(29741)] = 69;
        variableCount[VectorProvider.FreeRegistry(29744)] = 70;
        variableCount[VectorProvider.FreeRegistry(29747)] = 71;
        variableCount[VectorProvider.FreeRegistry(29750)] = 72;
        variableCount[VectorProvider.FreeRegistry(29753)] = 73;
        variableCount[VectorProvider.FreeRegistry(29756)] = 74;
        variableCount[VectorProvider.FreeRegistry(29759)] = 75;
        variableCount[VectorProvider.FreeRegistry(29762)] = 76;
        variableCount[VectorProvider.FreeRegistry(29765)] = 77;
        variableCount[VectorProvider.FreeRegistry(29768)] = 78;
        variableCount[VectorProvider.FreeRegistry(29771)] = 79;
        variableCount[VectorProvider.FreeRegistry(29774)] = 80;
        variableCount[VectorProvider.FreeRegistry(29777)] = 81;
        variableCount[VectorProvider.FreeRegistry(29780)] = 82;
        variableCount[VectorProvider.FreeRegistry(29783)] = 83;
        variableCount[VectorProvider.FreeRegistry(29786)] = 84;
        variableCount[VectorProvider.FreeRegistry(29789)] = 85;
        variableCount[VectorProvider.FreeRegistry(29792)] = 86;
        variableCount[VectorProvider.FreeRegistry(29795)] = 87;
        variableCount[VectorProvider.FreeRegistry(29798)] = 88;
        variableCount[VectorProvider.FreeRegistry(29801)] = 89;
        variableCount[VectorProvider.FreeRegistry(29804)] = 90;
        variableCount[VectorProvider.FreeRegistry(29807)] = 91;
        variableCount[VectorProvider.FreeRegistry(29826)] = 92;
        variableCount[VectorProvider.FreeRegistry(29833)] = 93;
        variableCount[VectorProvider.FreeRegistry(29854)] = 94;
        // The argument 30225 is used here and on six later lines, for the values 97, 109, 111,
        // 112, 117 and 125. Assuming one string per argument, each of those writes overwrites the
        // one before, so 95 does not survive as a stored value.
        variableCount[VectorProvider.FreeRegistry(30225)] = 95;
        variableCount[VectorProvider.FreeRegistry(36199)] = 96;
        // Second write to the 30225 key, two lines after 95. The 36199 line between them writes a
        // different key and does not affect it, and this 97 is itself overwritten later.
        variableCount[VectorProvider.FreeRegistry(30225)] = 97;
        variableCount[VectorProvider.FreeRegistry(30238)] = 98;
        variableCount[VectorProvider.FreeRegistry(29946)] = 99;
        variableCount[VectorProvider.FreeRegistry(30267)] = 100;
        variableCount[VectorProvider.FreeRegistry(30348)] = 101;
        variableCount[VectorProvider.FreeRegistry(30145)] = 102;
        variableCount[VectorProvider.FreeRegistry(30158)] = 103;
        variableCount[VectorProvider.FreeRegistry(30435)] = 104;
        variableCount[VectorProvider.FreeRegistry(30365)] = 105;
        variableCount[VectorProvider.FreeRegistry(31459)] = 106;
        variableCount[VectorProvider.FreeRegistry(30066)] = 107;
        variableCount[VectorProvider.FreeRegistry(30667)] = 108;
        // Another write under FreeRegistry(30225). Like 95 and 97 above, it is replaced further
        // down, so code that counts or searches for stored values must not expect 109 to be
        // present.
        variableCount[VectorProvider.FreeRegistry(30225)] = 109;
        variableCount[VectorProvider.FreeRegistry(31572)] = 110;
        variableCount[VectorProvider.FreeRegistry(30225)] = 111;
        // Two writes in a row to the same key: the 111 from the line above is replaced at once by
        // 112, which is in turn replaced by the later 117 and 125.
        variableCount[VectorProvider.FreeRegistry(30225)] = 112;
        variableCount[VectorProvider.FreeRegistry(29710)] = 113;
        variableCount[VectorProvider.FreeRegistry(29209)] = 114;
        variableCount[VectorProvider.FreeRegistry(30014)] = 115;
        variableCount[VectorProvider.FreeRegistry(30292)] = 116;
        variableCount[VectorProvider.FreeRegistry(30225)] = 117;
        variableCount[VectorProvider.FreeRegistry(30132)] = 118;
        variableCount[VectorProvider.FreeRegistry(30600)] = 119;
        variableCount[VectorProvider.FreeRegistry(30456)] = 120;
        variableCount[VectorProvider.FreeRegistry(30820)] = 121;
        variableCount[VectorProvider.FreeRegistry(31924)] = 122;
        variableCount[VectorProvider.FreeRegistry(30093)] = 123;
        variableCount[VectorProvider.FreeRegistry(30745)] = 124;
        // Last assignment made with 30225, so a lookup of that string returns 125 if the argument
        // always maps to one string. Traced in order, the stored value goes 95, 97, 109, 111, 112,
        // 117 and ends at 125 after this line, and a reverse search for any of the six earlier
        // numbers finds no key.
        variableCount[VectorProvider.FreeRegistry(30225)] = 125;
        variableCount[VectorProvider.FreeRegistry(32037)] = 126;
        variableCount[VectorProvider.FreeRegistry(31553)] = 127;
        variableCount[VectorProvider.FreeRegistry(29875)] = 128;
        variableCount[VectorProvider.FreeRegistry(29896)] = 129;
        variableCount[VectorProvider.FreeRegistry(29905)] = 130;
        variableCount[VectorProvider.FreeRegistry(29974)] = 131;
        variableCount[VectorProvider.FreeRegistry(29939)] = 132;
        variableCount[VectorProvider.FreeRegistry(30925)] = 133;
        variableCount[VectorProvider.FreeRegistry(29959)] = 134;
        variableCount[VectorProvider.FreeRegistry(30510)] = 135;
        variableCount[VectorProvider.FreeRegistry(31101)] = 136;
        variableCount[VectorProvider.FreeRegistry(30618)] = 137;
        variableCount[VectorProvider.FreeRegistry(30039)] = 138;
        variableCount[VectorProvider.FreeRegistry(30794)] = 139;
        // Second use of 29307. Because it comes after the write of 13, it decides the stored
        // value, so the entry ends at 140.
        variableCount[VectorProvider.FreeRegistry(29307)] = 140;
        variableCount[VectorProvider.FreeRegistry(31018)] = 141;
        variableCount[VectorProvider.FreeRegistry(30467)] = 142;
        variableCount[VectorProvider.FreeRegistry(30944)] = 143;
        variableCount[VectorProvider.FreeRegistry(30861)] = 144;
        variableCount[VectorProvider.FreeRegistry(30995)] = 145;
        variableCount[VectorProvider.FreeRegistry(31074)] = 146;
        variableCount[VectorProvider.FreeRegistry(30424)] = 147;
        variableCount[VectorProvider.FreeRegistry(30815)] = 148;
        variableCount[VectorProvider.FreeRegistry(30206)] = 149;
        variableCount[VectorProvider.FreeRegistry(30177)] = 150;
        variableCount[VectorProvider.FreeRegistry(30536)] = 151;
        variableCount[VectorProvider.FreeRegistry(30771)] = 152;
        variableCount[VectorProvider.FreeRegistry(30672)] = 153;
        variableCount[VectorProvider.FreeRegistry(30319)] = 154;
        variableCount[VectorProvider.FreeRegistry(30891)] = 155;
        variableCount[VectorProvider.FreeRegistry(30846)] = 156;
        variableCount[VectorProvider.FreeRegistry(30968)] = 157;
        variableCount[VectorProvider.FreeRegistry(30388)] = 158;
        variableCount[VectorProvider.FreeRegistry(31175)] = 159;
        variableCount[VectorProvider.FreeRegistry(31120)] = 160;
        variableCount[VectorProvider.FreeRegistry(31133)] = 161;
        variableCount[VectorProvider.FreeRegistry(31199)] = 162;
        variableCount[VectorProvider.FreeRegistry(31156)] = 163;
        variableCount[VectorProvider.FreeRegistry(31188)] = 164;
        variableCount[VectorProvider.FreeRegistry(30613)] = 165;
        variableCount[VectorProvider.FreeRegistry(31212)] = 166;
        variableCount[VectorProvider.FreeRegistry(31284)] = 167;
        variableCount[VectorProvider.FreeRegistry(31229)] = 168;
        variableCount[VectorProvider.FreeRegistry(31242)] = 169;
        variableCount[VectorProvider.FreeRegistry(31265)] = 170;
        variableCount[VectorProvider.FreeRegistry(31352)] = 171;
        variableCount[VectorProvider.FreeRegistry(31297)] = 172;
        variableCount[VectorProvider.FreeRegistry(31310)] = 173;
        variableCount[VectorProvider.FreeRegistry(31333)] = 174;
        variableCount[VectorProvider.FreeRegistry(30839)] = 175;
        variableCount[VectorProvider.FreeRegistry(31365)] = 176;
        variableCount[VectorProvider.FreeRegistry(31433)] = 177;
        variableCount[VectorProvider.FreeRegistry(31378)] = 178;
        variableCount[VectorProvider.FreeRegistry(31391)] = 179;
        variableCount[VectorProvider.FreeRegistry(31446)] = 180;
        variableCount[VectorProvider.FreeRegistry(31414)] = 181;
        variableCount[VectorProvider.FreeRegistry(31057)] = 182;
        variableCount[VectorProvider.FreeRegistry(30654)] = 183;
        variableCount[VectorProvider.FreeRegistry(31527)] = 184;
        variableCount[VectorProvider.FreeRegistry(31472)] = 185;
        variableCount[VectorProvider.FreeRegistry(31485)] = 186;
        variableCount[VectorProvider.FreeRegistry(31508)] = 187;
        variableCount[VectorProvider.FreeRegistry(31540)] = 188;
        variableCount[VectorProvider.FreeRegistry(30880)] = 189;
        variableCount[VectorProvider.FreeRegistry(30750)] = 190;
        variableCount[VectorProvider.FreeRegistry(31640)] = 191;
        variableCount[VectorProvider.FreeRegistry(31585)] = 192;
        variableCount[VectorProvider.FreeRegistry(31598)] = 193;
        variableCount[VectorProvider.FreeRegistry(31664)] = 194;
        variableCount[VectorProvider.FreeRegistry(31621)] = 195;
        variableCount[VectorProvider.FreeRegistry(31653)] = 196;
        variableCount[VectorProvider.FreeRegistry(30697)] = 197;
        variableCount[VectorProvider.FreeRegistry(31677)] = 198;
        variableCount[VectorProvider.FreeRegistry(31749)] = 199;
        variableCount[VectorProvider.FreeRegistry(31694)] = 200;
        variableCount[VectorProvider.FreeRegistry(31707)] = 201;
        variableCount[VectorProvider.FreeRegistry(31730)] = 202;
        variableCount[VectorProvider.FreeRegistry(31817)] = 203;
        variableCount[VectorProvider.FreeRegistry(31762)] = 204;
        variableCount[VectorProvider.FreeRegistry(31775)] = 205;
        variableCount[VectorProvider.FreeRegistry(31798)] = 206;
        variableCount[VectorProvider.FreeRegistry(31050)] = 207;
        variableCount[VectorProvider.FreeRegistry(31830)] = 208;
        variableCount[VectorProvider.FreeRegistry(31898)] = 209;
        variableCount[VectorProvider.FreeRegistry(31843)] = 210;
        variableCount[VectorProvider.FreeRegistry(31856)] = 211;
        variableCount[VectorProvider.FreeRegistry(31911)] = 212;
        variableCount[VectorProvider.FreeRegistry(31879)] = 213;
        variableCount[VectorProvider.FreeRegistry(30912)] = 214;
        variableCount[VectorProvider.FreeRegistry(30732)] = 215;
        variableCount[VectorProvider.FreeRegistry(31992)] = 216;
        variableCount[VectorProvider.FreeRegistry(31937)] = 217;
        variableCount[VectorProvider.FreeRegistry(31950)] = 218;
        variableCount[VectorProvider.FreeRegistry(31973)] = 219;
        variableCount[VectorProvider.FreeRegistry(32005)] = 220;
        variableCount[VectorProvider.FreeRegistry(30957)] = 221;
        // Final assignment, closing the run of values at 222. The number of distinct keys can be
        // lower than 223: the six extra uses of 30225 and the extra use of 29307 collapse onto
        // earlier keys when FreeRegistry is consistent, which leaves at most 216 entries.
        // Different arguments that happen to return equal strings would collapse further in the
        // same way.
        variableCount[VectorProvider.FreeRegistry(32018)] = 222;
    }
}
