/*
 * Builds two string-to-integer lookup tables and sets two numeric fields when an IconConverter is
 * constructed. Each table method allocates a new Dictionary and fills it with indexer assignments.
 * It passes a fixed integer to NodeResolver.TestPartition to get each key and pairs that key with
 * a running value from 0 up to 222. Both methods use the same argument sequence in the same order.
 * If TestPartition returns the same string for the same argument, rootOptions and
 * managerCollection end up with equal contents, though they remain separate objects. The
 * constructor calls neither method, so creating an instance builds no table.
 */
using System.Collections.Generic;

namespace SeldaZo
{
    internal partial class IconConverter : LineSettings
    {
        /// <summary>
        /// C# runs the LineSettings constructor before this body, so these two assignments replace
        /// any value parentReason and ExitConnection held after base construction. Nothing else is
        /// computed here. The two numbers are independent literals, so changing one leaves the
        /// other as it is.
        /// </summary>
        internal IconConverter()
        {
            parentReason = 2048;
            ExitConnection = 256;
        }

        /// <summary>
        /// Private and static, so it can be called only from code inside IconConverter, and it
        /// needs no instance. Every call starts from an empty table, so entries from an earlier
        /// call are discarded rather than merged. Each value is the zero-based position of its
        /// assignment in the sequence below. Indexer assignment is used rather than Add, so a key
        /// that comes up a second time overwrites the earlier value instead of throwing
        /// ArgumentException.
        /// </summary>
        static void DisconnectGroup()
        {
            // The new dictionary is stored in rootOptions before any entry is added. If a later
            // step throws, the field is left holding a partly filled table. For example, a null
            // key from TestPartition makes the Dictionary indexer throw ArgumentNullException.
            // Keys use the default string comparer, so matching is ordinal and case-sensitive.
            rootOptions = new Dictionary<string, int>();
            // Values rise by exactly one per assignment, so the key from 31891 gets 0 and the key
            // from 32021 gets 8. Inserting or removing an entry anywhere shifts every later value
            // by one, which changes the result of every lookup further down.
            rootOptions[NodeResolver.TestPartition(31891)] = 0;
            rootOptions[NodeResolver.TestPartition(31902)] = 1;
            rootOptions[NodeResolver.TestPartition(31915)] = 2;
            rootOptions[NodeResolver.TestPartition(31932)] = 3;
            rootOptions[NodeResolver.TestPartition(31953)] = 4;
            rootOptions[NodeResolver.TestPartition(31966)] = 5;
            rootOptions[NodeResolver.TestPartition(31981)] = 6;
            // Argument 32770 breaks the otherwise ascending run between 31981 and 32021. The value
            // still comes from position alone, 7, so sorting the arguments would reassign values.
            rootOptions[NodeResolver.TestPartition(32770)] = 7;
            rootOptions[NodeResolver.TestPartition(32021)] = 8;
            rootOptions[NodeResolver.TestPartition(32040)] = 9;
            rootOptions[NodeResolver.TestPartition(32061)] = 10;
            rootOptions[NodeResolver.TestPartition(32078)] = 11;
            rootOptions[NodeResolver.TestPartition(32087)] = 12;
            rootOptions[NodeResolver.TestPartition(32098)] = 13;
            rootOptions[NodeResolver.TestPartition(32111)] = 14;
            rootOptions[NodeResolver.TestPartition(32124)] = 15;
            rootOptions[NodeResolver.TestPartition(32135)] = 16;
            rootOptions[NodeResolver.TestPartition(32144)] = 17;
            rootOptions[NodeResolver.TestPartition(32151)] = 18;
            rootOptions[NodeResolver.TestPartition(32158)] = 19;
            rootOptions[NodeResolver.TestPartition(32169)] = 20;
            rootOptions[NodeResolver.TestPartition(32178)] = 21;
            rootOptions[NodeResolver.TestPartition(32187)] = 22;
            rootOptions[NodeResolver.TestPartition(32194)] = 23;
            rootOptions[NodeResolver.TestPartition(32205)] = 24;
            rootOptions[NodeResolver.TestPartition(32216)] = 25;
            rootOptions[NodeResolver.TestPartition(32225)] = 26;
            rootOptions[NodeResolver.TestPartition(32236)] = 27;
            rootOptions[NodeResolver.TestPartition(32255)] = 28;
            rootOptions[NodeResolver.TestPartition(32264)] = 29;
            rootOptions[NodeResolver.TestPartition(32275)] = 30;
            rootOptions[NodeResolver.TestPartition(32290)] = 31;
            rootOptions[NodeResolver.TestPartition(32307)] = 32;
            rootOptions[NodeResolver.TestPartition(32312)] = 33;
            rootOptions[NodeResolver.TestPartition(32315)] = 34;
            rootOptions[NodeResolver.TestPartition(32318)] = 35;
            rootOptions[NodeResolver.TestPartition(32321)] = 36;
            rootOptions[NodeResolver.TestPartition(32324)] = 37;
            rootOptions[NodeResolver.TestPartition(32327)] = 38;
            rootOptions[NodeResolver.TestPartition(32330)] = 39;
            // Argument 166 is far below its neighbours, but its value is still its position, 40.
            // The same holds for 163 further down, which gets 54.
            rootOptions[NodeResolver.TestPartition(166)] = 40;
            rootOptions[NodeResolver.TestPartition(32333)] = 41;
            rootOptions[NodeResolver.TestPartition(32336)] = 42;
            rootOptions[NodeResolver.TestPartition(32339)] = 43;
            rootOptions[NodeResolver.TestPartition(32342)] = 44;
            rootOptions[NodeResolver.TestPartition(32345)] = 45;
            rootOptions[NodeResolver.TestPartition(32348)] = 46;
            rootOptions[NodeResolver.TestPartition(32351)] = 47;
            rootOptions[NodeResolver.TestPartition(32354)] = 48;
            rootOptions[NodeResolver.TestPartition(32357)] = 49;
            rootOptions[NodeResolver.TestPartition(32360)] = 50;
            rootOptions[NodeResolver.TestPartition(32363)] = 51;
            rootOptions[NodeResolver.TestPartition(32366)] = 52;
            rootOptions[NodeResolver.TestPartition(32369)] = 53;
            rootOptions[NodeResolver.TestPartition(163)] = 54;
            rootOptions[NodeResolver.TestPartition(32372)] = 55;
            rootOptions[NodeResolver.TestPartition(32375)] = 56;
            rootOptions[NodeResolver.TestPartition(32378)] = 57;
            rootOptions[NodeResolver.TestPartition(32381)] = 58;
            rootOptions[NodeResolver.TestPartition(32384)] = 59;
            rootOptions[NodeResolver.TestPartition(32407)] = 60;
            rootOptions[NodeResolver.TestPartition(32426)] = 61;
            rootOptions[NodeResolver.TestPartition(32451)] = 62;
            rootOptions[NodeResolver.TestPartition(32474)] = 63;
            rootOptions[NodeResolver.TestPartition(33192)] = 64;
            rootOptions[NodeResolver.TestPartition(32514)] = 65;
            rootOptions[NodeResolver.TestPartition(32517)] = 66;
            rootOptions[NodeResolver.TestPartition(32520)] = 67;
            // Arguments 30634 here and 31032 a few entries later also sit outside the surrounding
            // range. They still receive 68 and 71 purely by position.
            rootOptions[NodeResolver.TestPartition(30634)] = 68;
            rootOptions[NodeResolver.TestPartition(32523)] = 69;
            rootOptions[NodeResolver.TestPartition(32526)] = 70;
            rootOptions[NodeResolver.TestPartition(31032)] = 71;
            rootOptions[NodeResolver.TestPartition(32529)] = 72;
            rootOptions[NodeResolver.TestPartition(32532)] = 73;
            rootOptions[NodeResolver.TestPartition(32535)] = 74;
            rootOptions[NodeResolver.TestPartition(32538)] = 75;
            rootOptions[NodeResolver.TestPartition(32541)] = 76;
            rootOptions[NodeResolver.TestPartition(32544)] = 77;
            rootOptions[NodeResolver.TestPartition(32547)] = 78;
            rootOptions[NodeResolver.TestPartition(32550)] = 79;
            rootOptions[NodeResolver.TestPartition(32553)] = 80;
            rootOptions[NodeResolver.TestPartition(32556)] = 81;
            rootOptions[NodeResolver.TestPartition(32559)] = 82;
            rootOptions[NodeResolver.TestPartition(32562)] = 83;
            rootOptions[NodeResolver.TestPartition(32565)] = 84;
            rootOptions[NodeResolver.TestPartition(32568)] = 85;
            rootOptions[NodeResolver.TestPartition(32571)] = 86;
            rootOptions[NodeResolver.TestPartition(32574)] = 87;
            rootOptions[NodeResolver.TestPartition(32577)] = 88;
            rootOptions[NodeResolver.TestPartition(32580)] = 89;
            rootOptions[NodeResolver.TestPartition(32583)] = 90;
            rootOptions[NodeResolver.TestPartition(32586)] = 91;
            rootOptions[NodeResolver.TestPartition(32605)] = 92;
            rootOptions[NodeResolver.TestPartition(32612)] = 93;
            rootOptions[NodeResolver.TestPartition(32633)] = 94;
            // This is the first of seven uses of argument 33004, with values 95, 97, 109, 111,
            // 112, 117 and 125. If TestPartition gives the same string each time, each later use
            // overwrites this one. The surviving entry for that key is then 125, and no lookup
            // returns 95.
            rootOptions[NodeResolver.TestPartition(33004)] = 95;
            // Argument 38978 lies well above every other argument here. As elsewhere, its value,
            // 96, comes only from position.
            rootOptions[NodeResolver.TestPartition(38978)] = 96;
            // This is the second use of 33004. Under the condition noted at its first use, it
            // replaces 95 with 97 for the same key, so 95 disappears from the finished table.
            rootOptions[NodeResolver.TestPartition(33004)] = 97;
            rootOptions[NodeResolver.TestPartition(33017)] = 98;
            rootOptions[NodeResolver.TestPartition(32725)] = 99;
            rootOptions[NodeResolver.TestPartition(33046)] = 100;
            rootOptions[NodeResolver.TestPartition(33127)] = 101;
            rootOptions[NodeResolver.TestPartition(32924)] = 102;
            rootOptions[NodeResolver.TestPartition(32937)] = 103;
            rootOptions[NodeResolver.TestPartition(33214)] = 104;
            rootOptions[NodeResolver.TestPartition(33144)] = 105;
            rootOptions[NodeResolver.TestPartition(34238)] = 106;
            rootOptions[NodeResolver.TestPartition(32845)] = 107;
            rootOptions[NodeResolver.TestPartition(33446)] = 108;
            // This is the third use of 33004, raising that key's value from 97 to 109 when the
            // strings match.
            rootOptions[NodeResolver.TestPartition(33004)] = 109;
            rootOptions[NodeResolver.TestPartition(34351)] = 110;
            // This is the fourth use of 33004. When the strings match, the key briefly holds 111,
            // and the next assignment replaces it again.
            rootOptions[NodeResolver.TestPartition(33004)] = 111;
            // Two consecutive assignments to the same argument mean 111 lives only until this
            // step, which sets 112. Removing either line still leaves the final value at 125,
            // because later uses follow.
            rootOptions[NodeResolver.TestPartition(33004)] = 112;
            rootOptions[NodeResolver.TestPartition(32495)] = 113;
            rootOptions[NodeResolver.TestPartition(32000)] = 114;
            rootOptions[NodeResolver.TestPartition(32793)] = 115;
            rootOptions[NodeResolver.TestPartition(33071)] = 116;
            // This is the sixth use of 33004, setting 117. It is still not final, because one more
            // use follows.
            rootOptions[NodeResolver.TestPartition(33004)] = 117;
            rootOptions[NodeResolver.TestPartition(32911)] = 118;
            rootOptions[NodeResolver.TestPartition(33379)] = 119;
            rootOptions[NodeResolver.TestPartition(33235)] = 120;
            rootOptions[NodeResolver.TestPartition(33599)] = 121;
            rootOptions[NodeResolver.TestPartition(34703)] = 122;
            rootOptions[NodeResolver.TestPartition(32872)] = 123;
            rootOptions[NodeResolver.TestPartition(33524)] = 124;
            // This is the last use of 33004, so its key finishes at 125 whenever TestPartition
            // returns equal strings for equal arguments. Moving this assignment earlier would
            // change the surviving value to whichever use comes last.
            rootOptions[NodeResolver.TestPartition(33004)] = 125;
            rootOptions[NodeResolver.TestPartition(34816)] = 126;
            rootOptions[NodeResolver.TestPartition(34332)] = 127;
            rootOptions[NodeResolver.TestPartition(32654)] = 128;
            rootOptions[NodeResolver.TestPartition(32675)] = 129;
            rootOptions[NodeResolver.TestPartition(32684)] = 130;
            rootOptions[NodeResolver.TestPartition(32753)] = 131;
            rootOptions[NodeResolver.TestPartition(32718)] = 132;
            rootOptions[NodeResolver.TestPartition(33704)] = 133;
            rootOptions[NodeResolver.TestPartition(32738)] = 134;
            rootOptions[NodeResolver.TestPartition(33289)] = 135;
            rootOptions[NodeResolver.TestPartition(33880)] = 136;
            rootOptions[NodeResolver.TestPartition(33397)] = 137;
            rootOptions[NodeResolver.TestPartition(32818)] = 138;
            rootOptions[NodeResolver.TestPartition(33573)] = 139;
            // Argument 32098 was already used with value 13. If it yields the same string, this
            // assignment replaces 13 with 140, and no key in the finished table maps to 13.
            rootOptions[NodeResolver.TestPartition(32098)] = 140;
            rootOptions[NodeResolver.TestPartition(33797)] = 141;
            rootOptions[NodeResolver.TestPartition(33246)] = 142;
            rootOptions[NodeResolver.TestPartition(33723)] = 143;
            rootOptions[NodeResolver.TestPartition(33640)] = 144;
            rootOptions[NodeResolver.TestPartition(33774)] = 145;
            rootOptions[NodeResolver.TestPartition(33853)] = 146;
            rootOptions[NodeResolver.TestPartition(33203)] = 147;
            rootOptions[NodeResolver.TestPartition(33594)] = 148;
            rootOptions[NodeResolver.TestPartition(32985)] = 149;
            rootOptions[NodeResolver.TestPartition(32956)] = 150;
            rootOptions[NodeResolver.TestPartition(33315)] = 151;
            rootOptions[NodeResolver.TestPartition(33550)] = 152;
            rootOptions[NodeResolver.TestPartition(33451)] = 153;
            rootOptions[NodeResolver.TestPartition(33098)] = 154;
            rootOptions[NodeResolver.TestPartition(33670)] = 155;
            rootOptions[NodeResolver.TestPartition(33625)] = 156;
            rootOptions[NodeResolver.TestPartition(33747)] = 157;
            rootOptions[NodeResolver.TestPartition(33167)] = 158;
            rootOptions[NodeResolver.TestPartition(33954)] = 159;
            rootOptions[NodeResolver.TestPartition(33899)] = 160;
            rootOptions[NodeResolver.TestPartition(33912)] = 161;
            rootOptions[NodeResolver.TestPartition(33978)] = 162;
            rootOptions[NodeResolver.TestPartition(33935)] = 163;
            rootOptions[NodeResolver.TestPartition(33967)] = 164;
            rootOptions[NodeResolver.TestPartition(33392)] = 165;
            rootOptions[NodeResolver.TestPartition(33991)] = 166;
            rootOptions[NodeResolver.TestPartition(34063)] = 167;
            rootOptions[NodeResolver.TestPartition(34008)] = 168;
            rootOptions[NodeResolver.TestPartition(34021)] = 169;
            rootOptions[NodeResolver.TestPartition(34044)] = 170;
            rootOptions[NodeResolver.TestPartition(34131)] = 171;
            rootOptions[NodeResolver.TestPartition(34076)] = 172;
            rootOptions[NodeResolver.TestPartition(34089)] = 173;
            rootOptions[NodeResolver.TestPartition(34112)] = 174;
            rootOptions[NodeResolver.TestPartition(33618)] = 175;
            rootOptions[NodeResolver.TestPartition(34144)] = 176;
            rootOptions[NodeResolver.TestPartition(34212)] = 177;
            rootOptions[NodeResolver.TestPartition(34157)] = 178;
            rootOptions[NodeResolver.TestPartition(34170)] = 179;
            rootOptions[NodeResolver.TestPartition(34225)] = 180;
            rootOptions[NodeResolver.TestPartition(34193)] = 181;
            rootOptions[NodeResolver.TestPartition(33836)] = 182;
            rootOptions[NodeResolver.TestPartition(33433)] = 183;
            rootOptions[NodeResolver.TestPartition(34306)] = 184;
            rootOptions[NodeResolver.TestPartition(34251)] = 185;
            rootOptions[NodeResolver.TestPartition(34264)] = 186;
            rootOptions[NodeResolver.TestPartition(34287)] = 187;
            rootOptions[NodeResolver.TestPartition(34319)] = 188;
            rootOptions[NodeResolver.TestPartition(33659)] = 189;
            rootOptions[NodeResolver.TestPartition(33529)] = 190;
            rootOptions[NodeResolver.TestPartition(34419)] = 191;
            rootOptions[NodeResolver.TestPartition(34364)] = 192;
            rootOptions[NodeResolver.TestPartition(34377)] = 193;
            rootOptions[NodeResolver.TestPartition(34443)] = 194;
            rootOptions[NodeResolver.TestPartition(34400)] = 195;
            rootOptions[NodeResolver.TestPartition(34432)] = 196;
            rootOptions[NodeResolver.TestPartition(33476)] = 197;
            rootOptions[NodeResolver.TestPartition(34456)] = 198;
            rootOptions[NodeResolver.TestPartition(34528)] = 199;
            rootOptions[NodeResolver.TestPartition(34473)] = 200;
            rootOptions[NodeResolver.TestPartition(34486)] = 201;
            rootOptions[NodeResolver.TestPartition(34509)] = 202;
            rootOptions[NodeResolver.TestPartition(34596)] = 203;
            rootOptions[NodeResolver.TestPartition(34541)] = 204;
            rootOptions[NodeResolver.TestPartition(34554)] = 205;
            rootOptions[NodeResolver.TestPartition(34577)] = 206;
            rootOptions[NodeResolver.TestPartition(33829)] = 207;
            rootOptions[NodeResolver.TestPartition(34609)] = 208;
            rootOptions[NodeResolver.TestPartition(34677)] = 209;
            rootOptions[NodeResolver.TestPartition(34622)] = 210;
            rootOptions[NodeResolver.TestPartition(34635)] = 211;
            rootOptions[NodeResolver.TestPartition(34690)] = 212;
            rootOptions[NodeResolver.TestPartition(34658)] = 213;
            rootOptions[NodeResolver.TestPartition(33691)] = 214;
            rootOptions[NodeResolver.TestPartition(33511)] = 215;
            rootOptions[NodeResolver.TestPartition(34771)] = 216;
            rootOptions[NodeResolver.TestPartition(34716)] = 217;
            rootOptions[NodeResolver.TestPartition(34729)] = 218;
            rootOptions[NodeResolver.TestPartition(34752)] = 219;
            rootOptions[NodeResolver.TestPartition(34784)] = 220;
            rootOptions[NodeResolver.TestPartition(33736)] = 221;
            // 222 is the highest value written. Suppose equal arguments yield equal strings. Then
            // the seven repeated arguments (six extra uses of 33004 and one extra use of 32098)
            // leave at most 216 keys out of 223 assignments. In that case the values 13, 95, 97,
            // 109, 111, 112 and 117 never survive.
            rootOptions[NodeResolver.TestPartition(34797)] = 222;
        }

