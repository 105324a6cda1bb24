using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal partial class BitmapSet : Selection
    {
        /// <summary>
        /// Rebuilds the static name-to-index table from scratch. Every call assigns a new
        /// Dictionary, so entries added to the old table by other code are dropped. Readers holding
        /// the previous reference keep seeing the old table. Values run from 0 to 222 in the order
        /// written here. Each key string comes from BitmapSerializer.ProcessBookmark, so the
        /// integer arguments are inputs to that call, not indices.
        /// </summary>
        private static void EditTeltanex()
        {
            // Uses the default comparer for string, which is ordinal and case-sensitive. A lookup
            // must match the produced key exactly, including case.
            fontInstance = new Dictionary<string, int>();
            // Entries are stored with the indexer, not Add. A key that comes up again does not
            // throw; it silently replaces the earlier value. A null key from ProcessBookmark would
            // throw ArgumentNullException and leave the table partly filled.
            fontInstance[BitmapSerializer.ProcessBookmark(29100)] = 0;
            fontInstance[BitmapSerializer.ProcessBookmark(29111)] = 1;
            fontInstance[BitmapSerializer.ProcessBookmark(29124)] = 2;
            fontInstance[BitmapSerializer.ProcessBookmark(29141)] = 3;
            fontInstance[BitmapSerializer.ProcessBookmark(29162)] = 4;
            fontInstance[BitmapSerializer.ProcessBookmark(29175)] = 5;
            fontInstance[BitmapSerializer.ProcessBookmark(29190)] = 6;
            fontInstance[BitmapSerializer.ProcessBookmark(29991)] = 7;
            fontInstance[BitmapSerializer.ProcessBookmark(29230)] = 8;
            fontInstance[BitmapSerializer.ProcessBookmark(29249)] = 9;
            fontInstance[BitmapSerializer.ProcessBookmark(29270)] = 10;
            fontInstance[BitmapSerializer.ProcessBookmark(29287)] = 11;
            fontInstance[BitmapSerializer.ProcessBookmark(29296)] = 12;
            // The argument 29307 is passed again further down for index 140. That later assignment
            // replaces this one, so a lookup of this key yields 140, not 13. Moving either line
            // changes which value survives.
            fontInstance[BitmapSerializer.ProcessBookmark(29307)] = 13;
            fontInstance[BitmapSerializer.ProcessBookmark(29320)] = 14;
            fontInstance[BitmapSerializer.ProcessBookmark(29333)] = 15;
            fontInstance[BitmapSerializer.ProcessBookmark(29344)] = 16;
            fontInstance[BitmapSerializer.ProcessBookmark(29353)] = 17;
            fontInstance[BitmapSerializer.ProcessBookmark(29360)] = 18;
            fontInstance[BitmapSerializer.ProcessBookmark(29367)] = 19;
            fontInstance[BitmapSerializer.ProcessBookmark(29378)] = 20;
            fontInstance[BitmapSerializer.ProcessBookmark(29387)] = 21;
            fontInstance[BitmapSerializer.ProcessBookmark(29396)] = 22;
            fontInstance[BitmapSerializer.ProcessBookmark(29403)] = 23;
            fontInstance[BitmapSerializer.ProcessBookmark(29414)] = 24;
            fontInstance[BitmapSerializer.ProcessBookmark(29425)] = 25;
            fontInstance[BitmapSerializer.ProcessBookmark(29434)] = 26;
            fontInstance[BitmapSerializer.ProcessBookmark(29445)] = 27;
            fontInstance[BitmapSerializer.ProcessBookmark(29464)] = 28;
            fontInstance[BitmapSerializer.ProcessBookmark(29473)] = 29;
            fontInstance[BitmapSerializer.ProcessBookmark(29484)] = 30;
            fontInstance[BitmapSerializer.ProcessBookmark(29499)] = 31;
            fontInstance[BitmapSerializer.ProcessBookmark(29516)] = 32;
            fontInstance[BitmapSerializer.ProcessBookmark(29521)] = 33;
            fontInstance[BitmapSerializer.ProcessBookmark(29524)] = 34;
            fontInstance[BitmapSerializer.ProcessBookmark(29527)] = 35;
            fontInstance[BitmapSerializer.ProcessBookmark(29530)] = 36;
            fontInstance[BitmapSerializer.ProcessBookmark(29533)] = 37;
            fontInstance[BitmapSerializer.ProcessBookmark(29536)] = 38;
            fontInstance[BitmapSerializer.ProcessBookmark(29539)] = 39;
            fontInstance[BitmapSerializer.ProcessBookmark(29542)] = 40;
            fontInstance[BitmapSerializer.ProcessBookmark(29545)] = 41;
            fontInstance[BitmapSerializer.ProcessBookmark(29548)] = 42;
            fontInstance[BitmapSerializer.ProcessBookmark(29551)] = 43;
            fontInstance[BitmapSerializer.ProcessBookmark(29554)] = 44;
            fontInstance[BitmapSerializer.ProcessBookmark(29557)] = 45;
            fontInstance[BitmapSerializer.ProcessBookmark(29560)] = 46;
            fontInstance[BitmapSerializer.ProcessBookmark(29563)] = 47;
            fontInstance[BitmapSerializer.ProcessBookmark(29566)] = 48;
            fontInstance[BitmapSerializer.ProcessBookmark(29569)] = 49;
            fontInstance[BitmapSerializer.ProcessBookmark(29572)] = 50;
            fontInstance[BitmapSerializer.ProcessBookmark(29575)] = 51;
            fontInstance[BitmapSerializer.ProcessBookmark(29578)] = 52;
            fontInstance[BitmapSerializer.ProcessBookmark(29581)] = 53;
            fontInstance[BitmapSerializer.ProcessBookmark(29584)] = 54;
            fontInstance[BitmapSerializer.ProcessBookmark(29587)] = 55;
            fontInstance[BitmapSerializer.ProcessBookmark(29590)] = 56;
            fontInstance[BitmapSerializer.ProcessBookmark(29593)] = 57;
            fontInstance[BitmapSerializer.ProcessBookmark(29596)] = 58;
            fontInstance[BitmapSerializer.ProcessBookmark(29599)] = 59;
            fontInstance[BitmapSerializer.ProcessBookmark(29622)] = 60;
            fontInstance[BitmapSerializer.ProcessBookmark(29641)] = 61;
            fontInstance[BitmapSerializer.ProcessBookmark(29666)] = 62;
            fontInstance[BitmapSerializer.ProcessBookmark(29689)] = 63;
            fontInstance[BitmapSerializer.ProcessBookmark(30413)] = 64;
            fontInstance[BitmapSerializer.ProcessBookmark(29729)] = 65;
            fontInstance[BitmapSerializer.ProcessBookmark(29732)] = 66;
            fontInstance[BitmapSerializer.ProcessBookmark(29735)] = 67;
            fontInstance[BitmapSerializer.ProcessBookmark(29738)] = 68;
            fontInstance[BitmapSerializer.ProcessBookmark(29741)] = 69;
            fontInstance[BitmapSerializer.ProcessBookmark(29744)] = 70;
            fontInstance[BitmapSerializer.ProcessBookmark(29747)] = 71;
            fontInstance[BitmapSerializer.ProcessBookmark(29750)] = 72;
            fontInstance[BitmapSerializer.ProcessBookmark(29753)] = 73;
            fontInstance[BitmapSerializer.ProcessBookmark(29756)] = 74;
            fontInstance[BitmapSerializer.ProcessBookmark(29759)] = 75;
            fontInstance[BitmapSerializer.ProcessBookmark(29762)] = 76;
            fontInstance[BitmapSerializer.ProcessBookmark(29765)] = 77;
            fontInstance[BitmapSerializer.ProcessBookmark(29768)] = 78;
            fontInstance[BitmapSerializer.ProcessBookmark(29771)] = 79;
            fontInstance[BitmapSerializer.ProcessBookmark(29774)] = 80;
            fontInstance[BitmapSerializer.ProcessBookmark(29777)] = 81;
            fontInstance[BitmapSerializer.ProcessBookmark(29780)] = 82;
            fontInstance[BitmapSerializer.ProcessBookmark(29783)] = 83;
            fontInstance[BitmapSerializer.ProcessBookmark(29786)] = 84;
            fontInstance[BitmapSerializer.ProcessBookmark(29789)] = 85;
            fontInstance[BitmapSerializer.ProcessBookmark(29792)] = 86;
            fontInstance[BitmapSerializer.ProcessBookmark(29795)] = 87;
            fontInstance[BitmapSerializer.ProcessBookmark(29798)] = 88;
            fontInstance[BitmapSerializer.ProcessBookmark(29801)] = 89;
            fontInstance[BitmapSerializer.ProcessBookmark(29804)] = 90;
            fontInstance[BitmapSerializer.ProcessBookmark(29807)] = 91;
            fontInstance[BitmapSerializer.ProcessBookmark(29826)] = 92;
            fontInstance[BitmapSerializer.ProcessBookmark(29833)] = 93;
            fontInstance[BitmapSerializer.ProcessBookmark(29854)] = 94;
            // The argument 30225 is used here for 95 and again for 97, 109, 111, 112, 117 and 125.
            // Only the last assignment stays in the table, so the key maps to 125. The values 95,
            // 97, 109, 111, 112 and 117 end up with no key in this table. In all, 223 assignments
            // produce 216 distinct entries: seven uses of 30225 count once, and two uses of 29307
            // count once.
            fontInstance[BitmapSerializer.ProcessBookmark(30225)] = 95;
            // 36199 lies far outside the surrounding run of arguments. Nothing here depends on
            // arguments being ordered; only the value on the right is the index callers see.
            fontInstance[BitmapSerializer.ProcessBookmark(36199)] = 96;
            // Reassigns the same key set on the line for 95. After this line the key holds 97
            // until a later line overwrites it again.
            fontInstance[BitmapSerializer.ProcessBookmark(30225)] = 97;
            fontInstance[BitmapSerializer.ProcessBookmark(30238)] = 98;
            fontInstance[BitmapSerializer.ProcessBookmark(29946)] = 99;
            fontInstance[BitmapSerializer.ProcessBookmark(30267)] = 100;
            fontInstance[BitmapSerializer.ProcessBookmark(30348)] = 101;
            fontInstance[BitmapSerializer.ProcessBookmark(30145)] = 102;
            fontInstance[BitmapSerializer.ProcessBookmark(30158)] = 103;
            fontInstance[BitmapSerializer.ProcessBookmark(30435)] = 104;
            fontInstance[BitmapSerializer.ProcessBookmark(30365)] = 105;
            fontInstance[BitmapSerializer.ProcessBookmark(31459)] = 106;
            fontInstance[BitmapSerializer.ProcessBookmark(30066)] = 107;
            fontInstance[BitmapSerializer.ProcessBookmark(30667)] = 108;
            // Another reassignment of the 30225 key. It holds 109 only until the lines for 111,
            // 112, 117 and 125 run.
            fontInstance[BitmapSerializer.ProcessBookmark(30225)] = 109;
            fontInstance[BitmapSerializer.ProcessBookmark(31572)] = 110;
            fontInstance[BitmapSerializer.ProcessBookmark(30225)] = 111;
            // Two writes in a row to the same key. After this line it holds 112, and later lines
            // still replace it.
            fontInstance[BitmapSerializer.ProcessBookmark(30225)] = 112;
            fontInstance[BitmapSerializer.ProcessBookmark(29710)] = 113;
            fontInstance[BitmapSerializer.ProcessBookmark(29209)] = 114;
            fontInstance[BitmapSerializer.ProcessBookmark(30014)] = 115;
            fontInstance[BitmapSerializer.ProcessBookmark(30292)] = 116;
            // The 30225 key moves to 117 here. It is written once more, at index 125.
            fontInstance[BitmapSerializer.ProcessBookmark(30225)] = 117;
            fontInstance[BitmapSerializer.ProcessBookmark(30132)] = 118;
            fontInstance[BitmapSerializer.ProcessBookmark(30600)] = 119;
            fontInstance[BitmapSerializer.ProcessBookmark(30456)] = 120;
            fontInstance[BitmapSerializer.ProcessBookmark(30820)] = 121;
            fontInstance[BitmapSerializer.ProcessBookmark(31924)] = 122;
            fontInstance[BitmapSerializer.ProcessBookmark(30093)] = 123;
            fontInstance[BitmapSerializer.ProcessBookmark(30745)] = 124;
            // This is the last write for the 30225 key, so 125 is the value any lookup of that key
            // returns. Inserting a new line with the same argument after this one would change the
            // result.
            fontInstance[BitmapSerializer.ProcessBookmark(30225)] = 125;
            fontInstance[BitmapSerializer.ProcessBookmark(32037)] = 126;
            fontInstance[BitmapSerializer.ProcessBookmark(31553)] = 127;
            fontInstance[BitmapSerializer.ProcessBookmark(29875)] = 128;
            fontInstance[BitmapSerializer.ProcessBookmark(29896)] = 129;
            fontInstance[BitmapSerializer.ProcessBookmark(29905)] = 130;
            fontInstance[BitmapSerializer.ProcessBookmark(29974)] = 131;
            fontInstance[BitmapSerializer.ProcessBookmark(29939)] = 132;
            fontInstance[BitmapSerializer.ProcessBookmark(30925)] = 133;
            fontInstance[BitmapSerializer.ProcessBookmark(29959)] = 134;
            fontInstance[BitmapSerializer.ProcessBookmark(30510)] = 135;
            fontInstance[BitmapSerializer.ProcessBookmark(31101)] = 136;
            fontInstance[BitmapSerializer.ProcessBookmark(30618)] = 137;
            fontInstance[BitmapSerializer.ProcessBookmark(30039)] = 138;
            fontInstance[BitmapSerializer.ProcessBookmark(30794)] = 139;
            // Replaces the value 13 stored earlier for this key. From here on the key maps to 140.
            fontInstance[BitmapSerializer.ProcessBookmark(29307)] = 140;
            fontInstance[BitmapSerializer.ProcessBookmark(31018)] = 141;
            fontInstance[BitmapSerializer.ProcessBookmark(30467)] = 142;
            fontInstance[BitmapSerializer.ProcessBookmark(30944)] = 143;
            fontInstance[BitmapSerializer.ProcessBookmark(30861)] = 144;
            fontInstance[BitmapSerializer.ProcessBookmark(30995)] = 145;
            fontInstance[BitmapSerializer.ProcessBookmark(31074)] = 146;
            fontInstance[BitmapSerializer.ProcessBookmark(30424)] = 147;
            fontInstance[BitmapSerializer.ProcessBookmark(30815)] = 148;
            fontInstance[BitmapSerializer.ProcessBookmark(30206)] = 149;
            fontInstance[BitmapSerializer.ProcessBookmark(30177)] = 150;
            fontInstance[BitmapSerializer.ProcessBookmark(30536)] = 151;
            fontInstance[BitmapSerializer.ProcessBookmark(30771)] = 152;
            fontInstance[BitmapSerializer.ProcessBookmark(30672)] = 153;
            fontInstance[BitmapSerializer.ProcessBookmark(30319)] = 154;
            fontInstance[BitmapSerializer.ProcessBookmark(30891)] = 155;
            fontInstance[BitmapSerializer.ProcessBookmark(30846)] = 156;
            fontInstance[BitmapSerializer.ProcessBookmark(30968)] = 157;
            fontInstance[BitmapSerializer.ProcessBookmark(30388)] = 158;
            fontInstance[BitmapSerializer.ProcessBookmark(31175)] = 159;
            fontInstance[BitmapSerializer.ProcessBookmark(31120)] = 160;
            fontInstance[BitmapSerializer.ProcessBookmark(31133)] = 161;
            fontInstance[BitmapSerializer.ProcessBookmark(31199)] = 162;
            fontInstance[BitmapSerializer.ProcessBookmark(31156)] = 163;
            fontInstance[BitmapSerializer.ProcessBookmark(31188)] = 164;
            fontInstance[BitmapSerializer.ProcessBookmark(30613)] = 165;
            fontInstance[BitmapSerializer.ProcessBookmark(31212)] = 166;
            fontInstance[BitmapSerializer.ProcessBookmark(31284)] = 167;
            fontInstance[BitmapSerializer.ProcessBookmark(31229)] = 168;
            fontInstance[BitmapSerializer.ProcessBookmark(31242)] = 169;
            fontInstance[BitmapSerializer.ProcessBookmark(31265)] = 170;
            fontInstance[BitmapSerializer.ProcessBookmark(31352)] = 171;
            fontInstance[BitmapSerializer.ProcessBookmark(31297)] = 172;
            fontInstance[BitmapSerializer.ProcessBookmark(31310)] = 173;
            fontInstance[BitmapSerializer.ProcessBookmark(31333)] = 174;
            fontInstance[BitmapSerializer.ProcessBookmark(30839)] = 175;
            fontInstance[BitmapSerializer.ProcessBookmark(31365)] = 176;
            fontInstance[BitmapSerializer.ProcessBookmark(31433)] = 177;
            fontInstance[BitmapSerializer.ProcessBookmark(31378)] = 178;
            fontInstance[BitmapSerializer.ProcessBookmark(31391)] = 179;
            fontInstance[BitmapSerializer.ProcessBookmark(31446)] = 180;
            fontInstance[BitmapSerializer.ProcessBookmark(31414)] = 181;
            fontInstance[BitmapSerializer.ProcessBookmark(31057)] = 182;
            fontInstance[BitmapSerializer.ProcessBookmark(30654)] = 183;
            fontInstance[BitmapSerializer.ProcessBookmark(31527)] = 184;
            fontInstance[BitmapSerializer.ProcessBookmark(31472)] = 185;
            fontInstance[BitmapSerializer.ProcessBookmark(31485)] = 186;
            fontInstance[BitmapSerializer.ProcessBookmark(31508)] = 187;
            fontInstance[BitmapSerializer.ProcessBookmark(31540)] = 188;
            fontInstance[BitmapSerializer.ProcessBookmark(30880)] = 189;
            fontInstance[BitmapSerializer.ProcessBookmark(30750)] = 190;
            fontInstance[BitmapSerializer.ProcessBookmark(31640)] = 191;
            fontInstance[BitmapSerializer.ProcessBookmark(31585)] = 192;
            fontInstance[BitmapSerializer.ProcessBookmark(31598)] = 193;
            fontInstance[BitmapSerializer.ProcessBookmark(31664)] = 194;
            fontInstance[BitmapSerializer.ProcessBookmark(31621)] = 195;
            fontInstance[BitmapSerializer.ProcessBookmark(31653)] = 196;
            fontInstance[BitmapSerializer.ProcessBookmark(30697)] = 197;
            fontInstance[BitmapSerializer.ProcessBookmark(31677)] = 198;
            fontInstance[BitmapSerializer.ProcessBookmark(31749)] = 199;
            fontInstance[BitmapSerializer.ProcessBookmark(31694)] = 200;
            fontInstance[BitmapSerializer.ProcessBookmark(31707)] = 201;
            fontInstance[BitmapSerializer.ProcessBookmark(31730)] = 202;
            fontInstance[BitmapSerializer.ProcessBookmark(31817)] = 203;
            fontInstance[BitmapSerializer.ProcessBookmark(31762)] = 204;
            fontInstance[BitmapSerializer.ProcessBookmark(31775)] = 205;
            fontInstance[BitmapSerializer.ProcessBookmark(31798)] = 206;
            fontInstance[BitmapSerializer.ProcessBookmark(31050)] = 207;
            // The table ends at index 222. The drawing code indexes with these values, so any
            // array or switch sized or numbered from this table has to cover 0 through 222. It
            // also has to allow for the values that no key maps to, listed above.
            fontInstance[BitmapSerializer.ProcessBookmark(31830)] = 208;
            fontInstance[BitmapSerializer.ProcessBookmark(31898)] = 209;
            fontInstance[BitmapSerializer.ProcessBookmark(31843)] = 210;
            fontInstance[BitmapSerializer.ProcessBookmark(31856)] = 211;
            fontInstance[BitmapSerializer.ProcessBookmark(31911)] = 212;
            fontInstance[BitmapSerializer.ProcessBookmark(31879)] = 213;
            fontInstance[BitmapSerializer.ProcessBookmark(30912)] = 214;
            fontInstance[BitmapSerializer.ProcessBookmark(30732)] = 215;
            fontInstance[BitmapSerializer.ProcessBookmark(31992)] = 216;
            fontInstance[BitmapSerializer.ProcessBookmark(31937)] = 217;
            fontInstance[BitmapSerializer.ProcessBookmark(31950)] = 218;
            fontInstance[BitmapSerializer.ProcessBookmark(31973)] = 219;
            fontInstance[BitmapSerializer.ProcessBookmark(32005)] = 220;
            fontInstance[BitmapSerializer.ProcessBookmark(30957)] = 221;
            fontInstance[BitmapSerializer.ProcessBookmark(32018)] = 222;
        }
    }
}
