/*
 * Builds a FileFactory instance with two fixed values and fills a static lookup table, lastCancel,
 * that maps strings to small integers. The constructor sets currentVersion and TestNetwork.
 * DisableNetwork works only on lastCancel and uses no instance state. It replaces the table with a
 * fresh dictionary, then writes one key per line. Each key is whatever FormInvoker.ViewDomain
 * returns for a literal integer, and the values count up from 0 to 222 in write order. Readers of
 * lastCancel see the table as it stood after the most recent call to DisableNetwork.
 */
using System.Collections.Generic;

namespace SeldaZo
{
	internal partial class FileFactory : MethodService
    {
        /// <summary>
        /// Each new instance gets currentVersion 2048 and TestNetwork 256. Both are literals and
        /// the constructor takes no arguments, so a caller that needs other values must assign them
        /// after construction. These assignments run after the MethodService base constructor, so
        /// they replace any value that constructor gave the same members.
        /// </summary>
        internal FileFactory()
        {
            currentVersion = 2048;
            TestNetwork = 256;
        }

        /// <summary>
        /// Rebuilds the string-to-index table from scratch on every call. The value written for
        /// each key is that line's position in the sequence, starting at 0. The method is private
        /// and static, so it is reachable only from inside FileFactory and can run before any
        /// instance exists. Calling it twice produces a new dictionary each time with the same
        /// contents, provided ViewDomain returns the same strings.
        /// </summary>
        private static void DisableNetwork()
        {
            // A new Dictionary replaces the old one rather than clearing it. Anything still
            // holding the previous reference keeps the old contents, and keys from an earlier
            // build cannot linger in the new table. The default string comparer applies, so
            // lookups are ordinal and case-sensitive.
            lastCancel = new Dictionary<string, int>();
            // Every entry goes through the indexer, not Add, so a key written twice does not
            // throw. The later value simply replaces the earlier one. If ViewDomain returned null
            // for any argument, the indexer would throw ArgumentNullException, and lastCancel
            // would be left holding a partly filled table.
            lastCancel[FormInvoker.ViewDomain(31891)] = 0;
            lastCancel[FormInvoker.ViewDomain(31902)] = 1;
            lastCancel[FormInvoker.ViewDomain(31915)] = 2;
            lastCancel[FormInvoker.ViewDomain(31932)] = 3;
            lastCancel[FormInvoker.ViewDomain(31953)] = 4;
            lastCancel[FormInvoker.ViewDomain(31966)] = 5;
            lastCancel[FormInvoker.ViewDomain(31981)] = 6;
            lastCancel[FormInvoker.ViewDomain(32770)] = 7;
            lastCancel[FormInvoker.ViewDomain(32021)] = 8;
            lastCancel[FormInvoker.ViewDomain(32040)] = 9;
            lastCancel[FormInvoker.ViewDomain(32061)] = 10;
            lastCancel[FormInvoker.ViewDomain(32078)] = 11;
            lastCancel[FormInvoker.ViewDomain(32087)] = 12;
            lastCancel[FormInvoker.ViewDomain(32098)] = 13;
            lastCancel[FormInvoker.ViewDomain(32111)] = 14;
            lastCancel[FormInvoker.ViewDomain(32124)] = 15;
            lastCancel[FormInvoker.ViewDomain(32135)] = 16;
            lastCancel[FormInvoker.ViewDomain(32144)] = 17;
            lastCancel[FormInvoker.ViewDomain(32151)] = 18;
            lastCancel[FormInvoker.ViewDomain(32158)] = 19;
            lastCancel[FormInvoker.ViewDomain(32169)] = 20;
            lastCancel[FormInvoker.ViewDomain(32178)] = 21;
            lastCancel[FormInvoker.ViewDomain(32187)] = 22;
            lastCancel[FormInvoker.ViewDomain(32194)] = 23;
            lastCancel[FormInvoker.ViewDomain(32205)] = 24;
            lastCancel[FormInvoker.ViewDomain(32216)] = 25;
            lastCancel[FormInvoker.ViewDomain(32225)] = 26;
            lastCancel[FormInvoker.ViewDomain(32236)] = 27;
            lastCancel[FormInvoker.ViewDomain(32255)] = 28;
            lastCancel[FormInvoker.ViewDomain(32264)] = 29;
            lastCancel[FormInvoker.ViewDomain(32275)] = 30;
            lastCancel[FormInvoker.ViewDomain(32290)] = 31;
            lastCancel[FormInvoker.ViewDomain(32307)] = 32;
            lastCancel[FormInvoker.ViewDomain(32312)] = 33;
            lastCancel[FormInvoker.ViewDomain(32315)] = 34;
            lastCancel[FormInvoker.ViewDomain(32318)] = 35;
            lastCancel[FormInvoker.ViewDomain(32321)] = 36;
            lastCancel[FormInvoker.ViewDomain(32324)] = 37;
            lastCancel[FormInvoker.ViewDomain(32327)] = 38;
            lastCancel[FormInvoker.ViewDomain(32330)] = 39;
            // From here on, the arguments no longer rise steadily: 166, 163, 30634 and 31032 sit
            // among values in the 32000s. The integer stored depends only on write order, never on
            // the size of the argument. Reordering or inserting lines shifts every value after the
            // change.
            lastCancel[FormInvoker.ViewDomain(166)] = 40;
            lastCancel[FormInvoker.ViewDomain(32333)] = 41;
            lastCancel[FormInvoker.ViewDomain(32336)] = 42;
            lastCancel[FormInvoker.ViewDomain(32339)] = 43;
            lastCancel[FormInvoker.ViewDomain(32342)] = 44;
            lastCancel[FormInvoker.ViewDomain(32345)] = 45;
            lastCancel[FormInvoker.ViewDomain(32348)] = 46;
            lastCancel[FormInvoker.ViewDomain(32351)] = 47;
            lastCancel[FormInvoker.ViewDomain(32354)] = 48;
            lastCancel[FormInvoker.ViewDomain(32357)] = 49;
            lastCancel[FormInvoker.ViewDomain(32360)] = 50;
            lastCancel[FormInvoker.ViewDomain(32363)] = 51;
            lastCancel[FormInvoker.ViewDomain(32366)] = 52;
            lastCancel[FormInvoker.ViewDomain(32369)] = 53;
            // Inserting a line anywhere above this point renumbers every later entry by one. Any
            // code that stores or compares these indices as fixed numbers would then read a
            // different key.
            lastCancel[FormInvoker.ViewDomain(163)] = 54;
            lastCancel[FormInvoker.ViewDomain(32372)] = 55;
            lastCancel[FormInvoker.ViewDomain(32375)] = 56;
            lastCancel[FormInvoker.ViewDomain(32378)] = 57;
            lastCancel[FormInvoker.ViewDomain(32381)] = 58;
            lastCancel[FormInvoker.ViewDomain(32384)] = 59;
            lastCancel[FormInvoker.ViewDomain(32407)] = 60;
            lastCancel[FormInvoker.ViewDomain(32426)] = 61;
            lastCancel[FormInvoker.ViewDomain(32451)] = 62;
            lastCancel[FormInvoker.ViewDomain(32474)] = 63;
            lastCancel[FormInvoker.ViewDomain(33192)] = 64;
            lastCancel[FormInvoker.ViewDomain(32514)] = 65;
            lastCancel[FormInvoker.ViewDomain(32517)] = 66;
            lastCancel[FormInvoker.ViewDomain(32520)] = 67;
            lastCancel[FormInvoker.ViewDomain(30634)] = 68;
            lastCancel[FormInvoker.ViewDomain(32523)] = 69;
            lastCancel[FormInvoker.ViewDomain(32526)] = 70;
            lastCancel[FormInvoker.ViewDomain(31032)] = 71;
            lastCancel[FormInvoker.ViewDomain(32529)] = 72;
            lastCancel[FormInvoker.ViewDomain(32532)] = 73;
            lastCancel[FormInvoker.ViewDomain(32535)] = 74;
            lastCancel[FormInvoker.ViewDomain(32538)] = 75;
            lastCancel[FormInvoker.ViewDomain(32541)] = 76;
            lastCancel[FormInvoker.ViewDomain(32544)] = 77;
            lastCancel[FormInvoker.ViewDomain(32547)] = 78;
            lastCancel[FormInvoker.ViewDomain(32550)] = 79;
            lastCancel[FormInvoker.ViewDomain(32553)] = 80;
            lastCancel[FormInvoker.ViewDomain(32556)] = 81;
            lastCancel[FormInvoker.ViewDomain(32559)] = 82;
            lastCancel[FormInvoker.ViewDomain(32562)] = 83;
            lastCancel[FormInvoker.ViewDomain(32565)] = 84;
            lastCancel[FormInvoker.ViewDomain(32568)] = 85;
            lastCancel[FormInvoker.ViewDomain(32571)] = 86;
            lastCancel[FormInvoker.ViewDomain(32574)] = 87;
            lastCancel[FormInvoker.ViewDomain(32577)] = 88;
            lastCancel[FormInvoker.ViewDomain(32580)] = 89;
            lastCancel[FormInvoker.ViewDomain(32583)] = 90;
            lastCancel[FormInvoker.ViewDomain(32586)] = 91;
            lastCancel[FormInvoker.ViewDomain(32605)] = 92;
            lastCancel[FormInvoker.ViewDomain(32612)] = 93;
            lastCancel[FormInvoker.ViewDomain(32633)] = 94;
            // Argument 33004 is written seven times, for values 95, 97, 109, 111, 112, 117 and
            // 125. If ViewDomain returns the same string for the same argument, each write
            // overwrites the previous one and only the last survives. A search of the table by
            // value for 95 would then find no key.
            lastCancel[FormInvoker.ViewDomain(33004)] = 95;
            // 38978 lies well above the range of the arguments around it. It still gets the next
            // index in sequence, 96, like every other line.
            lastCancel[FormInvoker.ViewDomain(38978)] = 96;
            lastCancel[FormInvoker.ViewDomain(33004)] = 97;
            lastCancel[FormInvoker.ViewDomain(33017)] = 98;
            lastCancel[FormInvoker.ViewDomain(32725)] = 99;
            lastCancel[FormInvoker.ViewDomain(33046)] = 100;
            lastCancel[FormInvoker.ViewDomain(33127)] = 101;
            lastCancel[FormInvoker.ViewDomain(32924)] = 102;
            lastCancel[FormInvoker.ViewDomain(32937)] = 103;
            lastCancel[FormInvoker.ViewDomain(33214)] = 104;
            lastCancel[FormInvoker.ViewDomain(33144)] = 105;
            lastCancel[FormInvoker.ViewDomain(34238)] = 106;
            lastCancel[FormInvoker.ViewDomain(32845)] = 107;
            lastCancel[FormInvoker.ViewDomain(33446)] = 108;
            lastCancel[FormInvoker.ViewDomain(33004)] = 109;
            lastCancel[FormInvoker.ViewDomain(34351)] = 110;
            lastCancel[FormInvoker.ViewDomain(33004)] = 111;
            lastCancel[FormInvoker.ViewDomain(33004)] = 112;
            lastCancel[FormInvoker.ViewDomain(32495)] = 113;
            // 32000 appears only once in the whole sequence, so its key keeps 114 unless a later
            // argument produces an equal string.
            lastCancel[FormInvoker.ViewDomain(32000)] = 114;
            lastCancel[FormInvoker.ViewDomain(32793)] = 115;
            lastCancel[FormInvoker.ViewDomain(33071)] = 116;
            lastCancel[FormInvoker.ViewDomain(33004)] = 117;
            lastCancel[FormInvoker.ViewDomain(32911)] = 118;
            lastCancel[FormInvoker.ViewDomain(33379)] = 119;
            lastCancel[FormInvoker.ViewDomain(33235)] = 120;
            lastCancel[FormInvoker.ViewDomain(33599)] = 121;
            lastCancel[FormInvoker.ViewDomain(34703)] = 122;
            lastCancel[FormInvoker.ViewDomain(32872)] = 123;
            lastCancel[FormInvoker.ViewDomain(33524)] = 124;
            // This is the final write for argument 33004, so 125 is the value that key ends with.
            // Values 95, 97, 109, 111, 112 and 117 belong to no key once the method returns.
            lastCancel[FormInvoker.ViewDomain(33004)] = 125;
            lastCancel[FormInvoker.ViewDomain(34816)] = 126;
            lastCancel[FormInvoker.ViewDomain(34332)] = 127;
            lastCancel[FormInvoker.ViewDomain(32654)] = 128;
            lastCancel[FormInvoker.ViewDomain(32675)] = 129;
            lastCancel[FormInvoker.ViewDomain(32684)] = 130;
            lastCancel[FormInvoker.ViewDomain(32753)] = 131;
            lastCancel[FormInvoker.ViewDomain(32718)] = 132;
            lastCancel[FormInvoker.ViewDomain(33704)] = 133;
            lastCancel[FormInvoker.ViewDomain(32738)] = 134;
            lastCancel[FormInvoker.ViewDomain(33289)] = 135;
            lastCancel[FormInvoker.ViewDomain(33880)] = 136;
            lastCancel[FormInvoker.ViewDomain(33397)] = 137;
            lastCancel[FormInvoker.ViewDomain(32818)] = 138;
            lastCancel[FormInvoker.ViewDomain(33573)] = 139;
            // Argument 32098 was already written with value 13. Given equal strings for equal
            // arguments, this later write moves that key to 140 and leaves 13 with no key.
            lastCancel[FormInvoker.ViewDomain(32098)] = 140;
            lastCancel[FormInvoker.ViewDomain(33797)] = 141;
            lastCancel[FormInvoker.ViewDomain(33246)] = 142;
            lastCancel[FormInvoker.ViewDomain(33723)] = 143;
            lastCancel[FormInvoker.ViewDomain(33640)] = 144;
            lastCancel[FormInvoker.ViewDomain(33774)] = 145;
            lastCancel[FormInvoker.ViewDomain(33853)] = 146;
            lastCancel[FormInvoker.ViewDomain(33203)] = 147;
            lastCancel[FormInvoker.ViewDomain(33594)] = 148;
            lastCancel[FormInvoker.ViewDomain(32985)] = 149;
            lastCancel[FormInvoker.ViewDomain(32956)] = 150;
            lastCancel[FormInvoker.ViewDomain(33315)] = 151;
            lastCancel[FormInvoker.ViewDomain(33550)] = 152;
            lastCancel[FormInvoker.ViewDomain(33451)] = 153;
            lastCancel[FormInvoker.ViewDomain(33098)] = 154;
            lastCancel[FormInvoker.ViewDomain(33670)] = 155;
            lastCancel[FormInvoker.ViewDomain(33625)] = 156;
            lastCancel[FormInvoker.ViewDomain(33747)] = 157;
            lastCancel[FormInvoker.ViewDomain(33167)] = 158;
            lastCancel[FormInvoker.ViewDomain(33954)] = 159;
            lastCancel[FormInvoker.ViewDomain(33899)] = 160;
            lastCancel[FormInvoker.ViewDomain(33912)] = 161;
            lastCancel[FormInvoker.ViewDomain(33978)] = 162;
            lastCancel[FormInvoker.ViewDomain(33935)] = 163;
            lastCancel[FormInvoker.ViewDomain(33967)] = 164;
            lastCancel[FormInvoker.ViewDomain(33392)] = 165;
            lastCancel[FormInvoker.ViewDomain(33991)] = 166;
            lastCancel[FormInvoker.ViewDomain(34063)] = 167;
            lastCancel[FormInvoker.ViewDomain(34008)] = 168;
            lastCancel[FormInvoker.ViewDomain(34021)] = 169;
            lastCancel[FormInvoker.ViewDomain(34044)] = 170;
            lastCancel[FormInvoker.ViewDomain(34131)] = 171;
            lastCancel[FormInvoker.ViewDomain(34076)] = 172;
            lastCancel[FormInvoker.ViewDomain(34089)] = 173;
            lastCancel[FormInvoker.ViewDomain(34112)] = 174;
            lastCancel[FormInvoker.ViewDomain(33618)] = 175;
            lastCancel[FormInvoker.ViewDomain(34144)] = 176;
            lastCancel[FormInvoker.ViewDomain(34212)] = 177;
            lastCancel[FormInvoker.ViewDomain(34157)] = 178;
            lastCancel[FormInvoker.ViewDomain(34170)] = 179;
            lastCancel[FormInvoker.ViewDomain(34225)] = 180;
            lastCancel[FormInvoker.ViewDomain(34193)] = 181;
            lastCancel[FormInvoker.ViewDomain(33836)] = 182;
            lastCancel[FormInvoker.ViewDomain(33433)] = 183;
            lastCancel[FormInvoker.ViewDomain(34306)] = 184;
            lastCancel[FormInvoker.ViewDomain(34251)] = 185;
            lastCancel[FormInvoker.ViewDomain(34264)] = 186;
            lastCancel[FormInvoker.ViewDomain(34287)] = 187;
            lastCancel[FormInvoker.ViewDomain(34319)] = 188;
            lastCancel[FormInvoker.ViewDomain(33659)] = 189;
            lastCancel[FormInvoker.ViewDomain(33529)] = 190;
            lastCancel[FormInvoker.ViewDomain(34419)] = 191;
            lastCancel[FormInvoker.ViewDomain(34364)] = 192;
            lastCancel[FormInvoker.ViewDomain(34377)] = 193;
            lastCancel[FormInvoker.ViewDomain(34443)] = 194;
            lastCancel[FormInvoker.ViewDomain(34400)] = 195;
            lastCancel[FormInvoker.ViewDomain(34432)] = 196;
            lastCancel[FormInvoker.ViewDomain(33476)] = 197;
            lastCancel[FormInvoker.ViewDomain(34456)] = 198;
            lastCancel[FormInvoker.ViewDomain(34528)] = 199;
            lastCancel[FormInvoker.ViewDomain(34473)] = 200;
            lastCancel[FormInvoker.ViewDomain(34486)] = 201;
            lastCancel[FormInvoker.ViewDomain(34509)] = 202;
            lastCancel[FormInvoker.ViewDomain(34596)] = 203;
            lastCancel[FormInvoker.ViewDomain(34541)] = 204;
            lastCancel[FormInvoker.ViewDomain(34554)] = 205;
            lastCancel[FormInvoker.ViewDomain(34577)] = 206;
            lastCancel[FormInvoker.ViewDomain(33829)] = 207;
            lastCancel[FormInvoker.ViewDomain(34609)] = 208;
            lastCancel[FormInvoker.ViewDomain(34677)] = 209;
            lastCancel[FormInvoker.ViewDomain(34622)] = 210;
            lastCancel[FormInvoker.ViewDomain(34635)] = 211;
            lastCancel[FormInvoker.ViewDomain(34690)] = 212;
            lastCancel[FormInvoker.ViewDomain(34658)] = 213;
            lastCancel[FormInvoker.ViewDomain(33691)] = 214;
            lastCancel[FormInvoker.ViewDomain(33511)] = 215;
            lastCancel[FormInvoker.ViewDomain(34771)] = 216;
            lastCancel[FormInvoker.ViewDomain(34716)] = 217;
            lastCancel[FormInvoker.ViewDomain(34729)] = 218;
            lastCancel[FormInvoker.ViewDomain(34752)] = 219;
            lastCancel[FormInvoker.ViewDomain(34784)] = 220;
            lastCancel[FormInvoker.ViewDomain(33736)] = 221;
            // The last write stores 222, the highest index. There are 223 writes in all, but
            // arguments 33004 and 32098 repeat, so the finished table holds fewer than 223 keys.
            // It holds fewer still if two different arguments produce equal strings. Values
            // skipped by overwrites leave gaps in the range 0 to 222.
            lastCancel[FormInvoker.ViewDomain(34797)] = 222;
        }
    }
}
