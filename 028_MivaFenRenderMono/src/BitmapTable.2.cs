using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal partial class BitmapTable : TreeNodeInvoker
    {

        /// <summary>
        /// Maps text keys to indices 0 through 222. It stays null until BatchBuildDialog runs, so a
        /// lookup made before then throws NullReferenceException rather than missing.
        /// </summary>
        private static Dictionary<string, int> queryHandle;
        /// <summary>
        /// Filled by AddToolbar with the same keys and indices, in the same order, as queryHandle.
        /// An edit to one table that is not repeated in the other makes the two give different
        /// answers for the same key.
        /// </summary>
        private static Dictionary<string, int> colorPosition;
        /// <summary>
        /// Only sets the two sizing defaults. The static tables are not built here, so creating an
        /// instance does not make them usable.
        /// </summary>
        internal BitmapTable()
        {
            // Default of 2048, eight times the 256 set on the next line. Change the two together
            // if that ratio matters to the code that reads them.
            nextManager = 2048;
            ExitProcess = 256;
        }

        /// <summary>
        /// Replaces queryHandle with a fresh dictionary on every call, so a second call discards
        /// any entries added elsewhere since the first. Nothing here locks, so concurrent callers
        /// can each build and assign their own instance.
        /// </summary>
        private static void BatchBuildDialog()
        {
           // The indexer assigns rather than calling Add, so a repeated key overwrites its earlier
           // value instead of throwing ArgumentException. That makes the order of the lines below
           // significant. Keys use the default string comparer, so matching is ordinal and
           // case-sensitive.
           queryHandle = new Dictionary<string, int>();queryHandle[StubType.CleanVector(29100)] = 0;

queryHandle[StubType.CleanVector(29111)] = 1;

queryHandle[StubType.CleanVector(29124)] = 2;

queryHandle[StubType.CleanVector(29141)] = 3;

queryHandle[StubType.CleanVector(29162)] = 4;

queryHandle[StubType.CleanVector(29175)] = 5;

queryHandle[StubType.CleanVector(29190)] = 6;

queryHandle[StubType.CleanVector(29991)] = 7;

queryHandle[StubType.CleanVector(29230)] = 8;

queryHandle[StubType.CleanVector(29249)] = 9;

queryHandle[StubType.CleanVector(29270)] = 10;

queryHandle[StubType.CleanVector(29287)] = 11;

queryHandle[StubType.CleanVector(29296)] = 12;

queryHandle[StubType.CleanVector(29307)] = 13;

queryHandle[StubType.CleanVector(29320)] = 14;

queryHandle[StubType.CleanVector(29333)] = 15;

queryHandle[StubType.CleanVector(29344)] = 16;

queryHandle[StubType.CleanVector(29353)] = 17;

queryHandle[StubType.CleanVector(29360)] = 18;

queryHandle[StubType.CleanVector(29367)] = 19;

queryHandle[StubType.CleanVector(29378)] = 20;

queryHandle[StubType.CleanVector(29387)] = 21;

queryHandle[StubType.CleanVector(29396)] = 22;

queryHandle[StubType.CleanVector(29403)] = 23;

queryHandle[StubType.CleanVector(29414)] = 24;

queryHandle[StubType.CleanVector(29425)] = 25;

queryHandle[StubType.CleanVector(29434)] = 26;

queryHandle[StubType.CleanVector(29445)] = 27;

queryHandle[StubType.CleanVector(29464)] = 28;

queryHandle[StubType.CleanVector(29473)] = 29;

queryHandle[StubType.CleanVector(29484)] = 30;

queryHandle[StubType.CleanVector(29499)] = 31;

queryHandle[StubType.CleanVector(29516)] = 32;

queryHandle[StubType.CleanVector(29521)] = 33;

queryHandle[StubType.CleanVector(29524)] = 34;

queryHandle[StubType.CleanVector(29527)] = 35;

queryHandle[StubType.CleanVector(29530)] = 36;

queryHandle[StubType.CleanVector(29533)] = 37;

queryHandle[StubType.CleanVector(29536)] = 38;

queryHandle[StubType.CleanVector(29539)] = 39;

queryHandle[StubType.CleanVector(29542)] = 40;

queryHandle[StubType.CleanVector(29545)] = 41;

queryHandle[StubType.CleanVector(29548)] = 42;

queryHandle[StubType.CleanVector(29551)] = 43;

queryHandle[StubType.CleanVector(29554)] = 44;

queryHandle[StubType.CleanVector(29557)] = 45;

queryHandle[StubType.CleanVector(29560)] = 46;

queryHandle[StubType.CleanVector(29563)] = 47;

queryHandle[StubType.CleanVector(29566)] = 48;

queryHandle[StubType.CleanVector(29569)] = 49;

queryHandle[StubType.CleanVector(29572)] = 50;

queryHandle[StubType.CleanVector(29575)] = 51;

queryHandle[StubType.CleanVector(29578)] = 52;

queryHandle[StubType.CleanVector(29581)] = 53;

queryHandle[StubType.CleanVector(29584)] = 54;

queryHandle[StubType.CleanVector(29587)] = 55;

queryHandle[StubType.CleanVector(29590)] = 56;

queryHandle[StubType.CleanVector(29593)] = 57;

queryHandle[StubType.CleanVector(29596)] = 58;

queryHandle[StubType.CleanVector(29599)] = 59;

queryHandle[StubType.CleanVector(29622)] = 60;

queryHandle[StubType.CleanVector(29641)] = 61;

queryHandle[StubType.CleanVector(29666)] = 62;

queryHandle[StubType.CleanVector(29689)] = 63;

queryHandle[StubType.CleanVector(30413)] = 64;

queryHandle[StubType.CleanVector(29729)] = 65;

queryHandle[StubType.CleanVector(29732)] = 66;

queryHandle[StubType.CleanVector(29735)] = 67;

queryHandle[StubType.CleanVector(29738)] = 68;

queryHandle[StubType.CleanVector(29741)] = 69;

queryHandle[StubType.CleanVector(29744)] = 70;

queryHandle[StubType.CleanVector(29747)] = 71;

queryHandle[StubType.CleanVector(29750)] = 72;

queryHandle[StubType.CleanVector(29753)] = 73;

queryHandle[StubType.CleanVector(29756)] = 74;

queryHandle[StubType.CleanVector(29759)] = 75;

queryHandle[StubType.CleanVector(29762)] = 76;

queryHandle[StubType.CleanVector(29765)] = 77;

queryHandle[StubType.CleanVector(29768)] = 78;

queryHandle[StubType.CleanVector(29771)] = 79;

queryHandle[StubType.CleanVector(29774)] = 80;

queryHandle[StubType.CleanVector(29777)] = 81;

queryHandle[StubType.CleanVector(29780)] = 82;

queryHandle[StubType.CleanVector(29783)] = 83;

queryHandle[StubType.CleanVector(29786)] = 84;

queryHandle[StubType.CleanVector(29789)] = 85;

queryHandle[StubType.CleanVector(29792)] = 86;

queryHandle[StubType.CleanVector(29795)] = 87;

queryHandle[StubType.CleanVector(29798)] = 88;

queryHandle[StubType.CleanVector(29801)] = 89;

queryHandle[StubType.CleanVector(29804)] = 90;

queryHandle[StubType.CleanVector(29807)] = 91;

queryHandle[StubType.CleanVector(29826)] = 92;

queryHandle[StubType.CleanVector(29833)] = 93;

queryHandle[StubType.CleanVector(29854)] = 94;

// CleanVector(30225) is used for indices 95, 97, 109, 111, 112, 117 and 125. If it returns the
// same text each time, only the last write stands, and that key resolves to 125. No key then
// yields 95, 97, 109, 111, 112 or 117.
queryHandle[StubType.CleanVector(30225)] = 95;

queryHandle[StubType.CleanVector(36199)] = 96;

queryHandle[StubType.CleanVector(30225)] = 97;

queryHandle[StubType.CleanVector(30238)] = 98;

queryHandle[StubType.CleanVector(29946)] = 99;

queryHandle[StubType.CleanVector(30267)] = 100;

queryHandle[StubType.CleanVector(30348)] = 101;

queryHandle[StubType.CleanVector(30145)] = 102;

queryHandle[StubType.CleanVector(30158)] = 103;

queryHandle[StubType.CleanVector(30435)] = 104;

queryHandle[StubType.CleanVector(30365)] = 105;

queryHandle[StubType.CleanVector(31459)] = 106;

queryHandle[StubType.CleanVector(30066)] = 107;

queryHandle[StubType.CleanVector(30667)] = 108;

queryHandle[StubType.CleanVector(30225)] = 109;

queryHandle[StubType.CleanVector(31572)] = 110;

queryHandle[StubType.CleanVector(30225)] = 111;

queryHandle[StubType.CleanVector(30225)] = 112;

queryHandle[StubType.CleanVector(29710)] = 113;

queryHandle[StubType.CleanVector(29209)] = 114;

queryHandle[StubType.CleanVector(30014)] = 115;

queryHandle[StubType.CleanVector(30292)] = 116;

queryHandle[StubType.CleanVector(30225)] = 117;

queryHandle[StubType.CleanVector(30132)] = 118;

queryHandle[StubType.CleanVector(30600)] = 119;

queryHandle[StubType.CleanVector(30456)] = 120;

queryHandle[StubType.CleanVector(30820)] = 121;

queryHandle[StubType.CleanVector(31924)] = 122;

queryHandle[StubType.CleanVector(30093)] = 123;

queryHandle[StubType.CleanVector(30745)] = 124;

// This is the final write for the CleanVector(30225) key, so moving or removing it changes the
// index that key resolves to, for example from 125 back to 117.
queryHandle[StubType.CleanVector(30225)] = 125;

queryHandle[StubType.CleanVector(32037)] = 126;

queryHandle[StubType.CleanVector(31553)] = 127;

queryHandle[StubType.CleanVector(29875)] = 128;

queryHandle[StubType.CleanVector(29896)] = 129;

queryHandle[StubType.CleanVector(29905)] = 130;

queryHandle[StubType.CleanVector(29974)] = 131;

queryHandle[StubType.CleanVector(29939)] = 132;

queryHandle[StubType.CleanVector(30925)] = 133;

queryHandle[StubType.CleanVector(29959)] = 134;

queryHandle[StubType.CleanVector(30510)] = 135;

queryHandle[StubType.CleanVector(31101)] = 136;

queryHandle[StubType.CleanVector(30618)] = 137;

queryHandle[StubType.CleanVector(30039)] = 138;

queryHandle[StubType.CleanVector(30794)] = 139;

// CleanVector(29307) was already assigned 13 above. This later write replaces it, so that key
// yields 140 and 13 has no key.
queryHandle[StubType.CleanVector(29307)] = 140;

queryHandle[StubType.CleanVector(31018)] = 141;

queryHandle[StubType.CleanVector(30467)] = 142;

queryHandle[StubType.CleanVector(30944)] = 143;

queryHandle[StubType.CleanVector(30861)] = 144;

queryHandle[StubType.CleanVector(30995)] = 145;

queryHandle[StubType.CleanVector(31074)] = 146;

queryHandle[StubType.CleanVector(30424)] = 147;

queryHandle[StubType.CleanVector(30815)] = 148;

queryHandle[StubType.CleanVector(30206)] = 149;

queryHandle[StubType.CleanVector(30177)] = 150;

queryHandle[StubType.CleanVector(30536)] = 151;

queryHandle[StubType.CleanVector(30771)] = 152;

queryHandle[StubType.CleanVector(30672)] = 153;

queryHandle[StubType.CleanVector(30319)] = 154;

queryHandle[StubType.CleanVector(30891)] = 155;

queryHandle[StubType.CleanVector(30846)] = 156;

queryHandle[StubType.CleanVector(30968)] = 157;

queryHandle[StubType.CleanVector(30388)] = 158;

queryHandle[StubType.CleanVector(31175)] = 159;

queryHandle[StubType.CleanVector(31120)] = 160;

queryHandle[StubType.CleanVector(31133)] = 161;

queryHandle[StubType.CleanVector(31199)] = 162;

queryHandle[StubType.CleanVector(31156)] = 163;

queryHandle[StubType.CleanVector(31188)] = 164;

queryHandle[StubType.CleanVector(30613)] = 165;

queryHandle[StubType.CleanVector(31212)] = 166;

queryHandle[StubType.CleanVector(31284)] = 167;

queryHandle[StubType.CleanVector(31229)] = 168;

queryHandle[StubType.CleanVector(31242)] = 169;

queryHandle[StubType.CleanVector(31265)] = 170;

queryHandle[StubType.CleanVector(31352)] = 171;

queryHandle[StubType.CleanVector(31297)] = 172;

queryHandle[StubType.CleanVector(31310)] = 173;

queryHandle[StubType.CleanVector(31333)] = 174;

queryHandle[StubType.CleanVector(30839)] = 175;

queryHandle[StubType.CleanVector(31365)] = 176;

queryHandle[StubType.CleanVector(31433)] = 177;

queryHandle[StubType.CleanVector(31378)] = 178;

queryHandle[StubType.CleanVector(31391)] = 179;

queryHandle[StubType.CleanVector(31446)] = 180;

queryHandle[StubType.CleanVector(31414)] = 181;

queryHandle[StubType.CleanVector(31057)] = 182;

queryHandle[StubType.CleanVector(30654)] = 183;

queryHandle[StubType.CleanVector(31527)] = 184;

queryHandle[StubType.CleanVector(31472)] = 185;

queryHandle[StubType.CleanVector(31485)] = 186;

queryHandle[StubType.CleanVector(31508)] = 187;

queryHandle[StubType.CleanVector(31540)] = 188;

queryHandle[StubType.CleanVector(30880)] = 189;

queryHandle[StubType.CleanVector(30750)] = 190;

queryHandle[StubType.CleanVector(31640)] = 191;

queryHandle[StubType.CleanVector(31585)] = 192;

queryHandle[StubType.CleanVector(31598)] = 193;

queryHandle[StubType.CleanVector(31664)] = 194;

queryHandle[StubType.CleanVector(31621)] = 195;

queryHandle[StubType.CleanVector(31653)] = 196;

queryHandle[StubType.CleanVector(30697)] = 197;

queryHandle[StubType.CleanVector(31677)] = 198;

queryHandle[StubType.CleanVector(31749)] = 199;

queryHandle[StubType.CleanVector(31694)] = 200;

queryHandle[StubType.CleanVector(31707)] = 201;

queryHandle[StubType.CleanVector(31730)] = 202;

queryHandle[StubType.CleanVector(31817)] = 203;

queryHandle[StubType.CleanVector(31762)] = 204;

queryHandle[StubType.CleanVector(31775)] = 205;

queryHandle[StubType.CleanVector(31798)] = 206;

queryHandle[StubType.CleanVector(31050)] = 207;

queryHandle[StubType.CleanVector(31830)] = 208;

queryHandle[StubType.CleanVector(31898)] = 209;

queryHandle[StubType.CleanVector(31843)] = 210;

queryHandle[StubType.CleanVector(31856)] = 211;

queryHandle[StubType.CleanVector(31911)] = 212;

queryHandle[StubType.CleanVector(31879)] = 213;

queryHandle[StubType.CleanVector(30912)] = 214;

queryHandle[StubType.CleanVector(30732)] = 215;

queryHandle[StubType.CleanVector(31992)] = 216;

queryHandle[StubType.CleanVector(31937)] = 217;

queryHandle[StubType.CleanVector(31950)] = 218;

queryHandle[StubType.CleanVector(31973)] = 219;

queryHandle[StubType.CleanVector(32005)] = 220;

queryHandle[StubType.CleanVector(30957)] = 221;

// The highest index is 222, although fewer than 223 distinct keys remain after the overwrites.
// Code that sizes an array from the entry count instead of the largest index would be too small.
queryHandle[StubType.CleanVector(32018)] = 222;
        }

        /// <summary>
        /// Builds colorPosition with a sequence that is entry-for-entry the same as
        /// BatchBuildDialog's. Each call creates a new dictionary and discards the previous one,
        /// and nothing here synchronises callers.
        /// </summary>
        private static void AddToolbar()
        {
            // As in queryHandle, every assignment below uses the indexer, so later lines override
            // earlier ones for the same key instead of throwing.
            colorPosition = new Dictionary<string, int>();

colorPosition[StubType.CleanVector(29100)] = 0;

colorPosition[StubType.CleanVector(29111)] = 1;

colorPosition[StubType.CleanVector(29124)] = 2;

colorPosition[StubType.CleanVector(29141)] = 3;

colorPosition[StubType.CleanVector(29162)] = 4;

colorPosition[StubType.CleanVector(29175)] = 5;

colorPosition[StubType.CleanVector(29190)] = 6;

colorPosition[StubType.CleanVector(29991)] = 7;

colorPosition[StubType.CleanVector(29230)] = 8;

colorPosition[StubType.CleanVector(29249)] = 9;

colorPosition[StubType.CleanVector(29270)] = 10;

colorPosition[StubType.CleanVector(29287)] = 11;

colorPosition[StubType.CleanVector(29296)] = 12;

// The CleanVector(29307) key receives 13 here but is overwritten with 140 further down, matching
// queryHandle.
colorPosition[StubType.CleanVector(29307)] = 13;

colorPosition[StubType.CleanVector(29320)] = 14;

colorPosition[StubType.CleanVector(29333)] = 15;

colorPosition[StubType.CleanVector(29344)] = 16;

colorPosition[StubType.CleanVector(29353)] = 17;

colorPosition[StubType.CleanVector(29360)] = 18;

colorPosition[StubType.CleanVector(29367)] = 19;

colorPosition[StubType.CleanVector(29378)] = 20;

colorPosition[StubType.CleanVector(29387)] = 21;

colorPosition[StubType.CleanVector(29396)] = 22;

colorPosition[StubType.CleanVector(29403)] = 23;

colorPosition[StubType.CleanVector(29414)] = 24;

colorPosition[StubType.CleanVector(29425)] = 25;

colorPosition[StubType.CleanVector(29434)] = 26;

colorPosition[StubType.CleanVector(29445)] = 27;

colorPosition[StubType.CleanVector(29464)] = 28;

colorPosition[StubType.CleanVector(29473)] = 29;

colorPosition[StubType.CleanVector(29484)] = 30;

colorPosition[StubType.CleanVector(29499)] = 31;

colorPosition[StubType.CleanVector(29516)] = 32;

colorPosition[StubType.CleanVector(29521)] = 33;

colorPosition[StubType.CleanVector(29524)] = 34;

colorPosition[StubType.CleanVector(29527)] = 35;

colorPosition[StubType.CleanVector(29530)] = 36;

colorPosition[StubType.CleanVector(29533)] = 37;

colorPosition[StubType.CleanVector(29536)] = 38;

colorPosition[StubType.CleanVector(29539)] = 39;

colorPosition[StubType.CleanVector(29542)] = 40;

colorPosition[StubType.CleanVector(29545)] = 41;

colorPosition[StubType.CleanVector(29548)] = 42;

colorPosition[StubType.CleanVector(29551)] = 43;

colorPosition[StubType.CleanVector(29554)] = 44;

colorPosition[StubType.CleanVector(29557)] = 45;

colorPosition[StubType.CleanVector(29560)] = 46;

colorPosition[StubType.CleanVector(29563)] = 47;

colorPosition[StubType.CleanVector(29566)] = 48;

colorPosition[StubType.CleanVector(29569)] = 49;

colorPosition[StubType.CleanVector(29572)] = 50;

colorPosition[StubType.CleanVector(29575)] = 51;

colorPosition[StubType.CleanVector(29578)] = 52;

colorPosition[StubType.CleanVector(29581)] = 53;

colorPosition[StubType.CleanVector(29584)] = 54;

colorPosition[StubType.CleanVector(29587)] = 55;

colorPosition[StubType.CleanVector(29590)] = 56;

colorPosition[StubType.CleanVector(29593)] = 57;

colorPosition[StubType.CleanVector(29596)] = 58;

colorPosition[StubType.CleanVector(29599)] = 59;

colorPosition[StubType.CleanVector(29622)] = 60;

colorPosition[StubType.CleanVector(29641)] = 61;

colorPosition[StubType.CleanVector(29666)] = 62;

colorPosition[StubType.CleanVector(29689)] = 63;

colorPosition[StubType.CleanVector(30413)] = 64;

colorPosition[StubType.CleanVector(29729)] = 65;

colorPosition[StubType.CleanVector(29732)] = 66;

colorPosition[StubType.CleanVector(29735)] = 67;

colorPosition[StubType.CleanVector(29738)] = 68;

colorPosition[StubType.CleanVector(29741)] = 69;

colorPosition[StubType.CleanVector(29744)] = 70;

colorPosition[StubType.CleanVector(29747)] = 71;

colorPosition[StubType.CleanVector(29750)] = 72;

colorPosition[StubType.CleanVector(29753)] = 73;

colorPosition[StubType.CleanVector(29756)] = 74;

colorPosition[StubType.CleanVector(29759)] = 75;

colorPosition[StubType.CleanVector(29762)] = 76;

colorPosition[StubType.CleanVector(29765)] = 77;

colorPosition[StubType.CleanVector(29768)] = 78;

colorPosition[StubType.CleanVector(29771)] = 79;

colorPosition[StubType.CleanVector(29774)] = 80;

colorPosition[StubType.CleanVector(29777)] = 81;

colorPosition[StubType.CleanVector(29780)] = 82;

colorPosition[StubType.CleanVector(29783)] = 83;

colorPosition[StubType.CleanVector(29786)] = 84;

colorPosition[StubType.CleanVector(29789)] = 85;

colorPosition[StubType.CleanVector(29792)] = 86;

colorPosition[StubType.CleanVector(29795)] = 87;

colorPosition[StubType.CleanVector(29798)] = 88;

colorPosition[StubType.CleanVector(29801)] = 89;

colorPosition[StubType.CleanVector(29804)] = 90;

colorPosition[StubType.CleanVector(29807)] = 91;

colorPosition[StubType.CleanVector(29826)] = 92;

colorPosition[StubType.CleanVector(29833)] = 93;

colorPosition[StubType.CleanVector(29854)] = 94;

// First of seven writes for CleanVector(30225), at 95, 97, 109, 111, 112, 117 and 125. Only 125
// remains after the method finishes.
colorPosition[StubType.CleanVector(30225)] = 95;

colorPosition[StubType.CleanVector(36199)] = 96;

colorPosition[StubType.CleanVector(30225)] = 97;

colorPosition[StubType.CleanVector(30238)] = 98;

colorPosition[StubType.CleanVector(29946)] = 99;

colorPosition[StubType.CleanVector(30267)] = 100;

colorPosition[StubType.CleanVector(30348)] = 101;

colorPosition[StubType.CleanVector(30145)] = 102;

colorPosition[StubType.CleanVector(30158)] = 103;

colorPosition[StubType.CleanVector(30435)] = 104;

colorPosition[StubType.CleanVector(30365)] = 105;

colorPosition[StubType.CleanVector(31459)] = 106;

colorPosition[StubType.CleanVector(30066)] = 107;

colorPosition[StubType.CleanVector(30667)] = 108;

colorPosition[StubType.CleanVector(30225)] = 109;

colorPosition[StubType.CleanVector(31572)] = 110;

colorPosition[StubType.CleanVector(30225)] = 111;

colorPosition[StubType.CleanVector(30225)] = 112;

colorPosition[StubType.CleanVector(29710)] = 113;

colorPosition[StubType.CleanVector(29209)] = 114;

colorPosition[StubType.CleanVector(30014)] = 115;

colorPosition[StubType.CleanVector(30292)] = 116;

colorPosition[StubType.CleanVector(30225)] = 117;

colorPosition[StubType.CleanVector(30132)] = 118;

colorPosition[StubType.CleanVector(30600)] = 119;

colorPosition[StubType.CleanVector(30456)] = 120;

colorPosition[StubType.CleanVector(30820)] = 121;

colorPosition[StubType.CleanVector(31924)] = 122;

colorPosition[StubType.CleanVector(30093)] = 123;

colorPosition[StubType.CleanVector(30745)] = 124;

// The last write for CleanVector(30225), so lookups of that key return 125 here too.
colorPosition[StubType.CleanVector(30225)] = 125;

colorPosition[StubType.CleanVector(32037)] = 126;

colorPosition[StubType.CleanVector(31553)] = 127;

colorPosition[StubType.CleanVector(29875)] = 128;

colorPosition[StubType.CleanVector(29896)] = 129;

colorPosition[StubType.CleanVector(29905)] = 130;

colorPosition[StubType.CleanVector(29974)] = 131;

colorPosition[StubType.CleanVector(29939)] = 132;

colorPosition[StubType.CleanVector(30925)] = 133;

colorPosition[StubType.CleanVector(29959)] = 134;

colorPosition[StubType.CleanVector(30510)] = 135;

colorPosition[StubType.CleanVector(31101)] = 136;

colorPosition[StubType.CleanVector(30618)] = 137;

colorPosition[StubType.CleanVector(30039)] = 138;

colorPosition[StubType.CleanVector(30794)] = 139;

// This overwrite gives the CleanVector(29307) key the index 140 in colorPosition, the same result
// as in queryHandle.
colorPosition[StubType.CleanVector(29307)] = 140;

colorPosition[StubType.CleanVector(31018)] = 141;

colorPosition[StubType.CleanVector(30467)] = 142;

colorPosition[StubType.CleanVector(30944)] = 143;

colorPosition[StubType.CleanVector(30861)] = 144;

colorPosition[StubType.CleanVector(30995)] = 145;

colorPosition[StubType.CleanVector(31074)] = 146;

colorPosition[StubType.CleanVector(30424)] = 147;

colorPosition[StubType.CleanVector(30815)] = 148;

colorPosition[StubType.CleanVector(30206)] = 149;

colorPosition[StubType.CleanVector(30177)] = 150;

colorPosition[StubType.CleanVector(30536)] = 151;

colorPosition[StubType.CleanVector(30771)] = 152;

colorPosition[StubType.CleanVector(30672)] = 153;

colorPosition[StubType.CleanVector(30319)] = 154;

colorPosition[StubType.CleanVector(30891)] = 155;

colorPosition[StubType.CleanVector(30846)] = 156;

colorPosition[StubType.CleanVector(30968)] = 157;

colorPosition[StubType.CleanVector(30388)] = 158;

colorPosition[StubType.CleanVector(31175)] = 159;

colorPosition[StubType.CleanVector(31120)] = 160;

colorPosition[StubType.CleanVector(31133)] = 161;

colorPosition[StubType.CleanVector(31199)] = 162;

colorPosition[StubType.CleanVector(31156)] = 163;

colorPosition[StubType.CleanVector(31188)] = 164;

colorPosition[StubType.CleanVector(30613)] = 165;

colorPosition[StubType.CleanVector(31212)] = 166;

colorPosition[StubType.CleanVector(31284)] = 167;

colorPosition[StubType.CleanVector(31229)] = 168;

colorPosition[StubType.CleanVector(31242)] = 169;

colorPosition[StubType.CleanVector(31265)] = 170;

colorPosition[StubType.CleanVector(31352)] = 171;

colorPosition[StubType.CleanVector(31297)] = 172;

colorPosition[StubType.CleanVector(31310)] = 173;

colorPosition[StubType.CleanVector(31333)] = 174;

colorPosition[StubType.CleanVector(30839)] = 175;

colorPosition[StubType.CleanVector(31365)] = 176;

colorPosition[StubType.CleanVector(31433)] = 177;

colorPosition[StubType.CleanVector(31378)] = 178;

colorPosition[StubType.CleanVector(31391)] = 179;

colorPosition[StubType.CleanVector(31446)] = 180;

colorPosition[StubType.CleanVector(31414)] = 181;

colorPosition[StubType.CleanVector(31057)] = 182;

colorPosition[StubType.CleanVector(30654)] = 183;

colorPosition[StubType.CleanVector(31527)] = 184;

colorPosition[StubType.CleanVector(31472)] = 185;

colorPosition[StubType.CleanVector(31485)] = 186;

colorPosition[StubType.CleanVector(31508)] = 187;

colorPosition[StubType.CleanVector(31540)] = 188;

colorPosition[StubType.CleanVector(30880)] = 189;

colorPosition[StubType.CleanVector(30750)] = 190;

colorPosition[StubType.CleanVector(31640)] = 191;

colorPosition[StubType.CleanVector(31585)] = 192;

colorPosition[StubType.CleanVector(31598)] = 193;

colorPosition[StubType.CleanVector(31664)] = 194;

colorPosition[StubType.CleanVector(31621)] = 195;

colorPosition[StubType.CleanVector(31653)] = 196;

colorPosition[StubType.CleanVector(30697)] = 197;

colorPosition[StubType.CleanVector(31677)] = 198;

colorPosition[StubType.CleanVector(31749)] = 199;

colorPosition[StubType.CleanVector(31694)] = 200;

colorPosition[StubType.CleanVector(31707)] = 201;

colorPosition[StubType.CleanVector(31730)] = 202;

colorPosition[StubType.CleanVector(31817)] = 203;

colorPosition[StubType.CleanVector(31762)] = 204;

colorPosition[StubType.CleanVector(31775)] = 205;

colorPosition[StubType.CleanVector(31798)] = 206;

colorPosition[StubType.CleanVector(31050)] = 207;

colorPosition[StubType.CleanVector(31830)] = 208;

colorPosition[StubType.CleanVector(31898)] = 209;

colorPosition[StubType.CleanVector(31843)] = 210;

colorPosition[StubType.CleanVector(31856)] = 211;

colorPosition[StubType.CleanVector(31911)] = 212;

colorPosition[StubType.CleanVector(31879)] = 213;

colorPosition[StubType.CleanVector(30912)] = 214;

colorPosition[StubType.CleanVector(30732)] = 215;

colorPosition[StubType.CleanVector(31992)] = 216;

colorPosition[StubType.CleanVector(31937)] = 217;

colorPosition[StubType.CleanVector(31950)] = 218;

colorPosition[StubType.CleanVector(31973)] = 219;

colorPosition[StubType.CleanVector(32005)] = 220;

colorPosition[StubType.CleanVector(30957)] = 221;

colorPosition[StubType.CleanVector(32018)] = 222;
        }
    }
}
