using System.Collections.Generic;

namespace SeldaZo
{
    internal partial class QueueSite : ActivatorCollection
    {
        /// <summary>
        /// Fills the shared name-to-index table. Index values run from 0 to 222 in order, but
        /// because some keys repeat, the table ends up with fewer than 223 entries, and some index
        /// numbers have no key left that maps to them.
        /// </summary>
        private static void HideMemory()
        {
            // Builds a fresh dictionary instead of clearing the old one. Code that already holds a
            // reference to the earlier table keeps that reference, and calling this method again
            // replaces the whole table. It uses the default string comparer, which is ordinal and
            // case-sensitive, so keys must match exactly.
            managerDisposed = new Dictionary<string,int>();
// Entries are set through the indexer, not Add. If a key is already present, the indexer
// overwrites its value without throwing, so the last assignment for a key decides what it maps to.
// If these lines are switched to Add, the first repeated key will throw an ArgumentException
// partway through, leaving the table half filled.
managerDisposed[DeviceHelper.DisconnectOutline(31891)] = 0;
managerDisposed[DeviceHelper.DisconnectOutline(31902)] = 1;
managerDisposed[DeviceHelper.DisconnectOutline(31915)] = 2;
managerDisposed[DeviceHelper.DisconnectOutline(31932)] = 3;
managerDisposed[DeviceHelper.DisconnectOutline(31953)] = 4;
managerDisposed[DeviceHelper.DisconnectOutline(31966)] = 5;
managerDisposed[DeviceHelper.DisconnectOutline(31981)] = 6;
managerDisposed[DeviceHelper.DisconnectOutline(32770)] = 7;
managerDisposed[DeviceHelper.DisconnectOutline(32021)] = 8;
managerDisposed[DeviceHelper.DisconnectOutline(32040)] = 9;
managerDisposed[DeviceHelper.DisconnectOutline(32061)] = 10;
managerDisposed[DeviceHelper.DisconnectOutline(32078)] = 11;
managerDisposed[DeviceHelper.DisconnectOutline(32087)] = 12;
managerDisposed[DeviceHelper.DisconnectOutline(32098)] = 13;
managerDisposed[DeviceHelper.DisconnectOutline(32111)] = 14;
managerDisposed[DeviceHelper.DisconnectOutline(32124)] = 15;
managerDisposed[DeviceHelper.DisconnectOutline(32135)] = 16;
managerDisposed[DeviceHelper.DisconnectOutline(32144)] = 17;
managerDisposed[DeviceHelper.DisconnectOutline(32151)] = 18;
managerDisposed[DeviceHelper.DisconnectOutline(32158)] = 19;
managerDisposed[DeviceHelper.DisconnectOutline(32169)] = 20;
managerDisposed[DeviceHelper.DisconnectOutline(32178)] = 21;
managerDisposed[DeviceHelper.DisconnectOutline(32187)] = 22;
managerDisposed[DeviceHelper.DisconnectOutline(32194)] = 23;
managerDisposed[DeviceHelper.DisconnectOutline(32205)] = 24;
managerDisposed[DeviceHelper.DisconnectOutline(32216)] = 25;
managerDisposed[DeviceHelper.DisconnectOutline(32225)] = 26;
managerDisposed[DeviceHelper.DisconnectOutline(32236)] = 27;
managerDisposed[DeviceHelper.DisconnectOutline(32255)] = 28;
managerDisposed[DeviceHelper.DisconnectOutline(32264)] = 29;
managerDisposed[DeviceHelper.DisconnectOutline(32275)] = 30;
managerDisposed[DeviceHelper.DisconnectOutline(32290)] = 31;
managerDisposed[DeviceHelper.DisconnectOutline(32307)] = 32;
managerDisposed[DeviceHelper.DisconnectOutline(32312)] = 33;
managerDisposed[DeviceHelper.DisconnectOutline(32315)] = 34;
managerDisposed[DeviceHelper.DisconnectOutline(32318)] = 35;
managerDisposed[DeviceHelper.DisconnectOutline(32321)] = 36;
managerDisposed[DeviceHelper.DisconnectOutline(32324)] = 37;
managerDisposed[DeviceHelper.DisconnectOutline(32327)] = 38;
managerDisposed[DeviceHelper.DisconnectOutline(32330)] = 39;
// The out-of-sequence argument here changes nothing about the ordering rule. Only the string that
// DisconnectOutline returns matters. If it returns a string already used as a key, this index
// overwrites the earlier one.
managerDisposed[DeviceHelper.DisconnectOutline(166)] = 40;
managerDisposed[DeviceHelper.DisconnectOutline(32333)] = 41;
managerDisposed[DeviceHelper.DisconnectOutline(32336)] = 42;
managerDisposed[DeviceHelper.DisconnectOutline(32339)] = 43;
managerDisposed[DeviceHelper.DisconnectOutline(32342)] = 44;
managerDisposed[DeviceHelper.DisconnectOutline(32345)] = 45;
managerDisposed[DeviceHelper.DisconnectOutline(32348)] = 46;
managerDisposed[DeviceHelper.DisconnectOutline(32351)] = 47;
managerDisposed[DeviceHelper.DisconnectOutline(32354)] = 48;
managerDisposed[DeviceHelper.DisconnectOutline(32357)] = 49;
managerDisposed[DeviceHelper.DisconnectOutline(32360)] = 50;
managerDisposed[DeviceHelper.DisconnectOutline(32363)] = 51;
managerDisposed[DeviceHelper.DisconnectOutline(32366)] = 52;
managerDisposed[DeviceHelper.DisconnectOutline(32369)] = 53;
managerDisposed[DeviceHelper.DisconnectOutline(163)] = 54;
managerDisposed[DeviceHelper.DisconnectOutline(32372)] = 55;
managerDisposed[DeviceHelper.DisconnectOutline(32375)] = 56;
managerDisposed[DeviceHelper.DisconnectOutline(32378)] = 57;
managerDisposed[DeviceHelper.DisconnectOutline(32381)] = 58;
managerDisposed[DeviceHelper.DisconnectOutline(32384)] = 59;
managerDisposed[DeviceHelper.DisconnectOutline(32407)] = 60;
managerDisposed[DeviceHelper.DisconnectOutline(32426)] = 61;
managerDisposed[DeviceHelper.DisconnectOutline(32451)] = 62;
managerDisposed[DeviceHelper.DisconnectOutline(32474)] = 63;
managerDisposed[DeviceHelper.DisconnectOutline(33192)] = 64;
managerDisposed[DeviceHelper.DisconnectOutline(32514)] = 65;
managerDisposed[DeviceHelper.DisconnectOutline(32517)] = 66;
managerDisposed[DeviceHelper.DisconnectOutline(32520)] = 67;
managerDisposed[DeviceHelper.DisconnectOutline(30634)] = 68;
managerDisposed[DeviceHelper.DisconnectOutline(32523)] = 69;
managerDisposed[DeviceHelper.DisconnectOutline(32526)] = 70;
managerDisposed[DeviceHelper.DisconnectOutline(31032)] = 71;
managerDisposed[DeviceHelper.DisconnectOutline(32529)] = 72;
managerDisposed[DeviceHelper.DisconnectOutline(32532)] = 73;
managerDisposed[DeviceHelper.DisconnectOutline(32535)] = 74;
managerDisposed[DeviceHelper.DisconnectOutline(32538)] = 75;
managerDisposed[DeviceHelper.DisconnectOutline(32541)] = 76;
managerDisposed[DeviceHelper.DisconnectOutline(32544)] = 77;
managerDisposed[DeviceHelper.DisconnectOutline(32547)] = 78;
managerDisposed[DeviceHelper.DisconnectOutline(32550)] = 79;
managerDisposed[DeviceHelper.DisconnectOutline(32553)] = 80;
managerDisposed[DeviceHelper.DisconnectOutline(32556)] = 81;
managerDisposed[DeviceHelper.DisconnectOutline(32559)] = 82;
managerDisposed[DeviceHelper.DisconnectOutline(32562)] = 83;
managerDisposed[DeviceHelper.DisconnectOutline(32565)] = 84;
managerDisposed[DeviceHelper.DisconnectOutline(32568)] = 85;
managerDisposed[DeviceHelper.DisconnectOutline(32571)] = 86;
managerDisposed[DeviceHelper.DisconnectOutline(32574)] = 87;
managerDisposed[DeviceHelper.DisconnectOutline(32577)] = 88;
managerDisposed[DeviceHelper.DisconnectOutline(32580)] = 89;
managerDisposed[DeviceHelper.DisconnectOutline(32583)] = 90;
managerDisposed[DeviceHelper.DisconnectOutline(32586)] = 91;
managerDisposed[DeviceHelper.DisconnectOutline(32605)] = 92;
managerDisposed[DeviceHelper.DisconnectOutline(32612)] = 93;
managerDisposed[DeviceHelper.DisconnectOutline(32633)] = 94;
// The argument 33004 appears for indices 95, 97, 109, 111, 112, 117 and 125. Each of these lines
// overwrites the previous one. Example: after line 109 the key maps to 109, and after line 139 it
// maps to 125. Indices 95, 97, 109, 111, 112 and 117 are therefore not reachable through that key.
managerDisposed[DeviceHelper.DisconnectOutline(33004)] = 95;
// Keys are compared as the returned strings, not as the numbers passed in. Two different arguments
// that produce equal strings would also collapse into one entry, with the later index winning.
managerDisposed[DeviceHelper.DisconnectOutline(38978)] = 96;
// Another repeat of 33004. It overwrites index 109 with 111, and line 126 then overwrites this
// value with 112.
managerDisposed[DeviceHelper.DisconnectOutline(33004)] = 97;
managerDisposed[DeviceHelper.DisconnectOutline(33017)] = 98;
managerDisposed[DeviceHelper.DisconnectOutline(32725)] = 99;
managerDisposed[DeviceHelper.DisconnectOutline(33046)] = 100;
managerDisposed[DeviceHelper.DisconnectOutline(33127)] = 101;
managerDisposed[DeviceHelper.DisconnectOutline(32924)] = 102;
managerDisposed[DeviceHelper.DisconnectOutline(32937)] = 103;
managerDisposed[DeviceHelper.DisconnectOutline(33214)] = 104;
managerDisposed[DeviceHelper.DisconnectOutline(33144)] = 105;
managerDisposed[DeviceHelper.DisconnectOutline(34238)] = 106;
managerDisposed[DeviceHelper.DisconnectOutline(32845)] = 107;
managerDisposed[DeviceHelper.DisconnectOutline(33446)] = 108;
managerDisposed[DeviceHelper.DisconnectOutline(33004)] = 109;
managerDisposed[DeviceHelper.DisconnectOutline(34351)] = 110;
// Moving, deleting or reordering any line that uses 33004 changes which index that key returns.
// The surviving value is always the one on the last such line in this method.
managerDisposed[DeviceHelper.DisconnectOutline(33004)] = 111;
managerDisposed[DeviceHelper.DisconnectOutline(33004)] = 112;
managerDisposed[DeviceHelper.DisconnectOutline(32495)] = 113;
managerDisposed[DeviceHelper.DisconnectOutline(32000)] = 114;
managerDisposed[DeviceHelper.DisconnectOutline(32793)] = 115;
managerDisposed[DeviceHelper.DisconnectOutline(33071)] = 116;
managerDisposed[DeviceHelper.DisconnectOutline(33004)] = 117;
managerDisposed[DeviceHelper.DisconnectOutline(32911)] = 118;
managerDisposed[DeviceHelper.DisconnectOutline(33379)] = 119;
managerDisposed[DeviceHelper.DisconnectOutline(33235)] = 120;
managerDisposed[DeviceHelper.DisconnectOutline(33599)] = 121;
managerDisposed[DeviceHelper.DisconnectOutline(34703)] = 122;
managerDisposed[DeviceHelper.DisconnectOutline(32872)] = 123;
managerDisposed[DeviceHelper.DisconnectOutline(33524)] = 124;
// This is the final assignment for 33004, so the key built from it resolves to 125 once the method
// finishes.
managerDisposed[DeviceHelper.DisconnectOutline(33004)] = 125;
managerDisposed[DeviceHelper.DisconnectOutline(34816)] = 126;
managerDisposed[DeviceHelper.DisconnectOutline(34332)] = 127;
managerDisposed[DeviceHelper.DisconnectOutline(32654)] = 128;
managerDisposed[DeviceHelper.DisconnectOutline(32675)] = 129;
managerDisposed[DeviceHelper.DisconnectOutline(32684)] = 130;
managerDisposed[DeviceHelper.DisconnectOutline(32753)] = 131;
managerDisposed[DeviceHelper.DisconnectOutline(32718)] = 132;
managerDisposed[DeviceHelper.DisconnectOutline(33704)] = 133;
managerDisposed[DeviceHelper.DisconnectOutline(32738)] = 134;
managerDisposed[DeviceHelper.DisconnectOutline(33289)] = 135;
managerDisposed[DeviceHelper.DisconnectOutline(33880)] = 136;
managerDisposed[DeviceHelper.DisconnectOutline(33397)] = 137;
managerDisposed[DeviceHelper.DisconnectOutline(32818)] = 138;
managerDisposed[DeviceHelper.DisconnectOutline(33573)] = 139;
managerDisposed[DeviceHelper.DisconnectOutline(33818)] = 140;
managerDisposed[DeviceHelper.DisconnectOutline(33797)] = 141;
managerDisposed[DeviceHelper.DisconnectOutline(33246)] = 142;
managerDisposed[DeviceHelper.DisconnectOutline(33723)] = 143;
managerDisposed[DeviceHelper.DisconnectOutline(33640)] = 144;
managerDisposed[DeviceHelper.DisconnectOutline(33774)] = 145;
managerDisposed[DeviceHelper.DisconnectOutline(33853)] = 146;
managerDisposed[DeviceHelper.DisconnectOutline(33203)] = 147;
managerDisposed[DeviceHelper.DisconnectOutline(33594)] = 148;
managerDisposed[DeviceHelper.DisconnectOutline(32985)] = 149;
managerDisposed[DeviceHelper.DisconnectOutline(32956)] = 150;
managerDisposed[DeviceHelper.DisconnectOutline(33315)] = 151;
managerDisposed[DeviceHelper.DisconnectOutline(33550)] = 152;
managerDisposed[DeviceHelper.DisconnectOutline(33451)] = 153;
managerDisposed[DeviceHelper.DisconnectOutline(33098)] = 154;
managerDisposed[DeviceHelper.DisconnectOutline(33670)] = 155;
managerDisposed[DeviceHelper.DisconnectOutline(33625)] = 156;
managerDisposed[DeviceHelper.DisconnectOutline(33747)] = 157;
managerDisposed[DeviceHelper.DisconnectOutline(33167)] = 158;
managerDisposed[DeviceHelper.DisconnectOutline(33954)] = 159;
managerDisposed[DeviceHelper.DisconnectOutline(33899)] = 160;
managerDisposed[DeviceHelper.DisconnectOutline(33912)] = 161;
managerDisposed[DeviceHelper.DisconnectOutline(33978)] = 162;
managerDisposed[DeviceHelper.DisconnectOutline(33935)] = 163;
managerDisposed[DeviceHelper.DisconnectOutline(33967)] = 164;
managerDisposed[DeviceHelper.DisconnectOutline(33392)] = 165;
managerDisposed[DeviceHelper.DisconnectOutline(33991)] = 166;
managerDisposed[DeviceHelper.DisconnectOutline(34063)] = 167;
managerDisposed[DeviceHelper.DisconnectOutline(34008)] = 168;
managerDisposed[DeviceHelper.DisconnectOutline(34021)] = 169;
managerDisposed[DeviceHelper.DisconnectOutline(34044)] = 170;
managerDisposed[DeviceHelper.DisconnectOutline(34131)] = 171;
managerDisposed[DeviceHelper.DisconnectOutline(34076)] = 172;
managerDisposed[DeviceHelper.DisconnectOutline(34089)] = 173;
managerDisposed[DeviceHelper.DisconnectOutline(34112)] = 174;
managerDisposed[DeviceHelper.DisconnectOutline(33618)] = 175;
managerDisposed[DeviceHelper.DisconnectOutline(34144)] = 176;
managerDisposed[DeviceHelper.DisconnectOutline(34212)] = 177;
managerDisposed[DeviceHelper.DisconnectOutline(34157)] = 178;
managerDisposed[DeviceHelper.DisconnectOutline(34170)] = 179;
managerDisposed[DeviceHelper.DisconnectOutline(34225)] = 180;
managerDisposed[DeviceHelper.DisconnectOutline(34193)] = 181;
managerDisposed[DeviceHelper.DisconnectOutline(33836)] = 182;
managerDisposed[DeviceHelper.DisconnectOutline(33433)] = 183;
managerDisposed[DeviceHelper.DisconnectOutline(34306)] = 184;
managerDisposed[DeviceHelper.DisconnectOutline(34251)] = 185;
managerDisposed[DeviceHelper.DisconnectOutline(34264)] = 186;
managerDisposed[DeviceHelper.DisconnectOutline(34287)] = 187;
managerDisposed[DeviceHelper.DisconnectOutline(34319)] = 188;
managerDisposed[DeviceHelper.DisconnectOutline(33659)] = 189;
managerDisposed[DeviceHelper.DisconnectOutline(33529)] = 190;
managerDisposed[DeviceHelper.DisconnectOutline(34419)] = 191;
managerDisposed[DeviceHelper.DisconnectOutline(34364)] = 192;
managerDisposed[DeviceHelper.DisconnectOutline(34377)] = 193;
managerDisposed[DeviceHelper.DisconnectOutline(34443)] = 194;
managerDisposed[DeviceHelper.DisconnectOutline(34400)] = 195;
managerDisposed[DeviceHelper.DisconnectOutline(34432)] = 196;
managerDisposed[DeviceHelper.DisconnectOutline(33476)] = 197;
managerDisposed[DeviceHelper.DisconnectOutline(34456)] = 198;
managerDisposed[DeviceHelper.DisconnectOutline(34528)] = 199;
managerDisposed[DeviceHelper.DisconnectOutline(34473)] = 200;
managerDisposed[DeviceHelper.DisconnectOutline(34486)] = 201;
managerDisposed[DeviceHelper.DisconnectOutline(34509)] = 202;
managerDisposed[DeviceHelper.DisconnectOutline(34596)] = 203;
managerDisposed[DeviceHelper.DisconnectOutline(34541)] = 204;
managerDisposed[DeviceHelper.DisconnectOutline(34554)] = 205;
managerDisposed[DeviceHelper.DisconnectOutline(34577)] = 206;
managerDisposed[DeviceHelper.DisconnectOutline(33829)] = 207;
managerDisposed[DeviceHelper.DisconnectOutline(34609)] = 208;
managerDisposed[DeviceHelper.DisconnectOutline(34677)] = 209;
managerDisposed[DeviceHelper.DisconnectOutline(34622)] = 210;
managerDisposed[DeviceHelper.DisconnectOutline(34635)] = 211;
managerDisposed[DeviceHelper.DisconnectOutline(34690)] = 212;
managerDisposed[DeviceHelper.DisconnectOutline(34658)] = 213;
managerDisposed[DeviceHelper.DisconnectOutline(33691)] = 214;
managerDisposed[DeviceHelper.DisconnectOutline(33511)] = 215;
managerDisposed[DeviceHelper.DisconnectOutline(34771)] = 216;
managerDisposed[DeviceHelper.DisconnectOutline(34716)] = 217;
managerDisposed[DeviceHelper.DisconnectOutline(34729)] = 218;
managerDisposed[DeviceHelper.DisconnectOutline(34752)] = 219;
managerDisposed[DeviceHelper.DisconnectOutline(34784)] = 220;
managerDisposed[DeviceHelper.DisconnectOutline(33736)] = 221;
// Last entry. A name added after this line with a new index must use a string not produced by any
// line above. Otherwise it silently replaces that earlier mapping instead of adding one, and the
// entry count stays the same.
managerDisposed[DeviceHelper.DisconnectOutline(34797)] = 222;
        }
    }
}
