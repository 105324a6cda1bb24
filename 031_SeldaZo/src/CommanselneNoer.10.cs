/*
 * Builds two static lookup tables from strings to integers. Each maps the string returned by
 * EditorTable.CloneMenu for an integer argument to the position of its statement, counting 0
 * through 222. JoinSolution fills nameInstance and ChangePackage fills containerCount, and both
 * use the same arguments in the same order. So when CloneMenu gives equal strings for equal
 * arguments, the two tables end with equal contents. Each method puts a new Dictionary in its
 * field before adding entries, so lookups find nothing until that method has run.
 */
using System.Collections.Generic;
using System.Resources;
using System.Windows.Media;

using MivaFen;

using WpfDrawingColor = System.Windows.Media.Color;

namespace SeldaZo
{
	partial class CommanselneNoer : SolutionEditor
	{
        /// <summary>
        /// Rebuilds nameInstance from scratch. Each statement stores the next integer in sequence
        /// under the string that CloneMenu returns, so a key's value is the position of its last
        /// statement. Entries are written through the indexer rather than Add, so a key that
        /// appears again overwrites its earlier value instead of throwing. The table can therefore
        /// hold fewer than 223 entries. Calling the method again drops the old dictionary and
        /// builds an equal one, assuming CloneMenu returns the same strings each time.
        /// </summary>
        private static void JoinSolution() {
            // The field is assigned before any entry is added. Any code that reads nameInstance
            // while this method runs sees only the entries added so far. Anything still holding
            // the previous dictionary keeps its old contents, because that dictionary is replaced
            // rather than cleared. The parameterless constructor uses the default string comparer,
            // which is ordinal and case-sensitive. Two keys that differ only in letter case are
            // stored as separate entries.
            nameInstance = new Dictionary<string, int>();
            // Each key is the string CloneMenu returns for the argument, and each value is the
            // statement's position. For example, looking up the string for 31891 gives 0 and the
            // string for 31953 gives 4. If CloneMenu returned null here, the Dictionary indexer
            // would throw ArgumentNullException. The method would stop, leaving nameInstance
            // holding only the entries already written.
            nameInstance[EditorTable.CloneMenu(31891)] = 0;
            nameInstance[EditorTable.CloneMenu(31902)] = 1;
            nameInstance[EditorTable.CloneMenu(31915)] = 2;
            nameInstance[EditorTable.CloneMenu(31932)] = 3;
            nameInstance[EditorTable.CloneMenu(31953)] = 4;
            nameInstance[EditorTable.CloneMenu(31966)] = 5;
            nameInstance[EditorTable.CloneMenu(31981)] = 6;
            nameInstance[EditorTable.CloneMenu(32770)] = 7;
            nameInstance[EditorTable.CloneMenu(32021)] = 8;
            nameInstance[EditorTable.CloneMenu(32040)] = 9;
            nameInstance[EditorTable.CloneMenu(32061)] = 10;
            nameInstance[EditorTable.CloneMenu(32078)] = 11;
            nameInstance[EditorTable.CloneMenu(32087)] = 12;
            // The argument 32098 is used again later with value 140. If CloneMenu gives the same
            // string both times, the later write replaces this one. A lookup of that string then
            // returns 140, not 13.
            nameInstance[EditorTable.CloneMenu(32098)] = 13;
            nameInstance[EditorTable.CloneMenu(32111)] = 14;
            nameInstance[EditorTable.CloneMenu(32124)] = 15;
            nameInstance[EditorTable.CloneMenu(32135)] = 16;
            nameInstance[EditorTable.CloneMenu(32144)] = 17;
            nameInstance[EditorTable.CloneMenu(32151)] = 18;
            nameInstance[EditorTable.CloneMenu(32158)] = 19;
            nameInstance[EditorTable.CloneMenu(32169)] = 20;
            nameInstance[EditorTable.CloneMenu(32178)] = 21;
            nameInstance[EditorTable.CloneMenu(32187)] = 22;
            nameInstance[EditorTable.CloneMenu(32194)] = 23;
            nameInstance[EditorTable.CloneMenu(32205)] = 24;
            nameInstance[EditorTable.CloneMenu(32216)] = 25;
            nameInstance[EditorTable.CloneMenu(32225)] = 26;
            nameInstance[EditorTable.CloneMenu(32236)] = 27;
            nameInstance[EditorTable.CloneMenu(32255)] = 28;
            nameInstance[EditorTable.CloneMenu(32264)] = 29;
            nameInstance[EditorTable.CloneMenu(32275)] = 30;
            nameInstance[EditorTable.CloneMenu(32290)] = 31;
            nameInstance[EditorTable.CloneMenu(32307)] = 32;
            nameInstance[EditorTable.CloneMenu(32312)] = 33;
            nameInstance[EditorTable.CloneMenu(32315)] = 34;
            nameInstance[EditorTable.CloneMenu(32318)] = 35;
            nameInstance[EditorTable.CloneMenu(32321)] = 36;
            nameInstance[EditorTable.CloneMenu(32324)] = 37;
            nameInstance[EditorTable.CloneMenu(32327)] = 38;
            nameInstance[EditorTable.CloneMenu(32330)] = 39;
            // The arguments do not rise steadily; this one and the one given for value 54 are far
            // smaller than their neighbours. Order of arguments has no effect on lookups. The
            // stored value depends only on where the statement sits in the sequence.
            nameInstance[EditorTable.CloneMenu(166)] = 40;
            nameInstance[EditorTable.CloneMenu(32333)] = 41;
            nameInstance[EditorTable.CloneMenu(32336)] = 42;
            nameInstance[EditorTable.CloneMenu(32339)] = 43;
            nameInstance[EditorTable.CloneMenu(32342)] = 44;
            nameInstance[EditorTable.CloneMenu(32345)] = 45;
            nameInstance[EditorTable.CloneMenu(32348)] = 46;
            nameInstance[EditorTable.CloneMenu(32351)] = 47;
            nameInstance[EditorTable.CloneMenu(32354)] = 48;
            nameInstance[EditorTable.CloneMenu(32357)] = 49;
            nameInstance[EditorTable.CloneMenu(32360)] = 50;
            nameInstance[EditorTable.CloneMenu(32363)] = 51;
            nameInstance[EditorTable.CloneMenu(32366)] = 52;
            nameInstance[EditorTable.CloneMenu(32369)] = 53;
            nameInstance[EditorTable.CloneMenu(163)] = 54;
            nameInstance[EditorTable.CloneMenu(32372)] = 55;
            nameInstance[EditorTable.CloneMenu(32375)] = 56;
            nameInstance[EditorTable.CloneMenu(32378)] = 57;
            nameInstance[EditorTable.CloneMenu(32381)] = 58;
            nameInstance[EditorTable.CloneMenu(32384)] = 59;
            nameInstance[EditorTable.CloneMenu(32407)] = 60;
            nameInstance[EditorTable.CloneMenu(32426)] = 61;
            nameInstance[EditorTable.CloneMenu(32451)] = 62;
            nameInstance[EditorTable.CloneMenu(32474)] = 63;
            nameInstance[EditorTable.CloneMenu(33192)] = 64;
            nameInstance[EditorTable.CloneMenu(32514)] = 65;
            nameInstance[EditorTable.CloneMenu(32517)] = 66;
            nameInstance[EditorTable.CloneMenu(32520)] = 67;
            nameInstance[EditorTable.CloneMenu(30634)] = 68;
            nameInstance[EditorTable.CloneMenu(32523)] = 69;
            nameInstance[EditorTable.CloneMenu(32526)] = 70;
            nameInstance[EditorTable.CloneMenu(31032)] = 71;
            nameInstance[EditorTable.CloneMenu(32529)] = 72;
            nameInstance[EditorTable.CloneMenu(32532)] = 73;
            nameInstance[EditorTable.CloneMenu(32535)] = 74;
            nameInstance[EditorTable.CloneMenu(32538)] = 75;
            nameInstance[EditorTable.CloneMenu(32541)] = 76;
            nameInstance[EditorTable.CloneMenu(32544)] = 77;
            nameInstance[EditorTable.CloneMenu(32547)] = 78;
            nameInstance[EditorTable.CloneMenu(32550)] = 79;
            nameInstance[EditorTable.CloneMenu(32553)] = 80;
            nameInstance[EditorTable.CloneMenu(32556)] = 81;
            nameInstance[EditorTable.CloneMenu(32559)] = 82;
            nameInstance[EditorTable.CloneMenu(32562)] = 83;
            nameInstance[EditorTable.CloneMenu(32565)] = 84;
            nameInstance[EditorTable.CloneMenu(32568)] = 85;
            nameInstance[EditorTable.CloneMenu(32571)] = 86;
            nameInstance[EditorTable.CloneMenu(32574)] = 87;
            nameInstance[EditorTable.CloneMenu(32577)] = 88;
            nameInstance[EditorTable.CloneMenu(32580)] = 89;
            nameInstance[EditorTable.CloneMenu(32583)] = 90;
            nameInstance[EditorTable.CloneMenu(32586)] = 91;
            nameInstance[EditorTable.CloneMenu(32605)] = 92;
            nameInstance[EditorTable.CloneMenu(32612)] = 93;
            nameInstance[EditorTable.CloneMenu(32633)] = 94;
            // The argument 33004 is used seven times in this method, with values 95, 97, 109, 111,
            // 112, 117 and 125. With equal strings each time, every write replaces the one before.
            // Traced through, the key holds 95, then 97, 109, 111, 112 and 117, and finally 125
            // after the last of these statements.
            nameInstance[EditorTable.CloneMenu(33004)] = 95;
            // This argument appears once in the sequence. Its string keeps value 96 unless
            // CloneMenu returns the same string for some other argument.
            nameInstance[EditorTable.CloneMenu(38978)] = 96;
            // Second write for argument 33004. It replaces 95 with 97 when the strings match, so
            // 95 cannot be obtained by looking up that string once the method finishes.
            nameInstance[EditorTable.CloneMenu(33004)] = 97;
            nameInstance[EditorTable.CloneMenu(33017)] = 98;
            nameInstance[EditorTable.CloneMenu(32725)] = 99;
            nameInstance[EditorTable.CloneMenu(33046)] = 100;
            nameInstance[EditorTable.CloneMenu(33127)] = 101;
            nameInstance[EditorTable.CloneMenu(32924)] = 102;
            nameInstance[EditorTable.CloneMenu(32937)] = 103;
            nameInstance[EditorTable.CloneMenu(33214)] = 104;
            nameInstance[EditorTable.CloneMenu(33144)] = 105;
            nameInstance[EditorTable.CloneMenu(34238)] = 106;
            nameInstance[EditorTable.CloneMenu(32845)] = 107;
            nameInstance[EditorTable.CloneMenu(33446)] = 108;
            // Third write for argument 33004, replacing 97 with 109 when CloneMenu returns the
            // same string.
            nameInstance[EditorTable.CloneMenu(33004)] = 109;
            nameInstance[EditorTable.CloneMenu(34351)] = 110;
            // Two writes in a row for argument 33004. With matching strings the key passes through
            // 111 and ends this pair at 112.
            nameInstance[EditorTable.CloneMenu(33004)] = 111;
            nameInstance[EditorTable.CloneMenu(33004)] = 112;
            nameInstance[EditorTable.CloneMenu(32495)] = 113;
            nameInstance[EditorTable.CloneMenu(32000)] = 114;
            nameInstance[EditorTable.CloneMenu(32793)] = 115;
            nameInstance[EditorTable.CloneMenu(33071)] = 116;
            // Sixth write for argument 33004. It sets 117, which the write for value 125 further
            // down replaces.
            nameInstance[EditorTable.CloneMenu(33004)] = 117;
            nameInstance[EditorTable.CloneMenu(32911)] = 118;
            nameInstance[EditorTable.CloneMenu(33379)] = 119;
            nameInstance[EditorTable.CloneMenu(33235)] = 120;
            nameInstance[EditorTable.CloneMenu(33599)] = 121;
            nameInstance[EditorTable.CloneMenu(34703)] = 122;
            nameInstance[EditorTable.CloneMenu(32872)] = 123;
            nameInstance[EditorTable.CloneMenu(33524)] = 124;
            // Last write for argument 33004 in this method. With matching strings, the value left
            // in nameInstance for that key is 125.
            nameInstance[EditorTable.CloneMenu(33004)] = 125;
            nameInstance[EditorTable.CloneMenu(34816)] = 126;
            nameInstance[EditorTable.CloneMenu(34332)] = 127;
            nameInstance[EditorTable.CloneMenu(32654)] = 128;
            nameInstance[EditorTable.CloneMenu(32675)] = 129;
            nameInstance[EditorTable.CloneMenu(32684)] = 130;
            nameInstance[EditorTable.CloneMenu(32753)] = 131;
            nameInstance[EditorTable.CloneMenu(32718)] = 132;
            nameInstance[EditorTable.CloneMenu(33704)] = 133;
            nameInstance[EditorTable.CloneMenu(32738)] = 134;
            nameInstance[EditorTable.CloneMenu(33289)] = 135;
            nameInstance[EditorTable.CloneMenu(33880)] = 136;
            nameInstance[EditorTable.CloneMenu(33397)] = 137;
            nameInstance[EditorTable.CloneMenu(32818)] = 138;
            nameInstance[EditorTable.CloneMenu(33573)] = 139;
            // Second use of argument 32098, first given value 13. With equal strings, this write
            // replaces 13 with 140, and 140 is what lookups of that string return afterwards.
            nameInstance[EditorTable.CloneMenu(32098)] = 140;
            nameInstance[EditorTable.CloneMenu(33797)] = 141;
            nameInstance[EditorTable.CloneMenu(33246)] = 142;
            nameInstance[EditorTable.CloneMenu(33723)] = 143;
            nameInstance[EditorTable.CloneMenu(33640)] = 144;
            nameInstance[EditorTable.CloneMenu(33774)] = 145;
            nameInstance[EditorTable.CloneMenu(33853)] = 146;
            nameInstance[EditorTable.CloneMenu(33203)] = 147;
            nameInstance[EditorTable.CloneMenu(33594)] = 148;
            nameInstance[EditorTable.CloneMenu(32985)] = 149;
            nameInstance[EditorTable.CloneMenu(32956)] = 150;
            nameInstance[EditorTable.CloneMenu(33315)] = 151;
            nameInstance[EditorTable.CloneMenu(33550)] = 152;
            nameInstance[EditorTable.CloneMenu(33451)] = 153;
            nameInstance[EditorTable.CloneMenu(33098)] = 154;
            nameInstance[EditorTable.CloneMenu(33670)] = 155;
            nameInstance[EditorTable.CloneMenu(33625)] = 156;
            nameInstance[EditorTable.CloneMenu(33747)] = 157;
            nameInstance[EditorTable.CloneMenu(33167)] = 158;
            nameInstance[EditorTable.CloneMenu(33954)] = 159;
            nameInstance[EditorTable.CloneMenu(33899)] = 160;
            nameInstance[EditorTable.CloneMenu(33912)] = 161;
            nameInstance[EditorTable.CloneMenu(33978)] = 162;
            nameInstance[EditorTable.CloneMenu(33935)] = 163;
            nameInstance[EditorTable.CloneMenu(33967)] = 164;
            nameInstance[EditorTable.CloneMenu(33392)] = 165;
            nameInstance[EditorTable.CloneMenu(33991)] = 166;
            nameInstance[EditorTable.CloneMenu(34063)] = 167;
            nameInstance[EditorTable.CloneMenu(34008)] = 168;
            nameInstance[EditorTable.CloneMenu(34021)] = 169;
            nameInstance[EditorTable.CloneMenu(34044)] = 170;
            nameInstance[EditorTable.CloneMenu(34131)] = 171;
            nameInstance[EditorTable.CloneMenu(34076)] = 172;
            nameInstance[EditorTable.CloneMenu(34089)] = 173;
            nameInstance[EditorTable.CloneMenu(34112)] = 174;
            nameInstance[EditorTable.CloneMenu(33618)] = 175;
            nameInstance[EditorTable.CloneMenu(34144)] = 176;
            nameInstance[EditorTable.CloneMenu(34212)] = 177;
            nameInstance[EditorTable.CloneMenu(34157)] = 178;
            nameInstance[EditorTable.CloneMenu(34170)] = 179;
            nameInstance[EditorTable.CloneMenu(34225)] = 180;
            nameInstance[EditorTable.CloneMenu(34193)] = 181;
            nameInstance[EditorTable.CloneMenu(33836)] = 182;
            nameInstance[EditorTable.CloneMenu(33433)] = 183;
            nameInstance[EditorTable.CloneMenu(34306)] = 184;
            nameInstance[EditorTable.CloneMenu(34251)] = 185;
            nameInstance[EditorTable.CloneMenu(34264)] = 186;
            nameInstance[EditorTable.CloneMenu(34287)] = 187;
            nameInstance[EditorTable.CloneMenu(34319)] = 188;
            nameInstance[EditorTable.CloneMenu(33659)] = 189;
            nameInstance[EditorTable.CloneMenu(33529)] = 190;
            nameInstance[EditorTable.CloneMenu(34419)] = 191;
            nameInstance[EditorTable.CloneMenu(34364)] = 192;
            nameInstance[EditorTable.CloneMenu(34377)] = 193;
            nameInstance[EditorTable.CloneMenu(34443)] = 194;
            nameInstance[EditorTable.CloneMenu(34400)] = 195;
            nameInstance[EditorTable.CloneMenu(34432)] = 196;
            nameInstance[EditorTable.CloneMenu(33476)] = 197;
            nameInstance[EditorTable.CloneMenu(34456)] = 198;
            nameInstance[EditorTable.CloneMenu(34528)] = 199;
            nameInstance[EditorTable.CloneMenu(34473)] = 200;
            nameInstance[EditorTable.CloneMenu(34486)] = 201;
            nameInstance[EditorTable.CloneMenu(34509)] = 202;
            nameInstance[EditorTable.CloneMenu(34596)] = 203;
            nameInstance[EditorTable.CloneMenu(34541)] = 204;
            nameInstance[EditorTable.CloneMenu(34554)] = 205;
            nameInstance[EditorTable.CloneMenu(34577)] = 206;
            nameInstance[EditorTable.CloneMenu(33829)] = 207;
            nameInstance[EditorTable.CloneMenu(34609)] = 208;
            nameInstance[EditorTable.CloneMenu(34677)] = 209;
            nameInstance[EditorTable.CloneMenu(34622)] = 210;
            nameInstance[EditorTable.CloneMenu(34635)] = 211;
            nameInstance[EditorTable.CloneMenu(34690)] = 212;
            nameInstance[EditorTable.CloneMenu(34658)] = 213;
            nameInstance[EditorTable.CloneMenu(33691)] = 214;
            nameInstance[EditorTable.CloneMenu(33511)] = 215;
            nameInstance[EditorTable.CloneMenu(34771)] = 216;
            nameInstance[EditorTable.CloneMenu(34716)] = 217;
            nameInstance[EditorTable.CloneMenu(34729)] = 218;
            nameInstance[EditorTable.CloneMenu(34752)] = 219;
            nameInstance[EditorTable.CloneMenu(34784)] = 220;
            nameInstance[EditorTable.CloneMenu(33736)] = 221;
            // Final statement, giving the highest stored value, 222. Every value written in this
            // method lies between 0 and 222, one per statement. Values lost to overwrites are
            // still counted in the sequence, so the values left in the table have gaps.
            nameInstance[EditorTable.CloneMenu(34797)] = 222;
        }

