using System.Collections.Generic;

namespace SeldaZo
{
    internal partial class SelectionSet : MethodManager
    {
#region Static

        /// <summary>
        /// Fills the static activeNode table, mapping each decoded key to a position from 0 to 222.
        /// Every key comes from Network.RemoveMethod, so the exact strings are only known once that
        /// call runs. The table uses the default string comparer, so lookups are case-sensitive and
        /// need the exact decoded text.
        /// </summary>
        private static void FindCondition()
        {
            // A new dictionary replaces any earlier one, so calling this again rebuilds the table
            // from scratch rather than adding to it. Code holding a reference to the old instance
            // keeps the old contents.
            activeNode = new Dictionary<string, int>();
            // Each entry is set through the indexer, not Add. A repeated key therefore overwrites
            // the earlier value instead of throwing. If RemoveMethod ever returned null, the
            // indexer would throw ArgumentNullException and the table would stay partly filled.
            activeNode[Network.RemoveMethod(31891)] = 0;
            activeNode[Network.RemoveMethod(31902)] = 1;
            activeNode[Network.RemoveMethod(31915)] = 2;
            activeNode[Network.RemoveMethod(31932)] = 3;
            activeNode[Network.RemoveMethod(31953)] = 4;
            activeNode[Network.RemoveMethod(31966)] = 5;
            activeNode[Network.RemoveMethod(31981)] = 6;
            activeNode[Network.RemoveMethod(32770)] = 7;
            activeNode[Network.RemoveMethod(32021)] = 8;
            activeNode[Network.RemoveMethod(32040)] = 9;
            activeNode[Network.RemoveMethod(32061)] = 10;
            activeNode[Network.RemoveMethod(32078)] = 11;
            activeNode[Network.RemoveMethod(32087)] = 12;
            activeNode[Network.RemoveMethod(32098)] = 13;
            activeNode[Network.RemoveMethod(32111)] = 14;
            activeNode[Network.RemoveMethod(32124)] = 15;
            activeNode[Network.RemoveMethod(32135)] = 16;
            activeNode[Network.RemoveMethod(32144)] = 17;
            activeNode[Network.RemoveMethod(32151)] = 18;
            activeNode[Network.RemoveMethod(32158)] = 19;
            activeNode[Network.RemoveMethod(32169)] = 20;
            activeNode[Network.RemoveMethod(32178)] = 21;
            activeNode[Network.RemoveMethod(32187)] = 22;
            activeNode[Network.RemoveMethod(32194)] = 23;
            activeNode[Network.RemoveMethod(32205)] = 24;
            activeNode[Network.RemoveMethod(32216)] = 25;
            activeNode[Network.RemoveMethod(32225)] = 26;
            activeNode[Network.RemoveMethod(32236)] = 27;
            activeNode[Network.RemoveMethod(32255)] = 28;
            activeNode[Network.RemoveMethod(32264)] = 29;
            activeNode[Network.RemoveMethod(32275)] = 30;
            activeNode[Network.RemoveMethod(32290)] = 31;
            activeNode[Network.RemoveMethod(32307)] = 32;
            activeNode[Network.RemoveMethod(32312)] = 33;
            activeNode[Network.RemoveMethod(32315)] = 34;
            activeNode[Network.RemoveMethod(32318)] = 35;
            activeNode[Network.RemoveMethod(32321)] = 36;
            activeNode[Network.RemoveMethod(32324)] = 37;
            activeNode[Network.RemoveMethod(32327)] = 38;
            activeNode[Network.RemoveMethod(32330)] = 39;
            activeNode[Network.RemoveMethod(166)] = 40;
            activeNode[Network.RemoveMethod(32333)] = 41;
            activeNode[Network.RemoveMethod(32336)] = 42;
            activeNode[Network.RemoveMethod(32339)] = 43;
            activeNode[Network.RemoveMethod(32342)] = 44;
            activeNode[Network.RemoveMethod(32345)] = 45;
            activeNode[Network.RemoveMethod(32348)] = 46;
            activeNode[Network.RemoveMethod(32351)] = 47;
            activeNode[Network.RemoveMethod(32354)] = 48;
            activeNode[Network.RemoveMethod(32357)] = 49;
            activeNode[Network.RemoveMethod(32360)] = 50;
            activeNode[Network.RemoveMethod(32363)] = 51;
            activeNode[Network.RemoveMethod(32366)] = 52;
            activeNode[Network.RemoveMethod(32369)] = 53;
            activeNode[Network.RemoveMethod(163)] = 54;
            activeNode[Network.RemoveMethod(32372)] = 55;
            activeNode[Network.RemoveMethod(32375)] = 56;
            activeNode[Network.RemoveMethod(32378)] = 57;
            activeNode[Network.RemoveMethod(32381)] = 58;
            activeNode[Network.RemoveMethod(32384)] = 59;
            activeNode[Network.RemoveMethod(32407)] = 60;
            activeNode[Network.RemoveMethod(32426)] = 61;
            activeNode[Network.RemoveMethod(32451)] = 62;
            activeNode[Network.RemoveMethod(32474)] = 63;
            activeNode[Network.RemoveMethod(33192)] = 64;
            activeNode[Network.RemoveMethod(32514)] = 65;
            activeNode[Network.RemoveMethod(32517)] = 66;
            activeNode[Network.RemoveMethod(32520)] = 67;
            activeNode[Network.RemoveMethod(30634)] = 68;
            activeNode[Network.RemoveMethod(32523)] = 69;
            activeNode[Network.RemoveMethod(32526)] = 70;
            activeNode[Network.RemoveMethod(31032)] = 71;
            activeNode[Network.RemoveMethod(32529)] = 72;
            activeNode[Network.RemoveMethod(32532)] = 73;
            activeNode[Network.RemoveMethod(32535)] = 74;
            activeNode[Network.RemoveMethod(32538)] = 75;
            activeNode[Network.RemoveMethod(32541)] = 76;
            activeNode[Network.RemoveMethod(32544)] = 77;
            activeNode[Network.RemoveMethod(32547)] = 78;
            activeNode[Network.RemoveMethod(32550)] = 79;
            activeNode[Network.RemoveMethod(32553)] = 80;
            activeNode[Network.RemoveMethod(32556)] = 81;
            activeNode[Network.RemoveMethod(32559)] = 82;
            activeNode[Network.RemoveMethod(32562)] = 83;
            activeNode[Network.RemoveMethod(32565)] = 84;
            activeNode[Network.RemoveMethod(32568)] = 85;
            activeNode[Network.RemoveMethod(32571)] = 86;
            activeNode[Network.RemoveMethod(32574)] = 87;
            activeNode[Network.RemoveMethod(32577)] = 88;
            activeNode[Network.RemoveMethod(32580)] = 89;
            activeNode[Network.RemoveMethod(32583)] = 90;
            activeNode[Network.RemoveMethod(32586)] = 91;
            activeNode[Network.RemoveMethod(32605)] = 92;
            activeNode[Network.RemoveMethod(32612)] = 93;
            activeNode[Network.RemoveMethod(32633)] = 94;
            // The key decoded from 33004 is assigned here and again for positions 97, 109, 111,
            // 112, 117 and 125. Because the indexer overwrites, that key ends up mapped to 125.
            // Positions 95, 97, 109, 111, 112 and 117 cannot be reached by lookup, and the table
            // holds fewer than 223 entries.
            activeNode[Network.RemoveMethod(33004)] = 95;
            activeNode[Network.RemoveMethod(38978)] = 96;
            // Same key as position 95. The value set here is overwritten later in this method.
            activeNode[Network.RemoveMethod(33004)] = 97;
            activeNode[Network.RemoveMethod(33017)] = 98;
            activeNode[Network.RemoveMethod(32725)] = 99;
            activeNode[Network.RemoveMethod(33046)] = 100;
            activeNode[Network.RemoveMethod(33127)] = 101;
            activeNode[Network.RemoveMethod(32924)] = 102;
            activeNode[Network.RemoveMethod(32937)] = 103;
            activeNode[Network.RemoveMethod(33214)] = 104;
            activeNode[Network.RemoveMethod(33144)] = 105;
            activeNode[Network.RemoveMethod(34238)] = 106;
            activeNode[Network.RemoveMethod(32845)] = 107;
            activeNode[Network.RemoveMethod(33446)] = 108;
            // Same key as position 95. The value set here is overwritten later in this method.
            activeNode[Network.RemoveMethod(33004)] = 109;
            activeNode[Network.RemoveMethod(34351)] = 110;
            // Same key as position 95. The value set here is overwritten later in this method.
            activeNode[Network.RemoveMethod(33004)] = 111;
            // Same key as position 95. The value set here is overwritten later in this method.
            activeNode[Network.RemoveMethod(33004)] = 112;
            activeNode[Network.RemoveMethod(32495)] = 113;
            activeNode[Network.RemoveMethod(32000)] = 114;
            activeNode[Network.RemoveMethod(32793)] = 115;
            activeNode[Network.RemoveMethod(33071)] = 116;
            // Same key as position 95. The value set here is overwritten later in this method.
            activeNode[Network.RemoveMethod(33004)] = 117;
            activeNode[Network.RemoveMethod(32911)] = 118;
            activeNode[Network.RemoveMethod(33379)] = 119;
            activeNode[Network.RemoveMethod(33235)] = 120;
            activeNode[Network.RemoveMethod(33599)] = 121;
            activeNode[Network.RemoveMethod(34703)] = 122;
            activeNode[Network.RemoveMethod(32872)] = 123;
            activeNode[Network.RemoveMethod(33524)] = 124;
            // This is the last assignment for the key decoded from 33004, so lookups of that key
            // return 125. Moving or removing this line changes which position the key resolves to.
            activeNode[Network.RemoveMethod(33004)] = 125;
            activeNode[Network.RemoveMethod(34816)] = 126;
            activeNode[Network.RemoveMethod(34332)] = 127;
            activeNode[Network.RemoveMethod(32654)] = 128;
            activeNode[Network.RemoveMethod(32675)] = 129;
            activeNode[Network.RemoveMethod(32684)] = 130;
            activeNode[Network.RemoveMethod(32753)] = 131;
            activeNode[Network.RemoveMethod(32718)] = 132;
            activeNode[Network.RemoveMethod(33704)] = 133;
            activeNode[Network.RemoveMethod(32738)] = 134;
            activeNode[Network.RemoveMethod(33289)] = 135;
            activeNode[Network.RemoveMethod(33880)] = 136;
            activeNode[Network.RemoveMethod(33397)] = 137;
            activeNode[Network.RemoveMethod(32818)] = 138;
            activeNode[Network.RemoveMethod(33573)] = 139;
            // In this table, position 140 uses the key from 33818. The nodePosition table uses the
            // key from 32098 at this position instead, so the two tables do not agree here.
            activeNode[Network.RemoveMethod(33818)] = 140;
            activeNode[Network.RemoveMethod(33797)] = 141;
            activeNode[Network.RemoveMethod(33246)] = 142;
            activeNode[Network.RemoveMethod(33723)] = 143;
            activeNode[Network.RemoveMethod(33640)] = 144;
            activeNode[Network.RemoveMethod(33774)] = 145;
            activeNode[Network.RemoveMethod(33853)] = 146;
            activeNode[Network.RemoveMethod(33203)] = 147;
            activeNode[Network.RemoveMethod(33594)] = 148;
            activeNode[Network.RemoveMethod(32985)] = 149;
            activeNode[Network.RemoveMethod(32956)] = 150;
            activeNode[Network.RemoveMethod(33315)] = 151;
            activeNode[Network.RemoveMethod(33550)] = 152;
            activeNode[Network.RemoveMethod(33451)] = 153;
            activeNode[Network.RemoveMethod(33098)] = 154;
            activeNode[Network.RemoveMethod(33670)] = 155;
            activeNode[Network.RemoveMethod(33625)] = 156;
            activeNode[Network.RemoveMethod(33747)] = 157;
            activeNode[Network.RemoveMethod(33167)] = 158;
            activeNode[Network.RemoveMethod(33954)] = 159;
            activeNode[Network.RemoveMethod(33899)] = 160;
            activeNode[Network.RemoveMethod(33912)] = 161;
            activeNode[Network.RemoveMethod(33978)] = 162;
            activeNode[Network.RemoveMethod(33935)] = 163;
            activeNode[Network.RemoveMethod(33967)] = 164;
            activeNode[Network.RemoveMethod(33392)] = 165;
            activeNode[Network.RemoveMethod(33991)] = 166;
            activeNode[Network.RemoveMethod(34063)] = 167;
            activeNode[Network.RemoveMethod(34008)] = 168;
            activeNode[Network.RemoveMethod(34021)] = 169;
            activeNode[Network.RemoveMethod(34044)] = 170;
            activeNode[Network.RemoveMethod(34131)] = 171;
            activeNode[Network.RemoveMethod(34076)] = 172;
            activeNode[Network.RemoveMethod(34089)] = 173;
            activeNode[Network.RemoveMethod(34112)] = 174;
            activeNode[Network.RemoveMethod(33618)] = 175;
            activeNode[Network.RemoveMethod(34144)] = 176;
            activeNode[Network.RemoveMethod(34212)] = 177;
            activeNode[Network.RemoveMethod(34157)] = 178;
            activeNode[Network.RemoveMethod(34170)] = 179;
            activeNode[Network.RemoveMethod(34225)] = 180;
            activeNode[Network.RemoveMethod(34193)] = 181;
            activeNode[Network.RemoveMethod(33836)] = 182;
            activeNode[Network.RemoveMethod(33433)] = 183;
            activeNode[Network.RemoveMethod(34306)] = 184;
            activeNode[Network.RemoveMethod(34251)] = 185;
            activeNode[Network.RemoveMethod(34264)] = 186;
            activeNode[Network.RemoveMethod(34287)] = 187;
            activeNode[Network.RemoveMethod(34319)] = 188;
            activeNode[Network.RemoveMethod(33659)] = 189;
            activeNode[Network.RemoveMethod(33529)] = 190;
            activeNode[Network.RemoveMethod(34419)] = 191;
            activeNode[Network.RemoveMethod(34364)] = 192;
            activeNode[Network.RemoveMethod(34377)] = 193;
            activeNode[Network.RemoveMethod(34443)] = 194;
            activeNode[Network.RemoveMethod(34400)] = 195;
            activeNode[Network.RemoveMethod(34432)] = 196;
            activeNode[Network.RemoveMethod(33476)] = 197;
            activeNode[Network.RemoveMethod(34456)] = 198;
            activeNode[Network.RemoveMethod(34528)] = 199;
            activeNode[Network.RemoveMethod(34473)] = 200;
            activeNode[Network.RemoveMethod(34486)] = 201;
            activeNode[Network.RemoveMethod(34509)] = 202;
            activeNode[Network.RemoveMethod(34596)] = 203;
            activeNode[Network.RemoveMethod(34541)] = 204;
            activeNode[Network.RemoveMethod(34554)] = 205;
            activeNode[Network.RemoveMethod(34577)] = 206;
            activeNode[Network.RemoveMethod(33829)] = 207;
            activeNode[Network.RemoveMethod(34609)] = 208;
            activeNode[Network.RemoveMethod(34677)] = 209;
            activeNode[Network.RemoveMethod(34622)] = 210;
            activeNode[Network.RemoveMethod(34635)] = 211;
            activeNode[Network.RemoveMethod(34690)] = 212;
            activeNode[Network.RemoveMethod(34658)] = 213;
            activeNode[Network.RemoveMethod(33691)] = 214;
            activeNode[Network.RemoveMethod(33511)] = 215;
            activeNode[Network.RemoveMethod(34771)] = 216;
            activeNode[Network.RemoveMethod(34716)] = 217;
            activeNode[Network.RemoveMethod(34729)] = 218;
            activeNode[Network.RemoveMethod(34752)] = 219;
            activeNode[Network.RemoveMethod(34784)] = 220;
            activeNode[Network.RemoveMethod(33736)] = 221;
            activeNode[Network.RemoveMethod(34797)] = 222;
        }

