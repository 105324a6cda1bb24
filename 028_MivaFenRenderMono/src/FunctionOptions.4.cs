/*
 * Builds a lookup in the static field filterPosition that maps strings to position numbers 0
 * through 222, assigned in the order the statements are written. Each key is the string that
 * TreeNodeList.DisposeToolbox returns for an integer argument. Each value is the statement's place
 * in the sequence and is not computed from that argument. Because entries are written through the
 * indexer, statement order decides which value a repeated key keeps. The table is built into a new
 * dictionary on each call to DeleteTextFile, which then replaces the previous one.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal partial class FunctionOptions : FileSite
    {
        /// <summary>
        /// Static and parameterless, so it works only on static state: it replaces filterPosition
        /// and fills it, and returns nothing. A second call discards everything the earlier table
        /// held, including entries other code added to it after the earlier call. The new table
        /// comes out the same as before as long as DisposeToolbox returns the same strings for the
        /// same arguments.
        /// </summary>
        static void DeleteTextFile()
        {
            // A new dictionary is assigned before any entry is written, so the statements below
            // start from an empty map and never merge into the table from an earlier call. It uses
            // the default string comparer, which is ordinal and case-sensitive, so two strings
            // that differ only in letter case become separate keys. Code that kept a reference to
            // the old dictionary still holds that old object, without these entries.
            filterPosition = new Dictionary<string, int>();
            // Every statement uses the indexer setter, not Add, so a key that is already present
            // gets its value replaced and no exception is raised. A null key from DisposeToolbox
            // would still throw ArgumentNullException. That would stop the build partway, with
            // filterPosition already pointing at the new dictionary and holding only the entries
            // written before the failure.
            filterPosition[TreeNodeList.DisposeToolbox(29100)] = 0;
            // Only the stored value carries the position, and it rises by one with each statement:
            // argument 29100 gets 0, 29111 gets 1, and 29124 gets 2. The arguments follow no step
            // that the values depend on, so adding or removing an entry in the middle means
            // renumbering every value after it.
            filterPosition[TreeNodeList.DisposeToolbox(29111)] = 1;
            filterPosition[TreeNodeList.DisposeToolbox(29124)] = 2;
            filterPosition[TreeNodeList.DisposeToolbox(29141)] = 3;
            filterPosition[TreeNodeList.DisposeToolbox(29162)] = 4;
            filterPosition[TreeNodeList.DisposeToolbox(29175)] = 5;
            filterPosition[TreeNodeList.DisposeToolbox(29190)] = 6;
            filterPosition[TreeNodeList.DisposeToolbox(29991)] = 7;
            filterPosition[TreeNodeList.DisposeToolbox(29230)] = 8;
            filterPosition[TreeNodeList.DisposeToolbox(29249)] = 9;
            filterPosition[TreeNodeList.DisposeToolbox(29270)] = 10;
            filterPosition[TreeNodeList.DisposeToolbox(29287)] = 11;
            filterPosition[TreeNodeList.DisposeToolbox(29296)] = 12;
            filterPosition[TreeNodeList.DisposeToolbox(29307)] = 13;
            filterPosition[TreeNodeList.DisposeToolbox(29320)] = 14;
            filterPosition[TreeNodeList.DisposeToolbox(29333)] = 15;
            filterPosition[TreeNodeList.DisposeToolbox(29344)] = 16;
            filterPosition[TreeNodeList.DisposeToolbox(29353)] = 17;
            filterPosition[TreeNodeList.DisposeToolbox(29360)] = 18;
            filterPosition[TreeNodeList.DisposeToolbox(29367)] = 19;
            filterPosition[TreeNodeList.DisposeToolbox(29378)] = 20;
            filterPosition[TreeNodeList.DisposeToolbox(29387)] = 21;
            filterPosition[TreeNodeList.DisposeToolbox(29396)] = 22;
            filterPosition[TreeNodeList.DisposeToolbox(29403)] = 23;
            filterPosition[TreeNodeList.DisposeToolbox(29414)] = 24;
            filterPosition[TreeNodeList.DisposeToolbox(29425)] = 25;
            filterPosition[TreeNodeList.DisposeToolbox(29434)] = 26;
            filterPosition[TreeNodeList.DisposeToolbox(29445)] = 27;
            filterPosition[TreeNodeList.DisposeToolbox(29464)] = 28;
            filterPosition[TreeNodeList.DisposeToolbox(29473)] = 29;
            filterPosition[TreeNodeList.DisposeToolbox(29484)] = 30;
            filterPosition[TreeNodeList.DisposeToolbox(29499)] = 31;
            // Moving a statement changes the value its key receives, because values are written
            // out by hand and not taken from a counter. If two statements produce the same key,
            // the one further down decides what a lookup returns.
            filterPosition[TreeNodeList.DisposeToolbox(29516)] = 32;
            filterPosition[TreeNodeList.DisposeToolbox(29521)] = 33;
            filterPosition[TreeNodeList.DisposeToolbox(29524)] = 34;
            filterPosition[TreeNodeList.DisposeToolbox(29527)] = 35;
            filterPosition[TreeNodeList.DisposeToolbox(29530)] = 36;
            filterPosition[TreeNodeList.DisposeToolbox(29533)] = 37;
            filterPosition[TreeNodeList.DisposeToolbox(29536)] = 38;
            filterPosition[TreeNodeList.DisposeToolbox(29539)] = 39;
            filterPosition[TreeNodeList.DisposeToolbox(29542)] = 40;
            filterPosition[TreeNodeList.DisposeToolbox(29545)] = 41;
            filterPosition[TreeNodeList.DisposeToolbox(29548)] = 42;
            filterPosition[TreeNodeList.DisposeToolbox(29551)] = 43;
            filterPosition[TreeNodeList.DisposeToolbox(29554)] = 44;
            filterPosition[TreeNodeList.DisposeToolbox(29557)] = 45;
            filterPosition[TreeNodeList.DisposeToolbox(29560)] = 46;
            filterPosition[TreeNodeList.DisposeToolbox(29563)] = 47;
            filterPosition[TreeNodeList.DisposeToolbox(29566)] = 48;
            filterPosition[TreeNodeList.DisposeToolbox(29569)] = 49;
            filterPosition[TreeNodeList.DisposeToolbox(29572)] = 50;
            filterPosition[TreeNodeList.DisposeToolbox(29575)] = 51;
            filterPosition[TreeNodeList.DisposeToolbox(29578)] = 52;
            filterPosition[TreeNodeList.DisposeToolbox(29581)] = 53;
            filterPosition[TreeNodeList.DisposeToolbox(29584)] = 54;
            filterPosition[TreeNodeList.DisposeToolbox(29587)] = 55;
            filterPosition[TreeNodeList.DisposeToolbox(29590)] = 56;
            filterPosition[TreeNodeList.DisposeToolbox(29593)] = 57;
            filterPosition[TreeNodeList.DisposeToolbox(29596)] = 58;
            filterPosition[TreeNodeList.DisposeToolbox(29599)] = 59;
            filterPosition[TreeNodeList.DisposeToolbox(29622)] = 60;
            filterPosition[TreeNodeList.DisposeToolbox(29641)] = 61;
            filterPosition[TreeNodeList.DisposeToolbox(29666)] = 62;
            filterPosition[TreeNodeList.DisposeToolbox(29689)] = 63;
            filterPosition[TreeNodeList.DisposeToolbox(30413)] = 64;
            filterPosition[TreeNodeList.DisposeToolbox(29729)] = 65;
            filterPosition[TreeNodeList.DisposeToolbox(29732)] = 66;
            filterPosition[TreeNodeList.DisposeToolbox(29735)] = 67;
            filterPosition[TreeNodeList.DisposeToolbox(29738)] = 68;
            filterPosition[TreeNodeList.DisposeToolbox(29741)] = 69;
            filterPosition[TreeNodeList.DisposeToolbox(29744)] = 70;
            filterPosition[TreeNodeList.DisposeToolbox(29747)] = 71;
            filterPosition[TreeNodeList.DisposeToolbox(29750)] = 72;
            filterPosition[TreeNodeList.DisposeToolbox(29753)] = 73;
            filterPosition[TreeNodeList.DisposeToolbox(29756)] = 74;
            filterPosition[TreeNodeList.DisposeToolbox(29759)] = 75;
            filterPosition[TreeNodeList.DisposeToolbox(29762)] = 76;
            filterPosition[TreeNodeList.DisposeToolbox(29765)] = 77;
            filterPosition[TreeNodeList.DisposeToolbox(29768)] = 78;
            filterPosition[TreeNodeList.DisposeToolbox(29771)] = 79;
            filterPosition[TreeNodeList.DisposeToolbox(29774)] = 80;
            filterPosition[TreeNodeList.DisposeToolbox(29777)] = 81;
            filterPosition[TreeNodeList.DisposeToolbox(29780)] = 82;
            filterPosition[TreeNodeList.DisposeToolbox(29783)] = 83;
            filterPosition[TreeNodeList.DisposeToolbox(29786)] = 84;
            filterPosition[TreeNodeList.DisposeToolbox(29789)] = 85;
            filterPosition[TreeNodeList.DisposeToolbox(29792)] = 86;
            filterPosition[TreeNodeList.DisposeToolbox(29795)] = 87;
            filterPosition[TreeNodeList.DisposeToolbox(29798)] = 88;
            filterPosition[TreeNodeList.DisposeToolbox(29801)] = 89;
            filterPosition[TreeNodeList.DisposeToolbox(29804)] = 90;
            filterPosition[TreeNodeList.DisposeToolbox(29807)] = 91;
            filterPosition[TreeNodeList.DisposeToolbox(29826)] = 92;
            filterPosition[TreeNodeList.DisposeToolbox(29833)] = 93;
            filterPosition[TreeNodeList.DisposeToolbox(29854)] = 94;
            // The argument 30225 first appears here and appears again for values 97, 109, 111,
            // 112, 117 and 125. If DisposeToolbox returns the same string each time, each later
            // statement overwrites the one before. That string then ends up mapped to 125, the
            // value of its last statement. In that case 95, 97, 109, 111, 112 and 117 belong to no
            // key when this method returns.
            filterPosition[TreeNodeList.DisposeToolbox(30225)] = 95;
            filterPosition[TreeNodeList.DisposeToolbox(36199)] = 96;
            filterPosition[TreeNodeList.DisposeToolbox(30225)] = 97;
            filterPosition[TreeNodeList.DisposeToolbox(30238)] = 98;
            filterPosition[TreeNodeList.DisposeToolbox(29946)] = 99;
            filterPosition[TreeNodeList.DisposeToolbox(30267)] = 100;
            filterPosition[TreeNodeList.DisposeToolbox(30348)] = 101;
            filterPosition[TreeNodeList.DisposeToolbox(30145)] = 102;
            filterPosition[TreeNodeList.DisposeToolbox(30158)] = 103;
            filterPosition[TreeNodeList.DisposeToolbox(30435)] = 104;
            filterPosition[TreeNodeList.DisposeToolbox(30365)] = 105;
            filterPosition[TreeNodeList.DisposeToolbox(31459)] = 106;
            filterPosition[TreeNodeList.DisposeToolbox(30066)] = 107;
            filterPosition[TreeNodeList.DisposeToolbox(30667)] = 108;
            filterPosition[TreeNodeList.DisposeToolbox(30225)] = 109;
            filterPosition[TreeNodeList.DisposeToolbox(31572)] = 110;
            filterPosition[TreeNodeList.DisposeToolbox(30225)] = 111;
            filterPosition[TreeNodeList.DisposeToolbox(30225)] = 112;
            filterPosition[TreeNodeList.DisposeToolbox(29710)] = 113;
            filterPosition[TreeNodeList.DisposeToolbox(29209)] = 114;
            filterPosition[TreeNodeList.DisposeToolbox(30014)] = 115;
            filterPosition[TreeNodeList.DisposeToolbox(30292)] = 116;
            filterPosition[TreeNodeList.DisposeToolbox(30225)] = 117;
            filterPosition[TreeNodeList.DisposeToolbox(30132)] = 118;
            filterPosition[TreeNodeList.DisposeToolbox(30600)] = 119;
            filterPosition[TreeNodeList.DisposeToolbox(30456)] = 120;
            filterPosition[TreeNodeList.DisposeToolbox(30820)] = 121;
            filterPosition[TreeNodeList.DisposeToolbox(31924)] = 122;
            filterPosition[TreeNodeList.DisposeToolbox(30093)] = 123;
            filterPosition[TreeNodeList.DisposeToolbox(30745)] = 124;
            filterPosition[TreeNodeList.DisposeToolbox(30225)] = 125;
            filterPosition[TreeNodeList.DisposeToolbox(32037)] = 126;
            filterPosition[TreeNodeList.DisposeToolbox(31553)] = 127;
            // From here on, values keep rising by one per statement while the arguments jump
            // around. A lookup for a string that none of these calls produced is not in the table:
            // the indexer getter throws KeyNotFoundException for it, while TryGetValue returns
            // false and leaves its out value at 0.
            filterPosition[TreeNodeList.DisposeToolbox(29875)] = 128;
            filterPosition[TreeNodeList.DisposeToolbox(29896)] = 129;
            filterPosition[TreeNodeList.DisposeToolbox(29905)] = 130;
            filterPosition[TreeNodeList.DisposeToolbox(29974)] = 131;
            filterPosition[TreeNodeList.DisposeToolbox(29939)] = 132;
            filterPosition[TreeNodeList.DisposeToolbox(30925)] = 133;
            filterPosition[TreeNodeList.DisposeToolbox(29959)] = 134;
            filterPosition[TreeNodeList.DisposeToolbox(30510)] = 135;
            filterPosition[TreeNodeList.DisposeToolbox(31101)] = 136;
            filterPosition[TreeNodeList.DisposeToolbox(30618)] = 137;
            filterPosition[TreeNodeList.DisposeToolbox(30039)] = 138;
            filterPosition[TreeNodeList.DisposeToolbox(30794)] = 139;
            // The argument 29307 was also used for value 13. With an unchanged result from
            // DisposeToolbox, this statement replaces 13 with 140 for that key. A lookup by that
            // string then returns 140, and no key holds 13 anymore.
            filterPosition[TreeNodeList.DisposeToolbox(29307)] = 140;
            filterPosition[TreeNodeList.DisposeToolbox(31018)] = 141;
            filterPosition[TreeNodeList.DisposeToolbox(30467)] = 142;
            filterPosition[TreeNodeList.DisposeToolbox(30944)] = 143;
            filterPosition[TreeNodeList.DisposeToolbox(30861)] = 144;
            filterPosition[TreeNodeList.DisposeToolbox(30995)] = 145;
            filterPosition[TreeNodeList.DisposeToolbox(31074)] = 146;
            filterPosition[TreeNodeList.DisposeToolbox(30424)] = 147;
            filterPosition[TreeNodeList.DisposeToolbox(30815)] = 148;
            filterPosition[TreeNodeList.DisposeToolbox(30206)] = 149;
            filterPosition[TreeNodeList.DisposeToolbox(30177)] = 150;
            filterPosition[TreeNodeList.DisposeToolbox(30536)] = 151;
            filterPosition[TreeNodeList.DisposeToolbox(30771)] = 152;
            filterPosition[TreeNodeList.DisposeToolbox(30672)] = 153;
            filterPosition[TreeNodeList.DisposeToolbox(30319)] = 154;
            // Most of the remaining statements use arguments between roughly 30600 and 32040, but
            // the values continue from 155 upward without gaps. This keeps the highest value equal
            // to the number of statements minus one, whatever order the arguments take.
            filterPosition[TreeNodeList.DisposeToolbox(30891)] = 155;
            filterPosition[TreeNodeList.DisposeToolbox(30846)] = 156;
            filterPosition[TreeNodeList.DisposeToolbox(30968)] = 157;
            filterPosition[TreeNodeList.DisposeToolbox(30388)] = 158;
            filterPosition[TreeNodeList.DisposeToolbox(31175)] = 159;
            filterPosition[TreeNodeList.DisposeToolbox(31120)] = 160;
            filterPosition[TreeNodeList.DisposeToolbox(31133)] = 161;
            filterPosition[TreeNodeList.DisposeToolbox(31199)] = 162;
            filterPosition[TreeNodeList.DisposeToolbox(31156)] = 163;
            filterPosition[TreeNodeList.DisposeToolbox(31188)] = 164;
            filterPosition[TreeNodeList.DisposeToolbox(30613)] = 165;
            filterPosition[TreeNodeList.DisposeToolbox(31212)] = 166;
            filterPosition[TreeNodeList.DisposeToolbox(31284)] = 167;
            filterPosition[TreeNodeList.DisposeToolbox(31229)] = 168;
            filterPosition[TreeNodeList.DisposeToolbox(31242)] = 169;
            filterPosition[TreeNodeList.DisposeToolbox(31265)] = 170;
            filterPosition[TreeNodeList.DisposeToolbox(31352)] = 171;
            filterPosition[TreeNodeList.DisposeToolbox(31297)] = 172;
            filterPosition[TreeNodeList.DisposeToolbox(31310)] = 173;
            filterPosition[TreeNodeList.DisposeToolbox(31333)] = 174;
            filterPosition[TreeNodeList.DisposeToolbox(30839)] = 175;
            filterPosition[TreeNodeList.DisposeToolbox(31365)] = 176;
            filterPosition[TreeNodeList.DisposeToolbox(31433)] = 177;
            filterPosition[TreeNodeList.DisposeToolbox(31378)] = 178;
            filterPosition[TreeNodeList.DisposeToolbox(31391)] = 179;
            filterPosition[TreeNodeList.DisposeToolbox(31446)] = 180;
            filterPosition[TreeNodeList.DisposeToolbox(31414)] = 181;
            filterPosition[TreeNodeList.DisposeToolbox(31057)] = 182;
            filterPosition[TreeNodeList.DisposeToolbox(30654)] = 183;
            filterPosition[TreeNodeList.DisposeToolbox(31527)] = 184;
            filterPosition[TreeNodeList.DisposeToolbox(31472)] = 185;
            filterPosition[TreeNodeList.DisposeToolbox(31485)] = 186;
            filterPosition[TreeNodeList.DisposeToolbox(31508)] = 187;
            filterPosition[TreeNodeList.DisposeToolbox(31540)] = 188;
            filterPosition[TreeNodeList.DisposeToolbox(30880)] = 189;
            filterPosition[TreeNodeList.DisposeToolbox(30750)] = 190;
            filterPosition[TreeNodeList.DisposeToolbox(31640)] = 191;
            filterPosition[TreeNodeList.DisposeToolbox(31585)] = 192;
            filterPosition[TreeNodeList.DisposeToolbox(31598)] = 193;
            filterPosition[TreeNodeList.DisposeToolbox(31664)] = 194;
            filterPosition[TreeNodeList.DisposeToolbox(31621)] = 195;
            filterPosition[TreeNodeList.DisposeToolbox(31653)] = 196;
            filterPosition[TreeNodeList.DisposeToolbox(30697)] = 197;
            filterPosition[TreeNodeList.DisposeToolbox(31677)] = 198;
            filterPosition[TreeNodeList.DisposeToolbox(31749)] = 199;
            filterPosition[TreeNodeList.DisposeToolbox(31694)] = 200;
            filterPosition[TreeNodeList.DisposeToolbox(31707)] = 201;
            filterPosition[TreeNodeList.DisposeToolbox(31730)] = 202;
            filterPosition[TreeNodeList.DisposeToolbox(31817)] = 203;
            filterPosition[TreeNodeList.DisposeToolbox(31762)] = 204;
            filterPosition[TreeNodeList.DisposeToolbox(31775)] = 205;
            filterPosition[TreeNodeList.DisposeToolbox(31798)] = 206;
            filterPosition[TreeNodeList.DisposeToolbox(31050)] = 207;
            filterPosition[TreeNodeList.DisposeToolbox(31830)] = 208;
            filterPosition[TreeNodeList.DisposeToolbox(31898)] = 209;
            filterPosition[TreeNodeList.DisposeToolbox(31843)] = 210;
            // The last statement sets 222, the highest value the table can hold. The values
            // therefore span 0 through 222, so an array indexed by them needs a length of 223. The
            // table has at most 223 entries and fewer when arguments repeat, as 30225 and 29307 do
            // and DisposeToolbox gives equal strings for equal arguments.
            filterPosition[TreeNodeList.DisposeToolbox(31856)] = 211;
            filterPosition[TreeNodeList.DisposeToolbox(31911)] = 212;
            filterPosition[TreeNodeList.DisposeToolbox(31879)] = 213;
            filterPosition[TreeNodeList.DisposeToolbox(30912)] = 214;
            filterPosition[TreeNodeList.DisposeToolbox(30732)] = 215;
            filterPosition[TreeNodeList.DisposeToolbox(31992)] = 216;
            filterPosition[TreeNodeList.DisposeToolbox(31937)] = 217;
            filterPosition[TreeNodeList.DisposeToolbox(31950)] = 218;
            filterPosition[TreeNodeList.DisposeToolbox(31973)] = 219;
            filterPosition[TreeNodeList.DisposeToolbox(32005)] = 220;
            filterPosition[TreeNodeList.DisposeToolbox(30957)] = 221;
            filterPosition[TreeNodeList.DisposeToolbox(32018)] = 222;
        }
        
    }
}