        /// <summary>
        /// This follows the same pattern as DisconnectGroup but writes to managerCollection, and
        /// its argument and value sequence matches that method entry for entry. The two tables are
        /// separate Dictionary instances, so each method must be called on its own. A change made
        /// through one table does not show up in the other. Editing one argument list without the
        /// other makes the tables disagree. As a private static member, it is reachable only from
        /// within IconConverter.
        /// </summary>
        static void SearchDatabase()
        {
            // The new table replaces managerCollection before it is filled, so any reference taken
            // to the old table keeps the old contents. A throw partway through, such as
            // ArgumentNullException from a null key, leaves managerCollection partly filled.
            managerCollection = new Dictionary<string, int>();
            // Values again equal position, starting at 0. The key from 31891 gets 0 and the key
            // from 32098 first gets 13, exactly as in the other table.
            managerCollection[NodeResolver.TestPartition(31891)] = 0;
            managerCollection[NodeResolver.TestPartition(31902)] = 1;
            managerCollection[NodeResolver.TestPartition(31915)] = 2;
            managerCollection[NodeResolver.TestPartition(31932)] = 3;
            managerCollection[NodeResolver.TestPartition(31953)] = 4;
            managerCollection[NodeResolver.TestPartition(31966)] = 5;
            managerCollection[NodeResolver.TestPartition(31981)] = 6;
            // As in the first table, 32770 breaks the ascending order but still receives 7 by
            // position.
            managerCollection[NodeResolver.TestPartition(32770)] = 7;
            managerCollection[NodeResolver.TestPartition(32021)] = 8;
            managerCollection[NodeResolver.TestPartition(32040)] = 9;
            managerCollection[NodeResolver.TestPartition(32061)] = 10;
            managerCollection[NodeResolver.TestPartition(32078)] = 11;
            managerCollection[NodeResolver.TestPartition(32087)] = 12;
            managerCollection[NodeResolver.TestPartition(32098)] = 13;
            managerCollection[NodeResolver.TestPartition(32111)] = 14;
            managerCollection[NodeResolver.TestPartition(32124)] = 15;
            managerCollection[NodeResolver.TestPartition(32135)] = 16;
            managerCollection[NodeResolver.TestPartition(32144)] = 17;
            managerCollection[NodeResolver.TestPartition(32151)] = 18;
            managerCollection[NodeResolver.TestPartition(32158)] = 19;
            managerCollection[NodeResolver.TestPartition(32169)] = 20;
            managerCollection[NodeResolver.TestPartition(32178)] = 21;
            managerCollection[NodeResolver.TestPartition(32187)] = 22;
            managerCollection[NodeResolver.TestPartition(32194)] = 23;
            managerCollection[NodeResolver.TestPartition(32205)] = 24;
            managerCollection[NodeResolver.TestPartition(32216)] = 25;
            managerCollection[NodeResolver.TestPartition(32225)] = 26;
            managerCollection[NodeResolver.TestPartition(32236)] = 27;
            managerCollection[NodeResolver.TestPartition(32255)] = 28;
            managerCollection[NodeResolver.TestPartition(32264)] = 29;
            managerCollection[NodeResolver.TestPartition(32275)] = 30;
            managerCollection[NodeResolver.TestPartition(32290)] = 31;
            managerCollection[NodeResolver.TestPartition(32307)] = 32;
            managerCollection[NodeResolver.TestPartition(32312)] = 33;
            managerCollection[NodeResolver.TestPartition(32315)] = 34;
            managerCollection[NodeResolver.TestPartition(32318)] = 35;
            managerCollection[NodeResolver.TestPartition(32321)] = 36;
            managerCollection[NodeResolver.TestPartition(32324)] = 37;
            managerCollection[NodeResolver.TestPartition(32327)] = 38;
            managerCollection[NodeResolver.TestPartition(32330)] = 39;
            // Arguments 166 here and 163 further on get 40 and 54, the same values they get in
            // rootOptions.
            managerCollection[NodeResolver.TestPartition(166)] = 40;
            managerCollection[NodeResolver.TestPartition(32333)] = 41;
            managerCollection[NodeResolver.TestPartition(32336)] = 42;
            managerCollection[NodeResolver.TestPartition(32339)] = 43;
            managerCollection[NodeResolver.TestPartition(32342)] = 44;
            managerCollection[NodeResolver.TestPartition(32345)] = 45;
            managerCollection[NodeResolver.TestPartition(32348)] = 46;
            managerCollection[NodeResolver.TestPartition(32351)] = 47;
            managerCollection[NodeResolver.TestPartition(32354)] = 48;
            managerCollection[NodeResolver.TestPartition(32357)] = 49;
            managerCollection[NodeResolver.TestPartition(32360)] = 50;
            managerCollection[NodeResolver.TestPartition(32363)] = 51;
            managerCollection[NodeResolver.TestPartition(32366)] = 52;
            managerCollection[NodeResolver.TestPartition(32369)] = 53;
            managerCollection[NodeResolver.TestPartition(163)] = 54;
            managerCollection[NodeResolver.TestPartition(32372)] = 55;
            managerCollection[NodeResolver.TestPartition(32375)] = 56;
            managerCollection[NodeResolver.TestPartition(32378)] = 57;
            managerCollection[NodeResolver.TestPartition(32381)] = 58;
            managerCollection[NodeResolver.TestPartition(32384)] = 59;
            managerCollection[NodeResolver.TestPartition(32407)] = 60;
            managerCollection[NodeResolver.TestPartition(32426)] = 61;
            managerCollection[NodeResolver.TestPartition(32451)] = 62;
            managerCollection[NodeResolver.TestPartition(32474)] = 63;
            managerCollection[NodeResolver.TestPartition(33192)] = 64;
            managerCollection[NodeResolver.TestPartition(32514)] = 65;
            managerCollection[NodeResolver.TestPartition(32517)] = 66;
            managerCollection[NodeResolver.TestPartition(32520)] = 67;
            managerCollection[NodeResolver.TestPartition(30634)] = 68;
            managerCollection[NodeResolver.TestPartition(32523)] = 69;
            managerCollection[NodeResolver.TestPartition(32526)] = 70;
            managerCollection[NodeResolver.TestPartition(31032)] = 71;
            managerCollection[NodeResolver.TestPartition(32529)] = 72;
            managerCollection[NodeResolver.TestPartition(32532)] = 73;
            managerCollection[NodeResolver.TestPartition(32535)] = 74;
            managerCollection[NodeResolver.TestPartition(32538)] = 75;
            managerCollection[NodeResolver.TestPartition(32541)] = 76;
            managerCollection[NodeResolver.TestPartition(32544)] = 77;
            managerCollection[NodeResolver.TestPartition(32547)] = 78;
            managerCollection[NodeResolver.TestPartition(32550)] = 79;
            managerCollection[NodeResolver.TestPartition(32553)] = 80;
            managerCollection[NodeResolver.TestPartition(32556)] = 81;
            managerCollection[NodeResolver.TestPartition(32559)] = 82;
            managerCollection[NodeResolver.TestPartition(32562)] = 83;
            managerCollection[NodeResolver.TestPartition(32565)] = 84;
            managerCollection[NodeResolver.TestPartition(32568)] = 85;
            managerCollection[NodeResolver.TestPartition(32571)] = 86;
            managerCollection[NodeResolver.TestPartition(32574)] = 87;
            managerCollection[NodeResolver.TestPartition(32577)] = 88;
            managerCollection[NodeResolver.TestPartition(32580)] = 89;
            managerCollection[NodeResolver.TestPartition(32583)] = 90;
            managerCollection[NodeResolver.TestPartition(32586)] = 91;
            managerCollection[NodeResolver.TestPartition(32605)] = 92;
            managerCollection[NodeResolver.TestPartition(32612)] = 93;
            managerCollection[NodeResolver.TestPartition(32633)] = 94;
            // This is the first of seven uses of 33004 in this table as well. When TestPartition
            // repeats the string, 95 is overwritten later and the key ends at 125.
            managerCollection[NodeResolver.TestPartition(33004)] = 95;
            // Argument 38978 receives 96 by position, matching the other table.
            managerCollection[NodeResolver.TestPartition(38978)] = 96;
            // This is the second use of 33004, replacing 95 with 97 under the same condition.
            managerCollection[NodeResolver.TestPartition(33004)] = 97;
            managerCollection[NodeResolver.TestPartition(33017)] = 98;
            managerCollection[NodeResolver.TestPartition(32725)] = 99;
            managerCollection[NodeResolver.TestPartition(33046)] = 100;
            managerCollection[NodeResolver.TestPartition(33127)] = 101;
            managerCollection[NodeResolver.TestPartition(32924)] = 102;
            managerCollection[NodeResolver.TestPartition(32937)] = 103;
            managerCollection[NodeResolver.TestPartition(33214)] = 104;
            managerCollection[NodeResolver.TestPartition(33144)] = 105;
            managerCollection[NodeResolver.TestPartition(34238)] = 106;
            managerCollection[NodeResolver.TestPartition(32845)] = 107;
            managerCollection[NodeResolver.TestPartition(33446)] = 108;
            // This is the third use of 33004, moving that key to 109.
            managerCollection[NodeResolver.TestPartition(33004)] = 109;
            managerCollection[NodeResolver.TestPartition(34351)] = 110;
            // This is the fourth use of 33004, setting 111, which is replaced by the very next
            // assignment.
            managerCollection[NodeResolver.TestPartition(33004)] = 111;
            // This is the fifth use of 33004, setting 112. It is still overwritten by two later
            // uses.
            managerCollection[NodeResolver.TestPartition(33004)] = 112;
            managerCollection[NodeResolver.TestPartition(32495)] = 113;
            managerCollection[NodeResolver.TestPartition(32000)] = 114;
            managerCollection[NodeResolver.TestPartition(32793)] = 115;
            managerCollection[NodeResolver.TestPartition(33071)] = 116;
            // This is the sixth use of 33004, setting 117. One more use follows, so this value is
            // not final either.
            managerCollection[NodeResolver.TestPartition(33004)] = 117;
            managerCollection[NodeResolver.TestPartition(32911)] = 118;
            managerCollection[NodeResolver.TestPartition(33379)] = 119;
            managerCollection[NodeResolver.TestPartition(33235)] = 120;
            managerCollection[NodeResolver.TestPartition(33599)] = 121;
            managerCollection[NodeResolver.TestPartition(34703)] = 122;
            managerCollection[NodeResolver.TestPartition(32872)] = 123;
            managerCollection[NodeResolver.TestPartition(33524)] = 124;
            // This is the final use of 33004, so the key ends at 125, matching rootOptions, as
            // long as equal arguments give equal strings.
            managerCollection[NodeResolver.TestPartition(33004)] = 125;
            managerCollection[NodeResolver.TestPartition(34816)] = 126;
            managerCollection[NodeResolver.TestPartition(34332)] = 127;
            managerCollection[NodeResolver.TestPartition(32654)] = 128;
            managerCollection[NodeResolver.TestPartition(32675)] = 129;
            managerCollection[NodeResolver.TestPartition(32684)] = 130;
            managerCollection[NodeResolver.TestPartition(32753)] = 131;
            managerCollection[NodeResolver.TestPartition(32718)] = 132;
            managerCollection[NodeResolver.TestPartition(33704)] = 133;
            managerCollection[NodeResolver.TestPartition(32738)] = 134;
            managerCollection[NodeResolver.TestPartition(33289)] = 135;
            managerCollection[NodeResolver.TestPartition(33880)] = 136;
            managerCollection[NodeResolver.TestPartition(33397)] = 137;
            managerCollection[NodeResolver.TestPartition(32818)] = 138;
            managerCollection[NodeResolver.TestPartition(33573)] = 139;
            // This is the second use of 32098. It replaces 13 with 140 when the strings match, so
            // 13 is absent from this table too.
            managerCollection[NodeResolver.TestPartition(32098)] = 140;
            managerCollection[NodeResolver.TestPartition(33797)] = 141;
            managerCollection[NodeResolver.TestPartition(33246)] = 142;
            managerCollection[NodeResolver.TestPartition(33723)] = 143;
            managerCollection[NodeResolver.TestPartition(33640)] = 144;
            managerCollection[NodeResolver.TestPartition(33774)] = 145;
            managerCollection[NodeResolver.TestPartition(33853)] = 146;
            managerCollection[NodeResolver.TestPartition(33203)] = 147;
            managerCollection[NodeResolver.TestPartition(33594)] = 148;
            managerCollection[NodeResolver.TestPartition(32985)] = 149;
            managerCollection[NodeResolver.TestPartition(32956)] = 150;
            managerCollection[NodeResolver.TestPartition(33315)] = 151;
            managerCollection[NodeResolver.TestPartition(33550)] = 152;
            managerCollection[NodeResolver.TestPartition(33451)] = 153;
            managerCollection[NodeResolver.TestPartition(33098)] = 154;
            managerCollection[NodeResolver.TestPartition(33670)] = 155;
            managerCollection[NodeResolver.TestPartition(33625)] = 156;
            managerCollection[NodeResolver.TestPartition(33747)] = 157;
            managerCollection[NodeResolver.TestPartition(33167)] = 158;
            managerCollection[NodeResolver.TestPartition(33954)] = 159;
            managerCollection[NodeResolver.TestPartition(33899)] = 160;
            managerCollection[NodeResolver.TestPartition(33912)] = 161;
            managerCollection[NodeResolver.TestPartition(33978)] = 162;
            managerCollection[NodeResolver.TestPartition(33935)] = 163;
            managerCollection[NodeResolver.TestPartition(33967)] = 164;
            managerCollection[NodeResolver.TestPartition(33392)] = 165;
            managerCollection[NodeResolver.TestPartition(33991)] = 166;
            managerCollection[NodeResolver.TestPartition(34063)] = 167;
            managerCollection[NodeResolver.TestPartition(34008)] = 168;
            managerCollection[NodeResolver.TestPartition(34021)] = 169;
            managerCollection[NodeResolver.TestPartition(34044)] = 170;
            managerCollection[NodeResolver.TestPartition(34131)] = 171;
            managerCollection[NodeResolver.TestPartition(34076)] = 172;
            managerCollection[NodeResolver.TestPartition(34089)] = 173;
            managerCollection[NodeResolver.TestPartition(34112)] = 174;
            managerCollection[NodeResolver.TestPartition(33618)] = 175;
            managerCollection[NodeResolver.TestPartition(34144)] = 176;
            managerCollection[NodeResolver.TestPartition(34212)] = 177;
            managerCollection[NodeResolver.TestPartition(34157)] = 178;
            managerCollection[NodeResolver.TestPartition(34170)] = 179;
            managerCollection[NodeResolver.TestPartition(34225)] = 180;
            managerCollection[NodeResolver.TestPartition(34193)] = 181;
            managerCollection[NodeResolver.TestPartition(33836)] = 182;
            managerCollection[NodeResolver.TestPartition(33433)] = 183;
            managerCollection[NodeResolver.TestPartition(34306)] = 184;
            managerCollection[NodeResolver.TestPartition(34251)] = 185;
            managerCollection[NodeResolver.TestPartition(34264)] = 186;
            managerCollection[NodeResolver.TestPartition(34287)] = 187;
            managerCollection[NodeResolver.TestPartition(34319)] = 188;
            managerCollection[NodeResolver.TestPartition(33659)] = 189;
            managerCollection[NodeResolver.TestPartition(33529)] = 190;
            managerCollection[NodeResolver.TestPartition(34419)] = 191;
            managerCollection[NodeResolver.TestPartition(34364)] = 192;
            managerCollection[NodeResolver.TestPartition(34377)] = 193;
            managerCollection[NodeResolver.TestPartition(34443)] = 194;
            managerCollection[NodeResolver.TestPartition(34400)] = 195;
            managerCollection[NodeResolver.TestPartition(34432)] = 196;
            managerCollection[NodeResolver.TestPartition(33476)] = 197;
            managerCollection[NodeResolver.TestPartition(34456)] = 198;
            managerCollection[NodeResolver.TestPartition(34528)] = 199;
            managerCollection[NodeResolver.TestPartition(34473)] = 200;
            managerCollection[NodeResolver.TestPartition(34486)] = 201;
            managerCollection[NodeResolver.TestPartition(34509)] = 202;
            managerCollection[NodeResolver.TestPartition(34596)] = 203;
            managerCollection[NodeResolver.TestPartition(34541)] = 204;
            managerCollection[NodeResolver.TestPartition(34554)] = 205;
            managerCollection[NodeResolver.TestPartition(34577)] = 206;
            managerCollection[NodeResolver.TestPartition(33829)] = 207;
            managerCollection[NodeResolver.TestPartition(34609)] = 208;
            managerCollection[NodeResolver.TestPartition(34677)] = 209;
            managerCollection[NodeResolver.TestPartition(34622)] = 210;
            managerCollection[NodeResolver.TestPartition(34635)] = 211;
            managerCollection[NodeResolver.TestPartition(34690)] = 212;
            managerCollection[NodeResolver.TestPartition(34658)] = 213;
            managerCollection[NodeResolver.TestPartition(33691)] = 214;
            managerCollection[NodeResolver.TestPartition(33511)] = 215;
            managerCollection[NodeResolver.TestPartition(34771)] = 216;
            managerCollection[NodeResolver.TestPartition(34716)] = 217;
            managerCollection[NodeResolver.TestPartition(34729)] = 218;
            managerCollection[NodeResolver.TestPartition(34752)] = 219;
            managerCollection[NodeResolver.TestPartition(34784)] = 220;
            managerCollection[NodeResolver.TestPartition(33736)] = 221;
            // The fill ends at 222. The same limit of at most 216 distinct keys applies here as in
            // rootOptions when equal arguments give equal strings. Any value appended after this
            // would be 223 to keep the one-per-position rule.
            managerCollection[NodeResolver.TestPartition(34797)] = 222;
        }
    }
}
