/*
 * Builds two static lookup tables that map strings from NodeResolver.TestPartition to consecutive
 * integer indices from 0 to 222. ClearDrive fills generatorToken and FindNode fills
 * windowPosition. Both methods run the same sequence of arguments, with one exception at index
 * 140, and number each line's entry by its position in the sequence. Each call replaces its field
 * with a fresh Dictionary, so neither method depends on the other or on earlier calls, and each
 * can be rerun to rebuild its table. Because entries are written with the indexer, a repeated key
 * overwrites its earlier value instead of throwing.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace SeldaZo
{
    internal partial class IconConverter : LineSettings
    {
        /// <summary>
        /// Rebuilds generatorToken from scratch. Each line asks NodeResolver.TestPartition for a
        /// string and stores it as a key whose value is one more than the previous line's, starting
        /// at 0. After it returns, the index a string maps to depends only on the last line that
        /// produced that string. The method has no parameters and no return value; its only effect
        /// is the new generatorToken reference.
        /// </summary>
        private static void ClearDrive()
        {
            // A new instance is assigned rather than clearing the old one, so entries from any
            // earlier call are dropped. Code that kept a reference to the previous Dictionary
            // still sees the old contents. Keys use the default string comparer, which is ordinal
            // and case-sensitive, so two strings differing only in case are separate keys.
            generatorToken = new Dictionary<string, int>();
            // Assigning through the indexer adds the key if it is absent and overwrites its value
            // if it is present. It never throws on a duplicate, unlike Dictionary.Add. The value
            // on each line is its position in this list: this first line stores 0, the next stores
            // 1, and so on up to 222.
            generatorToken[NodeResolver.TestPartition(31891)] = 0;
            generatorToken[NodeResolver.TestPartition(31902)] = 1;
            generatorToken[NodeResolver.TestPartition(31915)] = 2;
            generatorToken[NodeResolver.TestPartition(31932)] = 3;
            generatorToken[NodeResolver.TestPartition(31953)] = 4;
            generatorToken[NodeResolver.TestPartition(31966)] = 5;
            generatorToken[NodeResolver.TestPartition(31981)] = 6;
            generatorToken[NodeResolver.TestPartition(32770)] = 7;
            generatorToken[NodeResolver.TestPartition(32021)] = 8;
            generatorToken[NodeResolver.TestPartition(32040)] = 9;
            generatorToken[NodeResolver.TestPartition(32061)] = 10;
            generatorToken[NodeResolver.TestPartition(32078)] = 11;
            generatorToken[NodeResolver.TestPartition(32087)] = 12;
            generatorToken[NodeResolver.TestPartition(32098)] = 13;
            generatorToken[NodeResolver.TestPartition(32111)] = 14;
            generatorToken[NodeResolver.TestPartition(32124)] = 15;
            generatorToken[NodeResolver.TestPartition(32135)] = 16;
            generatorToken[NodeResolver.TestPartition(32144)] = 17;
            generatorToken[NodeResolver.TestPartition(32151)] = 18;
            generatorToken[NodeResolver.TestPartition(32158)] = 19;
            generatorToken[NodeResolver.TestPartition(32169)] = 20;
            generatorToken[NodeResolver.TestPartition(32178)] = 21;
            generatorToken[NodeResolver.TestPartition(32187)] = 22;
            generatorToken[NodeResolver.TestPartition(32194)] = 23;
            generatorToken[NodeResolver.TestPartition(32205)] = 24;
            generatorToken[NodeResolver.TestPartition(32216)] = 25;
            generatorToken[NodeResolver.TestPartition(32225)] = 26;
            generatorToken[NodeResolver.TestPartition(32236)] = 27;
            generatorToken[NodeResolver.TestPartition(32255)] = 28;
            generatorToken[NodeResolver.TestPartition(32264)] = 29;
            generatorToken[NodeResolver.TestPartition(32275)] = 30;
            generatorToken[NodeResolver.TestPartition(32290)] = 31;
            generatorToken[NodeResolver.TestPartition(32307)] = 32;
            generatorToken[NodeResolver.TestPartition(32312)] = 33;
            generatorToken[NodeResolver.TestPartition(32315)] = 34;
            generatorToken[NodeResolver.TestPartition(32318)] = 35;
            generatorToken[NodeResolver.TestPartition(32321)] = 36;
            generatorToken[NodeResolver.TestPartition(32324)] = 37;
            generatorToken[NodeResolver.TestPartition(32327)] = 38;
            generatorToken[NodeResolver.TestPartition(32330)] = 39;
            // The argument 166 is far outside the neighbouring arguments, but that has no effect
            // on numbering. The value comes from the line's position, so this entry still gets 40,
            // one more than the 39 stored just above it.
            generatorToken[NodeResolver.TestPartition(166)] = 40;
            generatorToken[NodeResolver.TestPartition(32333)] = 41;
            generatorToken[NodeResolver.TestPartition(32336)] = 42;
            generatorToken[NodeResolver.TestPartition(32339)] = 43;
            generatorToken[NodeResolver.TestPartition(32342)] = 44;
            generatorToken[NodeResolver.TestPartition(32345)] = 45;
            generatorToken[NodeResolver.TestPartition(32348)] = 46;
            generatorToken[NodeResolver.TestPartition(32351)] = 47;
            generatorToken[NodeResolver.TestPartition(32354)] = 48;
            generatorToken[NodeResolver.TestPartition(32357)] = 49;
            generatorToken[NodeResolver.TestPartition(32360)] = 50;
            generatorToken[NodeResolver.TestPartition(32363)] = 51;
            generatorToken[NodeResolver.TestPartition(32366)] = 52;
            generatorToken[NodeResolver.TestPartition(32369)] = 53;
            // Same rule as above: argument 163 breaks the run of arguments near 32300, yet the
            // stored value is 54, continuing the count from 53 on the previous line.
            generatorToken[NodeResolver.TestPartition(163)] = 54;
            generatorToken[NodeResolver.TestPartition(32372)] = 55;
            generatorToken[NodeResolver.TestPartition(32375)] = 56;
            generatorToken[NodeResolver.TestPartition(32378)] = 57;
            generatorToken[NodeResolver.TestPartition(32381)] = 58;
            generatorToken[NodeResolver.TestPartition(32384)] = 59;
            generatorToken[NodeResolver.TestPartition(32407)] = 60;
            generatorToken[NodeResolver.TestPartition(32426)] = 61;
            generatorToken[NodeResolver.TestPartition(32451)] = 62;
            generatorToken[NodeResolver.TestPartition(32474)] = 63;
            generatorToken[NodeResolver.TestPartition(33192)] = 64;
            generatorToken[NodeResolver.TestPartition(32514)] = 65;
            generatorToken[NodeResolver.TestPartition(32517)] = 66;
            generatorToken[NodeResolver.TestPartition(32520)] = 67;
            // Argument 30634 is out of order with its neighbours. It still receives 68, the next
            // number in sequence, because the value comes from the line's position and not from
            // the argument.
            generatorToken[NodeResolver.TestPartition(30634)] = 68;
            generatorToken[NodeResolver.TestPartition(32523)] = 69;
            generatorToken[NodeResolver.TestPartition(32526)] = 70;
            generatorToken[NodeResolver.TestPartition(31032)] = 71;
            generatorToken[NodeResolver.TestPartition(32529)] = 72;
            generatorToken[NodeResolver.TestPartition(32532)] = 73;
            generatorToken[NodeResolver.TestPartition(32535)] = 74;
            generatorToken[NodeResolver.TestPartition(32538)] = 75;
            generatorToken[NodeResolver.TestPartition(32541)] = 76;
            generatorToken[NodeResolver.TestPartition(32544)] = 77;
            generatorToken[NodeResolver.TestPartition(32547)] = 78;
            generatorToken[NodeResolver.TestPartition(32550)] = 79;
            generatorToken[NodeResolver.TestPartition(32553)] = 80;
            generatorToken[NodeResolver.TestPartition(32556)] = 81;
            generatorToken[NodeResolver.TestPartition(32559)] = 82;
            generatorToken[NodeResolver.TestPartition(32562)] = 83;
            generatorToken[NodeResolver.TestPartition(32565)] = 84;
            generatorToken[NodeResolver.TestPartition(32568)] = 85;
            generatorToken[NodeResolver.TestPartition(32571)] = 86;
            generatorToken[NodeResolver.TestPartition(32574)] = 87;
            generatorToken[NodeResolver.TestPartition(32577)] = 88;
            generatorToken[NodeResolver.TestPartition(32580)] = 89;
            generatorToken[NodeResolver.TestPartition(32583)] = 90;
            generatorToken[NodeResolver.TestPartition(32586)] = 91;
            generatorToken[NodeResolver.TestPartition(32605)] = 92;
            generatorToken[NodeResolver.TestPartition(32612)] = 93;
            generatorToken[NodeResolver.TestPartition(32633)] = 94;
            // First of seven lines that pass 33004. The others are the lines storing 97, 109, 111,
            // 112, 117 and 125. If TestPartition gives the same string for the same argument, each
            // later line overwrites this one. The value 95 written here therefore does not survive
            // once the method finishes.
            generatorToken[NodeResolver.TestPartition(33004)] = 95;
            // Argument 38978 is the largest in the list, but it is stored at 96, directly between
            // two writes to the 33004 key.
            generatorToken[NodeResolver.TestPartition(38978)] = 96;
            // Second write to the 33004 key. It replaces the 95 stored two lines up with 97. This
            // value is itself replaced again later in the sequence.
            generatorToken[NodeResolver.TestPartition(33004)] = 97;
            generatorToken[NodeResolver.TestPartition(33017)] = 98;
            generatorToken[NodeResolver.TestPartition(32725)] = 99;
            generatorToken[NodeResolver.TestPartition(33046)] = 100;
            generatorToken[NodeResolver.TestPartition(33127)] = 101;
            generatorToken[NodeResolver.TestPartition(32924)] = 102;
            generatorToken[NodeResolver.TestPartition(32937)] = 103;
            generatorToken[NodeResolver.TestPartition(33214)] = 104;
            generatorToken[NodeResolver.TestPartition(33144)] = 105;
            generatorToken[NodeResolver.TestPartition(34238)] = 106;
            generatorToken[NodeResolver.TestPartition(32845)] = 107;
            generatorToken[NodeResolver.TestPartition(33446)] = 108;
            // Another overwrite of the 33004 key, now with 109. Traced so far: 95, then 97, then
            // 109.
            generatorToken[NodeResolver.TestPartition(33004)] = 109;
            generatorToken[NodeResolver.TestPartition(34351)] = 110;
            generatorToken[NodeResolver.TestPartition(33004)] = 111;
            // Two writes to the 33004 key in a row, 111 on the previous line and then 112 here.
            // Only the later one matters until the next overwrite.
            generatorToken[NodeResolver.TestPartition(33004)] = 112;
            generatorToken[NodeResolver.TestPartition(32495)] = 113;
            // Argument 32000 lies between earlier arguments such as 31981 and 32021, but the entry
            // is numbered by position. It gets 114, not a value near the start of the table.
            generatorToken[NodeResolver.TestPartition(32000)] = 114;
            generatorToken[NodeResolver.TestPartition(32793)] = 115;
            generatorToken[NodeResolver.TestPartition(33071)] = 116;
            // Sixth write to the 33004 key, setting it to 117. Because every value from 0 to 222
            // is written on exactly one line, the overwritten values 95, 97, 109, 111 and 112 end
            // up stored under no key.
            generatorToken[NodeResolver.TestPartition(33004)] = 117;
            generatorToken[NodeResolver.TestPartition(32911)] = 118;
            generatorToken[NodeResolver.TestPartition(33379)] = 119;
            generatorToken[NodeResolver.TestPartition(33235)] = 120;
            generatorToken[NodeResolver.TestPartition(33599)] = 121;
            generatorToken[NodeResolver.TestPartition(34703)] = 122;
            generatorToken[NodeResolver.TestPartition(32872)] = 123;
            generatorToken[NodeResolver.TestPartition(33524)] = 124;
            // Final write to the 33004 key, so after the method finishes that string maps to 125.
            // Worked trace: 95, 97, 109, 111, 112, 117, 125, and only the last remains. Looking up
            // that string therefore yields 125. None of 95, 97, 109, 111, 112 or 117 can be
            // obtained from this table by any key.
            generatorToken[NodeResolver.TestPartition(33004)] = 125;
            generatorToken[NodeResolver.TestPartition(34816)] = 126;
            generatorToken[NodeResolver.TestPartition(34332)] = 127;
            generatorToken[NodeResolver.TestPartition(32654)] = 128;
            generatorToken[NodeResolver.TestPartition(32675)] = 129;
            generatorToken[NodeResolver.TestPartition(32684)] = 130;
            generatorToken[NodeResolver.TestPartition(32753)] = 131;
            generatorToken[NodeResolver.TestPartition(32718)] = 132;
            generatorToken[NodeResolver.TestPartition(33704)] = 133;
            generatorToken[NodeResolver.TestPartition(32738)] = 134;
            generatorToken[NodeResolver.TestPartition(33289)] = 135;
            generatorToken[NodeResolver.TestPartition(33880)] = 136;
            generatorToken[NodeResolver.TestPartition(33397)] = 137;
            generatorToken[NodeResolver.TestPartition(32818)] = 138;
            generatorToken[NodeResolver.TestPartition(33573)] = 139;
            // In this table argument 33818 supplies the key for 140. FindNode passes 32098 at the
            // same position, so index 140 belongs to different strings in the two tables.
            generatorToken[NodeResolver.TestPartition(33818)] = 140;
            generatorToken[NodeResolver.TestPartition(33797)] = 141;
            generatorToken[NodeResolver.TestPartition(33246)] = 142;
            generatorToken[NodeResolver.TestPartition(33723)] = 143;
            generatorToken[NodeResolver.TestPartition(33640)] = 144;
            generatorToken[NodeResolver.TestPartition(33774)] = 145;
            generatorToken[NodeResolver.TestPartition(33853)] = 146;
            generatorToken[NodeResolver.TestPartition(33203)] = 147;
            generatorToken[NodeResolver.TestPartition(33594)] = 148;
            generatorToken[NodeResolver.TestPartition(32985)] = 149;
            generatorToken[NodeResolver.TestPartition(32956)] = 150;
            generatorToken[NodeResolver.TestPartition(33315)] = 151;
            generatorToken[NodeResolver.TestPartition(33550)] = 152;
            generatorToken[NodeResolver.TestPartition(33451)] = 153;
            generatorToken[NodeResolver.TestPartition(33098)] = 154;
            generatorToken[NodeResolver.TestPartition(33670)] = 155;
            generatorToken[NodeResolver.TestPartition(33625)] = 156;
            generatorToken[NodeResolver.TestPartition(33747)] = 157;
            generatorToken[NodeResolver.TestPartition(33167)] = 158;
            generatorToken[NodeResolver.TestPartition(33954)] = 159;
            generatorToken[NodeResolver.TestPartition(33899)] = 160;
            generatorToken[NodeResolver.TestPartition(33912)] = 161;
            generatorToken[NodeResolver.TestPartition(33978)] = 162;
            generatorToken[NodeResolver.TestPartition(33935)] = 163;
            generatorToken[NodeResolver.TestPartition(33967)] = 164;
            generatorToken[NodeResolver.TestPartition(33392)] = 165;
            generatorToken[NodeResolver.TestPartition(33991)] = 166;
            generatorToken[NodeResolver.TestPartition(34063)] = 167;
            generatorToken[NodeResolver.TestPartition(34008)] = 168;
            generatorToken[NodeResolver.TestPartition(34021)] = 169;
            generatorToken[NodeResolver.TestPartition(34044)] = 170;
            generatorToken[NodeResolver.TestPartition(34131)] = 171;
            generatorToken[NodeResolver.TestPartition(34076)] = 172;
            generatorToken[NodeResolver.TestPartition(34089)] = 173;
            generatorToken[NodeResolver.TestPartition(34112)] = 174;
            generatorToken[NodeResolver.TestPartition(33618)] = 175;
            generatorToken[NodeResolver.TestPartition(34144)] = 176;
            generatorToken[NodeResolver.TestPartition(34212)] = 177;
            generatorToken[NodeResolver.TestPartition(34157)] = 178;
            generatorToken[NodeResolver.TestPartition(34170)] = 179;
            generatorToken[NodeResolver.TestPartition(34225)] = 180;
            generatorToken[NodeResolver.TestPartition(34193)] = 181;
            generatorToken[NodeResolver.TestPartition(33836)] = 182;
            generatorToken[NodeResolver.TestPartition(33433)] = 183;
            generatorToken[NodeResolver.TestPartition(34306)] = 184;
            generatorToken[NodeResolver.TestPartition(34251)] = 185;
            generatorToken[NodeResolver.TestPartition(34264)] = 186;
            generatorToken[NodeResolver.TestPartition(34287)] = 187;
            generatorToken[NodeResolver.TestPartition(34319)] = 188;
            generatorToken[NodeResolver.TestPartition(33659)] = 189;
            generatorToken[NodeResolver.TestPartition(33529)] = 190;
            generatorToken[NodeResolver.TestPartition(34419)] = 191;
            generatorToken[NodeResolver.TestPartition(34364)] = 192;
            generatorToken[NodeResolver.TestPartition(34377)] = 193;
            generatorToken[NodeResolver.TestPartition(34443)] = 194;
            generatorToken[NodeResolver.TestPartition(34400)] = 195;
            generatorToken[NodeResolver.TestPartition(34432)] = 196;
            generatorToken[NodeResolver.TestPartition(33476)] = 197;
            generatorToken[NodeResolver.TestPartition(34456)] = 198;
            generatorToken[NodeResolver.TestPartition(34528)] = 199;
            generatorToken[NodeResolver.TestPartition(34473)] = 200;
            generatorToken[NodeResolver.TestPartition(34486)] = 201;
            generatorToken[NodeResolver.TestPartition(34509)] = 202;
            generatorToken[NodeResolver.TestPartition(34596)] = 203;
            generatorToken[NodeResolver.TestPartition(34541)] = 204;
            generatorToken[NodeResolver.TestPartition(34554)] = 205;
            generatorToken[NodeResolver.TestPartition(34577)] = 206;
            generatorToken[NodeResolver.TestPartition(33829)] = 207;
            generatorToken[NodeResolver.TestPartition(34609)] = 208;
            generatorToken[NodeResolver.TestPartition(34677)] = 209;
            generatorToken[NodeResolver.TestPartition(34622)] = 210;
            generatorToken[NodeResolver.TestPartition(34635)] = 211;
            generatorToken[NodeResolver.TestPartition(34690)] = 212;
            generatorToken[NodeResolver.TestPartition(34658)] = 213;
            generatorToken[NodeResolver.TestPartition(33691)] = 214;
            generatorToken[NodeResolver.TestPartition(33511)] = 215;
            generatorToken[NodeResolver.TestPartition(34771)] = 216;
            generatorToken[NodeResolver.TestPartition(34716)] = 217;
            generatorToken[NodeResolver.TestPartition(34729)] = 218;
            generatorToken[NodeResolver.TestPartition(34752)] = 219;
            generatorToken[NodeResolver.TestPartition(34784)] = 220;
            generatorToken[NodeResolver.TestPartition(33736)] = 221;
            // Last entry and highest value, 222. After this line every value in the table lies
            // from 0 to 222. A string not added here has no entry, and reading it with the indexer
            // throws KeyNotFoundException, while TryGetValue returns false.
            generatorToken[NodeResolver.TestPartition(34797)] = 222;
        }
        /// <summary>
        /// Rebuilds windowPosition with the same argument sequence as ClearDrive, numbered the same
        /// way from 0 to 222. The one difference is the argument at index 140. Apart from that, and
        /// assuming TestPartition is consistent for equal arguments, a string present in both
        /// tables gets the same index from each. Like ClearDrive, it depends on no other state and
        /// can be called any number of times.
        /// </summary>
        private static void FindNode()
        {
            // A fresh Dictionary replaces any previous windowPosition, so entries from an earlier
            // call do not carry over. The default comparer makes keys ordinal and case-sensitive.
            windowPosition = new Dictionary<string, int>();
            // Same first argument and value as in generatorToken. Each following line again stores
            // one more than the line before it.
            windowPosition[NodeResolver.TestPartition(31891)] = 0;
            windowPosition[NodeResolver.TestPartition(31902)] = 1;
            windowPosition[NodeResolver.TestPartition(31915)] = 2;
            windowPosition[NodeResolver.TestPartition(31932)] = 3;
            windowPosition[NodeResolver.TestPartition(31953)] = 4;
            windowPosition[NodeResolver.TestPartition(31966)] = 5;
            windowPosition[NodeResolver.TestPartition(31981)] = 6;
            windowPosition[NodeResolver.TestPartition(32770)] = 7;
            windowPosition[NodeResolver.TestPartition(32021)] = 8;
            windowPosition[NodeResolver.TestPartition(32040)] = 9;
            windowPosition[NodeResolver.TestPartition(32061)] = 10;
            windowPosition[NodeResolver.TestPartition(32078)] = 11;
            windowPosition[NodeResolver.TestPartition(32087)] = 12;
            // The key from 32098 gets 13 here, matching generatorToken at this point. It is
            // overwritten further down in this method, where the same argument appears again.
            windowPosition[NodeResolver.TestPartition(32098)] = 13;
            windowPosition[NodeResolver.TestPartition(32111)] = 14;
            windowPosition[NodeResolver.TestPartition(32124)] = 15;
            windowPosition[NodeResolver.TestPartition(32135)] = 16;
            windowPosition[NodeResolver.TestPartition(32144)] = 17;
            windowPosition[NodeResolver.TestPartition(32151)] = 18;
            windowPosition[NodeResolver.TestPartition(32158)] = 19;
            windowPosition[NodeResolver.TestPartition(32169)] = 20;
            windowPosition[NodeResolver.TestPartition(32178)] = 21;
            windowPosition[NodeResolver.TestPartition(32187)] = 22;
            windowPosition[NodeResolver.TestPartition(32194)] = 23;
            windowPosition[NodeResolver.TestPartition(32205)] = 24;
            windowPosition[NodeResolver.TestPartition(32216)] = 25;
            windowPosition[NodeResolver.TestPartition(32225)] = 26;
            windowPosition[NodeResolver.TestPartition(32236)] = 27;
            windowPosition[NodeResolver.TestPartition(32255)] = 28;
            windowPosition[NodeResolver.TestPartition(32264)] = 29;
            windowPosition[NodeResolver.TestPartition(32275)] = 30;
            windowPosition[NodeResolver.TestPartition(32290)] = 31;
            windowPosition[NodeResolver.TestPartition(32307)] = 32;
            windowPosition[NodeResolver.TestPartition(32312)] = 33;
            windowPosition[NodeResolver.TestPartition(32315)] = 34;
            windowPosition[NodeResolver.TestPartition(32318)] = 35;
            windowPosition[NodeResolver.TestPartition(32321)] = 36;
            windowPosition[NodeResolver.TestPartition(32324)] = 37;
            windowPosition[NodeResolver.TestPartition(32327)] = 38;
            windowPosition[NodeResolver.TestPartition(32330)] = 39;
            // Argument 166 again receives 40, matching the entry at the same position in
            // generatorToken.
            windowPosition[NodeResolver.TestPartition(166)] = 40;
            windowPosition[NodeResolver.TestPartition(32333)] = 41;
            windowPosition[NodeResolver.TestPartition(32336)] = 42;
            windowPosition[NodeResolver.TestPartition(32339)] = 43;
            windowPosition[NodeResolver.TestPartition(32342)] = 44;
            windowPosition[NodeResolver.TestPartition(32345)] = 45;
            windowPosition[NodeResolver.TestPartition(32348)] = 46;
            windowPosition[NodeResolver.TestPartition(32351)] = 47;
            windowPosition[NodeResolver.TestPartition(32354)] = 48;
            windowPosition[NodeResolver.TestPartition(32357)] = 49;
            windowPosition[NodeResolver.TestPartition(32360)] = 50;
            windowPosition[NodeResolver.TestPartition(32363)] = 51;
            windowPosition[NodeResolver.TestPartition(32366)] = 52;
            windowPosition[NodeResolver.TestPartition(32369)] = 53;
            windowPosition[NodeResolver.TestPartition(163)] = 54;
            windowPosition[NodeResolver.TestPartition(32372)] = 55;
            windowPosition[NodeResolver.TestPartition(32375)] = 56;
            windowPosition[NodeResolver.TestPartition(32378)] = 57;
            windowPosition[NodeResolver.TestPartition(32381)] = 58;
            windowPosition[NodeResolver.TestPartition(32384)] = 59;
            windowPosition[NodeResolver.TestPartition(32407)] = 60;
            windowPosition[NodeResolver.TestPartition(32426)] = 61;
            windowPosition[NodeResolver.TestPartition(32451)] = 62;
            windowPosition[NodeResolver.TestPartition(32474)] = 63;
            windowPosition[NodeResolver.TestPartition(33192)] = 64;
            windowPosition[NodeResolver.TestPartition(32514)] = 65;
            windowPosition[NodeResolver.TestPartition(32517)] = 66;
            windowPosition[NodeResolver.TestPartition(32520)] = 67;
            windowPosition[NodeResolver.TestPartition(30634)] = 68;
            windowPosition[NodeResolver.TestPartition(32523)] = 69;
            windowPosition[NodeResolver.TestPartition(32526)] = 70;
            windowPosition[NodeResolver.TestPartition(31032)] = 71;
            windowPosition[NodeResolver.TestPartition(32529)] = 72;
            windowPosition[NodeResolver.TestPartition(32532)] = 73;
            windowPosition[NodeResolver.TestPartition(32535)] = 74;
            windowPosition[NodeResolver.TestPartition(32538)] = 75;
            windowPosition[NodeResolver.TestPartition(32541)] = 76;
            windowPosition[NodeResolver.TestPartition(32544)] = 77;
            windowPosition[NodeResolver.TestPartition(32547)] = 78;
            windowPosition[NodeResolver.TestPartition(32550)] = 79;
            windowPosition[NodeResolver.TestPartition(32553)] = 80;
            windowPosition[NodeResolver.TestPartition(32556)] = 81;
            windowPosition[NodeResolver.TestPartition(32559)] = 82;
            windowPosition[NodeResolver.TestPartition(32562)] = 83;
            windowPosition[NodeResolver.TestPartition(32565)] = 84;
            windowPosition[NodeResolver.TestPartition(32568)] = 85;
            windowPosition[NodeResolver.TestPartition(32571)] = 86;
            windowPosition[NodeResolver.TestPartition(32574)] = 87;
            windowPosition[NodeResolver.TestPartition(32577)] = 88;
            windowPosition[NodeResolver.TestPartition(32580)] = 89;
            windowPosition[NodeResolver.TestPartition(32583)] = 90;
            windowPosition[NodeResolver.TestPartition(32586)] = 91;
            windowPosition[NodeResolver.TestPartition(32605)] = 92;
            windowPosition[NodeResolver.TestPartition(32612)] = 93;
            windowPosition[NodeResolver.TestPartition(32633)] = 94;
            // The seven writes to the 33004 key follow the same pattern as in generatorToken: 95,
            // 97, 109, 111, 112, 117 and finally 125. After the method finishes, that string maps
            // to 125 here too.
            windowPosition[NodeResolver.TestPartition(33004)] = 95;
            windowPosition[NodeResolver.TestPartition(38978)] = 96;
            windowPosition[NodeResolver.TestPartition(33004)] = 97;
            windowPosition[NodeResolver.TestPartition(33017)] = 98;
            windowPosition[NodeResolver.TestPartition(32725)] = 99;
            windowPosition[NodeResolver.TestPartition(33046)] = 100;
            windowPosition[NodeResolver.TestPartition(33127)] = 101;
            windowPosition[NodeResolver.TestPartition(32924)] = 102;
            windowPosition[NodeResolver.TestPartition(32937)] = 103;
            windowPosition[NodeResolver.TestPartition(33214)] = 104;
            windowPosition[NodeResolver.TestPartition(33144)] = 105;
            windowPosition[NodeResolver.TestPartition(34238)] = 106;
            windowPosition[NodeResolver.TestPartition(32845)] = 107;
            windowPosition[NodeResolver.TestPartition(33446)] = 108;
            windowPosition[NodeResolver.TestPartition(33004)] = 109;
            windowPosition[NodeResolver.TestPartition(34351)] = 110;
            windowPosition[NodeResolver.TestPartition(33004)] = 111;
            windowPosition[NodeResolver.TestPartition(33004)] = 112;
            windowPosition[NodeResolver.TestPartition(32495)] = 113;
            // As in the other table, argument 32000 is numbered by position and receives 114.
            windowPosition[NodeResolver.TestPartition(32000)] = 114;
            windowPosition[NodeResolver.TestPartition(32793)] = 115;
            windowPosition[NodeResolver.TestPartition(33071)] = 116;
            windowPosition[NodeResolver.TestPartition(33004)] = 117;
            windowPosition[NodeResolver.TestPartition(32911)] = 118;
            windowPosition[NodeResolver.TestPartition(33379)] = 119;
            windowPosition[NodeResolver.TestPartition(33235)] = 120;
            windowPosition[NodeResolver.TestPartition(33599)] = 121;
            windowPosition[NodeResolver.TestPartition(34703)] = 122;
            windowPosition[NodeResolver.TestPartition(32872)] = 123;
            windowPosition[NodeResolver.TestPartition(33524)] = 124;
            // Last of the writes to the 33004 key in this method, leaving it at 125, the same as
            // in generatorToken.
            windowPosition[NodeResolver.TestPartition(33004)] = 125;
            windowPosition[NodeResolver.TestPartition(34816)] = 126;
            windowPosition[NodeResolver.TestPartition(34332)] = 127;
            windowPosition[NodeResolver.TestPartition(32654)] = 128;
            windowPosition[NodeResolver.TestPartition(32675)] = 129;
            windowPosition[NodeResolver.TestPartition(32684)] = 130;
            windowPosition[NodeResolver.TestPartition(32753)] = 131;
            windowPosition[NodeResolver.TestPartition(32718)] = 132;
            windowPosition[NodeResolver.TestPartition(33704)] = 133;
            windowPosition[NodeResolver.TestPartition(32738)] = 134;
            windowPosition[NodeResolver.TestPartition(33289)] = 135;
            windowPosition[NodeResolver.TestPartition(33880)] = 136;
            windowPosition[NodeResolver.TestPartition(33397)] = 137;
            windowPosition[NodeResolver.TestPartition(32818)] = 138;
            windowPosition[NodeResolver.TestPartition(33573)] = 139;
            // Unlike ClearDrive, this position passes 32098, which already received 13 earlier in
            // this method. The indexer overwrites that entry, so the key from 32098 ends at 140.
            // Worked trace: 13 at first, then 140. Value 13 ends up stored under no key in
            // windowPosition. No line in this method passes 33818, so the key generatorToken holds
            // for it has no entry here unless TestPartition returns the same string for some other
            // argument in this list.
            windowPosition[NodeResolver.TestPartition(32098)] = 140;
            // Numbering continues at 141 whatever happened on the line above, because values
            // follow line position and not the keys already present.
            windowPosition[NodeResolver.TestPartition(33797)] = 141;
            windowPosition[NodeResolver.TestPartition(33246)] = 142;
            windowPosition[NodeResolver.TestPartition(33723)] = 143;
            windowPosition[NodeResolver.TestPartition(33640)] = 144;
            windowPosition[NodeResolver.TestPartition(33774)] = 145;
            windowPosition[NodeResolver.TestPartition(33853)] = 146;
            windowPosition[NodeResolver.TestPartition(33203)] = 147;
            windowPosition[NodeResolver.TestPartition(33594)] = 148;
            windowPosition[NodeResolver.TestPartition(32985)] = 149;
            windowPosition[NodeResolver.TestPartition(32956)] = 150;
            windowPosition[NodeResolver.TestPartition(33315)] = 151;
            windowPosition[NodeResolver.TestPartition(33550)] = 152;
            windowPosition[NodeResolver.TestPartition(33451)] = 153;
            windowPosition[NodeResolver.TestPartition(33098)] = 154;
            windowPosition[NodeResolver.TestPartition(33670)] = 155;
            windowPosition[NodeResolver.TestPartition(33625)] = 156;
            windowPosition[NodeResolver.TestPartition(33747)] = 157;
            windowPosition[NodeResolver.TestPartition(33167)] = 158;
            windowPosition[NodeResolver.TestPartition(33954)] = 159;
            windowPosition[NodeResolver.TestPartition(33899)] = 160;
            windowPosition[NodeResolver.TestPartition(33912)] = 161;
            windowPosition[NodeResolver.TestPartition(33978)] = 162;
            windowPosition[NodeResolver.TestPartition(33935)] = 163;
            windowPosition[NodeResolver.TestPartition(33967)] = 164;
            windowPosition[NodeResolver.TestPartition(33392)] = 165;
            windowPosition[NodeResolver.TestPartition(33991)] = 166;
            windowPosition[NodeResolver.TestPartition(34063)] = 167;
            windowPosition[NodeResolver.TestPartition(34008)] = 168;
            windowPosition[NodeResolver.TestPartition(34021)] = 169;
            windowPosition[NodeResolver.TestPartition(34044)] = 170;
            windowPosition[NodeResolver.TestPartition(34131)] = 171;
            windowPosition[NodeResolver.TestPartition(34076)] = 172;
            windowPosition[NodeResolver.TestPartition(34089)] = 173;
            windowPosition[NodeResolver.TestPartition(34112)] = 174;
            windowPosition[NodeResolver.TestPartition(33618)] = 175;
            windowPosition[NodeResolver.TestPartition(34144)] = 176;
            windowPosition[NodeResolver.TestPartition(34212)] = 177;
            windowPosition[NodeResolver.TestPartition(34157)] = 178;
            windowPosition[NodeResolver.TestPartition(34170)] = 179;
            windowPosition[NodeResolver.TestPartition(34225)] = 180;
            windowPosition[NodeResolver.TestPartition(34193)] = 181;
            windowPosition[NodeResolver.TestPartition(33836)] = 182;
            windowPosition[NodeResolver.TestPartition(33433)] = 183;
            windowPosition[NodeResolver.TestPartition(34306)] = 184;
            windowPosition[NodeResolver.TestPartition(34251)] = 185;
            windowPosition[NodeResolver.TestPartition(34264)] = 186;
            // Entries from here on match generatorToken position for position, since both methods
            // pass the same arguments after index 140.
            windowPosition[NodeResolver.TestPartition(34287)] = 187;
            windowPosition[NodeResolver.TestPartition(34319)] = 188;
            windowPosition[NodeResolver.TestPartition(33659)] = 189;
            windowPosition[NodeResolver.TestPartition(33529)] = 190;
            windowPosition[NodeResolver.TestPartition(34419)] = 191;
            windowPosition[NodeResolver.TestPartition(34364)] = 192;
            windowPosition[NodeResolver.TestPartition(34377)] = 193;
            windowPosition[NodeResolver.TestPartition(34443)] = 194;
            windowPosition[NodeResolver.TestPartition(34400)] = 195;
            windowPosition[NodeResolver.TestPartition(34432)] = 196;
            windowPosition[NodeResolver.TestPartition(33476)] = 197;
            windowPosition[NodeResolver.TestPartition(34456)] = 198;
            windowPosition[NodeResolver.TestPartition(34528)] = 199;
            windowPosition[NodeResolver.TestPartition(34473)] = 200;
            windowPosition[NodeResolver.TestPartition(34486)] = 201;
            windowPosition[NodeResolver.TestPartition(34509)] = 202;
            windowPosition[NodeResolver.TestPartition(34596)] = 203;
            windowPosition[NodeResolver.TestPartition(34541)] = 204;
            windowPosition[NodeResolver.TestPartition(34554)] = 205;
            windowPosition[NodeResolver.TestPartition(34577)] = 206;
            windowPosition[NodeResolver.TestPartition(33829)] = 207;
            windowPosition[NodeResolver.TestPartition(34609)] = 208;
            windowPosition[NodeResolver.TestPartition(34677)] = 209;
            windowPosition[NodeResolver.TestPartition(34622)] = 210;
            windowPosition[NodeResolver.TestPartition(34635)] = 211;
            windowPosition[NodeResolver.TestPartition(34690)] = 212;
            windowPosition[NodeResolver.TestPartition(34658)] = 213;
            windowPosition[NodeResolver.TestPartition(33691)] = 214;
            windowPosition[NodeResolver.TestPartition(33511)] = 215;
            windowPosition[NodeResolver.TestPartition(34771)] = 216;
            windowPosition[NodeResolver.TestPartition(34716)] = 217;
            windowPosition[NodeResolver.TestPartition(34729)] = 218;
            windowPosition[NodeResolver.TestPartition(34752)] = 219;
            windowPosition[NodeResolver.TestPartition(34784)] = 220;
            windowPosition[NodeResolver.TestPartition(33736)] = 221;
            // Last entry, 222, the same as the final line of ClearDrive. The tables differ only
            // where index 140 and the 32098 key are involved, as traced above.
            windowPosition[NodeResolver.TestPartition(34797)] = 222;
        }
    }
}
