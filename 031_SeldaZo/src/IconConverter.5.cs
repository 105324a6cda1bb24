/*
 * Builds a lookup table from strings to small integer indexes by replacing the static urlSet
 * dictionary with a new one and filling it in one pass. Each key comes from calling
 * NodeResolver.TestPartition with an integer argument. Each value is that assignment's place in
 * the sequence, from 0 to 222 across 223 assignments. The dictionary indexer overwrites rather
 * than throws, so an argument that appears more than once leaves only its last index in the table.
 * The field is assigned before it is filled, so the table is complete only once the method
 * returns.
 */
namespace SeldaZo {
    using System.Collections.Generic;

    internal partial class IconConverter: LineSettings {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is the new contents of urlSet.
        /// Calling it again drops the previous dictionary and builds a fresh one, which matches the
        /// old one as long as TestPartition returns the same string for the same argument.
        /// </summary>
        private static void FreeMenuItem() {
            // The field points at the empty dictionary before any entry is added, so while the
            // assignments below run, urlSet can be read in a partly filled state. String keys use
            // the default comparer, which is ordinal and case-sensitive, so keys that differ only
            // in case are kept as separate entries.
            IconConverter.urlSet = new Dictionary<string, int>();
            // Every line uses the indexer setter rather than Add, so a key that is already present
            // has its value replaced instead of raising ArgumentException. A null string from
            // TestPartition would still make the setter throw ArgumentNullException. That stops
            // the filling partway, and the entries added so far stay in urlSet.
            IconConverter.urlSet[NodeResolver.TestPartition(31891)] = 0;
            IconConverter.urlSet[NodeResolver.TestPartition(31902)] = 1;
            IconConverter.urlSet[NodeResolver.TestPartition(31915)] = 2;
            IconConverter.urlSet[NodeResolver.TestPartition(31932)] = 3;
            IconConverter.urlSet[NodeResolver.TestPartition(31953)] = 4;
            IconConverter.urlSet[NodeResolver.TestPartition(31966)] = 5;
            IconConverter.urlSet[NodeResolver.TestPartition(31981)] = 6;
            // The arguments do not rise in order, but the stored values do. Each value records the
            // order of the assignment and is not computed from the argument.
            IconConverter.urlSet[NodeResolver.TestPartition(32770)] = 7;
            IconConverter.urlSet[NodeResolver.TestPartition(32021)] = 8;
            IconConverter.urlSet[NodeResolver.TestPartition(32040)] = 9;
            IconConverter.urlSet[NodeResolver.TestPartition(32061)] = 10;
            IconConverter.urlSet[NodeResolver.TestPartition(32078)] = 11;
            IconConverter.urlSet[NodeResolver.TestPartition(32087)] = 12;
            IconConverter.urlSet[NodeResolver.TestPartition(32098)] = 13;
            IconConverter.urlSet[NodeResolver.TestPartition(32111)] = 14;
            IconConverter.urlSet[NodeResolver.TestPartition(32124)] = 15;
            IconConverter.urlSet[NodeResolver.TestPartition(32135)] = 16;
            IconConverter.urlSet[NodeResolver.TestPartition(32144)] = 17;
            IconConverter.urlSet[NodeResolver.TestPartition(32151)] = 18;
            IconConverter.urlSet[NodeResolver.TestPartition(32158)] = 19;
            IconConverter.urlSet[NodeResolver.TestPartition(32169)] = 20;
            IconConverter.urlSet[NodeResolver.TestPartition(32178)] = 21;
            IconConverter.urlSet[NodeResolver.TestPartition(32187)] = 22;
            IconConverter.urlSet[NodeResolver.TestPartition(32194)] = 23;
            IconConverter.urlSet[NodeResolver.TestPartition(32205)] = 24;
            IconConverter.urlSet[NodeResolver.TestPartition(32216)] = 25;
            IconConverter.urlSet[NodeResolver.TestPartition(32225)] = 26;
            IconConverter.urlSet[NodeResolver.TestPartition(32236)] = 27;
            IconConverter.urlSet[NodeResolver.TestPartition(32255)] = 28;
            IconConverter.urlSet[NodeResolver.TestPartition(32264)] = 29;
            IconConverter.urlSet[NodeResolver.TestPartition(32275)] = 30;
            IconConverter.urlSet[NodeResolver.TestPartition(32290)] = 31;
            IconConverter.urlSet[NodeResolver.TestPartition(32307)] = 32;
            IconConverter.urlSet[NodeResolver.TestPartition(32312)] = 33;
            IconConverter.urlSet[NodeResolver.TestPartition(32315)] = 34;
            IconConverter.urlSet[NodeResolver.TestPartition(32318)] = 35;
            IconConverter.urlSet[NodeResolver.TestPartition(32321)] = 36;
            IconConverter.urlSet[NodeResolver.TestPartition(32324)] = 37;
            IconConverter.urlSet[NodeResolver.TestPartition(32327)] = 38;
            IconConverter.urlSet[NodeResolver.TestPartition(32330)] = 39;
            // The argument has no arithmetic link to the stored value. A small argument here still
            // gets index 40, the next number in the count.
            IconConverter.urlSet[NodeResolver.TestPartition(166)] = 40;
            IconConverter.urlSet[NodeResolver.TestPartition(32333)] = 41;
            IconConverter.urlSet[NodeResolver.TestPartition(32336)] = 42;
            IconConverter.urlSet[NodeResolver.TestPartition(32339)] = 43;
            IconConverter.urlSet[NodeResolver.TestPartition(32342)] = 44;
            IconConverter.urlSet[NodeResolver.TestPartition(32345)] = 45;
            IconConverter.urlSet[NodeResolver.TestPartition(32348)] = 46;
            IconConverter.urlSet[NodeResolver.TestPartition(32351)] = 47;
            IconConverter.urlSet[NodeResolver.TestPartition(32354)] = 48;
            IconConverter.urlSet[NodeResolver.TestPartition(32357)] = 49;
            IconConverter.urlSet[NodeResolver.TestPartition(32360)] = 50;
            IconConverter.urlSet[NodeResolver.TestPartition(32363)] = 51;
            IconConverter.urlSet[NodeResolver.TestPartition(32366)] = 52;
            IconConverter.urlSet[NodeResolver.TestPartition(32369)] = 53;
            IconConverter.urlSet[NodeResolver.TestPartition(163)] = 54;
            IconConverter.urlSet[NodeResolver.TestPartition(32372)] = 55;
            IconConverter.urlSet[NodeResolver.TestPartition(32375)] = 56;
            IconConverter.urlSet[NodeResolver.TestPartition(32378)] = 57;
            IconConverter.urlSet[NodeResolver.TestPartition(32381)] = 58;
            IconConverter.urlSet[NodeResolver.TestPartition(32384)] = 59;
            IconConverter.urlSet[NodeResolver.TestPartition(32407)] = 60;
            IconConverter.urlSet[NodeResolver.TestPartition(32426)] = 61;
            IconConverter.urlSet[NodeResolver.TestPartition(32451)] = 62;
            IconConverter.urlSet[NodeResolver.TestPartition(32474)] = 63;
            IconConverter.urlSet[NodeResolver.TestPartition(33192)] = 64;
            IconConverter.urlSet[NodeResolver.TestPartition(32514)] = 65;
            IconConverter.urlSet[NodeResolver.TestPartition(32517)] = 66;
            IconConverter.urlSet[NodeResolver.TestPartition(32520)] = 67;
            // Values are written as literal constants, not taken from a counter. Adding or
            // removing a line does not renumber the others, so a new entry needs its own literal,
            // and reusing one makes two keys share an index.
            IconConverter.urlSet[NodeResolver.TestPartition(30634)] = 68;
            IconConverter.urlSet[NodeResolver.TestPartition(32523)] = 69;
            IconConverter.urlSet[NodeResolver.TestPartition(32526)] = 70;
            IconConverter.urlSet[NodeResolver.TestPartition(31032)] = 71;
            IconConverter.urlSet[NodeResolver.TestPartition(32529)] = 72;
            IconConverter.urlSet[NodeResolver.TestPartition(32532)] = 73;
            IconConverter.urlSet[NodeResolver.TestPartition(32535)] = 74;
            IconConverter.urlSet[NodeResolver.TestPartition(32538)] = 75;
            IconConverter.urlSet[NodeResolver.TestPartition(32541)] = 76;
            IconConverter.urlSet[NodeResolver.TestPartition(32544)] = 77;
            IconConverter.urlSet[NodeResolver.TestPartition(32547)] = 78;
            IconConverter.urlSet[NodeResolver.TestPartition(32550)] = 79;
            IconConverter.urlSet[NodeResolver.TestPartition(32553)] = 80;
            IconConverter.urlSet[NodeResolver.TestPartition(32556)] = 81;
            IconConverter.urlSet[NodeResolver.TestPartition(32559)] = 82;
            IconConverter.urlSet[NodeResolver.TestPartition(32562)] = 83;
            IconConverter.urlSet[NodeResolver.TestPartition(32565)] = 84;
            IconConverter.urlSet[NodeResolver.TestPartition(32568)] = 85;
            IconConverter.urlSet[NodeResolver.TestPartition(32571)] = 86;
            IconConverter.urlSet[NodeResolver.TestPartition(32574)] = 87;
            IconConverter.urlSet[NodeResolver.TestPartition(32577)] = 88;
            IconConverter.urlSet[NodeResolver.TestPartition(32580)] = 89;
            IconConverter.urlSet[NodeResolver.TestPartition(32583)] = 90;
            IconConverter.urlSet[NodeResolver.TestPartition(32586)] = 91;
            IconConverter.urlSet[NodeResolver.TestPartition(32605)] = 92;
            IconConverter.urlSet[NodeResolver.TestPartition(32612)] = 93;
            IconConverter.urlSet[NodeResolver.TestPartition(32633)] = 94;
            // First of seven assignments with argument 33004, storing 95, 97, 109, 111, 112, 117
            // and 125 in turn. If TestPartition returns equal strings for equal arguments, each
            // later line overwrites this one, so 95 does not survive.
            IconConverter.urlSet[NodeResolver.TestPartition(33004)] = 95;
            IconConverter.urlSet[NodeResolver.TestPartition(38978)] = 96;
            // Second write for argument 33004. The line just above stores 96 under a different
            // argument, and that entry is unaffected. The key from 33004 now maps to 97 until its
            // next repeat.
            IconConverter.urlSet[NodeResolver.TestPartition(33004)] = 97;
            IconConverter.urlSet[NodeResolver.TestPartition(33017)] = 98;
            IconConverter.urlSet[NodeResolver.TestPartition(32725)] = 99;
            IconConverter.urlSet[NodeResolver.TestPartition(33046)] = 100;
            IconConverter.urlSet[NodeResolver.TestPartition(33127)] = 101;
            IconConverter.urlSet[NodeResolver.TestPartition(32924)] = 102;
            IconConverter.urlSet[NodeResolver.TestPartition(32937)] = 103;
            IconConverter.urlSet[NodeResolver.TestPartition(33214)] = 104;
            IconConverter.urlSet[NodeResolver.TestPartition(33144)] = 105;
            IconConverter.urlSet[NodeResolver.TestPartition(34238)] = 106;
            IconConverter.urlSet[NodeResolver.TestPartition(32845)] = 107;
            IconConverter.urlSet[NodeResolver.TestPartition(33446)] = 108;
            // Tracing the repeated key so far: 95 after the first write, 97 after the second, and
            // now 109. Code that reads urlSet after the method finishes never sees these
            // intermediate numbers.
            IconConverter.urlSet[NodeResolver.TestPartition(33004)] = 109;
            IconConverter.urlSet[NodeResolver.TestPartition(34351)] = 110;
            IconConverter.urlSet[NodeResolver.TestPartition(33004)] = 111;
            // Two writes of the same argument in a row. 111 is replaced at once by 112, so once
            // the method finishes, neither value can be reached through this key.
            IconConverter.urlSet[NodeResolver.TestPartition(33004)] = 112;
            IconConverter.urlSet[NodeResolver.TestPartition(32495)] = 113;
            IconConverter.urlSet[NodeResolver.TestPartition(32000)] = 114;
            IconConverter.urlSet[NodeResolver.TestPartition(32793)] = 115;
            IconConverter.urlSet[NodeResolver.TestPartition(33071)] = 116;
            // Another overwrite of the same key, to 117. It is still not the final value, because
            // one more write for argument 33004 follows.
            IconConverter.urlSet[NodeResolver.TestPartition(33004)] = 117;
            IconConverter.urlSet[NodeResolver.TestPartition(32911)] = 118;
            IconConverter.urlSet[NodeResolver.TestPartition(33379)] = 119;
            IconConverter.urlSet[NodeResolver.TestPartition(33235)] = 120;
            IconConverter.urlSet[NodeResolver.TestPartition(33599)] = 121;
            IconConverter.urlSet[NodeResolver.TestPartition(34703)] = 122;
            IconConverter.urlSet[NodeResolver.TestPartition(32872)] = 123;
            IconConverter.urlSet[NodeResolver.TestPartition(33524)] = 124;
            // Last write for argument 33004, so after the method ends a lookup on that key returns
            // 125. With the repeats shown here, the values 95, 97, 109, 111, 112 and 117 are not
            // stored under any key in the finished table.
            IconConverter.urlSet[NodeResolver.TestPartition(33004)] = 125;
            IconConverter.urlSet[NodeResolver.TestPartition(34816)] = 126;
            IconConverter.urlSet[NodeResolver.TestPartition(34332)] = 127;
            IconConverter.urlSet[NodeResolver.TestPartition(32654)] = 128;
            IconConverter.urlSet[NodeResolver.TestPartition(32675)] = 129;
            IconConverter.urlSet[NodeResolver.TestPartition(32684)] = 130;
            IconConverter.urlSet[NodeResolver.TestPartition(32753)] = 131;
            IconConverter.urlSet[NodeResolver.TestPartition(32718)] = 132;
            IconConverter.urlSet[NodeResolver.TestPartition(33704)] = 133;
            IconConverter.urlSet[NodeResolver.TestPartition(32738)] = 134;
            IconConverter.urlSet[NodeResolver.TestPartition(33289)] = 135;
            IconConverter.urlSet[NodeResolver.TestPartition(33880)] = 136;
            IconConverter.urlSet[NodeResolver.TestPartition(33397)] = 137;
            IconConverter.urlSet[NodeResolver.TestPartition(32818)] = 138;
            IconConverter.urlSet[NodeResolver.TestPartition(33573)] = 139;
            // Argument 32098 was first used for value 13. This second write replaces it with 140,
            // so under the same equal-strings condition, index 13 is not among the final values.
            IconConverter.urlSet[NodeResolver.TestPartition(32098)] = 140;
            IconConverter.urlSet[NodeResolver.TestPartition(33797)] = 141;
            IconConverter.urlSet[NodeResolver.TestPartition(33246)] = 142;
            IconConverter.urlSet[NodeResolver.TestPartition(33723)] = 143;
            IconConverter.urlSet[NodeResolver.TestPartition(33640)] = 144;
            IconConverter.urlSet[NodeResolver.TestPartition(33774)] = 145;
            IconConverter.urlSet[NodeResolver.TestPartition(33853)] = 146;
            IconConverter.urlSet[NodeResolver.TestPartition(33203)] = 147;
            IconConverter.urlSet[NodeResolver.TestPartition(33594)] = 148;
            IconConverter.urlSet[NodeResolver.TestPartition(32985)] = 149;
            IconConverter.urlSet[NodeResolver.TestPartition(32956)] = 150;
            IconConverter.urlSet[NodeResolver.TestPartition(33315)] = 151;
            IconConverter.urlSet[NodeResolver.TestPartition(33550)] = 152;
            IconConverter.urlSet[NodeResolver.TestPartition(33451)] = 153;
            IconConverter.urlSet[NodeResolver.TestPartition(33098)] = 154;
            IconConverter.urlSet[NodeResolver.TestPartition(33670)] = 155;
            IconConverter.urlSet[NodeResolver.TestPartition(33625)] = 156;
            IconConverter.urlSet[NodeResolver.TestPartition(33747)] = 157;
            IconConverter.urlSet[NodeResolver.TestPartition(33167)] = 158;
            IconConverter.urlSet[NodeResolver.TestPartition(33954)] = 159;
            IconConverter.urlSet[NodeResolver.TestPartition(33899)] = 160;
            IconConverter.urlSet[NodeResolver.TestPartition(33912)] = 161;
            // Different arguments can also collide. If TestPartition returns the same string for
            // two different integers, the later line's value wins, just as with a repeated
            // argument. The final entry count can therefore only be equal to or lower than the
            // number of distinct arguments.
            IconConverter.urlSet[NodeResolver.TestPartition(33978)] = 162;
            IconConverter.urlSet[NodeResolver.TestPartition(33935)] = 163;
            IconConverter.urlSet[NodeResolver.TestPartition(33967)] = 164;
            IconConverter.urlSet[NodeResolver.TestPartition(33392)] = 165;
            IconConverter.urlSet[NodeResolver.TestPartition(33991)] = 166;
            IconConverter.urlSet[NodeResolver.TestPartition(34063)] = 167;
            IconConverter.urlSet[NodeResolver.TestPartition(34008)] = 168;
            IconConverter.urlSet[NodeResolver.TestPartition(34021)] = 169;
            IconConverter.urlSet[NodeResolver.TestPartition(34044)] = 170;
            IconConverter.urlSet[NodeResolver.TestPartition(34131)] = 171;
            IconConverter.urlSet[NodeResolver.TestPartition(34076)] = 172;
            IconConverter.urlSet[NodeResolver.TestPartition(34089)] = 173;
            IconConverter.urlSet[NodeResolver.TestPartition(34112)] = 174;
            IconConverter.urlSet[NodeResolver.TestPartition(33618)] = 175;
            IconConverter.urlSet[NodeResolver.TestPartition(34144)] = 176;
            IconConverter.urlSet[NodeResolver.TestPartition(34212)] = 177;
            IconConverter.urlSet[NodeResolver.TestPartition(34157)] = 178;
            IconConverter.urlSet[NodeResolver.TestPartition(34170)] = 179;
            IconConverter.urlSet[NodeResolver.TestPartition(34225)] = 180;
            IconConverter.urlSet[NodeResolver.TestPartition(34193)] = 181;
            IconConverter.urlSet[NodeResolver.TestPartition(33836)] = 182;
            IconConverter.urlSet[NodeResolver.TestPartition(33433)] = 183;
            IconConverter.urlSet[NodeResolver.TestPartition(34306)] = 184;
            IconConverter.urlSet[NodeResolver.TestPartition(34251)] = 185;
            IconConverter.urlSet[NodeResolver.TestPartition(34264)] = 186;
            IconConverter.urlSet[NodeResolver.TestPartition(34287)] = 187;
            IconConverter.urlSet[NodeResolver.TestPartition(34319)] = 188;
            IconConverter.urlSet[NodeResolver.TestPartition(33659)] = 189;
            IconConverter.urlSet[NodeResolver.TestPartition(33529)] = 190;
            IconConverter.urlSet[NodeResolver.TestPartition(34419)] = 191;
            // As with every other line, the value is fixed by its position and not by the key.
            // Changing the order of lines changes which index a key ends up with only when that
            // key is written more than once.
            IconConverter.urlSet[NodeResolver.TestPartition(34364)] = 192;
            IconConverter.urlSet[NodeResolver.TestPartition(34377)] = 193;
            IconConverter.urlSet[NodeResolver.TestPartition(34443)] = 194;
            IconConverter.urlSet[NodeResolver.TestPartition(34400)] = 195;
            IconConverter.urlSet[NodeResolver.TestPartition(34432)] = 196;
            IconConverter.urlSet[NodeResolver.TestPartition(33476)] = 197;
            IconConverter.urlSet[NodeResolver.TestPartition(34456)] = 198;
            IconConverter.urlSet[NodeResolver.TestPartition(34528)] = 199;
            IconConverter.urlSet[NodeResolver.TestPartition(34473)] = 200;
            IconConverter.urlSet[NodeResolver.TestPartition(34486)] = 201;
            IconConverter.urlSet[NodeResolver.TestPartition(34509)] = 202;
            IconConverter.urlSet[NodeResolver.TestPartition(34596)] = 203;
            IconConverter.urlSet[NodeResolver.TestPartition(34541)] = 204;
            IconConverter.urlSet[NodeResolver.TestPartition(34554)] = 205;
            IconConverter.urlSet[NodeResolver.TestPartition(34577)] = 206;
            IconConverter.urlSet[NodeResolver.TestPartition(33829)] = 207;
            IconConverter.urlSet[NodeResolver.TestPartition(34609)] = 208;
            IconConverter.urlSet[NodeResolver.TestPartition(34677)] = 209;
            IconConverter.urlSet[NodeResolver.TestPartition(34622)] = 210;
            IconConverter.urlSet[NodeResolver.TestPartition(34635)] = 211;
            IconConverter.urlSet[NodeResolver.TestPartition(34690)] = 212;
            IconConverter.urlSet[NodeResolver.TestPartition(34658)] = 213;
            IconConverter.urlSet[NodeResolver.TestPartition(33691)] = 214;
            IconConverter.urlSet[NodeResolver.TestPartition(33511)] = 215;
            IconConverter.urlSet[NodeResolver.TestPartition(34771)] = 216;
            IconConverter.urlSet[NodeResolver.TestPartition(34716)] = 217;
            IconConverter.urlSet[NodeResolver.TestPartition(34729)] = 218;
            IconConverter.urlSet[NodeResolver.TestPartition(34752)] = 219;
            IconConverter.urlSet[NodeResolver.TestPartition(34784)] = 220;
            IconConverter.urlSet[NodeResolver.TestPartition(33736)] = 221;
            // Final assignment, and 222 is the largest value. Every stored value lies between 0
            // and 222, so an array of length 223 covers any index this table can return. After
            // removing the seven repeated writes, at most 216 distinct keys remain out of 223
            // assignments.
            IconConverter.urlSet[NodeResolver.TestPartition(34797)] = 222;
        }
    }
}
