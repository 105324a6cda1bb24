/*
 * Builds a static lookup table that maps strings to consecutive integer indexes from 0 to 223.
 * Each key string comes from passing an integer argument to BitmapSerializer.ProcessBookmark, and
 * the call's position in the sequence decides the index stored for it. The table lives in the
 * shared static field windowToken, so every BitmapSet instance and any static member reading that
 * field sees the same map. AttachMenu must run before anything looks up keys in windowToken, and
 * running it again replaces the whole table.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal partial class BitmapSet : Selection
    {
        #region Methods

        /// <summary>
        /// Takes no arguments and returns nothing; its only effect is to leave windowToken pointing
        /// at a newly filled Dictionary&lt;string, int&gt;. The work is a fixed run of 224 indexer
        /// assignments, one per index from 0 to 223, so the cost is one ProcessBookmark call and
        /// one hash insert per line, whatever the runtime data.
        /// </summary>
        private static void AttachMenu()
        {
            // The field is assigned before any entry is added. If a ProcessBookmark call throws
            // partway through, windowToken keeps a dictionary holding only the entries written so
            // far, and a caller that catches the exception and carries on will find the later keys
            // missing. Each call makes a fresh instance, so code that kept a reference to an
            // earlier table keeps reading that old table. The default comparer for string keys is
            // ordinal and case-sensitive, so lookups must match a key exactly.
            windowToken = new Dictionary<string, int>();
            // Each line uses the dictionary indexer rather than Add. A key that is already present
            // therefore has its value overwritten instead of raising ArgumentException. A null key
            // would throw ArgumentNullException and stop the fill at this line. Indexes start at 0
            // here and rise by one on every following line.
            windowToken[BitmapSerializer.ProcessBookmark(29100)] = 0;
            windowToken[BitmapSerializer.ProcessBookmark(29111)] = 1;
            windowToken[BitmapSerializer.ProcessBookmark(29124)] = 2;
            windowToken[BitmapSerializer.ProcessBookmark(29141)] = 3;
            windowToken[BitmapSerializer.ProcessBookmark(29162)] = 4;
            windowToken[BitmapSerializer.ProcessBookmark(29175)] = 5;
            windowToken[BitmapSerializer.ProcessBookmark(29190)] = 6;
            // The argument here is out of step with its neighbours, but the stored value still
            // follows line order, so this key gets 7. The index depends only on where the call
            // appears, never on the argument passed.
            windowToken[BitmapSerializer.ProcessBookmark(29991)] = 7;
            windowToken[BitmapSerializer.ProcessBookmark(29230)] = 8;
            windowToken[BitmapSerializer.ProcessBookmark(29249)] = 9;
            windowToken[BitmapSerializer.ProcessBookmark(29270)] = 10;
            windowToken[BitmapSerializer.ProcessBookmark(29287)] = 11;
            windowToken[BitmapSerializer.ProcessBookmark(29296)] = 12;
            // The argument 29307 is passed again further down, for index 140. If ProcessBookmark
            // returns equal strings for equal arguments, that later write replaces this one, and a
            // lookup of the key yields 140, not 13.
            windowToken[BitmapSerializer.ProcessBookmark(29307)] = 13;
            windowToken[BitmapSerializer.ProcessBookmark(29320)] = 14;
            windowToken[BitmapSerializer.ProcessBookmark(29333)] = 15;
            windowToken[BitmapSerializer.ProcessBookmark(29344)] = 16;
            windowToken[BitmapSerializer.ProcessBookmark(29353)] = 17;
            windowToken[BitmapSerializer.ProcessBookmark(29360)] = 18;
            windowToken[BitmapSerializer.ProcessBookmark(29367)] = 19;
            windowToken[BitmapSerializer.ProcessBookmark(29378)] = 20;
            windowToken[BitmapSerializer.ProcessBookmark(29387)] = 21;
            windowToken[BitmapSerializer.ProcessBookmark(29396)] = 22;
            windowToken[BitmapSerializer.ProcessBookmark(29403)] = 23;
            windowToken[BitmapSerializer.ProcessBookmark(29414)] = 24;
            windowToken[BitmapSerializer.ProcessBookmark(29425)] = 25;
            windowToken[BitmapSerializer.ProcessBookmark(29434)] = 26;
            windowToken[BitmapSerializer.ProcessBookmark(29445)] = 27;
            windowToken[BitmapSerializer.ProcessBookmark(29464)] = 28;
            windowToken[BitmapSerializer.ProcessBookmark(29473)] = 29;
            windowToken[BitmapSerializer.ProcessBookmark(29484)] = 30;
            windowToken[BitmapSerializer.ProcessBookmark(29499)] = 31;
            windowToken[BitmapSerializer.ProcessBookmark(29516)] = 32;
            // From here to index 59 the arguments rise by a steady step of three while the indexes
            // rise by one. Swapping any two lines in this run, or anywhere else in the method,
            // swaps the indexes the two keys receive.
            windowToken[BitmapSerializer.ProcessBookmark(29521)] = 33;
            windowToken[BitmapSerializer.ProcessBookmark(29524)] = 34;
            windowToken[BitmapSerializer.ProcessBookmark(29527)] = 35;
            windowToken[BitmapSerializer.ProcessBookmark(29530)] = 36;
            windowToken[BitmapSerializer.ProcessBookmark(29533)] = 37;
            windowToken[BitmapSerializer.ProcessBookmark(29536)] = 38;
            windowToken[BitmapSerializer.ProcessBookmark(29539)] = 39;
            windowToken[BitmapSerializer.ProcessBookmark(29542)] = 40;
            windowToken[BitmapSerializer.ProcessBookmark(29545)] = 41;
            windowToken[BitmapSerializer.ProcessBookmark(29548)] = 42;
            windowToken[BitmapSerializer.ProcessBookmark(29551)] = 43;
            windowToken[BitmapSerializer.ProcessBookmark(29554)] = 44;
            windowToken[BitmapSerializer.ProcessBookmark(29557)] = 45;
            windowToken[BitmapSerializer.ProcessBookmark(29560)] = 46;
            windowToken[BitmapSerializer.ProcessBookmark(29563)] = 47;
            windowToken[BitmapSerializer.ProcessBookmark(29566)] = 48;
            windowToken[BitmapSerializer.ProcessBookmark(29569)] = 49;
            windowToken[BitmapSerializer.ProcessBookmark(29572)] = 50;
            windowToken[BitmapSerializer.ProcessBookmark(29575)] = 51;
            windowToken[BitmapSerializer.ProcessBookmark(29578)] = 52;
            windowToken[BitmapSerializer.ProcessBookmark(29581)] = 53;
            windowToken[BitmapSerializer.ProcessBookmark(29584)] = 54;
            windowToken[BitmapSerializer.ProcessBookmark(29587)] = 55;
            windowToken[BitmapSerializer.ProcessBookmark(29590)] = 56;
            windowToken[BitmapSerializer.ProcessBookmark(29593)] = 57;
            windowToken[BitmapSerializer.ProcessBookmark(29596)] = 58;
            windowToken[BitmapSerializer.ProcessBookmark(29599)] = 59;
            windowToken[BitmapSerializer.ProcessBookmark(29622)] = 60;
            windowToken[BitmapSerializer.ProcessBookmark(29641)] = 61;
            windowToken[BitmapSerializer.ProcessBookmark(29666)] = 62;
            windowToken[BitmapSerializer.ProcessBookmark(29689)] = 63;
            // Another out-of-sequence argument; as on every line, the value 64 comes only from the
            // line's place in the order.
            windowToken[BitmapSerializer.ProcessBookmark(30413)] = 64;
            windowToken[BitmapSerializer.ProcessBookmark(29729)] = 65;
            windowToken[BitmapSerializer.ProcessBookmark(29732)] = 66;
            windowToken[BitmapSerializer.ProcessBookmark(29735)] = 67;
            windowToken[BitmapSerializer.ProcessBookmark(29738)] = 68;
            windowToken[BitmapSerializer.ProcessBookmark(29741)] = 69;
            windowToken[BitmapSerializer.ProcessBookmark(29744)] = 70;
            windowToken[BitmapSerializer.ProcessBookmark(29747)] = 71;
            windowToken[BitmapSerializer.ProcessBookmark(29750)] = 72;
            windowToken[BitmapSerializer.ProcessBookmark(29753)] = 73;
            windowToken[BitmapSerializer.ProcessBookmark(29756)] = 74;
            windowToken[BitmapSerializer.ProcessBookmark(29759)] = 75;
            windowToken[BitmapSerializer.ProcessBookmark(29762)] = 76;
            windowToken[BitmapSerializer.ProcessBookmark(29765)] = 77;
            windowToken[BitmapSerializer.ProcessBookmark(29768)] = 78;
            windowToken[BitmapSerializer.ProcessBookmark(29771)] = 79;
            windowToken[BitmapSerializer.ProcessBookmark(29774)] = 80;
            windowToken[BitmapSerializer.ProcessBookmark(29777)] = 81;
            windowToken[BitmapSerializer.ProcessBookmark(29780)] = 82;
            windowToken[BitmapSerializer.ProcessBookmark(29783)] = 83;
            windowToken[BitmapSerializer.ProcessBookmark(29786)] = 84;
            windowToken[BitmapSerializer.ProcessBookmark(29789)] = 85;
            windowToken[BitmapSerializer.ProcessBookmark(29792)] = 86;
            windowToken[BitmapSerializer.ProcessBookmark(29795)] = 87;
            windowToken[BitmapSerializer.ProcessBookmark(29798)] = 88;
            windowToken[BitmapSerializer.ProcessBookmark(29801)] = 89;
            windowToken[BitmapSerializer.ProcessBookmark(29804)] = 90;
            windowToken[BitmapSerializer.ProcessBookmark(29807)] = 91;
            windowToken[BitmapSerializer.ProcessBookmark(29826)] = 92;
            windowToken[BitmapSerializer.ProcessBookmark(29833)] = 93;
            windowToken[BitmapSerializer.ProcessBookmark(29854)] = 94;
            // This is the first of seven calls with the argument 30225, at indexes 95, 97, 109,
            // 111, 112, 117 and 125. If those calls return equal strings, each write overwrites
            // the one before it. After the method finishes, the key then maps to 125 only, and
            // indexes 95, 97, 109, 111, 112 and 117 cannot be reached through that key.
            windowToken[BitmapSerializer.ProcessBookmark(30225)] = 95;
            // This key sits between two writes with argument 30225 and keeps its value 96 unless
            // its string equals theirs. A collision with a key produced on any other line would
            // likewise let the later line's index win.
            windowToken[BitmapSerializer.ProcessBookmark(36199)] = 96;
            windowToken[BitmapSerializer.ProcessBookmark(30225)] = 97;
            windowToken[BitmapSerializer.ProcessBookmark(30238)] = 98;
            windowToken[BitmapSerializer.ProcessBookmark(29946)] = 99;
            windowToken[BitmapSerializer.ProcessBookmark(30267)] = 100;
            windowToken[BitmapSerializer.ProcessBookmark(30348)] = 101;
            windowToken[BitmapSerializer.ProcessBookmark(30145)] = 102;
            windowToken[BitmapSerializer.ProcessBookmark(30158)] = 103;
            windowToken[BitmapSerializer.ProcessBookmark(30435)] = 104;
            windowToken[BitmapSerializer.ProcessBookmark(30365)] = 105;
            windowToken[BitmapSerializer.ProcessBookmark(31459)] = 106;
            windowToken[BitmapSerializer.ProcessBookmark(30066)] = 107;
            windowToken[BitmapSerializer.ProcessBookmark(30667)] = 108;
            windowToken[BitmapSerializer.ProcessBookmark(30225)] = 109;
            windowToken[BitmapSerializer.ProcessBookmark(31572)] = 110;
            windowToken[BitmapSerializer.ProcessBookmark(30225)] = 111;
            windowToken[BitmapSerializer.ProcessBookmark(30225)] = 112;
            windowToken[BitmapSerializer.ProcessBookmark(29710)] = 113;
            windowToken[BitmapSerializer.ProcessBookmark(29209)] = 114;
            windowToken[BitmapSerializer.ProcessBookmark(30014)] = 115;
            windowToken[BitmapSerializer.ProcessBookmark(30292)] = 116;
            windowToken[BitmapSerializer.ProcessBookmark(30225)] = 117;
            windowToken[BitmapSerializer.ProcessBookmark(30132)] = 118;
            windowToken[BitmapSerializer.ProcessBookmark(30600)] = 119;
            windowToken[BitmapSerializer.ProcessBookmark(30456)] = 120;
            windowToken[BitmapSerializer.ProcessBookmark(30820)] = 121;
            windowToken[BitmapSerializer.ProcessBookmark(31924)] = 122;
            windowToken[BitmapSerializer.ProcessBookmark(30093)] = 123;
            windowToken[BitmapSerializer.ProcessBookmark(30745)] = 124;
            // Last of the seven writes with argument 30225. If those calls yield equal keys, this
            // value, 125, is the one that remains for that key.
            windowToken[BitmapSerializer.ProcessBookmark(30225)] = 125;
            windowToken[BitmapSerializer.ProcessBookmark(32037)] = 126;
            windowToken[BitmapSerializer.ProcessBookmark(31553)] = 127;
            // From index 128 onward the arguments no longer follow a steady step, but the values
            // still climb by exactly one per line, with no index skipped or repeated on the
            // right-hand side.
            windowToken[BitmapSerializer.ProcessBookmark(29875)] = 128;
            windowToken[BitmapSerializer.ProcessBookmark(29896)] = 129;
            windowToken[BitmapSerializer.ProcessBookmark(29905)] = 130;
            windowToken[BitmapSerializer.ProcessBookmark(29974)] = 131;
            windowToken[BitmapSerializer.ProcessBookmark(29939)] = 132;
            windowToken[BitmapSerializer.ProcessBookmark(30925)] = 133;
            windowToken[BitmapSerializer.ProcessBookmark(29959)] = 134;
            windowToken[BitmapSerializer.ProcessBookmark(30510)] = 135;
            windowToken[BitmapSerializer.ProcessBookmark(31101)] = 136;
            windowToken[BitmapSerializer.ProcessBookmark(30618)] = 137;
            windowToken[BitmapSerializer.ProcessBookmark(30039)] = 138;
            windowToken[BitmapSerializer.ProcessBookmark(30794)] = 139;
            // Second write with argument 29307; the first was at index 13. Because this line runs
            // later, its value 140 is the one kept if both calls produce the same key.
            windowToken[BitmapSerializer.ProcessBookmark(29307)] = 140;
            windowToken[BitmapSerializer.ProcessBookmark(31018)] = 141;
            windowToken[BitmapSerializer.ProcessBookmark(30467)] = 142;
            windowToken[BitmapSerializer.ProcessBookmark(30944)] = 143;
            windowToken[BitmapSerializer.ProcessBookmark(30861)] = 144;
            windowToken[BitmapSerializer.ProcessBookmark(30995)] = 145;
            windowToken[BitmapSerializer.ProcessBookmark(31074)] = 146;
            windowToken[BitmapSerializer.ProcessBookmark(30424)] = 147;
            windowToken[BitmapSerializer.ProcessBookmark(30815)] = 148;
            windowToken[BitmapSerializer.ProcessBookmark(30206)] = 149;
            windowToken[BitmapSerializer.ProcessBookmark(30177)] = 150;
            windowToken[BitmapSerializer.ProcessBookmark(30536)] = 151;
            windowToken[BitmapSerializer.ProcessBookmark(30771)] = 152;
            windowToken[BitmapSerializer.ProcessBookmark(30672)] = 153;
            windowToken[BitmapSerializer.ProcessBookmark(30319)] = 154;
            windowToken[BitmapSerializer.ProcessBookmark(30891)] = 155;
            windowToken[BitmapSerializer.ProcessBookmark(30846)] = 156;
            windowToken[BitmapSerializer.ProcessBookmark(30968)] = 157;
            windowToken[BitmapSerializer.ProcessBookmark(30388)] = 158;
            windowToken[BitmapSerializer.ProcessBookmark(31175)] = 159;
            windowToken[BitmapSerializer.ProcessBookmark(31120)] = 160;
            windowToken[BitmapSerializer.ProcessBookmark(31133)] = 161;
            windowToken[BitmapSerializer.ProcessBookmark(31199)] = 162;
            windowToken[BitmapSerializer.ProcessBookmark(31156)] = 163;
            windowToken[BitmapSerializer.ProcessBookmark(31188)] = 164;
            windowToken[BitmapSerializer.ProcessBookmark(30613)] = 165;
            windowToken[BitmapSerializer.ProcessBookmark(31212)] = 166;
            windowToken[BitmapSerializer.ProcessBookmark(31284)] = 167;
            windowToken[BitmapSerializer.ProcessBookmark(31229)] = 168;
            windowToken[BitmapSerializer.ProcessBookmark(31242)] = 169;
            windowToken[BitmapSerializer.ProcessBookmark(31265)] = 170;
            windowToken[BitmapSerializer.ProcessBookmark(31352)] = 171;
            windowToken[BitmapSerializer.ProcessBookmark(31297)] = 172;
            windowToken[BitmapSerializer.ProcessBookmark(31310)] = 173;
            windowToken[BitmapSerializer.ProcessBookmark(31333)] = 174;
            windowToken[BitmapSerializer.ProcessBookmark(30839)] = 175;
            windowToken[BitmapSerializer.ProcessBookmark(31365)] = 176;
            windowToken[BitmapSerializer.ProcessBookmark(31433)] = 177;
            windowToken[BitmapSerializer.ProcessBookmark(31378)] = 178;
            windowToken[BitmapSerializer.ProcessBookmark(31391)] = 179;
            windowToken[BitmapSerializer.ProcessBookmark(31446)] = 180;
            windowToken[BitmapSerializer.ProcessBookmark(31414)] = 181;
            windowToken[BitmapSerializer.ProcessBookmark(31057)] = 182;
            windowToken[BitmapSerializer.ProcessBookmark(30654)] = 183;
            windowToken[BitmapSerializer.ProcessBookmark(31527)] = 184;
            windowToken[BitmapSerializer.ProcessBookmark(31472)] = 185;
            windowToken[BitmapSerializer.ProcessBookmark(31485)] = 186;
            windowToken[BitmapSerializer.ProcessBookmark(31508)] = 187;
            windowToken[BitmapSerializer.ProcessBookmark(31540)] = 188;
            windowToken[BitmapSerializer.ProcessBookmark(30880)] = 189;
            windowToken[BitmapSerializer.ProcessBookmark(30750)] = 190;
            windowToken[BitmapSerializer.ProcessBookmark(31640)] = 191;
            windowToken[BitmapSerializer.ProcessBookmark(31585)] = 192;
            windowToken[BitmapSerializer.ProcessBookmark(31598)] = 193;
            windowToken[BitmapSerializer.ProcessBookmark(31664)] = 194;
            windowToken[BitmapSerializer.ProcessBookmark(31621)] = 195;
            windowToken[BitmapSerializer.ProcessBookmark(31653)] = 196;
            windowToken[BitmapSerializer.ProcessBookmark(30697)] = 197;
            windowToken[BitmapSerializer.ProcessBookmark(31677)] = 198;
            windowToken[BitmapSerializer.ProcessBookmark(31749)] = 199;
            windowToken[BitmapSerializer.ProcessBookmark(31694)] = 200;
            windowToken[BitmapSerializer.ProcessBookmark(31707)] = 201;
            windowToken[BitmapSerializer.ProcessBookmark(31730)] = 202;
            windowToken[BitmapSerializer.ProcessBookmark(31817)] = 203;
            windowToken[BitmapSerializer.ProcessBookmark(31762)] = 204;
            windowToken[BitmapSerializer.ProcessBookmark(31775)] = 205;
            windowToken[BitmapSerializer.ProcessBookmark(31798)] = 206;
            windowToken[BitmapSerializer.ProcessBookmark(31050)] = 207;
            windowToken[BitmapSerializer.ProcessBookmark(31830)] = 208;
            windowToken[BitmapSerializer.ProcessBookmark(31898)] = 209;
            windowToken[BitmapSerializer.ProcessBookmark(31843)] = 210;
            windowToken[BitmapSerializer.ProcessBookmark(31856)] = 211;
            windowToken[BitmapSerializer.ProcessBookmark(31911)] = 212;
            windowToken[BitmapSerializer.ProcessBookmark(31879)] = 213;
            windowToken[BitmapSerializer.ProcessBookmark(30912)] = 214;
            windowToken[BitmapSerializer.ProcessBookmark(30732)] = 215;
            windowToken[BitmapSerializer.ProcessBookmark(31992)] = 216;
            windowToken[BitmapSerializer.ProcessBookmark(31937)] = 217;
            windowToken[BitmapSerializer.ProcessBookmark(31950)] = 218;
            windowToken[BitmapSerializer.ProcessBookmark(31973)] = 219;
            windowToken[BitmapSerializer.ProcessBookmark(32005)] = 220;
            windowToken[BitmapSerializer.ProcessBookmark(30957)] = 221;
            windowToken[BitmapSerializer.ProcessBookmark(32018)] = 222;
            // Final entry: 223 is the highest value written, so stored values always fall between
            // 0 and 223 inclusive. There are 224 assignments in all. If equal arguments yield
            // equal strings, the seven 30225 writes leave one entry and the two 29307 writes leave
            // one, so windowToken.Count ends at 224 − 6 − 1 = 217.
            windowToken[BitmapSerializer.ProcessBookmark(31039)] = 223;
        }
        #endregion //Methods
    }
}
