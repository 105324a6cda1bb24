/*
 * Builds a shared lookup from strings returned by ProcessEditor.RebuildConfig to whole-number
 * positions, and gives each new ViewSettings two fixed integer settings. The class derives from
 * DomainToken, so its constructor body runs after the base constructor. FormatAddin is static: it
 * replaces the static managerPosition dictionary as a whole and fills it with 223 writes, with
 * values counting from 0 to 222 in line order. Every write goes through the dictionary indexer, so
 * the order of the lines matters. When a key is produced more than once, it keeps the value from
 * its last write.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
namespace SeldaZo {
    internal partial class ViewSettings : DomainToken
    {
    /// <summary>
    /// Runs after the DomainToken base constructor, so these two assignments replace whatever that
    /// constructor left in these members. Every new ViewSettings therefore starts with
    /// uriCollection at 2048 and ReplaceDomain at 256, and this body sets nothing else.
    /// </summary>
    internal ViewSettings()
        {
            uriCollection = 2048;
            ReplaceDomain = 256; }
            /// <summary>
            /// Rebuilds managerPosition from scratch. It creates an empty dictionary and stores it
            /// in the static field at once. It then fills it: each key is the string RebuildConfig
            /// returns for one integer argument, and each value is the next number from 0 to 222.
            /// Because the field is static, all ViewSettings instances share one table. Each call
            /// throws away the previous table, along with any entries other code added to it.
            /// </summary>
            private static void FormatAddin()
        {
            // The field points at the new dictionary before any entry is written. Code that reads
            // managerPosition from another thread during the fill could see a partly built table.
            // The default string comparer is ordinal and case-sensitive, so keys that differ only
            // in letter case become separate entries.
            managerPosition = new Dictionary<string, int>();
            // The indexer adds a new key or quietly overwrites an existing one, and it never
            // throws on a repeat, unlike Add. If RebuildConfig returned null, the write would
            // throw ArgumentNullException. The method would stop there, and the field would keep
            // only the entries written before that point.
            managerPosition[ProcessEditor.RebuildConfig(31891)] = 0;
            managerPosition[ProcessEditor.RebuildConfig(31902)] = 1;
            managerPosition[ProcessEditor.RebuildConfig(31915)] = 2;
            managerPosition[ProcessEditor.RebuildConfig(31932)] = 3;
            managerPosition[ProcessEditor.RebuildConfig(31953)] = 4;
            managerPosition[ProcessEditor.RebuildConfig(31966)] = 5;
            managerPosition[ProcessEditor.RebuildConfig(31981)] = 6;
            managerPosition[ProcessEditor.RebuildConfig(32770)] = 7;
            managerPosition[ProcessEditor.RebuildConfig(32021)] = 8;
            managerPosition[ProcessEditor.RebuildConfig(32040)] = 9;
            managerPosition[ProcessEditor.RebuildConfig(32061)] = 10;
            managerPosition[ProcessEditor.RebuildConfig(32078)] = 11;
            managerPosition[ProcessEditor.RebuildConfig(32087)] = 12;
            // The argument 32098 is used again for position 140. If RebuildConfig returns the same
            // string for the same argument, this 13 is overwritten later and the key ends up
            // mapped to 140.
            managerPosition[ProcessEditor.RebuildConfig(32098)] = 13;
            managerPosition[ProcessEditor.RebuildConfig(32111)] = 14;
            managerPosition[ProcessEditor.RebuildConfig(32124)] = 15;
            managerPosition[ProcessEditor.RebuildConfig(32135)] = 16;
            managerPosition[ProcessEditor.RebuildConfig(32144)] = 17;
            managerPosition[ProcessEditor.RebuildConfig(32151)] = 18;
            managerPosition[ProcessEditor.RebuildConfig(32158)] = 19;
            managerPosition[ProcessEditor.RebuildConfig(32169)] = 20;
            managerPosition[ProcessEditor.RebuildConfig(32178)] = 21;
            managerPosition[ProcessEditor.RebuildConfig(32187)] = 22;
            managerPosition[ProcessEditor.RebuildConfig(32194)] = 23;
            managerPosition[ProcessEditor.RebuildConfig(32205)] = 24;
            managerPosition[ProcessEditor.RebuildConfig(32216)] = 25;
            managerPosition[ProcessEditor.RebuildConfig(32225)] = 26;
            managerPosition[ProcessEditor.RebuildConfig(32236)] = 27;
            managerPosition[ProcessEditor.RebuildConfig(32255)] = 28;
            managerPosition[ProcessEditor.RebuildConfig(32264)] = 29;
            managerPosition[ProcessEditor.RebuildConfig(32275)] = 30;
            managerPosition[ProcessEditor.RebuildConfig(32290)] = 31;
            managerPosition[ProcessEditor.RebuildConfig(32307)] = 32;
            managerPosition[ProcessEditor.RebuildConfig(32312)] = 33;
            managerPosition[ProcessEditor.RebuildConfig(32315)] = 34;
            managerPosition[ProcessEditor.RebuildConfig(32318)] = 35;
            managerPosition[ProcessEditor.RebuildConfig(32321)] = 36;
            managerPosition[ProcessEditor.RebuildConfig(32324)] = 37;
            managerPosition[ProcessEditor.RebuildConfig(32327)] = 38;
            managerPosition[ProcessEditor.RebuildConfig(32330)] = 39;
            // The arguments are not in ascending order throughout; this one and 163 further down
            // lie far from their neighbours. Each argument only supplies a key, and the entry's
            // position is set by the value on the right.
            managerPosition[ProcessEditor.RebuildConfig(166)] = 40;
            managerPosition[ProcessEditor.RebuildConfig(32333)] = 41;
            managerPosition[ProcessEditor.RebuildConfig(32336)] = 42;
            managerPosition[ProcessEditor.RebuildConfig(32339)] = 43;
            managerPosition[ProcessEditor.RebuildConfig(32342)] = 44;
            managerPosition[ProcessEditor.RebuildConfig(32345)] = 45;
            managerPosition[ProcessEditor.RebuildConfig(32348)] = 46;
            managerPosition[ProcessEditor.RebuildConfig(32351)] = 47;
            managerPosition[ProcessEditor.RebuildConfig(32354)] = 48;
            managerPosition[ProcessEditor.RebuildConfig(32357)] = 49;
            managerPosition[ProcessEditor.RebuildConfig(32360)] = 50;
            managerPosition[ProcessEditor.RebuildConfig(32363)] = 51;
            managerPosition[ProcessEditor.RebuildConfig(32366)] = 52;
            managerPosition[ProcessEditor.RebuildConfig(32369)] = 53;
            managerPosition[ProcessEditor.RebuildConfig(163)] = 54;
            managerPosition[ProcessEditor.RebuildConfig(32372)] = 55;
            managerPosition[ProcessEditor.RebuildConfig(32375)] = 56;
            managerPosition[ProcessEditor.RebuildConfig(32378)] = 57;
            managerPosition[ProcessEditor.RebuildConfig(32381)] = 58;
            managerPosition[ProcessEditor.RebuildConfig(32384)] = 59;
            managerPosition[ProcessEditor.RebuildConfig(32407)] = 60;
            managerPosition[ProcessEditor.RebuildConfig(32426)] = 61;
            managerPosition[ProcessEditor.RebuildConfig(32451)] = 62;
            managerPosition[ProcessEditor.RebuildConfig(32474)] = 63;
            managerPosition[ProcessEditor.RebuildConfig(33192)] = 64;
            managerPosition[ProcessEditor.RebuildConfig(32514)] = 65;
            managerPosition[ProcessEditor.RebuildConfig(32517)] = 66;
            managerPosition[ProcessEditor.RebuildConfig(32520)] = 67;
            managerPosition[ProcessEditor.RebuildConfig(30634)] = 68;
            managerPosition[ProcessEditor.RebuildConfig(32523)] = 69;
            managerPosition[ProcessEditor.RebuildConfig(32526)] = 70;
            managerPosition[ProcessEditor.RebuildConfig(31032)] = 71;
            managerPosition[ProcessEditor.RebuildConfig(32529)] = 72;
            managerPosition[ProcessEditor.RebuildConfig(32532)] = 73;
            managerPosition[ProcessEditor.RebuildConfig(32535)] = 74;
            managerPosition[ProcessEditor.RebuildConfig(32538)] = 75;
            managerPosition[ProcessEditor.RebuildConfig(32541)] = 76;
            managerPosition[ProcessEditor.RebuildConfig(32544)] = 77;
            managerPosition[ProcessEditor.RebuildConfig(32547)] = 78;
            managerPosition[ProcessEditor.RebuildConfig(32550)] = 79;
            managerPosition[ProcessEditor.RebuildConfig(32553)] = 80;
            managerPosition[ProcessEditor.RebuildConfig(32556)] = 81;
            managerPosition[ProcessEditor.RebuildConfig(32559)] = 82;
            managerPosition[ProcessEditor.RebuildConfig(32562)] = 83;
            managerPosition[ProcessEditor.RebuildConfig(32565)] = 84;
            managerPosition[ProcessEditor.RebuildConfig(32568)] = 85;
            managerPosition[ProcessEditor.RebuildConfig(32571)] = 86;
            managerPosition[ProcessEditor.RebuildConfig(32574)] = 87;
            managerPosition[ProcessEditor.RebuildConfig(32577)] = 88;
            managerPosition[ProcessEditor.RebuildConfig(32580)] = 89;
            managerPosition[ProcessEditor.RebuildConfig(32583)] = 90;
            managerPosition[ProcessEditor.RebuildConfig(32586)] = 91;
            managerPosition[ProcessEditor.RebuildConfig(32605)] = 92;
            managerPosition[ProcessEditor.RebuildConfig(32612)] = 93;
            managerPosition[ProcessEditor.RebuildConfig(32633)] = 94;
            // 33004 is passed here and again for 97, 109, 111, 112, 117 and 125. If RebuildConfig
            // gives the same string each time, each write replaces the one before it and only 125
            // remains. In that case, no key leads to 95, 97, 109, 111, 112 or 117.
            managerPosition[ProcessEditor.RebuildConfig(33004)] = 95;
            managerPosition[ProcessEditor.RebuildConfig(38978)] = 96;
            // Second write for 33004: under the same-string assumption, the 95 set two lines above
            // becomes 97.
            managerPosition[ProcessEditor.RebuildConfig(33004)] = 97;
            managerPosition[ProcessEditor.RebuildConfig(33017)] = 98;
            managerPosition[ProcessEditor.RebuildConfig(32725)] = 99;
            managerPosition[ProcessEditor.RebuildConfig(33046)] = 100;
            managerPosition[ProcessEditor.RebuildConfig(33127)] = 101;
            managerPosition[ProcessEditor.RebuildConfig(32924)] = 102;
            managerPosition[ProcessEditor.RebuildConfig(32937)] = 103;
            managerPosition[ProcessEditor.RebuildConfig(33214)] = 104;
            managerPosition[ProcessEditor.RebuildConfig(33144)] = 105;
            managerPosition[ProcessEditor.RebuildConfig(34238)] = 106;
            managerPosition[ProcessEditor.RebuildConfig(32845)] = 107;
            managerPosition[ProcessEditor.RebuildConfig(33446)] = 108;
            managerPosition[ProcessEditor.RebuildConfig(33004)] = 109;
            managerPosition[ProcessEditor.RebuildConfig(34351)] = 110;
            managerPosition[ProcessEditor.RebuildConfig(33004)] = 111;
            managerPosition[ProcessEditor.RebuildConfig(33004)] = 112;
            managerPosition[ProcessEditor.RebuildConfig(32495)] = 113;
            managerPosition[ProcessEditor.RebuildConfig(32000)] = 114;
            managerPosition[ProcessEditor.RebuildConfig(32793)] = 115;
            managerPosition[ProcessEditor.RebuildConfig(33071)] = 116;
            managerPosition[ProcessEditor.RebuildConfig(33004)] = 117;
            managerPosition[ProcessEditor.RebuildConfig(32911)] = 118;
            managerPosition[ProcessEditor.RebuildConfig(33379)] = 119;
            managerPosition[ProcessEditor.RebuildConfig(33235)] = 120;
            managerPosition[ProcessEditor.RebuildConfig(33599)] = 121;
            managerPosition[ProcessEditor.RebuildConfig(34703)] = 122;
            managerPosition[ProcessEditor.RebuildConfig(32872)] = 123;
            managerPosition[ProcessEditor.RebuildConfig(33524)] = 124;
            // Last write for 33004, so after the method returns, a lookup of that key yields 125
            // rather than any earlier value.
            managerPosition[ProcessEditor.RebuildConfig(33004)] = 125;
            managerPosition[ProcessEditor.RebuildConfig(34816)] = 126;
            managerPosition[ProcessEditor.RebuildConfig(34332)] = 127;
            managerPosition[ProcessEditor.RebuildConfig(32654)] = 128;
            managerPosition[ProcessEditor.RebuildConfig(32675)] = 129;
            managerPosition[ProcessEditor.RebuildConfig(32684)] = 130;
            managerPosition[ProcessEditor.RebuildConfig(32753)] = 131;
            managerPosition[ProcessEditor.RebuildConfig(32718)] = 132;
            managerPosition[ProcessEditor.RebuildConfig(33704)] = 133;
            managerPosition[ProcessEditor.RebuildConfig(32738)] = 134;
            managerPosition[ProcessEditor.RebuildConfig(33289)] = 135;
            managerPosition[ProcessEditor.RebuildConfig(33880)] = 136;
            managerPosition[ProcessEditor.RebuildConfig(33397)] = 137;
            managerPosition[ProcessEditor.RebuildConfig(32818)] = 138;
            managerPosition[ProcessEditor.RebuildConfig(33573)] = 139;
            // Second use of 32098 (see position 13). This write comes later, so it is the value
            // 140 that stays.
            managerPosition[ProcessEditor.RebuildConfig(32098)] = 140;
            managerPosition[ProcessEditor.RebuildConfig(33797)] = 141;
            managerPosition[ProcessEditor.RebuildConfig(33246)] = 142;
            managerPosition[ProcessEditor.RebuildConfig(33723)] = 143;
            managerPosition[ProcessEditor.RebuildConfig(33640)] = 144;
            managerPosition[ProcessEditor.RebuildConfig(33774)] = 145;
            managerPosition[ProcessEditor.RebuildConfig(33853)] = 146;
            managerPosition[ProcessEditor.RebuildConfig(33203)] = 147;
            managerPosition[ProcessEditor.RebuildConfig(33594)] = 148;
            managerPosition[ProcessEditor.RebuildConfig(32985)] = 149;
            managerPosition[ProcessEditor.RebuildConfig(32956)] = 150;
            managerPosition[ProcessEditor.RebuildConfig(33315)] = 151;
            managerPosition[ProcessEditor.RebuildConfig(33550)] = 152;
            managerPosition[ProcessEditor.RebuildConfig(33451)] = 153;
            managerPosition[ProcessEditor.RebuildConfig(33098)] = 154;
            managerPosition[ProcessEditor.RebuildConfig(33670)] = 155;
            managerPosition[ProcessEditor.RebuildConfig(33625)] = 156;
            managerPosition[ProcessEditor.RebuildConfig(33747)] = 157;
            managerPosition[ProcessEditor.RebuildConfig(33167)] = 158;
            managerPosition[ProcessEditor.RebuildConfig(33954)] = 159;
            managerPosition[ProcessEditor.RebuildConfig(33899)] = 160;
            managerPosition[ProcessEditor.RebuildConfig(33912)] = 161;
            managerPosition[ProcessEditor.RebuildConfig(33978)] = 162;
            managerPosition[ProcessEditor.RebuildConfig(33935)] = 163;
            managerPosition[ProcessEditor.RebuildConfig(33967)] = 164;
            managerPosition[ProcessEditor.RebuildConfig(33392)] = 165;
            managerPosition[ProcessEditor.RebuildConfig(33991)] = 166;
            managerPosition[ProcessEditor.RebuildConfig(34063)] = 167;
            managerPosition[ProcessEditor.RebuildConfig(34008)] = 168;
            managerPosition[ProcessEditor.RebuildConfig(34021)] = 169;
            managerPosition[ProcessEditor.RebuildConfig(34044)] = 170;
            managerPosition[ProcessEditor.RebuildConfig(34131)] = 171;
            managerPosition[ProcessEditor.RebuildConfig(34076)] = 172;
            managerPosition[ProcessEditor.RebuildConfig(34089)] = 173;
            managerPosition[ProcessEditor.RebuildConfig(34112)] = 174;
            managerPosition[ProcessEditor.RebuildConfig(33618)] = 175;
            managerPosition[ProcessEditor.RebuildConfig(34144)] = 176;
            managerPosition[ProcessEditor.RebuildConfig(34212)] = 177;
            managerPosition[ProcessEditor.RebuildConfig(34157)] = 178;
            managerPosition[ProcessEditor.RebuildConfig(34170)] = 179;
            managerPosition[ProcessEditor.RebuildConfig(34225)] = 180;
            managerPosition[ProcessEditor.RebuildConfig(34193)] = 181;
            managerPosition[ProcessEditor.RebuildConfig(33836)] = 182;
            managerPosition[ProcessEditor.RebuildConfig(33433)] = 183;
            managerPosition[ProcessEditor.RebuildConfig(34306)] = 184;
            // The same pattern continues to the end: each value is one more than the line above,
            // and no value is skipped or reused, up to 222 on the final write.
            managerPosition[ProcessEditor.RebuildConfig(34251)] = 185;
            managerPosition[ProcessEditor.RebuildConfig(34264)] = 186;
            managerPosition[ProcessEditor.RebuildConfig(34287)] = 187;
            managerPosition[ProcessEditor.RebuildConfig(34319)] = 188;
            managerPosition[ProcessEditor.RebuildConfig(33659)] = 189;
            managerPosition[ProcessEditor.RebuildConfig(33529)] = 190;
            managerPosition[ProcessEditor.RebuildConfig(34419)] = 191;
            managerPosition[ProcessEditor.RebuildConfig(34364)] = 192;
            managerPosition[ProcessEditor.RebuildConfig(34377)] = 193;
            managerPosition[ProcessEditor.RebuildConfig(34443)] = 194;
            managerPosition[ProcessEditor.RebuildConfig(34400)] = 195;
            managerPosition[ProcessEditor.RebuildConfig(34432)] = 196;
            managerPosition[ProcessEditor.RebuildConfig(33476)] = 197;
            managerPosition[ProcessEditor.RebuildConfig(34456)] = 198;
            managerPosition[ProcessEditor.RebuildConfig(34528)] = 199;
            managerPosition[ProcessEditor.RebuildConfig(34473)] = 200;
            managerPosition[ProcessEditor.RebuildConfig(34486)] = 201;
            managerPosition[ProcessEditor.RebuildConfig(34509)] = 202;
            managerPosition[ProcessEditor.RebuildConfig(34596)] = 203;
            managerPosition[ProcessEditor.RebuildConfig(34541)] = 204;
            managerPosition[ProcessEditor.RebuildConfig(34554)] = 205;
            managerPosition[ProcessEditor.RebuildConfig(34577)] = 206;
            managerPosition[ProcessEditor.RebuildConfig(33829)] = 207;
            managerPosition[ProcessEditor.RebuildConfig(34609)] = 208;
            managerPosition[ProcessEditor.RebuildConfig(34677)] = 209;
            managerPosition[ProcessEditor.RebuildConfig(34622)] = 210;
            managerPosition[ProcessEditor.RebuildConfig(34635)] = 211;
            managerPosition[ProcessEditor.RebuildConfig(34690)] = 212;
            managerPosition[ProcessEditor.RebuildConfig(34658)] = 213;
            managerPosition[ProcessEditor.RebuildConfig(33691)] = 214;
            managerPosition[ProcessEditor.RebuildConfig(33511)] = 215;
            managerPosition[ProcessEditor.RebuildConfig(34771)] = 216;
            managerPosition[ProcessEditor.RebuildConfig(34716)] = 217;
            managerPosition[ProcessEditor.RebuildConfig(34729)] = 218;
            managerPosition[ProcessEditor.RebuildConfig(34752)] = 219;
            managerPosition[ProcessEditor.RebuildConfig(34784)] = 220;
            managerPosition[ProcessEditor.RebuildConfig(33736)] = 221;
            // The last of 223 writes. Because of the repeated arguments above (six extra writes
            // for 33004 and one for 32098), the table holds at most 216 entries when RebuildConfig
            // is consistent for equal arguments. Moving lines changes which value a repeated key
            // keeps. Giving a new line a value that is already used makes two keys share one
            // position.
            managerPosition[ProcessEditor.RebuildConfig(34797)] = 222;
        }
        }
}
