/*
 * Builds two static tables that map strings to consecutive positions 0 through 222, and exposes an
 * array of OtfEncodingRecordTable through an overridden CopyDomain property. Each key is the
 * string that Network.RemoveMethod returns for a given integer. JoinPartition fills previousWindow
 * and EnableOptions fills sessionHandle, passing the same arguments in the same order, so the two
 * dictionaries end up with equal key-to-position pairs but remain separate objects. Both methods
 * start by assigning a new dictionary, so a repeated call rebuilds its table rather than extending
 * it. Both are private static, so they can only be invoked from inside SelectionSet, and the
 * fields they fill are shared by every instance.
 */
namespace SeldaZo
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using MivaFen.Graphics.Fonts.Otf;

    internal partial class SelectionSet: MethodManager
    {
        /// <summary>
        /// Fills previousWindow with 223 indexer writes whose values run from 0 to 222 in source
        /// order, keyed by the string Network.RemoveMethod returns for each integer. The indexer
        /// replaces an existing entry instead of throwing as Dictionary.Add would, so a key that
        /// appears more than once keeps only its last position. Several arguments repeat: 33004 is
        /// passed seven times and 32098 twice, which makes seven extra writes. If RemoveMethod
        /// returns the same string for the same argument, the table ends with at most 216 keys.
        /// </summary>
        private static void JoinPartition()
        {
            // The new dictionary is stored in the static field before any entry is written, so
            // earlier contents are dropped rather than merged, and a reader still holding the old
            // object keeps seeing the old contents. The field already points at the new
            // dictionary, so an exception partway through, whether from RemoveMethod or from the
            // indexer, leaves previousWindow holding only the entries written up to that point. No
            // comparer is passed, so keys match by exact, case-sensitive ordinal string equality.
            previousWindow = new Dictionary<string, int>();
            // Positions start at 0 and rise by one per line, so every stored value lies between 0
            // and 222. If RemoveMethod returns null for an argument, the indexer throws
            // ArgumentNullException at that line, because Dictionary does not accept null keys.
            previousWindow[Network.RemoveMethod(31891)] = 0;
            previousWindow[Network.RemoveMethod(31902)] = 1;
            previousWindow[Network.RemoveMethod(31915)] = 2;
            previousWindow[Network.RemoveMethod(31932)] = 3;
            previousWindow[Network.RemoveMethod(31953)] = 4;
            previousWindow[Network.RemoveMethod(31966)] = 5;
            previousWindow[Network.RemoveMethod(31981)] = 6;
            // The arguments do not rise in step with the positions: 32770 lies outside the span of
            // its neighbours 31981 and 32021, yet it receives 7. A value depends only on where its
            // line sits in the sequence, not on the size of its argument. Each position is a
            // literal, so inserting a line means renumbering every later line by hand; otherwise
            // two lines share a value.
            previousWindow[Network.RemoveMethod(32770)] = 7;
            previousWindow[Network.RemoveMethod(32021)] = 8;
            previousWindow[Network.RemoveMethod(32040)] = 9;
            previousWindow[Network.RemoveMethod(32061)] = 10;
            previousWindow[Network.RemoveMethod(32078)] = 11;
            previousWindow[Network.RemoveMethod(32087)] = 12;
            previousWindow[Network.RemoveMethod(32098)] = 13;
            previousWindow[Network.RemoveMethod(32111)] = 14;
            previousWindow[Network.RemoveMethod(32124)] = 15;
            previousWindow[Network.RemoveMethod(32135)] = 16;
            previousWindow[Network.RemoveMethod(32144)] = 17;
            previousWindow[Network.RemoveMethod(32151)] = 18;
            previousWindow[Network.RemoveMethod(32158)] = 19;
            previousWindow[Network.RemoveMethod(32169)] = 20;
            previousWindow[Network.RemoveMethod(32178)] = 21;
            previousWindow[Network.RemoveMethod(32187)] = 22;
            previousWindow[Network.RemoveMethod(32194)] = 23;
            previousWindow[Network.RemoveMethod(32205)] = 24;
            previousWindow[Network.RemoveMethod(32216)] = 25;
            previousWindow[Network.RemoveMethod(32225)] = 26;
            previousWindow[Network.RemoveMethod(32236)] = 27;
            previousWindow[Network.RemoveMethod(32255)] = 28;
            previousWindow[Network.RemoveMethod(32264)] = 29;
            previousWindow[Network.RemoveMethod(32275)] = 30;
            previousWindow[Network.RemoveMethod(32290)] = 31;
            previousWindow[Network.RemoveMethod(32307)] = 32;
            previousWindow[Network.RemoveMethod(32312)] = 33;
            previousWindow[Network.RemoveMethod(32315)] = 34;
            previousWindow[Network.RemoveMethod(32318)] = 35;
            previousWindow[Network.RemoveMethod(32321)] = 36;
            previousWindow[Network.RemoveMethod(32324)] = 37;
            previousWindow[Network.RemoveMethod(32327)] = 38;
            previousWindow[Network.RemoveMethod(32330)] = 39;
            // Small arguments such as 166 here and 163 at position 54 go through the same call as
            // the five-digit ones. Nothing in this method treats them differently, and each simply
            // takes the next position in line.
            previousWindow[Network.RemoveMethod(166)] = 40;
            previousWindow[Network.RemoveMethod(32333)] = 41;
            previousWindow[Network.RemoveMethod(32336)] = 42;
            previousWindow[Network.RemoveMethod(32339)] = 43;
            previousWindow[Network.RemoveMethod(32342)] = 44;
            previousWindow[Network.RemoveMethod(32345)] = 45;
            previousWindow[Network.RemoveMethod(32348)] = 46;
            previousWindow[Network.RemoveMethod(32351)] = 47;
            previousWindow[Network.RemoveMethod(32354)] = 48;
            previousWindow[Network.RemoveMethod(32357)] = 49;
            previousWindow[Network.RemoveMethod(32360)] = 50;
            previousWindow[Network.RemoveMethod(32363)] = 51;
            previousWindow[Network.RemoveMethod(32366)] = 52;
            previousWindow[Network.RemoveMethod(32369)] = 53;
            previousWindow[Network.RemoveMethod(163)] = 54;
            previousWindow[Network.RemoveMethod(32372)] = 55;
            previousWindow[Network.RemoveMethod(32375)] = 56;
            previousWindow[Network.RemoveMethod(32378)] = 57;
            previousWindow[Network.RemoveMethod(32381)] = 58;
            previousWindow[Network.RemoveMethod(32384)] = 59;
            previousWindow[Network.RemoveMethod(32407)] = 60;
            previousWindow[Network.RemoveMethod(32426)] = 61;
            previousWindow[Network.RemoveMethod(32451)] = 62;
            previousWindow[Network.RemoveMethod(32474)] = 63;
            previousWindow[Network.RemoveMethod(33192)] = 64;
            previousWindow[Network.RemoveMethod(32514)] = 65;
            previousWindow[Network.RemoveMethod(32517)] = 66;
            previousWindow[Network.RemoveMethod(32520)] = 67;
            previousWindow[Network.RemoveMethod(30634)] = 68;
            previousWindow[Network.RemoveMethod(32523)] = 69;
            previousWindow[Network.RemoveMethod(32526)] = 70;
            previousWindow[Network.RemoveMethod(31032)] = 71;
            previousWindow[Network.RemoveMethod(32529)] = 72;
            previousWindow[Network.RemoveMethod(32532)] = 73;
            previousWindow[Network.RemoveMethod(32535)] = 74;
            previousWindow[Network.RemoveMethod(32538)] = 75;
            previousWindow[Network.RemoveMethod(32541)] = 76;
            previousWindow[Network.RemoveMethod(32544)] = 77;
            previousWindow[Network.RemoveMethod(32547)] = 78;
            previousWindow[Network.RemoveMethod(32550)] = 79;
            previousWindow[Network.RemoveMethod(32553)] = 80;
            previousWindow[Network.RemoveMethod(32556)] = 81;
            previousWindow[Network.RemoveMethod(32559)] = 82;
            previousWindow[Network.RemoveMethod(32562)] = 83;
            previousWindow[Network.RemoveMethod(32565)] = 84;
            previousWindow[Network.RemoveMethod(32568)] = 85;
            previousWindow[Network.RemoveMethod(32571)] = 86;
            previousWindow[Network.RemoveMethod(32574)] = 87;
            previousWindow[Network.RemoveMethod(32577)] = 88;
            previousWindow[Network.RemoveMethod(32580)] = 89;
            previousWindow[Network.RemoveMethod(32583)] = 90;
            previousWindow[Network.RemoveMethod(32586)] = 91;
            previousWindow[Network.RemoveMethod(32605)] = 92;
            previousWindow[Network.RemoveMethod(32612)] = 93;
            previousWindow[Network.RemoveMethod(32633)] = 94;
            // RemoveMethod(33004) is written here with 95 and again with 97, 109, 111, 112, 117
            // and finally 125. Each write replaces the one before, so if the calls return equal
            // strings, only 125 survives. Positions 95, 97, 109, 111, 112 and 117 then belong to
            // no key, so code that searches the values for those numbers, or expects 223 distinct
            // keys, will not find them.
            previousWindow[Network.RemoveMethod(33004)] = 95;
            previousWindow[Network.RemoveMethod(38978)] = 96;
            previousWindow[Network.RemoveMethod(33004)] = 97;
            previousWindow[Network.RemoveMethod(33017)] = 98;
            previousWindow[Network.RemoveMethod(32725)] = 99;
            previousWindow[Network.RemoveMethod(33046)] = 100;
            previousWindow[Network.RemoveMethod(33127)] = 101;
            previousWindow[Network.RemoveMethod(32924)] = 102;
            previousWindow[Network.RemoveMethod(32937)] = 103;
            previousWindow[Network.RemoveMethod(33214)] = 104;
            previousWindow[Network.RemoveMethod(33144)] = 105;
            previousWindow[Network.RemoveMethod(34238)] = 106;
            previousWindow[Network.RemoveMethod(32845)] = 107;
            previousWindow[Network.RemoveMethod(33446)] = 108;
            previousWindow[Network.RemoveMethod(33004)] = 109;
            previousWindow[Network.RemoveMethod(34351)] = 110;
            previousWindow[Network.RemoveMethod(33004)] = 111;
            previousWindow[Network.RemoveMethod(33004)] = 112;
            previousWindow[Network.RemoveMethod(32495)] = 113;
            previousWindow[Network.RemoveMethod(32000)] = 114;
            previousWindow[Network.RemoveMethod(32793)] = 115;
            previousWindow[Network.RemoveMethod(33071)] = 116;
            previousWindow[Network.RemoveMethod(33004)] = 117;
            previousWindow[Network.RemoveMethod(32911)] = 118;
            previousWindow[Network.RemoveMethod(33379)] = 119;
            previousWindow[Network.RemoveMethod(33235)] = 120;
            previousWindow[Network.RemoveMethod(33599)] = 121;
            previousWindow[Network.RemoveMethod(34703)] = 122;
            previousWindow[Network.RemoveMethod(32872)] = 123;
            previousWindow[Network.RemoveMethod(33524)] = 124;
            // This is the last write for 33004, so its 125 is what a lookup of that string
            // returns. Deleting this line would not remove the key; the earlier write with 117
            // would become the surviving value.
            previousWindow[Network.RemoveMethod(33004)] = 125;
            previousWindow[Network.RemoveMethod(34816)] = 126;
            previousWindow[Network.RemoveMethod(34332)] = 127;
            previousWindow[Network.RemoveMethod(32654)] = 128;
            previousWindow[Network.RemoveMethod(32675)] = 129;
            previousWindow[Network.RemoveMethod(32684)] = 130;
            previousWindow[Network.RemoveMethod(32753)] = 131;
            previousWindow[Network.RemoveMethod(32718)] = 132;
            previousWindow[Network.RemoveMethod(33704)] = 133;
            previousWindow[Network.RemoveMethod(32738)] = 134;
            previousWindow[Network.RemoveMethod(33289)] = 135;
            previousWindow[Network.RemoveMethod(33880)] = 136;
            previousWindow[Network.RemoveMethod(33397)] = 137;
            previousWindow[Network.RemoveMethod(32818)] = 138;
            previousWindow[Network.RemoveMethod(33573)] = 139;
            // The argument 32098 was already written with 13 near the start. This later write
            // replaces it, so a lookup returns 140 and no key is left holding 13, assuming both
            // calls yield the same string. Swapping the two lines would reverse that result,
            // leaving 13 and losing 140.
            previousWindow[Network.RemoveMethod(32098)] = 140;
            previousWindow[Network.RemoveMethod(33797)] = 141;
            previousWindow[Network.RemoveMethod(33246)] = 142;
            previousWindow[Network.RemoveMethod(33723)] = 143;
            previousWindow[Network.RemoveMethod(33640)] = 144;
            previousWindow[Network.RemoveMethod(33774)] = 145;
            previousWindow[Network.RemoveMethod(33853)] = 146;
            previousWindow[Network.RemoveMethod(33203)] = 147;
            previousWindow[Network.RemoveMethod(33594)] = 148;
            previousWindow[Network.RemoveMethod(32985)] = 149;
            previousWindow[Network.RemoveMethod(32956)] = 150;
            previousWindow[Network.RemoveMethod(33315)] = 151;
            previousWindow[Network.RemoveMethod(33550)] = 152;
            previousWindow[Network.RemoveMethod(33451)] = 153;
            previousWindow[Network.RemoveMethod(33098)] = 154;
            previousWindow[Network.RemoveMethod(33670)] = 155;
            previousWindow[Network.RemoveMethod(33625)] = 156;
            previousWindow[Network.RemoveMethod(33747)] = 157;
            previousWindow[Network.RemoveMethod(33167)] = 158;
            previousWindow[Network.RemoveMethod(33954)] = 159;
            previousWindow[Network.RemoveMethod(33899)] = 160;
            previousWindow[Network.RemoveMethod(33912)] = 161;
            previousWindow[Network.RemoveMethod(33978)] = 162;
            previousWindow[Network.RemoveMethod(33935)] = 163;
            previousWindow[Network.RemoveMethod(33967)] = 164;
            previousWindow[Network.RemoveMethod(33392)] = 165;
            previousWindow[Network.RemoveMethod(33991)] = 166;
            previousWindow[Network.RemoveMethod(34063)] = 167;
            previousWindow[Network.RemoveMethod(34008)] = 168;
            previousWindow[Network.RemoveMethod(34021)] = 169;
            previousWindow[Network.RemoveMethod(34044)] = 170;
            previousWindow[Network.RemoveMethod(34131)] = 171;
            previousWindow[Network.RemoveMethod(34076)] = 172;
            previousWindow[Network.RemoveMethod(34089)] = 173;
            previousWindow[Network.RemoveMethod(34112)] = 174;
            previousWindow[Network.RemoveMethod(33618)] = 175;
            previousWindow[Network.RemoveMethod(34144)] = 176;
            previousWindow[Network.RemoveMethod(34212)] = 177;
            previousWindow[Network.RemoveMethod(34157)] = 178;
            previousWindow[Network.RemoveMethod(34170)] = 179;
            previousWindow[Network.RemoveMethod(34225)] = 180;
            previousWindow[Network.RemoveMethod(34193)] = 181;
            previousWindow[Network.RemoveMethod(33836)] = 182;
            previousWindow[Network.RemoveMethod(33433)] = 183;
            previousWindow[Network.RemoveMethod(34306)] = 184;
            previousWindow[Network.RemoveMethod(34251)] = 185;
            previousWindow[Network.RemoveMethod(34264)] = 186;
            previousWindow[Network.RemoveMethod(34287)] = 187;
            previousWindow[Network.RemoveMethod(34319)] = 188;
            previousWindow[Network.RemoveMethod(33659)] = 189;
            previousWindow[Network.RemoveMethod(33529)] = 190;
            previousWindow[Network.RemoveMethod(34419)] = 191;
            previousWindow[Network.RemoveMethod(34364)] = 192;
            previousWindow[Network.RemoveMethod(34377)] = 193;
            previousWindow[Network.RemoveMethod(34443)] = 194;
            previousWindow[Network.RemoveMethod(34400)] = 195;
            previousWindow[Network.RemoveMethod(34432)] = 196;
            previousWindow[Network.RemoveMethod(33476)] = 197;
            previousWindow[Network.RemoveMethod(34456)] = 198;
            previousWindow[Network.RemoveMethod(34528)] = 199;
            previousWindow[Network.RemoveMethod(34473)] = 200;
            previousWindow[Network.RemoveMethod(34486)] = 201;
            previousWindow[Network.RemoveMethod(34509)] = 202;
            previousWindow[Network.RemoveMethod(34596)] = 203;
            previousWindow[Network.RemoveMethod(34541)] = 204;
            previousWindow[Network.RemoveMethod(34554)] = 205;
            previousWindow[Network.RemoveMethod(34577)] = 206;
            previousWindow[Network.RemoveMethod(33829)] = 207;
            previousWindow[Network.RemoveMethod(34609)] = 208;
            previousWindow[Network.RemoveMethod(34677)] = 209;
            previousWindow[Network.RemoveMethod(34622)] = 210;
            previousWindow[Network.RemoveMethod(34635)] = 211;
            previousWindow[Network.RemoveMethod(34690)] = 212;
            previousWindow[Network.RemoveMethod(34658)] = 213;
            previousWindow[Network.RemoveMethod(33691)] = 214;
            previousWindow[Network.RemoveMethod(33511)] = 215;
            previousWindow[Network.RemoveMethod(34771)] = 216;
            previousWindow[Network.RemoveMethod(34716)] = 217;
            previousWindow[Network.RemoveMethod(34729)] = 218;
            previousWindow[Network.RemoveMethod(34752)] = 219;
            previousWindow[Network.RemoveMethod(34784)] = 220;
            previousWindow[Network.RemoveMethod(33736)] = 221;
            // This final write gives 222, the highest value in previousWindow. A new entry
            // appended after it would take 223, and EnableOptions needs the same line at the same
            // place if the two tables are to keep equal contents.
            previousWindow[Network.RemoveMethod(34797)] = 222;
        }

        /// <summary>
        /// Builds sessionHandle from exactly the argument sequence and positions that JoinPartition
        /// uses for previousWindow. The two dictionaries hold equal pairs, but they are distinct
        /// objects, so changing one afterwards leaves the other as built. The duplicate-key rule
        /// applies here the same way, with the last write for each repeated argument deciding its
        /// value.
        /// </summary>
        private static void EnableOptions()
        {
            // Replacing the field up front means that entries other code added to sessionHandle
            // after an earlier call are lost on a rebuild. As with previousWindow, a failure
            // midway leaves the field pointing at a partially filled table with ordinal,
            // case-sensitive keys.
            sessionHandle = new Dictionary<string, int>();
            // Each line here pairs with the line of the same value in JoinPartition. Editing one
            // sequence without the other makes previousWindow and sessionHandle return different
            // positions for that key, or lets a key exist in one table but not the other.
            sessionHandle[Network.RemoveMethod(31891)] = 0;
            sessionHandle[Network.RemoveMethod(31902)] = 1;
            sessionHandle[Network.RemoveMethod(31915)] = 2;
            sessionHandle[Network.RemoveMethod(31932)] = 3;
            sessionHandle[Network.RemoveMethod(31953)] = 4;
            sessionHandle[Network.RemoveMethod(31966)] = 5;
            sessionHandle[Network.RemoveMethod(31981)] = 6;
            sessionHandle[Network.RemoveMethod(32770)] = 7;
            sessionHandle[Network.RemoveMethod(32021)] = 8;
            sessionHandle[Network.RemoveMethod(32040)] = 9;
            sessionHandle[Network.RemoveMethod(32061)] = 10;
            sessionHandle[Network.RemoveMethod(32078)] = 11;
            sessionHandle[Network.RemoveMethod(32087)] = 12;
            sessionHandle[Network.RemoveMethod(32098)] = 13;
            sessionHandle[Network.RemoveMethod(32111)] = 14;
            sessionHandle[Network.RemoveMethod(32124)] = 15;
            sessionHandle[Network.RemoveMethod(32135)] = 16;
            sessionHandle[Network.RemoveMethod(32144)] = 17;
            sessionHandle[Network.RemoveMethod(32151)] = 18;
            sessionHandle[Network.RemoveMethod(32158)] = 19;
            sessionHandle[Network.RemoveMethod(32169)] = 20;
            sessionHandle[Network.RemoveMethod(32178)] = 21;
            sessionHandle[Network.RemoveMethod(32187)] = 22;
            sessionHandle[Network.RemoveMethod(32194)] = 23;
            sessionHandle[Network.RemoveMethod(32205)] = 24;
            sessionHandle[Network.RemoveMethod(32216)] = 25;
            sessionHandle[Network.RemoveMethod(32225)] = 26;
            sessionHandle[Network.RemoveMethod(32236)] = 27;
            sessionHandle[Network.RemoveMethod(32255)] = 28;
            sessionHandle[Network.RemoveMethod(32264)] = 29;
            sessionHandle[Network.RemoveMethod(32275)] = 30;
            sessionHandle[Network.RemoveMethod(32290)] = 31;
            sessionHandle[Network.RemoveMethod(32307)] = 32;
            sessionHandle[Network.RemoveMethod(32312)] = 33;
            sessionHandle[Network.RemoveMethod(32315)] = 34;
            sessionHandle[Network.RemoveMethod(32318)] = 35;
            sessionHandle[Network.RemoveMethod(32321)] = 36;
            sessionHandle[Network.RemoveMethod(32324)] = 37;
            sessionHandle[Network.RemoveMethod(32327)] = 38;
            sessionHandle[Network.RemoveMethod(32330)] = 39;
            sessionHandle[Network.RemoveMethod(166)] = 40;
            sessionHandle[Network.RemoveMethod(32333)] = 41;
            sessionHandle[Network.RemoveMethod(32336)] = 42;
            sessionHandle[Network.RemoveMethod(32339)] = 43;
            sessionHandle[Network.RemoveMethod(32342)] = 44;
            sessionHandle[Network.RemoveMethod(32345)] = 45;
            sessionHandle[Network.RemoveMethod(32348)] = 46;
            sessionHandle[Network.RemoveMethod(32351)] = 47;
            sessionHandle[Network.RemoveMethod(32354)] = 48;
            sessionHandle[Network.RemoveMethod(32357)] = 49;
            sessionHandle[Network.RemoveMethod(32360)] = 50;
            sessionHandle[Network.RemoveMethod(32363)] = 51;
            sessionHandle[Network.RemoveMethod(32366)] = 52;
            sessionHandle[Network.RemoveMethod(32369)] = 53;
            sessionHandle[Network.RemoveMethod(163)] = 54;
            sessionHandle[Network.RemoveMethod(32372)] = 55;
            sessionHandle[Network.RemoveMethod(32375)] = 56;
            sessionHandle[Network.RemoveMethod(32378)] = 57;
            sessionHandle[Network.RemoveMethod(32381)] = 58;
            sessionHandle[Network.RemoveMethod(32384)] = 59;
            sessionHandle[Network.RemoveMethod(32407)] = 60;
            sessionHandle[Network.RemoveMethod(32426)] = 61;
            sessionHandle[Network.RemoveMethod(32451)] = 62;
            sessionHandle[Network.RemoveMethod(32474)] = 63;
            sessionHandle[Network.RemoveMethod(33192)] = 64;
            sessionHandle[Network.RemoveMethod(32514)] = 65;
            sessionHandle[Network.RemoveMethod(32517)] = 66;
            sessionHandle[Network.RemoveMethod(32520)] = 67;
            sessionHandle[Network.RemoveMethod(30634)] = 68;
            sessionHandle[Network.RemoveMethod(32523)] = 69;
            sessionHandle[Network.RemoveMethod(32526)] = 70;
            sessionHandle[Network.RemoveMethod(31032)] = 71;
            sessionHandle[Network.RemoveMethod(32529)] = 72;
            sessionHandle[Network.RemoveMethod(32532)] = 73;
            sessionHandle[Network.RemoveMethod(32535)] = 74;
            sessionHandle[Network.RemoveMethod(32538)] = 75;
            sessionHandle[Network.RemoveMethod(32541)] = 76;
            sessionHandle[Network.RemoveMethod(32544)] = 77;
            sessionHandle[Network.RemoveMethod(32547)] = 78;
            sessionHandle[Network.RemoveMethod(32550)] = 79;
            sessionHandle[Network.RemoveMethod(32553)] = 80;
            sessionHandle[Network.RemoveMethod(32556)] = 81;
            sessionHandle[Network.RemoveMethod(32559)] = 82;
            sessionHandle[Network.RemoveMethod(32562)] = 83;
            sessionHandle[Network.RemoveMethod(32565)] = 84;
            sessionHandle[Network.RemoveMethod(32568)] = 85;
            sessionHandle[Network.RemoveMethod(32571)] = 86;
            sessionHandle[Network.RemoveMethod(32574)] = 87;
            sessionHandle[Network.RemoveMethod(32577)] = 88;
            sessionHandle[Network.RemoveMethod(32580)] = 89;
            sessionHandle[Network.RemoveMethod(32583)] = 90;
            sessionHandle[Network.RemoveMethod(32586)] = 91;
            sessionHandle[Network.RemoveMethod(32605)] = 92;
            sessionHandle[Network.RemoveMethod(32612)] = 93;
            sessionHandle[Network.RemoveMethod(32633)] = 94;
            // This starts the same run of seven 33004 writes as in previousWindow, at 95, 97, 109,
            // 111, 112, 117 and 125. The order of these lines decides the outcome. For example,
            // moving the line with 125 above the one with 117 would make lookups return 117
            // instead.
            sessionHandle[Network.RemoveMethod(33004)] = 95;
            sessionHandle[Network.RemoveMethod(38978)] = 96;
            sessionHandle[Network.RemoveMethod(33004)] = 97;
            sessionHandle[Network.RemoveMethod(33017)] = 98;
            sessionHandle[Network.RemoveMethod(32725)] = 99;
            sessionHandle[Network.RemoveMethod(33046)] = 100;
            sessionHandle[Network.RemoveMethod(33127)] = 101;
            sessionHandle[Network.RemoveMethod(32924)] = 102;
            sessionHandle[Network.RemoveMethod(32937)] = 103;
            sessionHandle[Network.RemoveMethod(33214)] = 104;
            sessionHandle[Network.RemoveMethod(33144)] = 105;
            sessionHandle[Network.RemoveMethod(34238)] = 106;
            sessionHandle[Network.RemoveMethod(32845)] = 107;
            sessionHandle[Network.RemoveMethod(33446)] = 108;
            sessionHandle[Network.RemoveMethod(33004)] = 109;
            sessionHandle[Network.RemoveMethod(34351)] = 110;
            sessionHandle[Network.RemoveMethod(33004)] = 111;
            sessionHandle[Network.RemoveMethod(33004)] = 112;
            sessionHandle[Network.RemoveMethod(32495)] = 113;
            sessionHandle[Network.RemoveMethod(32000)] = 114;
            sessionHandle[Network.RemoveMethod(32793)] = 115;
            sessionHandle[Network.RemoveMethod(33071)] = 116;
            sessionHandle[Network.RemoveMethod(33004)] = 117;
            sessionHandle[Network.RemoveMethod(32911)] = 118;
            sessionHandle[Network.RemoveMethod(33379)] = 119;
            sessionHandle[Network.RemoveMethod(33235)] = 120;
            sessionHandle[Network.RemoveMethod(33599)] = 121;
            sessionHandle[Network.RemoveMethod(34703)] = 122;
            sessionHandle[Network.RemoveMethod(32872)] = 123;
            sessionHandle[Network.RemoveMethod(33524)] = 124;
            sessionHandle[Network.RemoveMethod(33004)] = 125;
            sessionHandle[Network.RemoveMethod(34816)] = 126;
            sessionHandle[Network.RemoveMethod(34332)] = 127;
            sessionHandle[Network.RemoveMethod(32654)] = 128;
            sessionHandle[Network.RemoveMethod(32675)] = 129;
            sessionHandle[Network.RemoveMethod(32684)] = 130;
            sessionHandle[Network.RemoveMethod(32753)] = 131;
            sessionHandle[Network.RemoveMethod(32718)] = 132;
            sessionHandle[Network.RemoveMethod(33704)] = 133;
            sessionHandle[Network.RemoveMethod(32738)] = 134;
            sessionHandle[Network.RemoveMethod(33289)] = 135;
            sessionHandle[Network.RemoveMethod(33880)] = 136;
            sessionHandle[Network.RemoveMethod(33397)] = 137;
            sessionHandle[Network.RemoveMethod(32818)] = 138;
            sessionHandle[Network.RemoveMethod(33573)] = 139;
            // This second write for 32098 again overrides the earlier 13 with 140, so the two
            // tables agree for this key only while both methods keep these lines in the same
            // relative order.
            sessionHandle[Network.RemoveMethod(32098)] = 140;
            sessionHandle[Network.RemoveMethod(33797)] = 141;
            sessionHandle[Network.RemoveMethod(33246)] = 142;
            sessionHandle[Network.RemoveMethod(33723)] = 143;
            sessionHandle[Network.RemoveMethod(33640)] = 144;
            sessionHandle[Network.RemoveMethod(33774)] = 145;
            sessionHandle[Network.RemoveMethod(33853)] = 146;
            sessionHandle[Network.RemoveMethod(33203)] = 147;
            sessionHandle[Network.RemoveMethod(33594)] = 148;
            sessionHandle[Network.RemoveMethod(32985)] = 149;
            sessionHandle[Network.RemoveMethod(32956)] = 150;
            sessionHandle[Network.RemoveMethod(33315)] = 151;
            sessionHandle[Network.RemoveMethod(33550)] = 152;
            sessionHandle[Network.RemoveMethod(33451)] = 153;
            sessionHandle[Network.RemoveMethod(33098)] = 154;
            sessionHandle[Network.RemoveMethod(33670)] = 155;
            sessionHandle[Network.RemoveMethod(33625)] = 156;
            sessionHandle[Network.RemoveMethod(33747)] = 157;
            sessionHandle[Network.RemoveMethod(33167)] = 158;
            sessionHandle[Network.RemoveMethod(33954)] = 159;
            sessionHandle[Network.RemoveMethod(33899)] = 160;
            sessionHandle[Network.RemoveMethod(33912)] = 161;
            sessionHandle[Network.RemoveMethod(33978)] = 162;
            sessionHandle[Network.RemoveMethod(33935)] = 163;
            sessionHandle[Network.RemoveMethod(33967)] = 164;
            sessionHandle[Network.RemoveMethod(33392)] = 165;
            sessionHandle[Network.RemoveMethod(33991)] = 166;
            sessionHandle[Network.RemoveMethod(34063)] = 167;
            sessionHandle[Network.RemoveMethod(34008)] = 168;
            sessionHandle[Network.RemoveMethod(34021)] = 169;
            sessionHandle[Network.RemoveMethod(34044)] = 170;
            sessionHandle[Network.RemoveMethod(34131)] = 171;
            sessionHandle[Network.RemoveMethod(34076)] = 172;
            sessionHandle[Network.RemoveMethod(34089)] = 173;
            sessionHandle[Network.RemoveMethod(34112)] = 174;
            sessionHandle[Network.RemoveMethod(33618)] = 175;
            sessionHandle[Network.RemoveMethod(34144)] = 176;
            sessionHandle[Network.RemoveMethod(34212)] = 177;
            sessionHandle[Network.RemoveMethod(34157)] = 178;
            sessionHandle[Network.RemoveMethod(34170)] = 179;
            sessionHandle[Network.RemoveMethod(34225)] = 180;
            sessionHandle[Network.RemoveMethod(34193)] = 181;
            sessionHandle[Network.RemoveMethod(33836)] = 182;
            sessionHandle[Network.RemoveMethod(33433)] = 183;
            sessionHandle[Network.RemoveMethod(34306)] = 184;
            sessionHandle[Network.RemoveMethod(34251)] = 185;
            sessionHandle[Network.RemoveMethod(34264)] = 186;
            sessionHandle[Network.RemoveMethod(34287)] = 187;
            sessionHandle[Network.RemoveMethod(34319)] = 188;
            sessionHandle[Network.RemoveMethod(33659)] = 189;
            sessionHandle[Network.RemoveMethod(33529)] = 190;
            sessionHandle[Network.RemoveMethod(34419)] = 191;
            sessionHandle[Network.RemoveMethod(34364)] = 192;
            sessionHandle[Network.RemoveMethod(34377)] = 193;
            sessionHandle[Network.RemoveMethod(34443)] = 194;
            sessionHandle[Network.RemoveMethod(34400)] = 195;
            sessionHandle[Network.RemoveMethod(34432)] = 196;
            sessionHandle[Network.RemoveMethod(33476)] = 197;
            sessionHandle[Network.RemoveMethod(34456)] = 198;
            sessionHandle[Network.RemoveMethod(34528)] = 199;
            sessionHandle[Network.RemoveMethod(34473)] = 200;
            sessionHandle[Network.RemoveMethod(34486)] = 201;
            sessionHandle[Network.RemoveMethod(34509)] = 202;
            sessionHandle[Network.RemoveMethod(34596)] = 203;
            sessionHandle[Network.RemoveMethod(34541)] = 204;
            sessionHandle[Network.RemoveMethod(34554)] = 205;
            sessionHandle[Network.RemoveMethod(34577)] = 206;
            sessionHandle[Network.RemoveMethod(33829)] = 207;
            sessionHandle[Network.RemoveMethod(34609)] = 208;
            sessionHandle[Network.RemoveMethod(34677)] = 209;
            sessionHandle[Network.RemoveMethod(34622)] = 210;
            sessionHandle[Network.RemoveMethod(34635)] = 211;
            sessionHandle[Network.RemoveMethod(34690)] = 212;
            sessionHandle[Network.RemoveMethod(34658)] = 213;
            sessionHandle[Network.RemoveMethod(33691)] = 214;
            sessionHandle[Network.RemoveMethod(33511)] = 215;
            sessionHandle[Network.RemoveMethod(34771)] = 216;
            sessionHandle[Network.RemoveMethod(34716)] = 217;
            sessionHandle[Network.RemoveMethod(34729)] = 218;
            sessionHandle[Network.RemoveMethod(34752)] = 219;
            sessionHandle[Network.RemoveMethod(34784)] = 220;
            sessionHandle[Network.RemoveMethod(33736)] = 221;
            // After this line the values run up to 222, but if RemoveMethod is consistent per
            // argument there are only 216 keys. Count is therefore not one more than the largest
            // value and cannot stand in for it, for example when sizing an array indexed by these
            // positions.
            sessionHandle[Network.RemoveMethod(34797)] = 222;
        }

        /// <summary>
        /// Overrides the MethodManager member by handing back the array stored in nextSession.
        /// Arrays are reference types, so every caller receives the same array object rather than a
        /// fresh one. Neither JoinPartition nor EnableOptions touches nextSession, so building the
        /// dictionaries does not change what this property returns.
        /// </summary>
        internal override OtfEncodingRecordTable[] CopyDomain
        {
            // The property has only a getter, so callers cannot swap in another array through it.
            // Its elements are still writable through the returned reference, and such writes are
            // visible to later callers.
            get
            {
                // No array is created or checked here: if nextSession is null the caller gets
                // null, and any change made elsewhere to the field is seen on the next read.
                return nextSession;
            }
        }
    }
}
