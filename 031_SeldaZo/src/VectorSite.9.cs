/*
 * Builds two static lookup tables that map key strings to integer positions, presumably so other
 * code in the class can turn a string into a small index. DisposeForm fills rootColor and
 * GeneratePackage fills handlerPosition. Each key comes from Activity.ExtractEditor(n), and each
 * value is the entry's place in a fixed sequence from 0 to 222. The two methods pass the same
 * arguments in the same order, so a given key maps to the same integer in both tables. Each call
 * throws away the old table and builds a new one, so calling a method again resets that table.
 */
#pragma warning disable 1591

#pragma warning disable 419

using System.Collections.Generic;

namespace SeldaZo
{
    internal partial class VectorSite : DatabaseList
    {
        // Methods
        private static void DisposeForm()
        {
            // A new dictionary is created and stored in the static field before any entry is
            // added. Anything that still holds the previous instance keeps that old table, and
            // only reads through rootColor see the new one. The default string comparer is ordinal
            // and case-sensitive, so a key that differs from an entry only in case won't match.
            rootColor = new System.Collections.Generic.Dictionary<string, int>();
            // The indexer setter adds the key if it is new and replaces the value if the key is
            // already present. Add would throw ArgumentException on a repeated key, so keep the
            // indexer form in this method. If ExtractEditor returned null, the indexer would throw
            // ArgumentNullException. The value is the entry's position in the sequence, so looking
            // up this key returns 0.
            rootColor[Activity.ExtractEditor(31891)] = 0;
            rootColor[Activity.ExtractEditor(31902)] = 1;
            rootColor[Activity.ExtractEditor(31915)] = 2;
            rootColor[Activity.ExtractEditor(31932)] = 3;
            rootColor[Activity.ExtractEditor(31953)] = 4;
            rootColor[Activity.ExtractEditor(31966)] = 5;
            rootColor[Activity.ExtractEditor(31981)] = 6;
            // The arguments don't have to be in ascending order. Here 32770 falls between 31981
            // and 32021. Only the pairing of each argument with its value matters, and the values
            // keep counting up by one.
            rootColor[Activity.ExtractEditor(32770)] = 7;
            rootColor[Activity.ExtractEditor(32021)] = 8;
            rootColor[Activity.ExtractEditor(32040)] = 9;
            rootColor[Activity.ExtractEditor(32061)] = 10;
            rootColor[Activity.ExtractEditor(32078)] = 11;
            rootColor[Activity.ExtractEditor(32087)] = 12;
            // This is the first of two uses of argument 32098. The second use assigns 140. If
            // ExtractEditor returns the same string for the same argument, that later assignment
            // replaces this 13. After the method finishes, a lookup of this key would then return
            // 140.
            rootColor[Activity.ExtractEditor(32098)] = 13;
            rootColor[Activity.ExtractEditor(32111)] = 14;
            rootColor[Activity.ExtractEditor(32124)] = 15;
            rootColor[Activity.ExtractEditor(32135)] = 16;
            rootColor[Activity.ExtractEditor(32144)] = 17;
            rootColor[Activity.ExtractEditor(32151)] = 18;
            rootColor[Activity.ExtractEditor(32158)] = 19;
            rootColor[Activity.ExtractEditor(32169)] = 20;
            rootColor[Activity.ExtractEditor(32178)] = 21;
            rootColor[Activity.ExtractEditor(32187)] = 22;
            rootColor[Activity.ExtractEditor(32194)] = 23;
            rootColor[Activity.ExtractEditor(32205)] = 24;
            rootColor[Activity.ExtractEditor(32216)] = 25;
            rootColor[Activity.ExtractEditor(32225)] = 26;
            rootColor[Activity.ExtractEditor(32236)] = 27;
            rootColor[Activity.ExtractEditor(32255)] = 28;
            rootColor[Activity.ExtractEditor(32264)] = 29;
            rootColor[Activity.ExtractEditor(32275)] = 30;
            rootColor[Activity.ExtractEditor(32290)] = 31;
            rootColor[Activity.ExtractEditor(32307)] = 32;
            rootColor[Activity.ExtractEditor(32312)] = 33;
            rootColor[Activity.ExtractEditor(32315)] = 34;
            rootColor[Activity.ExtractEditor(32318)] = 35;
            rootColor[Activity.ExtractEditor(32321)] = 36;
            rootColor[Activity.ExtractEditor(32324)] = 37;
            rootColor[Activity.ExtractEditor(32327)] = 38;
            rootColor[Activity.ExtractEditor(32330)] = 39;
            // Argument 166, and 163 further down, are far below the range of the nearby arguments.
            // Nothing in this method depends on the size of an argument. Each one only picks the
            // key string for its entry, and the value still follows the running count, giving 40
            // here.
            rootColor[Activity.ExtractEditor(166)] = 40;
            rootColor[Activity.ExtractEditor(32333)] = 41;
            rootColor[Activity.ExtractEditor(32336)] = 42;
            rootColor[Activity.ExtractEditor(32339)] = 43;
            rootColor[Activity.ExtractEditor(32342)] = 44;
            rootColor[Activity.ExtractEditor(32345)] = 45;
            rootColor[Activity.ExtractEditor(32348)] = 46;
            rootColor[Activity.ExtractEditor(32351)] = 47;
            rootColor[Activity.ExtractEditor(32354)] = 48;
            rootColor[Activity.ExtractEditor(32357)] = 49;
            rootColor[Activity.ExtractEditor(32360)] = 50;
            rootColor[Activity.ExtractEditor(32363)] = 51;
            rootColor[Activity.ExtractEditor(32366)] = 52;
            rootColor[Activity.ExtractEditor(32369)] = 53;
            rootColor[Activity.ExtractEditor(163)] = 54;
            rootColor[Activity.ExtractEditor(32372)] = 55;
            rootColor[Activity.ExtractEditor(32375)] = 56;
            rootColor[Activity.ExtractEditor(32378)] = 57;
            rootColor[Activity.ExtractEditor(32381)] = 58;
            rootColor[Activity.ExtractEditor(32384)] = 59;
            rootColor[Activity.ExtractEditor(32407)] = 60;
            rootColor[Activity.ExtractEditor(32426)] = 61;
            rootColor[Activity.ExtractEditor(32451)] = 62;
            rootColor[Activity.ExtractEditor(32474)] = 63;
            rootColor[Activity.ExtractEditor(33192)] = 64;
            rootColor[Activity.ExtractEditor(32514)] = 65;
            rootColor[Activity.ExtractEditor(32517)] = 66;
            rootColor[Activity.ExtractEditor(32520)] = 67;
            rootColor[Activity.ExtractEditor(30634)] = 68;
            rootColor[Activity.ExtractEditor(32523)] = 69;
            rootColor[Activity.ExtractEditor(32526)] = 70;
            rootColor[Activity.ExtractEditor(31032)] = 71;
            rootColor[Activity.ExtractEditor(32529)] = 72;
            rootColor[Activity.ExtractEditor(32532)] = 73;
            rootColor[Activity.ExtractEditor(32535)] = 74;
            rootColor[Activity.ExtractEditor(32538)] = 75;
            rootColor[Activity.ExtractEditor(32541)] = 76;
            rootColor[Activity.ExtractEditor(32544)] = 77;
            rootColor[Activity.ExtractEditor(32547)] = 78;
            rootColor[Activity.ExtractEditor(32550)] = 79;
            rootColor[Activity.ExtractEditor(32553)] = 80;
            rootColor[Activity.ExtractEditor(32556)] = 81;
            rootColor[Activity.ExtractEditor(32559)] = 82;
            rootColor[Activity.ExtractEditor(32562)] = 83;
            rootColor[Activity.ExtractEditor(32565)] = 84;
            rootColor[Activity.ExtractEditor(32568)] = 85;
            rootColor[Activity.ExtractEditor(32571)] = 86;
            rootColor[Activity.ExtractEditor(32574)] = 87;
            rootColor[Activity.ExtractEditor(32577)] = 88;
            rootColor[Activity.ExtractEditor(32580)] = 89;
            rootColor[Activity.ExtractEditor(32583)] = 90;
            rootColor[Activity.ExtractEditor(32586)] = 91;
            rootColor[Activity.ExtractEditor(32605)] = 92;
            rootColor[Activity.ExtractEditor(32612)] = 93;
            rootColor[Activity.ExtractEditor(32633)] = 94;
            // Argument 33004 is used here for 95 and again for 97, 109, 111, 112, 117 and 125.
            // With the indexer setter, each later assignment to the same string replaces the
            // earlier one. If that string stays the same, only the last value, 125, remains once
            // the method returns.
            rootColor[Activity.ExtractEditor(33004)] = 95;
            // Argument 38978 is the largest one used in either table. Nothing visible here bounds
            // the argument. The pair still follows the running count and gets the value 96.
            rootColor[Activity.ExtractEditor(38978)] = 96;
            // This is the second assignment for argument 33004. If the key string is the same, the
            // 95 written two lines above becomes 97. The value 95 can then no longer be read
            // through this key.
            rootColor[Activity.ExtractEditor(33004)] = 97;
            rootColor[Activity.ExtractEditor(33017)] = 98;
            rootColor[Activity.ExtractEditor(32725)] = 99;
            rootColor[Activity.ExtractEditor(33046)] = 100;
            rootColor[Activity.ExtractEditor(33127)] = 101;
            rootColor[Activity.ExtractEditor(32924)] = 102;
            rootColor[Activity.ExtractEditor(32937)] = 103;
            rootColor[Activity.ExtractEditor(33214)] = 104;
            rootColor[Activity.ExtractEditor(33144)] = 105;
            rootColor[Activity.ExtractEditor(34238)] = 106;
            rootColor[Activity.ExtractEditor(32845)] = 107;
            rootColor[Activity.ExtractEditor(33446)] = 108;
            rootColor[Activity.ExtractEditor(33004)] = 109;
            rootColor[Activity.ExtractEditor(34351)] = 110;
            rootColor[Activity.ExtractEditor(33004)] = 111;
            // These are two assignments in a row with argument 33004. If the string is the same,
            // the entry goes from 111 to 112 with nothing in between. The 111 never remains as a
            // readable value.
            rootColor[Activity.ExtractEditor(33004)] = 112;
            rootColor[Activity.ExtractEditor(32495)] = 113;
            rootColor[Activity.ExtractEditor(32000)] = 114;
            rootColor[Activity.ExtractEditor(32793)] = 115;
            rootColor[Activity.ExtractEditor(33071)] = 116;
            rootColor[Activity.ExtractEditor(33004)] = 117;
            rootColor[Activity.ExtractEditor(32911)] = 118;
            rootColor[Activity.ExtractEditor(33379)] = 119;
            rootColor[Activity.ExtractEditor(33235)] = 120;
            rootColor[Activity.ExtractEditor(33599)] = 121;
            rootColor[Activity.ExtractEditor(34703)] = 122;
            rootColor[Activity.ExtractEditor(32872)] = 123;
            rootColor[Activity.ExtractEditor(33524)] = 124;
            // This is the last use of argument 33004 in this method. If the key string is the same
            // as before, a later lookup returns 125. Each repeat replaces the entry rather than
            // adding one, so the table ends up with fewer than the 223 assignments made.
            rootColor[Activity.ExtractEditor(33004)] = 125;
            rootColor[Activity.ExtractEditor(34816)] = 126;
            rootColor[Activity.ExtractEditor(34332)] = 127;
            rootColor[Activity.ExtractEditor(32654)] = 128;
            rootColor[Activity.ExtractEditor(32675)] = 129;
            rootColor[Activity.ExtractEditor(32684)] = 130;
            rootColor[Activity.ExtractEditor(32753)] = 131;
            rootColor[Activity.ExtractEditor(32718)] = 132;
            rootColor[Activity.ExtractEditor(33704)] = 133;
            rootColor[Activity.ExtractEditor(32738)] = 134;
            rootColor[Activity.ExtractEditor(33289)] = 135;
            rootColor[Activity.ExtractEditor(33880)] = 136;
            rootColor[Activity.ExtractEditor(33397)] = 137;
            rootColor[Activity.ExtractEditor(32818)] = 138;
            rootColor[Activity.ExtractEditor(33573)] = 139;
            // This is the second use of argument 32098. If the string matches the one used for
            // value 13, the entry now holds 140. If you move or delete one of these two lines,
            // check which value the key should finally carry.
            rootColor[Activity.ExtractEditor(32098)] = 140;
            rootColor[Activity.ExtractEditor(33797)] = 141;
            rootColor[Activity.ExtractEditor(33246)] = 142;
            rootColor[Activity.ExtractEditor(33723)] = 143;
            rootColor[Activity.ExtractEditor(33640)] = 144;
            rootColor[Activity.ExtractEditor(33774)] = 145;
            rootColor[Activity.ExtractEditor(33853)] = 146;
            rootColor[Activity.ExtractEditor(33203)] = 147;
            rootColor[Activity.ExtractEditor(33594)] = 148;
            rootColor[Activity.ExtractEditor(32985)] = 149;
            rootColor[Activity.ExtractEditor(32956)] = 150;
            rootColor[Activity.ExtractEditor(33315)] = 151;
            rootColor[Activity.ExtractEditor(33550)] = 152;
            rootColor[Activity.ExtractEditor(33451)] = 153;
            rootColor[Activity.ExtractEditor(33098)] = 154;
            rootColor[Activity.ExtractEditor(33670)] = 155;
            rootColor[Activity.ExtractEditor(33625)] = 156;
            rootColor[Activity.ExtractEditor(33747)] = 157;
            rootColor[Activity.ExtractEditor(33167)] = 158;
            rootColor[Activity.ExtractEditor(33954)] = 159;
            rootColor[Activity.ExtractEditor(33899)] = 160;
            rootColor[Activity.ExtractEditor(33912)] = 161;
            rootColor[Activity.ExtractEditor(33978)] = 162;
            rootColor[Activity.ExtractEditor(33935)] = 163;
            rootColor[Activity.ExtractEditor(33967)] = 164;
            rootColor[Activity.ExtractEditor(33392)] = 165;
            rootColor[Activity.ExtractEditor(33991)] = 166;
            rootColor[Activity.ExtractEditor(34063)] = 167;
            rootColor[Activity.ExtractEditor(34008)] = 168;
            rootColor[Activity.ExtractEditor(34021)] = 169;
            rootColor[Activity.ExtractEditor(34044)] = 170;
            rootColor[Activity.ExtractEditor(34131)] = 171;
            rootColor[Activity.ExtractEditor(34076)] = 172;
            rootColor[Activity.ExtractEditor(34089)] = 173;
            rootColor[Activity.ExtractEditor(34112)] = 174;
            rootColor[Activity.ExtractEditor(33618)] = 175;
            rootColor[Activity.ExtractEditor(34144)] = 176;
            rootColor[Activity.ExtractEditor(34212)] = 177;
            rootColor[Activity.ExtractEditor(34157)] = 178;
            rootColor[Activity.ExtractEditor(34170)] = 179;
            rootColor[Activity.ExtractEditor(34225)] = 180;
            rootColor[Activity.ExtractEditor(34193)] = 181;
            rootColor[Activity.ExtractEditor(33836)] = 182;
            rootColor[Activity.ExtractEditor(33433)] = 183;
            rootColor[Activity.ExtractEditor(34306)] = 184;
            rootColor[Activity.ExtractEditor(34251)] = 185;
            rootColor[Activity.ExtractEditor(34264)] = 186;
            rootColor[Activity.ExtractEditor(34287)] = 187;
            rootColor[Activity.ExtractEditor(34319)] = 188;
            rootColor[Activity.ExtractEditor(33659)] = 189;
            rootColor[Activity.ExtractEditor(33529)] = 190;
            rootColor[Activity.ExtractEditor(34419)] = 191;
            rootColor[Activity.ExtractEditor(34364)] = 192;
            rootColor[Activity.ExtractEditor(34377)] = 193;
            rootColor[Activity.ExtractEditor(34443)] = 194;
            rootColor[Activity.ExtractEditor(34400)] = 195;
            rootColor[Activity.ExtractEditor(34432)] = 196;
            rootColor[Activity.ExtractEditor(33476)] = 197;
            rootColor[Activity.ExtractEditor(34456)] = 198;
            rootColor[Activity.ExtractEditor(34528)] = 199;
            rootColor[Activity.ExtractEditor(34473)] = 200;
            rootColor[Activity.ExtractEditor(34486)] = 201;
            rootColor[Activity.ExtractEditor(34509)] = 202;
            rootColor[Activity.ExtractEditor(34596)] = 203;
            rootColor[Activity.ExtractEditor(34541)] = 204;
            rootColor[Activity.ExtractEditor(34554)] = 205;
            rootColor[Activity.ExtractEditor(34577)] = 206;
            rootColor[Activity.ExtractEditor(33829)] = 207;
            rootColor[Activity.ExtractEditor(34609)] = 208;
            rootColor[Activity.ExtractEditor(34677)] = 209;
            rootColor[Activity.ExtractEditor(34622)] = 210;
            rootColor[Activity.ExtractEditor(34635)] = 211;
            rootColor[Activity.ExtractEditor(34690)] = 212;
            rootColor[Activity.ExtractEditor(34658)] = 213;
            rootColor[Activity.ExtractEditor(33691)] = 214;
            rootColor[Activity.ExtractEditor(33511)] = 215;
            rootColor[Activity.ExtractEditor(34771)] = 216;
            rootColor[Activity.ExtractEditor(34716)] = 217;
            rootColor[Activity.ExtractEditor(34729)] = 218;
            rootColor[Activity.ExtractEditor(34752)] = 219;
            rootColor[Activity.ExtractEditor(34784)] = 220;
            rootColor[Activity.ExtractEditor(33736)] = 221;
            // This is the last entry. The values run from 0 to 222 with no gaps, and each number
            // is written once, giving 223 assignments. Any repeated key strings make the final
            // entry count smaller than that.
            rootColor[Activity.ExtractEditor(34797)] = 222;
        }
        /// <summary>
        /// Fills handlerPosition with the same pairs that DisposeForm writes into rootColor, using
        /// the same arguments in the same order and the same values. Because the lists match, a key
        /// gives the same integer from either table. An edit to one list has to be copied to the
        /// other, or the two tables will disagree for that key.
        /// </summary>
        private static void GeneratePackage()
        {
            // This is a separate dictionary instance from the one in rootColor. Adding, changing
            // or removing an entry in one table does not change the other. A repeated call to this
            // method replaces only handlerPosition.
            handlerPosition = new System.Collections.Generic.Dictionary<string, int>();
            // The indexer setter is used here too, so repeated key strings are overwritten instead
            // of throwing. This is needed because arguments such as 33004 and 32098 appear more
            // than once in this list, just as in DisposeForm.
            handlerPosition[Activity.ExtractEditor(31891)] = 0;
            handlerPosition[Activity.ExtractEditor(31902)] = 1;
            handlerPosition[Activity.ExtractEditor(31915)] = 2;
            handlerPosition[Activity.ExtractEditor(31932)] = 3;
            handlerPosition[Activity.ExtractEditor(31953)] = 4;
            handlerPosition[Activity.ExtractEditor(31966)] = 5;
            handlerPosition[Activity.ExtractEditor(31981)] = 6;
            handlerPosition[Activity.ExtractEditor(32770)] = 7;
            handlerPosition[Activity.ExtractEditor(32021)] = 8;
            handlerPosition[Activity.ExtractEditor(32040)] = 9;
            handlerPosition[Activity.ExtractEditor(32061)] = 10;
            handlerPosition[Activity.ExtractEditor(32078)] = 11;
            handlerPosition[Activity.ExtractEditor(32087)] = 12;
            handlerPosition[Activity.ExtractEditor(32098)] = 13;
            handlerPosition[Activity.ExtractEditor(32111)] = 14;
            handlerPosition[Activity.ExtractEditor(32124)] = 15;
            handlerPosition[Activity.ExtractEditor(32135)] = 16;
            handlerPosition[Activity.ExtractEditor(32144)] = 17;
            handlerPosition[Activity.ExtractEditor(32151)] = 18;
            handlerPosition[Activity.ExtractEditor(32158)] = 19;
            handlerPosition[Activity.ExtractEditor(32169)] = 20;
            handlerPosition[Activity.ExtractEditor(32178)] = 21;
            handlerPosition[Activity.ExtractEditor(32187)] = 22;
            handlerPosition[Activity.ExtractEditor(32194)] = 23;
            handlerPosition[Activity.ExtractEditor(32205)] = 24;
            handlerPosition[Activity.ExtractEditor(32216)] = 25;
            handlerPosition[Activity.ExtractEditor(32225)] = 26;
            handlerPosition[Activity.ExtractEditor(32236)] = 27;
            handlerPosition[Activity.ExtractEditor(32255)] = 28;
            handlerPosition[Activity.ExtractEditor(32264)] = 29;
            handlerPosition[Activity.ExtractEditor(32275)] = 30;
            handlerPosition[Activity.ExtractEditor(32290)] = 31;
            handlerPosition[Activity.ExtractEditor(32307)] = 32;
            handlerPosition[Activity.ExtractEditor(32312)] = 33;
            handlerPosition[Activity.ExtractEditor(32315)] = 34;
            handlerPosition[Activity.ExtractEditor(32318)] = 35;
            handlerPosition[Activity.ExtractEditor(32321)] = 36;
            handlerPosition[Activity.ExtractEditor(32324)] = 37;
            handlerPosition[Activity.ExtractEditor(32327)] = 38;
            handlerPosition[Activity.ExtractEditor(32330)] = 39;
            // This matches the rootColor entry for value 40. The same argument 166 is paired with
            // the same value, so the same key reads 40 in both tables.
            handlerPosition[Activity.ExtractEditor(166)] = 40;
            handlerPosition[Activity.ExtractEditor(32333)] = 41;
            handlerPosition[Activity.ExtractEditor(32336)] = 42;
            handlerPosition[Activity.ExtractEditor(32339)] = 43;
            handlerPosition[Activity.ExtractEditor(32342)] = 44;
            handlerPosition[Activity.ExtractEditor(32345)] = 45;
            handlerPosition[Activity.ExtractEditor(32348)] = 46;
            handlerPosition[Activity.ExtractEditor(32351)] = 47;
            handlerPosition[Activity.ExtractEditor(32354)] = 48;
            handlerPosition[Activity.ExtractEditor(32357)] = 49;
            handlerPosition[Activity.ExtractEditor(32360)] = 50;
            handlerPosition[Activity.ExtractEditor(32363)] = 51;
            handlerPosition[Activity.ExtractEditor(32366)] = 52;
            handlerPosition[Activity.ExtractEditor(32369)] = 53;
            handlerPosition[Activity.ExtractEditor(163)] = 54;
            handlerPosition[Activity.ExtractEditor(32372)] = 55;
            handlerPosition[Activity.ExtractEditor(32375)] = 56;
            handlerPosition[Activity.ExtractEditor(32378)] = 57;
            handlerPosition[Activity.ExtractEditor(32381)] = 58;
            handlerPosition[Activity.ExtractEditor(32384)] = 59;
            handlerPosition[Activity.ExtractEditor(32407)] = 60;
            handlerPosition[Activity.ExtractEditor(32426)] = 61;
            handlerPosition[Activity.ExtractEditor(32451)] = 62;
            handlerPosition[Activity.ExtractEditor(32474)] = 63;
            handlerPosition[Activity.ExtractEditor(33192)] = 64;
            handlerPosition[Activity.ExtractEditor(32514)] = 65;
            handlerPosition[Activity.ExtractEditor(32517)] = 66;
            handlerPosition[Activity.ExtractEditor(32520)] = 67;
            handlerPosition[Activity.ExtractEditor(30634)] = 68;
            handlerPosition[Activity.ExtractEditor(32523)] = 69;
            handlerPosition[Activity.ExtractEditor(32526)] = 70;
            handlerPosition[Activity.ExtractEditor(31032)] = 71;
            handlerPosition[Activity.ExtractEditor(32529)] = 72;
            handlerPosition[Activity.ExtractEditor(32532)] = 73;
            handlerPosition[Activity.ExtractEditor(32535)] = 74;
            handlerPosition[Activity.ExtractEditor(32538)] = 75;
            handlerPosition[Activity.ExtractEditor(32541)] = 76;
            handlerPosition[Activity.ExtractEditor(32544)] = 77;
            handlerPosition[Activity.ExtractEditor(32547)] = 78;
            handlerPosition[Activity.ExtractEditor(32550)] = 79;
            handlerPosition[Activity.ExtractEditor(32553)] = 80;
            handlerPosition[Activity.ExtractEditor(32556)] = 81;
            handlerPosition[Activity.ExtractEditor(32559)] = 82;
            handlerPosition[Activity.ExtractEditor(32562)] = 83;
            handlerPosition[Activity.ExtractEditor(32565)] = 84;
            handlerPosition[Activity.ExtractEditor(32568)] = 85;
            handlerPosition[Activity.ExtractEditor(32571)] = 86;
            handlerPosition[Activity.ExtractEditor(32574)] = 87;
            handlerPosition[Activity.ExtractEditor(32577)] = 88;
            handlerPosition[Activity.ExtractEditor(32580)] = 89;
            handlerPosition[Activity.ExtractEditor(32583)] = 90;
            handlerPosition[Activity.ExtractEditor(32586)] = 91;
            handlerPosition[Activity.ExtractEditor(32605)] = 92;
            handlerPosition[Activity.ExtractEditor(32612)] = 93;
            handlerPosition[Activity.ExtractEditor(32633)] = 94;
            // Argument 33004 starts its run of repeats here with 95, followed by 97, 109, 111,
            // 112, 117 and 125. If the string is the same each time, every later assignment
            // replaces the one before.
            handlerPosition[Activity.ExtractEditor(33004)] = 95;
            handlerPosition[Activity.ExtractEditor(38978)] = 96;
            handlerPosition[Activity.ExtractEditor(33004)] = 97;
            handlerPosition[Activity.ExtractEditor(33017)] = 98;
            handlerPosition[Activity.ExtractEditor(32725)] = 99;
            handlerPosition[Activity.ExtractEditor(33046)] = 100;
            handlerPosition[Activity.ExtractEditor(33127)] = 101;
            handlerPosition[Activity.ExtractEditor(32924)] = 102;
            handlerPosition[Activity.ExtractEditor(32937)] = 103;
            handlerPosition[Activity.ExtractEditor(33214)] = 104;
            handlerPosition[Activity.ExtractEditor(33144)] = 105;
            handlerPosition[Activity.ExtractEditor(34238)] = 106;
            handlerPosition[Activity.ExtractEditor(32845)] = 107;
            handlerPosition[Activity.ExtractEditor(33446)] = 108;
            handlerPosition[Activity.ExtractEditor(33004)] = 109;
            handlerPosition[Activity.ExtractEditor(34351)] = 110;
            handlerPosition[Activity.ExtractEditor(33004)] = 111;
            handlerPosition[Activity.ExtractEditor(33004)] = 112;
            handlerPosition[Activity.ExtractEditor(32495)] = 113;
            handlerPosition[Activity.ExtractEditor(32000)] = 114;
            handlerPosition[Activity.ExtractEditor(32793)] = 115;
            handlerPosition[Activity.ExtractEditor(33071)] = 116;
            handlerPosition[Activity.ExtractEditor(33004)] = 117;
            handlerPosition[Activity.ExtractEditor(32911)] = 118;
            handlerPosition[Activity.ExtractEditor(33379)] = 119;
            handlerPosition[Activity.ExtractEditor(33235)] = 120;
            handlerPosition[Activity.ExtractEditor(33599)] = 121;
            handlerPosition[Activity.ExtractEditor(34703)] = 122;
            handlerPosition[Activity.ExtractEditor(32872)] = 123;
            handlerPosition[Activity.ExtractEditor(33524)] = 124;
            // This is the final assignment with argument 33004. As in rootColor, a lookup of that
            // key afterwards returns 125, if the string is the same each time.
            handlerPosition[Activity.ExtractEditor(33004)] = 125;
            handlerPosition[Activity.ExtractEditor(34816)] = 126;
            handlerPosition[Activity.ExtractEditor(34332)] = 127;
            handlerPosition[Activity.ExtractEditor(32654)] = 128;
            handlerPosition[Activity.ExtractEditor(32675)] = 129;
            handlerPosition[Activity.ExtractEditor(32684)] = 130;
            handlerPosition[Activity.ExtractEditor(32753)] = 131;
            handlerPosition[Activity.ExtractEditor(32718)] = 132;
            handlerPosition[Activity.ExtractEditor(33704)] = 133;
            handlerPosition[Activity.ExtractEditor(32738)] = 134;
            handlerPosition[Activity.ExtractEditor(33289)] = 135;
            handlerPosition[Activity.ExtractEditor(33880)] = 136;
            handlerPosition[Activity.ExtractEditor(33397)] = 137;
            handlerPosition[Activity.ExtractEditor(32818)] = 138;
            handlerPosition[Activity.ExtractEditor(33573)] = 139;
            // This is the second use of argument 32098. If the string is the same, it replaces the
            // 13 written earlier in this method, so this key reads 140 in handlerPosition, just as
            // it does in rootColor.
            handlerPosition[Activity.ExtractEditor(32098)] = 140;
            handlerPosition[Activity.ExtractEditor(33797)] = 141;
            handlerPosition[Activity.ExtractEditor(33246)] = 142;
            handlerPosition[Activity.ExtractEditor(33723)] = 143;
            handlerPosition[Activity.ExtractEditor(33640)] = 144;
            handlerPosition[Activity.ExtractEditor(33774)] = 145;
            handlerPosition[Activity.ExtractEditor(33853)] = 146;
            handlerPosition[Activity.ExtractEditor(33203)] = 147;
            handlerPosition[Activity.ExtractEditor(33594)] = 148;
            handlerPosition[Activity.ExtractEditor(32985)] = 149;
            handlerPosition[Activity.ExtractEditor(32956)] = 150;
            handlerPosition[Activity.ExtractEditor(33315)] = 151;
            handlerPosition[Activity.ExtractEditor(33550)] = 152;
            handlerPosition[Activity.ExtractEditor(33451)] = 153;
            handlerPosition[Activity.ExtractEditor(33098)] = 154;
            handlerPosition[Activity.ExtractEditor(33670)] = 155;
            handlerPosition[Activity.ExtractEditor(33625)] = 156;
            handlerPosition[Activity.ExtractEditor(33747)] = 157;
            handlerPosition[Activity.ExtractEditor(33167)] = 158;
            handlerPosition[Activity.ExtractEditor(33954)] = 159;
            handlerPosition[Activity.ExtractEditor(33899)] = 160;
            handlerPosition[Activity.ExtractEditor(33912)] = 161;
            handlerPosition[Activity.ExtractEditor(33978)] = 162;
            handlerPosition[Activity.ExtractEditor(33935)] = 163;
            handlerPosition[Activity.ExtractEditor(33967)] = 164;
            handlerPosition[Activity.ExtractEditor(33392)] = 165;
            handlerPosition[Activity.ExtractEditor(33991)] = 166;
            handlerPosition[Activity.ExtractEditor(34063)] = 167;
            handlerPosition[Activity.ExtractEditor(34008)] = 168;
            handlerPosition[Activity.ExtractEditor(34021)] = 169;
            handlerPosition[Activity.ExtractEditor(34044)] = 170;
            handlerPosition[Activity.ExtractEditor(34131)] = 171;
            handlerPosition[Activity.ExtractEditor(34076)] = 172;
            handlerPosition[Activity.ExtractEditor(34089)] = 173;
            handlerPosition[Activity.ExtractEditor(34112)] = 174;
            handlerPosition[Activity.ExtractEditor(33618)] = 175;
            handlerPosition[Activity.ExtractEditor(34144)] = 176;
            handlerPosition[Activity.ExtractEditor(34212)] = 177;
            handlerPosition[Activity.ExtractEditor(34157)] = 178;
            handlerPosition[Activity.ExtractEditor(34170)] = 179;
            handlerPosition[Activity.ExtractEditor(34225)] = 180;
            handlerPosition[Activity.ExtractEditor(34193)] = 181;
            handlerPosition[Activity.ExtractEditor(33836)] = 182;
            handlerPosition[Activity.ExtractEditor(33433)] = 183;
            handlerPosition[Activity.ExtractEditor(34306)] = 184;
            handlerPosition[Activity.ExtractEditor(34251)] = 185;
            handlerPosition[Activity.ExtractEditor(34264)] = 186;
            handlerPosition[Activity.ExtractEditor(34287)] = 187;
            handlerPosition[Activity.ExtractEditor(34319)] = 188;
            handlerPosition[Activity.ExtractEditor(33659)] = 189;
            handlerPosition[Activity.ExtractEditor(33529)] = 190;
            handlerPosition[Activity.ExtractEditor(34419)] = 191;
            handlerPosition[Activity.ExtractEditor(34364)] = 192;
            handlerPosition[Activity.ExtractEditor(34377)] = 193;
            handlerPosition[Activity.ExtractEditor(34443)] = 194;
            handlerPosition[Activity.ExtractEditor(34400)] = 195;
            handlerPosition[Activity.ExtractEditor(34432)] = 196;
            handlerPosition[Activity.ExtractEditor(33476)] = 197;
            handlerPosition[Activity.ExtractEditor(34456)] = 198;
            handlerPosition[Activity.ExtractEditor(34528)] = 199;
            handlerPosition[Activity.ExtractEditor(34473)] = 200;
            handlerPosition[Activity.ExtractEditor(34486)] = 201;
            handlerPosition[Activity.ExtractEditor(34509)] = 202;
            handlerPosition[Activity.ExtractEditor(34596)] = 203;
            handlerPosition[Activity.ExtractEditor(34541)] = 204;
            handlerPosition[Activity.ExtractEditor(34554)] = 205;
            handlerPosition[Activity.ExtractEditor(34577)] = 206;
            handlerPosition[Activity.ExtractEditor(33829)] = 207;
            handlerPosition[Activity.ExtractEditor(34609)] = 208;
            handlerPosition[Activity.ExtractEditor(34677)] = 209;
            handlerPosition[Activity.ExtractEditor(34622)] = 210;
            handlerPosition[Activity.ExtractEditor(34635)] = 211;
            handlerPosition[Activity.ExtractEditor(34690)] = 212;
            handlerPosition[Activity.ExtractEditor(34658)] = 213;
            handlerPosition[Activity.ExtractEditor(33691)] = 214;
            handlerPosition[Activity.ExtractEditor(33511)] = 215;
            handlerPosition[Activity.ExtractEditor(34771)] = 216;
            handlerPosition[Activity.ExtractEditor(34716)] = 217;
            handlerPosition[Activity.ExtractEditor(34729)] = 218;
            handlerPosition[Activity.ExtractEditor(34752)] = 219;
            handlerPosition[Activity.ExtractEditor(34784)] = 220;
            handlerPosition[Activity.ExtractEditor(33736)] = 221;
            // This closes the sequence at 222, the same last value as rootColor. Both tables
            // receive 223 assignments with values 0 through 222.
            handlerPosition[Activity.ExtractEditor(34797)] = 222;
        }
    }
}

#pragma warning restore 419

#pragma warning restore 1591
