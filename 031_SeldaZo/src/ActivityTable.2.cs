using System.Collections.Generic;

namespace SeldaZo
{
    internal partial class ActivityTable : RegistryHelper
    {
        /// <summary>
        /// Sets the two size values this helper works with: lockPosition to 2048 and NavigateLine
        /// to 256, so lockPosition is eight times NavigateLine. They are fixed per instance, and
        /// anything derived from them changes if either constant does.
        /// </summary>
        internal ActivityTable()
        {
            lockPosition = 2048;
            NavigateLine = 256;
        }

        /// <summary>
        /// Builds urlCount from scratch as a name-to-position table with positions 0 through 222 in
        /// one sequence. It assigns a new dictionary to the static field, so each call drops any
        /// earlier table rather than adding to it. Code holding a reference to the old dictionary
        /// keeps seeing the old one.
        /// </summary>
        private static void EditWindow()
        {
            // A new dictionary is created before any entry is written. The indexer writes below
            // then start from an empty table.
            urlCount = new Dictionary<string, int>();
            // Each name comes from AspectStack.SelectPage with a numeric argument, and its
            // position is the literal on the right. Lookups depend on the returned string matching
            // exactly, since the default string comparer is ordinal and case-sensitive.
            urlCount[AspectStack.SelectPage(31891)] = 0;
            urlCount[AspectStack.SelectPage(31902)] = 1;
            urlCount[AspectStack.SelectPage(31915)] = 2;
            urlCount[AspectStack.SelectPage(31932)] = 3;
            urlCount[AspectStack.SelectPage(31953)] = 4;
            urlCount[AspectStack.SelectPage(31966)] = 5;
            urlCount[AspectStack.SelectPage(31981)] = 6;
            urlCount[AspectStack.SelectPage(32770)] = 7;
            urlCount[AspectStack.SelectPage(32021)] = 8;
            urlCount[AspectStack.SelectPage(32040)] = 9;
            urlCount[AspectStack.SelectPage(32061)] = 10;
            urlCount[AspectStack.SelectPage(32078)] = 11;
            urlCount[AspectStack.SelectPage(32087)] = 12;
            urlCount[AspectStack.SelectPage(32098)] = 13;
            urlCount[AspectStack.SelectPage(32111)] = 14;
            urlCount[AspectStack.SelectPage(32124)] = 15;
            urlCount[AspectStack.SelectPage(32135)] = 16;
            urlCount[AspectStack.SelectPage(32144)] = 17;
            urlCount[AspectStack.SelectPage(32151)] = 18;
            urlCount[AspectStack.SelectPage(32158)] = 19;
            urlCount[AspectStack.SelectPage(32169)] = 20;
            urlCount[AspectStack.SelectPage(32178)] = 21;
            urlCount[AspectStack.SelectPage(32187)] = 22;
            urlCount[AspectStack.SelectPage(32194)] = 23;
            urlCount[AspectStack.SelectPage(32205)] = 24;
            urlCount[AspectStack.SelectPage(32216)] = 25;
            urlCount[AspectStack.SelectPage(32225)] = 26;
            urlCount[AspectStack.SelectPage(32236)] = 27;
            urlCount[AspectStack.SelectPage(32255)] = 28;
            urlCount[AspectStack.SelectPage(32264)] = 29;
            urlCount[AspectStack.SelectPage(32275)] = 30;
            urlCount[AspectStack.SelectPage(32290)] = 31;
            urlCount[AspectStack.SelectPage(32307)] = 32;
            urlCount[AspectStack.SelectPage(32312)] = 33;
            urlCount[AspectStack.SelectPage(32315)] = 34;
            urlCount[AspectStack.SelectPage(32318)] = 35;
            urlCount[AspectStack.SelectPage(32321)] = 36;
            urlCount[AspectStack.SelectPage(32324)] = 37;
            urlCount[AspectStack.SelectPage(32327)] = 38;
            urlCount[AspectStack.SelectPage(32330)] = 39;
            // The argument here lies far below the surrounding run. Keep it exactly as written,
            // since the position depends only on the string it returns.
            urlCount[AspectStack.SelectPage(166)] = 40;
            urlCount[AspectStack.SelectPage(32333)] = 41;
            urlCount[AspectStack.SelectPage(32336)] = 42;
            urlCount[AspectStack.SelectPage(32339)] = 43;
            urlCount[AspectStack.SelectPage(32342)] = 44;
            urlCount[AspectStack.SelectPage(32345)] = 45;
            urlCount[AspectStack.SelectPage(32348)] = 46;
            urlCount[AspectStack.SelectPage(32351)] = 47;
            urlCount[AspectStack.SelectPage(32354)] = 48;
            urlCount[AspectStack.SelectPage(32357)] = 49;
            urlCount[AspectStack.SelectPage(32360)] = 50;
            urlCount[AspectStack.SelectPage(32363)] = 51;
            urlCount[AspectStack.SelectPage(32366)] = 52;
            urlCount[AspectStack.SelectPage(32369)] = 53;
            urlCount[AspectStack.SelectPage(163)] = 54;
            urlCount[AspectStack.SelectPage(32372)] = 55;
            urlCount[AspectStack.SelectPage(32375)] = 56;
            urlCount[AspectStack.SelectPage(32378)] = 57;
            urlCount[AspectStack.SelectPage(32381)] = 58;
            urlCount[AspectStack.SelectPage(32384)] = 59;
            urlCount[AspectStack.SelectPage(32407)] = 60;
            urlCount[AspectStack.SelectPage(32426)] = 61;
            urlCount[AspectStack.SelectPage(32451)] = 62;
            urlCount[AspectStack.SelectPage(32474)] = 63;
            // The order of the lines matters only where keys repeat. Otherwise each line adds its
            // own key, and the position values don't depend on where the line sits.
            urlCount[AspectStack.SelectPage(33192)] = 64;
            urlCount[AspectStack.SelectPage(32514)] = 65;
            urlCount[AspectStack.SelectPage(32517)] = 66;
            urlCount[AspectStack.SelectPage(32520)] = 67;
            urlCount[AspectStack.SelectPage(30634)] = 68;
            urlCount[AspectStack.SelectPage(32523)] = 69;
            urlCount[AspectStack.SelectPage(32526)] = 70;
            urlCount[AspectStack.SelectPage(31032)] = 71;
            urlCount[AspectStack.SelectPage(32529)] = 72;
            urlCount[AspectStack.SelectPage(32532)] = 73;
            urlCount[AspectStack.SelectPage(32535)] = 74;
            urlCount[AspectStack.SelectPage(32538)] = 75;
            urlCount[AspectStack.SelectPage(32541)] = 76;
            urlCount[AspectStack.SelectPage(32544)] = 77;
            urlCount[AspectStack.SelectPage(32547)] = 78;
            urlCount[AspectStack.SelectPage(32550)] = 79;
            urlCount[AspectStack.SelectPage(32553)] = 80;
            urlCount[AspectStack.SelectPage(32556)] = 81;
            urlCount[AspectStack.SelectPage(32559)] = 82;
            urlCount[AspectStack.SelectPage(32562)] = 83;
            urlCount[AspectStack.SelectPage(32565)] = 84;
            urlCount[AspectStack.SelectPage(32568)] = 85;
            urlCount[AspectStack.SelectPage(32571)] = 86;
            urlCount[AspectStack.SelectPage(32574)] = 87;
            urlCount[AspectStack.SelectPage(32577)] = 88;
            urlCount[AspectStack.SelectPage(32580)] = 89;
            urlCount[AspectStack.SelectPage(32583)] = 90;
            urlCount[AspectStack.SelectPage(32586)] = 91;
            urlCount[AspectStack.SelectPage(32605)] = 92;
            urlCount[AspectStack.SelectPage(32612)] = 93;
            urlCount[AspectStack.SelectPage(32633)] = 94;
            // The indexer replaces an existing value instead of throwing, as Add would. If
            // SelectPage returns the same string for the same argument, this key is written again
            // at 97, 109, 111, 112, 117 and 125, so the key ends mapped to 125, not 95. The table
            // then has fewer entries than the 223 positions written.
            urlCount[AspectStack.SelectPage(33004)] = 95;
            // The 96-to-97 step is not a separate key if the argument at 117 returns the string
            // already stored at 115. Only the last write for a key survives. Moving any of those
            // lines changes which position the key keeps.
            urlCount[AspectStack.SelectPage(38978)] = 96;
            urlCount[AspectStack.SelectPage(33004)] = 97;
            urlCount[AspectStack.SelectPage(33017)] = 98;
            urlCount[AspectStack.SelectPage(32725)] = 99;
            urlCount[AspectStack.SelectPage(33046)] = 100;
            urlCount[AspectStack.SelectPage(33127)] = 101;
            urlCount[AspectStack.SelectPage(32924)] = 102;
            urlCount[AspectStack.SelectPage(32937)] = 103;
            urlCount[AspectStack.SelectPage(33214)] = 104;
            urlCount[AspectStack.SelectPage(33144)] = 105;
            urlCount[AspectStack.SelectPage(34238)] = 106;
            urlCount[AspectStack.SelectPage(32845)] = 107;
            urlCount[AspectStack.SelectPage(33446)] = 108;
            urlCount[AspectStack.SelectPage(33004)] = 109;
            urlCount[AspectStack.SelectPage(34351)] = 110;
            urlCount[AspectStack.SelectPage(33004)] = 111;
            urlCount[AspectStack.SelectPage(33004)] = 112;
            urlCount[AspectStack.SelectPage(32495)] = 113;
            urlCount[AspectStack.SelectPage(32000)] = 114;
            urlCount[AspectStack.SelectPage(32793)] = 115;
            urlCount[AspectStack.SelectPage(33071)] = 116;
            urlCount[AspectStack.SelectPage(33004)] = 117;
            urlCount[AspectStack.SelectPage(32911)] = 118;
            urlCount[AspectStack.SelectPage(33379)] = 119;
            urlCount[AspectStack.SelectPage(33235)] = 120;
            urlCount[AspectStack.SelectPage(33599)] = 121;
            urlCount[AspectStack.SelectPage(34703)] = 122;
            urlCount[AspectStack.SelectPage(32872)] = 123;
            urlCount[AspectStack.SelectPage(33524)] = 124;
            urlCount[AspectStack.SelectPage(33004)] = 125;
            urlCount[AspectStack.SelectPage(34816)] = 126;
            urlCount[AspectStack.SelectPage(34332)] = 127;
            urlCount[AspectStack.SelectPage(32654)] = 128;
            urlCount[AspectStack.SelectPage(32675)] = 129;
            urlCount[AspectStack.SelectPage(32684)] = 130;
            urlCount[AspectStack.SelectPage(32753)] = 131;
            urlCount[AspectStack.SelectPage(32718)] = 132;
            urlCount[AspectStack.SelectPage(33704)] = 133;
            urlCount[AspectStack.SelectPage(32738)] = 134;
            urlCount[AspectStack.SelectPage(33289)] = 135;
            urlCount[AspectStack.SelectPage(33880)] = 136;
            urlCount[AspectStack.SelectPage(33397)] = 137;
            urlCount[AspectStack.SelectPage(32818)] = 138;
            urlCount[AspectStack.SelectPage(33573)] = 139;
            // The same argument was used at 33 for position 13. With equal strings this write
            // moves that key to 140, and no key is left at 13.
            urlCount[AspectStack.SelectPage(32098)] = 140;
            urlCount[AspectStack.SelectPage(33797)] = 141;
            urlCount[AspectStack.SelectPage(33246)] = 142;
            urlCount[AspectStack.SelectPage(33723)] = 143;
            urlCount[AspectStack.SelectPage(33640)] = 144;
            urlCount[AspectStack.SelectPage(33774)] = 145;
            urlCount[AspectStack.SelectPage(33853)] = 146;
            urlCount[AspectStack.SelectPage(33203)] = 147;
            urlCount[AspectStack.SelectPage(33594)] = 148;
            urlCount[AspectStack.SelectPage(32985)] = 149;
            urlCount[AspectStack.SelectPage(32956)] = 150;
            urlCount[AspectStack.SelectPage(33315)] = 151;
            urlCount[AspectStack.SelectPage(33550)] = 152;
            urlCount[AspectStack.SelectPage(33451)] = 153;
            urlCount[AspectStack.SelectPage(33098)] = 154;
            urlCount[AspectStack.SelectPage(33670)] = 155;
            urlCount[AspectStack.SelectPage(33625)] = 156;
            urlCount[AspectStack.SelectPage(33747)] = 157;
            urlCount[AspectStack.SelectPage(33167)] = 158;
            urlCount[AspectStack.SelectPage(33954)] = 159;
            urlCount[AspectStack.SelectPage(33899)] = 160;
            urlCount[AspectStack.SelectPage(33912)] = 161;
            urlCount[AspectStack.SelectPage(33978)] = 162;
            urlCount[AspectStack.SelectPage(33935)] = 163;
            urlCount[AspectStack.SelectPage(33967)] = 164;
            urlCount[AspectStack.SelectPage(33392)] = 165;
            urlCount[AspectStack.SelectPage(33991)] = 166;
            urlCount[AspectStack.SelectPage(34063)] = 167;
            urlCount[AspectStack.SelectPage(34008)] = 168;
            urlCount[AspectStack.SelectPage(34021)] = 169;
            urlCount[AspectStack.SelectPage(34044)] = 170;
            urlCount[AspectStack.SelectPage(34131)] = 171;
            urlCount[AspectStack.SelectPage(34076)] = 172;
            urlCount[AspectStack.SelectPage(34089)] = 173;
            urlCount[AspectStack.SelectPage(34112)] = 174;
            urlCount[AspectStack.SelectPage(33618)] = 175;
            urlCount[AspectStack.SelectPage(34144)] = 176;
            urlCount[AspectStack.SelectPage(34212)] = 177;
            urlCount[AspectStack.SelectPage(34157)] = 178;
            urlCount[AspectStack.SelectPage(34170)] = 179;
            urlCount[AspectStack.SelectPage(34225)] = 180;
            urlCount[AspectStack.SelectPage(34193)] = 181;
            urlCount[AspectStack.SelectPage(33836)] = 182;
            urlCount[AspectStack.SelectPage(33433)] = 183;
            urlCount[AspectStack.SelectPage(34306)] = 184;
            urlCount[AspectStack.SelectPage(34251)] = 185;
            urlCount[AspectStack.SelectPage(34264)] = 186;
            urlCount[AspectStack.SelectPage(34287)] = 187;
            urlCount[AspectStack.SelectPage(34319)] = 188;
            urlCount[AspectStack.SelectPage(33659)] = 189;
            urlCount[AspectStack.SelectPage(33529)] = 190;
            urlCount[AspectStack.SelectPage(34419)] = 191;
            urlCount[AspectStack.SelectPage(34364)] = 192;
            urlCount[AspectStack.SelectPage(34377)] = 193;
            urlCount[AspectStack.SelectPage(34443)] = 194;
            urlCount[AspectStack.SelectPage(34400)] = 195;
            urlCount[AspectStack.SelectPage(34432)] = 196;
            urlCount[AspectStack.SelectPage(33476)] = 197;
            urlCount[AspectStack.SelectPage(34456)] = 198;
            urlCount[AspectStack.SelectPage(34528)] = 199;
            urlCount[AspectStack.SelectPage(34473)] = 200;
            urlCount[AspectStack.SelectPage(34486)] = 201;
            urlCount[AspectStack.SelectPage(34509)] = 202;
            urlCount[AspectStack.SelectPage(34596)] = 203;
            urlCount[AspectStack.SelectPage(34541)] = 204;
            urlCount[AspectStack.SelectPage(34554)] = 205;
            urlCount[AspectStack.SelectPage(34577)] = 206;
            urlCount[AspectStack.SelectPage(33829)] = 207;
            urlCount[AspectStack.SelectPage(34609)] = 208;
            urlCount[AspectStack.SelectPage(34677)] = 209;
            urlCount[AspectStack.SelectPage(34622)] = 210;
            urlCount[AspectStack.SelectPage(34635)] = 211;
            urlCount[AspectStack.SelectPage(34690)] = 212;
            urlCount[AspectStack.SelectPage(34658)] = 213;
            urlCount[AspectStack.SelectPage(33691)] = 214;
            urlCount[AspectStack.SelectPage(33511)] = 215;
            urlCount[AspectStack.SelectPage(34771)] = 216;
            urlCount[AspectStack.SelectPage(34716)] = 217;
            urlCount[AspectStack.SelectPage(34729)] = 218;
            urlCount[AspectStack.SelectPage(34752)] = 219;
            urlCount[AspectStack.SelectPage(34784)] = 220;
            urlCount[AspectStack.SelectPage(33736)] = 221;
            urlCount[AspectStack.SelectPage(34797)] = 222;
        }

