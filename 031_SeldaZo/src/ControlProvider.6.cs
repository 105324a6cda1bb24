/*
 * Builds a lookup table that maps each string returned by DomainResolver.SearchEditor for a fixed
 * integer argument to a small ordinal, from 0 up to 222. SearchSymbol is the only member here. It
 * replaces the shared lineAvailable field with a fresh Dictionary and then fills it with one
 * indexer assignment per entry, in ascending value order. Code that reads lineAvailable depends on
 * SearchSymbol having run first, and sees whatever dictionary the latest call stored. Because the
 * indexer overwrites instead of throwing on a repeated key, a string stored more than once keeps
 * the value from its last assignment.
 */
using System.Collections.Generic;

namespace SeldaZo
{
    internal partial class ControlProvider : AddinScope
    {
        /// <summary>
        /// Takes no input and returns nothing; its whole effect is the new contents of
        /// lineAvailable. Each call makes 223 SearchEditor calls and 223 indexer assignments. A
        /// second call builds a new table from scratch instead of adding to the old one.
        /// </summary>
        static void SearchSymbol()
		{
			// The field is pointed at the new, empty dictionary before any entry is added. If a
			// SearchEditor call throws, or returns null so that the indexer throws
			// ArgumentNullException, the field is left holding this partly filled dictionary.
			// Entries after the failing one are then absent. Keys are compared with the default
			// string comparer, which is ordinal and case-sensitive.
			lineAvailable = new Dictionary<string, int>();
			// Each line assigns through the indexer, not Add, so a key seen again replaces its
			// value instead of raising ArgumentException. Each value is one more than the value on
			// the line before. It therefore equals the entry's position in this list, counting
			// from 0 at this line.
			lineAvailable [DomainResolver.SearchEditor (31891)] = 0;
			lineAvailable [DomainResolver.SearchEditor (31902)] = 1;
			lineAvailable [DomainResolver.SearchEditor (31915)] = 2;
			lineAvailable [DomainResolver.SearchEditor (31932)] = 3;
			lineAvailable [DomainResolver.SearchEditor (31953)] = 4;
			lineAvailable [DomainResolver.SearchEditor (31966)] = 5;
			lineAvailable [DomainResolver.SearchEditor (31981)] = 6;
			// The arguments mostly rise from line to line, but not here: 32770 sits between 31981
			// and 32021. The order of the arguments has no effect on lookups; only the pairing of
			// each argument with its value matters.
			lineAvailable [DomainResolver.SearchEditor (32770)] = 7;
			lineAvailable [DomainResolver.SearchEditor (32021)] = 8;
			lineAvailable [DomainResolver.SearchEditor (32040)] = 9;
			lineAvailable [DomainResolver.SearchEditor (32061)] = 10;
			lineAvailable [DomainResolver.SearchEditor (32078)] = 11;
			lineAvailable [DomainResolver.SearchEditor (32087)] = 12;
			// 32098 is passed again for value 140 further down. If SearchEditor returns the same
			// string for the same argument, that later assignment replaces this 13, so a lookup of
			// that string yields 140.
			lineAvailable [DomainResolver.SearchEditor (32098)] = 13;
			lineAvailable [DomainResolver.SearchEditor (32111)] = 14;
			lineAvailable [DomainResolver.SearchEditor (32124)] = 15;
			lineAvailable [DomainResolver.SearchEditor (32135)] = 16;
			lineAvailable [DomainResolver.SearchEditor (32144)] = 17;
			lineAvailable [DomainResolver.SearchEditor (32151)] = 18;
			lineAvailable [DomainResolver.SearchEditor (32158)] = 19;
			lineAvailable [DomainResolver.SearchEditor (32169)] = 20;
			lineAvailable [DomainResolver.SearchEditor (32178)] = 21;
			lineAvailable [DomainResolver.SearchEditor (32187)] = 22;
			lineAvailable [DomainResolver.SearchEditor (32194)] = 23;
			lineAvailable [DomainResolver.SearchEditor (32205)] = 24;
			lineAvailable [DomainResolver.SearchEditor (32216)] = 25;
			lineAvailable [DomainResolver.SearchEditor (32225)] = 26;
			lineAvailable [DomainResolver.SearchEditor (32236)] = 27;
			lineAvailable [DomainResolver.SearchEditor (32255)] = 28;
			lineAvailable [DomainResolver.SearchEditor (32264)] = 29;
			lineAvailable [DomainResolver.SearchEditor (32275)] = 30;
			lineAvailable [DomainResolver.SearchEditor (32290)] = 31;
			lineAvailable [DomainResolver.SearchEditor (32307)] = 32;
			lineAvailable [DomainResolver.SearchEditor (32312)] = 33;
			lineAvailable [DomainResolver.SearchEditor (32315)] = 34;
			lineAvailable [DomainResolver.SearchEditor (32318)] = 35;
			lineAvailable [DomainResolver.SearchEditor (32321)] = 36;
			lineAvailable [DomainResolver.SearchEditor (32324)] = 37;
			lineAvailable [DomainResolver.SearchEditor (32327)] = 38;
			lineAvailable [DomainResolver.SearchEditor (32330)] = 39;
			// The arguments 166 here and 163 for value 54 are far below the 30000s range used by
			// the other lines. They are still passed to SearchEditor and stored in the same way.
			lineAvailable [DomainResolver.SearchEditor (166)] = 40;
			lineAvailable [DomainResolver.SearchEditor (32333)] = 41;
			lineAvailable [DomainResolver.SearchEditor (32336)] = 42;
			lineAvailable [DomainResolver.SearchEditor (32339)] = 43;
			lineAvailable [DomainResolver.SearchEditor (32342)] = 44;
			lineAvailable [DomainResolver.SearchEditor (32345)] = 45;
			lineAvailable [DomainResolver.SearchEditor (32348)] = 46;
			lineAvailable [DomainResolver.SearchEditor (32351)] = 47;
			lineAvailable [DomainResolver.SearchEditor (32354)] = 48;
			lineAvailable [DomainResolver.SearchEditor (32357)] = 49;
			lineAvailable [DomainResolver.SearchEditor (32360)] = 50;
			lineAvailable [DomainResolver.SearchEditor (32363)] = 51;
			lineAvailable [DomainResolver.SearchEditor (32366)] = 52;
			lineAvailable [DomainResolver.SearchEditor (32369)] = 53;
			lineAvailable [DomainResolver.SearchEditor (163)] = 54;
			lineAvailable [DomainResolver.SearchEditor (32372)] = 55;
			lineAvailable [DomainResolver.SearchEditor (32375)] = 56;
			lineAvailable [DomainResolver.SearchEditor (32378)] = 57;
			lineAvailable [DomainResolver.SearchEditor (32381)] = 58;
			lineAvailable [DomainResolver.SearchEditor (32384)] = 59;
			lineAvailable [DomainResolver.SearchEditor (32407)] = 60;
			lineAvailable [DomainResolver.SearchEditor (32426)] = 61;
			lineAvailable [DomainResolver.SearchEditor (32451)] = 62;
			lineAvailable [DomainResolver.SearchEditor (32474)] = 63;
			lineAvailable [DomainResolver.SearchEditor (33192)] = 64;
			lineAvailable [DomainResolver.SearchEditor (32514)] = 65;
			lineAvailable [DomainResolver.SearchEditor (32517)] = 66;
			lineAvailable [DomainResolver.SearchEditor (32520)] = 67;
			lineAvailable [DomainResolver.SearchEditor (30634)] = 68;
			lineAvailable [DomainResolver.SearchEditor (32523)] = 69;
			lineAvailable [DomainResolver.SearchEditor (32526)] = 70;
			lineAvailable [DomainResolver.SearchEditor (31032)] = 71;
			lineAvailable [DomainResolver.SearchEditor (32529)] = 72;
			lineAvailable [DomainResolver.SearchEditor (32532)] = 73;
			lineAvailable [DomainResolver.SearchEditor (32535)] = 74;
			lineAvailable [DomainResolver.SearchEditor (32538)] = 75;
			lineAvailable [DomainResolver.SearchEditor (32541)] = 76;
			lineAvailable [DomainResolver.SearchEditor (32544)] = 77;
			lineAvailable [DomainResolver.SearchEditor (32547)] = 78;
			lineAvailable [DomainResolver.SearchEditor (32550)] = 79;
			lineAvailable [DomainResolver.SearchEditor (32553)] = 80;
			lineAvailable [DomainResolver.SearchEditor (32556)] = 81;
			lineAvailable [DomainResolver.SearchEditor (32559)] = 82;
			lineAvailable [DomainResolver.SearchEditor (32562)] = 83;
			lineAvailable [DomainResolver.SearchEditor (32565)] = 84;
			lineAvailable [DomainResolver.SearchEditor (32568)] = 85;
			lineAvailable [DomainResolver.SearchEditor (32571)] = 86;
			lineAvailable [DomainResolver.SearchEditor (32574)] = 87;
			lineAvailable [DomainResolver.SearchEditor (32577)] = 88;
			lineAvailable [DomainResolver.SearchEditor (32580)] = 89;
			lineAvailable [DomainResolver.SearchEditor (32583)] = 90;
			lineAvailable [DomainResolver.SearchEditor (32586)] = 91;
			lineAvailable [DomainResolver.SearchEditor (32605)] = 92;
			lineAvailable [DomainResolver.SearchEditor (32612)] = 93;
			lineAvailable [DomainResolver.SearchEditor (32633)] = 94;
			// 33004 is passed for values 95, 97, 109, 111, 112, 117 and 125. Suppose SearchEditor
			// returns equal strings for equal arguments. Then 95 is stored here, 97 overwrites it
			// two lines down, and each later use overwrites again until 125 remains. Values 95,
			// 97, 109, 111, 112 and 117 then belong to no key, and the dictionary ends with fewer
			// than 223 entries.
			lineAvailable [DomainResolver.SearchEditor (33004)] = 95;
			lineAvailable [DomainResolver.SearchEditor (38978)] = 96;
			lineAvailable [DomainResolver.SearchEditor (33004)] = 97;
			lineAvailable [DomainResolver.SearchEditor (33017)] = 98;
			// From here on the arguments jump around rather than rising with the values. Lookups
			// are not affected, because lookups depend only on the keys. Dictionary enumeration
			// order is not something callers can rely on in any case.
			lineAvailable [DomainResolver.SearchEditor (32725)] = 99;
			lineAvailable [DomainResolver.SearchEditor (33046)] = 100;
			lineAvailable [DomainResolver.SearchEditor (33127)] = 101;
			lineAvailable [DomainResolver.SearchEditor (32924)] = 102;
			lineAvailable [DomainResolver.SearchEditor (32937)] = 103;
			lineAvailable [DomainResolver.SearchEditor (33214)] = 104;
			lineAvailable [DomainResolver.SearchEditor (33144)] = 105;
			lineAvailable [DomainResolver.SearchEditor (34238)] = 106;
			lineAvailable [DomainResolver.SearchEditor (32845)] = 107;
			lineAvailable [DomainResolver.SearchEditor (33446)] = 108;
			lineAvailable [DomainResolver.SearchEditor (33004)] = 109;
			lineAvailable [DomainResolver.SearchEditor (34351)] = 110;
			lineAvailable [DomainResolver.SearchEditor (33004)] = 111;
			lineAvailable [DomainResolver.SearchEditor (33004)] = 112;
			lineAvailable [DomainResolver.SearchEditor (32495)] = 113;
			lineAvailable [DomainResolver.SearchEditor (32000)] = 114;
			lineAvailable [DomainResolver.SearchEditor (32793)] = 115;
			lineAvailable [DomainResolver.SearchEditor (33071)] = 116;
			lineAvailable [DomainResolver.SearchEditor (33004)] = 117;
			lineAvailable [DomainResolver.SearchEditor (32911)] = 118;
			lineAvailable [DomainResolver.SearchEditor (33379)] = 119;
			lineAvailable [DomainResolver.SearchEditor (33235)] = 120;
			lineAvailable [DomainResolver.SearchEditor (33599)] = 121;
			lineAvailable [DomainResolver.SearchEditor (34703)] = 122;
			lineAvailable [DomainResolver.SearchEditor (32872)] = 123;
			lineAvailable [DomainResolver.SearchEditor (33524)] = 124;
			// Last of the seven assignments for 33004. Under the same assumption, that key keeps
			// the value 125 from here on.
			lineAvailable [DomainResolver.SearchEditor (33004)] = 125;
			lineAvailable [DomainResolver.SearchEditor (34816)] = 126;
			lineAvailable [DomainResolver.SearchEditor (34332)] = 127;
			lineAvailable [DomainResolver.SearchEditor (32654)] = 128;
			lineAvailable [DomainResolver.SearchEditor (32675)] = 129;
			lineAvailable [DomainResolver.SearchEditor (32684)] = 130;
			lineAvailable [DomainResolver.SearchEditor (32753)] = 131;
			lineAvailable [DomainResolver.SearchEditor (32718)] = 132;
			lineAvailable [DomainResolver.SearchEditor (33704)] = 133;
			lineAvailable [DomainResolver.SearchEditor (32738)] = 134;
			lineAvailable [DomainResolver.SearchEditor (33289)] = 135;
			lineAvailable [DomainResolver.SearchEditor (33880)] = 136;
			lineAvailable [DomainResolver.SearchEditor (33397)] = 137;
			lineAvailable [DomainResolver.SearchEditor (32818)] = 138;
			lineAvailable [DomainResolver.SearchEditor (33573)] = 139;
			// This is the second and later use of 32098, so its value of 140 is the one a lookup
			// returns. Value 13 is then left with no key.
			lineAvailable [DomainResolver.SearchEditor (32098)] = 140;
			lineAvailable [DomainResolver.SearchEditor (33797)] = 141;
			lineAvailable [DomainResolver.SearchEditor (33246)] = 142;
			lineAvailable [DomainResolver.SearchEditor (33723)] = 143;
			lineAvailable [DomainResolver.SearchEditor (33640)] = 144;
			lineAvailable [DomainResolver.SearchEditor (33774)] = 145;
			lineAvailable [DomainResolver.SearchEditor (33853)] = 146;
			lineAvailable [DomainResolver.SearchEditor (33203)] = 147;
			lineAvailable [DomainResolver.SearchEditor (33594)] = 148;
			lineAvailable [DomainResolver.SearchEditor (32985)] = 149;
			lineAvailable [DomainResolver.SearchEditor (32956)] = 150;
			lineAvailable [DomainResolver.SearchEditor (33315)] = 151;
			lineAvailable [DomainResolver.SearchEditor (33550)] = 152;
			lineAvailable [DomainResolver.SearchEditor (33451)] = 153;
			lineAvailable [DomainResolver.SearchEditor (33098)] = 154;
			lineAvailable [DomainResolver.SearchEditor (33670)] = 155;
			lineAvailable [DomainResolver.SearchEditor (33625)] = 156;
			lineAvailable [DomainResolver.SearchEditor (33747)] = 157;
			lineAvailable [DomainResolver.SearchEditor (33167)] = 158;
			lineAvailable [DomainResolver.SearchEditor (33954)] = 159;
			lineAvailable [DomainResolver.SearchEditor (33899)] = 160;
			lineAvailable [DomainResolver.SearchEditor (33912)] = 161;
			lineAvailable [DomainResolver.SearchEditor (33978)] = 162;
			lineAvailable [DomainResolver.SearchEditor (33935)] = 163;
			lineAvailable [DomainResolver.SearchEditor (33967)] = 164;
			lineAvailable [DomainResolver.SearchEditor (33392)] = 165;
			lineAvailable [DomainResolver.SearchEditor (33991)] = 166;
			lineAvailable [DomainResolver.SearchEditor (34063)] = 167;
			lineAvailable [DomainResolver.SearchEditor (34008)] = 168;
			lineAvailable [DomainResolver.SearchEditor (34021)] = 169;
			lineAvailable [DomainResolver.SearchEditor (34044)] = 170;
			lineAvailable [DomainResolver.SearchEditor (34131)] = 171;
			lineAvailable [DomainResolver.SearchEditor (34076)] = 172;
			lineAvailable [DomainResolver.SearchEditor (34089)] = 173;
			lineAvailable [DomainResolver.SearchEditor (34112)] = 174;
			lineAvailable [DomainResolver.SearchEditor (33618)] = 175;
			lineAvailable [DomainResolver.SearchEditor (34144)] = 176;
			lineAvailable [DomainResolver.SearchEditor (34212)] = 177;
			lineAvailable [DomainResolver.SearchEditor (34157)] = 178;
			lineAvailable [DomainResolver.SearchEditor (34170)] = 179;
			lineAvailable [DomainResolver.SearchEditor (34225)] = 180;
			lineAvailable [DomainResolver.SearchEditor (34193)] = 181;
			lineAvailable [DomainResolver.SearchEditor (33836)] = 182;
			lineAvailable [DomainResolver.SearchEditor (33433)] = 183;
			lineAvailable [DomainResolver.SearchEditor (34306)] = 184;
			lineAvailable [DomainResolver.SearchEditor (34251)] = 185;
			lineAvailable [DomainResolver.SearchEditor (34264)] = 186;
			lineAvailable [DomainResolver.SearchEditor (34287)] = 187;
			lineAvailable [DomainResolver.SearchEditor (34319)] = 188;
			lineAvailable [DomainResolver.SearchEditor (33659)] = 189;
			lineAvailable [DomainResolver.SearchEditor (33529)] = 190;
			lineAvailable [DomainResolver.SearchEditor (34419)] = 191;
			lineAvailable [DomainResolver.SearchEditor (34364)] = 192;
			lineAvailable [DomainResolver.SearchEditor (34377)] = 193;
			lineAvailable [DomainResolver.SearchEditor (34443)] = 194;
			lineAvailable [DomainResolver.SearchEditor (34400)] = 195;
			lineAvailable [DomainResolver.SearchEditor (34432)] = 196;
			lineAvailable [DomainResolver.SearchEditor (33476)] = 197;
			lineAvailable [DomainResolver.SearchEditor (34456)] = 198;
			lineAvailable [DomainResolver.SearchEditor (34528)] = 199;
			lineAvailable [DomainResolver.SearchEditor (34473)] = 200;
			lineAvailable [DomainResolver.SearchEditor (34486)] = 201;
			lineAvailable [DomainResolver.SearchEditor (34509)] = 202;
			lineAvailable [DomainResolver.SearchEditor (34596)] = 203;
			lineAvailable [DomainResolver.SearchEditor (34541)] = 204;
			lineAvailable [DomainResolver.SearchEditor (34554)] = 205;
			lineAvailable [DomainResolver.SearchEditor (34577)] = 206;
			lineAvailable [DomainResolver.SearchEditor (33829)] = 207;
			lineAvailable [DomainResolver.SearchEditor (34609)] = 208;
			lineAvailable [DomainResolver.SearchEditor (34677)] = 209;
			lineAvailable [DomainResolver.SearchEditor (34622)] = 210;
			lineAvailable [DomainResolver.SearchEditor (34635)] = 211;
			lineAvailable [DomainResolver.SearchEditor (34690)] = 212;
			lineAvailable [DomainResolver.SearchEditor (34658)] = 213;
			lineAvailable [DomainResolver.SearchEditor (33691)] = 214;
			lineAvailable [DomainResolver.SearchEditor (33511)] = 215;
			lineAvailable [DomainResolver.SearchEditor (34771)] = 216;
			lineAvailable [DomainResolver.SearchEditor (34716)] = 217;
			lineAvailable [DomainResolver.SearchEditor (34729)] = 218;
			lineAvailable [DomainResolver.SearchEditor (34752)] = 219;
			lineAvailable [DomainResolver.SearchEditor (34784)] = 220;
			lineAvailable [DomainResolver.SearchEditor (33736)] = 221;
			// Final entry and the largest value, 222. Nothing after it trims or checks the
			// dictionary, so any overwritten values stay missing and the table is left exactly as
			// these assignments built it.
			lineAvailable [DomainResolver.SearchEditor (34797)] = 222;
		}
    }
}
