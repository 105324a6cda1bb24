/*
 * Builds two string-to-integer lookup tables, parentQuery and addressEnabled, each filled by its
 * own static method. Each key comes from Activity.ExtractEditor called with a fixed integer
 * argument. Both methods pass the same arguments in the same order and assign the same values, 0
 * through 222. As long as ExtractEditor returns the same strings for the same arguments, the two
 * tables therefore end up with equal contents. Each method gives its field a new dictionary on
 * every call, so neither depends on the other having run first, and either can be re-run to start
 * over.
 */
using System.Collections.Generic;
using System.Windows;

namespace SeldaZo
{
    internal partial class VectorSite : DatabaseList
    {
        /// <summary>
        /// Creates a new dictionary for parentQuery and makes 223 indexer assignments, with values
        /// counting up from 0 to 222 in the order written. A key's value is therefore the position
        /// of its last assignment in this sequence. The indexer adds a missing key or overwrites an
        /// existing one instead of throwing, so a string returned by more than one call keeps only
        /// the later value. Each such repeat leaves the table with one entry fewer than the number
        /// of assignments.
        /// </summary>
        private static void RebuildDrive()
        {
            // A fresh instance replaces whatever parentQuery held before, so no entry from an
            // earlier call survives, but code that kept a reference to the old dictionary still
            // sees the old contents. String keys use the default ordinal, case-sensitive comparer,
            // so strings that differ only in letter case become separate entries.
            parentQuery = new Dictionary<string, int>();
            // The Dictionary indexer throws ArgumentNullException for a null key. If any of these
            // ExtractEditor calls returned null, the fill would stop there, and parentQuery would
            // hold only the entries set before that step.
            parentQuery[Activity.ExtractEditor(31891)] = 0;
            parentQuery[Activity.ExtractEditor(31902)] = 1;
            parentQuery[Activity.ExtractEditor(31915)] = 2;
            parentQuery[Activity.ExtractEditor(31932)] = 3;
            parentQuery[Activity.ExtractEditor(31953)] = 4;
            parentQuery[Activity.ExtractEditor(31966)] = 5;
            parentQuery[Activity.ExtractEditor(31981)] = 6;
            parentQuery[Activity.ExtractEditor(32770)] = 7;
            parentQuery[Activity.ExtractEditor(32021)] = 8;
            parentQuery[Activity.ExtractEditor(32040)] = 9;
            parentQuery[Activity.ExtractEditor(32061)] = 10;
            parentQuery[Activity.ExtractEditor(32078)] = 11;
            parentQuery[Activity.ExtractEditor(32087)] = 12;
            parentQuery[Activity.ExtractEditor(32098)] = 13;
            parentQuery[Activity.ExtractEditor(32111)] = 14;
            parentQuery[Activity.ExtractEditor(32124)] = 15;
            parentQuery[Activity.ExtractEditor(32135)] = 16;
            parentQuery[Activity.ExtractEditor(32144)] = 17;
            parentQuery[Activity.ExtractEditor(32151)] = 18;
            parentQuery[Activity.ExtractEditor(32158)] = 19;
            parentQuery[Activity.ExtractEditor(32169)] = 20;
            parentQuery[Activity.ExtractEditor(32178)] = 21;
            parentQuery[Activity.ExtractEditor(32187)] = 22;
            parentQuery[Activity.ExtractEditor(32194)] = 23;
            parentQuery[Activity.ExtractEditor(32205)] = 24;
            parentQuery[Activity.ExtractEditor(32216)] = 25;
            parentQuery[Activity.ExtractEditor(32225)] = 26;
            parentQuery[Activity.ExtractEditor(32236)] = 27;
            parentQuery[Activity.ExtractEditor(32255)] = 28;
            parentQuery[Activity.ExtractEditor(32264)] = 29;
            parentQuery[Activity.ExtractEditor(32275)] = 30;
            parentQuery[Activity.ExtractEditor(32290)] = 31;
            parentQuery[Activity.ExtractEditor(32307)] = 32;
            parentQuery[Activity.ExtractEditor(32312)] = 33;
            parentQuery[Activity.ExtractEditor(32315)] = 34;
            parentQuery[Activity.ExtractEditor(32318)] = 35;
            parentQuery[Activity.ExtractEditor(32321)] = 36;
            parentQuery[Activity.ExtractEditor(32324)] = 37;
            parentQuery[Activity.ExtractEditor(32327)] = 38;
            parentQuery[Activity.ExtractEditor(32330)] = 39;
            // Argument 166 lies well outside the run of arguments around it, yet its value is
            // still the running count, 40; the stored value depends only on where the assignment
            // sits in the sequence, not on the argument.
            parentQuery[Activity.ExtractEditor(166)] = 40;
            parentQuery[Activity.ExtractEditor(32333)] = 41;
            parentQuery[Activity.ExtractEditor(32336)] = 42;
            parentQuery[Activity.ExtractEditor(32339)] = 43;
            parentQuery[Activity.ExtractEditor(32342)] = 44;
            parentQuery[Activity.ExtractEditor(32345)] = 45;
            parentQuery[Activity.ExtractEditor(32348)] = 46;
            parentQuery[Activity.ExtractEditor(32351)] = 47;
            parentQuery[Activity.ExtractEditor(32354)] = 48;
            parentQuery[Activity.ExtractEditor(32357)] = 49;
            parentQuery[Activity.ExtractEditor(32360)] = 50;
            parentQuery[Activity.ExtractEditor(32363)] = 51;
            parentQuery[Activity.ExtractEditor(32366)] = 52;
            parentQuery[Activity.ExtractEditor(32369)] = 53;
            // As with 166, argument 163 stands apart from its neighbours but still takes the next
            // value in the count, 54.
            parentQuery[Activity.ExtractEditor(163)] = 54;
            parentQuery[Activity.ExtractEditor(32372)] = 55;
            parentQuery[Activity.ExtractEditor(32375)] = 56;
            parentQuery[Activity.ExtractEditor(32378)] = 57;
            parentQuery[Activity.ExtractEditor(32381)] = 58;
            parentQuery[Activity.ExtractEditor(32384)] = 59;
            parentQuery[Activity.ExtractEditor(32407)] = 60;
            parentQuery[Activity.ExtractEditor(32426)] = 61;
            parentQuery[Activity.ExtractEditor(32451)] = 62;
            parentQuery[Activity.ExtractEditor(32474)] = 63;
            parentQuery[Activity.ExtractEditor(33192)] = 64;
            parentQuery[Activity.ExtractEditor(32514)] = 65;
            parentQuery[Activity.ExtractEditor(32517)] = 66;
            parentQuery[Activity.ExtractEditor(32520)] = 67;
            parentQuery[Activity.ExtractEditor(30634)] = 68;
            parentQuery[Activity.ExtractEditor(32523)] = 69;
            parentQuery[Activity.ExtractEditor(32526)] = 70;
            parentQuery[Activity.ExtractEditor(31032)] = 71;
            parentQuery[Activity.ExtractEditor(32529)] = 72;
            parentQuery[Activity.ExtractEditor(32532)] = 73;
            parentQuery[Activity.ExtractEditor(32535)] = 74;
            parentQuery[Activity.ExtractEditor(32538)] = 75;
            parentQuery[Activity.ExtractEditor(32541)] = 76;
            parentQuery[Activity.ExtractEditor(32544)] = 77;
            parentQuery[Activity.ExtractEditor(32547)] = 78;
            parentQuery[Activity.ExtractEditor(32550)] = 79;
            parentQuery[Activity.ExtractEditor(32553)] = 80;
            parentQuery[Activity.ExtractEditor(32556)] = 81;
            parentQuery[Activity.ExtractEditor(32559)] = 82;
            parentQuery[Activity.ExtractEditor(32562)] = 83;
            parentQuery[Activity.ExtractEditor(32565)] = 84;
            parentQuery[Activity.ExtractEditor(32568)] = 85;
            parentQuery[Activity.ExtractEditor(32571)] = 86;
            parentQuery[Activity.ExtractEditor(32574)] = 87;
            parentQuery[Activity.ExtractEditor(32577)] = 88;
            parentQuery[Activity.ExtractEditor(32580)] = 89;
            parentQuery[Activity.ExtractEditor(32583)] = 90;
            parentQuery[Activity.ExtractEditor(32586)] = 91;
            parentQuery[Activity.ExtractEditor(32605)] = 92;
            parentQuery[Activity.ExtractEditor(32612)] = 93;
            parentQuery[Activity.ExtractEditor(32633)] = 94;
            // Argument 33004 is passed here for value 95 and again for 97, 109, 111, 112, 117 and
            // 125. If those calls return equal strings, each later assignment overwrites the
            // earlier one, so the key finishes mapped to 125, and a lookup never yields 95, 97,
            // 109, 111, 112 or 117 for it.
            parentQuery[Activity.ExtractEditor(33004)] = 95;
            parentQuery[Activity.ExtractEditor(38978)] = 96;
            parentQuery[Activity.ExtractEditor(33004)] = 97;
            parentQuery[Activity.ExtractEditor(33017)] = 98;
            parentQuery[Activity.ExtractEditor(32725)] = 99;
            parentQuery[Activity.ExtractEditor(33046)] = 100;
            parentQuery[Activity.ExtractEditor(33127)] = 101;
            parentQuery[Activity.ExtractEditor(32924)] = 102;
            parentQuery[Activity.ExtractEditor(32937)] = 103;
            parentQuery[Activity.ExtractEditor(33214)] = 104;
            parentQuery[Activity.ExtractEditor(33144)] = 105;
            parentQuery[Activity.ExtractEditor(34238)] = 106;
            parentQuery[Activity.ExtractEditor(32845)] = 107;
            parentQuery[Activity.ExtractEditor(33446)] = 108;
            parentQuery[Activity.ExtractEditor(33004)] = 109;
            parentQuery[Activity.ExtractEditor(34351)] = 110;
            parentQuery[Activity.ExtractEditor(33004)] = 111;
            parentQuery[Activity.ExtractEditor(33004)] = 112;
            parentQuery[Activity.ExtractEditor(32495)] = 113;
            parentQuery[Activity.ExtractEditor(32000)] = 114;
            parentQuery[Activity.ExtractEditor(32793)] = 115;
            parentQuery[Activity.ExtractEditor(33071)] = 116;
            parentQuery[Activity.ExtractEditor(33004)] = 117;
            parentQuery[Activity.ExtractEditor(32911)] = 118;
            parentQuery[Activity.ExtractEditor(33379)] = 119;
            parentQuery[Activity.ExtractEditor(33235)] = 120;
            parentQuery[Activity.ExtractEditor(33599)] = 121;
            parentQuery[Activity.ExtractEditor(34703)] = 122;
            parentQuery[Activity.ExtractEditor(32872)] = 123;
            parentQuery[Activity.ExtractEditor(33524)] = 124;
            parentQuery[Activity.ExtractEditor(33004)] = 125;
            parentQuery[Activity.ExtractEditor(34816)] = 126;
            parentQuery[Activity.ExtractEditor(34332)] = 127;
            parentQuery[Activity.ExtractEditor(32654)] = 128;
            parentQuery[Activity.ExtractEditor(32675)] = 129;
            parentQuery[Activity.ExtractEditor(32684)] = 130;
            parentQuery[Activity.ExtractEditor(32753)] = 131;
            parentQuery[Activity.ExtractEditor(32718)] = 132;
            parentQuery[Activity.ExtractEditor(33704)] = 133;
            parentQuery[Activity.ExtractEditor(32738)] = 134;
            parentQuery[Activity.ExtractEditor(33289)] = 135;
            parentQuery[Activity.ExtractEditor(33880)] = 136;
            parentQuery[Activity.ExtractEditor(33397)] = 137;
            parentQuery[Activity.ExtractEditor(32818)] = 138;
            parentQuery[Activity.ExtractEditor(33573)] = 139;
            // Argument 32098 was already used for value 13; if both calls give the same string,
            // this assignment replaces 13 with 140, so the key's final value is 140.
            parentQuery[Activity.ExtractEditor(32098)] = 140;
            parentQuery[Activity.ExtractEditor(33797)] = 141;
            parentQuery[Activity.ExtractEditor(33246)] = 142;
            parentQuery[Activity.ExtractEditor(33723)] = 143;
            parentQuery[Activity.ExtractEditor(33640)] = 144;
            parentQuery[Activity.ExtractEditor(33774)] = 145;
            parentQuery[Activity.ExtractEditor(33853)] = 146;
            parentQuery[Activity.ExtractEditor(33203)] = 147;
            parentQuery[Activity.ExtractEditor(33594)] = 148;
            parentQuery[Activity.ExtractEditor(32985)] = 149;
            parentQuery[Activity.ExtractEditor(32956)] = 150;
            parentQuery[Activity.ExtractEditor(33315)] = 151;
            parentQuery[Activity.ExtractEditor(33550)] = 152;
            parentQuery[Activity.ExtractEditor(33451)] = 153;
            parentQuery[Activity.ExtractEditor(33098)] = 154;
            parentQuery[Activity.ExtractEditor(33670)] = 155;
            parentQuery[Activity.ExtractEditor(33625)] = 156;
            parentQuery[Activity.ExtractEditor(33747)] = 157;
            parentQuery[Activity.ExtractEditor(33167)] = 158;
            parentQuery[Activity.ExtractEditor(33954)] = 159;
            parentQuery[Activity.ExtractEditor(33899)] = 160;
            parentQuery[Activity.ExtractEditor(33912)] = 161;
            parentQuery[Activity.ExtractEditor(33978)] = 162;
            parentQuery[Activity.ExtractEditor(33935)] = 163;
            parentQuery[Activity.ExtractEditor(33967)] = 164;
            parentQuery[Activity.ExtractEditor(33392)] = 165;
            parentQuery[Activity.ExtractEditor(33991)] = 166;
            parentQuery[Activity.ExtractEditor(34063)] = 167;
            parentQuery[Activity.ExtractEditor(34008)] = 168;
            parentQuery[Activity.ExtractEditor(34021)] = 169;
            parentQuery[Activity.ExtractEditor(34044)] = 170;
            parentQuery[Activity.ExtractEditor(34131)] = 171;
            parentQuery[Activity.ExtractEditor(34076)] = 172;
            parentQuery[Activity.ExtractEditor(34089)] = 173;
            parentQuery[Activity.ExtractEditor(34112)] = 174;
            parentQuery[Activity.ExtractEditor(33618)] = 175;
            parentQuery[Activity.ExtractEditor(34144)] = 176;
            parentQuery[Activity.ExtractEditor(34212)] = 177;
            parentQuery[Activity.ExtractEditor(34157)] = 178;
            parentQuery[Activity.ExtractEditor(34170)] = 179;
            parentQuery[Activity.ExtractEditor(34225)] = 180;
            parentQuery[Activity.ExtractEditor(34193)] = 181;
            parentQuery[Activity.ExtractEditor(33836)] = 182;
            parentQuery[Activity.ExtractEditor(33433)] = 183;
            parentQuery[Activity.ExtractEditor(34306)] = 184;
            parentQuery[Activity.ExtractEditor(34251)] = 185;
            parentQuery[Activity.ExtractEditor(34264)] = 186;
            parentQuery[Activity.ExtractEditor(34287)] = 187;
            parentQuery[Activity.ExtractEditor(34319)] = 188;
            parentQuery[Activity.ExtractEditor(33659)] = 189;
            parentQuery[Activity.ExtractEditor(33529)] = 190;
            parentQuery[Activity.ExtractEditor(34419)] = 191;
            parentQuery[Activity.ExtractEditor(34364)] = 192;
            parentQuery[Activity.ExtractEditor(34377)] = 193;
            parentQuery[Activity.ExtractEditor(34443)] = 194;
            parentQuery[Activity.ExtractEditor(34400)] = 195;
            parentQuery[Activity.ExtractEditor(34432)] = 196;
            parentQuery[Activity.ExtractEditor(33476)] = 197;
            parentQuery[Activity.ExtractEditor(34456)] = 198;
            parentQuery[Activity.ExtractEditor(34528)] = 199;
            parentQuery[Activity.ExtractEditor(34473)] = 200;
            parentQuery[Activity.ExtractEditor(34486)] = 201;
            parentQuery[Activity.ExtractEditor(34509)] = 202;
            parentQuery[Activity.ExtractEditor(34596)] = 203;
            parentQuery[Activity.ExtractEditor(34541)] = 204;
            parentQuery[Activity.ExtractEditor(34554)] = 205;
            parentQuery[Activity.ExtractEditor(34577)] = 206;
            parentQuery[Activity.ExtractEditor(33829)] = 207;
            parentQuery[Activity.ExtractEditor(34609)] = 208;
            parentQuery[Activity.ExtractEditor(34677)] = 209;
            parentQuery[Activity.ExtractEditor(34622)] = 210;
            parentQuery[Activity.ExtractEditor(34635)] = 211;
            parentQuery[Activity.ExtractEditor(34690)] = 212;
            parentQuery[Activity.ExtractEditor(34658)] = 213;
            parentQuery[Activity.ExtractEditor(33691)] = 214;
            parentQuery[Activity.ExtractEditor(33511)] = 215;
            parentQuery[Activity.ExtractEditor(34771)] = 216;
            parentQuery[Activity.ExtractEditor(34716)] = 217;
            parentQuery[Activity.ExtractEditor(34729)] = 218;
            parentQuery[Activity.ExtractEditor(34752)] = 219;
            parentQuery[Activity.ExtractEditor(34784)] = 220;
            parentQuery[Activity.ExtractEditor(33736)] = 221;
            // The last assignment sets 222, so every stored value lies between 0 and 222. A string
            // not produced by any call above has no entry: reading it through the indexer throws
            // KeyNotFoundException, while TryGetValue returns false.
            parentQuery[Activity.ExtractEditor(34797)] = 222;
        }

