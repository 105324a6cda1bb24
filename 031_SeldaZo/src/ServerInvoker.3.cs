/*
 * Builds a static lookup table that maps strings to small integer indices, from 0 through 222.
 * Each key is the string that ReferenceAttribute.CopyFunction returns for an integer argument, and
 * each value is the literal written beside it. A caller can then turn one of those strings back
 * into its position in the list. The method replaces whatever currentNames held, so calling it
 * again rebuilds the table from scratch. The entries are written through the indexer rather than
 * Add, so a repeated key overwrites its earlier index instead of throwing, and the last write for
 * a given string decides what a lookup returns.
 */
using System.Collections.Generic;
using System.Security;
using MivaFen;

namespace SeldaZo
{
internal partial class ServerInvoker : ConditionSerializer
{
/// <summary>
/// Static and parameterless, with no return value. Its only effect is assigning the static field
/// currentNames and filling it. It reads no other state, so every call produces the same table,
/// provided CopyFunction returns the same strings for the same arguments.
/// </summary>
static void CloseConnection()
{
// A new dictionary is created instead of clearing the old one. Any reference to the previous table
// that is held elsewhere keeps seeing the old contents, and only reads through currentNames see
// the new one. No comparer is passed, so keys use the default string equality, which is ordinal
// and case-sensitive: two strings that differ only in letter case become separate entries.
currentNames = new Dictionary<string, int>();
// Every line below follows the same shape: the CopyFunction result is the key and the literal on
// the right is the value. If CopyFunction ever returned null, the Dictionary indexer would throw
// ArgumentNullException at that line. Because the field was already reassigned above, currentNames
// would then be left holding only the entries written before the failing line.
currentNames[ReferenceAttribute.CopyFunction(31891)] = 0;
currentNames[ReferenceAttribute.CopyFunction(31902)] = 1;
currentNames[ReferenceAttribute.CopyFunction(31915)] = 2;
currentNames[ReferenceAttribute.CopyFunction(31932)] = 3;
currentNames[ReferenceAttribute.CopyFunction(31953)] = 4;
currentNames[ReferenceAttribute.CopyFunction(31966)] = 5;
currentNames[ReferenceAttribute.CopyFunction(31981)] = 6;
currentNames[ReferenceAttribute.CopyFunction(32770)] = 7;
currentNames[ReferenceAttribute.CopyFunction(32021)] = 8;
currentNames[ReferenceAttribute.CopyFunction(32040)] = 9;
currentNames[ReferenceAttribute.CopyFunction(32061)] = 10;
currentNames[ReferenceAttribute.CopyFunction(32078)] = 11;
currentNames[ReferenceAttribute.CopyFunction(32087)] = 12;
currentNames[ReferenceAttribute.CopyFunction(32098)] = 13;
currentNames[ReferenceAttribute.CopyFunction(32111)] = 14;
currentNames[ReferenceAttribute.CopyFunction(32124)] = 15;
currentNames[ReferenceAttribute.CopyFunction(32135)] = 16;
currentNames[ReferenceAttribute.CopyFunction(32144)] = 17;
currentNames[ReferenceAttribute.CopyFunction(32151)] = 18;
currentNames[ReferenceAttribute.CopyFunction(32158)] = 19;
currentNames[ReferenceAttribute.CopyFunction(32169)] = 20;
currentNames[ReferenceAttribute.CopyFunction(32178)] = 21;
currentNames[ReferenceAttribute.CopyFunction(32187)] = 22;
currentNames[ReferenceAttribute.CopyFunction(32194)] = 23;
currentNames[ReferenceAttribute.CopyFunction(32205)] = 24;
currentNames[ReferenceAttribute.CopyFunction(32216)] = 25;
currentNames[ReferenceAttribute.CopyFunction(32225)] = 26;
currentNames[ReferenceAttribute.CopyFunction(32236)] = 27;
currentNames[ReferenceAttribute.CopyFunction(32255)] = 28;
currentNames[ReferenceAttribute.CopyFunction(32264)] = 29;
currentNames[ReferenceAttribute.CopyFunction(32275)] = 30;
currentNames[ReferenceAttribute.CopyFunction(32290)] = 31;
currentNames[ReferenceAttribute.CopyFunction(32307)] = 32;
currentNames[ReferenceAttribute.CopyFunction(32312)] = 33;
currentNames[ReferenceAttribute.CopyFunction(32315)] = 34;
currentNames[ReferenceAttribute.CopyFunction(32318)] = 35;
currentNames[ReferenceAttribute.CopyFunction(32321)] = 36;
currentNames[ReferenceAttribute.CopyFunction(32324)] = 37;
currentNames[ReferenceAttribute.CopyFunction(32327)] = 38;
currentNames[ReferenceAttribute.CopyFunction(32330)] = 39;
// The argument here is far smaller than its neighbours, but that does not matter for the result.
// The stored index is the explicit literal 40, not anything derived from the argument or from
// where the line sits.
currentNames[ReferenceAttribute.CopyFunction(166)] = 40;
currentNames[ReferenceAttribute.CopyFunction(32333)] = 41;
currentNames[ReferenceAttribute.CopyFunction(32336)] = 42;
currentNames[ReferenceAttribute.CopyFunction(32339)] = 43;
currentNames[ReferenceAttribute.CopyFunction(32342)] = 44;
currentNames[ReferenceAttribute.CopyFunction(32345)] = 45;
currentNames[ReferenceAttribute.CopyFunction(32348)] = 46;
currentNames[ReferenceAttribute.CopyFunction(32351)] = 47;
currentNames[ReferenceAttribute.CopyFunction(32354)] = 48;
currentNames[ReferenceAttribute.CopyFunction(32357)] = 49;
currentNames[ReferenceAttribute.CopyFunction(32360)] = 50;
currentNames[ReferenceAttribute.CopyFunction(32363)] = 51;
currentNames[ReferenceAttribute.CopyFunction(32366)] = 52;
currentNames[ReferenceAttribute.CopyFunction(32369)] = 53;
// The same holds here: index 54 comes only from the literal, so the order of the arguments has no
// effect on the values.
currentNames[ReferenceAttribute.CopyFunction(163)] = 54;
currentNames[ReferenceAttribute.CopyFunction(32372)] = 55;
currentNames[ReferenceAttribute.CopyFunction(32375)] = 56;
currentNames[ReferenceAttribute.CopyFunction(32378)] = 57;
currentNames[ReferenceAttribute.CopyFunction(32381)] = 58;
currentNames[ReferenceAttribute.CopyFunction(32384)] = 59;
currentNames[ReferenceAttribute.CopyFunction(32407)] = 60;
currentNames[ReferenceAttribute.CopyFunction(32426)] = 61;
currentNames[ReferenceAttribute.CopyFunction(32451)] = 62;
currentNames[ReferenceAttribute.CopyFunction(32474)] = 63;
currentNames[ReferenceAttribute.CopyFunction(33192)] = 64;
currentNames[ReferenceAttribute.CopyFunction(32514)] = 65;
currentNames[ReferenceAttribute.CopyFunction(32517)] = 66;
currentNames[ReferenceAttribute.CopyFunction(32520)] = 67;
currentNames[ReferenceAttribute.CopyFunction(30634)] = 68;
currentNames[ReferenceAttribute.CopyFunction(32523)] = 69;
currentNames[ReferenceAttribute.CopyFunction(32526)] = 70;
currentNames[ReferenceAttribute.CopyFunction(31032)] = 71;
currentNames[ReferenceAttribute.CopyFunction(32529)] = 72;
currentNames[ReferenceAttribute.CopyFunction(32532)] = 73;
currentNames[ReferenceAttribute.CopyFunction(32535)] = 74;
currentNames[ReferenceAttribute.CopyFunction(32538)] = 75;
currentNames[ReferenceAttribute.CopyFunction(32541)] = 76;
currentNames[ReferenceAttribute.CopyFunction(32544)] = 77;
currentNames[ReferenceAttribute.CopyFunction(32547)] = 78;
currentNames[ReferenceAttribute.CopyFunction(32550)] = 79;
currentNames[ReferenceAttribute.CopyFunction(32553)] = 80;
currentNames[ReferenceAttribute.CopyFunction(32556)] = 81;
currentNames[ReferenceAttribute.CopyFunction(32559)] = 82;
currentNames[ReferenceAttribute.CopyFunction(32562)] = 83;
currentNames[ReferenceAttribute.CopyFunction(32565)] = 84;
currentNames[ReferenceAttribute.CopyFunction(32568)] = 85;
currentNames[ReferenceAttribute.CopyFunction(32571)] = 86;
// The value literals run 0, 1, 2 and onward in source order with no gaps. Inserting a new entry in
// the middle means either renumbering every later literal or giving up that unbroken run.
currentNames[ReferenceAttribute.CopyFunction(32574)] = 87;
currentNames[ReferenceAttribute.CopyFunction(32577)] = 88;
currentNames[ReferenceAttribute.CopyFunction(32580)] = 89;
currentNames[ReferenceAttribute.CopyFunction(32583)] = 90;
currentNames[ReferenceAttribute.CopyFunction(32586)] = 91;
currentNames[ReferenceAttribute.CopyFunction(32605)] = 92;
currentNames[ReferenceAttribute.CopyFunction(32612)] = 93;
currentNames[ReferenceAttribute.CopyFunction(32633)] = 94;
// This is the first of seven writes that use argument 33004; the others store indices 97, 109,
// 111, 112, 117 and 125. If equal arguments yield equal strings, each later write replaces the
// earlier value. Worked through: the key holds 95 here, then 97, then 109, 111, 112 and 117, and
// finally 125. A lookup of that string therefore returns 125, and none of the other six indices is
// reachable through it.
currentNames[ReferenceAttribute.CopyFunction(33004)] = 95;
currentNames[ReferenceAttribute.CopyFunction(38978)] = 96;
// This repeats the argument from two lines above. Under the indexer, the stored value becomes 97
// and the 95 written there is discarded.
currentNames[ReferenceAttribute.CopyFunction(33004)] = 97;
currentNames[ReferenceAttribute.CopyFunction(33017)] = 98;
currentNames[ReferenceAttribute.CopyFunction(32725)] = 99;
currentNames[ReferenceAttribute.CopyFunction(33046)] = 100;
currentNames[ReferenceAttribute.CopyFunction(33127)] = 101;
currentNames[ReferenceAttribute.CopyFunction(32924)] = 102;
currentNames[ReferenceAttribute.CopyFunction(32937)] = 103;
currentNames[ReferenceAttribute.CopyFunction(33214)] = 104;
currentNames[ReferenceAttribute.CopyFunction(33144)] = 105;
currentNames[ReferenceAttribute.CopyFunction(34238)] = 106;
currentNames[ReferenceAttribute.CopyFunction(32845)] = 107;
currentNames[ReferenceAttribute.CopyFunction(33446)] = 108;
currentNames[ReferenceAttribute.CopyFunction(33004)] = 109;
currentNames[ReferenceAttribute.CopyFunction(34351)] = 110;
currentNames[ReferenceAttribute.CopyFunction(33004)] = 111;
// This overwrites the value stored just above. If both arguments give the same string, that key
// moves from 111 to 112 with no exception raised.
currentNames[ReferenceAttribute.CopyFunction(33004)] = 112;
currentNames[ReferenceAttribute.CopyFunction(32495)] = 113;
currentNames[ReferenceAttribute.CopyFunction(32000)] = 114;
currentNames[ReferenceAttribute.CopyFunction(32793)] = 115;
currentNames[ReferenceAttribute.CopyFunction(33071)] = 116;
currentNames[ReferenceAttribute.CopyFunction(33004)] = 117;
currentNames[ReferenceAttribute.CopyFunction(32911)] = 118;
currentNames[ReferenceAttribute.CopyFunction(33379)] = 119;
currentNames[ReferenceAttribute.CopyFunction(33235)] = 120;
currentNames[ReferenceAttribute.CopyFunction(33599)] = 121;
currentNames[ReferenceAttribute.CopyFunction(34703)] = 122;
currentNames[ReferenceAttribute.CopyFunction(32872)] = 123;
currentNames[ReferenceAttribute.CopyFunction(33524)] = 124;
// This is the last write with argument 33004. If all seven calls return the same string, this
// value, 125, is the one that stays in the table.
currentNames[ReferenceAttribute.CopyFunction(33004)] = 125;
currentNames[ReferenceAttribute.CopyFunction(34816)] = 126;
currentNames[ReferenceAttribute.CopyFunction(34332)] = 127;
currentNames[ReferenceAttribute.CopyFunction(32654)] = 128;
currentNames[ReferenceAttribute.CopyFunction(32675)] = 129;
currentNames[ReferenceAttribute.CopyFunction(32684)] = 130;
currentNames[ReferenceAttribute.CopyFunction(32753)] = 131;
currentNames[ReferenceAttribute.CopyFunction(32718)] = 132;
currentNames[ReferenceAttribute.CopyFunction(33704)] = 133;
currentNames[ReferenceAttribute.CopyFunction(32738)] = 134;
currentNames[ReferenceAttribute.CopyFunction(33289)] = 135;
currentNames[ReferenceAttribute.CopyFunction(33880)] = 136;
currentNames[ReferenceAttribute.CopyFunction(33397)] = 137;
currentNames[ReferenceAttribute.CopyFunction(32818)] = 138;
currentNames[ReferenceAttribute.CopyFunction(33573)] = 139;
// Argument 32098 was already used earlier with index 13. If it yields the same string again, this
// write changes that key's value from 13 to 140, so a lookup of the string returns 140, not 13.
currentNames[ReferenceAttribute.CopyFunction(32098)] = 140;
currentNames[ReferenceAttribute.CopyFunction(33797)] = 141;
currentNames[ReferenceAttribute.CopyFunction(33246)] = 142;
currentNames[ReferenceAttribute.CopyFunction(33723)] = 143;
currentNames[ReferenceAttribute.CopyFunction(33640)] = 144;
currentNames[ReferenceAttribute.CopyFunction(33774)] = 145;
currentNames[ReferenceAttribute.CopyFunction(33853)] = 146;
currentNames[ReferenceAttribute.CopyFunction(33203)] = 147;
currentNames[ReferenceAttribute.CopyFunction(33594)] = 148;
currentNames[ReferenceAttribute.CopyFunction(32985)] = 149;
currentNames[ReferenceAttribute.CopyFunction(32956)] = 150;
currentNames[ReferenceAttribute.CopyFunction(33315)] = 151;
currentNames[ReferenceAttribute.CopyFunction(33550)] = 152;
currentNames[ReferenceAttribute.CopyFunction(33451)] = 153;
currentNames[ReferenceAttribute.CopyFunction(33098)] = 154;
currentNames[ReferenceAttribute.CopyFunction(33670)] = 155;
currentNames[ReferenceAttribute.CopyFunction(33625)] = 156;
currentNames[ReferenceAttribute.CopyFunction(33747)] = 157;
currentNames[ReferenceAttribute.CopyFunction(33167)] = 158;
currentNames[ReferenceAttribute.CopyFunction(33954)] = 159;
currentNames[ReferenceAttribute.CopyFunction(33899)] = 160;
currentNames[ReferenceAttribute.CopyFunction(33912)] = 161;
currentNames[ReferenceAttribute.CopyFunction(33978)] = 162;
currentNames[ReferenceAttribute.CopyFunction(33935)] = 163;
currentNames[ReferenceAttribute.CopyFunction(33967)] = 164;
currentNames[ReferenceAttribute.CopyFunction(33392)] = 165;
currentNames[ReferenceAttribute.CopyFunction(33991)] = 166;
// Entries continue one per line with the next index. Nothing checks whether a key is already
// present, so a repeated string here would silently replace its earlier index.
currentNames[ReferenceAttribute.CopyFunction(34063)] = 167;
currentNames[ReferenceAttribute.CopyFunction(34008)] = 168;
currentNames[ReferenceAttribute.CopyFunction(34021)] = 169;
currentNames[ReferenceAttribute.CopyFunction(34044)] = 170;
currentNames[ReferenceAttribute.CopyFunction(34131)] = 171;
currentNames[ReferenceAttribute.CopyFunction(34076)] = 172;
currentNames[ReferenceAttribute.CopyFunction(34089)] = 173;
currentNames[ReferenceAttribute.CopyFunction(34112)] = 174;
currentNames[ReferenceAttribute.CopyFunction(33618)] = 175;
currentNames[ReferenceAttribute.CopyFunction(34144)] = 176;
currentNames[ReferenceAttribute.CopyFunction(34212)] = 177;
currentNames[ReferenceAttribute.CopyFunction(34157)] = 178;
currentNames[ReferenceAttribute.CopyFunction(34170)] = 179;
currentNames[ReferenceAttribute.CopyFunction(34225)] = 180;
currentNames[ReferenceAttribute.CopyFunction(34193)] = 181;
currentNames[ReferenceAttribute.CopyFunction(33836)] = 182;
currentNames[ReferenceAttribute.CopyFunction(33433)] = 183;
currentNames[ReferenceAttribute.CopyFunction(34306)] = 184;
currentNames[ReferenceAttribute.CopyFunction(34251)] = 185;
currentNames[ReferenceAttribute.CopyFunction(34264)] = 186;
currentNames[ReferenceAttribute.CopyFunction(34287)] = 187;
currentNames[ReferenceAttribute.CopyFunction(34319)] = 188;
currentNames[ReferenceAttribute.CopyFunction(33659)] = 189;
currentNames[ReferenceAttribute.CopyFunction(33529)] = 190;
currentNames[ReferenceAttribute.CopyFunction(34419)] = 191;
currentNames[ReferenceAttribute.CopyFunction(34364)] = 192;
currentNames[ReferenceAttribute.CopyFunction(34377)] = 193;
currentNames[ReferenceAttribute.CopyFunction(34443)] = 194;
currentNames[ReferenceAttribute.CopyFunction(34400)] = 195;
currentNames[ReferenceAttribute.CopyFunction(34432)] = 196;
currentNames[ReferenceAttribute.CopyFunction(33476)] = 197;
currentNames[ReferenceAttribute.CopyFunction(34456)] = 198;
currentNames[ReferenceAttribute.CopyFunction(34528)] = 199;
currentNames[ReferenceAttribute.CopyFunction(34473)] = 200;
currentNames[ReferenceAttribute.CopyFunction(34486)] = 201;
currentNames[ReferenceAttribute.CopyFunction(34509)] = 202;
currentNames[ReferenceAttribute.CopyFunction(34596)] = 203;
currentNames[ReferenceAttribute.CopyFunction(34541)] = 204;
currentNames[ReferenceAttribute.CopyFunction(34554)] = 205;
currentNames[ReferenceAttribute.CopyFunction(34577)] = 206;
currentNames[ReferenceAttribute.CopyFunction(33829)] = 207;
currentNames[ReferenceAttribute.CopyFunction(34609)] = 208;
// This is the final and highest index. The table holds at most 223 entries, one for each literal
// from 0 to 222, and fewer whenever keys repeat, as with the repeated arguments above. Looking up
// a string that was never added finds no entry: the indexer throws KeyNotFoundException, while
// TryGetValue returns false.
currentNames[ReferenceAttribute.CopyFunction(34677)] = 209;
currentNames[ReferenceAttribute.CopyFunction(34622)] = 210;
currentNames[ReferenceAttribute.CopyFunction(34635)] = 211;
currentNames[ReferenceAttribute.CopyFunction(34690)] = 212;
currentNames[ReferenceAttribute.CopyFunction(34658)] = 213;
currentNames[ReferenceAttribute.CopyFunction(33691)] = 214;
currentNames[ReferenceAttribute.CopyFunction(33511)] = 215;
currentNames[ReferenceAttribute.CopyFunction(34771)] = 216;
currentNames[ReferenceAttribute.CopyFunction(34716)] = 217;
currentNames[ReferenceAttribute.CopyFunction(34729)] = 218;
currentNames[ReferenceAttribute.CopyFunction(34752)] = 219;
currentNames[ReferenceAttribute.CopyFunction(34784)] = 220;
currentNames[ReferenceAttribute.CopyFunction(33736)] = 221;
currentNames[ReferenceAttribute.CopyFunction(34797)] = 222;
}
}
}
