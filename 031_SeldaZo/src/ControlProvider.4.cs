/*
 * Builds a static lookup that maps strings to consecutive integer positions from 0 to 222. Each
 * string comes from calling DomainResolver.SearchEditor with a fixed integer. ListConfig creates a
 * fresh Dictionary and fills it in one pass, so dataCount is null until ListConfig has run, and
 * any reader must run after it. Entries are written with the indexer rather than Add, so a string
 * produced more than once keeps the position of its last write, and the table can hold fewer than
 * 223 entries. The map is static, so every ControlProvider instance shares it.
 */
using System.Collections.Generic;

namespace SeldaZo
{
    partial class ControlProvider : AddinScope
	{
        /// <summary>
        /// Maps each resolved string to its position number. Keys use the default string comparer,
        /// which is ordinal and case-sensitive, so two strings that differ only in letter case are
        /// separate keys. TryGetValue returns false for a string that was never inserted, while the
        /// plain indexer throws KeyNotFoundException. The field stays null until ListConfig first
        /// runs.
        /// </summary>
        static Dictionary<string, int> dataCount;

        /// <summary>
        /// Rebuilds dataCount from scratch on every call. Positions follow source order, one per
        /// statement, 0 through 222. The integers passed to SearchEditor are not in ascending
        /// order, so a string's position comes only from where its statement sits in this list.
        /// Inserting a statement in the middle shifts every later position, and anything that
        /// stores these positions must change to match.
        /// </summary>
        static void ListConfig()
        {
            // The field is assigned before any entry is written, so a reader running while the
            // statements below execute sees a partly filled map. Code that captured the previous
            // dictionary reference keeps the old contents, because a new instance replaces it
            // rather than clearing it.
            dataCount = new Dictionary<string, int>();

            // Each statement resolves one string and stores its position. For example, whatever
            // SearchEditor(31891) returns maps to 0, so reading dataCount with that string
            // afterwards yields 0. If SearchEditor returns null for an argument, the Dictionary
            // indexer throws ArgumentNullException, the remaining statements do not run, and
            // dataCount is left partly filled.
            dataCount[DomainResolver.SearchEditor(31891)] = 0;
            dataCount[DomainResolver.SearchEditor(31902)] = 1;
            dataCount[DomainResolver.SearchEditor(31915)] = 2;
            dataCount[DomainResolver.SearchEditor(31932)] = 3;
            dataCount[DomainResolver.SearchEditor(31953)] = 4;
            dataCount[DomainResolver.SearchEditor(31966)] = 5;
            dataCount[DomainResolver.SearchEditor(31981)] = 6;
            dataCount[DomainResolver.SearchEditor(32770)] = 7;
            dataCount[DomainResolver.SearchEditor(32021)] = 8;
            dataCount[DomainResolver.SearchEditor(32040)] = 9;
            dataCount[DomainResolver.SearchEditor(32061)] = 10;
            dataCount[DomainResolver.SearchEditor(32078)] = 11;
            dataCount[DomainResolver.SearchEditor(32087)] = 12;
            // The argument 32098 is passed again further down, paired with 140. If SearchEditor
            // returns the same string both times, the later write replaces this one and the key
            // finally maps to 140, not 13.
            dataCount[DomainResolver.SearchEditor(32098)] = 13;
            dataCount[DomainResolver.SearchEditor(32111)] = 14;
            dataCount[DomainResolver.SearchEditor(32124)] = 15;
            dataCount[DomainResolver.SearchEditor(32135)] = 16;
            dataCount[DomainResolver.SearchEditor(32144)] = 17;
            dataCount[DomainResolver.SearchEditor(32151)] = 18;
            dataCount[DomainResolver.SearchEditor(32158)] = 19;
            dataCount[DomainResolver.SearchEditor(32169)] = 20;
            dataCount[DomainResolver.SearchEditor(32178)] = 21;
            dataCount[DomainResolver.SearchEditor(32187)] = 22;
            dataCount[DomainResolver.SearchEditor(32194)] = 23;
            dataCount[DomainResolver.SearchEditor(32205)] = 24;
            dataCount[DomainResolver.SearchEditor(32216)] = 25;
            dataCount[DomainResolver.SearchEditor(32225)] = 26;
            dataCount[DomainResolver.SearchEditor(32236)] = 27;
            dataCount[DomainResolver.SearchEditor(32255)] = 28;
            dataCount[DomainResolver.SearchEditor(32264)] = 29;
            dataCount[DomainResolver.SearchEditor(32275)] = 30;
            dataCount[DomainResolver.SearchEditor(32290)] = 31;
            dataCount[DomainResolver.SearchEditor(32307)] = 32;
            dataCount[DomainResolver.SearchEditor(32312)] = 33;
            dataCount[DomainResolver.SearchEditor(32315)] = 34;
            dataCount[DomainResolver.SearchEditor(32318)] = 35;
            dataCount[DomainResolver.SearchEditor(32321)] = 36;
            dataCount[DomainResolver.SearchEditor(32324)] = 37;
            dataCount[DomainResolver.SearchEditor(32327)] = 38;
            dataCount[DomainResolver.SearchEditor(32330)] = 39;
            dataCount[DomainResolver.SearchEditor(166)] = 40;
            dataCount[DomainResolver.SearchEditor(32333)] = 41;
            dataCount[DomainResolver.SearchEditor(32336)] = 42;
            dataCount[DomainResolver.SearchEditor(32339)] = 43;
            dataCount[DomainResolver.SearchEditor(32342)] = 44;
            dataCount[DomainResolver.SearchEditor(32345)] = 45;
            dataCount[DomainResolver.SearchEditor(32348)] = 46;
            dataCount[DomainResolver.SearchEditor(32351)] = 47;
            dataCount[DomainResolver.SearchEditor(32354)] = 48;
            dataCount[DomainResolver.SearchEditor(32357)] = 49;
            dataCount[DomainResolver.SearchEditor(32360)] = 50;
            dataCount[DomainResolver.SearchEditor(32363)] = 51;
            dataCount[DomainResolver.SearchEditor(32366)] = 52;
            dataCount[DomainResolver.SearchEditor(32369)] = 53;
            dataCount[DomainResolver.SearchEditor(163)] = 54;
            dataCount[DomainResolver.SearchEditor(32372)] = 55;
            dataCount[DomainResolver.SearchEditor(32375)] = 56;
            dataCount[DomainResolver.SearchEditor(32378)] = 57;
            dataCount[DomainResolver.SearchEditor(32381)] = 58;
            dataCount[DomainResolver.SearchEditor(32384)] = 59;
            dataCount[DomainResolver.SearchEditor(32407)] = 60;
            dataCount[DomainResolver.SearchEditor(32426)] = 61;
            dataCount[DomainResolver.SearchEditor(32451)] = 62;
            dataCount[DomainResolver.SearchEditor(32474)] = 63;
            dataCount[DomainResolver.SearchEditor(33192)] = 64;
            dataCount[DomainResolver.SearchEditor(32514)] = 65;
            dataCount[DomainResolver.SearchEditor(32517)] = 66;
            dataCount[DomainResolver.SearchEditor(32520)] = 67;
            dataCount[DomainResolver.SearchEditor(30634)] = 68;
            dataCount[DomainResolver.SearchEditor(32523)] = 69;
            dataCount[DomainResolver.SearchEditor(32526)] = 70;
            dataCount[DomainResolver.SearchEditor(31032)] = 71;
            dataCount[DomainResolver.SearchEditor(32529)] = 72;
            dataCount[DomainResolver.SearchEditor(32532)] = 73;
            dataCount[DomainResolver.SearchEditor(32535)] = 74;
            dataCount[DomainResolver.SearchEditor(32538)] = 75;
            dataCount[DomainResolver.SearchEditor(32541)] = 76;
            dataCount[DomainResolver.SearchEditor(32544)] = 77;
            dataCount[DomainResolver.SearchEditor(32547)] = 78;
            dataCount[DomainResolver.SearchEditor(32550)] = 79;
            dataCount[DomainResolver.SearchEditor(32553)] = 80;
            dataCount[DomainResolver.SearchEditor(32556)] = 81;
            dataCount[DomainResolver.SearchEditor(32559)] = 82;
            dataCount[DomainResolver.SearchEditor(32562)] = 83;
            dataCount[DomainResolver.SearchEditor(32565)] = 84;
            dataCount[DomainResolver.SearchEditor(32568)] = 85;
            dataCount[DomainResolver.SearchEditor(32571)] = 86;
            dataCount[DomainResolver.SearchEditor(32574)] = 87;
            dataCount[DomainResolver.SearchEditor(32577)] = 88;
            dataCount[DomainResolver.SearchEditor(32580)] = 89;
            dataCount[DomainResolver.SearchEditor(32583)] = 90;
            dataCount[DomainResolver.SearchEditor(32586)] = 91;
            dataCount[DomainResolver.SearchEditor(32605)] = 92;
            dataCount[DomainResolver.SearchEditor(32612)] = 93;
            dataCount[DomainResolver.SearchEditor(32633)] = 94;
            // The argument 33004 recurs six more times, paired with 97, 109, 111, 112, 117 and
            // 125. Each indexer write replaces the previous value. If every call returns the same
            // string, the key ends up mapped to 125, and positions 95, 97, 109, 111, 112 and 117
            // cannot be reached by looking up that string. The entry count drops by one for each
            // such repeat.
            dataCount[DomainResolver.SearchEditor(33004)] = 95;
            // Position 96 sits between two writes for argument 33004, so if those calls agree, the
            // neighbouring values 95 and 97 are replaced while 96 stays reachable under its own
            // string.
            dataCount[DomainResolver.SearchEditor(38978)] = 96;
            dataCount[DomainResolver.SearchEditor(33004)] = 97;
            dataCount[DomainResolver.SearchEditor(33017)] = 98;
            dataCount[DomainResolver.SearchEditor(32725)] = 99;
            dataCount[DomainResolver.SearchEditor(33046)] = 100;
            dataCount[DomainResolver.SearchEditor(33127)] = 101;
            dataCount[DomainResolver.SearchEditor(32924)] = 102;
            dataCount[DomainResolver.SearchEditor(32937)] = 103;
            dataCount[DomainResolver.SearchEditor(33214)] = 104;
            dataCount[DomainResolver.SearchEditor(33144)] = 105;
            dataCount[DomainResolver.SearchEditor(34238)] = 106;
            dataCount[DomainResolver.SearchEditor(32845)] = 107;
            dataCount[DomainResolver.SearchEditor(33446)] = 108;
            dataCount[DomainResolver.SearchEditor(33004)] = 109;
            dataCount[DomainResolver.SearchEditor(34351)] = 110;
            dataCount[DomainResolver.SearchEditor(33004)] = 111;
            dataCount[DomainResolver.SearchEditor(33004)] = 112;
            dataCount[DomainResolver.SearchEditor(32495)] = 113;
            dataCount[DomainResolver.SearchEditor(32000)] = 114;
            dataCount[DomainResolver.SearchEditor(32793)] = 115;
            dataCount[DomainResolver.SearchEditor(33071)] = 116;
            dataCount[DomainResolver.SearchEditor(33004)] = 117;
            dataCount[DomainResolver.SearchEditor(32911)] = 118;
            dataCount[DomainResolver.SearchEditor(33379)] = 119;
            dataCount[DomainResolver.SearchEditor(33235)] = 120;
            dataCount[DomainResolver.SearchEditor(33599)] = 121;
            dataCount[DomainResolver.SearchEditor(34703)] = 122;
            dataCount[DomainResolver.SearchEditor(32872)] = 123;
            dataCount[DomainResolver.SearchEditor(33524)] = 124;
            // This is the last write for argument 33004, so under the overwrite rule it is the
            // value that a lookup of that string returns.
            dataCount[DomainResolver.SearchEditor(33004)] = 125;
            dataCount[DomainResolver.SearchEditor(34816)] = 126;
            dataCount[DomainResolver.SearchEditor(34332)] = 127;
            dataCount[DomainResolver.SearchEditor(32654)] = 128;
            dataCount[DomainResolver.SearchEditor(32675)] = 129;
            dataCount[DomainResolver.SearchEditor(32684)] = 130;
            dataCount[DomainResolver.SearchEditor(32753)] = 131;
            dataCount[DomainResolver.SearchEditor(32718)] = 132;
            dataCount[DomainResolver.SearchEditor(33704)] = 133;
            dataCount[DomainResolver.SearchEditor(32738)] = 134;
            dataCount[DomainResolver.SearchEditor(33289)] = 135;
            dataCount[DomainResolver.SearchEditor(33880)] = 136;
            dataCount[DomainResolver.SearchEditor(33397)] = 137;
            dataCount[DomainResolver.SearchEditor(32818)] = 138;
            dataCount[DomainResolver.SearchEditor(33573)] = 139;
            // This is the last write for argument 32098, replacing the 13 stored near the top
            // whenever both calls return the same string.
            dataCount[DomainResolver.SearchEditor(32098)] = 140;
            dataCount[DomainResolver.SearchEditor(33797)] = 141;
            dataCount[DomainResolver.SearchEditor(33246)] = 142;
            dataCount[DomainResolver.SearchEditor(33723)] = 143;
            dataCount[DomainResolver.SearchEditor(33640)] = 144;
            dataCount[DomainResolver.SearchEditor(33774)] = 145;
            dataCount[DomainResolver.SearchEditor(33853)] = 146;
            dataCount[DomainResolver.SearchEditor(33203)] = 147;
            dataCount[DomainResolver.SearchEditor(33594)] = 148;
            dataCount[DomainResolver.SearchEditor(32985)] = 149;
            dataCount[DomainResolver.SearchEditor(32956)] = 150;
            dataCount[DomainResolver.SearchEditor(33315)] = 151;
            dataCount[DomainResolver.SearchEditor(33550)] = 152;
            dataCount[DomainResolver.SearchEditor(33451)] = 153;
            dataCount[DomainResolver.SearchEditor(33098)] = 154;
            dataCount[DomainResolver.SearchEditor(33670)] = 155;
            dataCount[DomainResolver.SearchEditor(33625)] = 156;
            dataCount[DomainResolver.SearchEditor(33747)] = 157;
            dataCount[DomainResolver.SearchEditor(33167)] = 158;
            dataCount[DomainResolver.SearchEditor(33954)] = 159;
            dataCount[DomainResolver.SearchEditor(33899)] = 160;
            dataCount[DomainResolver.SearchEditor(33912)] = 161;
            dataCount[DomainResolver.SearchEditor(33978)] = 162;
            dataCount[DomainResolver.SearchEditor(33935)] = 163;
            dataCount[DomainResolver.SearchEditor(33967)] = 164;
            dataCount[DomainResolver.SearchEditor(33392)] = 165;
            dataCount[DomainResolver.SearchEditor(33991)] = 166;
            dataCount[DomainResolver.SearchEditor(34063)] = 167;
            dataCount[DomainResolver.SearchEditor(34008)] = 168;
            dataCount[DomainResolver.SearchEditor(34021)] = 169;
            dataCount[DomainResolver.SearchEditor(34044)] = 170;
            dataCount[DomainResolver.SearchEditor(34131)] = 171;
            dataCount[DomainResolver.SearchEditor(34076)] = 172;
            dataCount[DomainResolver.SearchEditor(34089)] = 173;
            dataCount[DomainResolver.SearchEditor(34112)] = 174;
            dataCount[DomainResolver.SearchEditor(33618)] = 175;
            dataCount[DomainResolver.SearchEditor(34144)] = 176;
            dataCount[DomainResolver.SearchEditor(34212)] = 177;
            dataCount[DomainResolver.SearchEditor(34157)] = 178;
            dataCount[DomainResolver.SearchEditor(34170)] = 179;
            dataCount[DomainResolver.SearchEditor(34225)] = 180;
            dataCount[DomainResolver.SearchEditor(34193)] = 181;
            dataCount[DomainResolver.SearchEditor(33836)] = 182;
            dataCount[DomainResolver.SearchEditor(33433)] = 183;
            dataCount[DomainResolver.SearchEditor(34306)] = 184;
            dataCount[DomainResolver.SearchEditor(34251)] = 185;
            dataCount[DomainResolver.SearchEditor(34264)] = 186;
            dataCount[DomainResolver.SearchEditor(34287)] = 187;
            dataCount[DomainResolver.SearchEditor(34319)] = 188;
            dataCount[DomainResolver.SearchEditor(33659)] = 189;
            dataCount[DomainResolver.SearchEditor(33529)] = 190;
            dataCount[DomainResolver.SearchEditor(34419)] = 191;
            dataCount[DomainResolver.SearchEditor(34364)] = 192;
            dataCount[DomainResolver.SearchEditor(34377)] = 193;
            dataCount[DomainResolver.SearchEditor(34443)] = 194;
            dataCount[DomainResolver.SearchEditor(34400)] = 195;
            dataCount[DomainResolver.SearchEditor(34432)] = 196;
            dataCount[DomainResolver.SearchEditor(33476)] = 197;
            dataCount[DomainResolver.SearchEditor(34456)] = 198;
            dataCount[DomainResolver.SearchEditor(34528)] = 199;
            dataCount[DomainResolver.SearchEditor(34473)] = 200;
            dataCount[DomainResolver.SearchEditor(34486)] = 201;
            dataCount[DomainResolver.SearchEditor(34509)] = 202;
            dataCount[DomainResolver.SearchEditor(34596)] = 203;
            dataCount[DomainResolver.SearchEditor(34541)] = 204;
            dataCount[DomainResolver.SearchEditor(34554)] = 205;
            dataCount[DomainResolver.SearchEditor(34577)] = 206;
            dataCount[DomainResolver.SearchEditor(33829)] = 207;
            // The highest position assigned is 222, so every stored value lies in 0 to 222. If the
            // repeated calls return equal strings, seven positions (13, 95, 97, 109, 111, 112 and
            // 117) end up stored under no key, leaving at most 216 entries. Consumers therefore
            // cannot assume that every integer in the range has a matching string.
            dataCount[DomainResolver.SearchEditor(34609)] = 208;
            dataCount[DomainResolver.SearchEditor(34677)] = 209;
            dataCount[DomainResolver.SearchEditor(34622)] = 210;
            dataCount[DomainResolver.SearchEditor(34635)] = 211;
            dataCount[DomainResolver.SearchEditor(34690)] = 212;
            dataCount[DomainResolver.SearchEditor(34658)] = 213;
            dataCount[DomainResolver.SearchEditor(33691)] = 214;
            dataCount[DomainResolver.SearchEditor(33511)] = 215;
            dataCount[DomainResolver.SearchEditor(34771)] = 216;
            dataCount[DomainResolver.SearchEditor(34716)] = 217;
            dataCount[DomainResolver.SearchEditor(34729)] = 218;
            dataCount[DomainResolver.SearchEditor(34752)] = 219;
            dataCount[DomainResolver.SearchEditor(34784)] = 220;
            dataCount[DomainResolver.SearchEditor(33736)] = 221;
            dataCount[DomainResolver.SearchEditor(34797)] = 222;
        }
    }
}