        /// <summary>
        /// Fills addressEnabled with the same arguments and values as RebuildDrive uses for
        /// parentQuery, call for call, so the repeated arguments 33004 and 32098 overwrite here in
        /// the same way. The two tables stay equal only while both sequences are edited together.
        /// </summary>
        private static void DetachDockingPane()
        {
            // Assigning a new dictionary instead of clearing the old one means each call starts
            // empty and drops every earlier key. The result is a separate instance from
            // parentQuery even when the contents match, so changing one table does not change the
            // other.
            addressEnabled = new Dictionary<string, int>();
            // Same first argument, 31891, and value 0 as in RebuildDrive. Changing an argument or
            // value here without the matching change there makes the two tables return different
            // values for the same string.
            addressEnabled[Activity.ExtractEditor(31891)] = 0;
            addressEnabled[Activity.ExtractEditor(31902)] = 1;
            addressEnabled[Activity.ExtractEditor(31915)] = 2;
            addressEnabled[Activity.ExtractEditor(31932)] = 3;
            addressEnabled[Activity.ExtractEditor(31953)] = 4;
            addressEnabled[Activity.ExtractEditor(31966)] = 5;
            addressEnabled[Activity.ExtractEditor(31981)] = 6;
            addressEnabled[Activity.ExtractEditor(32770)] = 7;
            addressEnabled[Activity.ExtractEditor(32021)] = 8;
            addressEnabled[Activity.ExtractEditor(32040)] = 9;
            addressEnabled[Activity.ExtractEditor(32061)] = 10;
            addressEnabled[Activity.ExtractEditor(32078)] = 11;
            addressEnabled[Activity.ExtractEditor(32087)] = 12;
            addressEnabled[Activity.ExtractEditor(32098)] = 13;
            addressEnabled[Activity.ExtractEditor(32111)] = 14;
            addressEnabled[Activity.ExtractEditor(32124)] = 15;
            addressEnabled[Activity.ExtractEditor(32135)] = 16;
            addressEnabled[Activity.ExtractEditor(32144)] = 17;
            addressEnabled[Activity.ExtractEditor(32151)] = 18;
            addressEnabled[Activity.ExtractEditor(32158)] = 19;
            addressEnabled[Activity.ExtractEditor(32169)] = 20;
            addressEnabled[Activity.ExtractEditor(32178)] = 21;
            addressEnabled[Activity.ExtractEditor(32187)] = 22;
            addressEnabled[Activity.ExtractEditor(32194)] = 23;
            addressEnabled[Activity.ExtractEditor(32205)] = 24;
            addressEnabled[Activity.ExtractEditor(32216)] = 25;
            addressEnabled[Activity.ExtractEditor(32225)] = 26;
            addressEnabled[Activity.ExtractEditor(32236)] = 27;
            addressEnabled[Activity.ExtractEditor(32255)] = 28;
            addressEnabled[Activity.ExtractEditor(32264)] = 29;
            addressEnabled[Activity.ExtractEditor(32275)] = 30;
            addressEnabled[Activity.ExtractEditor(32290)] = 31;
            addressEnabled[Activity.ExtractEditor(32307)] = 32;
            addressEnabled[Activity.ExtractEditor(32312)] = 33;
            addressEnabled[Activity.ExtractEditor(32315)] = 34;
            addressEnabled[Activity.ExtractEditor(32318)] = 35;
            addressEnabled[Activity.ExtractEditor(32321)] = 36;
            addressEnabled[Activity.ExtractEditor(32324)] = 37;
            addressEnabled[Activity.ExtractEditor(32327)] = 38;
            addressEnabled[Activity.ExtractEditor(32330)] = 39;
            addressEnabled[Activity.ExtractEditor(166)] = 40;
            addressEnabled[Activity.ExtractEditor(32333)] = 41;
            addressEnabled[Activity.ExtractEditor(32336)] = 42;
            addressEnabled[Activity.ExtractEditor(32339)] = 43;
            addressEnabled[Activity.ExtractEditor(32342)] = 44;
            addressEnabled[Activity.ExtractEditor(32345)] = 45;
            addressEnabled[Activity.ExtractEditor(32348)] = 46;
            addressEnabled[Activity.ExtractEditor(32351)] = 47;
            addressEnabled[Activity.ExtractEditor(32354)] = 48;
            addressEnabled[Activity.ExtractEditor(32357)] = 49;
            addressEnabled[Activity.ExtractEditor(32360)] = 50;
            addressEnabled[Activity.ExtractEditor(32363)] = 51;
            addressEnabled[Activity.ExtractEditor(32366)] = 52;
            addressEnabled[Activity.ExtractEditor(32369)] = 53;
            // Argument 163 again takes the running count 54, matching parentQuery, so the values
            // here also rise by one per assignment regardless of the argument.
            addressEnabled[Activity.ExtractEditor(163)] = 54;
            addressEnabled[Activity.ExtractEditor(32372)] = 55;
            addressEnabled[Activity.ExtractEditor(32375)] = 56;
            addressEnabled[Activity.ExtractEditor(32378)] = 57;
            addressEnabled[Activity.ExtractEditor(32381)] = 58;
            addressEnabled[Activity.ExtractEditor(32384)] = 59;
            addressEnabled[Activity.ExtractEditor(32407)] = 60;
            addressEnabled[Activity.ExtractEditor(32426)] = 61;
            addressEnabled[Activity.ExtractEditor(32451)] = 62;
            addressEnabled[Activity.ExtractEditor(32474)] = 63;
            addressEnabled[Activity.ExtractEditor(33192)] = 64;
            addressEnabled[Activity.ExtractEditor(32514)] = 65;
            addressEnabled[Activity.ExtractEditor(32517)] = 66;
            addressEnabled[Activity.ExtractEditor(32520)] = 67;
            addressEnabled[Activity.ExtractEditor(30634)] = 68;
            addressEnabled[Activity.ExtractEditor(32523)] = 69;
            addressEnabled[Activity.ExtractEditor(32526)] = 70;
            addressEnabled[Activity.ExtractEditor(31032)] = 71;
            addressEnabled[Activity.ExtractEditor(32529)] = 72;
            addressEnabled[Activity.ExtractEditor(32532)] = 73;
            addressEnabled[Activity.ExtractEditor(32535)] = 74;
            addressEnabled[Activity.ExtractEditor(32538)] = 75;
            addressEnabled[Activity.ExtractEditor(32541)] = 76;
            addressEnabled[Activity.ExtractEditor(32544)] = 77;
            addressEnabled[Activity.ExtractEditor(32547)] = 78;
            addressEnabled[Activity.ExtractEditor(32550)] = 79;
            addressEnabled[Activity.ExtractEditor(32553)] = 80;
            addressEnabled[Activity.ExtractEditor(32556)] = 81;
            addressEnabled[Activity.ExtractEditor(32559)] = 82;
            addressEnabled[Activity.ExtractEditor(32562)] = 83;
            addressEnabled[Activity.ExtractEditor(32565)] = 84;
            addressEnabled[Activity.ExtractEditor(32568)] = 85;
            addressEnabled[Activity.ExtractEditor(32571)] = 86;
            addressEnabled[Activity.ExtractEditor(32574)] = 87;
            addressEnabled[Activity.ExtractEditor(32577)] = 88;
            addressEnabled[Activity.ExtractEditor(32580)] = 89;
            addressEnabled[Activity.ExtractEditor(32583)] = 90;
            addressEnabled[Activity.ExtractEditor(32586)] = 91;
            addressEnabled[Activity.ExtractEditor(32605)] = 92;
            addressEnabled[Activity.ExtractEditor(32612)] = 93;
            addressEnabled[Activity.ExtractEditor(32633)] = 94;
            // As in parentQuery, argument 33004 comes back for 97, 109, 111, 112, 117 and 125, so
            // when those calls return equal strings this entry finishes at 125.
            addressEnabled[Activity.ExtractEditor(33004)] = 95;
            addressEnabled[Activity.ExtractEditor(38978)] = 96;
            addressEnabled[Activity.ExtractEditor(33004)] = 97;
            addressEnabled[Activity.ExtractEditor(33017)] = 98;
            addressEnabled[Activity.ExtractEditor(32725)] = 99;
            addressEnabled[Activity.ExtractEditor(33046)] = 100;
            addressEnabled[Activity.ExtractEditor(33127)] = 101;
            addressEnabled[Activity.ExtractEditor(32924)] = 102;
            addressEnabled[Activity.ExtractEditor(32937)] = 103;
            addressEnabled[Activity.ExtractEditor(33214)] = 104;
            addressEnabled[Activity.ExtractEditor(33144)] = 105;
            addressEnabled[Activity.ExtractEditor(34238)] = 106;
            addressEnabled[Activity.ExtractEditor(32845)] = 107;
            addressEnabled[Activity.ExtractEditor(33446)] = 108;
            addressEnabled[Activity.ExtractEditor(33004)] = 109;
            addressEnabled[Activity.ExtractEditor(34351)] = 110;
            addressEnabled[Activity.ExtractEditor(33004)] = 111;
            addressEnabled[Activity.ExtractEditor(33004)] = 112;
            addressEnabled[Activity.ExtractEditor(32495)] = 113;
            addressEnabled[Activity.ExtractEditor(32000)] = 114;
            addressEnabled[Activity.ExtractEditor(32793)] = 115;
            addressEnabled[Activity.ExtractEditor(33071)] = 116;
            addressEnabled[Activity.ExtractEditor(33004)] = 117;
            addressEnabled[Activity.ExtractEditor(32911)] = 118;
            addressEnabled[Activity.ExtractEditor(33379)] = 119;
            addressEnabled[Activity.ExtractEditor(33235)] = 120;
            addressEnabled[Activity.ExtractEditor(33599)] = 121;
            addressEnabled[Activity.ExtractEditor(34703)] = 122;
            addressEnabled[Activity.ExtractEditor(32872)] = 123;
            addressEnabled[Activity.ExtractEditor(33524)] = 124;
            addressEnabled[Activity.ExtractEditor(33004)] = 125;
            addressEnabled[Activity.ExtractEditor(34816)] = 126;
            addressEnabled[Activity.ExtractEditor(34332)] = 127;
            addressEnabled[Activity.ExtractEditor(32654)] = 128;
            addressEnabled[Activity.ExtractEditor(32675)] = 129;
            addressEnabled[Activity.ExtractEditor(32684)] = 130;
            addressEnabled[Activity.ExtractEditor(32753)] = 131;
            addressEnabled[Activity.ExtractEditor(32718)] = 132;
            addressEnabled[Activity.ExtractEditor(33704)] = 133;
            addressEnabled[Activity.ExtractEditor(32738)] = 134;
            addressEnabled[Activity.ExtractEditor(33289)] = 135;
            addressEnabled[Activity.ExtractEditor(33880)] = 136;
            addressEnabled[Activity.ExtractEditor(33397)] = 137;
            addressEnabled[Activity.ExtractEditor(32818)] = 138;
            addressEnabled[Activity.ExtractEditor(33573)] = 139;
            // Second use of argument 32098 after value 13; when both calls return equal strings,
            // the entry here also ends at 140.
            addressEnabled[Activity.ExtractEditor(32098)] = 140;
            addressEnabled[Activity.ExtractEditor(33797)] = 141;
            addressEnabled[Activity.ExtractEditor(33246)] = 142;
            addressEnabled[Activity.ExtractEditor(33723)] = 143;
            addressEnabled[Activity.ExtractEditor(33640)] = 144;
            addressEnabled[Activity.ExtractEditor(33774)] = 145;
            addressEnabled[Activity.ExtractEditor(33853)] = 146;
            addressEnabled[Activity.ExtractEditor(33203)] = 147;
            addressEnabled[Activity.ExtractEditor(33594)] = 148;
            addressEnabled[Activity.ExtractEditor(32985)] = 149;
            addressEnabled[Activity.ExtractEditor(32956)] = 150;
            addressEnabled[Activity.ExtractEditor(33315)] = 151;
            addressEnabled[Activity.ExtractEditor(33550)] = 152;
            addressEnabled[Activity.ExtractEditor(33451)] = 153;
            addressEnabled[Activity.ExtractEditor(33098)] = 154;
            addressEnabled[Activity.ExtractEditor(33670)] = 155;
            addressEnabled[Activity.ExtractEditor(33625)] = 156;
            addressEnabled[Activity.ExtractEditor(33747)] = 157;
            addressEnabled[Activity.ExtractEditor(33167)] = 158;
            addressEnabled[Activity.ExtractEditor(33954)] = 159;
            addressEnabled[Activity.ExtractEditor(33899)] = 160;
            addressEnabled[Activity.ExtractEditor(33912)] = 161;
            addressEnabled[Activity.ExtractEditor(33978)] = 162;
            addressEnabled[Activity.ExtractEditor(33935)] = 163;
            addressEnabled[Activity.ExtractEditor(33967)] = 164;
            addressEnabled[Activity.ExtractEditor(33392)] = 165;
            addressEnabled[Activity.ExtractEditor(33991)] = 166;
            addressEnabled[Activity.ExtractEditor(34063)] = 167;
            addressEnabled[Activity.ExtractEditor(34008)] = 168;
            addressEnabled[Activity.ExtractEditor(34021)] = 169;
            addressEnabled[Activity.ExtractEditor(34044)] = 170;
            addressEnabled[Activity.ExtractEditor(34131)] = 171;
            addressEnabled[Activity.ExtractEditor(34076)] = 172;
            addressEnabled[Activity.ExtractEditor(34089)] = 173;
            addressEnabled[Activity.ExtractEditor(34112)] = 174;
            addressEnabled[Activity.ExtractEditor(33618)] = 175;
            addressEnabled[Activity.ExtractEditor(34144)] = 176;
            addressEnabled[Activity.ExtractEditor(34212)] = 177;
            addressEnabled[Activity.ExtractEditor(34157)] = 178;
            addressEnabled[Activity.ExtractEditor(34170)] = 179;
            addressEnabled[Activity.ExtractEditor(34225)] = 180;
            addressEnabled[Activity.ExtractEditor(34193)] = 181;
            addressEnabled[Activity.ExtractEditor(33836)] = 182;
            addressEnabled[Activity.ExtractEditor(33433)] = 183;
            addressEnabled[Activity.ExtractEditor(34306)] = 184;
            addressEnabled[Activity.ExtractEditor(34251)] = 185;
            addressEnabled[Activity.ExtractEditor(34264)] = 186;
            addressEnabled[Activity.ExtractEditor(34287)] = 187;
            addressEnabled[Activity.ExtractEditor(34319)] = 188;
            addressEnabled[Activity.ExtractEditor(33659)] = 189;
            addressEnabled[Activity.ExtractEditor(33529)] = 190;
            addressEnabled[Activity.ExtractEditor(34419)] = 191;
            addressEnabled[Activity.ExtractEditor(34364)] = 192;
            addressEnabled[Activity.ExtractEditor(34377)] = 193;
            addressEnabled[Activity.ExtractEditor(34443)] = 194;
            addressEnabled[Activity.ExtractEditor(34400)] = 195;
            addressEnabled[Activity.ExtractEditor(34432)] = 196;
            addressEnabled[Activity.ExtractEditor(33476)] = 197;
            addressEnabled[Activity.ExtractEditor(34456)] = 198;
            addressEnabled[Activity.ExtractEditor(34528)] = 199;
            addressEnabled[Activity.ExtractEditor(34473)] = 200;
            addressEnabled[Activity.ExtractEditor(34486)] = 201;
            addressEnabled[Activity.ExtractEditor(34509)] = 202;
            addressEnabled[Activity.ExtractEditor(34596)] = 203;
            addressEnabled[Activity.ExtractEditor(34541)] = 204;
            addressEnabled[Activity.ExtractEditor(34554)] = 205;
            addressEnabled[Activity.ExtractEditor(34577)] = 206;
            addressEnabled[Activity.ExtractEditor(33829)] = 207;
            addressEnabled[Activity.ExtractEditor(34609)] = 208;
            addressEnabled[Activity.ExtractEditor(34677)] = 209;
            addressEnabled[Activity.ExtractEditor(34622)] = 210;
            addressEnabled[Activity.ExtractEditor(34635)] = 211;
            addressEnabled[Activity.ExtractEditor(34690)] = 212;
            addressEnabled[Activity.ExtractEditor(34658)] = 213;
            addressEnabled[Activity.ExtractEditor(33691)] = 214;
            addressEnabled[Activity.ExtractEditor(33511)] = 215;
            addressEnabled[Activity.ExtractEditor(34771)] = 216;
            addressEnabled[Activity.ExtractEditor(34716)] = 217;
            addressEnabled[Activity.ExtractEditor(34729)] = 218;
            addressEnabled[Activity.ExtractEditor(34752)] = 219;
            addressEnabled[Activity.ExtractEditor(34784)] = 220;
            addressEnabled[Activity.ExtractEditor(33736)] = 221;
            // Value 222 completes addressEnabled; as with parentQuery, a string not added above
            // has no entry, and indexer reads of it throw.
            addressEnabled[Activity.ExtractEditor(34797)] = 222;
        }
    }
}
