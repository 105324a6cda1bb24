/*
 * Builds the activeOptions lookup, which maps a string key to a small integer code.
 * RebuildDeployment throws away whatever map the field held and creates a fresh one, so each call
 * starts from an empty dictionary and never merges into earlier entries. Each key comes from
 * ReferenceAttribute.CopyFunction given an integer argument. The value stored with it is that
 * statement's position in the list of assignments, from 0 to 222. Entries are written with the
 * indexer, so a key produced twice keeps only the later number and no error is raised.
 */
using System.Collections.Generic;

namespace SeldaZo {
    partial class ServerInvoker {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is on the activeOptions field.
        /// Because the method is static, that field must be static too, so one map is shared by
        /// every ServerInvoker instance and by static code in the class. Calling the method again
        /// replaces the previous map, along with anything other code put into it, and rebuilds the
        /// same set from the fixed list below.
        /// </summary>
        static void RebuildDeployment() {
            // No comparer is passed, so keys are matched with the default string equality, which
            // is ordinal and case-sensitive: two keys that differ only in letter case would be
            // separate entries. The new dictionary is assigned to the field before it is filled.
            // After this line the field is never null, even if a later CopyFunction call throws
            // partway through and leaves only the entries written so far.
            activeOptions = new Dictionary<string, int>();
            // Each assignment calls CopyFunction with an integer and uses the returned string as
            // the key. The stored number starts at 0 here and rises by one on each line. If
            // CopyFunction returned null, the indexer would throw ArgumentNullException and stop
            // the rebuild at that point.
            activeOptions[ReferenceAttribute.CopyFunction(31891)] = 0;
            activeOptions[ReferenceAttribute.CopyFunction(31902)] = 1;
            activeOptions[ReferenceAttribute.CopyFunction(31915)] = 2;
            activeOptions[ReferenceAttribute.CopyFunction(31932)] = 3;
            activeOptions[ReferenceAttribute.CopyFunction(31953)] = 4;
            activeOptions[ReferenceAttribute.CopyFunction(31966)] = 5;
            activeOptions[ReferenceAttribute.CopyFunction(31981)] = 6;
            // The arguments are not in step with the values: 32770 sits between 31981 and 32021
            // here, so the size of an argument says nothing about the number its key receives.
            // Values are written as literals. Inserting a line in the middle therefore means
            // renumbering every later line by hand to keep the run from 0 unbroken.
            activeOptions[ReferenceAttribute.CopyFunction(32770)] = 7;
            activeOptions[ReferenceAttribute.CopyFunction(32021)] = 8;
            activeOptions[ReferenceAttribute.CopyFunction(32040)] = 9;
            activeOptions[ReferenceAttribute.CopyFunction(32061)] = 10;
            activeOptions[ReferenceAttribute.CopyFunction(32078)] = 11;
            activeOptions[ReferenceAttribute.CopyFunction(32087)] = 12;
            activeOptions[ReferenceAttribute.CopyFunction(32098)] = 13;
            activeOptions[ReferenceAttribute.CopyFunction(32111)] = 14;
            activeOptions[ReferenceAttribute.CopyFunction(32124)] = 15;
            activeOptions[ReferenceAttribute.CopyFunction(32135)] = 16;
            activeOptions[ReferenceAttribute.CopyFunction(32144)] = 17;
            activeOptions[ReferenceAttribute.CopyFunction(32151)] = 18;
            activeOptions[ReferenceAttribute.CopyFunction(32158)] = 19;
            activeOptions[ReferenceAttribute.CopyFunction(32169)] = 20;
            activeOptions[ReferenceAttribute.CopyFunction(32178)] = 21;
            activeOptions[ReferenceAttribute.CopyFunction(32187)] = 22;
            activeOptions[ReferenceAttribute.CopyFunction(32194)] = 23;
            activeOptions[ReferenceAttribute.CopyFunction(32205)] = 24;
            activeOptions[ReferenceAttribute.CopyFunction(32216)] = 25;
            activeOptions[ReferenceAttribute.CopyFunction(32225)] = 26;
            activeOptions[ReferenceAttribute.CopyFunction(32236)] = 27;
            activeOptions[ReferenceAttribute.CopyFunction(32255)] = 28;
            activeOptions[ReferenceAttribute.CopyFunction(32264)] = 29;
            activeOptions[ReferenceAttribute.CopyFunction(32275)] = 30;
            activeOptions[ReferenceAttribute.CopyFunction(32290)] = 31;
            activeOptions[ReferenceAttribute.CopyFunction(32307)] = 32;
            activeOptions[ReferenceAttribute.CopyFunction(32312)] = 33;
            activeOptions[ReferenceAttribute.CopyFunction(32315)] = 34;
            activeOptions[ReferenceAttribute.CopyFunction(32318)] = 35;
            activeOptions[ReferenceAttribute.CopyFunction(32321)] = 36;
            activeOptions[ReferenceAttribute.CopyFunction(32324)] = 37;
            activeOptions[ReferenceAttribute.CopyFunction(32327)] = 38;
            activeOptions[ReferenceAttribute.CopyFunction(32330)] = 39;
            // Small arguments such as 166 here, and 163 further down, go through the same call.
            // Nothing in this method treats them differently from the five-digit ones.
            activeOptions[ReferenceAttribute.CopyFunction(166)] = 40;
            activeOptions[ReferenceAttribute.CopyFunction(32333)] = 41;
            activeOptions[ReferenceAttribute.CopyFunction(32336)] = 42;
            activeOptions[ReferenceAttribute.CopyFunction(32339)] = 43;
            activeOptions[ReferenceAttribute.CopyFunction(32342)] = 44;
            activeOptions[ReferenceAttribute.CopyFunction(32345)] = 45;
            activeOptions[ReferenceAttribute.CopyFunction(32348)] = 46;
            activeOptions[ReferenceAttribute.CopyFunction(32351)] = 47;
            activeOptions[ReferenceAttribute.CopyFunction(32354)] = 48;
            activeOptions[ReferenceAttribute.CopyFunction(32357)] = 49;
            activeOptions[ReferenceAttribute.CopyFunction(32360)] = 50;
            activeOptions[ReferenceAttribute.CopyFunction(32363)] = 51;
            activeOptions[ReferenceAttribute.CopyFunction(32366)] = 52;
            activeOptions[ReferenceAttribute.CopyFunction(32369)] = 53;
            activeOptions[ReferenceAttribute.CopyFunction(163)] = 54;
            activeOptions[ReferenceAttribute.CopyFunction(32372)] = 55;
            activeOptions[ReferenceAttribute.CopyFunction(32375)] = 56;
            activeOptions[ReferenceAttribute.CopyFunction(32378)] = 57;
            activeOptions[ReferenceAttribute.CopyFunction(32381)] = 58;
            activeOptions[ReferenceAttribute.CopyFunction(32384)] = 59;
            activeOptions[ReferenceAttribute.CopyFunction(32407)] = 60;
            activeOptions[ReferenceAttribute.CopyFunction(32426)] = 61;
            activeOptions[ReferenceAttribute.CopyFunction(32451)] = 62;
            activeOptions[ReferenceAttribute.CopyFunction(32474)] = 63;
            activeOptions[ReferenceAttribute.CopyFunction(33192)] = 64;
            activeOptions[ReferenceAttribute.CopyFunction(32514)] = 65;
            activeOptions[ReferenceAttribute.CopyFunction(32517)] = 66;
            activeOptions[ReferenceAttribute.CopyFunction(32520)] = 67;
            activeOptions[ReferenceAttribute.CopyFunction(30634)] = 68;
            activeOptions[ReferenceAttribute.CopyFunction(32523)] = 69;
            activeOptions[ReferenceAttribute.CopyFunction(32526)] = 70;
            activeOptions[ReferenceAttribute.CopyFunction(31032)] = 71;
            activeOptions[ReferenceAttribute.CopyFunction(32529)] = 72;
            activeOptions[ReferenceAttribute.CopyFunction(32532)] = 73;
            activeOptions[ReferenceAttribute.CopyFunction(32535)] = 74;
            activeOptions[ReferenceAttribute.CopyFunction(32538)] = 75;
            activeOptions[ReferenceAttribute.CopyFunction(32541)] = 76;
            activeOptions[ReferenceAttribute.CopyFunction(32544)] = 77;
            activeOptions[ReferenceAttribute.CopyFunction(32547)] = 78;
            activeOptions[ReferenceAttribute.CopyFunction(32550)] = 79;
            activeOptions[ReferenceAttribute.CopyFunction(32553)] = 80;
            activeOptions[ReferenceAttribute.CopyFunction(32556)] = 81;
            activeOptions[ReferenceAttribute.CopyFunction(32559)] = 82;
            activeOptions[ReferenceAttribute.CopyFunction(32562)] = 83;
            activeOptions[ReferenceAttribute.CopyFunction(32565)] = 84;
            activeOptions[ReferenceAttribute.CopyFunction(32568)] = 85;
            activeOptions[ReferenceAttribute.CopyFunction(32571)] = 86;
            activeOptions[ReferenceAttribute.CopyFunction(32574)] = 87;
            activeOptions[ReferenceAttribute.CopyFunction(32577)] = 88;
            activeOptions[ReferenceAttribute.CopyFunction(32580)] = 89;
            activeOptions[ReferenceAttribute.CopyFunction(32583)] = 90;
            activeOptions[ReferenceAttribute.CopyFunction(32586)] = 91;
            activeOptions[ReferenceAttribute.CopyFunction(32605)] = 92;
            activeOptions[ReferenceAttribute.CopyFunction(32612)] = 93;
            activeOptions[ReferenceAttribute.CopyFunction(32633)] = 94;
            // CopyFunction(33004) first appears here with value 95 and is passed again for 97,
            // 109, 111, 112, 117 and 125. The indexer, unlike Dictionary.Add, replaces an existing
            // entry instead of throwing. If those calls return equal strings, the key ends up
            // holding 125, and 95, 97, 109, 111, 112 and 117 are never found as values in the
            // finished map.
            activeOptions[ReferenceAttribute.CopyFunction(33004)] = 95;
            activeOptions[ReferenceAttribute.CopyFunction(38978)] = 96;
            // Worked case: after the line above, the key from 33004 maps to 95. This line
            // overwrites it with 97, while the key from 38978, written just before, keeps 96.
            activeOptions[ReferenceAttribute.CopyFunction(33004)] = 97;
            activeOptions[ReferenceAttribute.CopyFunction(33017)] = 98;
            activeOptions[ReferenceAttribute.CopyFunction(32725)] = 99;
            activeOptions[ReferenceAttribute.CopyFunction(33046)] = 100;
            activeOptions[ReferenceAttribute.CopyFunction(33127)] = 101;
            activeOptions[ReferenceAttribute.CopyFunction(32924)] = 102;
            activeOptions[ReferenceAttribute.CopyFunction(32937)] = 103;
            activeOptions[ReferenceAttribute.CopyFunction(33214)] = 104;
            activeOptions[ReferenceAttribute.CopyFunction(33144)] = 105;
            activeOptions[ReferenceAttribute.CopyFunction(34238)] = 106;
            activeOptions[ReferenceAttribute.CopyFunction(32845)] = 107;
            activeOptions[ReferenceAttribute.CopyFunction(33446)] = 108;
            // Same argument again, which moves that key to 109. The dictionary's Count does not
            // grow on a repeated key. If all other keys are distinct, the finished map therefore
            // holds 217 entries from 223 assignments.
            activeOptions[ReferenceAttribute.CopyFunction(33004)] = 109;
            activeOptions[ReferenceAttribute.CopyFunction(34351)] = 110;
            activeOptions[ReferenceAttribute.CopyFunction(33004)] = 111;
            activeOptions[ReferenceAttribute.CopyFunction(33004)] = 112;
            activeOptions[ReferenceAttribute.CopyFunction(32495)] = 113;
            // 32000 lands at 114, while 31981, its neighbour by size, is at 6. The values follow
            // statement order alone.
            activeOptions[ReferenceAttribute.CopyFunction(32000)] = 114;
            activeOptions[ReferenceAttribute.CopyFunction(32793)] = 115;
            activeOptions[ReferenceAttribute.CopyFunction(33071)] = 116;
            activeOptions[ReferenceAttribute.CopyFunction(33004)] = 117;
            activeOptions[ReferenceAttribute.CopyFunction(32911)] = 118;
            activeOptions[ReferenceAttribute.CopyFunction(33379)] = 119;
            activeOptions[ReferenceAttribute.CopyFunction(33235)] = 120;
            activeOptions[ReferenceAttribute.CopyFunction(33599)] = 121;
            activeOptions[ReferenceAttribute.CopyFunction(34703)] = 122;
            activeOptions[ReferenceAttribute.CopyFunction(32872)] = 123;
            activeOptions[ReferenceAttribute.CopyFunction(33524)] = 124;
            // This is the last write for 33004, so its final value is 125 whatever the earlier
            // lines set. A lookup of that key after the rebuild returns 125.
            activeOptions[ReferenceAttribute.CopyFunction(33004)] = 125;
            activeOptions[ReferenceAttribute.CopyFunction(34816)] = 126;
            activeOptions[ReferenceAttribute.CopyFunction(34332)] = 127;
            activeOptions[ReferenceAttribute.CopyFunction(32654)] = 128;
            activeOptions[ReferenceAttribute.CopyFunction(32675)] = 129;
            activeOptions[ReferenceAttribute.CopyFunction(32684)] = 130;
            activeOptions[ReferenceAttribute.CopyFunction(32753)] = 131;
            activeOptions[ReferenceAttribute.CopyFunction(32718)] = 132;
            activeOptions[ReferenceAttribute.CopyFunction(33704)] = 133;
            activeOptions[ReferenceAttribute.CopyFunction(32738)] = 134;
            activeOptions[ReferenceAttribute.CopyFunction(33289)] = 135;
            activeOptions[ReferenceAttribute.CopyFunction(33880)] = 136;
            activeOptions[ReferenceAttribute.CopyFunction(33397)] = 137;
            activeOptions[ReferenceAttribute.CopyFunction(32818)] = 138;
            activeOptions[ReferenceAttribute.CopyFunction(33573)] = 139;
            activeOptions[ReferenceAttribute.CopyFunction(33818)] = 140;
            activeOptions[ReferenceAttribute.CopyFunction(33797)] = 141;
            activeOptions[ReferenceAttribute.CopyFunction(33246)] = 142;
            activeOptions[ReferenceAttribute.CopyFunction(33723)] = 143;
            activeOptions[ReferenceAttribute.CopyFunction(33640)] = 144;
            activeOptions[ReferenceAttribute.CopyFunction(33774)] = 145;
            activeOptions[ReferenceAttribute.CopyFunction(33853)] = 146;
            activeOptions[ReferenceAttribute.CopyFunction(33203)] = 147;
            activeOptions[ReferenceAttribute.CopyFunction(33594)] = 148;
            activeOptions[ReferenceAttribute.CopyFunction(32985)] = 149;
            activeOptions[ReferenceAttribute.CopyFunction(32956)] = 150;
            activeOptions[ReferenceAttribute.CopyFunction(33315)] = 151;
            activeOptions[ReferenceAttribute.CopyFunction(33550)] = 152;
            activeOptions[ReferenceAttribute.CopyFunction(33451)] = 153;
            activeOptions[ReferenceAttribute.CopyFunction(33098)] = 154;
            activeOptions[ReferenceAttribute.CopyFunction(33670)] = 155;
            activeOptions[ReferenceAttribute.CopyFunction(33625)] = 156;
            activeOptions[ReferenceAttribute.CopyFunction(33747)] = 157;
            activeOptions[ReferenceAttribute.CopyFunction(33167)] = 158;
            activeOptions[ReferenceAttribute.CopyFunction(33954)] = 159;
            activeOptions[ReferenceAttribute.CopyFunction(33899)] = 160;
            activeOptions[ReferenceAttribute.CopyFunction(33912)] = 161;
            activeOptions[ReferenceAttribute.CopyFunction(33978)] = 162;
            activeOptions[ReferenceAttribute.CopyFunction(33935)] = 163;
            activeOptions[ReferenceAttribute.CopyFunction(33967)] = 164;
            // Lookups go by string, not by position in this list, so late entries such as this one
            // are found in the same way as the first.
            activeOptions[ReferenceAttribute.CopyFunction(33392)] = 165;
            activeOptions[ReferenceAttribute.CopyFunction(33991)] = 166;
            activeOptions[ReferenceAttribute.CopyFunction(34063)] = 167;
            activeOptions[ReferenceAttribute.CopyFunction(34008)] = 168;
            activeOptions[ReferenceAttribute.CopyFunction(34021)] = 169;
            activeOptions[ReferenceAttribute.CopyFunction(34044)] = 170;
            activeOptions[ReferenceAttribute.CopyFunction(34131)] = 171;
            activeOptions[ReferenceAttribute.CopyFunction(34076)] = 172;
            activeOptions[ReferenceAttribute.CopyFunction(34089)] = 173;
            activeOptions[ReferenceAttribute.CopyFunction(34112)] = 174;
            activeOptions[ReferenceAttribute.CopyFunction(33618)] = 175;
            activeOptions[ReferenceAttribute.CopyFunction(34144)] = 176;
            activeOptions[ReferenceAttribute.CopyFunction(34212)] = 177;
            activeOptions[ReferenceAttribute.CopyFunction(34157)] = 178;
            activeOptions[ReferenceAttribute.CopyFunction(34170)] = 179;
            activeOptions[ReferenceAttribute.CopyFunction(34225)] = 180;
            activeOptions[ReferenceAttribute.CopyFunction(34193)] = 181;
            activeOptions[ReferenceAttribute.CopyFunction(33836)] = 182;
            activeOptions[ReferenceAttribute.CopyFunction(33433)] = 183;
            activeOptions[ReferenceAttribute.CopyFunction(34306)] = 184;
            activeOptions[ReferenceAttribute.CopyFunction(34251)] = 185;
            activeOptions[ReferenceAttribute.CopyFunction(34264)] = 186;
            activeOptions[ReferenceAttribute.CopyFunction(34287)] = 187;
            activeOptions[ReferenceAttribute.CopyFunction(34319)] = 188;
            activeOptions[ReferenceAttribute.CopyFunction(33659)] = 189;
            activeOptions[ReferenceAttribute.CopyFunction(33529)] = 190;
            activeOptions[ReferenceAttribute.CopyFunction(34419)] = 191;
            activeOptions[ReferenceAttribute.CopyFunction(34364)] = 192;
            activeOptions[ReferenceAttribute.CopyFunction(34377)] = 193;
            activeOptions[ReferenceAttribute.CopyFunction(34443)] = 194;
            activeOptions[ReferenceAttribute.CopyFunction(34400)] = 195;
            activeOptions[ReferenceAttribute.CopyFunction(34432)] = 196;
            activeOptions[ReferenceAttribute.CopyFunction(33476)] = 197;
            activeOptions[ReferenceAttribute.CopyFunction(34456)] = 198;
            activeOptions[ReferenceAttribute.CopyFunction(34528)] = 199;
            activeOptions[ReferenceAttribute.CopyFunction(34473)] = 200;
            activeOptions[ReferenceAttribute.CopyFunction(34486)] = 201;
            activeOptions[ReferenceAttribute.CopyFunction(34509)] = 202;
            activeOptions[ReferenceAttribute.CopyFunction(34596)] = 203;
            activeOptions[ReferenceAttribute.CopyFunction(34541)] = 204;
            activeOptions[ReferenceAttribute.CopyFunction(34554)] = 205;
            activeOptions[ReferenceAttribute.CopyFunction(34577)] = 206;
            activeOptions[ReferenceAttribute.CopyFunction(33829)] = 207;
            activeOptions[ReferenceAttribute.CopyFunction(34609)] = 208;
            activeOptions[ReferenceAttribute.CopyFunction(34677)] = 209;
            activeOptions[ReferenceAttribute.CopyFunction(34622)] = 210;
            activeOptions[ReferenceAttribute.CopyFunction(34635)] = 211;
            activeOptions[ReferenceAttribute.CopyFunction(34690)] = 212;
            activeOptions[ReferenceAttribute.CopyFunction(34658)] = 213;
            activeOptions[ReferenceAttribute.CopyFunction(33691)] = 214;
            activeOptions[ReferenceAttribute.CopyFunction(33511)] = 215;
            activeOptions[ReferenceAttribute.CopyFunction(34771)] = 216;
            activeOptions[ReferenceAttribute.CopyFunction(34716)] = 217;
            activeOptions[ReferenceAttribute.CopyFunction(34729)] = 218;
            activeOptions[ReferenceAttribute.CopyFunction(34752)] = 219;
            activeOptions[ReferenceAttribute.CopyFunction(34784)] = 220;
            activeOptions[ReferenceAttribute.CopyFunction(33736)] = 221;
            // Last assignment: the highest value stored is 222, and nothing after it in this
            // method touches the map, so the rebuild is complete once this line runs. A key added
            // below would need value 223 to keep the numbering contiguous.
            activeOptions[ReferenceAttribute.CopyFunction(34797)] = 222;
        }
    }
}