        /// <summary>
        /// Rebuilds containerCount using the same CloneMenu arguments and the same 0 through 222
        /// values as JoinSolution, statement for statement. The same overwrite rules apply to
        /// repeated keys. Argument 33004 ends at 125 and argument 32098 ends at 140, provided
        /// CloneMenu returns equal strings for equal arguments. Running this method changes only
        /// containerCount and leaves nameInstance untouched.
        /// </summary>
        private static void ChangePackage() {
            // The new dictionary is assigned to containerCount before it is filled. Code reading
            // the field during this call sees a partly built table, and an earlier dictionary
            // object is not cleared. The default comparer is ordinal and case-sensitive, so keys
            // must match the returned strings exactly, letter case included.
            containerCount = new Dictionary<string, int>();
            // As in JoinSolution, the key is CloneMenu's string and the value is the statement's
            // position. For example, the string for 31915 maps to 2. A null string would make the
            // indexer throw ArgumentNullException, stopping the method with containerCount only
            // partly filled.
            containerCount[EditorTable.CloneMenu(31891)] = 0;
            containerCount[EditorTable.CloneMenu(31902)] = 1;
            containerCount[EditorTable.CloneMenu(31915)] = 2;
            containerCount[EditorTable.CloneMenu(31932)] = 3;
            containerCount[EditorTable.CloneMenu(31953)] = 4;
            containerCount[EditorTable.CloneMenu(31966)] = 5;
            containerCount[EditorTable.CloneMenu(31981)] = 6;
            containerCount[EditorTable.CloneMenu(32770)] = 7;
            containerCount[EditorTable.CloneMenu(32021)] = 8;
            containerCount[EditorTable.CloneMenu(32040)] = 9;
            containerCount[EditorTable.CloneMenu(32061)] = 10;
            containerCount[EditorTable.CloneMenu(32078)] = 11;
            containerCount[EditorTable.CloneMenu(32087)] = 12;
            containerCount[EditorTable.CloneMenu(32098)] = 13;
            containerCount[EditorTable.CloneMenu(32111)] = 14;
            containerCount[EditorTable.CloneMenu(32124)] = 15;
            containerCount[EditorTable.CloneMenu(32135)] = 16;
            containerCount[EditorTable.CloneMenu(32144)] = 17;
            containerCount[EditorTable.CloneMenu(32151)] = 18;
            containerCount[EditorTable.CloneMenu(32158)] = 19;
            containerCount[EditorTable.CloneMenu(32169)] = 20;
            containerCount[EditorTable.CloneMenu(32178)] = 21;
            containerCount[EditorTable.CloneMenu(32187)] = 22;
            containerCount[EditorTable.CloneMenu(32194)] = 23;
            containerCount[EditorTable.CloneMenu(32205)] = 24;
            containerCount[EditorTable.CloneMenu(32216)] = 25;
            containerCount[EditorTable.CloneMenu(32225)] = 26;
            containerCount[EditorTable.CloneMenu(32236)] = 27;
            containerCount[EditorTable.CloneMenu(32255)] = 28;
            containerCount[EditorTable.CloneMenu(32264)] = 29;
            containerCount[EditorTable.CloneMenu(32275)] = 30;
            containerCount[EditorTable.CloneMenu(32290)] = 31;
            containerCount[EditorTable.CloneMenu(32307)] = 32;
            containerCount[EditorTable.CloneMenu(32312)] = 33;
            containerCount[EditorTable.CloneMenu(32315)] = 34;
            containerCount[EditorTable.CloneMenu(32318)] = 35;
            containerCount[EditorTable.CloneMenu(32321)] = 36;
            containerCount[EditorTable.CloneMenu(32324)] = 37;
            containerCount[EditorTable.CloneMenu(32327)] = 38;
            containerCount[EditorTable.CloneMenu(32330)] = 39;
            // The arguments here are not in increasing order either. This small argument still
            // takes value 40 because of where the statement falls in the sequence.
            containerCount[EditorTable.CloneMenu(166)] = 40;
            containerCount[EditorTable.CloneMenu(32333)] = 41;
            containerCount[EditorTable.CloneMenu(32336)] = 42;
            containerCount[EditorTable.CloneMenu(32339)] = 43;
            containerCount[EditorTable.CloneMenu(32342)] = 44;
            containerCount[EditorTable.CloneMenu(32345)] = 45;
            containerCount[EditorTable.CloneMenu(32348)] = 46;
            containerCount[EditorTable.CloneMenu(32351)] = 47;
            containerCount[EditorTable.CloneMenu(32354)] = 48;
            containerCount[EditorTable.CloneMenu(32357)] = 49;
            containerCount[EditorTable.CloneMenu(32360)] = 50;
            containerCount[EditorTable.CloneMenu(32363)] = 51;
            containerCount[EditorTable.CloneMenu(32366)] = 52;
            containerCount[EditorTable.CloneMenu(32369)] = 53;
            containerCount[EditorTable.CloneMenu(163)] = 54;
            containerCount[EditorTable.CloneMenu(32372)] = 55;
            containerCount[EditorTable.CloneMenu(32375)] = 56;
            containerCount[EditorTable.CloneMenu(32378)] = 57;
            containerCount[EditorTable.CloneMenu(32381)] = 58;
            containerCount[EditorTable.CloneMenu(32384)] = 59;
            containerCount[EditorTable.CloneMenu(32407)] = 60;
            containerCount[EditorTable.CloneMenu(32426)] = 61;
            containerCount[EditorTable.CloneMenu(32451)] = 62;
            containerCount[EditorTable.CloneMenu(32474)] = 63;
            containerCount[EditorTable.CloneMenu(33192)] = 64;
            containerCount[EditorTable.CloneMenu(32514)] = 65;
            containerCount[EditorTable.CloneMenu(32517)] = 66;
            containerCount[EditorTable.CloneMenu(32520)] = 67;
            containerCount[EditorTable.CloneMenu(30634)] = 68;
            containerCount[EditorTable.CloneMenu(32523)] = 69;
            containerCount[EditorTable.CloneMenu(32526)] = 70;
            containerCount[EditorTable.CloneMenu(31032)] = 71;
            containerCount[EditorTable.CloneMenu(32529)] = 72;
            containerCount[EditorTable.CloneMenu(32532)] = 73;
            containerCount[EditorTable.CloneMenu(32535)] = 74;
            containerCount[EditorTable.CloneMenu(32538)] = 75;
            containerCount[EditorTable.CloneMenu(32541)] = 76;
            containerCount[EditorTable.CloneMenu(32544)] = 77;
            containerCount[EditorTable.CloneMenu(32547)] = 78;
            containerCount[EditorTable.CloneMenu(32550)] = 79;
            containerCount[EditorTable.CloneMenu(32553)] = 80;
            containerCount[EditorTable.CloneMenu(32556)] = 81;
            containerCount[EditorTable.CloneMenu(32559)] = 82;
            containerCount[EditorTable.CloneMenu(32562)] = 83;
            containerCount[EditorTable.CloneMenu(32565)] = 84;
            containerCount[EditorTable.CloneMenu(32568)] = 85;
            containerCount[EditorTable.CloneMenu(32571)] = 86;
            containerCount[EditorTable.CloneMenu(32574)] = 87;
            containerCount[EditorTable.CloneMenu(32577)] = 88;
            containerCount[EditorTable.CloneMenu(32580)] = 89;
            containerCount[EditorTable.CloneMenu(32583)] = 90;
            containerCount[EditorTable.CloneMenu(32586)] = 91;
            containerCount[EditorTable.CloneMenu(32605)] = 92;
            containerCount[EditorTable.CloneMenu(32612)] = 93;
            containerCount[EditorTable.CloneMenu(32633)] = 94;
            // First of the seven writes for argument 33004. With equal strings, they move the key
            // through 95, 97, 109, 111, 112 and 117 and leave it at 125.
            containerCount[EditorTable.CloneMenu(33004)] = 95;
            containerCount[EditorTable.CloneMenu(38978)] = 96;
            // This write replaces 95 with 97 when CloneMenu repeats the string. 95 is therefore
            // not a value that can be looked up from containerCount after the method returns.
            containerCount[EditorTable.CloneMenu(33004)] = 97;
            containerCount[EditorTable.CloneMenu(33017)] = 98;
            containerCount[EditorTable.CloneMenu(32725)] = 99;
            containerCount[EditorTable.CloneMenu(33046)] = 100;
            containerCount[EditorTable.CloneMenu(33127)] = 101;
            containerCount[EditorTable.CloneMenu(32924)] = 102;
            containerCount[EditorTable.CloneMenu(32937)] = 103;
            containerCount[EditorTable.CloneMenu(33214)] = 104;
            containerCount[EditorTable.CloneMenu(33144)] = 105;
            containerCount[EditorTable.CloneMenu(34238)] = 106;
            containerCount[EditorTable.CloneMenu(32845)] = 107;
            containerCount[EditorTable.CloneMenu(33446)] = 108;
            containerCount[EditorTable.CloneMenu(33004)] = 109;
            containerCount[EditorTable.CloneMenu(34351)] = 110;
            containerCount[EditorTable.CloneMenu(33004)] = 111;
            containerCount[EditorTable.CloneMenu(33004)] = 112;
            containerCount[EditorTable.CloneMenu(32495)] = 113;
            containerCount[EditorTable.CloneMenu(32000)] = 114;
            containerCount[EditorTable.CloneMenu(32793)] = 115;
            containerCount[EditorTable.CloneMenu(33071)] = 116;
            containerCount[EditorTable.CloneMenu(33004)] = 117;
            containerCount[EditorTable.CloneMenu(32911)] = 118;
            containerCount[EditorTable.CloneMenu(33379)] = 119;
            containerCount[EditorTable.CloneMenu(33235)] = 120;
            containerCount[EditorTable.CloneMenu(33599)] = 121;
            containerCount[EditorTable.CloneMenu(34703)] = 122;
            containerCount[EditorTable.CloneMenu(32872)] = 123;
            containerCount[EditorTable.CloneMenu(33524)] = 124;
            // Final write for argument 33004 in this method, so 125 is the value left under that
            // key when the strings match.
            containerCount[EditorTable.CloneMenu(33004)] = 125;
            containerCount[EditorTable.CloneMenu(34816)] = 126;
            containerCount[EditorTable.CloneMenu(34332)] = 127;
            containerCount[EditorTable.CloneMenu(32654)] = 128;
            containerCount[EditorTable.CloneMenu(32675)] = 129;
            containerCount[EditorTable.CloneMenu(32684)] = 130;
            containerCount[EditorTable.CloneMenu(32753)] = 131;
            containerCount[EditorTable.CloneMenu(32718)] = 132;
            containerCount[EditorTable.CloneMenu(33704)] = 133;
            containerCount[EditorTable.CloneMenu(32738)] = 134;
            containerCount[EditorTable.CloneMenu(33289)] = 135;
            containerCount[EditorTable.CloneMenu(33880)] = 136;
            containerCount[EditorTable.CloneMenu(33397)] = 137;
            containerCount[EditorTable.CloneMenu(32818)] = 138;
            containerCount[EditorTable.CloneMenu(33573)] = 139;
            // Repeat of argument 32098, which was given 13 earlier in this method. With an equal
            // string, this replaces 13 with 140, matching the value nameInstance ends with for the
            // same key.
            containerCount[EditorTable.CloneMenu(32098)] = 140;
            containerCount[EditorTable.CloneMenu(33797)] = 141;
            containerCount[EditorTable.CloneMenu(33246)] = 142;
            containerCount[EditorTable.CloneMenu(33723)] = 143;
            containerCount[EditorTable.CloneMenu(33640)] = 144;
            containerCount[EditorTable.CloneMenu(33774)] = 145;
            containerCount[EditorTable.CloneMenu(33853)] = 146;
            containerCount[EditorTable.CloneMenu(33203)] = 147;
            containerCount[EditorTable.CloneMenu(33594)] = 148;
            containerCount[EditorTable.CloneMenu(32985)] = 149;
            containerCount[EditorTable.CloneMenu(32956)] = 150;
            containerCount[EditorTable.CloneMenu(33315)] = 151;
            containerCount[EditorTable.CloneMenu(33550)] = 152;
            containerCount[EditorTable.CloneMenu(33451)] = 153;
            containerCount[EditorTable.CloneMenu(33098)] = 154;
            containerCount[EditorTable.CloneMenu(33670)] = 155;
            containerCount[EditorTable.CloneMenu(33625)] = 156;
            containerCount[EditorTable.CloneMenu(33747)] = 157;
            containerCount[EditorTable.CloneMenu(33167)] = 158;
            containerCount[EditorTable.CloneMenu(33954)] = 159;
            containerCount[EditorTable.CloneMenu(33899)] = 160;
            containerCount[EditorTable.CloneMenu(33912)] = 161;
            containerCount[EditorTable.CloneMenu(33978)] = 162;
            containerCount[EditorTable.CloneMenu(33935)] = 163;
            containerCount[EditorTable.CloneMenu(33967)] = 164;
            containerCount[EditorTable.CloneMenu(33392)] = 165;
            containerCount[EditorTable.CloneMenu(33991)] = 166;
            containerCount[EditorTable.CloneMenu(34063)] = 167;
            containerCount[EditorTable.CloneMenu(34008)] = 168;
            containerCount[EditorTable.CloneMenu(34021)] = 169;
            containerCount[EditorTable.CloneMenu(34044)] = 170;
            containerCount[EditorTable.CloneMenu(34131)] = 171;
            containerCount[EditorTable.CloneMenu(34076)] = 172;
            containerCount[EditorTable.CloneMenu(34089)] = 173;
            containerCount[EditorTable.CloneMenu(34112)] = 174;
            containerCount[EditorTable.CloneMenu(33618)] = 175;
            containerCount[EditorTable.CloneMenu(34144)] = 176;
            containerCount[EditorTable.CloneMenu(34212)] = 177;
            containerCount[EditorTable.CloneMenu(34157)] = 178;
            containerCount[EditorTable.CloneMenu(34170)] = 179;
            containerCount[EditorTable.CloneMenu(34225)] = 180;
            containerCount[EditorTable.CloneMenu(34193)] = 181;
            containerCount[EditorTable.CloneMenu(33836)] = 182;
            containerCount[EditorTable.CloneMenu(33433)] = 183;
            containerCount[EditorTable.CloneMenu(34306)] = 184;
            containerCount[EditorTable.CloneMenu(34251)] = 185;
            containerCount[EditorTable.CloneMenu(34264)] = 186;
            containerCount[EditorTable.CloneMenu(34287)] = 187;
            containerCount[EditorTable.CloneMenu(34319)] = 188;
            containerCount[EditorTable.CloneMenu(33659)] = 189;
            containerCount[EditorTable.CloneMenu(33529)] = 190;
            containerCount[EditorTable.CloneMenu(34419)] = 191;
            containerCount[EditorTable.CloneMenu(34364)] = 192;
            containerCount[EditorTable.CloneMenu(34377)] = 193;
            containerCount[EditorTable.CloneMenu(34443)] = 194;
            containerCount[EditorTable.CloneMenu(34400)] = 195;
            containerCount[EditorTable.CloneMenu(34432)] = 196;
            containerCount[EditorTable.CloneMenu(33476)] = 197;
            containerCount[EditorTable.CloneMenu(34456)] = 198;
            containerCount[EditorTable.CloneMenu(34528)] = 199;
            containerCount[EditorTable.CloneMenu(34473)] = 200;
            containerCount[EditorTable.CloneMenu(34486)] = 201;
            containerCount[EditorTable.CloneMenu(34509)] = 202;
            containerCount[EditorTable.CloneMenu(34596)] = 203;
            containerCount[EditorTable.CloneMenu(34541)] = 204;
            containerCount[EditorTable.CloneMenu(34554)] = 205;
            containerCount[EditorTable.CloneMenu(34577)] = 206;
            containerCount[EditorTable.CloneMenu(33829)] = 207;
            containerCount[EditorTable.CloneMenu(34609)] = 208;
            containerCount[EditorTable.CloneMenu(34677)] = 209;
            containerCount[EditorTable.CloneMenu(34622)] = 210;
            containerCount[EditorTable.CloneMenu(34635)] = 211;
            containerCount[EditorTable.CloneMenu(34690)] = 212;
            containerCount[EditorTable.CloneMenu(34658)] = 213;
            containerCount[EditorTable.CloneMenu(33691)] = 214;
            containerCount[EditorTable.CloneMenu(33511)] = 215;
            containerCount[EditorTable.CloneMenu(34771)] = 216;
            containerCount[EditorTable.CloneMenu(34716)] = 217;
            containerCount[EditorTable.CloneMenu(34729)] = 218;
            containerCount[EditorTable.CloneMenu(34752)] = 219;
            containerCount[EditorTable.CloneMenu(34784)] = 220;
            containerCount[EditorTable.CloneMenu(33736)] = 221;
            // Last entry, value 222, the largest stored in containerCount. The table can hold
            // fewer entries than the 223 statements because repeated keys overwrite earlier ones.
            containerCount[EditorTable.CloneMenu(34797)] = 222;
        }
	}
}