        /// <summary>
        /// Builds childLock with the same arguments and positions, in the same order, as urlCount.
        /// A change to one table's entries needs the same change in the other, or the two tables
        /// map names to different positions. Like urlCount, it replaces the static field with a new
        /// dictionary on every call.
        /// </summary>
        private static void AttachMethod()
        {
            // Starts from an empty dictionary, so no entry from an earlier call survives a
            // rebuild.
            childLock = new Dictionary<string, int>();
            childLock[AspectStack.SelectPage(31891)] = 0;
            childLock[AspectStack.SelectPage(31902)] = 1;
            childLock[AspectStack.SelectPage(31915)] = 2;
            childLock[AspectStack.SelectPage(31932)] = 3;
            childLock[AspectStack.SelectPage(31953)] = 4;
            childLock[AspectStack.SelectPage(31966)] = 5;
            childLock[AspectStack.SelectPage(31981)] = 6;
            childLock[AspectStack.SelectPage(32770)] = 7;
            childLock[AspectStack.SelectPage(32021)] = 8;
            childLock[AspectStack.SelectPage(32040)] = 9;
            childLock[AspectStack.SelectPage(32061)] = 10;
            childLock[AspectStack.SelectPage(32078)] = 11;
            childLock[AspectStack.SelectPage(32087)] = 12;
            childLock[AspectStack.SelectPage(32098)] = 13;
            childLock[AspectStack.SelectPage(32111)] = 14;
            childLock[AspectStack.SelectPage(32124)] = 15;
            childLock[AspectStack.SelectPage(32135)] = 16;
            childLock[AspectStack.SelectPage(32144)] = 17;
            childLock[AspectStack.SelectPage(32151)] = 18;
            childLock[AspectStack.SelectPage(32158)] = 19;
            childLock[AspectStack.SelectPage(32169)] = 20;
            childLock[AspectStack.SelectPage(32178)] = 21;
            childLock[AspectStack.SelectPage(32187)] = 22;
            childLock[AspectStack.SelectPage(32194)] = 23;
            childLock[AspectStack.SelectPage(32205)] = 24;
            childLock[AspectStack.SelectPage(32216)] = 25;
            childLock[AspectStack.SelectPage(32225)] = 26;
            childLock[AspectStack.SelectPage(32236)] = 27;
            childLock[AspectStack.SelectPage(32255)] = 28;
            childLock[AspectStack.SelectPage(32264)] = 29;
            childLock[AspectStack.SelectPage(32275)] = 30;
            childLock[AspectStack.SelectPage(32290)] = 31;
            childLock[AspectStack.SelectPage(32307)] = 32;
            childLock[AspectStack.SelectPage(32312)] = 33;
            childLock[AspectStack.SelectPage(32315)] = 34;
            childLock[AspectStack.SelectPage(32318)] = 35;
            childLock[AspectStack.SelectPage(32321)] = 36;
            childLock[AspectStack.SelectPage(32324)] = 37;
            childLock[AspectStack.SelectPage(32327)] = 38;
            childLock[AspectStack.SelectPage(32330)] = 39;
            childLock[AspectStack.SelectPage(166)] = 40;
            childLock[AspectStack.SelectPage(32333)] = 41;
            childLock[AspectStack.SelectPage(32336)] = 42;
            childLock[AspectStack.SelectPage(32339)] = 43;
            childLock[AspectStack.SelectPage(32342)] = 44;
            childLock[AspectStack.SelectPage(32345)] = 45;
            childLock[AspectStack.SelectPage(32348)] = 46;
            childLock[AspectStack.SelectPage(32351)] = 47;
            childLock[AspectStack.SelectPage(32354)] = 48;
            childLock[AspectStack.SelectPage(32357)] = 49;
            childLock[AspectStack.SelectPage(32360)] = 50;
            childLock[AspectStack.SelectPage(32363)] = 51;
            childLock[AspectStack.SelectPage(32366)] = 52;
            childLock[AspectStack.SelectPage(32369)] = 53;
            childLock[AspectStack.SelectPage(163)] = 54;
            childLock[AspectStack.SelectPage(32372)] = 55;
            childLock[AspectStack.SelectPage(32375)] = 56;
            childLock[AspectStack.SelectPage(32378)] = 57;
            childLock[AspectStack.SelectPage(32381)] = 58;
            childLock[AspectStack.SelectPage(32384)] = 59;
            childLock[AspectStack.SelectPage(32407)] = 60;
            childLock[AspectStack.SelectPage(32426)] = 61;
            childLock[AspectStack.SelectPage(32451)] = 62;
            childLock[AspectStack.SelectPage(32474)] = 63;
            childLock[AspectStack.SelectPage(33192)] = 64;
            childLock[AspectStack.SelectPage(32514)] = 65;
            childLock[AspectStack.SelectPage(32517)] = 66;
            childLock[AspectStack.SelectPage(32520)] = 67;
            childLock[AspectStack.SelectPage(30634)] = 68;
            childLock[AspectStack.SelectPage(32523)] = 69;
            childLock[AspectStack.SelectPage(32526)] = 70;
            childLock[AspectStack.SelectPage(31032)] = 71;
            childLock[AspectStack.SelectPage(32529)] = 72;
            childLock[AspectStack.SelectPage(32532)] = 73;
            childLock[AspectStack.SelectPage(32535)] = 74;
            childLock[AspectStack.SelectPage(32538)] = 75;
            childLock[AspectStack.SelectPage(32541)] = 76;
            childLock[AspectStack.SelectPage(32544)] = 77;
            childLock[AspectStack.SelectPage(32547)] = 78;
            childLock[AspectStack.SelectPage(32550)] = 79;
            childLock[AspectStack.SelectPage(32553)] = 80;
            childLock[AspectStack.SelectPage(32556)] = 81;
            childLock[AspectStack.SelectPage(32559)] = 82;
            childLock[AspectStack.SelectPage(32562)] = 83;
            childLock[AspectStack.SelectPage(32565)] = 84;
            childLock[AspectStack.SelectPage(32568)] = 85;
            childLock[AspectStack.SelectPage(32571)] = 86;
            childLock[AspectStack.SelectPage(32574)] = 87;
            childLock[AspectStack.SelectPage(32577)] = 88;
            childLock[AspectStack.SelectPage(32580)] = 89;
            childLock[AspectStack.SelectPage(32583)] = 90;
            childLock[AspectStack.SelectPage(32586)] = 91;
            childLock[AspectStack.SelectPage(32605)] = 92;
            childLock[AspectStack.SelectPage(32612)] = 93;
            childLock[AspectStack.SelectPage(32633)] = 94;
            // The indexer overwrites a repeated key. If the same string comes back for this
            // argument, the writes at 345, 357, 359, 360, 365 and 373 leave it at 125.
            childLock[AspectStack.SelectPage(33004)] = 95;
            childLock[AspectStack.SelectPage(38978)] = 96;
            childLock[AspectStack.SelectPage(33004)] = 97;
            childLock[AspectStack.SelectPage(33017)] = 98;
            childLock[AspectStack.SelectPage(32725)] = 99;
            childLock[AspectStack.SelectPage(33046)] = 100;
            childLock[AspectStack.SelectPage(33127)] = 101;
            childLock[AspectStack.SelectPage(32924)] = 102;
            childLock[AspectStack.SelectPage(32937)] = 103;
            childLock[AspectStack.SelectPage(33214)] = 104;
            childLock[AspectStack.SelectPage(33144)] = 105;
            childLock[AspectStack.SelectPage(34238)] = 106;
            childLock[AspectStack.SelectPage(32845)] = 107;
            childLock[AspectStack.SelectPage(33446)] = 108;
            childLock[AspectStack.SelectPage(33004)] = 109;
            childLock[AspectStack.SelectPage(34351)] = 110;
            childLock[AspectStack.SelectPage(33004)] = 111;
            childLock[AspectStack.SelectPage(33004)] = 112;
            childLock[AspectStack.SelectPage(32495)] = 113;
            childLock[AspectStack.SelectPage(32000)] = 114;
            childLock[AspectStack.SelectPage(32793)] = 115;
            childLock[AspectStack.SelectPage(33071)] = 116;
            childLock[AspectStack.SelectPage(33004)] = 117;
            childLock[AspectStack.SelectPage(32911)] = 118;
            childLock[AspectStack.SelectPage(33379)] = 119;
            childLock[AspectStack.SelectPage(33235)] = 120;
            childLock[AspectStack.SelectPage(33599)] = 121;
            childLock[AspectStack.SelectPage(34703)] = 122;
            childLock[AspectStack.SelectPage(32872)] = 123;
            childLock[AspectStack.SelectPage(33524)] = 124;
            childLock[AspectStack.SelectPage(33004)] = 125;
            childLock[AspectStack.SelectPage(34816)] = 126;
            childLock[AspectStack.SelectPage(34332)] = 127;
            childLock[AspectStack.SelectPage(32654)] = 128;
            childLock[AspectStack.SelectPage(32675)] = 129;
            childLock[AspectStack.SelectPage(32684)] = 130;
            childLock[AspectStack.SelectPage(32753)] = 131;
            childLock[AspectStack.SelectPage(32718)] = 132;
            childLock[AspectStack.SelectPage(33704)] = 133;
            childLock[AspectStack.SelectPage(32738)] = 134;
            childLock[AspectStack.SelectPage(33289)] = 135;
            childLock[AspectStack.SelectPage(33880)] = 136;
            childLock[AspectStack.SelectPage(33397)] = 137;
            childLock[AspectStack.SelectPage(32818)] = 138;
            childLock[AspectStack.SelectPage(33573)] = 139;
            // Repeats the argument from 261. With equal strings the key ends at 140, and position
            // 13 has no key.
            childLock[AspectStack.SelectPage(32098)] = 140;
            childLock[AspectStack.SelectPage(33797)] = 141;
            childLock[AspectStack.SelectPage(33246)] = 142;
            childLock[AspectStack.SelectPage(33723)] = 143;
            childLock[AspectStack.SelectPage(33640)] = 144;
            childLock[AspectStack.SelectPage(33774)] = 145;
            childLock[AspectStack.SelectPage(33853)] = 146;
            childLock[AspectStack.SelectPage(33203)] = 147;
            childLock[AspectStack.SelectPage(33594)] = 148;
            childLock[AspectStack.SelectPage(32985)] = 149;
            childLock[AspectStack.SelectPage(32956)] = 150;
            childLock[AspectStack.SelectPage(33315)] = 151;
            childLock[AspectStack.SelectPage(33550)] = 152;
            childLock[AspectStack.SelectPage(33451)] = 153;
            childLock[AspectStack.SelectPage(33098)] = 154;
            childLock[AspectStack.SelectPage(33670)] = 155;
            childLock[AspectStack.SelectPage(33625)] = 156;
            childLock[AspectStack.SelectPage(33747)] = 157;
            childLock[AspectStack.SelectPage(33167)] = 158;
            childLock[AspectStack.SelectPage(33954)] = 159;
            childLock[AspectStack.SelectPage(33899)] = 160;
            childLock[AspectStack.SelectPage(33912)] = 161;
            childLock[AspectStack.SelectPage(33978)] = 162;
            childLock[AspectStack.SelectPage(33935)] = 163;
            childLock[AspectStack.SelectPage(33967)] = 164;
            childLock[AspectStack.SelectPage(33392)] = 165;
            childLock[AspectStack.SelectPage(33991)] = 166;
            childLock[AspectStack.SelectPage(34063)] = 167;
            childLock[AspectStack.SelectPage(34008)] = 168;
            childLock[AspectStack.SelectPage(34021)] = 169;
            childLock[AspectStack.SelectPage(34044)] = 170;
            childLock[AspectStack.SelectPage(34131)] = 171;
            childLock[AspectStack.SelectPage(34076)] = 172;
            childLock[AspectStack.SelectPage(34089)] = 173;
            childLock[AspectStack.SelectPage(34112)] = 174;
            childLock[AspectStack.SelectPage(33618)] = 175;
            childLock[AspectStack.SelectPage(34144)] = 176;
            childLock[AspectStack.SelectPage(34212)] = 177;
            childLock[AspectStack.SelectPage(34157)] = 178;
            childLock[AspectStack.SelectPage(34170)] = 179;
            childLock[AspectStack.SelectPage(34225)] = 180;
            childLock[AspectStack.SelectPage(34193)] = 181;
            childLock[AspectStack.SelectPage(33836)] = 182;
            childLock[AspectStack.SelectPage(33433)] = 183;
            childLock[AspectStack.SelectPage(34306)] = 184;
            childLock[AspectStack.SelectPage(34251)] = 185;
            childLock[AspectStack.SelectPage(34264)] = 186;
            childLock[AspectStack.SelectPage(34287)] = 187;
            childLock[AspectStack.SelectPage(34319)] = 188;
            childLock[AspectStack.SelectPage(33659)] = 189;
            childLock[AspectStack.SelectPage(33529)] = 190;
            childLock[AspectStack.SelectPage(34419)] = 191;
            childLock[AspectStack.SelectPage(34364)] = 192;
            childLock[AspectStack.SelectPage(34377)] = 193;
            childLock[AspectStack.SelectPage(34443)] = 194;
            childLock[AspectStack.SelectPage(34400)] = 195;
            childLock[AspectStack.SelectPage(34432)] = 196;
            childLock[AspectStack.SelectPage(33476)] = 197;
            childLock[AspectStack.SelectPage(34456)] = 198;
            childLock[AspectStack.SelectPage(34528)] = 199;
            childLock[AspectStack.SelectPage(34473)] = 200;
            childLock[AspectStack.SelectPage(34486)] = 201;
            childLock[AspectStack.SelectPage(34509)] = 202;
            childLock[AspectStack.SelectPage(34596)] = 203;
            childLock[AspectStack.SelectPage(34541)] = 204;
            childLock[AspectStack.SelectPage(34554)] = 205;
            childLock[AspectStack.SelectPage(34577)] = 206;
            childLock[AspectStack.SelectPage(33829)] = 207;
            childLock[AspectStack.SelectPage(34609)] = 208;
            childLock[AspectStack.SelectPage(34677)] = 209;
            childLock[AspectStack.SelectPage(34622)] = 210;
            childLock[AspectStack.SelectPage(34635)] = 211;
            childLock[AspectStack.SelectPage(34690)] = 212;
            childLock[AspectStack.SelectPage(34658)] = 213;
            childLock[AspectStack.SelectPage(33691)] = 214;
            childLock[AspectStack.SelectPage(33511)] = 215;
            childLock[AspectStack.SelectPage(34771)] = 216;
            childLock[AspectStack.SelectPage(34716)] = 217;
            childLock[AspectStack.SelectPage(34729)] = 218;
            childLock[AspectStack.SelectPage(34752)] = 219;
            childLock[AspectStack.SelectPage(34784)] = 220;
            childLock[AspectStack.SelectPage(33736)] = 221;
            // This is the last write, at position 222. The highest position any key can hold is
            // 222, though some positions may end with no key because of the overwrites above.
            childLock[AspectStack.SelectPage(34797)] = 222;
        }
    }
}
