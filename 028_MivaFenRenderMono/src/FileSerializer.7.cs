/*
 * Fills the static userDataMap with a fixed table that maps strings to integers for the
 * FileSerializer partial class. Each key comes from GroupDictionary.PrintGroup called with an
 * integer literal. Each value is a literal index that rises by one per line, from 0 to 222. The
 * single method replaces the map as a whole, so lookups through userDataMap after it runs see only
 * these entries. The order of the assignments matters, because a key written twice keeps the value
 * of its last assignment.
 */
namespace MivaFen.Render.Mono {
    using System.Security.Permissions;
    using System.Collections.Generic;
    
    
    internal partial class FileSerializer : BitmapDictionary {
        

        /// <summary>
        /// Takes no input and returns nothing; its whole effect is the new contents of the shared
        /// static field. Each call builds a fresh map rather than adding to the old one. Running it
        /// again therefore drops any entries that other code placed in userDataMap since the
        /// previous call. Lookups for these keys depend on this method having run first.
        /// </summary>
        private static void JoinIcon() {
            // The field is assigned before any entry is added. Code that reads userDataMap while
            // this method runs, or after an exception part way through, sees a partly filled map.
            // The dictionary uses the default string comparer, which is ordinal and
            // case-sensitive, so a key matches only the exact same characters. A reference to the
            // previous dictionary taken earlier still points at the old instance.
            userDataMap = new System.Collections.Generic.Dictionary<string, int>();
            // The indexer setter adds the key or overwrites an existing one, so unlike Add it
            // never throws on a repeated key. It does throw ArgumentNullException if PrintGroup
            // returns null, which would stop the filling at that line. The value comes from the
            // literal, not from the argument: here 29100 gives index 0, and the key is whatever
            // string PrintGroup yields for it.
            userDataMap[GroupDictionary.PrintGroup(29100)] = 0;
            userDataMap[GroupDictionary.PrintGroup(29111)] = 1;
            userDataMap[GroupDictionary.PrintGroup(29124)] = 2;
            userDataMap[GroupDictionary.PrintGroup(29141)] = 3;
            userDataMap[GroupDictionary.PrintGroup(29162)] = 4;
            userDataMap[GroupDictionary.PrintGroup(29175)] = 5;
            userDataMap[GroupDictionary.PrintGroup(29190)] = 6;
            // The arguments are not in ascending order. Here 29991 takes index 7 while 29230 on
            // the next line takes 8, so the index follows the line's position in the list and not
            // the size of its argument.
            userDataMap[GroupDictionary.PrintGroup(29991)] = 7;
            userDataMap[GroupDictionary.PrintGroup(29230)] = 8;
            userDataMap[GroupDictionary.PrintGroup(29249)] = 9;
            userDataMap[GroupDictionary.PrintGroup(29270)] = 10;
            userDataMap[GroupDictionary.PrintGroup(29287)] = 11;
            userDataMap[GroupDictionary.PrintGroup(29296)] = 12;
            userDataMap[GroupDictionary.PrintGroup(29307)] = 13;
            userDataMap[GroupDictionary.PrintGroup(29320)] = 14;
            userDataMap[GroupDictionary.PrintGroup(29333)] = 15;
            userDataMap[GroupDictionary.PrintGroup(29344)] = 16;
            userDataMap[GroupDictionary.PrintGroup(29353)] = 17;
            userDataMap[GroupDictionary.PrintGroup(29360)] = 18;
            userDataMap[GroupDictionary.PrintGroup(29367)] = 19;
            userDataMap[GroupDictionary.PrintGroup(29378)] = 20;
            userDataMap[GroupDictionary.PrintGroup(29387)] = 21;
            userDataMap[GroupDictionary.PrintGroup(29396)] = 22;
            userDataMap[GroupDictionary.PrintGroup(29403)] = 23;
            userDataMap[GroupDictionary.PrintGroup(29414)] = 24;
            userDataMap[GroupDictionary.PrintGroup(29425)] = 25;
            userDataMap[GroupDictionary.PrintGroup(29434)] = 26;
            userDataMap[GroupDictionary.PrintGroup(29445)] = 27;
            userDataMap[GroupDictionary.PrintGroup(29464)] = 28;
            userDataMap[GroupDictionary.PrintGroup(29473)] = 29;
            userDataMap[GroupDictionary.PrintGroup(29484)] = 30;
            userDataMap[GroupDictionary.PrintGroup(29499)] = 31;
            userDataMap[GroupDictionary.PrintGroup(29516)] = 32;
            // From this line through index 59, the arguments go up by exactly 3 each time (29521,
            // 29524, 29527, ...) while the index goes up by 1. Each value is a literal, so
            // inserting or removing a line renumbers nothing else. A new entry needs its own value
            // written out, and keeping the indexes contiguous is left to whoever edits the list.
            userDataMap[GroupDictionary.PrintGroup(29521)] = 33;
            userDataMap[GroupDictionary.PrintGroup(29524)] = 34;
            userDataMap[GroupDictionary.PrintGroup(29527)] = 35;
            userDataMap[GroupDictionary.PrintGroup(29530)] = 36;
            userDataMap[GroupDictionary.PrintGroup(29533)] = 37;
            userDataMap[GroupDictionary.PrintGroup(29536)] = 38;
            userDataMap[GroupDictionary.PrintGroup(29539)] = 39;
            userDataMap[GroupDictionary.PrintGroup(29542)] = 40;
            userDataMap[GroupDictionary.PrintGroup(29545)] = 41;
            userDataMap[GroupDictionary.PrintGroup(29548)] = 42;
            userDataMap[GroupDictionary.PrintGroup(29551)] = 43;
            userDataMap[GroupDictionary.PrintGroup(29554)] = 44;
            userDataMap[GroupDictionary.PrintGroup(29557)] = 45;
            userDataMap[GroupDictionary.PrintGroup(29560)] = 46;
            userDataMap[GroupDictionary.PrintGroup(29563)] = 47;
            userDataMap[GroupDictionary.PrintGroup(29566)] = 48;
            userDataMap[GroupDictionary.PrintGroup(29569)] = 49;
            userDataMap[GroupDictionary.PrintGroup(29572)] = 50;
            userDataMap[GroupDictionary.PrintGroup(29575)] = 51;
            userDataMap[GroupDictionary.PrintGroup(29578)] = 52;
            userDataMap[GroupDictionary.PrintGroup(29581)] = 53;
            userDataMap[GroupDictionary.PrintGroup(29584)] = 54;
            userDataMap[GroupDictionary.PrintGroup(29587)] = 55;
            userDataMap[GroupDictionary.PrintGroup(29590)] = 56;
            userDataMap[GroupDictionary.PrintGroup(29593)] = 57;
            userDataMap[GroupDictionary.PrintGroup(29596)] = 58;
            userDataMap[GroupDictionary.PrintGroup(29599)] = 59;
            userDataMap[GroupDictionary.PrintGroup(29622)] = 60;
            userDataMap[GroupDictionary.PrintGroup(29641)] = 61;
            userDataMap[GroupDictionary.PrintGroup(29666)] = 62;
            userDataMap[GroupDictionary.PrintGroup(29689)] = 63;
            // The argument 30413 breaks from the neighbouring 29689 and 29729, yet its index 64
            // continues the run. After it, the arguments go back to steps of 3, from 29729 at
            // index 65 up to 29807 at index 91.
            userDataMap[GroupDictionary.PrintGroup(30413)] = 64;
            userDataMap[GroupDictionary.PrintGroup(29729)] = 65;
            userDataMap[GroupDictionary.PrintGroup(29732)] = 66;
            userDataMap[GroupDictionary.PrintGroup(29735)] = 67;
            userDataMap[GroupDictionary.PrintGroup(29738)] = 68;
            userDataMap[GroupDictionary.PrintGroup(29741)] = 69;
            userDataMap[GroupDictionary.PrintGroup(29744)] = 70;
            userDataMap[GroupDictionary.PrintGroup(29747)] = 71;
            userDataMap[GroupDictionary.PrintGroup(29750)] = 72;
            userDataMap[GroupDictionary.PrintGroup(29753)] = 73;
            userDataMap[GroupDictionary.PrintGroup(29756)] = 74;
            userDataMap[GroupDictionary.PrintGroup(29759)] = 75;
            userDataMap[GroupDictionary.PrintGroup(29762)] = 76;
            userDataMap[GroupDictionary.PrintGroup(29765)] = 77;
            userDataMap[GroupDictionary.PrintGroup(29768)] = 78;
            userDataMap[GroupDictionary.PrintGroup(29771)] = 79;
            userDataMap[GroupDictionary.PrintGroup(29774)] = 80;
            userDataMap[GroupDictionary.PrintGroup(29777)] = 81;
            userDataMap[GroupDictionary.PrintGroup(29780)] = 82;
            userDataMap[GroupDictionary.PrintGroup(29783)] = 83;
            userDataMap[GroupDictionary.PrintGroup(29786)] = 84;
            userDataMap[GroupDictionary.PrintGroup(29789)] = 85;
            userDataMap[GroupDictionary.PrintGroup(29792)] = 86;
            userDataMap[GroupDictionary.PrintGroup(29795)] = 87;
            userDataMap[GroupDictionary.PrintGroup(29798)] = 88;
            userDataMap[GroupDictionary.PrintGroup(29801)] = 89;
            userDataMap[GroupDictionary.PrintGroup(29804)] = 90;
            userDataMap[GroupDictionary.PrintGroup(29807)] = 91;
            userDataMap[GroupDictionary.PrintGroup(29826)] = 92;
            userDataMap[GroupDictionary.PrintGroup(29833)] = 93;
            userDataMap[GroupDictionary.PrintGroup(29854)] = 94;
            // The argument 30225 appears again at indexes 97, 109, 111, 112, 117 and 125. If
            // PrintGroup returns the same string for the same argument, each of those lines
            // overwrites this one in turn, and the key finally maps to 125. A lookup then never
            // returns 95, 97, 109, 111, 112 or 117, and the map ends with fewer than 223 entries.
            userDataMap[GroupDictionary.PrintGroup(30225)] = 95;
            // The argument 36199 lies well above the range of the other arguments, but it is
            // handled like any other: the string PrintGroup returns for it becomes the key for
            // index 96.
            userDataMap[GroupDictionary.PrintGroup(36199)] = 96;
            userDataMap[GroupDictionary.PrintGroup(30225)] = 97;
            userDataMap[GroupDictionary.PrintGroup(30238)] = 98;
            userDataMap[GroupDictionary.PrintGroup(29946)] = 99;
            userDataMap[GroupDictionary.PrintGroup(30267)] = 100;
            userDataMap[GroupDictionary.PrintGroup(30348)] = 101;
            userDataMap[GroupDictionary.PrintGroup(30145)] = 102;
            userDataMap[GroupDictionary.PrintGroup(30158)] = 103;
            userDataMap[GroupDictionary.PrintGroup(30435)] = 104;
            userDataMap[GroupDictionary.PrintGroup(30365)] = 105;
            userDataMap[GroupDictionary.PrintGroup(31459)] = 106;
            userDataMap[GroupDictionary.PrintGroup(30066)] = 107;
            userDataMap[GroupDictionary.PrintGroup(30667)] = 108;
            userDataMap[GroupDictionary.PrintGroup(30225)] = 109;
            userDataMap[GroupDictionary.PrintGroup(31572)] = 110;
            userDataMap[GroupDictionary.PrintGroup(30225)] = 111;
            userDataMap[GroupDictionary.PrintGroup(30225)] = 112;
            userDataMap[GroupDictionary.PrintGroup(29710)] = 113;
            userDataMap[GroupDictionary.PrintGroup(29209)] = 114;
            userDataMap[GroupDictionary.PrintGroup(30014)] = 115;
            userDataMap[GroupDictionary.PrintGroup(30292)] = 116;
            userDataMap[GroupDictionary.PrintGroup(30225)] = 117;
            userDataMap[GroupDictionary.PrintGroup(30132)] = 118;
            userDataMap[GroupDictionary.PrintGroup(30600)] = 119;
            userDataMap[GroupDictionary.PrintGroup(30456)] = 120;
            userDataMap[GroupDictionary.PrintGroup(30820)] = 121;
            userDataMap[GroupDictionary.PrintGroup(31924)] = 122;
            userDataMap[GroupDictionary.PrintGroup(30093)] = 123;
            userDataMap[GroupDictionary.PrintGroup(30745)] = 124;
            userDataMap[GroupDictionary.PrintGroup(30225)] = 125;
            userDataMap[GroupDictionary.PrintGroup(32037)] = 126;
            userDataMap[GroupDictionary.PrintGroup(31553)] = 127;
            // From here to the end, the arguments follow no steady step, so each index has to be
            // read from its own line rather than worked out from a pattern.
            userDataMap[GroupDictionary.PrintGroup(29875)] = 128;
            userDataMap[GroupDictionary.PrintGroup(29896)] = 129;
            userDataMap[GroupDictionary.PrintGroup(29905)] = 130;
            userDataMap[GroupDictionary.PrintGroup(29974)] = 131;
            userDataMap[GroupDictionary.PrintGroup(29939)] = 132;
            userDataMap[GroupDictionary.PrintGroup(30925)] = 133;
            userDataMap[GroupDictionary.PrintGroup(29959)] = 134;
            userDataMap[GroupDictionary.PrintGroup(30510)] = 135;
            userDataMap[GroupDictionary.PrintGroup(31101)] = 136;
            userDataMap[GroupDictionary.PrintGroup(30618)] = 137;
            userDataMap[GroupDictionary.PrintGroup(30039)] = 138;
            userDataMap[GroupDictionary.PrintGroup(30794)] = 139;
            // The argument 29307 was already used at index 13. Under the same condition on
            // PrintGroup, this later assignment leaves that key at 140, and index 13 no longer has
            // a key of its own.
            userDataMap[GroupDictionary.PrintGroup(29307)] = 140;
            userDataMap[GroupDictionary.PrintGroup(31018)] = 141;
            userDataMap[GroupDictionary.PrintGroup(30467)] = 142;
            userDataMap[GroupDictionary.PrintGroup(30944)] = 143;
            userDataMap[GroupDictionary.PrintGroup(30861)] = 144;
            userDataMap[GroupDictionary.PrintGroup(30995)] = 145;
            userDataMap[GroupDictionary.PrintGroup(31074)] = 146;
            userDataMap[GroupDictionary.PrintGroup(30424)] = 147;
            userDataMap[GroupDictionary.PrintGroup(30815)] = 148;
            userDataMap[GroupDictionary.PrintGroup(30206)] = 149;
            userDataMap[GroupDictionary.PrintGroup(30177)] = 150;
            userDataMap[GroupDictionary.PrintGroup(30536)] = 151;
            userDataMap[GroupDictionary.PrintGroup(30771)] = 152;
            userDataMap[GroupDictionary.PrintGroup(30672)] = 153;
            userDataMap[GroupDictionary.PrintGroup(30319)] = 154;
            userDataMap[GroupDictionary.PrintGroup(30891)] = 155;
            userDataMap[GroupDictionary.PrintGroup(30846)] = 156;
            userDataMap[GroupDictionary.PrintGroup(30968)] = 157;
            userDataMap[GroupDictionary.PrintGroup(30388)] = 158;
            userDataMap[GroupDictionary.PrintGroup(31175)] = 159;
            userDataMap[GroupDictionary.PrintGroup(31120)] = 160;
            userDataMap[GroupDictionary.PrintGroup(31133)] = 161;
            userDataMap[GroupDictionary.PrintGroup(31199)] = 162;
            userDataMap[GroupDictionary.PrintGroup(31156)] = 163;
            userDataMap[GroupDictionary.PrintGroup(31188)] = 164;
            userDataMap[GroupDictionary.PrintGroup(30613)] = 165;
            userDataMap[GroupDictionary.PrintGroup(31212)] = 166;
            userDataMap[GroupDictionary.PrintGroup(31284)] = 167;
            userDataMap[GroupDictionary.PrintGroup(31229)] = 168;
            userDataMap[GroupDictionary.PrintGroup(31242)] = 169;
            userDataMap[GroupDictionary.PrintGroup(31265)] = 170;
            userDataMap[GroupDictionary.PrintGroup(31352)] = 171;
            userDataMap[GroupDictionary.PrintGroup(31297)] = 172;
            userDataMap[GroupDictionary.PrintGroup(31310)] = 173;
            userDataMap[GroupDictionary.PrintGroup(31333)] = 174;
            userDataMap[GroupDictionary.PrintGroup(30839)] = 175;
            userDataMap[GroupDictionary.PrintGroup(31365)] = 176;
            userDataMap[GroupDictionary.PrintGroup(31433)] = 177;
            userDataMap[GroupDictionary.PrintGroup(31378)] = 178;
            userDataMap[GroupDictionary.PrintGroup(31391)] = 179;
            userDataMap[GroupDictionary.PrintGroup(31446)] = 180;
            userDataMap[GroupDictionary.PrintGroup(31414)] = 181;
            userDataMap[GroupDictionary.PrintGroup(31057)] = 182;
            userDataMap[GroupDictionary.PrintGroup(30654)] = 183;
            userDataMap[GroupDictionary.PrintGroup(31527)] = 184;
            userDataMap[GroupDictionary.PrintGroup(31472)] = 185;
            userDataMap[GroupDictionary.PrintGroup(31485)] = 186;
            userDataMap[GroupDictionary.PrintGroup(31508)] = 187;
            userDataMap[GroupDictionary.PrintGroup(31540)] = 188;
            userDataMap[GroupDictionary.PrintGroup(30880)] = 189;
            userDataMap[GroupDictionary.PrintGroup(30750)] = 190;
            userDataMap[GroupDictionary.PrintGroup(31640)] = 191;
            userDataMap[GroupDictionary.PrintGroup(31585)] = 192;
            userDataMap[GroupDictionary.PrintGroup(31598)] = 193;
            userDataMap[GroupDictionary.PrintGroup(31664)] = 194;
            userDataMap[GroupDictionary.PrintGroup(31621)] = 195;
            userDataMap[GroupDictionary.PrintGroup(31653)] = 196;
            userDataMap[GroupDictionary.PrintGroup(30697)] = 197;
            userDataMap[GroupDictionary.PrintGroup(31677)] = 198;
            userDataMap[GroupDictionary.PrintGroup(31749)] = 199;
            userDataMap[GroupDictionary.PrintGroup(31694)] = 200;
            userDataMap[GroupDictionary.PrintGroup(31707)] = 201;
            userDataMap[GroupDictionary.PrintGroup(31730)] = 202;
            userDataMap[GroupDictionary.PrintGroup(31817)] = 203;
            userDataMap[GroupDictionary.PrintGroup(31762)] = 204;
            userDataMap[GroupDictionary.PrintGroup(31775)] = 205;
            userDataMap[GroupDictionary.PrintGroup(31798)] = 206;
            userDataMap[GroupDictionary.PrintGroup(31050)] = 207;
            userDataMap[GroupDictionary.PrintGroup(31830)] = 208;
            userDataMap[GroupDictionary.PrintGroup(31898)] = 209;
            userDataMap[GroupDictionary.PrintGroup(31843)] = 210;
            userDataMap[GroupDictionary.PrintGroup(31856)] = 211;
            userDataMap[GroupDictionary.PrintGroup(31911)] = 212;
            userDataMap[GroupDictionary.PrintGroup(31879)] = 213;
            userDataMap[GroupDictionary.PrintGroup(30912)] = 214;
            userDataMap[GroupDictionary.PrintGroup(30732)] = 215;
            userDataMap[GroupDictionary.PrintGroup(31992)] = 216;
            userDataMap[GroupDictionary.PrintGroup(31937)] = 217;
            userDataMap[GroupDictionary.PrintGroup(31950)] = 218;
            userDataMap[GroupDictionary.PrintGroup(31973)] = 219;
            userDataMap[GroupDictionary.PrintGroup(32005)] = 220;
            userDataMap[GroupDictionary.PrintGroup(30957)] = 221;
            // The last assignment sets the highest index, 222. With 223 assignments in total, the
            // map holds at most 223 keys, and fewer whenever two arguments yield the same string.
            userDataMap[GroupDictionary.PrintGroup(32018)] = 222;
        }
    }
}