        /// <summary>
        /// Fills the static nodePosition table. It follows the same pattern and order as
        /// activeNode, with positions 0 to 222. Lookups are case-sensitive under the default string
        /// comparer.
        /// </summary>
        private static void RegisterMenuItem()
        {
            // A new dictionary replaces any earlier one, so a second call discards the previous
            // contents instead of merging into them.
            nodePosition = new Dictionary<string, int>();
            // Entries are set through the indexer, so a duplicate key silently takes the later
            // value. A null key would throw ArgumentNullException part-way through the fill.
            nodePosition[Network.RemoveMethod(31891)] = 0;
            nodePosition[Network.RemoveMethod(31902)] = 1;
            nodePosition[Network.RemoveMethod(31915)] = 2;
            nodePosition[Network.RemoveMethod(31932)] = 3;
            nodePosition[Network.RemoveMethod(31953)] = 4;
            nodePosition[Network.RemoveMethod(31966)] = 5;
            nodePosition[Network.RemoveMethod(31981)] = 6;
            nodePosition[Network.RemoveMethod(32770)] = 7;
            nodePosition[Network.RemoveMethod(32021)] = 8;
            nodePosition[Network.RemoveMethod(32040)] = 9;
            nodePosition[Network.RemoveMethod(32061)] = 10;
            nodePosition[Network.RemoveMethod(32078)] = 11;
            nodePosition[Network.RemoveMethod(32087)] = 12;
            // The key from 32098 is set to 13 here and set again at position 140 below. After this
            // method finishes, it maps to 140, and position 13 cannot be reached by lookup in this
            // table. In activeNode, the same key stays at 13.
            nodePosition[Network.RemoveMethod(32098)] = 13;
            nodePosition[Network.RemoveMethod(32111)] = 14;
            nodePosition[Network.RemoveMethod(32124)] = 15;
            nodePosition[Network.RemoveMethod(32135)] = 16;
            nodePosition[Network.RemoveMethod(32144)] = 17;
            nodePosition[Network.RemoveMethod(32151)] = 18;
            nodePosition[Network.RemoveMethod(32158)] = 19;
            nodePosition[Network.RemoveMethod(32169)] = 20;
            nodePosition[Network.RemoveMethod(32178)] = 21;
            nodePosition[Network.RemoveMethod(32187)] = 22;
            nodePosition[Network.RemoveMethod(32194)] = 23;
            nodePosition[Network.RemoveMethod(32205)] = 24;
            nodePosition[Network.RemoveMethod(32216)] = 25;
            nodePosition[Network.RemoveMethod(32225)] = 26;
            nodePosition[Network.RemoveMethod(32236)] = 27;
            nodePosition[Network.RemoveMethod(32255)] = 28;
            nodePosition[Network.RemoveMethod(32264)] = 29;
            nodePosition[Network.RemoveMethod(32275)] = 30;
            nodePosition[Network.RemoveMethod(32290)] = 31;
            nodePosition[Network.RemoveMethod(32307)] = 32;
            nodePosition[Network.RemoveMethod(32312)] = 33;
            nodePosition[Network.RemoveMethod(32315)] = 34;
            nodePosition[Network.RemoveMethod(32318)] = 35;
            nodePosition[Network.RemoveMethod(32321)] = 36;
            nodePosition[Network.RemoveMethod(32324)] = 37;
            nodePosition[Network.RemoveMethod(32327)] = 38;
            nodePosition[Network.RemoveMethod(32330)] = 39;
            nodePosition[Network.RemoveMethod(166)] = 40;
            nodePosition[Network.RemoveMethod(32333)] = 41;
            nodePosition[Network.RemoveMethod(32336)] = 42;
            nodePosition[Network.RemoveMethod(32339)] = 43;
            nodePosition[Network.RemoveMethod(32342)] = 44;
            nodePosition[Network.RemoveMethod(32345)] = 45;
            nodePosition[Network.RemoveMethod(32348)] = 46;
            nodePosition[Network.RemoveMethod(32351)] = 47;
            nodePosition[Network.RemoveMethod(32354)] = 48;
            nodePosition[Network.RemoveMethod(32357)] = 49;
            nodePosition[Network.RemoveMethod(32360)] = 50;
            nodePosition[Network.RemoveMethod(32363)] = 51;
            nodePosition[Network.RemoveMethod(32366)] = 52;
            nodePosition[Network.RemoveMethod(32369)] = 53;
            nodePosition[Network.RemoveMethod(163)] = 54;
            nodePosition[Network.RemoveMethod(32372)] = 55;
            nodePosition[Network.RemoveMethod(32375)] = 56;
            nodePosition[Network.RemoveMethod(32378)] = 57;
            nodePosition[Network.RemoveMethod(32381)] = 58;
            nodePosition[Network.RemoveMethod(32384)] = 59;
            nodePosition[Network.RemoveMethod(32407)] = 60;
            nodePosition[Network.RemoveMethod(32426)] = 61;
            nodePosition[Network.RemoveMethod(32451)] = 62;
            nodePosition[Network.RemoveMethod(32474)] = 63;
            nodePosition[Network.RemoveMethod(33192)] = 64;
            nodePosition[Network.RemoveMethod(32514)] = 65;
            nodePosition[Network.RemoveMethod(32517)] = 66;
            nodePosition[Network.RemoveMethod(32520)] = 67;
            nodePosition[Network.RemoveMethod(30634)] = 68;
            nodePosition[Network.RemoveMethod(32523)] = 69;
            nodePosition[Network.RemoveMethod(32526)] = 70;
            nodePosition[Network.RemoveMethod(31032)] = 71;
            nodePosition[Network.RemoveMethod(32529)] = 72;
            nodePosition[Network.RemoveMethod(32532)] = 73;
            nodePosition[Network.RemoveMethod(32535)] = 74;
            nodePosition[Network.RemoveMethod(32538)] = 75;
            nodePosition[Network.RemoveMethod(32541)] = 76;
            nodePosition[Network.RemoveMethod(32544)] = 77;
            nodePosition[Network.RemoveMethod(32547)] = 78;
            nodePosition[Network.RemoveMethod(32550)] = 79;
            nodePosition[Network.RemoveMethod(32553)] = 80;
            nodePosition[Network.RemoveMethod(32556)] = 81;
            nodePosition[Network.RemoveMethod(32559)] = 82;
            nodePosition[Network.RemoveMethod(32562)] = 83;
            nodePosition[Network.RemoveMethod(32565)] = 84;
            nodePosition[Network.RemoveMethod(32568)] = 85;
            nodePosition[Network.RemoveMethod(32571)] = 86;
            nodePosition[Network.RemoveMethod(32574)] = 87;
            nodePosition[Network.RemoveMethod(32577)] = 88;
            nodePosition[Network.RemoveMethod(32580)] = 89;
            nodePosition[Network.RemoveMethod(32583)] = 90;
            nodePosition[Network.RemoveMethod(32586)] = 91;
            nodePosition[Network.RemoveMethod(32605)] = 92;
            nodePosition[Network.RemoveMethod(32612)] = 93;
            nodePosition[Network.RemoveMethod(32633)] = 94;
            // As in activeNode, the key decoded from 33004 is reused at positions 97, 109, 111,
            // 112, 117 and 125. Its final value is 125, and the earlier positions cannot be
            // reached by lookup.
            nodePosition[Network.RemoveMethod(33004)] = 95;
            nodePosition[Network.RemoveMethod(38978)] = 96;
            nodePosition[Network.RemoveMethod(33004)] = 97;
            nodePosition[Network.RemoveMethod(33017)] = 98;
            nodePosition[Network.RemoveMethod(32725)] = 99;
            nodePosition[Network.RemoveMethod(33046)] = 100;
            nodePosition[Network.RemoveMethod(33127)] = 101;
            nodePosition[Network.RemoveMethod(32924)] = 102;
            nodePosition[Network.RemoveMethod(32937)] = 103;
            nodePosition[Network.RemoveMethod(33214)] = 104;
            nodePosition[Network.RemoveMethod(33144)] = 105;
            nodePosition[Network.RemoveMethod(34238)] = 106;
            nodePosition[Network.RemoveMethod(32845)] = 107;
            nodePosition[Network.RemoveMethod(33446)] = 108;
            nodePosition[Network.RemoveMethod(33004)] = 109;
            nodePosition[Network.RemoveMethod(34351)] = 110;
            nodePosition[Network.RemoveMethod(33004)] = 111;
            nodePosition[Network.RemoveMethod(33004)] = 112;
            nodePosition[Network.RemoveMethod(32495)] = 113;
            nodePosition[Network.RemoveMethod(32000)] = 114;
            nodePosition[Network.RemoveMethod(32793)] = 115;
            nodePosition[Network.RemoveMethod(33071)] = 116;
            nodePosition[Network.RemoveMethod(33004)] = 117;
            nodePosition[Network.RemoveMethod(32911)] = 118;
            nodePosition[Network.RemoveMethod(33379)] = 119;
            nodePosition[Network.RemoveMethod(33235)] = 120;
            nodePosition[Network.RemoveMethod(33599)] = 121;
            nodePosition[Network.RemoveMethod(34703)] = 122;
            nodePosition[Network.RemoveMethod(32872)] = 123;
            nodePosition[Network.RemoveMethod(33524)] = 124;
            // Last assignment for the key from 33004, so lookups of that key in this table return
            // 125.
            nodePosition[Network.RemoveMethod(33004)] = 125;
            nodePosition[Network.RemoveMethod(34816)] = 126;
            nodePosition[Network.RemoveMethod(34332)] = 127;
            nodePosition[Network.RemoveMethod(32654)] = 128;
            nodePosition[Network.RemoveMethod(32675)] = 129;
            nodePosition[Network.RemoveMethod(32684)] = 130;
            nodePosition[Network.RemoveMethod(32753)] = 131;
            nodePosition[Network.RemoveMethod(32718)] = 132;
            nodePosition[Network.RemoveMethod(33704)] = 133;
            nodePosition[Network.RemoveMethod(32738)] = 134;
            nodePosition[Network.RemoveMethod(33289)] = 135;
            nodePosition[Network.RemoveMethod(33880)] = 136;
            nodePosition[Network.RemoveMethod(33397)] = 137;
            nodePosition[Network.RemoveMethod(32818)] = 138;
            nodePosition[Network.RemoveMethod(33573)] = 139;
            // Overwrites the value 13 set earlier for this key, leaving it mapped to 140. This is
            // where nodePosition departs from activeNode, which uses the key from 33818 at 140. As
            // a result, the key from 33818 has no entry in this table, and a TryGetValue on it
            // returns false.
            nodePosition[Network.RemoveMethod(32098)] = 140;
            nodePosition[Network.RemoveMethod(33797)] = 141;
            nodePosition[Network.RemoveMethod(33246)] = 142;
            nodePosition[Network.RemoveMethod(33723)] = 143;
            nodePosition[Network.RemoveMethod(33640)] = 144;
            nodePosition[Network.RemoveMethod(33774)] = 145;
            nodePosition[Network.RemoveMethod(33853)] = 146;
            nodePosition[Network.RemoveMethod(33203)] = 147;
            nodePosition[Network.RemoveMethod(33594)] = 148;
            nodePosition[Network.RemoveMethod(32985)] = 149;
            nodePosition[Network.RemoveMethod(32956)] = 150;
            nodePosition[Network.RemoveMethod(33315)] = 151;
            nodePosition[Network.RemoveMethod(33550)] = 152;
            nodePosition[Network.RemoveMethod(33451)] = 153;
            nodePosition[Network.RemoveMethod(33098)] = 154;
            nodePosition[Network.RemoveMethod(33670)] = 155;
            nodePosition[Network.RemoveMethod(33625)] = 156;
            nodePosition[Network.RemoveMethod(33747)] = 157;
            nodePosition[Network.RemoveMethod(33167)] = 158;
            nodePosition[Network.RemoveMethod(33954)] = 159;
            nodePosition[Network.RemoveMethod(33899)] = 160;
            nodePosition[Network.RemoveMethod(33912)] = 161;
            nodePosition[Network.RemoveMethod(33978)] = 162;
            nodePosition[Network.RemoveMethod(33935)] = 163;
            nodePosition[Network.RemoveMethod(33967)] = 164;
            nodePosition[Network.RemoveMethod(33392)] = 165;
            nodePosition[Network.RemoveMethod(33991)] = 166;
            nodePosition[Network.RemoveMethod(34063)] = 167;
            nodePosition[Network.RemoveMethod(34008)] = 168;
            nodePosition[Network.RemoveMethod(34021)] = 169;
            nodePosition[Network.RemoveMethod(34044)] = 170;
            nodePosition[Network.RemoveMethod(34131)] = 171;
            nodePosition[Network.RemoveMethod(34076)] = 172;
            nodePosition[Network.RemoveMethod(34089)] = 173;
            nodePosition[Network.RemoveMethod(34112)] = 174;
            nodePosition[Network.RemoveMethod(33618)] = 175;
            nodePosition[Network.RemoveMethod(34144)] = 176;
            nodePosition[Network.RemoveMethod(34212)] = 177;
            nodePosition[Network.RemoveMethod(34157)] = 178;
            nodePosition[Network.RemoveMethod(34170)] = 179;
            nodePosition[Network.RemoveMethod(34225)] = 180;
            nodePosition[Network.RemoveMethod(34193)] = 181;
            nodePosition[Network.RemoveMethod(33836)] = 182;
            nodePosition[Network.RemoveMethod(33433)] = 183;
            nodePosition[Network.RemoveMethod(34306)] = 184;
            nodePosition[Network.RemoveMethod(34251)] = 185;
            nodePosition[Network.RemoveMethod(34264)] = 186;
            nodePosition[Network.RemoveMethod(34287)] = 187;
            nodePosition[Network.RemoveMethod(34319)] = 188;
            nodePosition[Network.RemoveMethod(33659)] = 189;
            nodePosition[Network.RemoveMethod(33529)] = 190;
            nodePosition[Network.RemoveMethod(34419)] = 191;
            nodePosition[Network.RemoveMethod(34364)] = 192;
            nodePosition[Network.RemoveMethod(34377)] = 193;
            nodePosition[Network.RemoveMethod(34443)] = 194;
            nodePosition[Network.RemoveMethod(34400)] = 195;
            nodePosition[Network.RemoveMethod(34432)] = 196;
            nodePosition[Network.RemoveMethod(33476)] = 197;
            nodePosition[Network.RemoveMethod(34456)] = 198;
            nodePosition[Network.RemoveMethod(34528)] = 199;
            nodePosition[Network.RemoveMethod(34473)] = 200;
            nodePosition[Network.RemoveMethod(34486)] = 201;
            nodePosition[Network.RemoveMethod(34509)] = 202;
            nodePosition[Network.RemoveMethod(34596)] = 203;
            nodePosition[Network.RemoveMethod(34541)] = 204;
            nodePosition[Network.RemoveMethod(34554)] = 205;
            nodePosition[Network.RemoveMethod(34577)] = 206;
            nodePosition[Network.RemoveMethod(33829)] = 207;
            nodePosition[Network.RemoveMethod(34609)] = 208;
            nodePosition[Network.RemoveMethod(34677)] = 209;
            nodePosition[Network.RemoveMethod(34622)] = 210;
            nodePosition[Network.RemoveMethod(34635)] = 211;
            nodePosition[Network.RemoveMethod(34690)] = 212;
            nodePosition[Network.RemoveMethod(34658)] = 213;
            nodePosition[Network.RemoveMethod(33691)] = 214;
            nodePosition[Network.RemoveMethod(33511)] = 215;
            nodePosition[Network.RemoveMethod(34771)] = 216;
            nodePosition[Network.RemoveMethod(34716)] = 217;
            nodePosition[Network.RemoveMethod(34729)] = 218;
            nodePosition[Network.RemoveMethod(34752)] = 219;
            nodePosition[Network.RemoveMethod(34784)] = 220;
            nodePosition[Network.RemoveMethod(33736)] = 221;
            nodePosition[Network.RemoveMethod(34797)] = 222;
        }

#endregion
    }
}
