/*
 * Builds a static lookup from strings to small integers. It points lastOutput at a fresh
 * Dictionary<string, int> and then stores one key per line. Each key comes from
 * DeviceHelper.DisconnectOutline called with an integer argument. Each value comes from a count
 * that rises by one per line, from 0 to 222. The only effect is the new contents of the shared
 * static field, and when two calls yield the same string the later assignment replaces the earlier
 * one, so the table can end with fewer than 223 entries.
 */
using System.Collections.Generic;

namespace SeldaZo
{
    internal partial class QueueSite : ActivatorCollection
    {
        /// <summary>
        /// Private and static, so it touches only static state and runs without an instance. Each
        /// call rebuilds the whole table from nothing. Running it twice leaves the same contents as
        /// running it once, provided DisconnectOutline returns the same strings each time.
        /// </summary>
        private static void AttachPlugin()
        {
            // The field points at the new, empty dictionary before any key is added, so code that
            // reads lastOutput while this method runs sees a partly filled table. Lookups are
            // complete only after the method returns. Entries in any earlier dictionary do not
            // carry over. The default string comparer is used, so keys match by exact,
            // case-sensitive ordinal comparison.
            lastOutput = new Dictionary<string, int>();
            // Every line uses the indexer setter rather than Add, so a key already present is
            // overwritten instead of raising an exception. A null string from DisconnectOutline
            // would make the indexer throw ArgumentNullException and stop the fill partway. The
            // entries stored up to that point would stay in the table.
            lastOutput[DeviceHelper.DisconnectOutline(31891)] = 0;
            lastOutput[DeviceHelper.DisconnectOutline(31902)] = 1;
            lastOutput[DeviceHelper.DisconnectOutline(31915)] = 2;
            lastOutput[DeviceHelper.DisconnectOutline(31932)] = 3;
            lastOutput[DeviceHelper.DisconnectOutline(31953)] = 4;
            lastOutput[DeviceHelper.DisconnectOutline(31966)] = 5;
            lastOutput[DeviceHelper.DisconnectOutline(31981)] = 6;
            // Argument 32770 breaks the rising run of arguments around it, yet its value is still
            // 7, taken from line order. The code never derives a value from its argument. Moving a
            // line therefore changes the integer its key receives without changing the key.
            lastOutput[DeviceHelper.DisconnectOutline(32770)] = 7;
            lastOutput[DeviceHelper.DisconnectOutline(32021)] = 8;
            lastOutput[DeviceHelper.DisconnectOutline(32040)] = 9;
            lastOutput[DeviceHelper.DisconnectOutline(32061)] = 10;
            lastOutput[DeviceHelper.DisconnectOutline(32078)] = 11;
            lastOutput[DeviceHelper.DisconnectOutline(32087)] = 12;
            // First use of argument 32098, stored here with value 13. The same argument is passed
            // again further down with value 140. If both calls return the same string, the key
            // ends mapped to 140, not 13.
            lastOutput[DeviceHelper.DisconnectOutline(32098)] = 13;
            lastOutput[DeviceHelper.DisconnectOutline(32111)] = 14;
            lastOutput[DeviceHelper.DisconnectOutline(32124)] = 15;
            lastOutput[DeviceHelper.DisconnectOutline(32135)] = 16;
            lastOutput[DeviceHelper.DisconnectOutline(32144)] = 17;
            lastOutput[DeviceHelper.DisconnectOutline(32151)] = 18;
            lastOutput[DeviceHelper.DisconnectOutline(32158)] = 19;
            lastOutput[DeviceHelper.DisconnectOutline(32169)] = 20;
            lastOutput[DeviceHelper.DisconnectOutline(32178)] = 21;
            lastOutput[DeviceHelper.DisconnectOutline(32187)] = 22;
            lastOutput[DeviceHelper.DisconnectOutline(32194)] = 23;
            lastOutput[DeviceHelper.DisconnectOutline(32205)] = 24;
            lastOutput[DeviceHelper.DisconnectOutline(32216)] = 25;
            lastOutput[DeviceHelper.DisconnectOutline(32225)] = 26;
            lastOutput[DeviceHelper.DisconnectOutline(32236)] = 27;
            lastOutput[DeviceHelper.DisconnectOutline(32255)] = 28;
            lastOutput[DeviceHelper.DisconnectOutline(32264)] = 29;
            lastOutput[DeviceHelper.DisconnectOutline(32275)] = 30;
            lastOutput[DeviceHelper.DisconnectOutline(32290)] = 31;
            lastOutput[DeviceHelper.DisconnectOutline(32307)] = 32;
            lastOutput[DeviceHelper.DisconnectOutline(32312)] = 33;
            lastOutput[DeviceHelper.DisconnectOutline(32315)] = 34;
            lastOutput[DeviceHelper.DisconnectOutline(32318)] = 35;
            lastOutput[DeviceHelper.DisconnectOutline(32321)] = 36;
            lastOutput[DeviceHelper.DisconnectOutline(32324)] = 37;
            lastOutput[DeviceHelper.DisconnectOutline(32327)] = 38;
            lastOutput[DeviceHelper.DisconnectOutline(32330)] = 39;
            // Argument 166 here, and 163 further down, are far smaller than the rest. The code
            // gives them no special handling: they produce keys like any other call and take
            // values 40 and 54 from their positions.
            lastOutput[DeviceHelper.DisconnectOutline(166)] = 40;
            lastOutput[DeviceHelper.DisconnectOutline(32333)] = 41;
            lastOutput[DeviceHelper.DisconnectOutline(32336)] = 42;
            lastOutput[DeviceHelper.DisconnectOutline(32339)] = 43;
            lastOutput[DeviceHelper.DisconnectOutline(32342)] = 44;
            lastOutput[DeviceHelper.DisconnectOutline(32345)] = 45;
            lastOutput[DeviceHelper.DisconnectOutline(32348)] = 46;
            lastOutput[DeviceHelper.DisconnectOutline(32351)] = 47;
            lastOutput[DeviceHelper.DisconnectOutline(32354)] = 48;
            lastOutput[DeviceHelper.DisconnectOutline(32357)] = 49;
            lastOutput[DeviceHelper.DisconnectOutline(32360)] = 50;
            lastOutput[DeviceHelper.DisconnectOutline(32363)] = 51;
            lastOutput[DeviceHelper.DisconnectOutline(32366)] = 52;
            lastOutput[DeviceHelper.DisconnectOutline(32369)] = 53;
            lastOutput[DeviceHelper.DisconnectOutline(163)] = 54;
            lastOutput[DeviceHelper.DisconnectOutline(32372)] = 55;
            lastOutput[DeviceHelper.DisconnectOutline(32375)] = 56;
            lastOutput[DeviceHelper.DisconnectOutline(32378)] = 57;
            lastOutput[DeviceHelper.DisconnectOutline(32381)] = 58;
            lastOutput[DeviceHelper.DisconnectOutline(32384)] = 59;
            lastOutput[DeviceHelper.DisconnectOutline(32407)] = 60;
            lastOutput[DeviceHelper.DisconnectOutline(32426)] = 61;
            lastOutput[DeviceHelper.DisconnectOutline(32451)] = 62;
            lastOutput[DeviceHelper.DisconnectOutline(32474)] = 63;
            lastOutput[DeviceHelper.DisconnectOutline(33192)] = 64;
            lastOutput[DeviceHelper.DisconnectOutline(32514)] = 65;
            lastOutput[DeviceHelper.DisconnectOutline(32517)] = 66;
            lastOutput[DeviceHelper.DisconnectOutline(32520)] = 67;
            // Argument 30634 here, and 31032 just below, also sit under the surrounding range.
            // Like the others, they are stored purely by position, as 68 and 71.
            lastOutput[DeviceHelper.DisconnectOutline(30634)] = 68;
            lastOutput[DeviceHelper.DisconnectOutline(32523)] = 69;
            lastOutput[DeviceHelper.DisconnectOutline(32526)] = 70;
            lastOutput[DeviceHelper.DisconnectOutline(31032)] = 71;
            lastOutput[DeviceHelper.DisconnectOutline(32529)] = 72;
            lastOutput[DeviceHelper.DisconnectOutline(32532)] = 73;
            lastOutput[DeviceHelper.DisconnectOutline(32535)] = 74;
            lastOutput[DeviceHelper.DisconnectOutline(32538)] = 75;
            lastOutput[DeviceHelper.DisconnectOutline(32541)] = 76;
            lastOutput[DeviceHelper.DisconnectOutline(32544)] = 77;
            lastOutput[DeviceHelper.DisconnectOutline(32547)] = 78;
            lastOutput[DeviceHelper.DisconnectOutline(32550)] = 79;
            lastOutput[DeviceHelper.DisconnectOutline(32553)] = 80;
            lastOutput[DeviceHelper.DisconnectOutline(32556)] = 81;
            lastOutput[DeviceHelper.DisconnectOutline(32559)] = 82;
            lastOutput[DeviceHelper.DisconnectOutline(32562)] = 83;
            lastOutput[DeviceHelper.DisconnectOutline(32565)] = 84;
            lastOutput[DeviceHelper.DisconnectOutline(32568)] = 85;
            lastOutput[DeviceHelper.DisconnectOutline(32571)] = 86;
            lastOutput[DeviceHelper.DisconnectOutline(32574)] = 87;
            lastOutput[DeviceHelper.DisconnectOutline(32577)] = 88;
            lastOutput[DeviceHelper.DisconnectOutline(32580)] = 89;
            lastOutput[DeviceHelper.DisconnectOutline(32583)] = 90;
            lastOutput[DeviceHelper.DisconnectOutline(32586)] = 91;
            lastOutput[DeviceHelper.DisconnectOutline(32605)] = 92;
            lastOutput[DeviceHelper.DisconnectOutline(32612)] = 93;
            lastOutput[DeviceHelper.DisconnectOutline(32633)] = 94;
            // Argument 33004 is passed here for 95, and again for 97, 109, 111, 112, 117 and 125.
            // Suppose each of those calls returns the same string. The entry is set to 95 and then
            // replaced in turn, so only 125 remains once the method ends. No key then holds 95,
            // 97, 109, 111, 112 or 117, and a caller expecting one of those integers finds no key
            // that maps to it.
            lastOutput[DeviceHelper.DisconnectOutline(33004)] = 95;
            lastOutput[DeviceHelper.DisconnectOutline(38978)] = 96;
            // Second write through argument 33004, right after value 96 was placed under a
            // different argument. In the same-string case, this replaces the 95 stored two lines
            // earlier.
            lastOutput[DeviceHelper.DisconnectOutline(33004)] = 97;
            lastOutput[DeviceHelper.DisconnectOutline(33017)] = 98;
            lastOutput[DeviceHelper.DisconnectOutline(32725)] = 99;
            lastOutput[DeviceHelper.DisconnectOutline(33046)] = 100;
            lastOutput[DeviceHelper.DisconnectOutline(33127)] = 101;
            lastOutput[DeviceHelper.DisconnectOutline(32924)] = 102;
            lastOutput[DeviceHelper.DisconnectOutline(32937)] = 103;
            lastOutput[DeviceHelper.DisconnectOutline(33214)] = 104;
            lastOutput[DeviceHelper.DisconnectOutline(33144)] = 105;
            lastOutput[DeviceHelper.DisconnectOutline(34238)] = 106;
            lastOutput[DeviceHelper.DisconnectOutline(32845)] = 107;
            lastOutput[DeviceHelper.DisconnectOutline(33446)] = 108;
            // Another write through argument 33004, replacing that key's earlier value with 109.
            // The next three writes through the same argument replace it again with 111, 112 and,
            // further on, 117.
            lastOutput[DeviceHelper.DisconnectOutline(33004)] = 109;
            lastOutput[DeviceHelper.DisconnectOutline(34351)] = 110;
            lastOutput[DeviceHelper.DisconnectOutline(33004)] = 111;
            lastOutput[DeviceHelper.DisconnectOutline(33004)] = 112;
            lastOutput[DeviceHelper.DisconnectOutline(32495)] = 113;
            lastOutput[DeviceHelper.DisconnectOutline(32000)] = 114;
            lastOutput[DeviceHelper.DisconnectOutline(32793)] = 115;
            lastOutput[DeviceHelper.DisconnectOutline(33071)] = 116;
            lastOutput[DeviceHelper.DisconnectOutline(33004)] = 117;
            lastOutput[DeviceHelper.DisconnectOutline(32911)] = 118;
            lastOutput[DeviceHelper.DisconnectOutline(33379)] = 119;
            lastOutput[DeviceHelper.DisconnectOutline(33235)] = 120;
            lastOutput[DeviceHelper.DisconnectOutline(33599)] = 121;
            lastOutput[DeviceHelper.DisconnectOutline(34703)] = 122;
            lastOutput[DeviceHelper.DisconnectOutline(32872)] = 123;
            lastOutput[DeviceHelper.DisconnectOutline(33524)] = 124;
            // Final assignment through argument 33004. In the same-string case, 125 is the value
            // that key keeps.
            lastOutput[DeviceHelper.DisconnectOutline(33004)] = 125;
            lastOutput[DeviceHelper.DisconnectOutline(34816)] = 126;
            lastOutput[DeviceHelper.DisconnectOutline(34332)] = 127;
            // From here to the end, the values keep rising by one per line while the arguments
            // jump back and forth. The integers therefore cannot be recomputed from the arguments.
            // Adding an entry without disturbing existing values means appending a line after the
            // last one with value 223.
            lastOutput[DeviceHelper.DisconnectOutline(32654)] = 128;
            lastOutput[DeviceHelper.DisconnectOutline(32675)] = 129;
            lastOutput[DeviceHelper.DisconnectOutline(32684)] = 130;
            lastOutput[DeviceHelper.DisconnectOutline(32753)] = 131;
            lastOutput[DeviceHelper.DisconnectOutline(32718)] = 132;
            lastOutput[DeviceHelper.DisconnectOutline(33704)] = 133;
            lastOutput[DeviceHelper.DisconnectOutline(32738)] = 134;
            lastOutput[DeviceHelper.DisconnectOutline(33289)] = 135;
            lastOutput[DeviceHelper.DisconnectOutline(33880)] = 136;
            lastOutput[DeviceHelper.DisconnectOutline(33397)] = 137;
            lastOutput[DeviceHelper.DisconnectOutline(32818)] = 138;
            lastOutput[DeviceHelper.DisconnectOutline(33573)] = 139;
            // Second use of argument 32098. When both calls give the same string, this replaces
            // the 13 stored near the top with 140, and value 13 is then held by no key.
            lastOutput[DeviceHelper.DisconnectOutline(32098)] = 140;
            lastOutput[DeviceHelper.DisconnectOutline(33797)] = 141;
            lastOutput[DeviceHelper.DisconnectOutline(33246)] = 142;
            lastOutput[DeviceHelper.DisconnectOutline(33723)] = 143;
            lastOutput[DeviceHelper.DisconnectOutline(33640)] = 144;
            lastOutput[DeviceHelper.DisconnectOutline(33774)] = 145;
            lastOutput[DeviceHelper.DisconnectOutline(33853)] = 146;
            lastOutput[DeviceHelper.DisconnectOutline(33203)] = 147;
            lastOutput[DeviceHelper.DisconnectOutline(33594)] = 148;
            lastOutput[DeviceHelper.DisconnectOutline(32985)] = 149;
            lastOutput[DeviceHelper.DisconnectOutline(32956)] = 150;
            lastOutput[DeviceHelper.DisconnectOutline(33315)] = 151;
            lastOutput[DeviceHelper.DisconnectOutline(33550)] = 152;
            lastOutput[DeviceHelper.DisconnectOutline(33451)] = 153;
            lastOutput[DeviceHelper.DisconnectOutline(33098)] = 154;
            lastOutput[DeviceHelper.DisconnectOutline(33670)] = 155;
            lastOutput[DeviceHelper.DisconnectOutline(33625)] = 156;
            lastOutput[DeviceHelper.DisconnectOutline(33747)] = 157;
            lastOutput[DeviceHelper.DisconnectOutline(33167)] = 158;
            // Values stay unique per line all the way down. A value can only go missing by being
            // overwritten, when a later call returns a string that is already a key.
            lastOutput[DeviceHelper.DisconnectOutline(33954)] = 159;
            lastOutput[DeviceHelper.DisconnectOutline(33899)] = 160;
            lastOutput[DeviceHelper.DisconnectOutline(33912)] = 161;
            lastOutput[DeviceHelper.DisconnectOutline(33978)] = 162;
            lastOutput[DeviceHelper.DisconnectOutline(33935)] = 163;
            lastOutput[DeviceHelper.DisconnectOutline(33967)] = 164;
            lastOutput[DeviceHelper.DisconnectOutline(33392)] = 165;
            lastOutput[DeviceHelper.DisconnectOutline(33991)] = 166;
            lastOutput[DeviceHelper.DisconnectOutline(34063)] = 167;
            lastOutput[DeviceHelper.DisconnectOutline(34008)] = 168;
            lastOutput[DeviceHelper.DisconnectOutline(34021)] = 169;
            lastOutput[DeviceHelper.DisconnectOutline(34044)] = 170;
            lastOutput[DeviceHelper.DisconnectOutline(34131)] = 171;
            lastOutput[DeviceHelper.DisconnectOutline(34076)] = 172;
            lastOutput[DeviceHelper.DisconnectOutline(34089)] = 173;
            lastOutput[DeviceHelper.DisconnectOutline(34112)] = 174;
            lastOutput[DeviceHelper.DisconnectOutline(33618)] = 175;
            lastOutput[DeviceHelper.DisconnectOutline(34144)] = 176;
            lastOutput[DeviceHelper.DisconnectOutline(34212)] = 177;
            lastOutput[DeviceHelper.DisconnectOutline(34157)] = 178;
            lastOutput[DeviceHelper.DisconnectOutline(34170)] = 179;
            lastOutput[DeviceHelper.DisconnectOutline(34225)] = 180;
            lastOutput[DeviceHelper.DisconnectOutline(34193)] = 181;
            lastOutput[DeviceHelper.DisconnectOutline(33836)] = 182;
            lastOutput[DeviceHelper.DisconnectOutline(33433)] = 183;
            lastOutput[DeviceHelper.DisconnectOutline(34306)] = 184;
            lastOutput[DeviceHelper.DisconnectOutline(34251)] = 185;
            lastOutput[DeviceHelper.DisconnectOutline(34264)] = 186;
            lastOutput[DeviceHelper.DisconnectOutline(34287)] = 187;
            lastOutput[DeviceHelper.DisconnectOutline(34319)] = 188;
            // Nothing here checks whether a key was already present. A collision between this call
            // and any earlier one would pass silently and simply move that key to 189.
            lastOutput[DeviceHelper.DisconnectOutline(33659)] = 189;
            lastOutput[DeviceHelper.DisconnectOutline(33529)] = 190;
            lastOutput[DeviceHelper.DisconnectOutline(34419)] = 191;
            lastOutput[DeviceHelper.DisconnectOutline(34364)] = 192;
            lastOutput[DeviceHelper.DisconnectOutline(34377)] = 193;
            lastOutput[DeviceHelper.DisconnectOutline(34443)] = 194;
            lastOutput[DeviceHelper.DisconnectOutline(34400)] = 195;
            lastOutput[DeviceHelper.DisconnectOutline(34432)] = 196;
            lastOutput[DeviceHelper.DisconnectOutline(33476)] = 197;
            lastOutput[DeviceHelper.DisconnectOutline(34456)] = 198;
            lastOutput[DeviceHelper.DisconnectOutline(34528)] = 199;
            lastOutput[DeviceHelper.DisconnectOutline(34473)] = 200;
            lastOutput[DeviceHelper.DisconnectOutline(34486)] = 201;
            lastOutput[DeviceHelper.DisconnectOutline(34509)] = 202;
            lastOutput[DeviceHelper.DisconnectOutline(34596)] = 203;
            lastOutput[DeviceHelper.DisconnectOutline(34541)] = 204;
            lastOutput[DeviceHelper.DisconnectOutline(34554)] = 205;
            lastOutput[DeviceHelper.DisconnectOutline(34577)] = 206;
            lastOutput[DeviceHelper.DisconnectOutline(33829)] = 207;
            lastOutput[DeviceHelper.DisconnectOutline(34609)] = 208;
            lastOutput[DeviceHelper.DisconnectOutline(34677)] = 209;
            lastOutput[DeviceHelper.DisconnectOutline(34622)] = 210;
            // Last assignment. 222 is the highest value stored, so the table holds integers from 0
            // to 222, with gaps wherever a value was overwritten, and at most 223 keys. Comparing
            // lastOutput.Count with 223 after the method returns shows how many assignments landed
            // on an existing key.
            lastOutput[DeviceHelper.DisconnectOutline(34635)] = 211;
            lastOutput[DeviceHelper.DisconnectOutline(34690)] = 212;
            lastOutput[DeviceHelper.DisconnectOutline(34658)] = 213;
            lastOutput[DeviceHelper.DisconnectOutline(33691)] = 214;
            lastOutput[DeviceHelper.DisconnectOutline(33511)] = 215;
            lastOutput[DeviceHelper.DisconnectOutline(34771)] = 216;
            lastOutput[DeviceHelper.DisconnectOutline(34716)] = 217;
            lastOutput[DeviceHelper.DisconnectOutline(34729)] = 218;
            lastOutput[DeviceHelper.DisconnectOutline(34752)] = 219;
            lastOutput[DeviceHelper.DisconnectOutline(34784)] = 220;
            lastOutput[DeviceHelper.DisconnectOutline(33736)] = 221;
            lastOutput[DeviceHelper.DisconnectOutline(34797)] = 222;
        }
    }
}
