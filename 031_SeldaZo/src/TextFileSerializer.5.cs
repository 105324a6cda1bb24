using Microsoft.Win32;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Media3D;

namespace SeldaZo
{
    internal partial class TextFileSerializer : AspectOptions
    {
        /// <summary>
        /// Maps each string returned by RegisterTemplate to its index. It has no initializer, so it
        /// holds null until something assigns it, as CleanOptions does. Keys compare with the
        /// default string comparer, which is ordinal and case-sensitive, so a name that differs
        /// only in case is not found.
        /// </summary>
        private static Dictionary<string, int> cancelDisposed;
        /// <summary>
        /// Fills the table in source order, with values 0 through 222 across 223 assignments. A
        /// repeated key keeps the value of its last assignment, so moving a line up or down can
        /// change which index that key ends with. Appending new entries at the end keeps existing
        /// mappings unless the new key repeats one already present. The table holds at most 216
        /// keys: 223 assignments, less the six repeats of 33004 and the one repeat of 32098. Fewer
        /// remain if different ids return equal strings.
        /// </summary>
        private static void CleanOptions()
        {
            // The field points at the new, empty dictionary before any entry is added, so a lookup
            // that runs while this method is still filling it can miss keys. Lookups must wait
            // until the method returns. Calling it again replaces the whole table, and code still
            // holding the old reference keeps reading the old one.
            cancelDisposed = new Dictionary<string, int>();
            // The keys are the strings RegisterTemplate returns, not the numeric ids passed to it.
            // Two different ids that return the same string share one entry. A null return would
            // make the indexer throw ArgumentNullException and leave the table partly filled.
            cancelDisposed[StubSettings.RegisterTemplate(31891)] = 0;
            cancelDisposed[StubSettings.RegisterTemplate(31902)] = 1;
            cancelDisposed[StubSettings.RegisterTemplate(31915)] = 2;
            cancelDisposed[StubSettings.RegisterTemplate(31932)] = 3;
            cancelDisposed[StubSettings.RegisterTemplate(31953)] = 4;
            cancelDisposed[StubSettings.RegisterTemplate(31966)] = 5;
            cancelDisposed[StubSettings.RegisterTemplate(31981)] = 6;
            cancelDisposed[StubSettings.RegisterTemplate(32770)] = 7;
            cancelDisposed[StubSettings.RegisterTemplate(32021)] = 8;
            cancelDisposed[StubSettings.RegisterTemplate(32040)] = 9;
            cancelDisposed[StubSettings.RegisterTemplate(32061)] = 10;
            cancelDisposed[StubSettings.RegisterTemplate(32078)] = 11;
            cancelDisposed[StubSettings.RegisterTemplate(32087)] = 12;
            // The same id is assigned again further down with 140, which overwrites this value by
            // the time the method returns.
            cancelDisposed[StubSettings.RegisterTemplate(32098)] = 13;
            cancelDisposed[StubSettings.RegisterTemplate(32111)] = 14;
            cancelDisposed[StubSettings.RegisterTemplate(32124)] = 15;
            cancelDisposed[StubSettings.RegisterTemplate(32135)] = 16;
            cancelDisposed[StubSettings.RegisterTemplate(32144)] = 17;
            cancelDisposed[StubSettings.RegisterTemplate(32151)] = 18;
            cancelDisposed[StubSettings.RegisterTemplate(32158)] = 19;
            cancelDisposed[StubSettings.RegisterTemplate(32169)] = 20;
            cancelDisposed[StubSettings.RegisterTemplate(32178)] = 21;
            cancelDisposed[StubSettings.RegisterTemplate(32187)] = 22;
            cancelDisposed[StubSettings.RegisterTemplate(32194)] = 23;
            cancelDisposed[StubSettings.RegisterTemplate(32205)] = 24;
            cancelDisposed[StubSettings.RegisterTemplate(32216)] = 25;
            cancelDisposed[StubSettings.RegisterTemplate(32225)] = 26;
            cancelDisposed[StubSettings.RegisterTemplate(32236)] = 27;
            cancelDisposed[StubSettings.RegisterTemplate(32255)] = 28;
            cancelDisposed[StubSettings.RegisterTemplate(32264)] = 29;
            cancelDisposed[StubSettings.RegisterTemplate(32275)] = 30;
            cancelDisposed[StubSettings.RegisterTemplate(32290)] = 31;
            cancelDisposed[StubSettings.RegisterTemplate(32307)] = 32;
            cancelDisposed[StubSettings.RegisterTemplate(32312)] = 33;
            cancelDisposed[StubSettings.RegisterTemplate(32315)] = 34;
            cancelDisposed[StubSettings.RegisterTemplate(32318)] = 35;
            cancelDisposed[StubSettings.RegisterTemplate(32321)] = 36;
            cancelDisposed[StubSettings.RegisterTemplate(32324)] = 37;
            cancelDisposed[StubSettings.RegisterTemplate(32327)] = 38;
            cancelDisposed[StubSettings.RegisterTemplate(32330)] = 39;
            cancelDisposed[StubSettings.RegisterTemplate(166)] = 40;
            cancelDisposed[StubSettings.RegisterTemplate(32333)] = 41;
            cancelDisposed[StubSettings.RegisterTemplate(32336)] = 42;
            cancelDisposed[StubSettings.RegisterTemplate(32339)] = 43;
            cancelDisposed[StubSettings.RegisterTemplate(32342)] = 44;
            cancelDisposed[StubSettings.RegisterTemplate(32345)] = 45;
            cancelDisposed[StubSettings.RegisterTemplate(32348)] = 46;
            cancelDisposed[StubSettings.RegisterTemplate(32351)] = 47;
            cancelDisposed[StubSettings.RegisterTemplate(32354)] = 48;
            cancelDisposed[StubSettings.RegisterTemplate(32357)] = 49;
            cancelDisposed[StubSettings.RegisterTemplate(32360)] = 50;
            cancelDisposed[StubSettings.RegisterTemplate(32363)] = 51;
            cancelDisposed[StubSettings.RegisterTemplate(32366)] = 52;
            cancelDisposed[StubSettings.RegisterTemplate(32369)] = 53;
            cancelDisposed[StubSettings.RegisterTemplate(163)] = 54;
            cancelDisposed[StubSettings.RegisterTemplate(32372)] = 55;
            cancelDisposed[StubSettings.RegisterTemplate(32375)] = 56;
            cancelDisposed[StubSettings.RegisterTemplate(32378)] = 57;
            cancelDisposed[StubSettings.RegisterTemplate(32381)] = 58;
            cancelDisposed[StubSettings.RegisterTemplate(32384)] = 59;
            cancelDisposed[StubSettings.RegisterTemplate(32407)] = 60;
            cancelDisposed[StubSettings.RegisterTemplate(32426)] = 61;
            cancelDisposed[StubSettings.RegisterTemplate(32451)] = 62;
            cancelDisposed[StubSettings.RegisterTemplate(32474)] = 63;
            cancelDisposed[StubSettings.RegisterTemplate(33192)] = 64;
            cancelDisposed[StubSettings.RegisterTemplate(32514)] = 65;
            cancelDisposed[StubSettings.RegisterTemplate(32517)] = 66;
            cancelDisposed[StubSettings.RegisterTemplate(32520)] = 67;
            cancelDisposed[StubSettings.RegisterTemplate(30634)] = 68;
            cancelDisposed[StubSettings.RegisterTemplate(32523)] = 69;
            cancelDisposed[StubSettings.RegisterTemplate(32526)] = 70;
            cancelDisposed[StubSettings.RegisterTemplate(31032)] = 71;
            cancelDisposed[StubSettings.RegisterTemplate(32529)] = 72;
            cancelDisposed[StubSettings.RegisterTemplate(32532)] = 73;
            cancelDisposed[StubSettings.RegisterTemplate(32535)] = 74;
            cancelDisposed[StubSettings.RegisterTemplate(32538)] = 75;
            cancelDisposed[StubSettings.RegisterTemplate(32541)] = 76;
            cancelDisposed[StubSettings.RegisterTemplate(32544)] = 77;
            cancelDisposed[StubSettings.RegisterTemplate(32547)] = 78;
            cancelDisposed[StubSettings.RegisterTemplate(32550)] = 79;
            cancelDisposed[StubSettings.RegisterTemplate(32553)] = 80;
            cancelDisposed[StubSettings.RegisterTemplate(32556)] = 81;
            cancelDisposed[StubSettings.RegisterTemplate(32559)] = 82;
            cancelDisposed[StubSettings.RegisterTemplate(32562)] = 83;
            cancelDisposed[StubSettings.RegisterTemplate(32565)] = 84;
            cancelDisposed[StubSettings.RegisterTemplate(32568)] = 85;
            cancelDisposed[StubSettings.RegisterTemplate(32571)] = 86;
            cancelDisposed[StubSettings.RegisterTemplate(32574)] = 87;
            cancelDisposed[StubSettings.RegisterTemplate(32577)] = 88;
            cancelDisposed[StubSettings.RegisterTemplate(32580)] = 89;
            cancelDisposed[StubSettings.RegisterTemplate(32583)] = 90;
            cancelDisposed[StubSettings.RegisterTemplate(32586)] = 91;
            cancelDisposed[StubSettings.RegisterTemplate(32605)] = 92;
            cancelDisposed[StubSettings.RegisterTemplate(32612)] = 93;
            cancelDisposed[StubSettings.RegisterTemplate(32633)] = 94;
            // The key from RegisterTemplate(33004) is assigned seven times in this list, with 95,
            // 97, 109, 111, 112, 117 and 125. Each indexer assignment replaces the earlier value
            // instead of throwing, so only the last one, 125, stays in the table. A lookup of that
            // key never returns the earlier indexes.
            cancelDisposed[StubSettings.RegisterTemplate(33004)] = 95;
            cancelDisposed[StubSettings.RegisterTemplate(38978)] = 96;
            cancelDisposed[StubSettings.RegisterTemplate(33004)] = 97;
            cancelDisposed[StubSettings.RegisterTemplate(33017)] = 98;
            cancelDisposed[StubSettings.RegisterTemplate(32725)] = 99;
            cancelDisposed[StubSettings.RegisterTemplate(33046)] = 100;
            cancelDisposed[StubSettings.RegisterTemplate(33127)] = 101;
            cancelDisposed[StubSettings.RegisterTemplate(32924)] = 102;
            cancelDisposed[StubSettings.RegisterTemplate(32937)] = 103;
            cancelDisposed[StubSettings.RegisterTemplate(33214)] = 104;
            cancelDisposed[StubSettings.RegisterTemplate(33144)] = 105;
            cancelDisposed[StubSettings.RegisterTemplate(34238)] = 106;
            cancelDisposed[StubSettings.RegisterTemplate(32845)] = 107;
            cancelDisposed[StubSettings.RegisterTemplate(33446)] = 108;
            cancelDisposed[StubSettings.RegisterTemplate(33004)] = 109;
            cancelDisposed[StubSettings.RegisterTemplate(34351)] = 110;
            cancelDisposed[StubSettings.RegisterTemplate(33004)] = 111;
            cancelDisposed[StubSettings.RegisterTemplate(33004)] = 112;
            cancelDisposed[StubSettings.RegisterTemplate(32495)] = 113;
            cancelDisposed[StubSettings.RegisterTemplate(32000)] = 114;
            cancelDisposed[StubSettings.RegisterTemplate(32793)] = 115;
            cancelDisposed[StubSettings.RegisterTemplate(33071)] = 116;
            cancelDisposed[StubSettings.RegisterTemplate(33004)] = 117;
            cancelDisposed[StubSettings.RegisterTemplate(32911)] = 118;
            cancelDisposed[StubSettings.RegisterTemplate(33379)] = 119;
            cancelDisposed[StubSettings.RegisterTemplate(33235)] = 120;
            cancelDisposed[StubSettings.RegisterTemplate(33599)] = 121;
            cancelDisposed[StubSettings.RegisterTemplate(34703)] = 122;
            cancelDisposed[StubSettings.RegisterTemplate(32872)] = 123;
            cancelDisposed[StubSettings.RegisterTemplate(33524)] = 124;
            cancelDisposed[StubSettings.RegisterTemplate(33004)] = 125;
            cancelDisposed[StubSettings.RegisterTemplate(34816)] = 126;
            cancelDisposed[StubSettings.RegisterTemplate(34332)] = 127;
            cancelDisposed[StubSettings.RegisterTemplate(32654)] = 128;
            cancelDisposed[StubSettings.RegisterTemplate(32675)] = 129;
            cancelDisposed[StubSettings.RegisterTemplate(32684)] = 130;
            cancelDisposed[StubSettings.RegisterTemplate(32753)] = 131;
            cancelDisposed[StubSettings.RegisterTemplate(32718)] = 132;
            cancelDisposed[StubSettings.RegisterTemplate(33704)] = 133;
            cancelDisposed[StubSettings.RegisterTemplate(32738)] = 134;
            cancelDisposed[StubSettings.RegisterTemplate(33289)] = 135;
            cancelDisposed[StubSettings.RegisterTemplate(33880)] = 136;
            cancelDisposed[StubSettings.RegisterTemplate(33397)] = 137;
            cancelDisposed[StubSettings.RegisterTemplate(32818)] = 138;
            cancelDisposed[StubSettings.RegisterTemplate(33573)] = 139;
            // RegisterTemplate(32098) was already assigned 13 above. This later assignment
            // replaces it, so the key ends up mapped to 140 and a lookup never returns 13.
            cancelDisposed[StubSettings.RegisterTemplate(32098)] = 140;
            cancelDisposed[StubSettings.RegisterTemplate(33797)] = 141;
            cancelDisposed[StubSettings.RegisterTemplate(33246)] = 142;
            cancelDisposed[StubSettings.RegisterTemplate(33723)] = 143;
            cancelDisposed[StubSettings.RegisterTemplate(33640)] = 144;
            cancelDisposed[StubSettings.RegisterTemplate(33774)] = 145;
            cancelDisposed[StubSettings.RegisterTemplate(33853)] = 146;
            cancelDisposed[StubSettings.RegisterTemplate(33203)] = 147;
            cancelDisposed[StubSettings.RegisterTemplate(33594)] = 148;
            cancelDisposed[StubSettings.RegisterTemplate(32985)] = 149;
            cancelDisposed[StubSettings.RegisterTemplate(32956)] = 150;
            cancelDisposed[StubSettings.RegisterTemplate(33315)] = 151;
            cancelDisposed[StubSettings.RegisterTemplate(33550)] = 152;
            cancelDisposed[StubSettings.RegisterTemplate(33451)] = 153;
            cancelDisposed[StubSettings.RegisterTemplate(33098)] = 154;
            cancelDisposed[StubSettings.RegisterTemplate(33670)] = 155;
            cancelDisposed[StubSettings.RegisterTemplate(33625)] = 156;
            cancelDisposed[StubSettings.RegisterTemplate(33747)] = 157;
            cancelDisposed[StubSettings.RegisterTemplate(33167)] = 158;
            cancelDisposed[StubSettings.RegisterTemplate(33954)] = 159;
            cancelDisposed[StubSettings.RegisterTemplate(33899)] = 160;
            cancelDisposed[StubSettings.RegisterTemplate(33912)] = 161;
            cancelDisposed[StubSettings.RegisterTemplate(33978)] = 162;
            cancelDisposed[StubSettings.RegisterTemplate(33935)] = 163;
            cancelDisposed[StubSettings.RegisterTemplate(33967)] = 164;
            cancelDisposed[StubSettings.RegisterTemplate(33392)] = 165;
            cancelDisposed[StubSettings.RegisterTemplate(33991)] = 166;
            cancelDisposed[StubSettings.RegisterTemplate(34063)] = 167;
            cancelDisposed[StubSettings.RegisterTemplate(34008)] = 168;
            cancelDisposed[StubSettings.RegisterTemplate(34021)] = 169;
            cancelDisposed[StubSettings.RegisterTemplate(34044)] = 170;
            cancelDisposed[StubSettings.RegisterTemplate(34131)] = 171;
            cancelDisposed[StubSettings.RegisterTemplate(34076)] = 172;
            cancelDisposed[StubSettings.RegisterTemplate(34089)] = 173;
            cancelDisposed[StubSettings.RegisterTemplate(34112)] = 174;
            cancelDisposed[StubSettings.RegisterTemplate(33618)] = 175;
            cancelDisposed[StubSettings.RegisterTemplate(34144)] = 176;
            cancelDisposed[StubSettings.RegisterTemplate(34212)] = 177;
            cancelDisposed[StubSettings.RegisterTemplate(34157)] = 178;
            cancelDisposed[StubSettings.RegisterTemplate(34170)] = 179;
            cancelDisposed[StubSettings.RegisterTemplate(34225)] = 180;
            cancelDisposed[StubSettings.RegisterTemplate(34193)] = 181;
            cancelDisposed[StubSettings.RegisterTemplate(33836)] = 182;
            cancelDisposed[StubSettings.RegisterTemplate(33433)] = 183;
            cancelDisposed[StubSettings.RegisterTemplate(34306)] = 184;
            cancelDisposed[StubSettings.RegisterTemplate(34251)] = 185;
            cancelDisposed[StubSettings.RegisterTemplate(34264)] = 186;
            cancelDisposed[StubSettings.RegisterTemplate(34287)] = 187;
            cancelDisposed[StubSettings.RegisterTemplate(34319)] = 188;
            cancelDisposed[StubSettings.RegisterTemplate(33659)] = 189;
            cancelDisposed[StubSettings.RegisterTemplate(33529)] = 190;
            cancelDisposed[StubSettings.RegisterTemplate(34419)] = 191;
            cancelDisposed[StubSettings.RegisterTemplate(34364)] = 192;
            cancelDisposed[StubSettings.RegisterTemplate(34377)] = 193;
            cancelDisposed[StubSettings.RegisterTemplate(34443)] = 194;
            cancelDisposed[StubSettings.RegisterTemplate(34400)] = 195;
            cancelDisposed[StubSettings.RegisterTemplate(34432)] = 196;
            cancelDisposed[StubSettings.RegisterTemplate(33476)] = 197;
            cancelDisposed[StubSettings.RegisterTemplate(34456)] = 198;
            cancelDisposed[StubSettings.RegisterTemplate(34528)] = 199;
            cancelDisposed[StubSettings.RegisterTemplate(34473)] = 200;
            cancelDisposed[StubSettings.RegisterTemplate(34486)] = 201;
            cancelDisposed[StubSettings.RegisterTemplate(34509)] = 202;
            cancelDisposed[StubSettings.RegisterTemplate(34596)] = 203;
            cancelDisposed[StubSettings.RegisterTemplate(34541)] = 204;
            cancelDisposed[StubSettings.RegisterTemplate(34554)] = 205;
            cancelDisposed[StubSettings.RegisterTemplate(34577)] = 206;
            cancelDisposed[StubSettings.RegisterTemplate(33829)] = 207;
            cancelDisposed[StubSettings.RegisterTemplate(34609)] = 208;
            cancelDisposed[StubSettings.RegisterTemplate(34677)] = 209;
            cancelDisposed[StubSettings.RegisterTemplate(34622)] = 210;
            cancelDisposed[StubSettings.RegisterTemplate(34635)] = 211;
            cancelDisposed[StubSettings.RegisterTemplate(34690)] = 212;
            cancelDisposed[StubSettings.RegisterTemplate(34658)] = 213;
            cancelDisposed[StubSettings.RegisterTemplate(33691)] = 214;
            cancelDisposed[StubSettings.RegisterTemplate(33511)] = 215;
            cancelDisposed[StubSettings.RegisterTemplate(34771)] = 216;
            cancelDisposed[StubSettings.RegisterTemplate(34716)] = 217;
            cancelDisposed[StubSettings.RegisterTemplate(34729)] = 218;
            cancelDisposed[StubSettings.RegisterTemplate(34752)] = 219;
            cancelDisposed[StubSettings.RegisterTemplate(34784)] = 220;
            cancelDisposed[StubSettings.RegisterTemplate(33736)] = 221;
            // 222 is the highest value stored, one less than the number of assignments. Every
            // index read from this table therefore lies in 0..222, though not every value in that
            // range is present.
            cancelDisposed[StubSettings.RegisterTemplate(34797)] = 222;
        }
    }
}
