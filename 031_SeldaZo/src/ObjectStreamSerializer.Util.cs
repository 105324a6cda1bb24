#pragma warning disable 1591

using System.Collections.Generic;

namespace SeldaZo
{
    internal partial class TextFileSerializer : AspectOptions
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is the new contents of
        /// addressEnabled. Being private and static, it can only be run from inside
        /// TextFileSerializer and needs no instance. Running it twice builds the table the same way
        /// again, but whether the keys match the first run depends on RegisterTemplate returning
        /// the same string for the same number.
        /// </summary>
        private static void CloseStub()
        {
            // The field points at the new, empty dictionary before any entry is added. Code that
            // reads addressEnabled while this method is still running therefore sees a partly
            // filled table. If a RegisterTemplate call throws, the field keeps the entries added
            // so far rather than the previous table. The dictionary uses the default string
            // comparer, so keys match by ordinal, case-sensitive comparison.
            addressEnabled = new Dictionary<string, int>();
            // Each line uses the indexer rather than Add, so a key that is already present has its
            // value overwritten instead of raising an exception; a null key still throws
            // ArgumentNullException. Worked example: after the method finishes,
            // addressEnabled[StubSettings.RegisterTemplate(31891)] reads 0, and TryGetValue with
            // that string returns true and gives 0.
            addressEnabled[StubSettings.RegisterTemplate(31891)] = 0;
            addressEnabled[StubSettings.RegisterTemplate(31902)] = 1;
            addressEnabled[StubSettings.RegisterTemplate(31915)] = 2;
            addressEnabled[StubSettings.RegisterTemplate(31932)] = 3;
            addressEnabled[StubSettings.RegisterTemplate(31953)] = 4;
            addressEnabled[StubSettings.RegisterTemplate(31966)] = 5;
            addressEnabled[StubSettings.RegisterTemplate(31981)] = 6;
            // The arguments are not sorted: 32770 sits between 31981 and 32021 here. A value
            // depends only on where its line stands in this list, so moving or inserting a line
            // shifts every later entry's number unless those values are rewritten too.
            addressEnabled[StubSettings.RegisterTemplate(32770)] = 7;
            addressEnabled[StubSettings.RegisterTemplate(32021)] = 8;
            addressEnabled[StubSettings.RegisterTemplate(32040)] = 9;
            addressEnabled[StubSettings.RegisterTemplate(32061)] = 10;
            addressEnabled[StubSettings.RegisterTemplate(32078)] = 11;
            addressEnabled[StubSettings.RegisterTemplate(32087)] = 12;
            // RegisterTemplate(32098) is used again further down with value 140. If the same
            // argument yields the same string, that later write replaces this 13. A lookup by this
            // key then returns 140, and no key maps to 13 once the method ends.
            addressEnabled[StubSettings.RegisterTemplate(32098)] = 13;
            addressEnabled[StubSettings.RegisterTemplate(32111)] = 14;
            addressEnabled[StubSettings.RegisterTemplate(32124)] = 15;
            addressEnabled[StubSettings.RegisterTemplate(32135)] = 16;
            addressEnabled[StubSettings.RegisterTemplate(32144)] = 17;
            addressEnabled[StubSettings.RegisterTemplate(32151)] = 18;
            addressEnabled[StubSettings.RegisterTemplate(32158)] = 19;
            addressEnabled[StubSettings.RegisterTemplate(32169)] = 20;
            addressEnabled[StubSettings.RegisterTemplate(32178)] = 21;
            addressEnabled[StubSettings.RegisterTemplate(32187)] = 22;
            addressEnabled[StubSettings.RegisterTemplate(32194)] = 23;
            addressEnabled[StubSettings.RegisterTemplate(32205)] = 24;
            addressEnabled[StubSettings.RegisterTemplate(32216)] = 25;
            addressEnabled[StubSettings.RegisterTemplate(32225)] = 26;
            addressEnabled[StubSettings.RegisterTemplate(32236)] = 27;
            addressEnabled[StubSettings.RegisterTemplate(32255)] = 28;
            addressEnabled[StubSettings.RegisterTemplate(32264)] = 29;
            addressEnabled[StubSettings.RegisterTemplate(32275)] = 30;
            addressEnabled[StubSettings.RegisterTemplate(32290)] = 31;
            addressEnabled[StubSettings.RegisterTemplate(32307)] = 32;
            // From here to value 59 the arguments rise by three each time, but the dictionary
            // gives that spacing no meaning. Only the equality of the returned strings decides
            // whether two lines share a key.
            addressEnabled[StubSettings.RegisterTemplate(32312)] = 33;
            addressEnabled[StubSettings.RegisterTemplate(32315)] = 34;
            addressEnabled[StubSettings.RegisterTemplate(32318)] = 35;
            addressEnabled[StubSettings.RegisterTemplate(32321)] = 36;
            addressEnabled[StubSettings.RegisterTemplate(32324)] = 37;
            addressEnabled[StubSettings.RegisterTemplate(32327)] = 38;
            addressEnabled[StubSettings.RegisterTemplate(32330)] = 39;
            // Arguments need not fall in one range: 166 here, and 163 for value 54, sit far below
            // their neighbours. Only the returned string matters to the dictionary.
            addressEnabled[StubSettings.RegisterTemplate(166)] = 40;
            addressEnabled[StubSettings.RegisterTemplate(32333)] = 41;
            addressEnabled[StubSettings.RegisterTemplate(32336)] = 42;
            addressEnabled[StubSettings.RegisterTemplate(32339)] = 43;
            addressEnabled[StubSettings.RegisterTemplate(32342)] = 44;
            addressEnabled[StubSettings.RegisterTemplate(32345)] = 45;
            addressEnabled[StubSettings.RegisterTemplate(32348)] = 46;
            addressEnabled[StubSettings.RegisterTemplate(32351)] = 47;
            addressEnabled[StubSettings.RegisterTemplate(32354)] = 48;
            addressEnabled[StubSettings.RegisterTemplate(32357)] = 49;
            addressEnabled[StubSettings.RegisterTemplate(32360)] = 50;
            addressEnabled[StubSettings.RegisterTemplate(32363)] = 51;
            addressEnabled[StubSettings.RegisterTemplate(32366)] = 52;
            addressEnabled[StubSettings.RegisterTemplate(32369)] = 53;
            addressEnabled[StubSettings.RegisterTemplate(163)] = 54;
            addressEnabled[StubSettings.RegisterTemplate(32372)] = 55;
            addressEnabled[StubSettings.RegisterTemplate(32375)] = 56;
            addressEnabled[StubSettings.RegisterTemplate(32378)] = 57;
            addressEnabled[StubSettings.RegisterTemplate(32381)] = 58;
            addressEnabled[StubSettings.RegisterTemplate(32384)] = 59;
            addressEnabled[StubSettings.RegisterTemplate(32407)] = 60;
            addressEnabled[StubSettings.RegisterTemplate(32426)] = 61;
            addressEnabled[StubSettings.RegisterTemplate(32451)] = 62;
            addressEnabled[StubSettings.RegisterTemplate(32474)] = 63;
            addressEnabled[StubSettings.RegisterTemplate(33192)] = 64;
            addressEnabled[StubSettings.RegisterTemplate(32514)] = 65;
            addressEnabled[StubSettings.RegisterTemplate(32517)] = 66;
            addressEnabled[StubSettings.RegisterTemplate(32520)] = 67;
            addressEnabled[StubSettings.RegisterTemplate(30634)] = 68;
            addressEnabled[StubSettings.RegisterTemplate(32523)] = 69;
            addressEnabled[StubSettings.RegisterTemplate(32526)] = 70;
            addressEnabled[StubSettings.RegisterTemplate(31032)] = 71;
            addressEnabled[StubSettings.RegisterTemplate(32529)] = 72;
            addressEnabled[StubSettings.RegisterTemplate(32532)] = 73;
            addressEnabled[StubSettings.RegisterTemplate(32535)] = 74;
            addressEnabled[StubSettings.RegisterTemplate(32538)] = 75;
            addressEnabled[StubSettings.RegisterTemplate(32541)] = 76;
            addressEnabled[StubSettings.RegisterTemplate(32544)] = 77;
            addressEnabled[StubSettings.RegisterTemplate(32547)] = 78;
            addressEnabled[StubSettings.RegisterTemplate(32550)] = 79;
            addressEnabled[StubSettings.RegisterTemplate(32553)] = 80;
            addressEnabled[StubSettings.RegisterTemplate(32556)] = 81;
            addressEnabled[StubSettings.RegisterTemplate(32559)] = 82;
            addressEnabled[StubSettings.RegisterTemplate(32562)] = 83;
            addressEnabled[StubSettings.RegisterTemplate(32565)] = 84;
            addressEnabled[StubSettings.RegisterTemplate(32568)] = 85;
            addressEnabled[StubSettings.RegisterTemplate(32571)] = 86;
            addressEnabled[StubSettings.RegisterTemplate(32574)] = 87;
            addressEnabled[StubSettings.RegisterTemplate(32577)] = 88;
            addressEnabled[StubSettings.RegisterTemplate(32580)] = 89;
            addressEnabled[StubSettings.RegisterTemplate(32583)] = 90;
            addressEnabled[StubSettings.RegisterTemplate(32586)] = 91;
            addressEnabled[StubSettings.RegisterTemplate(32605)] = 92;
            addressEnabled[StubSettings.RegisterTemplate(32612)] = 93;
            addressEnabled[StubSettings.RegisterTemplate(32633)] = 94;
            // RegisterTemplate(33004) is called here for value 95 and again for 97, 109, 111, 112,
            // 117 and 125. If those calls return equal strings, each write overwrites the one
            // before, and the key ends up holding 125.
            addressEnabled[StubSettings.RegisterTemplate(33004)] = 95;
            addressEnabled[StubSettings.RegisterTemplate(38978)] = 96;
            addressEnabled[StubSettings.RegisterTemplate(33004)] = 97;
            addressEnabled[StubSettings.RegisterTemplate(33017)] = 98;
            addressEnabled[StubSettings.RegisterTemplate(32725)] = 99;
            addressEnabled[StubSettings.RegisterTemplate(33046)] = 100;
            addressEnabled[StubSettings.RegisterTemplate(33127)] = 101;
            addressEnabled[StubSettings.RegisterTemplate(32924)] = 102;
            addressEnabled[StubSettings.RegisterTemplate(32937)] = 103;
            addressEnabled[StubSettings.RegisterTemplate(33214)] = 104;
            addressEnabled[StubSettings.RegisterTemplate(33144)] = 105;
            addressEnabled[StubSettings.RegisterTemplate(34238)] = 106;
            addressEnabled[StubSettings.RegisterTemplate(32845)] = 107;
            addressEnabled[StubSettings.RegisterTemplate(33446)] = 108;
            addressEnabled[StubSettings.RegisterTemplate(33004)] = 109;
            addressEnabled[StubSettings.RegisterTemplate(34351)] = 110;
            addressEnabled[StubSettings.RegisterTemplate(33004)] = 111;
            addressEnabled[StubSettings.RegisterTemplate(33004)] = 112;
            addressEnabled[StubSettings.RegisterTemplate(32495)] = 113;
            // The argument 32000 gets value 114, although it lies numerically between the
            // arguments for values 6 and 8. This is another case where the value follows list
            // position, not argument size.
            addressEnabled[StubSettings.RegisterTemplate(32000)] = 114;
            addressEnabled[StubSettings.RegisterTemplate(32793)] = 115;
            addressEnabled[StubSettings.RegisterTemplate(33071)] = 116;
            addressEnabled[StubSettings.RegisterTemplate(33004)] = 117;
            addressEnabled[StubSettings.RegisterTemplate(32911)] = 118;
            addressEnabled[StubSettings.RegisterTemplate(33379)] = 119;
            addressEnabled[StubSettings.RegisterTemplate(33235)] = 120;
            addressEnabled[StubSettings.RegisterTemplate(33599)] = 121;
            addressEnabled[StubSettings.RegisterTemplate(34703)] = 122;
            addressEnabled[StubSettings.RegisterTemplate(32872)] = 123;
            addressEnabled[StubSettings.RegisterTemplate(33524)] = 124;
            // This is the last of the seven writes under RegisterTemplate(33004). If the returned
            // strings are equal, 125 is the value that stays, and 95, 97, 109, 111, 112 and 117
            // are held by no key, since each value is written on only one line.
            addressEnabled[StubSettings.RegisterTemplate(33004)] = 125;
            addressEnabled[StubSettings.RegisterTemplate(34816)] = 126;
            addressEnabled[StubSettings.RegisterTemplate(34332)] = 127;
            addressEnabled[StubSettings.RegisterTemplate(32654)] = 128;
            addressEnabled[StubSettings.RegisterTemplate(32675)] = 129;
            addressEnabled[StubSettings.RegisterTemplate(32684)] = 130;
            addressEnabled[StubSettings.RegisterTemplate(32753)] = 131;
            addressEnabled[StubSettings.RegisterTemplate(32718)] = 132;
            addressEnabled[StubSettings.RegisterTemplate(33704)] = 133;
            addressEnabled[StubSettings.RegisterTemplate(32738)] = 134;
            addressEnabled[StubSettings.RegisterTemplate(33289)] = 135;
            addressEnabled[StubSettings.RegisterTemplate(33880)] = 136;
            addressEnabled[StubSettings.RegisterTemplate(33397)] = 137;
            addressEnabled[StubSettings.RegisterTemplate(32818)] = 138;
            addressEnabled[StubSettings.RegisterTemplate(33573)] = 139;
            // This is the second use of 32098, first seen with value 13, and under the same
            // condition this value wins. Together with the 33004 lines, the table then holds at
            // most 216 entries (223 minus 7), while the largest value stays 222.
            addressEnabled[StubSettings.RegisterTemplate(32098)] = 140;
            addressEnabled[StubSettings.RegisterTemplate(33797)] = 141;
            addressEnabled[StubSettings.RegisterTemplate(33246)] = 142;
            addressEnabled[StubSettings.RegisterTemplate(33723)] = 143;
            addressEnabled[StubSettings.RegisterTemplate(33640)] = 144;
            addressEnabled[StubSettings.RegisterTemplate(33774)] = 145;
            addressEnabled[StubSettings.RegisterTemplate(33853)] = 146;
            addressEnabled[StubSettings.RegisterTemplate(33203)] = 147;
            addressEnabled[StubSettings.RegisterTemplate(33594)] = 148;
            addressEnabled[StubSettings.RegisterTemplate(32985)] = 149;
            addressEnabled[StubSettings.RegisterTemplate(32956)] = 150;
            addressEnabled[StubSettings.RegisterTemplate(33315)] = 151;
            addressEnabled[StubSettings.RegisterTemplate(33550)] = 152;
            addressEnabled[StubSettings.RegisterTemplate(33451)] = 153;
            addressEnabled[StubSettings.RegisterTemplate(33098)] = 154;
            addressEnabled[StubSettings.RegisterTemplate(33670)] = 155;
            addressEnabled[StubSettings.RegisterTemplate(33625)] = 156;
            addressEnabled[StubSettings.RegisterTemplate(33747)] = 157;
            addressEnabled[StubSettings.RegisterTemplate(33167)] = 158;
            addressEnabled[StubSettings.RegisterTemplate(33954)] = 159;
            addressEnabled[StubSettings.RegisterTemplate(33899)] = 160;
            addressEnabled[StubSettings.RegisterTemplate(33912)] = 161;
            addressEnabled[StubSettings.RegisterTemplate(33978)] = 162;
            addressEnabled[StubSettings.RegisterTemplate(33935)] = 163;
            addressEnabled[StubSettings.RegisterTemplate(33967)] = 164;
            addressEnabled[StubSettings.RegisterTemplate(33392)] = 165;
            addressEnabled[StubSettings.RegisterTemplate(33991)] = 166;
            // Values keep rising by one per line through to the end. Dictionary indexes only by
            // key, so finding the key for a given value means scanning the entries.
            addressEnabled[StubSettings.RegisterTemplate(34063)] = 167;
            addressEnabled[StubSettings.RegisterTemplate(34008)] = 168;
            addressEnabled[StubSettings.RegisterTemplate(34021)] = 169;
            addressEnabled[StubSettings.RegisterTemplate(34044)] = 170;
            addressEnabled[StubSettings.RegisterTemplate(34131)] = 171;
            addressEnabled[StubSettings.RegisterTemplate(34076)] = 172;
            addressEnabled[StubSettings.RegisterTemplate(34089)] = 173;
            addressEnabled[StubSettings.RegisterTemplate(34112)] = 174;
            addressEnabled[StubSettings.RegisterTemplate(33618)] = 175;
            addressEnabled[StubSettings.RegisterTemplate(34144)] = 176;
            addressEnabled[StubSettings.RegisterTemplate(34212)] = 177;
            addressEnabled[StubSettings.RegisterTemplate(34157)] = 178;
            addressEnabled[StubSettings.RegisterTemplate(34170)] = 179;
            addressEnabled[StubSettings.RegisterTemplate(34225)] = 180;
            addressEnabled[StubSettings.RegisterTemplate(34193)] = 181;
            addressEnabled[StubSettings.RegisterTemplate(33836)] = 182;
            addressEnabled[StubSettings.RegisterTemplate(33433)] = 183;
            addressEnabled[StubSettings.RegisterTemplate(34306)] = 184;
            addressEnabled[StubSettings.RegisterTemplate(34251)] = 185;
            addressEnabled[StubSettings.RegisterTemplate(34264)] = 186;
            addressEnabled[StubSettings.RegisterTemplate(34287)] = 187;
            addressEnabled[StubSettings.RegisterTemplate(34319)] = 188;
            addressEnabled[StubSettings.RegisterTemplate(33659)] = 189;
            addressEnabled[StubSettings.RegisterTemplate(33529)] = 190;
            addressEnabled[StubSettings.RegisterTemplate(34419)] = 191;
            addressEnabled[StubSettings.RegisterTemplate(34364)] = 192;
            addressEnabled[StubSettings.RegisterTemplate(34377)] = 193;
            addressEnabled[StubSettings.RegisterTemplate(34443)] = 194;
            addressEnabled[StubSettings.RegisterTemplate(34400)] = 195;
            addressEnabled[StubSettings.RegisterTemplate(34432)] = 196;
            addressEnabled[StubSettings.RegisterTemplate(33476)] = 197;
            addressEnabled[StubSettings.RegisterTemplate(34456)] = 198;
            addressEnabled[StubSettings.RegisterTemplate(34528)] = 199;
            addressEnabled[StubSettings.RegisterTemplate(34473)] = 200;
            addressEnabled[StubSettings.RegisterTemplate(34486)] = 201;
            addressEnabled[StubSettings.RegisterTemplate(34509)] = 202;
            addressEnabled[StubSettings.RegisterTemplate(34596)] = 203;
            addressEnabled[StubSettings.RegisterTemplate(34541)] = 204;
            addressEnabled[StubSettings.RegisterTemplate(34554)] = 205;
            addressEnabled[StubSettings.RegisterTemplate(34577)] = 206;
            addressEnabled[StubSettings.RegisterTemplate(33829)] = 207;
            addressEnabled[StubSettings.RegisterTemplate(34609)] = 208;
            addressEnabled[StubSettings.RegisterTemplate(34677)] = 209;
            addressEnabled[StubSettings.RegisterTemplate(34622)] = 210;
            addressEnabled[StubSettings.RegisterTemplate(34635)] = 211;
            addressEnabled[StubSettings.RegisterTemplate(34690)] = 212;
            addressEnabled[StubSettings.RegisterTemplate(34658)] = 213;
            addressEnabled[StubSettings.RegisterTemplate(33691)] = 214;
            addressEnabled[StubSettings.RegisterTemplate(33511)] = 215;
            addressEnabled[StubSettings.RegisterTemplate(34771)] = 216;
            addressEnabled[StubSettings.RegisterTemplate(34716)] = 217;
            addressEnabled[StubSettings.RegisterTemplate(34729)] = 218;
            addressEnabled[StubSettings.RegisterTemplate(34752)] = 219;
            addressEnabled[StubSettings.RegisterTemplate(34784)] = 220;
            addressEnabled[StubSettings.RegisterTemplate(33736)] = 221;
            // This final entry, value 222, is the largest the table can hold, so an array indexed
            // by these values would need 223 slots.
            addressEnabled[StubSettings.RegisterTemplate(34797)] = 222;
        }
    }
}

#pragma warning restore 1591
