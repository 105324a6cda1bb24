/*
 * Builds a static lookup table that maps strings to the integers 0 through 222. Each key is the
 * string that ReferenceAttribute.CopyFunction returns for a fixed integer argument, and each value
 * is a literal that rises by one per line. HideMenu is the only member here. It takes no input and
 * does not read the map it builds, so the table's contents depend only on the literals written in
 * the code and on what CopyFunction returns. Until HideMenu has run through to its last line, a
 * lookup through activeName sees only the entries added so far.
 */
using System.Collections.Generic;

namespace SeldaZo
{
    internal partial class ServerInvoker : ConditionSerializer
    {
        /// <summary>
        /// Takes no arguments, returns nothing and has one effect: it rebuilds the static
        /// activeName map. Calling it again discards the previous map and every entry in it,
        /// including any that were added to that map after it was built.
        /// </summary>
        private static void HideMenu()
        {
// The new dictionary goes into the field before any entry is added. If a CopyFunction call throws,
// or returns null (a null key makes the indexer throw ArgumentNullException), the field is left
// holding a partly filled map. Keys are compared with the default string comparer, which is
// ordinal and case-sensitive.
activeName = new Dictionary<string, int>();
// Each line adds one pair: the string CopyFunction returns becomes the key, and the literal on the
// right becomes its value. Values run 0, 1, 2 and so on up to 222 in line order. A value therefore
// records the position of its line and says nothing about the argument passed.
activeName[ReferenceAttribute.CopyFunction(31891)] = 0;
activeName[ReferenceAttribute.CopyFunction(31902)] = 1;
activeName[ReferenceAttribute.CopyFunction(31915)] = 2;
activeName[ReferenceAttribute.CopyFunction(31932)] = 3;
activeName[ReferenceAttribute.CopyFunction(31953)] = 4;
activeName[ReferenceAttribute.CopyFunction(31966)] = 5;
activeName[ReferenceAttribute.CopyFunction(31981)] = 6;
activeName[ReferenceAttribute.CopyFunction(32770)] = 7;
activeName[ReferenceAttribute.CopyFunction(32021)] = 8;
activeName[ReferenceAttribute.CopyFunction(32040)] = 9;
activeName[ReferenceAttribute.CopyFunction(32061)] = 10;
activeName[ReferenceAttribute.CopyFunction(32078)] = 11;
activeName[ReferenceAttribute.CopyFunction(32087)] = 12;
activeName[ReferenceAttribute.CopyFunction(32098)] = 13;
activeName[ReferenceAttribute.CopyFunction(32111)] = 14;
activeName[ReferenceAttribute.CopyFunction(32124)] = 15;
activeName[ReferenceAttribute.CopyFunction(32135)] = 16;
activeName[ReferenceAttribute.CopyFunction(32144)] = 17;
activeName[ReferenceAttribute.CopyFunction(32151)] = 18;
activeName[ReferenceAttribute.CopyFunction(32158)] = 19;
activeName[ReferenceAttribute.CopyFunction(32169)] = 20;
activeName[ReferenceAttribute.CopyFunction(32178)] = 21;
activeName[ReferenceAttribute.CopyFunction(32187)] = 22;
activeName[ReferenceAttribute.CopyFunction(32194)] = 23;
activeName[ReferenceAttribute.CopyFunction(32205)] = 24;
activeName[ReferenceAttribute.CopyFunction(32216)] = 25;
activeName[ReferenceAttribute.CopyFunction(32225)] = 26;
activeName[ReferenceAttribute.CopyFunction(32236)] = 27;
activeName[ReferenceAttribute.CopyFunction(32255)] = 28;
activeName[ReferenceAttribute.CopyFunction(32264)] = 29;
activeName[ReferenceAttribute.CopyFunction(32275)] = 30;
activeName[ReferenceAttribute.CopyFunction(32290)] = 31;
activeName[ReferenceAttribute.CopyFunction(32307)] = 32;
activeName[ReferenceAttribute.CopyFunction(32312)] = 33;
activeName[ReferenceAttribute.CopyFunction(32315)] = 34;
activeName[ReferenceAttribute.CopyFunction(32318)] = 35;
activeName[ReferenceAttribute.CopyFunction(32321)] = 36;
activeName[ReferenceAttribute.CopyFunction(32324)] = 37;
activeName[ReferenceAttribute.CopyFunction(32327)] = 38;
activeName[ReferenceAttribute.CopyFunction(32330)] = 39;
// A small argument such as 166 here, or 163 for value 54, is handled exactly like the five-digit
// ones around it. Only the string that CopyFunction returns ends up in the map.
activeName[ReferenceAttribute.CopyFunction(166)] = 40;
activeName[ReferenceAttribute.CopyFunction(32333)] = 41;
activeName[ReferenceAttribute.CopyFunction(32336)] = 42;
activeName[ReferenceAttribute.CopyFunction(32339)] = 43;
activeName[ReferenceAttribute.CopyFunction(32342)] = 44;
activeName[ReferenceAttribute.CopyFunction(32345)] = 45;
activeName[ReferenceAttribute.CopyFunction(32348)] = 46;
activeName[ReferenceAttribute.CopyFunction(32351)] = 47;
activeName[ReferenceAttribute.CopyFunction(32354)] = 48;
activeName[ReferenceAttribute.CopyFunction(32357)] = 49;
activeName[ReferenceAttribute.CopyFunction(32360)] = 50;
activeName[ReferenceAttribute.CopyFunction(32363)] = 51;
activeName[ReferenceAttribute.CopyFunction(32366)] = 52;
activeName[ReferenceAttribute.CopyFunction(32369)] = 53;
activeName[ReferenceAttribute.CopyFunction(163)] = 54;
activeName[ReferenceAttribute.CopyFunction(32372)] = 55;
activeName[ReferenceAttribute.CopyFunction(32375)] = 56;
activeName[ReferenceAttribute.CopyFunction(32378)] = 57;
activeName[ReferenceAttribute.CopyFunction(32381)] = 58;
activeName[ReferenceAttribute.CopyFunction(32384)] = 59;
activeName[ReferenceAttribute.CopyFunction(32407)] = 60;
activeName[ReferenceAttribute.CopyFunction(32426)] = 61;
activeName[ReferenceAttribute.CopyFunction(32451)] = 62;
activeName[ReferenceAttribute.CopyFunction(32474)] = 63;
// Argument 33192 breaks the otherwise rising run of arguments on the lines around it, yet still
// receives 64, the next value in line order.
activeName[ReferenceAttribute.CopyFunction(33192)] = 64;
activeName[ReferenceAttribute.CopyFunction(32514)] = 65;
activeName[ReferenceAttribute.CopyFunction(32517)] = 66;
activeName[ReferenceAttribute.CopyFunction(32520)] = 67;
activeName[ReferenceAttribute.CopyFunction(30634)] = 68;
activeName[ReferenceAttribute.CopyFunction(32523)] = 69;
activeName[ReferenceAttribute.CopyFunction(32526)] = 70;
activeName[ReferenceAttribute.CopyFunction(31032)] = 71;
activeName[ReferenceAttribute.CopyFunction(32529)] = 72;
activeName[ReferenceAttribute.CopyFunction(32532)] = 73;
activeName[ReferenceAttribute.CopyFunction(32535)] = 74;
activeName[ReferenceAttribute.CopyFunction(32538)] = 75;
activeName[ReferenceAttribute.CopyFunction(32541)] = 76;
activeName[ReferenceAttribute.CopyFunction(32544)] = 77;
activeName[ReferenceAttribute.CopyFunction(32547)] = 78;
activeName[ReferenceAttribute.CopyFunction(32550)] = 79;
activeName[ReferenceAttribute.CopyFunction(32553)] = 80;
activeName[ReferenceAttribute.CopyFunction(32556)] = 81;
activeName[ReferenceAttribute.CopyFunction(32559)] = 82;
activeName[ReferenceAttribute.CopyFunction(32562)] = 83;
activeName[ReferenceAttribute.CopyFunction(32565)] = 84;
activeName[ReferenceAttribute.CopyFunction(32568)] = 85;
activeName[ReferenceAttribute.CopyFunction(32571)] = 86;
activeName[ReferenceAttribute.CopyFunction(32574)] = 87;
activeName[ReferenceAttribute.CopyFunction(32577)] = 88;
activeName[ReferenceAttribute.CopyFunction(32580)] = 89;
activeName[ReferenceAttribute.CopyFunction(32583)] = 90;
activeName[ReferenceAttribute.CopyFunction(32586)] = 91;
activeName[ReferenceAttribute.CopyFunction(32605)] = 92;
activeName[ReferenceAttribute.CopyFunction(32612)] = 93;
activeName[ReferenceAttribute.CopyFunction(32633)] = 94;
// Argument 33004 appears here and again for values 97, 109, 111, 112, 117 and 125. If those seven
// calls return equal strings, the key is written seven times and its final value is 125. In that
// case 95, 97, 109, 111, 112 and 117 are never the result of a lookup.
activeName[ReferenceAttribute.CopyFunction(33004)] = 95;
activeName[ReferenceAttribute.CopyFunction(38978)] = 96;
// Second use of 33004. With an equal key this write replaces 95 with 97, and the later repeats go
// on to replace it again.
activeName[ReferenceAttribute.CopyFunction(33004)] = 97;
activeName[ReferenceAttribute.CopyFunction(33017)] = 98;
activeName[ReferenceAttribute.CopyFunction(32725)] = 99;
activeName[ReferenceAttribute.CopyFunction(33046)] = 100;
activeName[ReferenceAttribute.CopyFunction(33127)] = 101;
// From value 95 onward the arguments no longer rise with the values. Sorting these lines by
// argument would therefore change which number each key receives.
activeName[ReferenceAttribute.CopyFunction(32924)] = 102;
activeName[ReferenceAttribute.CopyFunction(32937)] = 103;
activeName[ReferenceAttribute.CopyFunction(33214)] = 104;
activeName[ReferenceAttribute.CopyFunction(33144)] = 105;
activeName[ReferenceAttribute.CopyFunction(34238)] = 106;
activeName[ReferenceAttribute.CopyFunction(32845)] = 107;
activeName[ReferenceAttribute.CopyFunction(33446)] = 108;
// Third use of 33004. Under equal keys the count of distinct entries does not grow here; the
// existing entry's value just becomes 109.
activeName[ReferenceAttribute.CopyFunction(33004)] = 109;
activeName[ReferenceAttribute.CopyFunction(34351)] = 110;
activeName[ReferenceAttribute.CopyFunction(33004)] = 111;
activeName[ReferenceAttribute.CopyFunction(33004)] = 112;
activeName[ReferenceAttribute.CopyFunction(32495)] = 113;
activeName[ReferenceAttribute.CopyFunction(32000)] = 114;
activeName[ReferenceAttribute.CopyFunction(32793)] = 115;
activeName[ReferenceAttribute.CopyFunction(33071)] = 116;
// Sixth use of 33004. The only later write with this argument is the one for value 125.
activeName[ReferenceAttribute.CopyFunction(33004)] = 117;
activeName[ReferenceAttribute.CopyFunction(32911)] = 118;
activeName[ReferenceAttribute.CopyFunction(33379)] = 119;
activeName[ReferenceAttribute.CopyFunction(33235)] = 120;
activeName[ReferenceAttribute.CopyFunction(33599)] = 121;
activeName[ReferenceAttribute.CopyFunction(34703)] = 122;
activeName[ReferenceAttribute.CopyFunction(32872)] = 123;
activeName[ReferenceAttribute.CopyFunction(33524)] = 124;
// Last use of 33004. If all seven calls give one string, this is the value a lookup of that string
// returns.
activeName[ReferenceAttribute.CopyFunction(33004)] = 125;
activeName[ReferenceAttribute.CopyFunction(34816)] = 126;
activeName[ReferenceAttribute.CopyFunction(34332)] = 127;
activeName[ReferenceAttribute.CopyFunction(32654)] = 128;
activeName[ReferenceAttribute.CopyFunction(32675)] = 129;
activeName[ReferenceAttribute.CopyFunction(32684)] = 130;
activeName[ReferenceAttribute.CopyFunction(32753)] = 131;
activeName[ReferenceAttribute.CopyFunction(32718)] = 132;
activeName[ReferenceAttribute.CopyFunction(33704)] = 133;
activeName[ReferenceAttribute.CopyFunction(32738)] = 134;
activeName[ReferenceAttribute.CopyFunction(33289)] = 135;
activeName[ReferenceAttribute.CopyFunction(33880)] = 136;
activeName[ReferenceAttribute.CopyFunction(33397)] = 137;
activeName[ReferenceAttribute.CopyFunction(32818)] = 138;
activeName[ReferenceAttribute.CopyFunction(33573)] = 139;
// Second use of 32098, first seen for value 12. With equal keys this assignment wins because it
// runs later.
activeName[ReferenceAttribute.CopyFunction(32098)] = 140;
activeName[ReferenceAttribute.CopyFunction(33797)] = 141;
activeName[ReferenceAttribute.CopyFunction(33246)] = 142;
activeName[ReferenceAttribute.CopyFunction(33723)] = 143;
activeName[ReferenceAttribute.CopyFunction(33640)] = 144;
activeName[ReferenceAttribute.CopyFunction(33774)] = 145;
activeName[ReferenceAttribute.CopyFunction(33853)] = 146;
activeName[ReferenceAttribute.CopyFunction(33203)] = 147;
activeName[ReferenceAttribute.CopyFunction(33594)] = 148;
activeName[ReferenceAttribute.CopyFunction(32985)] = 149;
activeName[ReferenceAttribute.CopyFunction(32956)] = 150;
activeName[ReferenceAttribute.CopyFunction(33315)] = 151;
activeName[ReferenceAttribute.CopyFunction(33550)] = 152;
activeName[ReferenceAttribute.CopyFunction(33451)] = 153;
activeName[ReferenceAttribute.CopyFunction(33098)] = 154;
activeName[ReferenceAttribute.CopyFunction(33670)] = 155;
activeName[ReferenceAttribute.CopyFunction(33625)] = 156;
activeName[ReferenceAttribute.CopyFunction(33747)] = 157;
activeName[ReferenceAttribute.CopyFunction(33167)] = 158;
activeName[ReferenceAttribute.CopyFunction(33954)] = 159;
activeName[ReferenceAttribute.CopyFunction(33899)] = 160;
activeName[ReferenceAttribute.CopyFunction(33912)] = 161;
activeName[ReferenceAttribute.CopyFunction(33978)] = 162;
activeName[ReferenceAttribute.CopyFunction(33935)] = 163;
activeName[ReferenceAttribute.CopyFunction(33967)] = 164;
// The values continue by one per line with no gaps. A caller that wants a lookup result between 0
// and 222 can only get numbers that some line here assigns and that no later line with an equal
// key overwrote.
activeName[ReferenceAttribute.CopyFunction(33392)] = 165;
activeName[ReferenceAttribute.CopyFunction(33991)] = 166;
activeName[ReferenceAttribute.CopyFunction(34063)] = 167;
activeName[ReferenceAttribute.CopyFunction(34008)] = 168;
activeName[ReferenceAttribute.CopyFunction(34021)] = 169;
activeName[ReferenceAttribute.CopyFunction(34044)] = 170;
activeName[ReferenceAttribute.CopyFunction(34131)] = 171;
activeName[ReferenceAttribute.CopyFunction(34076)] = 172;
activeName[ReferenceAttribute.CopyFunction(34089)] = 173;
activeName[ReferenceAttribute.CopyFunction(34112)] = 174;
activeName[ReferenceAttribute.CopyFunction(33618)] = 175;
activeName[ReferenceAttribute.CopyFunction(34144)] = 176;
activeName[ReferenceAttribute.CopyFunction(34212)] = 177;
activeName[ReferenceAttribute.CopyFunction(34157)] = 178;
activeName[ReferenceAttribute.CopyFunction(34170)] = 179;
activeName[ReferenceAttribute.CopyFunction(34225)] = 180;
activeName[ReferenceAttribute.CopyFunction(34193)] = 181;
activeName[ReferenceAttribute.CopyFunction(33836)] = 182;
activeName[ReferenceAttribute.CopyFunction(33433)] = 183;
activeName[ReferenceAttribute.CopyFunction(34306)] = 184;
activeName[ReferenceAttribute.CopyFunction(34251)] = 185;
activeName[ReferenceAttribute.CopyFunction(34264)] = 186;
activeName[ReferenceAttribute.CopyFunction(34287)] = 187;
activeName[ReferenceAttribute.CopyFunction(34319)] = 188;
// The arguments near the end fall in the 33000 to 34800 band but stay unordered, so each pair has
// to be read from its own line.
activeName[ReferenceAttribute.CopyFunction(33659)] = 189;
activeName[ReferenceAttribute.CopyFunction(33529)] = 190;
activeName[ReferenceAttribute.CopyFunction(34419)] = 191;
activeName[ReferenceAttribute.CopyFunction(34364)] = 192;
activeName[ReferenceAttribute.CopyFunction(34377)] = 193;
activeName[ReferenceAttribute.CopyFunction(34443)] = 194;
activeName[ReferenceAttribute.CopyFunction(34400)] = 195;
activeName[ReferenceAttribute.CopyFunction(34432)] = 196;
activeName[ReferenceAttribute.CopyFunction(33476)] = 197;
activeName[ReferenceAttribute.CopyFunction(34456)] = 198;
activeName[ReferenceAttribute.CopyFunction(34528)] = 199;
activeName[ReferenceAttribute.CopyFunction(34473)] = 200;
activeName[ReferenceAttribute.CopyFunction(34486)] = 201;
activeName[ReferenceAttribute.CopyFunction(34509)] = 202;
activeName[ReferenceAttribute.CopyFunction(34596)] = 203;
activeName[ReferenceAttribute.CopyFunction(34541)] = 204;
activeName[ReferenceAttribute.CopyFunction(34554)] = 205;
activeName[ReferenceAttribute.CopyFunction(34577)] = 206;
activeName[ReferenceAttribute.CopyFunction(33829)] = 207;
activeName[ReferenceAttribute.CopyFunction(34609)] = 208;
activeName[ReferenceAttribute.CopyFunction(34677)] = 209;
activeName[ReferenceAttribute.CopyFunction(34622)] = 210;
activeName[ReferenceAttribute.CopyFunction(34635)] = 211;
activeName[ReferenceAttribute.CopyFunction(34690)] = 212;
activeName[ReferenceAttribute.CopyFunction(34658)] = 213;
activeName[ReferenceAttribute.CopyFunction(33691)] = 214;
activeName[ReferenceAttribute.CopyFunction(33511)] = 215;
activeName[ReferenceAttribute.CopyFunction(34771)] = 216;
activeName[ReferenceAttribute.CopyFunction(34716)] = 217;
activeName[ReferenceAttribute.CopyFunction(34729)] = 218;
activeName[ReferenceAttribute.CopyFunction(34752)] = 219;
activeName[ReferenceAttribute.CopyFunction(34784)] = 220;
activeName[ReferenceAttribute.CopyFunction(33736)] = 221;
// Last pair, value 222. The method makes 223 assignments in all, so the map's Count is 223 only
// when every key is distinct. Each repeated key lowers it by one: if the two repeated arguments
// noted above each give one string, Count is 223 − 6 − 1 = 216.
activeName[ReferenceAttribute.CopyFunction(34797)] = 222;
        }
    }
}
