/*
 * Builds a lookup table from strings to small integers. DeployAssembly replaces the static
 * currentFilter field with a new Dictionary<string, int>. It then fills the dictionary by calling
 * DeviceHelper.DisconnectOutline with one integer argument per key and pairing each returned
 * string with a running number from 0 to 222. Every statement uses the indexer rather than Add, so
 * when two calls yield equal strings the later number replaces the earlier one instead of
 * throwing. Because of that, the order of the statements is part of the resulting mapping, and
 * lookups through currentFilter see these pairs only after this method has run.
 */
namespace SeldaZo
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Collections.Generic;
    using System.Xml.Serialization;
internal partial class QueueSite : ActivatorCollection {
        /// <summary>
        /// The method is static and parameterless, so it touches no instance state of QueueSite,
        /// and all it produces lives in the shared currentFilter field. Each call discards the
        /// previous table by assigning a fresh dictionary and rebuilding every pair from scratch.
        /// Any code that kept a reference to the earlier dictionary still sees that old object.
        /// </summary>
        private static void DeployAssembly() {
// The default string comparer matches keys by exact, case-sensitive ordinal equality, so two
// returned strings that differ only in letter case become separate entries.
currentFilter = new Dictionary<string, int>();
// Every line follows one pattern: the integer passed to DisconnectOutline selects the key, and the
// number on the right is just the statement's position, rising by one per line. The indexer setter
// adds the key when it is absent and overwrites the value when it is present. It throws
// ArgumentNullException if a call returns null, which would end the method and leave the table
// holding only the pairs set before that statement.
currentFilter[DeviceHelper.DisconnectOutline(31891)] = 0;
currentFilter[DeviceHelper.DisconnectOutline(31902)] = 1;
currentFilter[DeviceHelper.DisconnectOutline(31915)] = 2;
currentFilter[DeviceHelper.DisconnectOutline(31932)] = 3;
currentFilter[DeviceHelper.DisconnectOutline(31953)] = 4;
currentFilter[DeviceHelper.DisconnectOutline(31966)] = 5;
currentFilter[DeviceHelper.DisconnectOutline(31981)] = 6;
currentFilter[DeviceHelper.DisconnectOutline(32770)] = 7;
currentFilter[DeviceHelper.DisconnectOutline(32021)] = 8;
currentFilter[DeviceHelper.DisconnectOutline(32040)] = 9;
currentFilter[DeviceHelper.DisconnectOutline(32061)] = 10;
currentFilter[DeviceHelper.DisconnectOutline(32078)] = 11;
currentFilter[DeviceHelper.DisconnectOutline(32087)] = 12;
// The argument 32098 is passed again further down, where it is paired with 140. If both calls
// return the same string, that later assignment wins, so lookups for this key give 140 rather than
// 13, and no key maps to 13 at all.
currentFilter[DeviceHelper.DisconnectOutline(32098)] = 13;
currentFilter[DeviceHelper.DisconnectOutline(32111)] = 14;
currentFilter[DeviceHelper.DisconnectOutline(32124)] = 15;
currentFilter[DeviceHelper.DisconnectOutline(32135)] = 16;
currentFilter[DeviceHelper.DisconnectOutline(32144)] = 17;
currentFilter[DeviceHelper.DisconnectOutline(32151)] = 18;
currentFilter[DeviceHelper.DisconnectOutline(32158)] = 19;
currentFilter[DeviceHelper.DisconnectOutline(32169)] = 20;
currentFilter[DeviceHelper.DisconnectOutline(32178)] = 21;
currentFilter[DeviceHelper.DisconnectOutline(32187)] = 22;
currentFilter[DeviceHelper.DisconnectOutline(32194)] = 23;
currentFilter[DeviceHelper.DisconnectOutline(32205)] = 24;
currentFilter[DeviceHelper.DisconnectOutline(32216)] = 25;
currentFilter[DeviceHelper.DisconnectOutline(32225)] = 26;
currentFilter[DeviceHelper.DisconnectOutline(32236)] = 27;
currentFilter[DeviceHelper.DisconnectOutline(32255)] = 28;
currentFilter[DeviceHelper.DisconnectOutline(32264)] = 29;
currentFilter[DeviceHelper.DisconnectOutline(32275)] = 30;
currentFilter[DeviceHelper.DisconnectOutline(32290)] = 31;
currentFilter[DeviceHelper.DisconnectOutline(32307)] = 32;
currentFilter[DeviceHelper.DisconnectOutline(32312)] = 33;
currentFilter[DeviceHelper.DisconnectOutline(32315)] = 34;
currentFilter[DeviceHelper.DisconnectOutline(32318)] = 35;
currentFilter[DeviceHelper.DisconnectOutline(32321)] = 36;
currentFilter[DeviceHelper.DisconnectOutline(32324)] = 37;
currentFilter[DeviceHelper.DisconnectOutline(32327)] = 38;
currentFilter[DeviceHelper.DisconnectOutline(32330)] = 39;
// The argument drops to 166, far outside the neighbouring run, yet the value still continues the
// count at 40. Values follow statement order, not the size of the argument, and the same holds for
// 163 paired with 54, 30634 with 68 and 31032 with 71 further down.
currentFilter[DeviceHelper.DisconnectOutline(166)] = 40;
currentFilter[DeviceHelper.DisconnectOutline(32333)] = 41;
currentFilter[DeviceHelper.DisconnectOutline(32336)] = 42;
currentFilter[DeviceHelper.DisconnectOutline(32339)] = 43;
currentFilter[DeviceHelper.DisconnectOutline(32342)] = 44;
currentFilter[DeviceHelper.DisconnectOutline(32345)] = 45;
currentFilter[DeviceHelper.DisconnectOutline(32348)] = 46;
currentFilter[DeviceHelper.DisconnectOutline(32351)] = 47;
currentFilter[DeviceHelper.DisconnectOutline(32354)] = 48;
currentFilter[DeviceHelper.DisconnectOutline(32357)] = 49;
currentFilter[DeviceHelper.DisconnectOutline(32360)] = 50;
currentFilter[DeviceHelper.DisconnectOutline(32363)] = 51;
currentFilter[DeviceHelper.DisconnectOutline(32366)] = 52;
currentFilter[DeviceHelper.DisconnectOutline(32369)] = 53;
currentFilter[DeviceHelper.DisconnectOutline(163)] = 54;
currentFilter[DeviceHelper.DisconnectOutline(32372)] = 55;
currentFilter[DeviceHelper.DisconnectOutline(32375)] = 56;
currentFilter[DeviceHelper.DisconnectOutline(32378)] = 57;
currentFilter[DeviceHelper.DisconnectOutline(32381)] = 58;
currentFilter[DeviceHelper.DisconnectOutline(32384)] = 59;
currentFilter[DeviceHelper.DisconnectOutline(32407)] = 60;
currentFilter[DeviceHelper.DisconnectOutline(32426)] = 61;
currentFilter[DeviceHelper.DisconnectOutline(32451)] = 62;
currentFilter[DeviceHelper.DisconnectOutline(32474)] = 63;
currentFilter[DeviceHelper.DisconnectOutline(33192)] = 64;
currentFilter[DeviceHelper.DisconnectOutline(32514)] = 65;
currentFilter[DeviceHelper.DisconnectOutline(32517)] = 66;
currentFilter[DeviceHelper.DisconnectOutline(32520)] = 67;
currentFilter[DeviceHelper.DisconnectOutline(30634)] = 68;
currentFilter[DeviceHelper.DisconnectOutline(32523)] = 69;
currentFilter[DeviceHelper.DisconnectOutline(32526)] = 70;
currentFilter[DeviceHelper.DisconnectOutline(31032)] = 71;
currentFilter[DeviceHelper.DisconnectOutline(32529)] = 72;
currentFilter[DeviceHelper.DisconnectOutline(32532)] = 73;
currentFilter[DeviceHelper.DisconnectOutline(32535)] = 74;
currentFilter[DeviceHelper.DisconnectOutline(32538)] = 75;
currentFilter[DeviceHelper.DisconnectOutline(32541)] = 76;
currentFilter[DeviceHelper.DisconnectOutline(32544)] = 77;
currentFilter[DeviceHelper.DisconnectOutline(32547)] = 78;
currentFilter[DeviceHelper.DisconnectOutline(32550)] = 79;
currentFilter[DeviceHelper.DisconnectOutline(32553)] = 80;
currentFilter[DeviceHelper.DisconnectOutline(32556)] = 81;
currentFilter[DeviceHelper.DisconnectOutline(32559)] = 82;
currentFilter[DeviceHelper.DisconnectOutline(32562)] = 83;
currentFilter[DeviceHelper.DisconnectOutline(32565)] = 84;
currentFilter[DeviceHelper.DisconnectOutline(32568)] = 85;
currentFilter[DeviceHelper.DisconnectOutline(32571)] = 86;
currentFilter[DeviceHelper.DisconnectOutline(32574)] = 87;
currentFilter[DeviceHelper.DisconnectOutline(32577)] = 88;
currentFilter[DeviceHelper.DisconnectOutline(32580)] = 89;
currentFilter[DeviceHelper.DisconnectOutline(32583)] = 90;
currentFilter[DeviceHelper.DisconnectOutline(32586)] = 91;
currentFilter[DeviceHelper.DisconnectOutline(32605)] = 92;
currentFilter[DeviceHelper.DisconnectOutline(32612)] = 93;
currentFilter[DeviceHelper.DisconnectOutline(32633)] = 94;
// This is the first of seven statements that pass 33004, paired in turn with 95, 97, 109, 111,
// 112, 117 and 125. If those calls all return one string, the single resulting entry ends with 125
// from the last of them. The other six numbers are then never returned by any lookup.
currentFilter[DeviceHelper.DisconnectOutline(33004)] = 95;
// The argument 38978 is the largest used in the table, yet it gets 96 purely by position. The
// counter does not skip anything around the repeated key, so the next line still takes 97.
currentFilter[DeviceHelper.DisconnectOutline(38978)] = 96;
// This repeats the argument from two lines up. With equal results, it changes that entry from 95
// to 97, and later 33004 statements overwrite it again.
currentFilter[DeviceHelper.DisconnectOutline(33004)] = 97;
currentFilter[DeviceHelper.DisconnectOutline(33017)] = 98;
currentFilter[DeviceHelper.DisconnectOutline(32725)] = 99;
currentFilter[DeviceHelper.DisconnectOutline(33046)] = 100;
currentFilter[DeviceHelper.DisconnectOutline(33127)] = 101;
currentFilter[DeviceHelper.DisconnectOutline(32924)] = 102;
currentFilter[DeviceHelper.DisconnectOutline(32937)] = 103;
currentFilter[DeviceHelper.DisconnectOutline(33214)] = 104;
currentFilter[DeviceHelper.DisconnectOutline(33144)] = 105;
currentFilter[DeviceHelper.DisconnectOutline(34238)] = 106;
currentFilter[DeviceHelper.DisconnectOutline(32845)] = 107;
currentFilter[DeviceHelper.DisconnectOutline(33446)] = 108;
currentFilter[DeviceHelper.DisconnectOutline(33004)] = 109;
currentFilter[DeviceHelper.DisconnectOutline(34351)] = 110;
currentFilter[DeviceHelper.DisconnectOutline(33004)] = 111;
currentFilter[DeviceHelper.DisconnectOutline(33004)] = 112;
currentFilter[DeviceHelper.DisconnectOutline(32495)] = 113;
currentFilter[DeviceHelper.DisconnectOutline(32000)] = 114;
currentFilter[DeviceHelper.DisconnectOutline(32793)] = 115;
currentFilter[DeviceHelper.DisconnectOutline(33071)] = 116;
currentFilter[DeviceHelper.DisconnectOutline(33004)] = 117;
currentFilter[DeviceHelper.DisconnectOutline(32911)] = 118;
currentFilter[DeviceHelper.DisconnectOutline(33379)] = 119;
currentFilter[DeviceHelper.DisconnectOutline(33235)] = 120;
currentFilter[DeviceHelper.DisconnectOutline(33599)] = 121;
currentFilter[DeviceHelper.DisconnectOutline(34703)] = 122;
currentFilter[DeviceHelper.DisconnectOutline(32872)] = 123;
currentFilter[DeviceHelper.DisconnectOutline(33524)] = 124;
// This is the last use of 33004. If the calls return equal results, 125 is the value the shared
// key keeps, because the indexer retains only the most recent assignment.
currentFilter[DeviceHelper.DisconnectOutline(33004)] = 125;
currentFilter[DeviceHelper.DisconnectOutline(34816)] = 126;
currentFilter[DeviceHelper.DisconnectOutline(34332)] = 127;
currentFilter[DeviceHelper.DisconnectOutline(32654)] = 128;
currentFilter[DeviceHelper.DisconnectOutline(32675)] = 129;
currentFilter[DeviceHelper.DisconnectOutline(32684)] = 130;
currentFilter[DeviceHelper.DisconnectOutline(32753)] = 131;
currentFilter[DeviceHelper.DisconnectOutline(32718)] = 132;
currentFilter[DeviceHelper.DisconnectOutline(33704)] = 133;
currentFilter[DeviceHelper.DisconnectOutline(32738)] = 134;
currentFilter[DeviceHelper.DisconnectOutline(33289)] = 135;
currentFilter[DeviceHelper.DisconnectOutline(33880)] = 136;
currentFilter[DeviceHelper.DisconnectOutline(33397)] = 137;
currentFilter[DeviceHelper.DisconnectOutline(32818)] = 138;
currentFilter[DeviceHelper.DisconnectOutline(33573)] = 139;
// If the two 32098 calls return equal results, this line decides the value, 140. Moving it above
// the earlier statement would flip the outcome to 13, so reordering these lines changes what the
// table returns.
currentFilter[DeviceHelper.DisconnectOutline(32098)] = 140;
currentFilter[DeviceHelper.DisconnectOutline(33797)] = 141;
currentFilter[DeviceHelper.DisconnectOutline(33246)] = 142;
currentFilter[DeviceHelper.DisconnectOutline(33723)] = 143;
currentFilter[DeviceHelper.DisconnectOutline(33640)] = 144;
currentFilter[DeviceHelper.DisconnectOutline(33774)] = 145;
currentFilter[DeviceHelper.DisconnectOutline(33853)] = 146;
currentFilter[DeviceHelper.DisconnectOutline(33203)] = 147;
currentFilter[DeviceHelper.DisconnectOutline(33594)] = 148;
currentFilter[DeviceHelper.DisconnectOutline(32985)] = 149;
currentFilter[DeviceHelper.DisconnectOutline(32956)] = 150;
currentFilter[DeviceHelper.DisconnectOutline(33315)] = 151;
currentFilter[DeviceHelper.DisconnectOutline(33550)] = 152;
currentFilter[DeviceHelper.DisconnectOutline(33451)] = 153;
currentFilter[DeviceHelper.DisconnectOutline(33098)] = 154;
currentFilter[DeviceHelper.DisconnectOutline(33670)] = 155;
currentFilter[DeviceHelper.DisconnectOutline(33625)] = 156;
currentFilter[DeviceHelper.DisconnectOutline(33747)] = 157;
currentFilter[DeviceHelper.DisconnectOutline(33167)] = 158;
currentFilter[DeviceHelper.DisconnectOutline(33954)] = 159;
currentFilter[DeviceHelper.DisconnectOutline(33899)] = 160;
currentFilter[DeviceHelper.DisconnectOutline(33912)] = 161;
currentFilter[DeviceHelper.DisconnectOutline(33978)] = 162;
currentFilter[DeviceHelper.DisconnectOutline(33935)] = 163;
currentFilter[DeviceHelper.DisconnectOutline(33967)] = 164;
currentFilter[DeviceHelper.DisconnectOutline(33392)] = 165;
currentFilter[DeviceHelper.DisconnectOutline(33991)] = 166;
currentFilter[DeviceHelper.DisconnectOutline(34063)] = 167;
currentFilter[DeviceHelper.DisconnectOutline(34008)] = 168;
currentFilter[DeviceHelper.DisconnectOutline(34021)] = 169;
currentFilter[DeviceHelper.DisconnectOutline(34044)] = 170;
currentFilter[DeviceHelper.DisconnectOutline(34131)] = 171;
currentFilter[DeviceHelper.DisconnectOutline(34076)] = 172;
currentFilter[DeviceHelper.DisconnectOutline(34089)] = 173;
currentFilter[DeviceHelper.DisconnectOutline(34112)] = 174;
currentFilter[DeviceHelper.DisconnectOutline(33618)] = 175;
currentFilter[DeviceHelper.DisconnectOutline(34144)] = 176;
currentFilter[DeviceHelper.DisconnectOutline(34212)] = 177;
currentFilter[DeviceHelper.DisconnectOutline(34157)] = 178;
currentFilter[DeviceHelper.DisconnectOutline(34170)] = 179;
currentFilter[DeviceHelper.DisconnectOutline(34225)] = 180;
currentFilter[DeviceHelper.DisconnectOutline(34193)] = 181;
currentFilter[DeviceHelper.DisconnectOutline(33836)] = 182;
currentFilter[DeviceHelper.DisconnectOutline(33433)] = 183;
currentFilter[DeviceHelper.DisconnectOutline(34306)] = 184;
currentFilter[DeviceHelper.DisconnectOutline(34251)] = 185;
currentFilter[DeviceHelper.DisconnectOutline(34264)] = 186;
currentFilter[DeviceHelper.DisconnectOutline(34287)] = 187;
currentFilter[DeviceHelper.DisconnectOutline(34319)] = 188;
currentFilter[DeviceHelper.DisconnectOutline(33659)] = 189;
currentFilter[DeviceHelper.DisconnectOutline(33529)] = 190;
currentFilter[DeviceHelper.DisconnectOutline(34419)] = 191;
currentFilter[DeviceHelper.DisconnectOutline(34364)] = 192;
currentFilter[DeviceHelper.DisconnectOutline(34377)] = 193;
currentFilter[DeviceHelper.DisconnectOutline(34443)] = 194;
currentFilter[DeviceHelper.DisconnectOutline(34400)] = 195;
currentFilter[DeviceHelper.DisconnectOutline(34432)] = 196;
currentFilter[DeviceHelper.DisconnectOutline(33476)] = 197;
currentFilter[DeviceHelper.DisconnectOutline(34456)] = 198;
currentFilter[DeviceHelper.DisconnectOutline(34528)] = 199;
currentFilter[DeviceHelper.DisconnectOutline(34473)] = 200;
currentFilter[DeviceHelper.DisconnectOutline(34486)] = 201;
currentFilter[DeviceHelper.DisconnectOutline(34509)] = 202;
currentFilter[DeviceHelper.DisconnectOutline(34596)] = 203;
currentFilter[DeviceHelper.DisconnectOutline(34541)] = 204;
currentFilter[DeviceHelper.DisconnectOutline(34554)] = 205;
currentFilter[DeviceHelper.DisconnectOutline(34577)] = 206;
currentFilter[DeviceHelper.DisconnectOutline(33829)] = 207;
currentFilter[DeviceHelper.DisconnectOutline(34609)] = 208;
currentFilter[DeviceHelper.DisconnectOutline(34677)] = 209;
currentFilter[DeviceHelper.DisconnectOutline(34622)] = 210;
currentFilter[DeviceHelper.DisconnectOutline(34635)] = 211;
currentFilter[DeviceHelper.DisconnectOutline(34690)] = 212;
currentFilter[DeviceHelper.DisconnectOutline(34658)] = 213;
currentFilter[DeviceHelper.DisconnectOutline(33691)] = 214;
currentFilter[DeviceHelper.DisconnectOutline(33511)] = 215;
currentFilter[DeviceHelper.DisconnectOutline(34771)] = 216;
currentFilter[DeviceHelper.DisconnectOutline(34716)] = 217;
currentFilter[DeviceHelper.DisconnectOutline(34729)] = 218;
currentFilter[DeviceHelper.DisconnectOutline(34752)] = 219;
currentFilter[DeviceHelper.DisconnectOutline(34784)] = 220;
currentFilter[DeviceHelper.DisconnectOutline(33736)] = 221;
// This is the final pair, making 223 statements in all with values 0 through 222. The table holds
// at most 223 entries. If each repeated argument yields one string and every other call a distinct
// one, it ends with 216: six overwrites come from the seven 33004 calls and one from the pair of
// 32098 calls.
currentFilter[DeviceHelper.DisconnectOutline(34797)] = 222;
}
    }
}
