/*
 * Builds a static lookup table from strings returned by EditorTable.CloneMenu to integer positions
 * from 0 to 222, stored in the shared variableMap field. CopyCommand is the only method shown: it
 * creates a new dictionary, then makes one CloneMenu call per entry, 223 calls in all, and assigns
 * each result the next integer in sequence. The map is filled only while this method runs, so
 * lookups made before the first call do not see these entries. Because entries are written through
 * the indexer, a key that comes back a second time keeps the value of its last assignment.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Security.Cryptography;
using System.Xml.XPath;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Windows.Markup;
using System.ComponentModel;

namespace SeldaZo
{
    /// <summary>
    /// Editor Resource.
    /// </summary>
    internal partial class CommanselneNoer : SolutionEditor
    {
        #region Integrate Command
        /// <summary>
        /// Clone sub menu command.
        /// </summary>
        private static void CopyCommand()
        {
            // Creates a fresh dictionary and assigns it to the field before any entry is added, so
            // each call discards every earlier entry. If a CloneMenu call throws partway through,
            // the field is left pointing at this new, partly filled dictionary. The default string
            // comparer is ordinal and case-sensitive, so a lookup must match the returned text
            // exactly.
            variableMap = new Dictionary<string, int>();
            // Each line pairs one CloneMenu result with the next integer. Here the text returned
            // for 31891 maps to 0, so a later variableMap lookup with that exact text yields 0. A
            // null result would make the indexer throw ArgumentNullException.
            variableMap[EditorTable.CloneMenu(31891)] = 0;
            variableMap[EditorTable.CloneMenu(31902)] = 1;
            variableMap[EditorTable.CloneMenu(31915)] = 2;
            variableMap[EditorTable.CloneMenu(31932)] = 3;
            variableMap[EditorTable.CloneMenu(31953)] = 4;
            variableMap[EditorTable.CloneMenu(31966)] = 5;
            variableMap[EditorTable.CloneMenu(31981)] = 6;
            // The arguments do not have to rise in order. 32770 sits between 31981 and 32021, yet
            // it still receives the next value, 7, because each value comes only from its position
            // in this list.
            variableMap[EditorTable.CloneMenu(32770)] = 7;
            variableMap[EditorTable.CloneMenu(32021)] = 8;
            variableMap[EditorTable.CloneMenu(32040)] = 9;
            variableMap[EditorTable.CloneMenu(32061)] = 10;
            variableMap[EditorTable.CloneMenu(32078)] = 11;
            // 32098 is passed again further down with the value 140. If CloneMenu returns the same
            // text both times, that later assignment replaces this 12, so a lookup gives 140.
            variableMap[EditorTable.CloneMenu(32087)] = 12;
            variableMap[EditorTable.CloneMenu(32098)] = 13;
            variableMap[EditorTable.CloneMenu(32111)] = 14;
            variableMap[EditorTable.CloneMenu(32124)] = 15;
            variableMap[EditorTable.CloneMenu(32135)] = 16;
            variableMap[EditorTable.CloneMenu(32144)] = 17;
            variableMap[EditorTable.CloneMenu(32151)] = 18;
            variableMap[EditorTable.CloneMenu(32158)] = 19;
            variableMap[EditorTable.CloneMenu(32169)] = 20;
            variableMap[EditorTable.CloneMenu(32178)] = 21;
            variableMap[EditorTable.CloneMenu(32187)] = 22;
            variableMap[EditorTable.CloneMenu(32194)] = 23;
            variableMap[EditorTable.CloneMenu(32205)] = 24;
            variableMap[EditorTable.CloneMenu(32216)] = 25;
            variableMap[EditorTable.CloneMenu(32225)] = 26;
            variableMap[EditorTable.CloneMenu(32236)] = 27;
            variableMap[EditorTable.CloneMenu(32255)] = 28;
            variableMap[EditorTable.CloneMenu(32264)] = 29;
            variableMap[EditorTable.CloneMenu(32275)] = 30;
            variableMap[EditorTable.CloneMenu(32290)] = 31;
            variableMap[EditorTable.CloneMenu(32307)] = 32;
            // From here the arguments step by three, from 32312 to 32384, and the values keep
            // rising by one. Two smaller arguments, 166 and 163, are placed inside the run and
            // still take the next value in turn.
            variableMap[EditorTable.CloneMenu(32312)] = 33;
            variableMap[EditorTable.CloneMenu(32315)] = 34;
            variableMap[EditorTable.CloneMenu(32318)] = 35;
            variableMap[EditorTable.CloneMenu(32321)] = 36;
            variableMap[EditorTable.CloneMenu(32324)] = 37;
            variableMap[EditorTable.CloneMenu(32327)] = 38;
            variableMap[EditorTable.CloneMenu(32330)] = 39;
            // This entry uses the small argument 166. It breaks the step-of-three run but takes
            // value 40 like any other line.
            variableMap[EditorTable.CloneMenu(166)] = 40;
            variableMap[EditorTable.CloneMenu(32333)] = 41;
            variableMap[EditorTable.CloneMenu(32336)] = 42;
            variableMap[EditorTable.CloneMenu(32339)] = 43;
            variableMap[EditorTable.CloneMenu(32342)] = 44;
            variableMap[EditorTable.CloneMenu(32345)] = 45;
            variableMap[EditorTable.CloneMenu(32348)] = 46;
            variableMap[EditorTable.CloneMenu(32351)] = 47;
            variableMap[EditorTable.CloneMenu(32354)] = 48;
            variableMap[EditorTable.CloneMenu(32357)] = 49;
            variableMap[EditorTable.CloneMenu(32360)] = 50;
            variableMap[EditorTable.CloneMenu(32363)] = 51;
            variableMap[EditorTable.CloneMenu(32366)] = 52;
            variableMap[EditorTable.CloneMenu(32369)] = 53;
            // The argument 163 gets value 54, placed between 32369 (53) and 32372 (55). The
            // sequence of values is unbroken.
            variableMap[EditorTable.CloneMenu(163)] = 54;
            variableMap[EditorTable.CloneMenu(32372)] = 55;
            variableMap[EditorTable.CloneMenu(32375)] = 56;
            variableMap[EditorTable.CloneMenu(32378)] = 57;
            variableMap[EditorTable.CloneMenu(32381)] = 58;
            variableMap[EditorTable.CloneMenu(32384)] = 59;
            // After 32384 the step widens and the arguments become irregular again. Only the
            // running value, 60 here, keeps a fixed pattern.
            variableMap[EditorTable.CloneMenu(32407)] = 60;
            variableMap[EditorTable.CloneMenu(32426)] = 61;
            variableMap[EditorTable.CloneMenu(32451)] = 62;
            variableMap[EditorTable.CloneMenu(32474)] = 63;
            variableMap[EditorTable.CloneMenu(33192)] = 64;
            variableMap[EditorTable.CloneMenu(32514)] = 65;
            variableMap[EditorTable.CloneMenu(32517)] = 66;
            variableMap[EditorTable.CloneMenu(32520)] = 67;
            variableMap[EditorTable.CloneMenu(30634)] = 68;
            variableMap[EditorTable.CloneMenu(32523)] = 69;
            variableMap[EditorTable.CloneMenu(32526)] = 70;
            variableMap[EditorTable.CloneMenu(31032)] = 71;
            variableMap[EditorTable.CloneMenu(32529)] = 72;
            variableMap[EditorTable.CloneMenu(32532)] = 73;
            variableMap[EditorTable.CloneMenu(32535)] = 74;
            variableMap[EditorTable.CloneMenu(32538)] = 75;
            variableMap[EditorTable.CloneMenu(32541)] = 76;
            variableMap[EditorTable.CloneMenu(32544)] = 77;
            variableMap[EditorTable.CloneMenu(32547)] = 78;
            variableMap[EditorTable.CloneMenu(32550)] = 79;
            variableMap[EditorTable.CloneMenu(32553)] = 80;
            variableMap[EditorTable.CloneMenu(32556)] = 81;
            variableMap[EditorTable.CloneMenu(32559)] = 82;
            variableMap[EditorTable.CloneMenu(32562)] = 83;
            variableMap[EditorTable.CloneMenu(32565)] = 84;
            variableMap[EditorTable.CloneMenu(32568)] = 85;
            variableMap[EditorTable.CloneMenu(32571)] = 86;
            variableMap[EditorTable.CloneMenu(32574)] = 87;
            variableMap[EditorTable.CloneMenu(32577)] = 88;
            variableMap[EditorTable.CloneMenu(32580)] = 89;
            variableMap[EditorTable.CloneMenu(32583)] = 90;
            variableMap[EditorTable.CloneMenu(32586)] = 91;
            variableMap[EditorTable.CloneMenu(32605)] = 92;
            variableMap[EditorTable.CloneMenu(32612)] = 93;
            variableMap[EditorTable.CloneMenu(32633)] = 94;
            // This is the first of several assignments for argument 33004, which is also used with
            // 97, 109, 111, 112, 117 and 125. With the indexer each one overwrites the one before,
            // so if CloneMenu returns the same text for the same argument, only 125 survives.
            variableMap[EditorTable.CloneMenu(33004)] = 95;
            variableMap[EditorTable.CloneMenu(38978)] = 96;
            // This second assignment for 33004 replaces the 95 set two lines above. The value 96,
            // set just before it with 38978, is left unchanged.
            variableMap[EditorTable.CloneMenu(33004)] = 97;
            variableMap[EditorTable.CloneMenu(33017)] = 98;
            variableMap[EditorTable.CloneMenu(32725)] = 99;
            variableMap[EditorTable.CloneMenu(33046)] = 100;
            variableMap[EditorTable.CloneMenu(33127)] = 101;
            variableMap[EditorTable.CloneMenu(32924)] = 102;
            variableMap[EditorTable.CloneMenu(32937)] = 103;
            variableMap[EditorTable.CloneMenu(33214)] = 104;
            variableMap[EditorTable.CloneMenu(33144)] = 105;
            variableMap[EditorTable.CloneMenu(34238)] = 106;
            variableMap[EditorTable.CloneMenu(32845)] = 107;
            variableMap[EditorTable.CloneMenu(33446)] = 108;
            // 33004 is assigned again, now with 109. Like the earlier 97, it lasts only until the
            // next assignment for the same argument.
            variableMap[EditorTable.CloneMenu(33004)] = 109;
            variableMap[EditorTable.CloneMenu(34351)] = 110;
            variableMap[EditorTable.CloneMenu(33004)] = 111;
            variableMap[EditorTable.CloneMenu(33004)] = 112;
            variableMap[EditorTable.CloneMenu(32495)] = 113;
            variableMap[EditorTable.CloneMenu(32000)] = 114;
            variableMap[EditorTable.CloneMenu(32793)] = 115;
            variableMap[EditorTable.CloneMenu(33071)] = 116;
            variableMap[EditorTable.CloneMenu(33004)] = 117;
            variableMap[EditorTable.CloneMenu(32911)] = 118;
            variableMap[EditorTable.CloneMenu(33379)] = 119;
            variableMap[EditorTable.CloneMenu(33235)] = 120;
            variableMap[EditorTable.CloneMenu(33599)] = 121;
            variableMap[EditorTable.CloneMenu(34703)] = 122;
            variableMap[EditorTable.CloneMenu(32872)] = 123;
            variableMap[EditorTable.CloneMenu(33524)] = 124;
            // This is the last assignment for 33004, so its key ends up holding 125. The values
            // 95, 97, 109, 111, 112 and 117 can then no longer be reached through that key, which
            // leaves gaps in the set of values the map returns.
            variableMap[EditorTable.CloneMenu(33004)] = 125;
            variableMap[EditorTable.CloneMenu(34816)] = 126;
            variableMap[EditorTable.CloneMenu(34332)] = 127;
            variableMap[EditorTable.CloneMenu(32654)] = 128;
            variableMap[EditorTable.CloneMenu(32675)] = 129;
            variableMap[EditorTable.CloneMenu(32684)] = 130;
            variableMap[EditorTable.CloneMenu(32753)] = 131;
            variableMap[EditorTable.CloneMenu(32718)] = 132;
            variableMap[EditorTable.CloneMenu(33704)] = 133;
            variableMap[EditorTable.CloneMenu(32738)] = 134;
            variableMap[EditorTable.CloneMenu(33289)] = 135;
            variableMap[EditorTable.CloneMenu(33880)] = 136;
            variableMap[EditorTable.CloneMenu(33397)] = 137;
            variableMap[EditorTable.CloneMenu(32818)] = 138;
            variableMap[EditorTable.CloneMenu(33573)] = 139;
            // This repeats argument 32098 from the earlier entry that had 12. Under the same
            // condition, the key now holds 140, and 12 is no longer returned for it.
            variableMap[EditorTable.CloneMenu(32098)] = 140;
            variableMap[EditorTable.CloneMenu(33797)] = 141;
            variableMap[EditorTable.CloneMenu(33246)] = 142;
            variableMap[EditorTable.CloneMenu(33723)] = 143;
            variableMap[EditorTable.CloneMenu(33640)] = 144;
            variableMap[EditorTable.CloneMenu(33774)] = 145;
            variableMap[EditorTable.CloneMenu(33853)] = 146;
            variableMap[EditorTable.CloneMenu(33203)] = 147;
            // Arguments close to each other, such as 33594 here and 33599 with 121, are separate
            // calls with separate values. Nothing in this method links entries whose arguments are
            // near each other.
            variableMap[EditorTable.CloneMenu(33594)] = 148;
            variableMap[EditorTable.CloneMenu(32985)] = 149;
            variableMap[EditorTable.CloneMenu(32956)] = 150;
            variableMap[EditorTable.CloneMenu(33315)] = 151;
            variableMap[EditorTable.CloneMenu(33550)] = 152;
            variableMap[EditorTable.CloneMenu(33451)] = 153;
            variableMap[EditorTable.CloneMenu(33098)] = 154;
            variableMap[EditorTable.CloneMenu(33670)] = 155;
            variableMap[EditorTable.CloneMenu(33625)] = 156;
            variableMap[EditorTable.CloneMenu(33747)] = 157;
            variableMap[EditorTable.CloneMenu(33167)] = 158;
            variableMap[EditorTable.CloneMenu(33954)] = 159;
            variableMap[EditorTable.CloneMenu(33899)] = 160;
            variableMap[EditorTable.CloneMenu(33912)] = 161;
            variableMap[EditorTable.CloneMenu(33978)] = 162;
            variableMap[EditorTable.CloneMenu(33935)] = 163;
            variableMap[EditorTable.CloneMenu(33967)] = 164;
            variableMap[EditorTable.CloneMenu(33392)] = 165;
            variableMap[EditorTable.CloneMenu(33991)] = 166;
            variableMap[EditorTable.CloneMenu(34063)] = 167;
            variableMap[EditorTable.CloneMenu(34008)] = 168;
            variableMap[EditorTable.CloneMenu(34021)] = 169;
            variableMap[EditorTable.CloneMenu(34044)] = 170;
            variableMap[EditorTable.CloneMenu(34131)] = 171;
            variableMap[EditorTable.CloneMenu(34076)] = 172;
            variableMap[EditorTable.CloneMenu(34089)] = 173;
            variableMap[EditorTable.CloneMenu(34112)] = 174;
            // The arguments in this later block are interleaved rather than sorted. Each still
            // gets the next integer, so moving a line would change the value its key maps to.
            variableMap[EditorTable.CloneMenu(33618)] = 175;
            variableMap[EditorTable.CloneMenu(34144)] = 176;
            variableMap[EditorTable.CloneMenu(34212)] = 177;
            variableMap[EditorTable.CloneMenu(34157)] = 178;
            variableMap[EditorTable.CloneMenu(34170)] = 179;
            variableMap[EditorTable.CloneMenu(34225)] = 180;
            variableMap[EditorTable.CloneMenu(34193)] = 181;
            variableMap[EditorTable.CloneMenu(33836)] = 182;
            variableMap[EditorTable.CloneMenu(33433)] = 183;
            variableMap[EditorTable.CloneMenu(34306)] = 184;
            variableMap[EditorTable.CloneMenu(34251)] = 185;
            variableMap[EditorTable.CloneMenu(34264)] = 186;
            variableMap[EditorTable.CloneMenu(34287)] = 187;
            variableMap[EditorTable.CloneMenu(34319)] = 188;
            variableMap[EditorTable.CloneMenu(33659)] = 189;
            variableMap[EditorTable.CloneMenu(33529)] = 190;
            variableMap[EditorTable.CloneMenu(34419)] = 191;
            variableMap[EditorTable.CloneMenu(34364)] = 192;
            variableMap[EditorTable.CloneMenu(34377)] = 193;
            variableMap[EditorTable.CloneMenu(34443)] = 194;
            variableMap[EditorTable.CloneMenu(34400)] = 195;
            variableMap[EditorTable.CloneMenu(34432)] = 196;
            variableMap[EditorTable.CloneMenu(33476)] = 197;
            variableMap[EditorTable.CloneMenu(34456)] = 198;
            // Values keep increasing by exactly one per line, whatever the argument. Inserting an
            // entry in the middle would shift every value after it by one.
            variableMap[EditorTable.CloneMenu(34528)] = 199;
            variableMap[EditorTable.CloneMenu(34473)] = 200;
            variableMap[EditorTable.CloneMenu(34486)] = 201;
            variableMap[EditorTable.CloneMenu(34509)] = 202;
            variableMap[EditorTable.CloneMenu(34596)] = 203;
            variableMap[EditorTable.CloneMenu(34541)] = 204;
            variableMap[EditorTable.CloneMenu(34554)] = 205;
            variableMap[EditorTable.CloneMenu(34577)] = 206;
            variableMap[EditorTable.CloneMenu(33829)] = 207;
            variableMap[EditorTable.CloneMenu(34609)] = 208;
            variableMap[EditorTable.CloneMenu(34677)] = 209;
            variableMap[EditorTable.CloneMenu(34622)] = 210;
            variableMap[EditorTable.CloneMenu(34635)] = 211;
            variableMap[EditorTable.CloneMenu(34690)] = 212;
            variableMap[EditorTable.CloneMenu(34658)] = 213;
            variableMap[EditorTable.CloneMenu(33691)] = 214;
            // Near the end, arguments below the surrounding range, such as 33511 here, appear
            // among higher ones. They are still assigned in order: 215 for this one.
            variableMap[EditorTable.CloneMenu(33511)] = 215;
            variableMap[EditorTable.CloneMenu(34771)] = 216;
            variableMap[EditorTable.CloneMenu(34716)] = 217;
            variableMap[EditorTable.CloneMenu(34729)] = 218;
            variableMap[EditorTable.CloneMenu(34752)] = 219;
            variableMap[EditorTable.CloneMenu(34784)] = 220;
            variableMap[EditorTable.CloneMenu(33736)] = 221;
            // The final entry gives 222, the largest value the map stores. After this line the
            // field holds the complete table until the method runs again and replaces it.
            variableMap[EditorTable.CloneMenu(34797)] = 222;
        }
        #endregion
    }
}
