/*
 * Builds a static lookup table from strings to small integer positions. The string keys come from
 * ProcessEditor.RebuildConfig, called once per entry with a numeric argument, and each key is
 * paired with a position from 0 to 223. Positions rise by one from each line to the next, so the
 * position depends on where a line sits, not on its argument. The whole table lives in one static
 * field that SortCondition replaces on every call. Code that reads the field must therefore run
 * only after SortCondition has run at least once.
 */
using System.Collections.Generic;

namespace SeldaZo
{
    /// <summary>
    /// ViewSettings derives from DomainToken, but nothing here touches instance state. Both members
    /// are static, so every ViewSettings instance shares the same lookup table. Changing the table
    /// changes what every reader sees, whichever object it goes through.
    /// </summary>
    internal class ViewSettings : DomainToken
    {
        /// <summary>
        /// The field holds null until SortCondition runs, so indexing it earlier throws
        /// NullReferenceException. Once built, it maps each string key to one position in the range
        /// 0 to 223. Reading an absent key through the indexer throws KeyNotFoundException.
        /// TryGetValue returns false for an absent key instead. Keys compare with the default
        /// string comparer, which is ordinal and case-sensitive.
        /// </summary>
        private static Dictionary<string, int> lockPosition;

        /// <summary>
        /// Fills the table in a single pass of indexer assignments with no branching. The result
        /// depends only on the strings that RebuildConfig returns for the fixed arguments below.
        /// The method is private, so only ViewSettings itself can trigger the build. A second call
        /// discards the first table and rebuilds it the same way.
        /// </summary>
        private static void SortCondition()
        {
            // A new dictionary replaces any earlier one before any entries are written. Entries
            // from a previous call therefore never carry over, and no separate clear step is
            // needed.
            lockPosition = new Dictionary<string, int>();
            // Assigning through the indexer, rather than calling Add, means a key that is already
            // present is overwritten instead of raising ArgumentException. That matters here
            // because some arguments are passed more than once. If RebuildConfig returns the same
            // string for the same argument, the last line with that argument decides the key's
            // value. Switching these lines to Add would make such repeats throw partway through
            // the build and leave the table half filled.
            lockPosition[ProcessEditor.RebuildConfig(31891)] = 0;
            lockPosition[ProcessEditor.RebuildConfig(31902)] = 1;
            lockPosition[ProcessEditor.RebuildConfig(31915)] = 2;
            lockPosition[ProcessEditor.RebuildConfig(31932)] = 3;
            lockPosition[ProcessEditor.RebuildConfig(31953)] = 4;
            lockPosition[ProcessEditor.RebuildConfig(31966)] = 5;
            lockPosition[ProcessEditor.RebuildConfig(31981)] = 6;
            // This is a worked example that the value follows line order, not the argument. 32770
            // is larger than the arguments on the following lines, yet it gets 7 simply because it
            // is the eighth assignment. Inserting, removing or moving a line shifts the position
            // of every later entry by one. Code that relies on a particular number for a key would
            // then see a different value.
            lockPosition[ProcessEditor.RebuildConfig(32770)] = 7;
            lockPosition[ProcessEditor.RebuildConfig(32021)] = 8;
            lockPosition[ProcessEditor.RebuildConfig(32040)] = 9;
            lockPosition[ProcessEditor.RebuildConfig(32061)] = 10;
            lockPosition[ProcessEditor.RebuildConfig(32078)] = 11;
            lockPosition[ProcessEditor.RebuildConfig(32087)] = 12;
            lockPosition[ProcessEditor.RebuildConfig(32098)] = 13;
            lockPosition[ProcessEditor.RebuildConfig(32111)] = 14;
            lockPosition[ProcessEditor.RebuildConfig(32124)] = 15;
            lockPosition[ProcessEditor.RebuildConfig(32135)] = 16;
            lockPosition[ProcessEditor.RebuildConfig(32144)] = 17;
            lockPosition[ProcessEditor.RebuildConfig(32151)] = 18;
            lockPosition[ProcessEditor.RebuildConfig(32158)] = 19;
            lockPosition[ProcessEditor.RebuildConfig(32169)] = 20;
            lockPosition[ProcessEditor.RebuildConfig(32178)] = 21;
            lockPosition[ProcessEditor.RebuildConfig(32187)] = 22;
            lockPosition[ProcessEditor.RebuildConfig(32194)] = 23;
            lockPosition[ProcessEditor.RebuildConfig(32205)] = 24;
            lockPosition[ProcessEditor.RebuildConfig(32216)] = 25;
            lockPosition[ProcessEditor.RebuildConfig(32225)] = 26;
            lockPosition[ProcessEditor.RebuildConfig(32236)] = 27;
            lockPosition[ProcessEditor.RebuildConfig(32255)] = 28;
            lockPosition[ProcessEditor.RebuildConfig(32264)] = 29;
            lockPosition[ProcessEditor.RebuildConfig(32275)] = 30;
            lockPosition[ProcessEditor.RebuildConfig(32290)] = 31;
            lockPosition[ProcessEditor.RebuildConfig(32307)] = 32;
            lockPosition[ProcessEditor.RebuildConfig(32312)] = 33;
            lockPosition[ProcessEditor.RebuildConfig(32315)] = 34;
            lockPosition[ProcessEditor.RebuildConfig(32318)] = 35;
            lockPosition[ProcessEditor.RebuildConfig(32321)] = 36;
            lockPosition[ProcessEditor.RebuildConfig(32324)] = 37;
            lockPosition[ProcessEditor.RebuildConfig(32327)] = 38;
            lockPosition[ProcessEditor.RebuildConfig(32330)] = 39;
            // Here a small argument, 166, lands in the middle of the sequence and still gets 40
            // from its line position. The size of an argument says nothing about the position it
            // receives.
            lockPosition[ProcessEditor.RebuildConfig(166)] = 40;
            lockPosition[ProcessEditor.RebuildConfig(32333)] = 41;
            lockPosition[ProcessEditor.RebuildConfig(32336)] = 42;
            lockPosition[ProcessEditor.RebuildConfig(32339)] = 43;
            lockPosition[ProcessEditor.RebuildConfig(32342)] = 44;
            lockPosition[ProcessEditor.RebuildConfig(32345)] = 45;
            lockPosition[ProcessEditor.RebuildConfig(32348)] = 46;
            lockPosition[ProcessEditor.RebuildConfig(32351)] = 47;
            lockPosition[ProcessEditor.RebuildConfig(32354)] = 48;
            lockPosition[ProcessEditor.RebuildConfig(32357)] = 49;
            lockPosition[ProcessEditor.RebuildConfig(32360)] = 50;
            lockPosition[ProcessEditor.RebuildConfig(32363)] = 51;
            lockPosition[ProcessEditor.RebuildConfig(32366)] = 52;
            lockPosition[ProcessEditor.RebuildConfig(32369)] = 53;
            // Another small argument, 163, gets 54 for the same reason. The positions stay
            // contiguous regardless of the arguments.
            lockPosition[ProcessEditor.RebuildConfig(163)] = 54;
            lockPosition[ProcessEditor.RebuildConfig(32372)] = 55;
            lockPosition[ProcessEditor.RebuildConfig(32375)] = 56;
            lockPosition[ProcessEditor.RebuildConfig(32378)] = 57;
            lockPosition[ProcessEditor.RebuildConfig(32381)] = 58;
            lockPosition[ProcessEditor.RebuildConfig(32384)] = 59;
            lockPosition[ProcessEditor.RebuildConfig(32407)] = 60;
            lockPosition[ProcessEditor.RebuildConfig(32426)] = 61;
            lockPosition[ProcessEditor.RebuildConfig(32451)] = 62;
            lockPosition[ProcessEditor.RebuildConfig(32474)] = 63;
            lockPosition[ProcessEditor.RebuildConfig(33192)] = 64;
            lockPosition[ProcessEditor.RebuildConfig(32514)] = 65;
            lockPosition[ProcessEditor.RebuildConfig(32517)] = 66;
            lockPosition[ProcessEditor.RebuildConfig(32520)] = 67;
            lockPosition[ProcessEditor.RebuildConfig(30634)] = 68;
            lockPosition[ProcessEditor.RebuildConfig(32523)] = 69;
            lockPosition[ProcessEditor.RebuildConfig(32526)] = 70;
            lockPosition[ProcessEditor.RebuildConfig(31032)] = 71;
            lockPosition[ProcessEditor.RebuildConfig(32529)] = 72;
            lockPosition[ProcessEditor.RebuildConfig(32532)] = 73;
            lockPosition[ProcessEditor.RebuildConfig(32535)] = 74;
            lockPosition[ProcessEditor.RebuildConfig(32538)] = 75;
            lockPosition[ProcessEditor.RebuildConfig(32541)] = 76;
            lockPosition[ProcessEditor.RebuildConfig(32544)] = 77;
            lockPosition[ProcessEditor.RebuildConfig(32547)] = 78;
            lockPosition[ProcessEditor.RebuildConfig(32550)] = 79;
            lockPosition[ProcessEditor.RebuildConfig(32553)] = 80;
            lockPosition[ProcessEditor.RebuildConfig(32556)] = 81;
            lockPosition[ProcessEditor.RebuildConfig(32559)] = 82;
            lockPosition[ProcessEditor.RebuildConfig(32562)] = 83;
            lockPosition[ProcessEditor.RebuildConfig(32565)] = 84;
            lockPosition[ProcessEditor.RebuildConfig(32568)] = 85;
            lockPosition[ProcessEditor.RebuildConfig(32571)] = 86;
            lockPosition[ProcessEditor.RebuildConfig(32574)] = 87;
            lockPosition[ProcessEditor.RebuildConfig(32577)] = 88;
            lockPosition[ProcessEditor.RebuildConfig(32580)] = 89;
            lockPosition[ProcessEditor.RebuildConfig(32583)] = 90;
            lockPosition[ProcessEditor.RebuildConfig(32586)] = 91;
            lockPosition[ProcessEditor.RebuildConfig(32605)] = 92;
            lockPosition[ProcessEditor.RebuildConfig(32612)] = 93;
            lockPosition[ProcessEditor.RebuildConfig(32633)] = 94;
            // 33004 appears here for the first time, with 95. The same argument comes back on
            // several later lines: 97, 109, 111, 112, 117 and 125. Each later line reassigns the
            // key. So, given a stable result from RebuildConfig, this first value does not survive
            // the build.
            lockPosition[ProcessEditor.RebuildConfig(33004)] = 95;
            lockPosition[ProcessEditor.RebuildConfig(38978)] = 96;
            // The second use of 33004 moves its key from 95 to 97. Position 96, on the line
            // before, belongs to a different argument and is not affected.
            lockPosition[ProcessEditor.RebuildConfig(33004)] = 97;
            lockPosition[ProcessEditor.RebuildConfig(33017)] = 98;
            lockPosition[ProcessEditor.RebuildConfig(32725)] = 99;
            lockPosition[ProcessEditor.RebuildConfig(33046)] = 100;
            lockPosition[ProcessEditor.RebuildConfig(33127)] = 101;
            lockPosition[ProcessEditor.RebuildConfig(32924)] = 102;
            lockPosition[ProcessEditor.RebuildConfig(32937)] = 103;
            lockPosition[ProcessEditor.RebuildConfig(33214)] = 104;
            lockPosition[ProcessEditor.RebuildConfig(33144)] = 105;
            lockPosition[ProcessEditor.RebuildConfig(34238)] = 106;
            lockPosition[ProcessEditor.RebuildConfig(32845)] = 107;
            lockPosition[ProcessEditor.RebuildConfig(33446)] = 108;
            lockPosition[ProcessEditor.RebuildConfig(33004)] = 109;
            lockPosition[ProcessEditor.RebuildConfig(34351)] = 110;
            // Lines with values 111 and 112 both pass 33004 and overwrite the same key twice in a
            // row. The first of the two assignments has no lasting effect.
            lockPosition[ProcessEditor.RebuildConfig(33004)] = 111;
            lockPosition[ProcessEditor.RebuildConfig(33004)] = 112;
            lockPosition[ProcessEditor.RebuildConfig(32495)] = 113;
            lockPosition[ProcessEditor.RebuildConfig(32000)] = 114;
            lockPosition[ProcessEditor.RebuildConfig(32793)] = 115;
            lockPosition[ProcessEditor.RebuildConfig(33071)] = 116;
            lockPosition[ProcessEditor.RebuildConfig(33004)] = 117;
            lockPosition[ProcessEditor.RebuildConfig(32911)] = 118;
            lockPosition[ProcessEditor.RebuildConfig(33379)] = 119;
            lockPosition[ProcessEditor.RebuildConfig(33235)] = 120;
            lockPosition[ProcessEditor.RebuildConfig(33599)] = 121;
            lockPosition[ProcessEditor.RebuildConfig(34703)] = 122;
            lockPosition[ProcessEditor.RebuildConfig(32872)] = 123;
            lockPosition[ProcessEditor.RebuildConfig(33524)] = 124;
            // This is the last line passing 33004. Its key therefore ends the build at 125,
            // provided RebuildConfig yields the same string each time. The values that earlier
            // 33004 lines wrote, 95, 97, 109, 111, 112 and 117, end up held by no key. The
            // positions are then not all reachable from a key, even though the assigned values run
            // from 0 to 223.
            lockPosition[ProcessEditor.RebuildConfig(33004)] = 125;
            lockPosition[ProcessEditor.RebuildConfig(34816)] = 126;
            lockPosition[ProcessEditor.RebuildConfig(34332)] = 127;
            lockPosition[ProcessEditor.RebuildConfig(32654)] = 128;
            lockPosition[ProcessEditor.RebuildConfig(32675)] = 129;
            lockPosition[ProcessEditor.RebuildConfig(32684)] = 130;
            lockPosition[ProcessEditor.RebuildConfig(32753)] = 131;
            lockPosition[ProcessEditor.RebuildConfig(32718)] = 132;
            lockPosition[ProcessEditor.RebuildConfig(33704)] = 133;
            lockPosition[ProcessEditor.RebuildConfig(32738)] = 134;
            lockPosition[ProcessEditor.RebuildConfig(33289)] = 135;
            lockPosition[ProcessEditor.RebuildConfig(33880)] = 136;
            lockPosition[ProcessEditor.RebuildConfig(33397)] = 137;
            lockPosition[ProcessEditor.RebuildConfig(32818)] = 138;
            lockPosition[ProcessEditor.RebuildConfig(33573)] = 139;
            // 32098 was already used for 13 near the top of the method. This second assignment
            // replaces that value with 140. Under the same stable-result condition, no key maps to
            // 13 after the build. Moving this line above the earlier one would flip the outcome
            // back to 13.
            lockPosition[ProcessEditor.RebuildConfig(32098)] = 140;
            lockPosition[ProcessEditor.RebuildConfig(33797)] = 141;
            lockPosition[ProcessEditor.RebuildConfig(33246)] = 142;
            lockPosition[ProcessEditor.RebuildConfig(33723)] = 143;
            lockPosition[ProcessEditor.RebuildConfig(33640)] = 144;
            lockPosition[ProcessEditor.RebuildConfig(33774)] = 145;
            lockPosition[ProcessEditor.RebuildConfig(33853)] = 146;
            lockPosition[ProcessEditor.RebuildConfig(33203)] = 147;
            lockPosition[ProcessEditor.RebuildConfig(33594)] = 148;
            lockPosition[ProcessEditor.RebuildConfig(32985)] = 149;
            lockPosition[ProcessEditor.RebuildConfig(32956)] = 150;
            lockPosition[ProcessEditor.RebuildConfig(33315)] = 151;
            lockPosition[ProcessEditor.RebuildConfig(33550)] = 152;
            lockPosition[ProcessEditor.RebuildConfig(33451)] = 153;
            lockPosition[ProcessEditor.RebuildConfig(33098)] = 154;
            lockPosition[ProcessEditor.RebuildConfig(33670)] = 155;
            lockPosition[ProcessEditor.RebuildConfig(33625)] = 156;
            lockPosition[ProcessEditor.RebuildConfig(33747)] = 157;
            lockPosition[ProcessEditor.RebuildConfig(33167)] = 158;
            lockPosition[ProcessEditor.RebuildConfig(33954)] = 159;
            lockPosition[ProcessEditor.RebuildConfig(33899)] = 160;
            lockPosition[ProcessEditor.RebuildConfig(33912)] = 161;
            // The remaining assignments follow the same one-per-line pattern with no further
            // repeated arguments. Each line adds a new key at the next position in order.
            lockPosition[ProcessEditor.RebuildConfig(33978)] = 162;
            lockPosition[ProcessEditor.RebuildConfig(33935)] = 163;
            lockPosition[ProcessEditor.RebuildConfig(33967)] = 164;
            lockPosition[ProcessEditor.RebuildConfig(33392)] = 165;
            lockPosition[ProcessEditor.RebuildConfig(33991)] = 166;
            lockPosition[ProcessEditor.RebuildConfig(34063)] = 167;
            lockPosition[ProcessEditor.RebuildConfig(34008)] = 168;
            lockPosition[ProcessEditor.RebuildConfig(34021)] = 169;
            lockPosition[ProcessEditor.RebuildConfig(34044)] = 170;
            lockPosition[ProcessEditor.RebuildConfig(34131)] = 171;
            lockPosition[ProcessEditor.RebuildConfig(34076)] = 172;
            lockPosition[ProcessEditor.RebuildConfig(34089)] = 173;
            lockPosition[ProcessEditor.RebuildConfig(34112)] = 174;
            lockPosition[ProcessEditor.RebuildConfig(33618)] = 175;
            lockPosition[ProcessEditor.RebuildConfig(34144)] = 176;
            lockPosition[ProcessEditor.RebuildConfig(34212)] = 177;
            lockPosition[ProcessEditor.RebuildConfig(34157)] = 178;
            lockPosition[ProcessEditor.RebuildConfig(34170)] = 179;
            lockPosition[ProcessEditor.RebuildConfig(34225)] = 180;
            lockPosition[ProcessEditor.RebuildConfig(34193)] = 181;
            lockPosition[ProcessEditor.RebuildConfig(33836)] = 182;
            lockPosition[ProcessEditor.RebuildConfig(33433)] = 183;
            lockPosition[ProcessEditor.RebuildConfig(34306)] = 184;
            lockPosition[ProcessEditor.RebuildConfig(34251)] = 185;
            lockPosition[ProcessEditor.RebuildConfig(34264)] = 186;
            lockPosition[ProcessEditor.RebuildConfig(34287)] = 187;
            lockPosition[ProcessEditor.RebuildConfig(34319)] = 188;
            lockPosition[ProcessEditor.RebuildConfig(33659)] = 189;
            lockPosition[ProcessEditor.RebuildConfig(33529)] = 190;
            lockPosition[ProcessEditor.RebuildConfig(34419)] = 191;
            lockPosition[ProcessEditor.RebuildConfig(34364)] = 192;
            lockPosition[ProcessEditor.RebuildConfig(34377)] = 193;
            lockPosition[ProcessEditor.RebuildConfig(34443)] = 194;
            lockPosition[ProcessEditor.RebuildConfig(34400)] = 195;
            lockPosition[ProcessEditor.RebuildConfig(34432)] = 196;
            lockPosition[ProcessEditor.RebuildConfig(33476)] = 197;
            lockPosition[ProcessEditor.RebuildConfig(34456)] = 198;
            lockPosition[ProcessEditor.RebuildConfig(34528)] = 199;
            lockPosition[ProcessEditor.RebuildConfig(34473)] = 200;
            lockPosition[ProcessEditor.RebuildConfig(34486)] = 201;
            lockPosition[ProcessEditor.RebuildConfig(34509)] = 202;
            lockPosition[ProcessEditor.RebuildConfig(34596)] = 203;
            lockPosition[ProcessEditor.RebuildConfig(34541)] = 204;
            lockPosition[ProcessEditor.RebuildConfig(34554)] = 205;
            lockPosition[ProcessEditor.RebuildConfig(34577)] = 206;
            lockPosition[ProcessEditor.RebuildConfig(33829)] = 207;
            lockPosition[ProcessEditor.RebuildConfig(34609)] = 208;
            lockPosition[ProcessEditor.RebuildConfig(34677)] = 209;
            lockPosition[ProcessEditor.RebuildConfig(34622)] = 210;
            lockPosition[ProcessEditor.RebuildConfig(34635)] = 211;
            lockPosition[ProcessEditor.RebuildConfig(34690)] = 212;
            lockPosition[ProcessEditor.RebuildConfig(34658)] = 213;
            lockPosition[ProcessEditor.RebuildConfig(33691)] = 214;
            lockPosition[ProcessEditor.RebuildConfig(33511)] = 215;
            lockPosition[ProcessEditor.RebuildConfig(34771)] = 216;
            lockPosition[ProcessEditor.RebuildConfig(34716)] = 217;
            lockPosition[ProcessEditor.RebuildConfig(34729)] = 218;
            lockPosition[ProcessEditor.RebuildConfig(34752)] = 219;
            lockPosition[ProcessEditor.RebuildConfig(34784)] = 220;
            lockPosition[ProcessEditor.RebuildConfig(33736)] = 221;
            lockPosition[ProcessEditor.RebuildConfig(34797)] = 222;
            // This last assignment writes the highest position, 223. The values assigned therefore
            // span 0 to 223 inclusive, 224 in all. Because of the repeated arguments, the number
            // of distinct keys can be smaller than 224.
            lockPosition[ProcessEditor.RebuildConfig(33818)] = 223;
        }
    }
}
