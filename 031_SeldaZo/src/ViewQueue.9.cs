using System.Collections.Generic;

namespace SeldaZo
{
    internal partial class ViewQueue : DialogLayout
    {
        /// <summary>
        /// Fills the static captionHeader table with names from CommandResolver.OrderProcess mapped
        /// to the codes 0 through 222, one code per statement in ascending order. Each call builds
        /// a new dictionary and swaps it in, so entries added to the old table by other code are
        /// lost, and readers holding the old reference keep seeing the old contents.
        /// </summary>
        private static void RebuildTreeNode()
        {
            // The table is assigned before any entry is stored. A reader of captionHeader may see
            // it while it is still only partly filled, so it should be treated as complete only
            // after this method returns.
            captionHeader = new Dictionary<string, int>();
            // Entries are stored with the indexer rather than Add. A repeated key therefore
            // replaces the earlier code instead of throwing, and the statement that runs last
            // decides the stored code. Reordering these lines can change which code a name
            // resolves to.
            captionHeader[CommandResolver.OrderProcess(31891)] = 0;
            captionHeader[CommandResolver.OrderProcess(31902)] = 1;
            captionHeader[CommandResolver.OrderProcess(31915)] = 2;
            captionHeader[CommandResolver.OrderProcess(31932)] = 3;
            captionHeader[CommandResolver.OrderProcess(31953)] = 4;
            captionHeader[CommandResolver.OrderProcess(31966)] = 5;
            captionHeader[CommandResolver.OrderProcess(31981)] = 6;
            captionHeader[CommandResolver.OrderProcess(32770)] = 7;
            captionHeader[CommandResolver.OrderProcess(32021)] = 8;
            captionHeader[CommandResolver.OrderProcess(32040)] = 9;
            captionHeader[CommandResolver.OrderProcess(32061)] = 10;
            captionHeader[CommandResolver.OrderProcess(32078)] = 11;
            captionHeader[CommandResolver.OrderProcess(32087)] = 12;
            captionHeader[CommandResolver.OrderProcess(32098)] = 13;
            captionHeader[CommandResolver.OrderProcess(32111)] = 14;
            captionHeader[CommandResolver.OrderProcess(32124)] = 15;
            captionHeader[CommandResolver.OrderProcess(32135)] = 16;
            captionHeader[CommandResolver.OrderProcess(32144)] = 17;
            captionHeader[CommandResolver.OrderProcess(32151)] = 18;
            captionHeader[CommandResolver.OrderProcess(32158)] = 19;
            captionHeader[CommandResolver.OrderProcess(32169)] = 20;
            captionHeader[CommandResolver.OrderProcess(32178)] = 21;
            captionHeader[CommandResolver.OrderProcess(32187)] = 22;
            captionHeader[CommandResolver.OrderProcess(32194)] = 23;
            captionHeader[CommandResolver.OrderProcess(32205)] = 24;
            captionHeader[CommandResolver.OrderProcess(32216)] = 25;
            captionHeader[CommandResolver.OrderProcess(32225)] = 26;
            captionHeader[CommandResolver.OrderProcess(32236)] = 27;
            captionHeader[CommandResolver.OrderProcess(32255)] = 28;
            captionHeader[CommandResolver.OrderProcess(32264)] = 29;
            captionHeader[CommandResolver.OrderProcess(32275)] = 30;
            captionHeader[CommandResolver.OrderProcess(32290)] = 31;
            captionHeader[CommandResolver.OrderProcess(32307)] = 32;
            captionHeader[CommandResolver.OrderProcess(32312)] = 33;
            captionHeader[CommandResolver.OrderProcess(32315)] = 34;
            captionHeader[CommandResolver.OrderProcess(32318)] = 35;
            captionHeader[CommandResolver.OrderProcess(32321)] = 36;
            captionHeader[CommandResolver.OrderProcess(32324)] = 37;
            captionHeader[CommandResolver.OrderProcess(32327)] = 38;
            captionHeader[CommandResolver.OrderProcess(32330)] = 39;
            // The argument here (166), and 163 further down, lies far below the surrounding range.
            // Only the string OrderProcess returns matters to the table; the argument's position
            // among the others does not.
            captionHeader[CommandResolver.OrderProcess(166)] = 40;
            captionHeader[CommandResolver.OrderProcess(32333)] = 41;
            captionHeader[CommandResolver.OrderProcess(32336)] = 42;
            captionHeader[CommandResolver.OrderProcess(32339)] = 43;
            captionHeader[CommandResolver.OrderProcess(32342)] = 44;
            captionHeader[CommandResolver.OrderProcess(32345)] = 45;
            captionHeader[CommandResolver.OrderProcess(32348)] = 46;
            captionHeader[CommandResolver.OrderProcess(32351)] = 47;
            captionHeader[CommandResolver.OrderProcess(32354)] = 48;
            captionHeader[CommandResolver.OrderProcess(32357)] = 49;
            captionHeader[CommandResolver.OrderProcess(32360)] = 50;
            captionHeader[CommandResolver.OrderProcess(32363)] = 51;
            captionHeader[CommandResolver.OrderProcess(32366)] = 52;
            captionHeader[CommandResolver.OrderProcess(32369)] = 53;
            captionHeader[CommandResolver.OrderProcess(163)] = 54;
            captionHeader[CommandResolver.OrderProcess(32372)] = 55;
            captionHeader[CommandResolver.OrderProcess(32375)] = 56;
            captionHeader[CommandResolver.OrderProcess(32378)] = 57;
            captionHeader[CommandResolver.OrderProcess(32381)] = 58;
            captionHeader[CommandResolver.OrderProcess(32384)] = 59;
            captionHeader[CommandResolver.OrderProcess(32407)] = 60;
            captionHeader[CommandResolver.OrderProcess(32426)] = 61;
            captionHeader[CommandResolver.OrderProcess(32451)] = 62;
            captionHeader[CommandResolver.OrderProcess(32474)] = 63;
            captionHeader[CommandResolver.OrderProcess(33192)] = 64;
            captionHeader[CommandResolver.OrderProcess(32514)] = 65;
            captionHeader[CommandResolver.OrderProcess(32517)] = 66;
            captionHeader[CommandResolver.OrderProcess(32520)] = 67;
            captionHeader[CommandResolver.OrderProcess(30634)] = 68;
            captionHeader[CommandResolver.OrderProcess(32523)] = 69;
            captionHeader[CommandResolver.OrderProcess(32526)] = 70;
            captionHeader[CommandResolver.OrderProcess(31032)] = 71;
            captionHeader[CommandResolver.OrderProcess(32529)] = 72;
            captionHeader[CommandResolver.OrderProcess(32532)] = 73;
            captionHeader[CommandResolver.OrderProcess(32535)] = 74;
            captionHeader[CommandResolver.OrderProcess(32538)] = 75;
            captionHeader[CommandResolver.OrderProcess(32541)] = 76;
            captionHeader[CommandResolver.OrderProcess(32544)] = 77;
            captionHeader[CommandResolver.OrderProcess(32547)] = 78;
            captionHeader[CommandResolver.OrderProcess(32550)] = 79;
            captionHeader[CommandResolver.OrderProcess(32553)] = 80;
            captionHeader[CommandResolver.OrderProcess(32556)] = 81;
            captionHeader[CommandResolver.OrderProcess(32559)] = 82;
            captionHeader[CommandResolver.OrderProcess(32562)] = 83;
            captionHeader[CommandResolver.OrderProcess(32565)] = 84;
            captionHeader[CommandResolver.OrderProcess(32568)] = 85;
            captionHeader[CommandResolver.OrderProcess(32571)] = 86;
            captionHeader[CommandResolver.OrderProcess(32574)] = 87;
            captionHeader[CommandResolver.OrderProcess(32577)] = 88;
            captionHeader[CommandResolver.OrderProcess(32580)] = 89;
            captionHeader[CommandResolver.OrderProcess(32583)] = 90;
            captionHeader[CommandResolver.OrderProcess(32586)] = 91;
            captionHeader[CommandResolver.OrderProcess(32605)] = 92;
            captionHeader[CommandResolver.OrderProcess(32612)] = 93;
            captionHeader[CommandResolver.OrderProcess(32633)] = 94;
            // OrderProcess(33004) is requested here for code 95 and again for codes 97, 109, 111,
            // 112, 117 and 125. The indexer overwrites on every repeat, so that key ends up with
            // 125. Codes 95, 97, 109, 111, 112 and 117 are not reached through this key after the
            // method finishes.
            captionHeader[CommandResolver.OrderProcess(33004)] = 95;
            // Because keys repeat, the finished dictionary holds fewer than 223 entries even
            // though the codes run from 0 to 222. Code that relies on Count, or on every code
            // having a name, has to allow for these gaps.
            captionHeader[CommandResolver.OrderProcess(38978)] = 96;
            captionHeader[CommandResolver.OrderProcess(33004)] = 97;
            captionHeader[CommandResolver.OrderProcess(33017)] = 98;
            captionHeader[CommandResolver.OrderProcess(32725)] = 99;
            captionHeader[CommandResolver.OrderProcess(33046)] = 100;
            captionHeader[CommandResolver.OrderProcess(33127)] = 101;
            captionHeader[CommandResolver.OrderProcess(32924)] = 102;
            captionHeader[CommandResolver.OrderProcess(32937)] = 103;
            captionHeader[CommandResolver.OrderProcess(33214)] = 104;
            captionHeader[CommandResolver.OrderProcess(33144)] = 105;
            captionHeader[CommandResolver.OrderProcess(34238)] = 106;
            captionHeader[CommandResolver.OrderProcess(32845)] = 107;
            captionHeader[CommandResolver.OrderProcess(33446)] = 108;
            captionHeader[CommandResolver.OrderProcess(33004)] = 109;
            captionHeader[CommandResolver.OrderProcess(34351)] = 110;
            captionHeader[CommandResolver.OrderProcess(33004)] = 111;
            captionHeader[CommandResolver.OrderProcess(33004)] = 112;
            captionHeader[CommandResolver.OrderProcess(32495)] = 113;
            // Codes are assigned in statement order, not in the order of the OrderProcess
            // arguments. For example, 32000 receives 114 while nearby arguments receive codes near
            // 6 and 7. Inserting a statement in the middle shifts nothing automatically, because
            // each code is written out by hand.
            captionHeader[CommandResolver.OrderProcess(32000)] = 114;
            captionHeader[CommandResolver.OrderProcess(32793)] = 115;
            captionHeader[CommandResolver.OrderProcess(33071)] = 116;
            captionHeader[CommandResolver.OrderProcess(33004)] = 117;
            captionHeader[CommandResolver.OrderProcess(32911)] = 118;
            captionHeader[CommandResolver.OrderProcess(33379)] = 119;
            captionHeader[CommandResolver.OrderProcess(33235)] = 120;
            captionHeader[CommandResolver.OrderProcess(33599)] = 121;
            captionHeader[CommandResolver.OrderProcess(34703)] = 122;
            captionHeader[CommandResolver.OrderProcess(32872)] = 123;
            captionHeader[CommandResolver.OrderProcess(33524)] = 124;
            // This is the last assignment for OrderProcess(33004), so 125 is the code that key
            // keeps. Moving any earlier statement that uses the same argument below this one would
            // change that result.
            captionHeader[CommandResolver.OrderProcess(33004)] = 125;
            captionHeader[CommandResolver.OrderProcess(34816)] = 126;
            captionHeader[CommandResolver.OrderProcess(34332)] = 127;
            captionHeader[CommandResolver.OrderProcess(32654)] = 128;
            captionHeader[CommandResolver.OrderProcess(32675)] = 129;
            captionHeader[CommandResolver.OrderProcess(32684)] = 130;
            captionHeader[CommandResolver.OrderProcess(32753)] = 131;
            captionHeader[CommandResolver.OrderProcess(32718)] = 132;
            captionHeader[CommandResolver.OrderProcess(33704)] = 133;
            captionHeader[CommandResolver.OrderProcess(32738)] = 134;
            captionHeader[CommandResolver.OrderProcess(33289)] = 135;
            captionHeader[CommandResolver.OrderProcess(33880)] = 136;
            captionHeader[CommandResolver.OrderProcess(33397)] = 137;
            captionHeader[CommandResolver.OrderProcess(32818)] = 138;
            captionHeader[CommandResolver.OrderProcess(33573)] = 139;
            captionHeader[CommandResolver.OrderProcess(33818)] = 140;
            captionHeader[CommandResolver.OrderProcess(33797)] = 141;
            captionHeader[CommandResolver.OrderProcess(33246)] = 142;
            captionHeader[CommandResolver.OrderProcess(33723)] = 143;
            captionHeader[CommandResolver.OrderProcess(33640)] = 144;
            captionHeader[CommandResolver.OrderProcess(33774)] = 145;
            captionHeader[CommandResolver.OrderProcess(33853)] = 146;
            captionHeader[CommandResolver.OrderProcess(33203)] = 147;
            captionHeader[CommandResolver.OrderProcess(33594)] = 148;
            captionHeader[CommandResolver.OrderProcess(32985)] = 149;
            captionHeader[CommandResolver.OrderProcess(32956)] = 150;
            captionHeader[CommandResolver.OrderProcess(33315)] = 151;
            captionHeader[CommandResolver.OrderProcess(33550)] = 152;
            captionHeader[CommandResolver.OrderProcess(33451)] = 153;
            captionHeader[CommandResolver.OrderProcess(33098)] = 154;
            captionHeader[CommandResolver.OrderProcess(33670)] = 155;
            captionHeader[CommandResolver.OrderProcess(33625)] = 156;
            captionHeader[CommandResolver.OrderProcess(33747)] = 157;
            captionHeader[CommandResolver.OrderProcess(33167)] = 158;
            captionHeader[CommandResolver.OrderProcess(33954)] = 159;
            captionHeader[CommandResolver.OrderProcess(33899)] = 160;
            captionHeader[CommandResolver.OrderProcess(33912)] = 161;
            captionHeader[CommandResolver.OrderProcess(33978)] = 162;
            captionHeader[CommandResolver.OrderProcess(33935)] = 163;
            captionHeader[CommandResolver.OrderProcess(33967)] = 164;
            captionHeader[CommandResolver.OrderProcess(33392)] = 165;
            captionHeader[CommandResolver.OrderProcess(33991)] = 166;
            captionHeader[CommandResolver.OrderProcess(34063)] = 167;
            captionHeader[CommandResolver.OrderProcess(34008)] = 168;
            captionHeader[CommandResolver.OrderProcess(34021)] = 169;
            captionHeader[CommandResolver.OrderProcess(34044)] = 170;
            captionHeader[CommandResolver.OrderProcess(34131)] = 171;
            captionHeader[CommandResolver.OrderProcess(34076)] = 172;
            captionHeader[CommandResolver.OrderProcess(34089)] = 173;
            captionHeader[CommandResolver.OrderProcess(34112)] = 174;
            captionHeader[CommandResolver.OrderProcess(33618)] = 175;
            captionHeader[CommandResolver.OrderProcess(34144)] = 176;
            captionHeader[CommandResolver.OrderProcess(34212)] = 177;
            captionHeader[CommandResolver.OrderProcess(34157)] = 178;
            captionHeader[CommandResolver.OrderProcess(34170)] = 179;
            captionHeader[CommandResolver.OrderProcess(34225)] = 180;
            captionHeader[CommandResolver.OrderProcess(34193)] = 181;
            captionHeader[CommandResolver.OrderProcess(33836)] = 182;
            captionHeader[CommandResolver.OrderProcess(33433)] = 183;
            captionHeader[CommandResolver.OrderProcess(34306)] = 184;
            captionHeader[CommandResolver.OrderProcess(34251)] = 185;
            captionHeader[CommandResolver.OrderProcess(34264)] = 186;
            captionHeader[CommandResolver.OrderProcess(34287)] = 187;
            captionHeader[CommandResolver.OrderProcess(34319)] = 188;
            captionHeader[CommandResolver.OrderProcess(33659)] = 189;
            captionHeader[CommandResolver.OrderProcess(33529)] = 190;
            captionHeader[CommandResolver.OrderProcess(34419)] = 191;
            captionHeader[CommandResolver.OrderProcess(34364)] = 192;
            captionHeader[CommandResolver.OrderProcess(34377)] = 193;
            captionHeader[CommandResolver.OrderProcess(34443)] = 194;
            captionHeader[CommandResolver.OrderProcess(34400)] = 195;
            captionHeader[CommandResolver.OrderProcess(34432)] = 196;
            captionHeader[CommandResolver.OrderProcess(33476)] = 197;
            captionHeader[CommandResolver.OrderProcess(34456)] = 198;
            captionHeader[CommandResolver.OrderProcess(34528)] = 199;
            captionHeader[CommandResolver.OrderProcess(34473)] = 200;
            captionHeader[CommandResolver.OrderProcess(34486)] = 201;
            captionHeader[CommandResolver.OrderProcess(34509)] = 202;
            captionHeader[CommandResolver.OrderProcess(34596)] = 203;
            captionHeader[CommandResolver.OrderProcess(34541)] = 204;
            captionHeader[CommandResolver.OrderProcess(34554)] = 205;
            captionHeader[CommandResolver.OrderProcess(34577)] = 206;
            captionHeader[CommandResolver.OrderProcess(33829)] = 207;
            captionHeader[CommandResolver.OrderProcess(34609)] = 208;
            captionHeader[CommandResolver.OrderProcess(34677)] = 209;
            captionHeader[CommandResolver.OrderProcess(34622)] = 210;
            captionHeader[CommandResolver.OrderProcess(34635)] = 211;
            captionHeader[CommandResolver.OrderProcess(34690)] = 212;
            captionHeader[CommandResolver.OrderProcess(34658)] = 213;
            captionHeader[CommandResolver.OrderProcess(33691)] = 214;
            captionHeader[CommandResolver.OrderProcess(33511)] = 215;
            captionHeader[CommandResolver.OrderProcess(34771)] = 216;
            captionHeader[CommandResolver.OrderProcess(34716)] = 217;
            captionHeader[CommandResolver.OrderProcess(34729)] = 218;
            captionHeader[CommandResolver.OrderProcess(34752)] = 219;
            captionHeader[CommandResolver.OrderProcess(34784)] = 220;
            captionHeader[CommandResolver.OrderProcess(33736)] = 221;
            // The highest code is 222. Any array or range check sized from these codes needs at
            // least 223 slots. A lookup for a name that is not in the table finds no entry,
            // because this method adds no fallback.
            captionHeader[CommandResolver.OrderProcess(34797)] = 222;
        }
    }
}
