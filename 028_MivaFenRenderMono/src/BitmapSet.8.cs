/*
 * Builds a static lookup from caption strings to integer indices. PrintView replaces the shared
 * captionSet field with a new Dictionary<string, int> and fills it with 223 assignments. Each key
 * is the string that BitmapSerializer.ProcessBookmark returns for one integer argument, and each
 * value is the next index from 0 to 222 in line order. The line order and any repeated keys decide
 * which index a string ends up with. Because captionSet is a static field of the partial class,
 * every BitmapSet shares one map, and it holds these entries only after this method has run.
 */
using System.Collections.Generic;



namespace MivaFen.Render.Mono
{
    internal partial class BitmapSet : Selection
    {

        /// <summary>
        /// Takes no input and returns nothing, so its whole effect is the new contents of
        /// captionSet. Calling it again rebuilds the map from scratch instead of adding to the old
        /// one, so any entries put into captionSet between calls are lost.
        /// </summary>
        private static void PrintView()
        {
            // The new Dictionary is assigned to captionSet before any entry goes in, so code that
            // reads captionSet during this method sees a partly filled map. Code still holding the
            // previous dictionary keeps that old instance. Keys use the default string comparer,
            // which is ordinal and case-sensitive, so two captions that differ only in case become
            // separate entries.
            captionSet = new Dictionary<string, int>();
            // Every line uses the indexer setter, not Add. The setter inserts a new key or
            // overwrites the value of an existing one, so a string produced twice ends with the
            // later index and raises no exception. A null string from ProcessBookmark would make
            // the indexer throw ArgumentNullException and leave the map filled only up to that
            // line. Example: this line stores 0 under whatever string ProcessBookmark returns for
            // 29100.
            captionSet[BitmapSerializer.ProcessBookmark(29100)] = 0;
            captionSet[BitmapSerializer.ProcessBookmark(29111)] = 1;
            captionSet[BitmapSerializer.ProcessBookmark(29124)] = 2;
            captionSet[BitmapSerializer.ProcessBookmark(29141)] = 3;
            captionSet[BitmapSerializer.ProcessBookmark(29162)] = 4;
            captionSet[BitmapSerializer.ProcessBookmark(29175)] = 5;
            captionSet[BitmapSerializer.ProcessBookmark(29190)] = 6;
            // The arguments climb through the first entries, but index 7 takes 29991 and index 8
            // returns to 29230. The index follows the line position, not the size of the argument,
            // so reordering these lines changes which index each string maps to.
            captionSet[BitmapSerializer.ProcessBookmark(29991)] = 7;
            captionSet[BitmapSerializer.ProcessBookmark(29230)] = 8;
            captionSet[BitmapSerializer.ProcessBookmark(29249)] = 9;
            captionSet[BitmapSerializer.ProcessBookmark(29270)] = 10;
            captionSet[BitmapSerializer.ProcessBookmark(29287)] = 11;
            captionSet[BitmapSerializer.ProcessBookmark(29296)] = 12;
            captionSet[BitmapSerializer.ProcessBookmark(29307)] = 13;
            captionSet[BitmapSerializer.ProcessBookmark(29320)] = 14;
            captionSet[BitmapSerializer.ProcessBookmark(29333)] = 15;
            captionSet[BitmapSerializer.ProcessBookmark(29344)] = 16;
            captionSet[BitmapSerializer.ProcessBookmark(29353)] = 17;
            captionSet[BitmapSerializer.ProcessBookmark(29360)] = 18;
            captionSet[BitmapSerializer.ProcessBookmark(29367)] = 19;
            captionSet[BitmapSerializer.ProcessBookmark(29378)] = 20;
            captionSet[BitmapSerializer.ProcessBookmark(29387)] = 21;
            captionSet[BitmapSerializer.ProcessBookmark(29396)] = 22;
            captionSet[BitmapSerializer.ProcessBookmark(29403)] = 23;
            captionSet[BitmapSerializer.ProcessBookmark(29414)] = 24;
            captionSet[BitmapSerializer.ProcessBookmark(29425)] = 25;
            captionSet[BitmapSerializer.ProcessBookmark(29434)] = 26;
            captionSet[BitmapSerializer.ProcessBookmark(29445)] = 27;
            captionSet[BitmapSerializer.ProcessBookmark(29464)] = 28;
            captionSet[BitmapSerializer.ProcessBookmark(29473)] = 29;
            captionSet[BitmapSerializer.ProcessBookmark(29484)] = 30;
            captionSet[BitmapSerializer.ProcessBookmark(29499)] = 31;
            captionSet[BitmapSerializer.ProcessBookmark(29516)] = 32;
            // From index 33 to 59 the arguments rise by a steady 3, from 29521 up to 29599, since
            // 29521 plus 3 times 26 is 29599. Inserting or removing a line inside this run shifts
            // every later index by one unless the values are renumbered by hand.
            captionSet[BitmapSerializer.ProcessBookmark(29521)] = 33;
            captionSet[BitmapSerializer.ProcessBookmark(29524)] = 34;
            captionSet[BitmapSerializer.ProcessBookmark(29527)] = 35;
            captionSet[BitmapSerializer.ProcessBookmark(29530)] = 36;
            captionSet[BitmapSerializer.ProcessBookmark(29533)] = 37;
            captionSet[BitmapSerializer.ProcessBookmark(29536)] = 38;
            captionSet[BitmapSerializer.ProcessBookmark(29539)] = 39;
            captionSet[BitmapSerializer.ProcessBookmark(29542)] = 40;
            captionSet[BitmapSerializer.ProcessBookmark(29545)] = 41;
            captionSet[BitmapSerializer.ProcessBookmark(29548)] = 42;
            captionSet[BitmapSerializer.ProcessBookmark(29551)] = 43;
            captionSet[BitmapSerializer.ProcessBookmark(29554)] = 44;
            captionSet[BitmapSerializer.ProcessBookmark(29557)] = 45;
            captionSet[BitmapSerializer.ProcessBookmark(29560)] = 46;
            captionSet[BitmapSerializer.ProcessBookmark(29563)] = 47;
            captionSet[BitmapSerializer.ProcessBookmark(29566)] = 48;
            captionSet[BitmapSerializer.ProcessBookmark(29569)] = 49;
            captionSet[BitmapSerializer.ProcessBookmark(29572)] = 50;
            captionSet[BitmapSerializer.ProcessBookmark(29575)] = 51;
            captionSet[BitmapSerializer.ProcessBookmark(29578)] = 52;
            captionSet[BitmapSerializer.ProcessBookmark(29581)] = 53;
            captionSet[BitmapSerializer.ProcessBookmark(29584)] = 54;
            captionSet[BitmapSerializer.ProcessBookmark(29587)] = 55;
            captionSet[BitmapSerializer.ProcessBookmark(29590)] = 56;
            captionSet[BitmapSerializer.ProcessBookmark(29593)] = 57;
            captionSet[BitmapSerializer.ProcessBookmark(29596)] = 58;
            captionSet[BitmapSerializer.ProcessBookmark(29599)] = 59;
            // Indices 60 to 63 step by uneven amounts (29622, 29641, 29666, 29689), so each pair
            // of argument and index here has to be kept together when lines are edited.
            captionSet[BitmapSerializer.ProcessBookmark(29622)] = 60;
            captionSet[BitmapSerializer.ProcessBookmark(29641)] = 61;
            captionSet[BitmapSerializer.ProcessBookmark(29666)] = 62;
            captionSet[BitmapSerializer.ProcessBookmark(29689)] = 63;
            // Index 64 takes 30413, which is outside the surrounding run. The run resumes at index
            // 65 with 29729, and from there to index 91 the arguments again rise by 3, ending at
            // 29807 because 29729 plus 3 times 26 is 29807.
            captionSet[BitmapSerializer.ProcessBookmark(30413)] = 64;
            captionSet[BitmapSerializer.ProcessBookmark(29729)] = 65;
            captionSet[BitmapSerializer.ProcessBookmark(29732)] = 66;
            captionSet[BitmapSerializer.ProcessBookmark(29735)] = 67;
            captionSet[BitmapSerializer.ProcessBookmark(29738)] = 68;
            captionSet[BitmapSerializer.ProcessBookmark(29741)] = 69;
            captionSet[BitmapSerializer.ProcessBookmark(29744)] = 70;
            captionSet[BitmapSerializer.ProcessBookmark(29747)] = 71;
            captionSet[BitmapSerializer.ProcessBookmark(29750)] = 72;
            captionSet[BitmapSerializer.ProcessBookmark(29753)] = 73;
            captionSet[BitmapSerializer.ProcessBookmark(29756)] = 74;
            captionSet[BitmapSerializer.ProcessBookmark(29759)] = 75;
            captionSet[BitmapSerializer.ProcessBookmark(29762)] = 76;
            captionSet[BitmapSerializer.ProcessBookmark(29765)] = 77;
            captionSet[BitmapSerializer.ProcessBookmark(29768)] = 78;
            captionSet[BitmapSerializer.ProcessBookmark(29771)] = 79;
            captionSet[BitmapSerializer.ProcessBookmark(29774)] = 80;
            captionSet[BitmapSerializer.ProcessBookmark(29777)] = 81;
            captionSet[BitmapSerializer.ProcessBookmark(29780)] = 82;
            captionSet[BitmapSerializer.ProcessBookmark(29783)] = 83;
            captionSet[BitmapSerializer.ProcessBookmark(29786)] = 84;
            captionSet[BitmapSerializer.ProcessBookmark(29789)] = 85;
            captionSet[BitmapSerializer.ProcessBookmark(29792)] = 86;
            captionSet[BitmapSerializer.ProcessBookmark(29795)] = 87;
            captionSet[BitmapSerializer.ProcessBookmark(29798)] = 88;
            captionSet[BitmapSerializer.ProcessBookmark(29801)] = 89;
            captionSet[BitmapSerializer.ProcessBookmark(29804)] = 90;
            captionSet[BitmapSerializer.ProcessBookmark(29807)] = 91;
            captionSet[BitmapSerializer.ProcessBookmark(29826)] = 92;
            captionSet[BitmapSerializer.ProcessBookmark(29833)] = 93;
            captionSet[BitmapSerializer.ProcessBookmark(29854)] = 94;
            // The argument 30225 appears here for index 95 and again for indices 97, 109, 111,
            // 112, 117 and 125. If ProcessBookmark returns the same string for the same argument,
            // each later line overwrites the earlier value. That key then finishes mapped to 125,
            // and a lookup never returns 95, 97, 109, 111, 112 or 117 for it. The dictionary would
            // then hold fewer than 223 entries.
            captionSet[BitmapSerializer.ProcessBookmark(30225)] = 95;
            // Index 96 uses 36199, the largest argument passed in this method, and sits between
            // two of the repeated 30225 lines. Like every other entry, its index depends only on
            // its position.
            captionSet[BitmapSerializer.ProcessBookmark(36199)] = 96;
            captionSet[BitmapSerializer.ProcessBookmark(30225)] = 97;
            captionSet[BitmapSerializer.ProcessBookmark(30238)] = 98;
            captionSet[BitmapSerializer.ProcessBookmark(29946)] = 99;
            captionSet[BitmapSerializer.ProcessBookmark(30267)] = 100;
            captionSet[BitmapSerializer.ProcessBookmark(30348)] = 101;
            captionSet[BitmapSerializer.ProcessBookmark(30145)] = 102;
            captionSet[BitmapSerializer.ProcessBookmark(30158)] = 103;
            captionSet[BitmapSerializer.ProcessBookmark(30435)] = 104;
            captionSet[BitmapSerializer.ProcessBookmark(30365)] = 105;
            captionSet[BitmapSerializer.ProcessBookmark(31459)] = 106;
            captionSet[BitmapSerializer.ProcessBookmark(30066)] = 107;
            captionSet[BitmapSerializer.ProcessBookmark(30667)] = 108;
            captionSet[BitmapSerializer.ProcessBookmark(30225)] = 109;
            captionSet[BitmapSerializer.ProcessBookmark(31572)] = 110;
            captionSet[BitmapSerializer.ProcessBookmark(30225)] = 111;
            captionSet[BitmapSerializer.ProcessBookmark(30225)] = 112;
            // Index 113 takes 29710, which lies between the arguments at indices 63 and 65, yet it
            // is placed here. The line position, not the argument's size, sets its index.
            captionSet[BitmapSerializer.ProcessBookmark(29710)] = 113;
            // Index 114 takes 29209, which falls between the arguments at indices 6 and 8 but is
            // placed here. As elsewhere, only the line position sets the index.
            captionSet[BitmapSerializer.ProcessBookmark(29209)] = 114;
            captionSet[BitmapSerializer.ProcessBookmark(30014)] = 115;
            captionSet[BitmapSerializer.ProcessBookmark(30292)] = 116;
            captionSet[BitmapSerializer.ProcessBookmark(30225)] = 117;
            captionSet[BitmapSerializer.ProcessBookmark(30132)] = 118;
            captionSet[BitmapSerializer.ProcessBookmark(30600)] = 119;
            captionSet[BitmapSerializer.ProcessBookmark(30456)] = 120;
            captionSet[BitmapSerializer.ProcessBookmark(30820)] = 121;
            captionSet[BitmapSerializer.ProcessBookmark(31924)] = 122;
            captionSet[BitmapSerializer.ProcessBookmark(30093)] = 123;
            captionSet[BitmapSerializer.ProcessBookmark(30745)] = 124;
            captionSet[BitmapSerializer.ProcessBookmark(30225)] = 125;
            captionSet[BitmapSerializer.ProcessBookmark(32037)] = 126;
            captionSet[BitmapSerializer.ProcessBookmark(31553)] = 127;
            // From index 128 onward the arguments follow no regular step, and each is paired with
            // its index one line at a time. A change to one line affects only that key unless the
            // new string matches one already present, in which case the later line's index wins.
            captionSet[BitmapSerializer.ProcessBookmark(29875)] = 128;
            captionSet[BitmapSerializer.ProcessBookmark(29896)] = 129;
            captionSet[BitmapSerializer.ProcessBookmark(29905)] = 130;
            captionSet[BitmapSerializer.ProcessBookmark(29974)] = 131;
            captionSet[BitmapSerializer.ProcessBookmark(29939)] = 132;
            captionSet[BitmapSerializer.ProcessBookmark(30925)] = 133;
            captionSet[BitmapSerializer.ProcessBookmark(29959)] = 134;
            captionSet[BitmapSerializer.ProcessBookmark(30510)] = 135;
            captionSet[BitmapSerializer.ProcessBookmark(31101)] = 136;
            captionSet[BitmapSerializer.ProcessBookmark(30618)] = 137;
            captionSet[BitmapSerializer.ProcessBookmark(30039)] = 138;
            captionSet[BitmapSerializer.ProcessBookmark(30794)] = 139;
            captionSet[BitmapSerializer.ProcessBookmark(31039)] = 140;
            captionSet[BitmapSerializer.ProcessBookmark(31018)] = 141;
            captionSet[BitmapSerializer.ProcessBookmark(30467)] = 142;
            captionSet[BitmapSerializer.ProcessBookmark(30944)] = 143;
            captionSet[BitmapSerializer.ProcessBookmark(30861)] = 144;
            captionSet[BitmapSerializer.ProcessBookmark(30995)] = 145;
            captionSet[BitmapSerializer.ProcessBookmark(31074)] = 146;
            captionSet[BitmapSerializer.ProcessBookmark(30424)] = 147;
            captionSet[BitmapSerializer.ProcessBookmark(30815)] = 148;
            captionSet[BitmapSerializer.ProcessBookmark(30206)] = 149;
            captionSet[BitmapSerializer.ProcessBookmark(30177)] = 150;
            captionSet[BitmapSerializer.ProcessBookmark(30536)] = 151;
            captionSet[BitmapSerializer.ProcessBookmark(30771)] = 152;
            captionSet[BitmapSerializer.ProcessBookmark(30672)] = 153;
            captionSet[BitmapSerializer.ProcessBookmark(30319)] = 154;
            captionSet[BitmapSerializer.ProcessBookmark(30891)] = 155;
            captionSet[BitmapSerializer.ProcessBookmark(30846)] = 156;
            captionSet[BitmapSerializer.ProcessBookmark(30968)] = 157;
            captionSet[BitmapSerializer.ProcessBookmark(30388)] = 158;
            captionSet[BitmapSerializer.ProcessBookmark(31175)] = 159;
            captionSet[BitmapSerializer.ProcessBookmark(31120)] = 160;
            captionSet[BitmapSerializer.ProcessBookmark(31133)] = 161;
            captionSet[BitmapSerializer.ProcessBookmark(31199)] = 162;
            captionSet[BitmapSerializer.ProcessBookmark(31156)] = 163;
            captionSet[BitmapSerializer.ProcessBookmark(31188)] = 164;
            captionSet[BitmapSerializer.ProcessBookmark(30613)] = 165;
            captionSet[BitmapSerializer.ProcessBookmark(31212)] = 166;
            captionSet[BitmapSerializer.ProcessBookmark(31284)] = 167;
            captionSet[BitmapSerializer.ProcessBookmark(31229)] = 168;
            captionSet[BitmapSerializer.ProcessBookmark(31242)] = 169;
            captionSet[BitmapSerializer.ProcessBookmark(31265)] = 170;
            captionSet[BitmapSerializer.ProcessBookmark(31352)] = 171;
            captionSet[BitmapSerializer.ProcessBookmark(31297)] = 172;
            captionSet[BitmapSerializer.ProcessBookmark(31310)] = 173;
            captionSet[BitmapSerializer.ProcessBookmark(31333)] = 174;
            captionSet[BitmapSerializer.ProcessBookmark(30839)] = 175;
            captionSet[BitmapSerializer.ProcessBookmark(31365)] = 176;
            captionSet[BitmapSerializer.ProcessBookmark(31433)] = 177;
            captionSet[BitmapSerializer.ProcessBookmark(31378)] = 178;
            captionSet[BitmapSerializer.ProcessBookmark(31391)] = 179;
            captionSet[BitmapSerializer.ProcessBookmark(31446)] = 180;
            captionSet[BitmapSerializer.ProcessBookmark(31414)] = 181;
            captionSet[BitmapSerializer.ProcessBookmark(31057)] = 182;
            captionSet[BitmapSerializer.ProcessBookmark(30654)] = 183;
            captionSet[BitmapSerializer.ProcessBookmark(31527)] = 184;
            captionSet[BitmapSerializer.ProcessBookmark(31472)] = 185;
            captionSet[BitmapSerializer.ProcessBookmark(31485)] = 186;
            captionSet[BitmapSerializer.ProcessBookmark(31508)] = 187;
            captionSet[BitmapSerializer.ProcessBookmark(31540)] = 188;
            captionSet[BitmapSerializer.ProcessBookmark(30880)] = 189;
            captionSet[BitmapSerializer.ProcessBookmark(30750)] = 190;
            captionSet[BitmapSerializer.ProcessBookmark(31640)] = 191;
            captionSet[BitmapSerializer.ProcessBookmark(31585)] = 192;
            captionSet[BitmapSerializer.ProcessBookmark(31598)] = 193;
            captionSet[BitmapSerializer.ProcessBookmark(31664)] = 194;
            captionSet[BitmapSerializer.ProcessBookmark(31621)] = 195;
            captionSet[BitmapSerializer.ProcessBookmark(31653)] = 196;
            captionSet[BitmapSerializer.ProcessBookmark(30697)] = 197;
            captionSet[BitmapSerializer.ProcessBookmark(31677)] = 198;
            captionSet[BitmapSerializer.ProcessBookmark(31749)] = 199;
            captionSet[BitmapSerializer.ProcessBookmark(31694)] = 200;
            captionSet[BitmapSerializer.ProcessBookmark(31707)] = 201;
            captionSet[BitmapSerializer.ProcessBookmark(31730)] = 202;
            captionSet[BitmapSerializer.ProcessBookmark(31817)] = 203;
            captionSet[BitmapSerializer.ProcessBookmark(31762)] = 204;
            captionSet[BitmapSerializer.ProcessBookmark(31775)] = 205;
            captionSet[BitmapSerializer.ProcessBookmark(31798)] = 206;
            captionSet[BitmapSerializer.ProcessBookmark(31050)] = 207;
            captionSet[BitmapSerializer.ProcessBookmark(31830)] = 208;
            captionSet[BitmapSerializer.ProcessBookmark(31898)] = 209;
            captionSet[BitmapSerializer.ProcessBookmark(31843)] = 210;
            captionSet[BitmapSerializer.ProcessBookmark(31856)] = 211;
            captionSet[BitmapSerializer.ProcessBookmark(31911)] = 212;
            captionSet[BitmapSerializer.ProcessBookmark(31879)] = 213;
            captionSet[BitmapSerializer.ProcessBookmark(30912)] = 214;
            captionSet[BitmapSerializer.ProcessBookmark(30732)] = 215;
            captionSet[BitmapSerializer.ProcessBookmark(31992)] = 216;
            captionSet[BitmapSerializer.ProcessBookmark(31937)] = 217;
            captionSet[BitmapSerializer.ProcessBookmark(31950)] = 218;
            captionSet[BitmapSerializer.ProcessBookmark(31973)] = 219;
            captionSet[BitmapSerializer.ProcessBookmark(32005)] = 220;
            captionSet[BitmapSerializer.ProcessBookmark(30957)] = 221;
            // The last assignment stores 222, so the indices this method puts in captionSet run
            // from 0 to 222. If keys repeat, some indices in that range are never returned by a
            // lookup, because their entries were overwritten by later lines.
            captionSet[BitmapSerializer.ProcessBookmark(32018)] = 222;
        }
    }
}
