/*
 * Builds a static lookup from strings to small integer indices. AttachClient replaces versionCache
 * with a fresh Dictionary<string, int> and then makes 223 assignments. Each key is the string
 * returned by ReferenceAttribute.CopyFunction for an int argument. Each value is an integer
 * literal, running from 0 to 222 in source order. Every assignment goes through the indexer rather
 * than Add, so when a key is produced twice, the later assignment replaces the earlier value
 * instead of throwing. Code that reads versionCache sees these entries only after AttachClient has
 * run, and each further call builds a new dictionary.
 */
using System.Collections.Generic;
namespace SeldaZo
{
    internal partial class ServerInvoker : ConditionSerializer
    {
/// <summary>
/// The method is static and parameterless, so it works only on class-level state. It returns
/// nothing; its result is the new contents of versionCache, plus whatever the 223 CopyFunction
/// calls themselves do.
/// </summary>
private static void AttachClient() 
{ versionCache = new Dictionary<string, int>();
// Each line calls CopyFunction first and then stores the result as the key. If a call returned
// null, the Dictionary indexer would throw ArgumentNullException. The entries after it would then
// never be added, and versionCache would be left partly filled, because the field was already
// assigned on the line above.
versionCache[ReferenceAttribute.CopyFunction(31891)] = 0;
versionCache[ReferenceAttribute.CopyFunction(31902)] = 1;
versionCache[ReferenceAttribute.CopyFunction(31915)] = 2;
versionCache[ReferenceAttribute.CopyFunction(31932)] = 3;
versionCache[ReferenceAttribute.CopyFunction(31953)] = 4;
versionCache[ReferenceAttribute.CopyFunction(31966)] = 5;
versionCache[ReferenceAttribute.CopyFunction(31981)] = 6;
versionCache[ReferenceAttribute.CopyFunction(32770)] = 7;
versionCache[ReferenceAttribute.CopyFunction(32021)] = 8;
versionCache[ReferenceAttribute.CopyFunction(32040)] = 9;
versionCache[ReferenceAttribute.CopyFunction(32061)] = 10;
versionCache[ReferenceAttribute.CopyFunction(32078)] = 11;
versionCache[ReferenceAttribute.CopyFunction(32087)] = 12;
// The argument 32098 appears again further down, with value 140. If both calls yield the same
// string, the later write replaces this one. The key then ends with 140, and no key maps to 13.
versionCache[ReferenceAttribute.CopyFunction(32098)] = 13;
versionCache[ReferenceAttribute.CopyFunction(32111)] = 14;
versionCache[ReferenceAttribute.CopyFunction(32124)] = 15;
versionCache[ReferenceAttribute.CopyFunction(32135)] = 16;
versionCache[ReferenceAttribute.CopyFunction(32144)] = 17;
versionCache[ReferenceAttribute.CopyFunction(32151)] = 18;
versionCache[ReferenceAttribute.CopyFunction(32158)] = 19;
versionCache[ReferenceAttribute.CopyFunction(32169)] = 20;
versionCache[ReferenceAttribute.CopyFunction(32178)] = 21;
versionCache[ReferenceAttribute.CopyFunction(32187)] = 22;
versionCache[ReferenceAttribute.CopyFunction(32194)] = 23;
versionCache[ReferenceAttribute.CopyFunction(32205)] = 24;
versionCache[ReferenceAttribute.CopyFunction(32216)] = 25;
versionCache[ReferenceAttribute.CopyFunction(32225)] = 26;
versionCache[ReferenceAttribute.CopyFunction(32236)] = 27;
versionCache[ReferenceAttribute.CopyFunction(32255)] = 28;
versionCache[ReferenceAttribute.CopyFunction(32264)] = 29;
versionCache[ReferenceAttribute.CopyFunction(32275)] = 30;
versionCache[ReferenceAttribute.CopyFunction(32290)] = 31;
versionCache[ReferenceAttribute.CopyFunction(32307)] = 32;
versionCache[ReferenceAttribute.CopyFunction(32312)] = 33;
versionCache[ReferenceAttribute.CopyFunction(32315)] = 34;
versionCache[ReferenceAttribute.CopyFunction(32318)] = 35;
versionCache[ReferenceAttribute.CopyFunction(32321)] = 36;
versionCache[ReferenceAttribute.CopyFunction(32324)] = 37;
versionCache[ReferenceAttribute.CopyFunction(32327)] = 38;
versionCache[ReferenceAttribute.CopyFunction(32330)] = 39;
// The argument 166 is far below its neighbours, but that has no effect on the result, because each
// value is a literal written on its own line. Reordering lines only changes the outcome where two
// lines produce the same key, since the last write wins.
versionCache[ReferenceAttribute.CopyFunction(166)] = 40;
versionCache[ReferenceAttribute.CopyFunction(32333)] = 41;
versionCache[ReferenceAttribute.CopyFunction(32336)] = 42;
versionCache[ReferenceAttribute.CopyFunction(32339)] = 43;
versionCache[ReferenceAttribute.CopyFunction(32342)] = 44;
versionCache[ReferenceAttribute.CopyFunction(32345)] = 45;
versionCache[ReferenceAttribute.CopyFunction(32348)] = 46;
versionCache[ReferenceAttribute.CopyFunction(32351)] = 47;
versionCache[ReferenceAttribute.CopyFunction(32354)] = 48;
versionCache[ReferenceAttribute.CopyFunction(32357)] = 49;
versionCache[ReferenceAttribute.CopyFunction(32360)] = 50;
versionCache[ReferenceAttribute.CopyFunction(32363)] = 51;
versionCache[ReferenceAttribute.CopyFunction(32366)] = 52;
versionCache[ReferenceAttribute.CopyFunction(32369)] = 53;
// The argument 163 is likewise out of sequence and still receives the value written here, 54.
versionCache[ReferenceAttribute.CopyFunction(163)] = 54;
versionCache[ReferenceAttribute.CopyFunction(32372)] = 55;
versionCache[ReferenceAttribute.CopyFunction(32375)] = 56;
versionCache[ReferenceAttribute.CopyFunction(32378)] = 57;
versionCache[ReferenceAttribute.CopyFunction(32381)] = 58;
versionCache[ReferenceAttribute.CopyFunction(32384)] = 59;
versionCache[ReferenceAttribute.CopyFunction(32407)] = 60;
versionCache[ReferenceAttribute.CopyFunction(32426)] = 61;
versionCache[ReferenceAttribute.CopyFunction(32451)] = 62;
versionCache[ReferenceAttribute.CopyFunction(32474)] = 63;
// Here 33192 breaks the rising run of arguments. From this point the arguments follow no order, so
// a new entry's value cannot be inferred from its argument. It has to be the next unused literal.
versionCache[ReferenceAttribute.CopyFunction(33192)] = 64;
versionCache[ReferenceAttribute.CopyFunction(32514)] = 65;
versionCache[ReferenceAttribute.CopyFunction(32517)] = 66;
versionCache[ReferenceAttribute.CopyFunction(32520)] = 67;
// The argument 30634 is smaller than any argument above it. A unique argument still produces a
// separate key, as long as CopyFunction returns distinct strings for distinct arguments.
versionCache[ReferenceAttribute.CopyFunction(30634)] = 68;
versionCache[ReferenceAttribute.CopyFunction(32523)] = 69;
versionCache[ReferenceAttribute.CopyFunction(32526)] = 70;
versionCache[ReferenceAttribute.CopyFunction(31032)] = 71;
versionCache[ReferenceAttribute.CopyFunction(32529)] = 72;
versionCache[ReferenceAttribute.CopyFunction(32532)] = 73;
versionCache[ReferenceAttribute.CopyFunction(32535)] = 74;
versionCache[ReferenceAttribute.CopyFunction(32538)] = 75;
versionCache[ReferenceAttribute.CopyFunction(32541)] = 76;
versionCache[ReferenceAttribute.CopyFunction(32544)] = 77;
versionCache[ReferenceAttribute.CopyFunction(32547)] = 78;
versionCache[ReferenceAttribute.CopyFunction(32550)] = 79;
versionCache[ReferenceAttribute.CopyFunction(32553)] = 80;
versionCache[ReferenceAttribute.CopyFunction(32556)] = 81;
versionCache[ReferenceAttribute.CopyFunction(32559)] = 82;
versionCache[ReferenceAttribute.CopyFunction(32562)] = 83;
versionCache[ReferenceAttribute.CopyFunction(32565)] = 84;
versionCache[ReferenceAttribute.CopyFunction(32568)] = 85;
versionCache[ReferenceAttribute.CopyFunction(32571)] = 86;
versionCache[ReferenceAttribute.CopyFunction(32574)] = 87;
versionCache[ReferenceAttribute.CopyFunction(32577)] = 88;
versionCache[ReferenceAttribute.CopyFunction(32580)] = 89;
versionCache[ReferenceAttribute.CopyFunction(32583)] = 90;
versionCache[ReferenceAttribute.CopyFunction(32586)] = 91;
versionCache[ReferenceAttribute.CopyFunction(32605)] = 92;
versionCache[ReferenceAttribute.CopyFunction(32612)] = 93;
versionCache[ReferenceAttribute.CopyFunction(32633)] = 94;
// This is the first of seven uses of 33004, with values 95, 97, 109, 111, 112, 117 and 125. The
// indexer sets the key to 95 here and to 97 two lines down. It then overwrites it with 109, 111,
// 112 and 117, and finally with 125. Only 125 survives, and no key maps to the other six values.
versionCache[ReferenceAttribute.CopyFunction(33004)] = 95;
// 38978 is the largest argument in the list, and it takes value 96 like any other entry. The value
// does not depend on the argument's size.
versionCache[ReferenceAttribute.CopyFunction(38978)] = 96;
versionCache[ReferenceAttribute.CopyFunction(33004)] = 97;
versionCache[ReferenceAttribute.CopyFunction(33017)] = 98;
versionCache[ReferenceAttribute.CopyFunction(32725)] = 99;
versionCache[ReferenceAttribute.CopyFunction(33046)] = 100;
versionCache[ReferenceAttribute.CopyFunction(33127)] = 101;
versionCache[ReferenceAttribute.CopyFunction(32924)] = 102;
versionCache[ReferenceAttribute.CopyFunction(32937)] = 103;
versionCache[ReferenceAttribute.CopyFunction(33214)] = 104;
versionCache[ReferenceAttribute.CopyFunction(33144)] = 105;
versionCache[ReferenceAttribute.CopyFunction(34238)] = 106;
versionCache[ReferenceAttribute.CopyFunction(32845)] = 107;
versionCache[ReferenceAttribute.CopyFunction(33446)] = 108;
// This is another repeat of 33004. This write is itself overwritten later, so a lookup of that key
// never returns 109.
versionCache[ReferenceAttribute.CopyFunction(33004)] = 109;
versionCache[ReferenceAttribute.CopyFunction(34351)] = 110;
versionCache[ReferenceAttribute.CopyFunction(33004)] = 111;
// Two consecutive writes go to the same key: 111 from the line above is replaced by 112 at once,
// and 112 is replaced by 117 a few lines on.
versionCache[ReferenceAttribute.CopyFunction(33004)] = 112;
versionCache[ReferenceAttribute.CopyFunction(32495)] = 113;
// The argument 32000 falls between arguments used near the top (31981 and 32021) yet gets 114.
// This confirms that the literal on each line, not any ordering of arguments, decides the value.
versionCache[ReferenceAttribute.CopyFunction(32000)] = 114;
versionCache[ReferenceAttribute.CopyFunction(32793)] = 115;
versionCache[ReferenceAttribute.CopyFunction(33071)] = 116;
versionCache[ReferenceAttribute.CopyFunction(33004)] = 117;
versionCache[ReferenceAttribute.CopyFunction(32911)] = 118;
versionCache[ReferenceAttribute.CopyFunction(33379)] = 119;
versionCache[ReferenceAttribute.CopyFunction(33235)] = 120;
versionCache[ReferenceAttribute.CopyFunction(33599)] = 121;
versionCache[ReferenceAttribute.CopyFunction(34703)] = 122;
versionCache[ReferenceAttribute.CopyFunction(32872)] = 123;
versionCache[ReferenceAttribute.CopyFunction(33524)] = 124;
// This is the last write for the 33004 key. Once the method returns, looking up that string gives
// 125.
versionCache[ReferenceAttribute.CopyFunction(33004)] = 125;
versionCache[ReferenceAttribute.CopyFunction(34816)] = 126;
versionCache[ReferenceAttribute.CopyFunction(34332)] = 127;
versionCache[ReferenceAttribute.CopyFunction(32654)] = 128;
versionCache[ReferenceAttribute.CopyFunction(32675)] = 129;
versionCache[ReferenceAttribute.CopyFunction(32684)] = 130;
versionCache[ReferenceAttribute.CopyFunction(32753)] = 131;
versionCache[ReferenceAttribute.CopyFunction(32718)] = 132;
versionCache[ReferenceAttribute.CopyFunction(33704)] = 133;
versionCache[ReferenceAttribute.CopyFunction(32738)] = 134;
versionCache[ReferenceAttribute.CopyFunction(33289)] = 135;
versionCache[ReferenceAttribute.CopyFunction(33880)] = 136;
versionCache[ReferenceAttribute.CopyFunction(33397)] = 137;
versionCache[ReferenceAttribute.CopyFunction(32818)] = 138;
versionCache[ReferenceAttribute.CopyFunction(33573)] = 139;
// This is the second use of 32098. Because it runs after the write of 13, it decides that key's
// final value, 140.
versionCache[ReferenceAttribute.CopyFunction(32098)] = 140;
versionCache[ReferenceAttribute.CopyFunction(33797)] = 141;
versionCache[ReferenceAttribute.CopyFunction(33246)] = 142;
versionCache[ReferenceAttribute.CopyFunction(33723)] = 143;
versionCache[ReferenceAttribute.CopyFunction(33640)] = 144;
versionCache[ReferenceAttribute.CopyFunction(33774)] = 145;
versionCache[ReferenceAttribute.CopyFunction(33853)] = 146;
versionCache[ReferenceAttribute.CopyFunction(33203)] = 147;
versionCache[ReferenceAttribute.CopyFunction(33594)] = 148;
versionCache[ReferenceAttribute.CopyFunction(32985)] = 149;
versionCache[ReferenceAttribute.CopyFunction(32956)] = 150;
versionCache[ReferenceAttribute.CopyFunction(33315)] = 151;
versionCache[ReferenceAttribute.CopyFunction(33550)] = 152;
versionCache[ReferenceAttribute.CopyFunction(33451)] = 153;
versionCache[ReferenceAttribute.CopyFunction(33098)] = 154;
versionCache[ReferenceAttribute.CopyFunction(33670)] = 155;
versionCache[ReferenceAttribute.CopyFunction(33625)] = 156;
versionCache[ReferenceAttribute.CopyFunction(33747)] = 157;
versionCache[ReferenceAttribute.CopyFunction(33167)] = 158;
versionCache[ReferenceAttribute.CopyFunction(33954)] = 159;
versionCache[ReferenceAttribute.CopyFunction(33899)] = 160;
versionCache[ReferenceAttribute.CopyFunction(33912)] = 161;
versionCache[ReferenceAttribute.CopyFunction(33978)] = 162;
versionCache[ReferenceAttribute.CopyFunction(33935)] = 163;
versionCache[ReferenceAttribute.CopyFunction(33967)] = 164;
// From here the arguments come in small clusters rather than one sequence. No entry reads another,
// so any single line can be moved without changing the result unless it shares a key with another
// line.
versionCache[ReferenceAttribute.CopyFunction(33392)] = 165;
versionCache[ReferenceAttribute.CopyFunction(33991)] = 166;
versionCache[ReferenceAttribute.CopyFunction(34063)] = 167;
versionCache[ReferenceAttribute.CopyFunction(34008)] = 168;
versionCache[ReferenceAttribute.CopyFunction(34021)] = 169;
versionCache[ReferenceAttribute.CopyFunction(34044)] = 170;
versionCache[ReferenceAttribute.CopyFunction(34131)] = 171;
versionCache[ReferenceAttribute.CopyFunction(34076)] = 172;
versionCache[ReferenceAttribute.CopyFunction(34089)] = 173;
versionCache[ReferenceAttribute.CopyFunction(34112)] = 174;
versionCache[ReferenceAttribute.CopyFunction(33618)] = 175;
versionCache[ReferenceAttribute.CopyFunction(34144)] = 176;
versionCache[ReferenceAttribute.CopyFunction(34212)] = 177;
versionCache[ReferenceAttribute.CopyFunction(34157)] = 178;
versionCache[ReferenceAttribute.CopyFunction(34170)] = 179;
versionCache[ReferenceAttribute.CopyFunction(34225)] = 180;
versionCache[ReferenceAttribute.CopyFunction(34193)] = 181;
versionCache[ReferenceAttribute.CopyFunction(33836)] = 182;
versionCache[ReferenceAttribute.CopyFunction(33433)] = 183;
versionCache[ReferenceAttribute.CopyFunction(34306)] = 184;
versionCache[ReferenceAttribute.CopyFunction(34251)] = 185;
versionCache[ReferenceAttribute.CopyFunction(34264)] = 186;
versionCache[ReferenceAttribute.CopyFunction(34287)] = 187;
versionCache[ReferenceAttribute.CopyFunction(34319)] = 188;
versionCache[ReferenceAttribute.CopyFunction(33659)] = 189;
versionCache[ReferenceAttribute.CopyFunction(33529)] = 190;
// The values keep increasing by one through the end of the list. A value missing from the final
// dictionary therefore comes from a replaced write, never from a skipped literal.
versionCache[ReferenceAttribute.CopyFunction(34419)] = 191;
versionCache[ReferenceAttribute.CopyFunction(34364)] = 192;
versionCache[ReferenceAttribute.CopyFunction(34377)] = 193;
versionCache[ReferenceAttribute.CopyFunction(34443)] = 194;
versionCache[ReferenceAttribute.CopyFunction(34400)] = 195;
versionCache[ReferenceAttribute.CopyFunction(34432)] = 196;
versionCache[ReferenceAttribute.CopyFunction(33476)] = 197;
versionCache[ReferenceAttribute.CopyFunction(34456)] = 198;
versionCache[ReferenceAttribute.CopyFunction(34528)] = 199;
versionCache[ReferenceAttribute.CopyFunction(34473)] = 200;
versionCache[ReferenceAttribute.CopyFunction(34486)] = 201;
versionCache[ReferenceAttribute.CopyFunction(34509)] = 202;
versionCache[ReferenceAttribute.CopyFunction(34596)] = 203;
versionCache[ReferenceAttribute.CopyFunction(34541)] = 204;
versionCache[ReferenceAttribute.CopyFunction(34554)] = 205;
versionCache[ReferenceAttribute.CopyFunction(34577)] = 206;
versionCache[ReferenceAttribute.CopyFunction(33829)] = 207;
versionCache[ReferenceAttribute.CopyFunction(34609)] = 208;
versionCache[ReferenceAttribute.CopyFunction(34677)] = 209;
versionCache[ReferenceAttribute.CopyFunction(34622)] = 210;
versionCache[ReferenceAttribute.CopyFunction(34635)] = 211;
versionCache[ReferenceAttribute.CopyFunction(34690)] = 212;
versionCache[ReferenceAttribute.CopyFunction(34658)] = 213;
versionCache[ReferenceAttribute.CopyFunction(33691)] = 214;
versionCache[ReferenceAttribute.CopyFunction(33511)] = 215;
versionCache[ReferenceAttribute.CopyFunction(34771)] = 216;
versionCache[ReferenceAttribute.CopyFunction(34716)] = 217;
versionCache[ReferenceAttribute.CopyFunction(34729)] = 218;
versionCache[ReferenceAttribute.CopyFunction(34752)] = 219;
versionCache[ReferenceAttribute.CopyFunction(34784)] = 220;
versionCache[ReferenceAttribute.CopyFunction(33736)] = 221;
// This is the final entry, so 222 is the highest value stored. The repeats of 33004 and 32098
// replace existing entries instead of adding new ones, so the dictionary holds at most 216 keys
// rather than 223. It holds fewer if other arguments also yield equal strings.
versionCache[ReferenceAttribute.CopyFunction(34797)] = 222;
        }
    }
}
