/*
 * Builds a lookup table that maps strings returned by PaneStack.CloneDirectory to the integers 0
 * through 222, and stores it in the static timerLength field of DialogCollection. The single
 * method, DetachStub, swaps in a fresh dictionary and then fills it with one indexer assignment
 * per integer, in ascending order of value. Each key comes from a call to CloneDirectory, so the
 * table's contents depend on what that method returns when DetachStub runs. Code that reads
 * timerLength sees only what the latest call produced.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
    internal partial class DialogCollection : PluginResolver
    {
        /// <summary>
        /// Static, parameterless and returning nothing, it works only through the shared
        /// timerLength field, so callers get the result by reading that field afterwards. Each call
        /// makes 223 calls to CloneDirectory plus the dictionary inserts, and a repeated call
        /// rebuilds the whole table rather than updating it.
        /// </summary>
        private static void DetachStub()
        {
            // Assigning a new instance drops any earlier table, so entries from a previous run
            // never carry over. The dictionary uses the default string comparer, which compares
            // keys ordinally and case-sensitively. The field is set before any entry is added, so
            // code on another thread that reads timerLength while this method runs can see an
            // incomplete table.
            timerLength = new Dictionary<string, int>();
            // Every row uses the indexer setter rather than Add, so a key that is already present
            // has its value replaced instead of raising ArgumentException, and the last assignment
            // for a given string wins. A null key would still throw ArgumentNullException, which
            // stops the fill partway and leaves the rows already written in the new dictionary.
            timerLength[PaneStack.CloneDirectory(29100)] = 0;
            // Each value is a literal tied to its row, so inserting or removing a row renumbers
            // nothing; the integers after it must be edited by hand to stay consecutive.
            timerLength[PaneStack.CloneDirectory(29111)] = 1;
            timerLength[PaneStack.CloneDirectory(29124)] = 2;
            timerLength[PaneStack.CloneDirectory(29141)] = 3;
            timerLength[PaneStack.CloneDirectory(29162)] = 4;
            timerLength[PaneStack.CloneDirectory(29175)] = 5;
            timerLength[PaneStack.CloneDirectory(29190)] = 6;
            timerLength[PaneStack.CloneDirectory(29991)] = 7;
            timerLength[PaneStack.CloneDirectory(29230)] = 8;
            timerLength[PaneStack.CloneDirectory(29249)] = 9;
            timerLength[PaneStack.CloneDirectory(29270)] = 10;
            timerLength[PaneStack.CloneDirectory(29287)] = 11;
            timerLength[PaneStack.CloneDirectory(29296)] = 12;
            // The argument 29307 is passed again for value 140 further down; if both calls return
            // equal strings, this entry's 13 is overwritten and the key ends up mapped to 140.
            timerLength[PaneStack.CloneDirectory(29307)] = 13;
            timerLength[PaneStack.CloneDirectory(29320)] = 14;
            timerLength[PaneStack.CloneDirectory(29333)] = 15;
            timerLength[PaneStack.CloneDirectory(29344)] = 16;
            timerLength[PaneStack.CloneDirectory(29353)] = 17;
            timerLength[PaneStack.CloneDirectory(29360)] = 18;
            timerLength[PaneStack.CloneDirectory(29367)] = 19;
            timerLength[PaneStack.CloneDirectory(29378)] = 20;
            timerLength[PaneStack.CloneDirectory(29387)] = 21;
            timerLength[PaneStack.CloneDirectory(29396)] = 22;
            timerLength[PaneStack.CloneDirectory(29403)] = 23;
            timerLength[PaneStack.CloneDirectory(29414)] = 24;
            timerLength[PaneStack.CloneDirectory(29425)] = 25;
            timerLength[PaneStack.CloneDirectory(29434)] = 26;
            timerLength[PaneStack.CloneDirectory(29445)] = 27;
            timerLength[PaneStack.CloneDirectory(29464)] = 28;
            timerLength[PaneStack.CloneDirectory(29473)] = 29;
            timerLength[PaneStack.CloneDirectory(29484)] = 30;
            timerLength[PaneStack.CloneDirectory(29499)] = 31;
            timerLength[PaneStack.CloneDirectory(29516)] = 32;
            // From here through value 59, the arguments rise in steps of three, from 29521 to
            // 29599, one argument for each consecutive value.
            timerLength[PaneStack.CloneDirectory(29521)] = 33;
            timerLength[PaneStack.CloneDirectory(29524)] = 34;
            timerLength[PaneStack.CloneDirectory(29527)] = 35;
            timerLength[PaneStack.CloneDirectory(29530)] = 36;
            timerLength[PaneStack.CloneDirectory(29533)] = 37;
            timerLength[PaneStack.CloneDirectory(29536)] = 38;
            timerLength[PaneStack.CloneDirectory(29539)] = 39;
            timerLength[PaneStack.CloneDirectory(29542)] = 40;
            timerLength[PaneStack.CloneDirectory(29545)] = 41;
            timerLength[PaneStack.CloneDirectory(29548)] = 42;
            timerLength[PaneStack.CloneDirectory(29551)] = 43;
            timerLength[PaneStack.CloneDirectory(29554)] = 44;
            timerLength[PaneStack.CloneDirectory(29557)] = 45;
            timerLength[PaneStack.CloneDirectory(29560)] = 46;
            timerLength[PaneStack.CloneDirectory(29563)] = 47;
            timerLength[PaneStack.CloneDirectory(29566)] = 48;
            timerLength[PaneStack.CloneDirectory(29569)] = 49;
            timerLength[PaneStack.CloneDirectory(29572)] = 50;
            timerLength[PaneStack.CloneDirectory(29575)] = 51;
            timerLength[PaneStack.CloneDirectory(29578)] = 52;
            timerLength[PaneStack.CloneDirectory(29581)] = 53;
            timerLength[PaneStack.CloneDirectory(29584)] = 54;
            timerLength[PaneStack.CloneDirectory(29587)] = 55;
            timerLength[PaneStack.CloneDirectory(29590)] = 56;
            timerLength[PaneStack.CloneDirectory(29593)] = 57;
            timerLength[PaneStack.CloneDirectory(29596)] = 58;
            timerLength[PaneStack.CloneDirectory(29599)] = 59;
            timerLength[PaneStack.CloneDirectory(29622)] = 60;
            timerLength[PaneStack.CloneDirectory(29641)] = 61;
            timerLength[PaneStack.CloneDirectory(29666)] = 62;
            timerLength[PaneStack.CloneDirectory(29689)] = 63;
            // The value 64 comes only from this row's literal; the argument being larger than its
            // neighbours has no effect on the number assigned.
            timerLength[PaneStack.CloneDirectory(30413)] = 64;
            // A second evenly spaced run starts here: arguments 29729 through 29807, again three
            // apart, map to values 65 through 91.
            timerLength[PaneStack.CloneDirectory(29729)] = 65;
            timerLength[PaneStack.CloneDirectory(29732)] = 66;
            timerLength[PaneStack.CloneDirectory(29735)] = 67;
            timerLength[PaneStack.CloneDirectory(29738)] = 68;
            timerLength[PaneStack.CloneDirectory(29741)] = 69;
            timerLength[PaneStack.CloneDirectory(29744)] = 70;
            timerLength[PaneStack.CloneDirectory(29747)] = 71;
            timerLength[PaneStack.CloneDirectory(29750)] = 72;
            timerLength[PaneStack.CloneDirectory(29753)] = 73;
            timerLength[PaneStack.CloneDirectory(29756)] = 74;
            timerLength[PaneStack.CloneDirectory(29759)] = 75;
            timerLength[PaneStack.CloneDirectory(29762)] = 76;
            timerLength[PaneStack.CloneDirectory(29765)] = 77;
            timerLength[PaneStack.CloneDirectory(29768)] = 78;
            timerLength[PaneStack.CloneDirectory(29771)] = 79;
            timerLength[PaneStack.CloneDirectory(29774)] = 80;
            timerLength[PaneStack.CloneDirectory(29777)] = 81;
            timerLength[PaneStack.CloneDirectory(29780)] = 82;
            timerLength[PaneStack.CloneDirectory(29783)] = 83;
            timerLength[PaneStack.CloneDirectory(29786)] = 84;
            timerLength[PaneStack.CloneDirectory(29789)] = 85;
            timerLength[PaneStack.CloneDirectory(29792)] = 86;
            timerLength[PaneStack.CloneDirectory(29795)] = 87;
            timerLength[PaneStack.CloneDirectory(29798)] = 88;
            timerLength[PaneStack.CloneDirectory(29801)] = 89;
            timerLength[PaneStack.CloneDirectory(29804)] = 90;
            timerLength[PaneStack.CloneDirectory(29807)] = 91;
            timerLength[PaneStack.CloneDirectory(29826)] = 92;
            timerLength[PaneStack.CloneDirectory(29833)] = 93;
            timerLength[PaneStack.CloneDirectory(29854)] = 94;
            // The argument 30225 recurs for values 97, 109, 111, 112, 117 and 125. If
            // CloneDirectory returns the same string each time, the key is rewritten six more
            // times and ends mapped to 125, so a lookup never yields 95, 97, 109, 111, 112 or 117
            // for it.
            timerLength[PaneStack.CloneDirectory(30225)] = 95;
            timerLength[PaneStack.CloneDirectory(36199)] = 96;
            timerLength[PaneStack.CloneDirectory(30225)] = 97;
            timerLength[PaneStack.CloneDirectory(30238)] = 98;
            timerLength[PaneStack.CloneDirectory(29946)] = 99;
            timerLength[PaneStack.CloneDirectory(30267)] = 100;
            timerLength[PaneStack.CloneDirectory(30348)] = 101;
            timerLength[PaneStack.CloneDirectory(30145)] = 102;
            timerLength[PaneStack.CloneDirectory(30158)] = 103;
            timerLength[PaneStack.CloneDirectory(30435)] = 104;
            timerLength[PaneStack.CloneDirectory(30365)] = 105;
            timerLength[PaneStack.CloneDirectory(31459)] = 106;
            timerLength[PaneStack.CloneDirectory(30066)] = 107;
            timerLength[PaneStack.CloneDirectory(30667)] = 108;
            timerLength[PaneStack.CloneDirectory(30225)] = 109;
            timerLength[PaneStack.CloneDirectory(31572)] = 110;
            timerLength[PaneStack.CloneDirectory(30225)] = 111;
            timerLength[PaneStack.CloneDirectory(30225)] = 112;
            timerLength[PaneStack.CloneDirectory(29710)] = 113;
            timerLength[PaneStack.CloneDirectory(29209)] = 114;
            timerLength[PaneStack.CloneDirectory(30014)] = 115;
            timerLength[PaneStack.CloneDirectory(30292)] = 116;
            timerLength[PaneStack.CloneDirectory(30225)] = 117;
            timerLength[PaneStack.CloneDirectory(30132)] = 118;
            timerLength[PaneStack.CloneDirectory(30600)] = 119;
            timerLength[PaneStack.CloneDirectory(30456)] = 120;
            timerLength[PaneStack.CloneDirectory(30820)] = 121;
            timerLength[PaneStack.CloneDirectory(31924)] = 122;
            timerLength[PaneStack.CloneDirectory(30093)] = 123;
            timerLength[PaneStack.CloneDirectory(30745)] = 124;
            // This is the last row passing 30225; if equal arguments give equal strings, 125 is
            // the value that key keeps once the method returns.
            timerLength[PaneStack.CloneDirectory(30225)] = 125;
            timerLength[PaneStack.CloneDirectory(32037)] = 126;
            timerLength[PaneStack.CloneDirectory(31553)] = 127;
            // Through the rest of the table the arguments are not ordered by value, so the integer
            // for a given argument can be found only by finding its row.
            timerLength[PaneStack.CloneDirectory(29875)] = 128;
            timerLength[PaneStack.CloneDirectory(29896)] = 129;
            timerLength[PaneStack.CloneDirectory(29905)] = 130;
            timerLength[PaneStack.CloneDirectory(29974)] = 131;
            timerLength[PaneStack.CloneDirectory(29939)] = 132;
            timerLength[PaneStack.CloneDirectory(30925)] = 133;
            timerLength[PaneStack.CloneDirectory(29959)] = 134;
            timerLength[PaneStack.CloneDirectory(30510)] = 135;
            timerLength[PaneStack.CloneDirectory(31101)] = 136;
            timerLength[PaneStack.CloneDirectory(30618)] = 137;
            timerLength[PaneStack.CloneDirectory(30039)] = 138;
            timerLength[PaneStack.CloneDirectory(30794)] = 139;
            // This row reuses the argument from value 13; if the two calls return equal strings,
            // 140 replaces 13 for that key.
            timerLength[PaneStack.CloneDirectory(29307)] = 140;
            timerLength[PaneStack.CloneDirectory(31018)] = 141;
            timerLength[PaneStack.CloneDirectory(30467)] = 142;
            timerLength[PaneStack.CloneDirectory(30944)] = 143;
            timerLength[PaneStack.CloneDirectory(30861)] = 144;
            timerLength[PaneStack.CloneDirectory(30995)] = 145;
            timerLength[PaneStack.CloneDirectory(31074)] = 146;
            timerLength[PaneStack.CloneDirectory(30424)] = 147;
            timerLength[PaneStack.CloneDirectory(30815)] = 148;
            timerLength[PaneStack.CloneDirectory(30206)] = 149;
            timerLength[PaneStack.CloneDirectory(30177)] = 150;
            timerLength[PaneStack.CloneDirectory(30536)] = 151;
            timerLength[PaneStack.CloneDirectory(30771)] = 152;
            timerLength[PaneStack.CloneDirectory(30672)] = 153;
            timerLength[PaneStack.CloneDirectory(30319)] = 154;
            timerLength[PaneStack.CloneDirectory(30891)] = 155;
            timerLength[PaneStack.CloneDirectory(30846)] = 156;
            timerLength[PaneStack.CloneDirectory(30968)] = 157;
            timerLength[PaneStack.CloneDirectory(30388)] = 158;
            timerLength[PaneStack.CloneDirectory(31175)] = 159;
            timerLength[PaneStack.CloneDirectory(31120)] = 160;
            timerLength[PaneStack.CloneDirectory(31133)] = 161;
            timerLength[PaneStack.CloneDirectory(31199)] = 162;
            timerLength[PaneStack.CloneDirectory(31156)] = 163;
            timerLength[PaneStack.CloneDirectory(31188)] = 164;
            timerLength[PaneStack.CloneDirectory(30613)] = 165;
            timerLength[PaneStack.CloneDirectory(31212)] = 166;
            timerLength[PaneStack.CloneDirectory(31284)] = 167;
            timerLength[PaneStack.CloneDirectory(31229)] = 168;
            timerLength[PaneStack.CloneDirectory(31242)] = 169;
            timerLength[PaneStack.CloneDirectory(31265)] = 170;
            timerLength[PaneStack.CloneDirectory(31352)] = 171;
            timerLength[PaneStack.CloneDirectory(31297)] = 172;
            timerLength[PaneStack.CloneDirectory(31310)] = 173;
            timerLength[PaneStack.CloneDirectory(31333)] = 174;
            timerLength[PaneStack.CloneDirectory(30839)] = 175;
            timerLength[PaneStack.CloneDirectory(31365)] = 176;
            timerLength[PaneStack.CloneDirectory(31433)] = 177;
            timerLength[PaneStack.CloneDirectory(31378)] = 178;
            timerLength[PaneStack.CloneDirectory(31391)] = 179;
            timerLength[PaneStack.CloneDirectory(31446)] = 180;
            timerLength[PaneStack.CloneDirectory(31414)] = 181;
            timerLength[PaneStack.CloneDirectory(31057)] = 182;
            timerLength[PaneStack.CloneDirectory(30654)] = 183;
            timerLength[PaneStack.CloneDirectory(31527)] = 184;
            timerLength[PaneStack.CloneDirectory(31472)] = 185;
            timerLength[PaneStack.CloneDirectory(31485)] = 186;
            timerLength[PaneStack.CloneDirectory(31508)] = 187;
            timerLength[PaneStack.CloneDirectory(31540)] = 188;
            timerLength[PaneStack.CloneDirectory(30880)] = 189;
            timerLength[PaneStack.CloneDirectory(30750)] = 190;
            timerLength[PaneStack.CloneDirectory(31640)] = 191;
            timerLength[PaneStack.CloneDirectory(31585)] = 192;
            timerLength[PaneStack.CloneDirectory(31598)] = 193;
            timerLength[PaneStack.CloneDirectory(31664)] = 194;
            timerLength[PaneStack.CloneDirectory(31621)] = 195;
            timerLength[PaneStack.CloneDirectory(31653)] = 196;
            timerLength[PaneStack.CloneDirectory(30697)] = 197;
            timerLength[PaneStack.CloneDirectory(31677)] = 198;
            timerLength[PaneStack.CloneDirectory(31749)] = 199;
            timerLength[PaneStack.CloneDirectory(31694)] = 200;
            timerLength[PaneStack.CloneDirectory(31707)] = 201;
            timerLength[PaneStack.CloneDirectory(31730)] = 202;
            timerLength[PaneStack.CloneDirectory(31817)] = 203;
            timerLength[PaneStack.CloneDirectory(31762)] = 204;
            timerLength[PaneStack.CloneDirectory(31775)] = 205;
            timerLength[PaneStack.CloneDirectory(31798)] = 206;
            timerLength[PaneStack.CloneDirectory(31050)] = 207;
            timerLength[PaneStack.CloneDirectory(31830)] = 208;
            timerLength[PaneStack.CloneDirectory(31898)] = 209;
            timerLength[PaneStack.CloneDirectory(31843)] = 210;
            timerLength[PaneStack.CloneDirectory(31856)] = 211;
            timerLength[PaneStack.CloneDirectory(31911)] = 212;
            timerLength[PaneStack.CloneDirectory(31879)] = 213;
            timerLength[PaneStack.CloneDirectory(30912)] = 214;
            timerLength[PaneStack.CloneDirectory(30732)] = 215;
            timerLength[PaneStack.CloneDirectory(31992)] = 216;
            timerLength[PaneStack.CloneDirectory(31937)] = 217;
            timerLength[PaneStack.CloneDirectory(31950)] = 218;
            timerLength[PaneStack.CloneDirectory(31973)] = 219;
            timerLength[PaneStack.CloneDirectory(32005)] = 220;
            timerLength[PaneStack.CloneDirectory(30957)] = 221;
            // This is the final row: the values run without gaps from 0 to 222, giving 223
            // assignments. With the repeated arguments 30225 and 29307, and assuming equal
            // arguments yield equal strings, at most 216 distinct keys remain. Any value whose key
            // was later reassigned is absent from the finished table.
            timerLength[PaneStack.CloneDirectory(32018)] = 222;
        }
    }
}
