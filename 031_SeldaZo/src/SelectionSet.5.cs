/*
 * Builds two static lookup tables on the partial SelectionSet class. Each table maps the strings
 * that Network.RemoveMethod returns for a fixed list of integer arguments to the position of that
 * argument in the list, from 0 through 222. DisconnectImage fills lastTimer and
 * UnregisterComponent fills syncObjectHeader. Each method first replaces its field with a new
 * Dictionary and then makes the same 223 assignments in the same order, so both tables hold the
 * same contents as long as RemoveMethod returns the same string for the same argument. Every entry
 * is written with the indexer, so a key that comes up again keeps the value of its last
 * occurrence.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Controls;
using MivaFen;
namespace SeldaZo
{
    internal partial class SelectionSet : MethodManager
    {
        /// <summary>
        /// Rebuilds lastTimer from nothing and fills it with 223 string-to-position entries. It
        /// returns nothing and reads none of what it writes. Running it again discards the previous
        /// table and builds an identical one. Code that looks up these strings depends on this
        /// method having run first, because the entries exist only after these assignments.
        /// </summary>
        private static void DisconnectImage()
        {
            // A new instance is assigned before any entry is added, so entries from an earlier
            // call never carry over. Any reference to the old table held elsewhere still points to
            // the old instance. The dictionary uses the default string comparer, which is ordinal
            // and case-sensitive, so two returned strings that differ only in letter case become
            // separate keys.
            SelectionSet.lastTimer = new System.Collections.Generic.Dictionary<string, int>();
            // Each key is whatever Network.RemoveMethod returns for the integer argument. Each
            // value is the ordinal position of the assignment, so this first entry gets 0. If
            // RemoveMethod returned null, the Dictionary indexer would throw
            // ArgumentNullException, leaving the table filled only up to the previous line.
            SelectionSet.lastTimer[Network.RemoveMethod(31891)] = 0;
            SelectionSet.lastTimer[Network.RemoveMethod(31902)] = 1;
            SelectionSet.lastTimer[Network.RemoveMethod(31915)] = 2;
            SelectionSet.lastTimer[Network.RemoveMethod(31932)] = 3;
            SelectionSet.lastTimer[Network.RemoveMethod(31953)] = 4;
            SelectionSet.lastTimer[Network.RemoveMethod(31966)] = 5;
            SelectionSet.lastTimer[Network.RemoveMethod(31981)] = 6;
            // The values follow the order of the lines, not the size of the arguments. Argument
            // 32770 gets 7 simply because seven assignments come before it, while the smaller
            // 32021 on the next line gets 8.
            SelectionSet.lastTimer[Network.RemoveMethod(32770)] = 7;
            SelectionSet.lastTimer[Network.RemoveMethod(32021)] = 8;
            SelectionSet.lastTimer[Network.RemoveMethod(32040)] = 9;
            SelectionSet.lastTimer[Network.RemoveMethod(32061)] = 10;
            SelectionSet.lastTimer[Network.RemoveMethod(32078)] = 11;
            SelectionSet.lastTimer[Network.RemoveMethod(32087)] = 12;
            SelectionSet.lastTimer[Network.RemoveMethod(32098)] = 13;
            SelectionSet.lastTimer[Network.RemoveMethod(32111)] = 14;
            SelectionSet.lastTimer[Network.RemoveMethod(32124)] = 15;
            SelectionSet.lastTimer[Network.RemoveMethod(32135)] = 16;
            SelectionSet.lastTimer[Network.RemoveMethod(32144)] = 17;
            SelectionSet.lastTimer[Network.RemoveMethod(32151)] = 18;
            SelectionSet.lastTimer[Network.RemoveMethod(32158)] = 19;
            SelectionSet.lastTimer[Network.RemoveMethod(32169)] = 20;
            SelectionSet.lastTimer[Network.RemoveMethod(32178)] = 21;
            SelectionSet.lastTimer[Network.RemoveMethod(32187)] = 22;
            SelectionSet.lastTimer[Network.RemoveMethod(32194)] = 23;
            SelectionSet.lastTimer[Network.RemoveMethod(32205)] = 24;
            SelectionSet.lastTimer[Network.RemoveMethod(32216)] = 25;
            SelectionSet.lastTimer[Network.RemoveMethod(32225)] = 26;
            SelectionSet.lastTimer[Network.RemoveMethod(32236)] = 27;
            SelectionSet.lastTimer[Network.RemoveMethod(32255)] = 28;
            SelectionSet.lastTimer[Network.RemoveMethod(32264)] = 29;
            SelectionSet.lastTimer[Network.RemoveMethod(32275)] = 30;
            SelectionSet.lastTimer[Network.RemoveMethod(32290)] = 31;
            SelectionSet.lastTimer[Network.RemoveMethod(32307)] = 32;
            SelectionSet.lastTimer[Network.RemoveMethod(32312)] = 33;
            SelectionSet.lastTimer[Network.RemoveMethod(32315)] = 34;
            SelectionSet.lastTimer[Network.RemoveMethod(32318)] = 35;
            SelectionSet.lastTimer[Network.RemoveMethod(32321)] = 36;
            SelectionSet.lastTimer[Network.RemoveMethod(32324)] = 37;
            SelectionSet.lastTimer[Network.RemoveMethod(32327)] = 38;
            SelectionSet.lastTimer[Network.RemoveMethod(32330)] = 39;
            // A much smaller argument gets its value the same way as the rest. Argument 166
            // receives 40 because 40 assignments precede it, so a lookup result reflects list
            // position and nothing computed from the argument.
            SelectionSet.lastTimer[Network.RemoveMethod(166)] = 40;
            SelectionSet.lastTimer[Network.RemoveMethod(32333)] = 41;
            SelectionSet.lastTimer[Network.RemoveMethod(32336)] = 42;
            SelectionSet.lastTimer[Network.RemoveMethod(32339)] = 43;
            SelectionSet.lastTimer[Network.RemoveMethod(32342)] = 44;
            SelectionSet.lastTimer[Network.RemoveMethod(32345)] = 45;
            SelectionSet.lastTimer[Network.RemoveMethod(32348)] = 46;
            SelectionSet.lastTimer[Network.RemoveMethod(32351)] = 47;
            SelectionSet.lastTimer[Network.RemoveMethod(32354)] = 48;
            SelectionSet.lastTimer[Network.RemoveMethod(32357)] = 49;
            SelectionSet.lastTimer[Network.RemoveMethod(32360)] = 50;
            SelectionSet.lastTimer[Network.RemoveMethod(32363)] = 51;
            SelectionSet.lastTimer[Network.RemoveMethod(32366)] = 52;
            SelectionSet.lastTimer[Network.RemoveMethod(32369)] = 53;
            // As on the line with 166, the value 54 is this line's position in the list.
            // Reordering lines here would shift the numbers every later key receives.
            SelectionSet.lastTimer[Network.RemoveMethod(163)] = 54;
            SelectionSet.lastTimer[Network.RemoveMethod(32372)] = 55;
            SelectionSet.lastTimer[Network.RemoveMethod(32375)] = 56;
            SelectionSet.lastTimer[Network.RemoveMethod(32378)] = 57;
            SelectionSet.lastTimer[Network.RemoveMethod(32381)] = 58;
            SelectionSet.lastTimer[Network.RemoveMethod(32384)] = 59;
            SelectionSet.lastTimer[Network.RemoveMethod(32407)] = 60;
            SelectionSet.lastTimer[Network.RemoveMethod(32426)] = 61;
            SelectionSet.lastTimer[Network.RemoveMethod(32451)] = 62;
            SelectionSet.lastTimer[Network.RemoveMethod(32474)] = 63;
            SelectionSet.lastTimer[Network.RemoveMethod(33192)] = 64;
            SelectionSet.lastTimer[Network.RemoveMethod(32514)] = 65;
            SelectionSet.lastTimer[Network.RemoveMethod(32517)] = 66;
            SelectionSet.lastTimer[Network.RemoveMethod(32520)] = 67;
            // Argument 30634 falls outside the run of nearby arguments, yet it still takes the
            // next consecutive value, 68. Inserting a new line anywhere above would push this and
            // all later values up by one.
            SelectionSet.lastTimer[Network.RemoveMethod(30634)] = 68;
            SelectionSet.lastTimer[Network.RemoveMethod(32523)] = 69;
            SelectionSet.lastTimer[Network.RemoveMethod(32526)] = 70;
            SelectionSet.lastTimer[Network.RemoveMethod(31032)] = 71;
            SelectionSet.lastTimer[Network.RemoveMethod(32529)] = 72;
            SelectionSet.lastTimer[Network.RemoveMethod(32532)] = 73;
            SelectionSet.lastTimer[Network.RemoveMethod(32535)] = 74;
            SelectionSet.lastTimer[Network.RemoveMethod(32538)] = 75;
            SelectionSet.lastTimer[Network.RemoveMethod(32541)] = 76;
            SelectionSet.lastTimer[Network.RemoveMethod(32544)] = 77;
            SelectionSet.lastTimer[Network.RemoveMethod(32547)] = 78;
            SelectionSet.lastTimer[Network.RemoveMethod(32550)] = 79;
            SelectionSet.lastTimer[Network.RemoveMethod(32553)] = 80;
            SelectionSet.lastTimer[Network.RemoveMethod(32556)] = 81;
            SelectionSet.lastTimer[Network.RemoveMethod(32559)] = 82;
            SelectionSet.lastTimer[Network.RemoveMethod(32562)] = 83;
            SelectionSet.lastTimer[Network.RemoveMethod(32565)] = 84;
            SelectionSet.lastTimer[Network.RemoveMethod(32568)] = 85;
            SelectionSet.lastTimer[Network.RemoveMethod(32571)] = 86;
            SelectionSet.lastTimer[Network.RemoveMethod(32574)] = 87;
            SelectionSet.lastTimer[Network.RemoveMethod(32577)] = 88;
            SelectionSet.lastTimer[Network.RemoveMethod(32580)] = 89;
            SelectionSet.lastTimer[Network.RemoveMethod(32583)] = 90;
            SelectionSet.lastTimer[Network.RemoveMethod(32586)] = 91;
            SelectionSet.lastTimer[Network.RemoveMethod(32605)] = 92;
            SelectionSet.lastTimer[Network.RemoveMethod(32612)] = 93;
            SelectionSet.lastTimer[Network.RemoveMethod(32633)] = 94;
            // Argument 33004 first appears here with value 95. Because the indexer overwrites
            // instead of throwing on an existing key, later lines that pass 33004 and get back the
            // same string replace this value.
            SelectionSet.lastTimer[Network.RemoveMethod(33004)] = 95;
            // Value 96 goes to argument 38978, the largest argument in the list. Size makes no
            // difference to the value, which comes only from position.
            SelectionSet.lastTimer[Network.RemoveMethod(38978)] = 96;
            // This is the second use of argument 33004. If RemoveMethod gives the same string as
            // two lines up, this assignment changes that key from 95 to 97 and adds no new entry.
            // The key count then stays below the number of assignments.
            SelectionSet.lastTimer[Network.RemoveMethod(33004)] = 97;
            SelectionSet.lastTimer[Network.RemoveMethod(33017)] = 98;
            SelectionSet.lastTimer[Network.RemoveMethod(32725)] = 99;
            SelectionSet.lastTimer[Network.RemoveMethod(33046)] = 100;
            SelectionSet.lastTimer[Network.RemoveMethod(33127)] = 101;
            SelectionSet.lastTimer[Network.RemoveMethod(32924)] = 102;
            SelectionSet.lastTimer[Network.RemoveMethod(32937)] = 103;
            SelectionSet.lastTimer[Network.RemoveMethod(33214)] = 104;
            SelectionSet.lastTimer[Network.RemoveMethod(33144)] = 105;
            SelectionSet.lastTimer[Network.RemoveMethod(34238)] = 106;
            SelectionSet.lastTimer[Network.RemoveMethod(32845)] = 107;
            SelectionSet.lastTimer[Network.RemoveMethod(33446)] = 108;
            // This is the third use of 33004. With the same string, the key now reads 109, and 95
            // and 97 survive under no key at all.
            SelectionSet.lastTimer[Network.RemoveMethod(33004)] = 109;
            SelectionSet.lastTimer[Network.RemoveMethod(34351)] = 110;
            // 33004 is repeated again, and under the same condition the key is set to 111.
            SelectionSet.lastTimer[Network.RemoveMethod(33004)] = 111;
            // Two assignments in a row use 33004. With the same string the key moves from 111 to
            // 112, and the value 111 is lost right away.
            SelectionSet.lastTimer[Network.RemoveMethod(33004)] = 112;
            SelectionSet.lastTimer[Network.RemoveMethod(32495)] = 113;
            SelectionSet.lastTimer[Network.RemoveMethod(32000)] = 114;
            SelectionSet.lastTimer[Network.RemoveMethod(32793)] = 115;
            SelectionSet.lastTimer[Network.RemoveMethod(33071)] = 116;
            // The key for 33004 advances to 117 under the same condition. One more repeat follows
            // further down.
            SelectionSet.lastTimer[Network.RemoveMethod(33004)] = 117;
            SelectionSet.lastTimer[Network.RemoveMethod(32911)] = 118;
            SelectionSet.lastTimer[Network.RemoveMethod(33379)] = 119;
            SelectionSet.lastTimer[Network.RemoveMethod(33235)] = 120;
            SelectionSet.lastTimer[Network.RemoveMethod(33599)] = 121;
            SelectionSet.lastTimer[Network.RemoveMethod(34703)] = 122;
            SelectionSet.lastTimer[Network.RemoveMethod(32872)] = 123;
            SelectionSet.lastTimer[Network.RemoveMethod(33524)] = 124;
            // This is the last use of 33004. If every call returned the same string, the final
            // value is 125. The values 95, 97, 109, 111, 112 and 117 then appear under no key, so
            // a reverse search for any of them finds nothing.
            SelectionSet.lastTimer[Network.RemoveMethod(33004)] = 125;
            SelectionSet.lastTimer[Network.RemoveMethod(34816)] = 126;
            SelectionSet.lastTimer[Network.RemoveMethod(34332)] = 127;
            SelectionSet.lastTimer[Network.RemoveMethod(32654)] = 128;
            SelectionSet.lastTimer[Network.RemoveMethod(32675)] = 129;
            SelectionSet.lastTimer[Network.RemoveMethod(32684)] = 130;
            SelectionSet.lastTimer[Network.RemoveMethod(32753)] = 131;
            SelectionSet.lastTimer[Network.RemoveMethod(32718)] = 132;
            SelectionSet.lastTimer[Network.RemoveMethod(33704)] = 133;
            SelectionSet.lastTimer[Network.RemoveMethod(32738)] = 134;
            SelectionSet.lastTimer[Network.RemoveMethod(33289)] = 135;
            SelectionSet.lastTimer[Network.RemoveMethod(33880)] = 136;
            SelectionSet.lastTimer[Network.RemoveMethod(33397)] = 137;
            SelectionSet.lastTimer[Network.RemoveMethod(32818)] = 138;
            SelectionSet.lastTimer[Network.RemoveMethod(33573)] = 139;
            // Argument 32098 also appeared earlier, with value 13. Given an identical string, this
            // line replaces 13 with 140, so a lookup of that key returns 140 and no key maps to
            // 13.
            SelectionSet.lastTimer[Network.RemoveMethod(32098)] = 140;
            SelectionSet.lastTimer[Network.RemoveMethod(33797)] = 141;
            SelectionSet.lastTimer[Network.RemoveMethod(33246)] = 142;
            SelectionSet.lastTimer[Network.RemoveMethod(33723)] = 143;
            SelectionSet.lastTimer[Network.RemoveMethod(33640)] = 144;
            SelectionSet.lastTimer[Network.RemoveMethod(33774)] = 145;
            SelectionSet.lastTimer[Network.RemoveMethod(33853)] = 146;
            SelectionSet.lastTimer[Network.RemoveMethod(33203)] = 147;
            SelectionSet.lastTimer[Network.RemoveMethod(33594)] = 148;
            SelectionSet.lastTimer[Network.RemoveMethod(32985)] = 149;
            SelectionSet.lastTimer[Network.RemoveMethod(32956)] = 150;
            SelectionSet.lastTimer[Network.RemoveMethod(33315)] = 151;
            SelectionSet.lastTimer[Network.RemoveMethod(33550)] = 152;
            SelectionSet.lastTimer[Network.RemoveMethod(33451)] = 153;
            SelectionSet.lastTimer[Network.RemoveMethod(33098)] = 154;
            SelectionSet.lastTimer[Network.RemoveMethod(33670)] = 155;
            SelectionSet.lastTimer[Network.RemoveMethod(33625)] = 156;
            SelectionSet.lastTimer[Network.RemoveMethod(33747)] = 157;
            SelectionSet.lastTimer[Network.RemoveMethod(33167)] = 158;
            SelectionSet.lastTimer[Network.RemoveMethod(33954)] = 159;
            SelectionSet.lastTimer[Network.RemoveMethod(33899)] = 160;
            SelectionSet.lastTimer[Network.RemoveMethod(33912)] = 161;
            SelectionSet.lastTimer[Network.RemoveMethod(33978)] = 162;
            SelectionSet.lastTimer[Network.RemoveMethod(33935)] = 163;
            SelectionSet.lastTimer[Network.RemoveMethod(33967)] = 164;
            SelectionSet.lastTimer[Network.RemoveMethod(33392)] = 165;
            SelectionSet.lastTimer[Network.RemoveMethod(33991)] = 166;
            SelectionSet.lastTimer[Network.RemoveMethod(34063)] = 167;
            SelectionSet.lastTimer[Network.RemoveMethod(34008)] = 168;
            SelectionSet.lastTimer[Network.RemoveMethod(34021)] = 169;
            SelectionSet.lastTimer[Network.RemoveMethod(34044)] = 170;
            SelectionSet.lastTimer[Network.RemoveMethod(34131)] = 171;
            SelectionSet.lastTimer[Network.RemoveMethod(34076)] = 172;
            SelectionSet.lastTimer[Network.RemoveMethod(34089)] = 173;
            SelectionSet.lastTimer[Network.RemoveMethod(34112)] = 174;
            SelectionSet.lastTimer[Network.RemoveMethod(33618)] = 175;
            SelectionSet.lastTimer[Network.RemoveMethod(34144)] = 176;
            SelectionSet.lastTimer[Network.RemoveMethod(34212)] = 177;
            SelectionSet.lastTimer[Network.RemoveMethod(34157)] = 178;
            SelectionSet.lastTimer[Network.RemoveMethod(34170)] = 179;
            SelectionSet.lastTimer[Network.RemoveMethod(34225)] = 180;
            SelectionSet.lastTimer[Network.RemoveMethod(34193)] = 181;
            SelectionSet.lastTimer[Network.RemoveMethod(33836)] = 182;
            SelectionSet.lastTimer[Network.RemoveMethod(33433)] = 183;
            SelectionSet.lastTimer[Network.RemoveMethod(34306)] = 184;
            SelectionSet.lastTimer[Network.RemoveMethod(34251)] = 185;
            SelectionSet.lastTimer[Network.RemoveMethod(34264)] = 186;
            SelectionSet.lastTimer[Network.RemoveMethod(34287)] = 187;
            SelectionSet.lastTimer[Network.RemoveMethod(34319)] = 188;
            SelectionSet.lastTimer[Network.RemoveMethod(33659)] = 189;
            SelectionSet.lastTimer[Network.RemoveMethod(33529)] = 190;
            SelectionSet.lastTimer[Network.RemoveMethod(34419)] = 191;
            SelectionSet.lastTimer[Network.RemoveMethod(34364)] = 192;
            SelectionSet.lastTimer[Network.RemoveMethod(34377)] = 193;
            SelectionSet.lastTimer[Network.RemoveMethod(34443)] = 194;
            SelectionSet.lastTimer[Network.RemoveMethod(34400)] = 195;
            SelectionSet.lastTimer[Network.RemoveMethod(34432)] = 196;
            SelectionSet.lastTimer[Network.RemoveMethod(33476)] = 197;
            SelectionSet.lastTimer[Network.RemoveMethod(34456)] = 198;
            SelectionSet.lastTimer[Network.RemoveMethod(34528)] = 199;
            SelectionSet.lastTimer[Network.RemoveMethod(34473)] = 200;
            SelectionSet.lastTimer[Network.RemoveMethod(34486)] = 201;
            SelectionSet.lastTimer[Network.RemoveMethod(34509)] = 202;
            SelectionSet.lastTimer[Network.RemoveMethod(34596)] = 203;
            SelectionSet.lastTimer[Network.RemoveMethod(34541)] = 204;
            SelectionSet.lastTimer[Network.RemoveMethod(34554)] = 205;
            SelectionSet.lastTimer[Network.RemoveMethod(34577)] = 206;
            SelectionSet.lastTimer[Network.RemoveMethod(33829)] = 207;
            SelectionSet.lastTimer[Network.RemoveMethod(34609)] = 208;
            SelectionSet.lastTimer[Network.RemoveMethod(34677)] = 209;
            SelectionSet.lastTimer[Network.RemoveMethod(34622)] = 210;
            SelectionSet.lastTimer[Network.RemoveMethod(34635)] = 211;
            SelectionSet.lastTimer[Network.RemoveMethod(34690)] = 212;
            SelectionSet.lastTimer[Network.RemoveMethod(34658)] = 213;
            SelectionSet.lastTimer[Network.RemoveMethod(33691)] = 214;
            SelectionSet.lastTimer[Network.RemoveMethod(33511)] = 215;
            SelectionSet.lastTimer[Network.RemoveMethod(34771)] = 216;
            SelectionSet.lastTimer[Network.RemoveMethod(34716)] = 217;
            SelectionSet.lastTimer[Network.RemoveMethod(34729)] = 218;
            SelectionSet.lastTimer[Network.RemoveMethod(34752)] = 219;
            SelectionSet.lastTimer[Network.RemoveMethod(34784)] = 220;
            SelectionSet.lastTimer[Network.RemoveMethod(33736)] = 221;
            // This is the final assignment, giving 222. There are 223 assignments in all, numbered
            // 0 through 222, and the number of distinct keys is 223 minus the number of repeated
            // strings. Adding an entry after this line would give it 223 and move no existing
            // value.
            SelectionSet.lastTimer[Network.RemoveMethod(34797)] = 222;
        }
        /// <summary>
        /// Rebuilds syncObjectHeader with the same argument list and the same positions that
        /// DisconnectImage writes into lastTimer. The two tables are separate instances, so
        /// changing one does not affect the other. Keeping them identical requires changing both
        /// lists the same way.
        /// </summary>
        private static void UnregisterComponent()
        {
            // As in DisconnectImage, the field gets a fresh dictionary before any entry is
            // written. Repeated calls therefore start empty, and an earlier reference keeps the
            // old instance. This table is never the same object as lastTimer, even though both are
            // filled with the same data.
            SelectionSet.syncObjectHeader = new System.Collections.Generic.Dictionary<string, int>();
            // The first entry gets 0, matching the first entry of lastTimer. For any shared key,
            // the two tables return the same number provided RemoveMethod returns the same string
            // both times.
            SelectionSet.syncObjectHeader[Network.RemoveMethod(31891)] = 0;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(31902)] = 1;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(31915)] = 2;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(31932)] = 3;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(31953)] = 4;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(31966)] = 5;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(31981)] = 6;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32770)] = 7;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32021)] = 8;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32040)] = 9;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32061)] = 10;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32078)] = 11;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32087)] = 12;
            // The first of two uses of argument 32098. As in the other table, the later line with
            // value 140 overwrites this 13 when the strings match.
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32098)] = 13;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32111)] = 14;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32124)] = 15;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32135)] = 16;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32144)] = 17;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32151)] = 18;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32158)] = 19;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32169)] = 20;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32178)] = 21;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32187)] = 22;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32194)] = 23;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32205)] = 24;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32216)] = 25;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32225)] = 26;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32236)] = 27;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32255)] = 28;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32264)] = 29;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32275)] = 30;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32290)] = 31;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32307)] = 32;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32312)] = 33;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32315)] = 34;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32318)] = 35;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32321)] = 36;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32324)] = 37;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32327)] = 38;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32330)] = 39;
            // Argument 166 again receives 40 only because of its position. Moving this line would
            // change its value in this table alone and break agreement with lastTimer.
            SelectionSet.syncObjectHeader[Network.RemoveMethod(166)] = 40;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32333)] = 41;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32336)] = 42;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32339)] = 43;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32342)] = 44;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32345)] = 45;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32348)] = 46;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32351)] = 47;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32354)] = 48;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32357)] = 49;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32360)] = 50;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32363)] = 51;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32366)] = 52;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32369)] = 53;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(163)] = 54;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32372)] = 55;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32375)] = 56;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32378)] = 57;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32381)] = 58;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32384)] = 59;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32407)] = 60;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32426)] = 61;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32451)] = 62;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32474)] = 63;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33192)] = 64;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32514)] = 65;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32517)] = 66;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32520)] = 67;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(30634)] = 68;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32523)] = 69;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32526)] = 70;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(31032)] = 71;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32529)] = 72;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32532)] = 73;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32535)] = 74;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32538)] = 75;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32541)] = 76;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32544)] = 77;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32547)] = 78;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32550)] = 79;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32553)] = 80;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32556)] = 81;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32559)] = 82;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32562)] = 83;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32565)] = 84;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32568)] = 85;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32571)] = 86;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32574)] = 87;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32577)] = 88;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32580)] = 89;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32583)] = 90;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32586)] = 91;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32605)] = 92;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32612)] = 93;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32633)] = 94;
            // Argument 33004 starts here at 95. The same overwrite sequence as in lastTimer
            // follows, through 97, 109, 111, 112, 117 and finally 125.
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33004)] = 95;
            // Value 96 for argument 38978 matches the other table exactly, position for position.
            SelectionSet.syncObjectHeader[Network.RemoveMethod(38978)] = 96;
            // This repeat of 33004 overwrites 95 with 97 when the strings match. The indexer
            // setter adds a key only when none exists, and otherwise replaces the value.
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33004)] = 97;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33017)] = 98;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32725)] = 99;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33046)] = 100;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33127)] = 101;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32924)] = 102;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32937)] = 103;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33214)] = 104;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33144)] = 105;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34238)] = 106;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32845)] = 107;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33446)] = 108;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33004)] = 109;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34351)] = 110;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33004)] = 111;
            // After the consecutive repeats above, the 33004 key reads 112 when all strings match.
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33004)] = 112;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32495)] = 113;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32000)] = 114;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32793)] = 115;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33071)] = 116;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33004)] = 117;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32911)] = 118;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33379)] = 119;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33235)] = 120;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33599)] = 121;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34703)] = 122;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32872)] = 123;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33524)] = 124;
            // This last use of 33004 leaves its key at 125, as in lastTimer. The intermediate
            // values 95, 97, 109, 111, 112 and 117 map from no key here either.
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33004)] = 125;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34816)] = 126;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34332)] = 127;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32654)] = 128;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32675)] = 129;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32684)] = 130;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32753)] = 131;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32718)] = 132;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33704)] = 133;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32738)] = 134;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33289)] = 135;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33880)] = 136;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33397)] = 137;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32818)] = 138;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33573)] = 139;
            // The second use of 32098 turns the earlier 13 into 140, so both tables agree on 140
            // for that key.
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32098)] = 140;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33797)] = 141;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33246)] = 142;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33723)] = 143;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33640)] = 144;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33774)] = 145;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33853)] = 146;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33203)] = 147;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33594)] = 148;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32985)] = 149;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(32956)] = 150;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33315)] = 151;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33550)] = 152;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33451)] = 153;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33098)] = 154;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33670)] = 155;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33625)] = 156;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33747)] = 157;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33167)] = 158;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33954)] = 159;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33899)] = 160;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33912)] = 161;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33978)] = 162;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33935)] = 163;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33967)] = 164;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33392)] = 165;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33991)] = 166;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34063)] = 167;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34008)] = 168;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34021)] = 169;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34044)] = 170;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34131)] = 171;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34076)] = 172;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34089)] = 173;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34112)] = 174;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33618)] = 175;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34144)] = 176;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34212)] = 177;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34157)] = 178;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34170)] = 179;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34225)] = 180;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34193)] = 181;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33836)] = 182;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33433)] = 183;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34306)] = 184;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34251)] = 185;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34264)] = 186;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34287)] = 187;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34319)] = 188;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33659)] = 189;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33529)] = 190;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34419)] = 191;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34364)] = 192;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34377)] = 193;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34443)] = 194;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34400)] = 195;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34432)] = 196;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33476)] = 197;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34456)] = 198;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34528)] = 199;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34473)] = 200;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34486)] = 201;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34509)] = 202;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34596)] = 203;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34541)] = 204;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34554)] = 205;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34577)] = 206;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33829)] = 207;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34609)] = 208;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34677)] = 209;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34622)] = 210;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34635)] = 211;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34690)] = 212;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34658)] = 213;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33691)] = 214;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33511)] = 215;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34771)] = 216;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34716)] = 217;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34729)] = 218;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34752)] = 219;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34784)] = 220;
            SelectionSet.syncObjectHeader[Network.RemoveMethod(33736)] = 221;
            // This closing assignment gives 222, the same final value as in lastTimer. The highest
            // value in either table is 222, and the values run from 0 through 222 with gaps only
            // where a repeated key has been overwritten.
            SelectionSet.syncObjectHeader[Network.RemoveMethod(34797)] = 222;
        }
    }
}
