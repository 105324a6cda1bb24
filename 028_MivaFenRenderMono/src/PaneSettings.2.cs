/*
 * Gives PaneSettings a parameterless constructor that starts each instance with two fixed numeric
 * settings, and a private static routine that fills the shared activeQuery dictionary. The routine
 * maps each string returned by VectorProvider.FreeRegistry for a fixed integer argument to a
 * position number, assigned 0 through 222 in statement order. Because activeQuery is static, one
 * table is shared by every instance, and each call to AllocateGroup swaps in a new one. The
 * constructor neither reads nor fills activeQuery, so creating an instance does not build the
 * table and building the table does not need an instance.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal partial class PaneSettings : BitmapInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PaneSettings"/> class.
        /// </summary>
        internal PaneSettings()
        {
            // The constructor takes no arguments, so every instance begins with exactly these two
            // values and anything different must be assigned after construction; the values are
            // plain constants and are not taken from the lookup table.
            this.messageID = 2048;
            this.ResolveEditor = 256;
        }
        /// <summary>
        /// Rebuilds the static string-to-number table from scratch: it makes a new dictionary and
        /// then adds 223 assignments, one per statement, whose values rise by one from 0 to 222.
        /// Until this runs, activeQuery does not hold these entries, so code that looks strings up
        /// in it must run afterwards. Since the method is private, only members of PaneSettings can
        /// trigger the build. A second call does not add to the first table but replaces it, and
        /// anything still holding the old dictionary reference keeps seeing the old one.
        /// </summary>
        private static void AllocateGroup()
        {
            // A fresh dictionary is assigned before any entry is written, so entries from an
            // earlier call never carry over. With no comparer passed, string keys use the default
            // equality comparer, which is ordinal and case-sensitive, so a later lookup must
            // supply a string that matches exactly, character for character. A null key from
            // FreeRegistry would make the indexer throw ArgumentNullException, leaving activeQuery
            // holding only the entries written before that point.
            activeQuery = new Dictionary<string, int>();
            // The number passed to FreeRegistry and the value stored are unrelated: the argument
            // selects the key string, while the stored value is simply this statement's position
            // in the sequence. Entries are written through the indexer rather than Add, so a key
            // that comes up a second time overwrites the earlier value instead of throwing, and
            // the last assignment for a key is the one that stays.
            activeQuery[VectorProvider.FreeRegistry(29100)] = 0;
            activeQuery[VectorProvider.FreeRegistry(29111)] = 1;
            activeQuery[VectorProvider.FreeRegistry(29124)] = 2;
            activeQuery[VectorProvider.FreeRegistry(29141)] = 3;
            activeQuery[VectorProvider.FreeRegistry(29162)] = 4;
            activeQuery[VectorProvider.FreeRegistry(29175)] = 5;
            activeQuery[VectorProvider.FreeRegistry(29190)] = 6;
            activeQuery[VectorProvider.FreeRegistry(29991)] = 7;
            activeQuery[VectorProvider.FreeRegistry(29230)] = 8;
            activeQuery[VectorProvider.FreeRegistry(29249)] = 9;
            activeQuery[VectorProvider.FreeRegistry(29270)] = 10;
            activeQuery[VectorProvider.FreeRegistry(29287)] = 11;
            activeQuery[VectorProvider.FreeRegistry(29296)] = 12;
            activeQuery[VectorProvider.FreeRegistry(29307)] = 13;
            activeQuery[VectorProvider.FreeRegistry(29320)] = 14;
            activeQuery[VectorProvider.FreeRegistry(29333)] = 15;
            activeQuery[VectorProvider.FreeRegistry(29344)] = 16;
            activeQuery[VectorProvider.FreeRegistry(29353)] = 17;
            activeQuery[VectorProvider.FreeRegistry(29360)] = 18;
            activeQuery[VectorProvider.FreeRegistry(29367)] = 19;
            activeQuery[VectorProvider.FreeRegistry(29378)] = 20;
            activeQuery[VectorProvider.FreeRegistry(29387)] = 21;
            activeQuery[VectorProvider.FreeRegistry(29396)] = 22;
            activeQuery[VectorProvider.FreeRegistry(29403)] = 23;
            activeQuery[VectorProvider.FreeRegistry(29414)] = 24;
            activeQuery[VectorProvider.FreeRegistry(29425)] = 25;
            activeQuery[VectorProvider.FreeRegistry(29434)] = 26;
            activeQuery[VectorProvider.FreeRegistry(29445)] = 27;
            activeQuery[VectorProvider.FreeRegistry(29464)] = 28;
            activeQuery[VectorProvider.FreeRegistry(29473)] = 29;
            activeQuery[VectorProvider.FreeRegistry(29484)] = 30;
            activeQuery[VectorProvider.FreeRegistry(29499)] = 31;
            activeQuery[VectorProvider.FreeRegistry(29516)] = 32;
            activeQuery[VectorProvider.FreeRegistry(29521)] = 33;
            activeQuery[VectorProvider.FreeRegistry(29524)] = 34;
            activeQuery[VectorProvider.FreeRegistry(29527)] = 35;
            activeQuery[VectorProvider.FreeRegistry(29530)] = 36;
            activeQuery[VectorProvider.FreeRegistry(29533)] = 37;
            activeQuery[VectorProvider.FreeRegistry(29536)] = 38;
            activeQuery[VectorProvider.FreeRegistry(29539)] = 39;
            activeQuery[VectorProvider.FreeRegistry(29542)] = 40;
            activeQuery[VectorProvider.FreeRegistry(29545)] = 41;
            activeQuery[VectorProvider.FreeRegistry(29548)] = 42;
            activeQuery[VectorProvider.FreeRegistry(29551)] = 43;
            activeQuery[VectorProvider.FreeRegistry(29554)] = 44;
            activeQuery[VectorProvider.FreeRegistry(29557)] = 45;
            activeQuery[VectorProvider.FreeRegistry(29560)] = 46;
            activeQuery[VectorProvider.FreeRegistry(29563)] = 47;
            activeQuery[VectorProvider.FreeRegistry(29566)] = 48;
            activeQuery[VectorProvider.FreeRegistry(29569)] = 49;
            activeQuery[VectorProvider.FreeRegistry(29572)] = 50;
            activeQuery[VectorProvider.FreeRegistry(29575)] = 51;
            activeQuery[VectorProvider.FreeRegistry(29578)] = 52;
            activeQuery[VectorProvider.FreeRegistry(29581)] = 53;
            activeQuery[VectorProvider.FreeRegistry(29584)] = 54;
            activeQuery[VectorProvider.FreeRegistry(29587)] = 55;
            activeQuery[VectorProvider.FreeRegistry(29590)] = 56;
            activeQuery[VectorProvider.FreeRegistry(29593)] = 57;
            activeQuery[VectorProvider.FreeRegistry(29596)] = 58;
            activeQuery[VectorProvider.FreeRegistry(29599)] = 59;
            activeQuery[VectorProvider.FreeRegistry(29622)] = 60;
            activeQuery[VectorProvider.FreeRegistry(29641)] = 61;
            activeQuery[VectorProvider.FreeRegistry(29666)] = 62;
            activeQuery[VectorProvider.FreeRegistry(29689)] = 63;
            activeQuery[VectorProvider.FreeRegistry(30413)] = 64;
            activeQuery[VectorProvider.FreeRegistry(29729)] = 65;
            activeQuery[VectorProvider.FreeRegistry(29732)] = 66;
            activeQuery[VectorProvider.FreeRegistry(29735)] = 67;
            activeQuery[VectorProvider.FreeRegistry(29738)] = 68;
            activeQuery[VectorProvider.FreeRegistry(29741)] = 69;
            activeQuery[VectorProvider.FreeRegistry(29744)] = 70;
            activeQuery[VectorProvider.FreeRegistry(29747)] = 71;
            activeQuery[VectorProvider.FreeRegistry(29750)] = 72;
            activeQuery[VectorProvider.FreeRegistry(29753)] = 73;
            activeQuery[VectorProvider.FreeRegistry(29756)] = 74;
            activeQuery[VectorProvider.FreeRegistry(29759)] = 75;
            activeQuery[VectorProvider.FreeRegistry(29762)] = 76;
            activeQuery[VectorProvider.FreeRegistry(29765)] = 77;
            activeQuery[VectorProvider.FreeRegistry(29768)] = 78;
            activeQuery[VectorProvider.FreeRegistry(29771)] = 79;
            activeQuery[VectorProvider.FreeRegistry(29774)] = 80;
            activeQuery[VectorProvider.FreeRegistry(29777)] = 81;
            activeQuery[VectorProvider.FreeRegistry(29780)] = 82;
            activeQuery[VectorProvider.FreeRegistry(29783)] = 83;
            activeQuery[VectorProvider.FreeRegistry(29786)] = 84;
            activeQuery[VectorProvider.FreeRegistry(29789)] = 85;
            activeQuery[VectorProvider.FreeRegistry(29792)] = 86;
            activeQuery[VectorProvider.FreeRegistry(29795)] = 87;
            activeQuery[VectorProvider.FreeRegistry(29798)] = 88;
            activeQuery[VectorProvider.FreeRegistry(29801)] = 89;
            activeQuery[VectorProvider.FreeRegistry(29804)] = 90;
            activeQuery[VectorProvider.FreeRegistry(29807)] = 91;
            activeQuery[VectorProvider.FreeRegistry(29826)] = 92;
            activeQuery[VectorProvider.FreeRegistry(29833)] = 93;
            activeQuery[VectorProvider.FreeRegistry(29854)] = 94;
            // The argument 30225 is used here and again for values 97, 109, 111, 112, 117 and 125.
            // If FreeRegistry returns equal strings for equal arguments, each later write
            // overwrites the earlier one, so the key holds 95, then 97, and so on, ending at 125
            // after the last of these writes. In that case no key is left mapping to 95, 97, 109,
            // 111, 112 or 117.
            activeQuery[VectorProvider.FreeRegistry(30225)] = 95;
            // This argument lies well outside the range used by the statements around it, but it
            // is handled like every other entry and simply receives the next value in sequence,
            // 96.
            activeQuery[VectorProvider.FreeRegistry(36199)] = 96;
            // This is the second use of the argument first seen for value 95; under the overwrite
            // rule the shared key now holds 97 until the next repeat changes it again.
            activeQuery[VectorProvider.FreeRegistry(30225)] = 97;
            activeQuery[VectorProvider.FreeRegistry(30238)] = 98;
            activeQuery[VectorProvider.FreeRegistry(29946)] = 99;
            activeQuery[VectorProvider.FreeRegistry(30267)] = 100;
            activeQuery[VectorProvider.FreeRegistry(30348)] = 101;
            activeQuery[VectorProvider.FreeRegistry(30145)] = 102;
            activeQuery[VectorProvider.FreeRegistry(30158)] = 103;
            activeQuery[VectorProvider.FreeRegistry(30435)] = 104;
            activeQuery[VectorProvider.FreeRegistry(30365)] = 105;
            activeQuery[VectorProvider.FreeRegistry(31459)] = 106;
            activeQuery[VectorProvider.FreeRegistry(30066)] = 107;
            activeQuery[VectorProvider.FreeRegistry(30667)] = 108;
            // This is another repeat of the argument first used for 95, so the same key moves to
            // 109 here, and the writes for 111 and 112 just below move it on again.
            activeQuery[VectorProvider.FreeRegistry(30225)] = 109;
            activeQuery[VectorProvider.FreeRegistry(31572)] = 110;
            activeQuery[VectorProvider.FreeRegistry(30225)] = 111;
            activeQuery[VectorProvider.FreeRegistry(30225)] = 112;
            activeQuery[VectorProvider.FreeRegistry(29710)] = 113;
            activeQuery[VectorProvider.FreeRegistry(29209)] = 114;
            activeQuery[VectorProvider.FreeRegistry(30014)] = 115;
            activeQuery[VectorProvider.FreeRegistry(30292)] = 116;
            // This is yet another repeat of the same argument, so the key is overwritten to 117;
            // only the later write for 125 changes it after this.
            activeQuery[VectorProvider.FreeRegistry(30225)] = 117;
            activeQuery[VectorProvider.FreeRegistry(30132)] = 118;
            activeQuery[VectorProvider.FreeRegistry(30600)] = 119;
            activeQuery[VectorProvider.FreeRegistry(30456)] = 120;
            activeQuery[VectorProvider.FreeRegistry(30820)] = 121;
            activeQuery[VectorProvider.FreeRegistry(31924)] = 122;
            activeQuery[VectorProvider.FreeRegistry(30093)] = 123;
            activeQuery[VectorProvider.FreeRegistry(30745)] = 124;
            // This is the last use of the repeated argument, so if FreeRegistry returns the same
            // string each time, this entry's final value is 125.
            activeQuery[VectorProvider.FreeRegistry(30225)] = 125;
            activeQuery[VectorProvider.FreeRegistry(32037)] = 126;
            activeQuery[VectorProvider.FreeRegistry(31553)] = 127;
            activeQuery[VectorProvider.FreeRegistry(29875)] = 128;
            activeQuery[VectorProvider.FreeRegistry(29896)] = 129;
            activeQuery[VectorProvider.FreeRegistry(29905)] = 130;
            activeQuery[VectorProvider.FreeRegistry(29974)] = 131;
            activeQuery[VectorProvider.FreeRegistry(29939)] = 132;
            activeQuery[VectorProvider.FreeRegistry(30925)] = 133;
            activeQuery[VectorProvider.FreeRegistry(29959)] = 134;
            activeQuery[VectorProvider.FreeRegistry(30510)] = 135;
            activeQuery[VectorProvider.FreeRegistry(31101)] = 136;
            activeQuery[VectorProvider.FreeRegistry(30618)] = 137;
            activeQuery[VectorProvider.FreeRegistry(30039)] = 138;
            activeQuery[VectorProvider.FreeRegistry(30794)] = 139;
            // The argument 29307 was already used for value 13 near the top of the list. With
            // equal strings for equal arguments, this write replaces 13 with 140, so a lookup of
            // that key returns 140 and no key maps to 13.
            activeQuery[VectorProvider.FreeRegistry(29307)] = 140;
            activeQuery[VectorProvider.FreeRegistry(31018)] = 141;
            activeQuery[VectorProvider.FreeRegistry(30467)] = 142;
            activeQuery[VectorProvider.FreeRegistry(30944)] = 143;
            activeQuery[VectorProvider.FreeRegistry(30861)] = 144;
            activeQuery[VectorProvider.FreeRegistry(30995)] = 145;
            activeQuery[VectorProvider.FreeRegistry(31074)] = 146;
            activeQuery[VectorProvider.FreeRegistry(30424)] = 147;
            activeQuery[VectorProvider.FreeRegistry(30815)] = 148;
            activeQuery[VectorProvider.FreeRegistry(30206)] = 149;
            activeQuery[VectorProvider.FreeRegistry(30177)] = 150;
            activeQuery[VectorProvider.FreeRegistry(30536)] = 151;
            activeQuery[VectorProvider.FreeRegistry(30771)] = 152;
            activeQuery[VectorProvider.FreeRegistry(30672)] = 153;
            activeQuery[VectorProvider.FreeRegistry(30319)] = 154;
            activeQuery[VectorProvider.FreeRegistry(30891)] = 155;
            activeQuery[VectorProvider.FreeRegistry(30846)] = 156;
            activeQuery[VectorProvider.FreeRegistry(30968)] = 157;
            activeQuery[VectorProvider.FreeRegistry(30388)] = 158;
            activeQuery[VectorProvider.FreeRegistry(31175)] = 159;
            activeQuery[VectorProvider.FreeRegistry(31120)] = 160;
            activeQuery[VectorProvider.FreeRegistry(31133)] = 161;
            activeQuery[VectorProvider.FreeRegistry(31199)] = 162;
            activeQuery[VectorProvider.FreeRegistry(31156)] = 163;
            activeQuery[VectorProvider.FreeRegistry(31188)] = 164;
            activeQuery[VectorProvider.FreeRegistry(30613)] = 165;
            activeQuery[VectorProvider.FreeRegistry(31212)] = 166;
            activeQuery[VectorProvider.FreeRegistry(31284)] = 167;
            activeQuery[VectorProvider.FreeRegistry(31229)] = 168;
            activeQuery[VectorProvider.FreeRegistry(31242)] = 169;
            activeQuery[VectorProvider.FreeRegistry(31265)] = 170;
            activeQuery[VectorProvider.FreeRegistry(31352)] = 171;
            activeQuery[VectorProvider.FreeRegistry(31297)] = 172;
            activeQuery[VectorProvider.FreeRegistry(31310)] = 173;
            activeQuery[VectorProvider.FreeRegistry(31333)] = 174;
            activeQuery[VectorProvider.FreeRegistry(30839)] = 175;
            activeQuery[VectorProvider.FreeRegistry(31365)] = 176;
            activeQuery[VectorProvider.FreeRegistry(31433)] = 177;
            activeQuery[VectorProvider.FreeRegistry(31378)] = 178;
            activeQuery[VectorProvider.FreeRegistry(31391)] = 179;
            activeQuery[VectorProvider.FreeRegistry(31446)] = 180;
            activeQuery[VectorProvider.FreeRegistry(31414)] = 181;
            activeQuery[VectorProvider.FreeRegistry(31057)] = 182;
            activeQuery[VectorProvider.FreeRegistry(30654)] = 183;
            activeQuery[VectorProvider.FreeRegistry(31527)] = 184;
            activeQuery[VectorProvider.FreeRegistry(31472)] = 185;
            activeQuery[VectorProvider.FreeRegistry(31485)] = 186;
            activeQuery[VectorProvider.FreeRegistry(31508)] = 187;
            activeQuery[VectorProvider.FreeRegistry(31540)] = 188;
            activeQuery[VectorProvider.FreeRegistry(30880)] = 189;
            activeQuery[VectorProvider.FreeRegistry(30750)] = 190;
            activeQuery[VectorProvider.FreeRegistry(31640)] = 191;
            activeQuery[VectorProvider.FreeRegistry(31585)] = 192;
            activeQuery[VectorProvider.FreeRegistry(31598)] = 193;
            activeQuery[VectorProvider.FreeRegistry(31664)] = 194;
            activeQuery[VectorProvider.FreeRegistry(31621)] = 195;
            activeQuery[VectorProvider.FreeRegistry(31653)] = 196;
            activeQuery[VectorProvider.FreeRegistry(30697)] = 197;
            activeQuery[VectorProvider.FreeRegistry(31677)] = 198;
            activeQuery[VectorProvider.FreeRegistry(31749)] = 199;
            activeQuery[VectorProvider.FreeRegistry(31694)] = 200;
            activeQuery[VectorProvider.FreeRegistry(31707)] = 201;
            activeQuery[VectorProvider.FreeRegistry(31730)] = 202;
            activeQuery[VectorProvider.FreeRegistry(31817)] = 203;
            activeQuery[VectorProvider.FreeRegistry(31762)] = 204;
            activeQuery[VectorProvider.FreeRegistry(31775)] = 205;
            activeQuery[VectorProvider.FreeRegistry(31798)] = 206;
            activeQuery[VectorProvider.FreeRegistry(31050)] = 207;
            activeQuery[VectorProvider.FreeRegistry(31830)] = 208;
            activeQuery[VectorProvider.FreeRegistry(31898)] = 209;
            activeQuery[VectorProvider.FreeRegistry(31843)] = 210;
            activeQuery[VectorProvider.FreeRegistry(31856)] = 211;
            activeQuery[VectorProvider.FreeRegistry(31911)] = 212;
            activeQuery[VectorProvider.FreeRegistry(31879)] = 213;
            activeQuery[VectorProvider.FreeRegistry(30912)] = 214;
            activeQuery[VectorProvider.FreeRegistry(30732)] = 215;
            activeQuery[VectorProvider.FreeRegistry(31992)] = 216;
            activeQuery[VectorProvider.FreeRegistry(31937)] = 217;
            activeQuery[VectorProvider.FreeRegistry(31950)] = 218;
            activeQuery[VectorProvider.FreeRegistry(31973)] = 219;
            activeQuery[VectorProvider.FreeRegistry(32005)] = 220;
            activeQuery[VectorProvider.FreeRegistry(30957)] = 221;
            // This is the final assignment, and 222 is the largest value stored. If repeated
            // arguments yield repeated strings, the six extra uses of 30225 and the second use of
            // 29307 collapse into existing keys, leaving at most 216 entries. Different arguments
            // that happen to produce the same string would leave fewer still. Not every number
            // from 0 to 222 is then reachable through some key.
            activeQuery[VectorProvider.FreeRegistry(32018)] = 222;
        }
    }
}
