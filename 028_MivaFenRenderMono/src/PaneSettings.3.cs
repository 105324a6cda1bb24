/*
 * Builds a static lookup table. Each key is a string returned by VectorProvider.FreeRegistry for a
 * fixed integer argument, and each value is a small integer index. FindAddin replaces the static
 * field sessionAvailable with a new Dictionary and fills it in one straight pass. The values run
 * from 0 to 222 in the order the assignments are written. Keys use the dictionary's default
 * comparer, which compares strings ordinally and is case-sensitive. So two strings that differ
 * only in letter case become separate keys.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono {
    internal partial class PaneSettings : BitmapInfo {
        /// <summary>
        /// The method is static and takes no parameters, so it works on shared class state rather
        /// than on a PaneSettings instance. Each call throws away the previous map and rebuilds
        /// every entry from scratch. Running it again gives the same table only if FreeRegistry
        /// returns the same strings for the same arguments.
        /// </summary>
        static void FindAddin()
        {
            // The new dictionary is stored in the field before any entry is added. Anything that
            // reads sessionAvailable during the fill sees a partly built table. The same is true
            // after an exception partway through. A caller that kept a reference to the earlier
            // map still holds that old map, because the field is pointed at a new object rather
            // than cleared.
            sessionAvailable = new Dictionary<string, int>();
            // Every entry is written with the indexer setter, not Add. If a key is already
            // present, its value is replaced instead of an ArgumentException being thrown. So when
            // two calls return equal strings, the later assignment's index is the one kept. A null
            // key still throws ArgumentNullException, which stops the fill at that assignment.
            sessionAvailable[VectorProvider.FreeRegistry(29100)] = 0;
      sessionAvailable[VectorProvider.FreeRegistry(29111)] = 1;
      sessionAvailable[VectorProvider.FreeRegistry(29124)] = 2;
      sessionAvailable[VectorProvider.FreeRegistry(29141)] = 3;
      // The argument 29307 is passed again for index 140. If FreeRegistry returns the same string
      // both times, the 13 stored here is later overwritten with 140. Then no key is left holding
      // 13.
      sessionAvailable[VectorProvider.FreeRegistry(29162)] = 4;
      sessionAvailable[VectorProvider.FreeRegistry(29175)] = 5;
      sessionAvailable[VectorProvider.FreeRegistry(29190)] = 6;
      sessionAvailable[VectorProvider.FreeRegistry(29991)] = 7;
      sessionAvailable[VectorProvider.FreeRegistry(29230)] = 8;
      sessionAvailable[VectorProvider.FreeRegistry(29249)] = 9;
      sessionAvailable[VectorProvider.FreeRegistry(29270)] = 10;
      sessionAvailable[VectorProvider.FreeRegistry(29287)] = 11;
      sessionAvailable[VectorProvider.FreeRegistry(29296)] = 12;
      sessionAvailable[VectorProvider.FreeRegistry(29307)] = 13;
      sessionAvailable[VectorProvider.FreeRegistry(29320)] = 14;
      sessionAvailable[VectorProvider.FreeRegistry(29333)] = 15;
      sessionAvailable[VectorProvider.FreeRegistry(29344)] = 16;
      sessionAvailable[VectorProvider.FreeRegistry(29353)] = 17;
      sessionAvailable[VectorProvider.FreeRegistry(29360)] = 18;
      sessionAvailable[VectorProvider.FreeRegistry(29367)] = 19;
      sessionAvailable[VectorProvider.FreeRegistry(29378)] = 20;
      sessionAvailable[VectorProvider.FreeRegistry(29387)] = 21;
      sessionAvailable[VectorProvider.FreeRegistry(29396)] = 22;
      sessionAvailable[VectorProvider.FreeRegistry(29403)] = 23;
      sessionAvailable[VectorProvider.FreeRegistry(29414)] = 24;
      sessionAvailable[VectorProvider.FreeRegistry(29425)] = 25;
      sessionAvailable[VectorProvider.FreeRegistry(29434)] = 26;
      sessionAvailable[VectorProvider.FreeRegistry(29445)] = 27;
      sessionAvailable[VectorProvider.FreeRegistry(29464)] = 28;
      sessionAvailable[VectorProvider.FreeRegistry(29473)] = 29;
      sessionAvailable[VectorProvider.FreeRegistry(29484)] = 30;
      sessionAvailable[VectorProvider.FreeRegistry(29499)] = 31;
      sessionAvailable[VectorProvider.FreeRegistry(29516)] = 32;
      sessionAvailable[VectorProvider.FreeRegistry(29521)] = 33;
      // From index 33 to index 59, the arguments rise by three each time while the index rises by
      // one. The index is a literal written on each assignment, not computed from the argument.
      sessionAvailable[VectorProvider.FreeRegistry(29524)] = 34;
      sessionAvailable[VectorProvider.FreeRegistry(29527)] = 35;
      sessionAvailable[VectorProvider.FreeRegistry(29530)] = 36;
      sessionAvailable[VectorProvider.FreeRegistry(29533)] = 37;
      sessionAvailable[VectorProvider.FreeRegistry(29536)] = 38;
      sessionAvailable[VectorProvider.FreeRegistry(29539)] = 39;
      sessionAvailable[VectorProvider.FreeRegistry(29542)] = 40;
      sessionAvailable[VectorProvider.FreeRegistry(29545)] = 41;
      sessionAvailable[VectorProvider.FreeRegistry(29548)] = 42;
      sessionAvailable[VectorProvider.FreeRegistry(29551)] = 43;
      sessionAvailable[VectorProvider.FreeRegistry(29554)] = 44;
      sessionAvailable[VectorProvider.FreeRegistry(29557)] = 45;
      sessionAvailable[VectorProvider.FreeRegistry(29560)] = 46;
      sessionAvailable[VectorProvider.FreeRegistry(29563)] = 47;
      sessionAvailable[VectorProvider.FreeRegistry(29566)] = 48;
      sessionAvailable[VectorProvider.FreeRegistry(29569)] = 49;
      sessionAvailable[VectorProvider.FreeRegistry(29572)] = 50;
      sessionAvailable[VectorProvider.FreeRegistry(29575)] = 51;
      sessionAvailable[VectorProvider.FreeRegistry(29578)] = 52;
      sessionAvailable[VectorProvider.FreeRegistry(29581)] = 53;
      sessionAvailable[VectorProvider.FreeRegistry(29584)] = 54;
      sessionAvailable[VectorProvider.FreeRegistry(29587)] = 55;
      sessionAvailable[VectorProvider.FreeRegistry(29590)] = 56;
      sessionAvailable[VectorProvider.FreeRegistry(29593)] = 57;
      sessionAvailable[VectorProvider.FreeRegistry(29596)] = 58;
      sessionAvailable[VectorProvider.FreeRegistry(29599)] = 59;
      sessionAvailable[VectorProvider.FreeRegistry(29622)] = 60;
      sessionAvailable[VectorProvider.FreeRegistry(29641)] = 61;
      sessionAvailable[VectorProvider.FreeRegistry(29666)] = 62;
      sessionAvailable[VectorProvider.FreeRegistry(29689)] = 63;
      // The argument 30413 breaks the otherwise rising run of arguments, and nothing here depends
      // on their order. Each index is a literal, so moving an assignment to a new place does not
      // renumber it or its neighbours. Two keys may share a value, since the dictionary only
      // requires keys to be distinct.
      sessionAvailable[VectorProvider.FreeRegistry(30413)] = 64;
      sessionAvailable[VectorProvider.FreeRegistry(29729)] = 65;
      sessionAvailable[VectorProvider.FreeRegistry(29732)] = 66;
      sessionAvailable[VectorProvider.FreeRegistry(29735)] = 67;
      sessionAvailable[VectorProvider.FreeRegistry(29738)] = 68;
      sessionAvailable[VectorProvider.FreeRegistry(29741)] = 69;
      sessionAvailable[VectorProvider.FreeRegistry(29744)] = 70;
      sessionAvailable[VectorProvider.FreeRegistry(29747)] = 71;
      sessionAvailable[VectorProvider.FreeRegistry(29750)] = 72;
      sessionAvailable[VectorProvider.FreeRegistry(29753)] = 73;
      sessionAvailable[VectorProvider.FreeRegistry(29756)] = 74;
      sessionAvailable[VectorProvider.FreeRegistry(29759)] = 75;
      sessionAvailable[VectorProvider.FreeRegistry(29762)] = 76;
      sessionAvailable[VectorProvider.FreeRegistry(29765)] = 77;
      sessionAvailable[VectorProvider.FreeRegistry(29768)] = 78;
      sessionAvailable[VectorProvider.FreeRegistry(29771)] = 79;
      sessionAvailable[VectorProvider.FreeRegistry(29774)] = 80;
      sessionAvailable[VectorProvider.FreeRegistry(29777)] = 81;
      sessionAvailable[VectorProvider.FreeRegistry(29780)] = 82;
      sessionAvailable[VectorProvider.FreeRegistry(29783)] = 83;
      sessionAvailable[VectorProvider.FreeRegistry(29786)] = 84;
      sessionAvailable[VectorProvider.FreeRegistry(29789)] = 85;
      sessionAvailable[VectorProvider.FreeRegistry(29792)] = 86;
      sessionAvailable[VectorProvider.FreeRegistry(29795)] = 87;
      sessionAvailable[VectorProvider.FreeRegistry(29798)] = 88;
      sessionAvailable[VectorProvider.FreeRegistry(29801)] = 89;
      sessionAvailable[VectorProvider.FreeRegistry(29804)] = 90;
      sessionAvailable[VectorProvider.FreeRegistry(29807)] = 91;
      sessionAvailable[VectorProvider.FreeRegistry(29826)] = 92;
      sessionAvailable[VectorProvider.FreeRegistry(29833)] = 93;
      sessionAvailable[VectorProvider.FreeRegistry(29854)] = 94;
      // The argument 30225 is passed here and again for indexes 97, 109, 111, 112, 117 and 125. If
      // those calls return equal strings, the trace goes: this assignment stores 95, the one for
      // 97 replaces it, and so on until the last leaves 125. A lookup of that string then returns
      // 125, and 95, 97, 109, 111, 112 and 117 are held by no key.
      sessionAvailable[VectorProvider.FreeRegistry(30225)] = 95;
      sessionAvailable[VectorProvider.FreeRegistry(36199)] = 96;
      sessionAvailable[VectorProvider.FreeRegistry(30225)] = 97;
      sessionAvailable[VectorProvider.FreeRegistry(30238)] = 98;
      sessionAvailable[VectorProvider.FreeRegistry(29946)] = 99;
      sessionAvailable[VectorProvider.FreeRegistry(30267)] = 100;
      sessionAvailable[VectorProvider.FreeRegistry(30348)] = 101;
      sessionAvailable[VectorProvider.FreeRegistry(30145)] = 102;
      sessionAvailable[VectorProvider.FreeRegistry(30158)] = 103;
      sessionAvailable[VectorProvider.FreeRegistry(30435)] = 104;
      sessionAvailable[VectorProvider.FreeRegistry(30365)] = 105;
      sessionAvailable[VectorProvider.FreeRegistry(31459)] = 106;
      sessionAvailable[VectorProvider.FreeRegistry(30066)] = 107;
      sessionAvailable[VectorProvider.FreeRegistry(30667)] = 108;
      sessionAvailable[VectorProvider.FreeRegistry(30225)] = 109;
      sessionAvailable[VectorProvider.FreeRegistry(31572)] = 110;
      sessionAvailable[VectorProvider.FreeRegistry(30225)] = 111;
      sessionAvailable[VectorProvider.FreeRegistry(30225)] = 112;
      // From about this point the arguments no longer follow the order of the indexes. To find
      // which index a given argument's string receives, search for the argument itself rather than
      // counting positions.
      sessionAvailable[VectorProvider.FreeRegistry(29710)] = 113;
      sessionAvailable[VectorProvider.FreeRegistry(29209)] = 114;
      sessionAvailable[VectorProvider.FreeRegistry(30014)] = 115;
      sessionAvailable[VectorProvider.FreeRegistry(30292)] = 116;
      sessionAvailable[VectorProvider.FreeRegistry(30225)] = 117;
      sessionAvailable[VectorProvider.FreeRegistry(30132)] = 118;
      sessionAvailable[VectorProvider.FreeRegistry(30600)] = 119;
      sessionAvailable[VectorProvider.FreeRegistry(30456)] = 120;
      sessionAvailable[VectorProvider.FreeRegistry(30820)] = 121;
      sessionAvailable[VectorProvider.FreeRegistry(31924)] = 122;
      sessionAvailable[VectorProvider.FreeRegistry(30093)] = 123;
      sessionAvailable[VectorProvider.FreeRegistry(30745)] = 124;
      sessionAvailable[VectorProvider.FreeRegistry(30225)] = 125;
      sessionAvailable[VectorProvider.FreeRegistry(32037)] = 126;
      sessionAvailable[VectorProvider.FreeRegistry(31553)] = 127;
      sessionAvailable[VectorProvider.FreeRegistry(29875)] = 128;
      sessionAvailable[VectorProvider.FreeRegistry(29896)] = 129;
      sessionAvailable[VectorProvider.FreeRegistry(29905)] = 130;
      sessionAvailable[VectorProvider.FreeRegistry(29974)] = 131;
      sessionAvailable[VectorProvider.FreeRegistry(29939)] = 132;
      sessionAvailable[VectorProvider.FreeRegistry(30925)] = 133;
      sessionAvailable[VectorProvider.FreeRegistry(29959)] = 134;
      sessionAvailable[VectorProvider.FreeRegistry(30510)] = 135;
      sessionAvailable[VectorProvider.FreeRegistry(31101)] = 136;
      sessionAvailable[VectorProvider.FreeRegistry(30618)] = 137;
      sessionAvailable[VectorProvider.FreeRegistry(30039)] = 138;
      sessionAvailable[VectorProvider.FreeRegistry(30794)] = 139;
      // This is the second use of 29307. With equal strings, this assignment overwrites the 13
      // stored earlier. The key's final value is 140.
      sessionAvailable[VectorProvider.FreeRegistry(29307)] = 140;
      sessionAvailable[VectorProvider.FreeRegistry(31018)] = 141;
      sessionAvailable[VectorProvider.FreeRegistry(30467)] = 142;
      sessionAvailable[VectorProvider.FreeRegistry(30944)] = 143;
      sessionAvailable[VectorProvider.FreeRegistry(30861)] = 144;
      sessionAvailable[VectorProvider.FreeRegistry(30995)] = 145;
      sessionAvailable[VectorProvider.FreeRegistry(31074)] = 146;
      sessionAvailable[VectorProvider.FreeRegistry(30424)] = 147;
      sessionAvailable[VectorProvider.FreeRegistry(30815)] = 148;
      sessionAvailable[VectorProvider.FreeRegistry(30206)] = 149;
      sessionAvailable[VectorProvider.FreeRegistry(30177)] = 150;
      sessionAvailable[VectorProvider.FreeRegistry(30536)] = 151;
      sessionAvailable[VectorProvider.FreeRegistry(30771)] = 152;
      sessionAvailable[VectorProvider.FreeRegistry(30672)] = 153;
      sessionAvailable[VectorProvider.FreeRegistry(30319)] = 154;
      sessionAvailable[VectorProvider.FreeRegistry(30891)] = 155;
      sessionAvailable[VectorProvider.FreeRegistry(30846)] = 156;
      sessionAvailable[VectorProvider.FreeRegistry(30968)] = 157;
      sessionAvailable[VectorProvider.FreeRegistry(30388)] = 158;
      sessionAvailable[VectorProvider.FreeRegistry(31175)] = 159;
      sessionAvailable[VectorProvider.FreeRegistry(31120)] = 160;
      sessionAvailable[VectorProvider.FreeRegistry(31133)] = 161;
      sessionAvailable[VectorProvider.FreeRegistry(31199)] = 162;
      sessionAvailable[VectorProvider.FreeRegistry(31156)] = 163;
      sessionAvailable[VectorProvider.FreeRegistry(31188)] = 164;
      sessionAvailable[VectorProvider.FreeRegistry(30613)] = 165;
      sessionAvailable[VectorProvider.FreeRegistry(31212)] = 166;
      sessionAvailable[VectorProvider.FreeRegistry(31284)] = 167;
      sessionAvailable[VectorProvider.FreeRegistry(31229)] = 168;
      sessionAvailable[VectorProvider.FreeRegistry(31242)] = 169;
      sessionAvailable[VectorProvider.FreeRegistry(31265)] = 170;
      sessionAvailable[VectorProvider.FreeRegistry(31352)] = 171;
      sessionAvailable[VectorProvider.FreeRegistry(31297)] = 172;
      sessionAvailable[VectorProvider.FreeRegistry(31310)] = 173;
      sessionAvailable[VectorProvider.FreeRegistry(31333)] = 174;
      sessionAvailable[VectorProvider.FreeRegistry(30839)] = 175;
      sessionAvailable[VectorProvider.FreeRegistry(31365)] = 176;
      sessionAvailable[VectorProvider.FreeRegistry(31433)] = 177;
      sessionAvailable[VectorProvider.FreeRegistry(31378)] = 178;
      sessionAvailable[VectorProvider.FreeRegistry(31391)] = 179;
      sessionAvailable[VectorProvider.FreeRegistry(31446)] = 180;
      // Each value here is again only the position in the sequence. The arguments on neighbouring
      // assignments, such as 31414 and 31057, are not related by any rule visible in this method.
      sessionAvailable[VectorProvider.FreeRegistry(31414)] = 181;
      sessionAvailable[VectorProvider.FreeRegistry(31057)] = 182;
      sessionAvailable[VectorProvider.FreeRegistry(30654)] = 183;
      sessionAvailable[VectorProvider.FreeRegistry(31527)] = 184;
      sessionAvailable[VectorProvider.FreeRegistry(31472)] = 185;
      sessionAvailable[VectorProvider.FreeRegistry(31485)] = 186;
      sessionAvailable[VectorProvider.FreeRegistry(31508)] = 187;
      sessionAvailable[VectorProvider.FreeRegistry(31540)] = 188;
      sessionAvailable[VectorProvider.FreeRegistry(30880)] = 189;
      sessionAvailable[VectorProvider.FreeRegistry(30750)] = 190;
      sessionAvailable[VectorProvider.FreeRegistry(31640)] = 191;
      sessionAvailable[VectorProvider.FreeRegistry(31585)] = 192;
      sessionAvailable[VectorProvider.FreeRegistry(31598)] = 193;
      sessionAvailable[VectorProvider.FreeRegistry(31664)] = 194;
      sessionAvailable[VectorProvider.FreeRegistry(31621)] = 195;
      sessionAvailable[VectorProvider.FreeRegistry(31653)] = 196;
      sessionAvailable[VectorProvider.FreeRegistry(30697)] = 197;
      sessionAvailable[VectorProvider.FreeRegistry(31677)] = 198;
      sessionAvailable[VectorProvider.FreeRegistry(31749)] = 199;
      sessionAvailable[VectorProvider.FreeRegistry(31694)] = 200;
      sessionAvailable[VectorProvider.FreeRegistry(31707)] = 201;
      sessionAvailable[VectorProvider.FreeRegistry(31730)] = 202;
      sessionAvailable[VectorProvider.FreeRegistry(31817)] = 203;
      sessionAvailable[VectorProvider.FreeRegistry(31762)] = 204;
      sessionAvailable[VectorProvider.FreeRegistry(31775)] = 205;
      sessionAvailable[VectorProvider.FreeRegistry(31798)] = 206;
      sessionAvailable[VectorProvider.FreeRegistry(31050)] = 207;
      sessionAvailable[VectorProvider.FreeRegistry(31830)] = 208;
      sessionAvailable[VectorProvider.FreeRegistry(31898)] = 209;
      sessionAvailable[VectorProvider.FreeRegistry(31843)] = 210;
      sessionAvailable[VectorProvider.FreeRegistry(31856)] = 211;
      sessionAvailable[VectorProvider.FreeRegistry(31911)] = 212;
      sessionAvailable[VectorProvider.FreeRegistry(31879)] = 213;
      sessionAvailable[VectorProvider.FreeRegistry(30912)] = 214;
      sessionAvailable[VectorProvider.FreeRegistry(30732)] = 215;
      // A new key needs its own assignment with an unused literal, such as 223 after the last
      // entry. No loop or counter supplies the numbers. Reusing a literal is allowed, but then two
      // keys share that value.
      sessionAvailable[VectorProvider.FreeRegistry(31992)] = 216;
      sessionAvailable[VectorProvider.FreeRegistry(31937)] = 217;
      sessionAvailable[VectorProvider.FreeRegistry(31950)] = 218;
      sessionAvailable[VectorProvider.FreeRegistry(31973)] = 219;
      sessionAvailable[VectorProvider.FreeRegistry(32005)] = 220;
      sessionAvailable[VectorProvider.FreeRegistry(30957)] = 221;
      // This is the last entry, so the highest value stored is 222 after 223 assignments. The
      // dictionary's Count can be lower, because a repeated key keeps a single entry. If the seven
      // uses of 30225 and the two uses of 29307 each give one string, Count is at most 216, which
      // is 223 minus 6 minus 1. The exact count depends on every string FreeRegistry returns.
      sessionAvailable[VectorProvider.FreeRegistry(32018)] = 222;
        }
        
    }
}
