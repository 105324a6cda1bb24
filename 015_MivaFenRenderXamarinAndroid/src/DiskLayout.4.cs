/*
 * Builds two static lookup tables that map strings returned by PageTable.ListMemory to integer
 * codes from 0 through 222. FormatLine fills propStoreMap and CleanTreeNode fills valuesHeader.
 * Both methods pass the same arguments to ListMemory in the same order and pair them with the same
 * codes, so they build their tables by identical steps and differ only in which field receives the
 * result. Each method assigns a fresh Dictionary to its field before adding anything, so a table
 * holds these entries only after its method has run, and running a method again replaces the whole
 * table. Keys are stored through the indexer rather than Add, so when a key repeats, its last
 * assigned code is the one that stays.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class DiskLayout : WindowCollection
	{
/// <summary>
/// Fills propStoreMap so that a string from ListMemory can be turned back into its code with one
/// dictionary lookup. The code for each key is simply its position in the list that follows,
/// starting at 0. There is no guard against being called twice. A second call builds a new table
/// and drops the old one, and any caller still holding the earlier dictionary reference keeps
/// reading the earlier object.
/// </summary>
static void FormatLine ()
		{
			// The table is replaced rather than cleared, so no entries from an earlier call
			// survive. If the field was null before, it is non-null from here on. The default
			// string comparer is ordinal and case-sensitive, so a lookup must match a key's exact
			// characters to find its code.
			propStoreMap = new Dictionary<string, int>();
			// Each line asks ListMemory for a key string and stores the code next to it. The
			// indexer adds a missing key and overwrites an existing one, so duplicate keys never
			// throw here. A null key would make the Dictionary indexer throw ArgumentNullException
			// and stop the fill partway through, leaving the field holding a partly built table.
			propStoreMap[PageTable.ListMemory (30922)] = 0;
			propStoreMap[PageTable.ListMemory (30933)] = 1;
			propStoreMap[PageTable.ListMemory (30946)] = 2;
			propStoreMap[PageTable.ListMemory (30963)] = 3;
			propStoreMap[PageTable.ListMemory (30984)] = 4;
			propStoreMap[PageTable.ListMemory (30997)] = 5;
			propStoreMap[PageTable.ListMemory (31012)] = 6;
			propStoreMap[PageTable.ListMemory (31807)] = 7;
			propStoreMap[PageTable.ListMemory (31052)] = 8;
			propStoreMap[PageTable.ListMemory (31071)] = 9;
			propStoreMap[PageTable.ListMemory (31092)] = 10;
			propStoreMap[PageTable.ListMemory (31109)] = 11;
			propStoreMap[PageTable.ListMemory (31118)] = 12;
			propStoreMap[PageTable.ListMemory (31129)] = 13;
			propStoreMap[PageTable.ListMemory (31142)] = 14;
			propStoreMap[PageTable.ListMemory (31155)] = 15;
			propStoreMap[PageTable.ListMemory (31166)] = 16;
			propStoreMap[PageTable.ListMemory (31175)] = 17;
			propStoreMap[PageTable.ListMemory (31182)] = 18;
			propStoreMap[PageTable.ListMemory (31189)] = 19;
			propStoreMap[PageTable.ListMemory (31200)] = 20;
			propStoreMap[PageTable.ListMemory (31209)] = 21;
			propStoreMap[PageTable.ListMemory (31218)] = 22;
			propStoreMap[PageTable.ListMemory (31225)] = 23;
			propStoreMap[PageTable.ListMemory (31236)] = 24;
			propStoreMap[PageTable.ListMemory (31247)] = 25;
			propStoreMap[PageTable.ListMemory (31256)] = 26;
			propStoreMap[PageTable.ListMemory (31267)] = 27;
			propStoreMap[PageTable.ListMemory (31286)] = 28;
			propStoreMap[PageTable.ListMemory (31295)] = 29;
			propStoreMap[PageTable.ListMemory (31306)] = 30;
			propStoreMap[PageTable.ListMemory (31321)] = 31;
			propStoreMap[PageTable.ListMemory (31338)] = 32;
			propStoreMap[PageTable.ListMemory (31343)] = 33;
			propStoreMap[PageTable.ListMemory (31346)] = 34;
			propStoreMap[PageTable.ListMemory (31349)] = 35;
			propStoreMap[PageTable.ListMemory (31352)] = 36;
			propStoreMap[PageTable.ListMemory (31355)] = 37;
			propStoreMap[PageTable.ListMemory (31358)] = 38;
			propStoreMap[PageTable.ListMemory (31361)] = 39;
			// The argument 166 breaks the rising run of arguments before it, but it still gets
			// code 40. Codes follow the position of each line, not the size of the argument.
			// Reordering these lines therefore changes which code each key gets, even if no
			// argument changes.
			propStoreMap[PageTable.ListMemory (166)] = 40;
			propStoreMap[PageTable.ListMemory (31364)] = 41;
			propStoreMap[PageTable.ListMemory (31367)] = 42;
			propStoreMap[PageTable.ListMemory (31370)] = 43;
			propStoreMap[PageTable.ListMemory (31373)] = 44;
			propStoreMap[PageTable.ListMemory (31376)] = 45;
			propStoreMap[PageTable.ListMemory (31379)] = 46;
			propStoreMap[PageTable.ListMemory (31382)] = 47;
			propStoreMap[PageTable.ListMemory (31385)] = 48;
			propStoreMap[PageTable.ListMemory (31388)] = 49;
			propStoreMap[PageTable.ListMemory (31391)] = 50;
			propStoreMap[PageTable.ListMemory (31394)] = 51;
			propStoreMap[PageTable.ListMemory (31397)] = 52;
			propStoreMap[PageTable.ListMemory (31400)] = 53;
			propStoreMap[PageTable.ListMemory (163)] = 54;
			propStoreMap[PageTable.ListMemory (31403)] = 55;
			propStoreMap[PageTable.ListMemory (31406)] = 56;
			propStoreMap[PageTable.ListMemory (31409)] = 57;
			propStoreMap[PageTable.ListMemory (31412)] = 58;
			propStoreMap[PageTable.ListMemory (31415)] = 59;
			// From here the gaps between arguments change, but each line still adds exactly one to
			// the code. A lookup that needs code 60 depends only on this pairing, not on any
			// arithmetic relation between the argument and the code.
			propStoreMap[PageTable.ListMemory (31438)] = 60;
			propStoreMap[PageTable.ListMemory (31457)] = 61;
			propStoreMap[PageTable.ListMemory (31482)] = 62;
			propStoreMap[PageTable.ListMemory (31505)] = 63;
			propStoreMap[PageTable.ListMemory (32229)] = 64;
			propStoreMap[PageTable.ListMemory (31545)] = 65;
			propStoreMap[PageTable.ListMemory (31548)] = 66;
			propStoreMap[PageTable.ListMemory (31551)] = 67;
			propStoreMap[PageTable.ListMemory (31554)] = 68;
			propStoreMap[PageTable.ListMemory (31557)] = 69;
			propStoreMap[PageTable.ListMemory (31560)] = 70;
			propStoreMap[PageTable.ListMemory (31563)] = 71;
			propStoreMap[PageTable.ListMemory (31566)] = 72;
			propStoreMap[PageTable.ListMemory (31569)] = 73;
			propStoreMap[PageTable.ListMemory (31572)] = 74;
			propStoreMap[PageTable.ListMemory (31575)] = 75;
			propStoreMap[PageTable.ListMemory (31578)] = 76;
			propStoreMap[PageTable.ListMemory (31581)] = 77;
			propStoreMap[PageTable.ListMemory (31584)] = 78;
			propStoreMap[PageTable.ListMemory (31587)] = 79;
			propStoreMap[PageTable.ListMemory (31590)] = 80;
			propStoreMap[PageTable.ListMemory (31593)] = 81;
			propStoreMap[PageTable.ListMemory (31596)] = 82;
			propStoreMap[PageTable.ListMemory (31599)] = 83;
			propStoreMap[PageTable.ListMemory (31602)] = 84;
			propStoreMap[PageTable.ListMemory (31605)] = 85;
			propStoreMap[PageTable.ListMemory (31608)] = 86;
			propStoreMap[PageTable.ListMemory (31611)] = 87;
			propStoreMap[PageTable.ListMemory (31614)] = 88;
			propStoreMap[PageTable.ListMemory (31617)] = 89;
			propStoreMap[PageTable.ListMemory (31620)] = 90;
			propStoreMap[PageTable.ListMemory (31623)] = 91;
			propStoreMap[PageTable.ListMemory (31642)] = 92;
			propStoreMap[PageTable.ListMemory (31649)] = 93;
			propStoreMap[PageTable.ListMemory (31670)] = 94;
			// First use of argument 32041, paired with code 95. The same argument comes back for
			// codes 97, 109, 111, 112, 117 and 125. If ListMemory returns the same string for the
			// same argument, each later line overwrites this entry, and a lookup of that key after
			// the method finishes yields 125, not 95.
			propStoreMap[PageTable.ListMemory (32041)] = 95;
			propStoreMap[PageTable.ListMemory (38015)] = 96;
			// If ListMemory returns the same string here as for the 32041 call two lines up, this
			// line replaces code 95 with 97 instead of adding a second entry. Code 95 then has no
			// key pointing to it.
			propStoreMap[PageTable.ListMemory (32041)] = 97;
			propStoreMap[PageTable.ListMemory (32054)] = 98;
			// From this point the arguments no longer rise in order. Nothing in the method depends
			// on their order except the overwrites of repeated keys, where the later line decides
			// the code that stays.
			propStoreMap[PageTable.ListMemory (31762)] = 99;
			propStoreMap[PageTable.ListMemory (32083)] = 100;
			propStoreMap[PageTable.ListMemory (32164)] = 101;
			propStoreMap[PageTable.ListMemory (31961)] = 102;
			propStoreMap[PageTable.ListMemory (31974)] = 103;
			propStoreMap[PageTable.ListMemory (32251)] = 104;
			propStoreMap[PageTable.ListMemory (32181)] = 105;
			propStoreMap[PageTable.ListMemory (33275)] = 106;
			propStoreMap[PageTable.ListMemory (31882)] = 107;
			propStoreMap[PageTable.ListMemory (32483)] = 108;
			// This is the third pairing for 32041, now with code 109. It only overwrites the
			// entry; the dictionary's Count does not grow.
			propStoreMap[PageTable.ListMemory (32041)] = 109;
			propStoreMap[PageTable.ListMemory (33388)] = 110;
			propStoreMap[PageTable.ListMemory (32041)] = 111;
			propStoreMap[PageTable.ListMemory (32041)] = 112;
			propStoreMap[PageTable.ListMemory (31526)] = 113;
			propStoreMap[PageTable.ListMemory (31031)] = 114;
			propStoreMap[PageTable.ListMemory (31830)] = 115;
			propStoreMap[PageTable.ListMemory (32108)] = 116;
			propStoreMap[PageTable.ListMemory (32041)] = 117;
			propStoreMap[PageTable.ListMemory (31948)] = 118;
			propStoreMap[PageTable.ListMemory (32416)] = 119;
			propStoreMap[PageTable.ListMemory (32272)] = 120;
			propStoreMap[PageTable.ListMemory (32636)] = 121;
			propStoreMap[PageTable.ListMemory (33740)] = 122;
			propStoreMap[PageTable.ListMemory (31909)] = 123;
			propStoreMap[PageTable.ListMemory (32561)] = 124;
			// This is the last pairing for 32041 in this method, so 125 is the code that stays for
			// that key. Adding another 32041 line further down would change the code a lookup
			// returns for it.
			propStoreMap[PageTable.ListMemory (32041)] = 125;
			propStoreMap[PageTable.ListMemory (33853)] = 126;
			propStoreMap[PageTable.ListMemory (33369)] = 127;
			propStoreMap[PageTable.ListMemory (31691)] = 128;
			propStoreMap[PageTable.ListMemory (31712)] = 129;
			propStoreMap[PageTable.ListMemory (31721)] = 130;
			propStoreMap[PageTable.ListMemory (31790)] = 131;
			propStoreMap[PageTable.ListMemory (31755)] = 132;
			propStoreMap[PageTable.ListMemory (32741)] = 133;
			propStoreMap[PageTable.ListMemory (31775)] = 134;
			propStoreMap[PageTable.ListMemory (32326)] = 135;
			propStoreMap[PageTable.ListMemory (32917)] = 136;
			propStoreMap[PageTable.ListMemory (32434)] = 137;
			propStoreMap[PageTable.ListMemory (31855)] = 138;
			propStoreMap[PageTable.ListMemory (32610)] = 139;
			// Argument 31129 already received code 13 earlier. This line overwrites it with 140,
			// so after the fill that key looks up as 140 and no key maps to 13. That holds if
			// ListMemory returns equal strings for equal arguments.
			propStoreMap[PageTable.ListMemory (31129)] = 140;
			propStoreMap[PageTable.ListMemory (32834)] = 141;
			propStoreMap[PageTable.ListMemory (32283)] = 142;
			propStoreMap[PageTable.ListMemory (32760)] = 143;
			propStoreMap[PageTable.ListMemory (32677)] = 144;
			propStoreMap[PageTable.ListMemory (32811)] = 145;
			propStoreMap[PageTable.ListMemory (32890)] = 146;
			propStoreMap[PageTable.ListMemory (32240)] = 147;
			propStoreMap[PageTable.ListMemory (32631)] = 148;
			propStoreMap[PageTable.ListMemory (32022)] = 149;
			propStoreMap[PageTable.ListMemory (31993)] = 150;
			propStoreMap[PageTable.ListMemory (32352)] = 151;
			propStoreMap[PageTable.ListMemory (32587)] = 152;
			propStoreMap[PageTable.ListMemory (32488)] = 153;
			propStoreMap[PageTable.ListMemory (32135)] = 154;
			propStoreMap[PageTable.ListMemory (32707)] = 155;
			propStoreMap[PageTable.ListMemory (32662)] = 156;
			propStoreMap[PageTable.ListMemory (32784)] = 157;
			propStoreMap[PageTable.ListMemory (32204)] = 158;
			propStoreMap[PageTable.ListMemory (32991)] = 159;
			propStoreMap[PageTable.ListMemory (32936)] = 160;
			propStoreMap[PageTable.ListMemory (32949)] = 161;
			propStoreMap[PageTable.ListMemory (33015)] = 162;
			propStoreMap[PageTable.ListMemory (32972)] = 163;
			propStoreMap[PageTable.ListMemory (33004)] = 164;
			propStoreMap[PageTable.ListMemory (32429)] = 165;
			propStoreMap[PageTable.ListMemory (33028)] = 166;
			propStoreMap[PageTable.ListMemory (33100)] = 167;
			propStoreMap[PageTable.ListMemory (33045)] = 168;
			propStoreMap[PageTable.ListMemory (33058)] = 169;
			propStoreMap[PageTable.ListMemory (33081)] = 170;
			propStoreMap[PageTable.ListMemory (33168)] = 171;
			propStoreMap[PageTable.ListMemory (33113)] = 172;
			propStoreMap[PageTable.ListMemory (33126)] = 173;
			propStoreMap[PageTable.ListMemory (33149)] = 174;
			propStoreMap[PageTable.ListMemory (32655)] = 175;
			propStoreMap[PageTable.ListMemory (33181)] = 176;
			propStoreMap[PageTable.ListMemory (33249)] = 177;
			propStoreMap[PageTable.ListMemory (33194)] = 178;
			propStoreMap[PageTable.ListMemory (33207)] = 179;
			propStoreMap[PageTable.ListMemory (33262)] = 180;
			propStoreMap[PageTable.ListMemory (33230)] = 181;
			propStoreMap[PageTable.ListMemory (32873)] = 182;
			propStoreMap[PageTable.ListMemory (32470)] = 183;
			propStoreMap[PageTable.ListMemory (33343)] = 184;
			propStoreMap[PageTable.ListMemory (33288)] = 185;
			propStoreMap[PageTable.ListMemory (33301)] = 186;
			propStoreMap[PageTable.ListMemory (33324)] = 187;
			propStoreMap[PageTable.ListMemory (33356)] = 188;
			propStoreMap[PageTable.ListMemory (32696)] = 189;
			propStoreMap[PageTable.ListMemory (32566)] = 190;
			propStoreMap[PageTable.ListMemory (33456)] = 191;
			propStoreMap[PageTable.ListMemory (33401)] = 192;
			propStoreMap[PageTable.ListMemory (33414)] = 193;
			propStoreMap[PageTable.ListMemory (33480)] = 194;
			propStoreMap[PageTable.ListMemory (33437)] = 195;
			propStoreMap[PageTable.ListMemory (33469)] = 196;
			propStoreMap[PageTable.ListMemory (32513)] = 197;
			propStoreMap[PageTable.ListMemory (33493)] = 198;
			propStoreMap[PageTable.ListMemory (33565)] = 199;
			propStoreMap[PageTable.ListMemory (33510)] = 200;
			propStoreMap[PageTable.ListMemory (33523)] = 201;
			propStoreMap[PageTable.ListMemory (33546)] = 202;
			propStoreMap[PageTable.ListMemory (33633)] = 203;
			propStoreMap[PageTable.ListMemory (33578)] = 204;
			propStoreMap[PageTable.ListMemory (33591)] = 205;
			propStoreMap[PageTable.ListMemory (33614)] = 206;
			propStoreMap[PageTable.ListMemory (32866)] = 207;
			propStoreMap[PageTable.ListMemory (33646)] = 208;
			propStoreMap[PageTable.ListMemory (33714)] = 209;
			propStoreMap[PageTable.ListMemory (33659)] = 210;
			propStoreMap[PageTable.ListMemory (33672)] = 211;
			propStoreMap[PageTable.ListMemory (33727)] = 212;
			propStoreMap[PageTable.ListMemory (33695)] = 213;
			propStoreMap[PageTable.ListMemory (32728)] = 214;
			propStoreMap[PageTable.ListMemory (32548)] = 215;
			propStoreMap[PageTable.ListMemory (33808)] = 216;
			propStoreMap[PageTable.ListMemory (33753)] = 217;
			propStoreMap[PageTable.ListMemory (33766)] = 218;
			propStoreMap[PageTable.ListMemory (33789)] = 219;
			propStoreMap[PageTable.ListMemory (33821)] = 220;
			propStoreMap[PageTable.ListMemory (32773)] = 221;
			// This is the last of 223 assignments, so the codes run from 0 to 222. Because 32041
			// repeats seven times and 31129 twice, the finished table has at most 216 entries. It
			// has fewer if different arguments yield the same string. Code 222 is the highest
			// value a lookup can return.
			propStoreMap[PageTable.ListMemory (33834)] = 222;
		}

/// <summary>
/// Fills valuesHeader with the same steps FormatLine uses for propStoreMap. The two dictionaries
/// are separate objects, so adding to or overwriting entries in one leaves the other unchanged. The
/// same rules about overwrites, null keys and repeated calls apply here.
/// </summary>
static void CleanTreeNode ()
		{
			// Assigning a new Dictionary before adding anything means that calling this method
			// again starts from an empty table. It also means a reader that fetches valuesHeader
			// during the fill can see a table that is not yet complete.
			valuesHeader = new Dictionary<string, int>();
			// This list matches FormatLine's list position for position, with the same arguments
			// and the same codes. If a key is added or changed only here, the two tables return
			// different codes for it, or one of them lacks the key.
			valuesHeader[PageTable.ListMemory (30922)] = 0;
			valuesHeader[PageTable.ListMemory (30933)] = 1;
			valuesHeader[PageTable.ListMemory (30946)] = 2;
			valuesHeader[PageTable.ListMemory (30963)] = 3;
			valuesHeader[PageTable.ListMemory (30984)] = 4;
			valuesHeader[PageTable.ListMemory (30997)] = 5;
			valuesHeader[PageTable.ListMemory (31012)] = 6;
			valuesHeader[PageTable.ListMemory (31807)] = 7;
			valuesHeader[PageTable.ListMemory (31052)] = 8;
			valuesHeader[PageTable.ListMemory (31071)] = 9;
			valuesHeader[PageTable.ListMemory (31092)] = 10;
			valuesHeader[PageTable.ListMemory (31109)] = 11;
			valuesHeader[PageTable.ListMemory (31118)] = 12;
			valuesHeader[PageTable.ListMemory (31129)] = 13;
			valuesHeader[PageTable.ListMemory (31142)] = 14;
			valuesHeader[PageTable.ListMemory (31155)] = 15;
			valuesHeader[PageTable.ListMemory (31166)] = 16;
			valuesHeader[PageTable.ListMemory (31175)] = 17;
			valuesHeader[PageTable.ListMemory (31182)] = 18;
			valuesHeader[PageTable.ListMemory (31189)] = 19;
			valuesHeader[PageTable.ListMemory (31200)] = 20;
			valuesHeader[PageTable.ListMemory (31209)] = 21;
			valuesHeader[PageTable.ListMemory (31218)] = 22;
			valuesHeader[PageTable.ListMemory (31225)] = 23;
			valuesHeader[PageTable.ListMemory (31236)] = 24;
			valuesHeader[PageTable.ListMemory (31247)] = 25;
			valuesHeader[PageTable.ListMemory (31256)] = 26;
			valuesHeader[PageTable.ListMemory (31267)] = 27;
			valuesHeader[PageTable.ListMemory (31286)] = 28;
			valuesHeader[PageTable.ListMemory (31295)] = 29;
			valuesHeader[PageTable.ListMemory (31306)] = 30;
			valuesHeader[PageTable.ListMemory (31321)] = 31;
			valuesHeader[PageTable.ListMemory (31338)] = 32;
			valuesHeader[PageTable.ListMemory (31343)] = 33;
			valuesHeader[PageTable.ListMemory (31346)] = 34;
			valuesHeader[PageTable.ListMemory (31349)] = 35;
			valuesHeader[PageTable.ListMemory (31352)] = 36;
			valuesHeader[PageTable.ListMemory (31355)] = 37;
			valuesHeader[PageTable.ListMemory (31358)] = 38;
			valuesHeader[PageTable.ListMemory (31361)] = 39;
			valuesHeader[PageTable.ListMemory (166)] = 40;
			valuesHeader[PageTable.ListMemory (31364)] = 41;
			valuesHeader[PageTable.ListMemory (31367)] = 42;
			valuesHeader[PageTable.ListMemory (31370)] = 43;
			valuesHeader[PageTable.ListMemory (31373)] = 44;
			valuesHeader[PageTable.ListMemory (31376)] = 45;
			valuesHeader[PageTable.ListMemory (31379)] = 46;
			valuesHeader[PageTable.ListMemory (31382)] = 47;
			valuesHeader[PageTable.ListMemory (31385)] = 48;
			valuesHeader[PageTable.ListMemory (31388)] = 49;
			valuesHeader[PageTable.ListMemory (31391)] = 50;
			valuesHeader[PageTable.ListMemory (31394)] = 51;
			valuesHeader[PageTable.ListMemory (31397)] = 52;
			valuesHeader[PageTable.ListMemory (31400)] = 53;
			valuesHeader[PageTable.ListMemory (163)] = 54;
			valuesHeader[PageTable.ListMemory (31403)] = 55;
			valuesHeader[PageTable.ListMemory (31406)] = 56;
			valuesHeader[PageTable.ListMemory (31409)] = 57;
			valuesHeader[PageTable.ListMemory (31412)] = 58;
			valuesHeader[PageTable.ListMemory (31415)] = 59;
			valuesHeader[PageTable.ListMemory (31438)] = 60;
			valuesHeader[PageTable.ListMemory (31457)] = 61;
			valuesHeader[PageTable.ListMemory (31482)] = 62;
			valuesHeader[PageTable.ListMemory (31505)] = 63;
			valuesHeader[PageTable.ListMemory (32229)] = 64;
			valuesHeader[PageTable.ListMemory (31545)] = 65;
			valuesHeader[PageTable.ListMemory (31548)] = 66;
			valuesHeader[PageTable.ListMemory (31551)] = 67;
			valuesHeader[PageTable.ListMemory (31554)] = 68;
			valuesHeader[PageTable.ListMemory (31557)] = 69;
			valuesHeader[PageTable.ListMemory (31560)] = 70;
			valuesHeader[PageTable.ListMemory (31563)] = 71;
			valuesHeader[PageTable.ListMemory (31566)] = 72;
			valuesHeader[PageTable.ListMemory (31569)] = 73;
			valuesHeader[PageTable.ListMemory (31572)] = 74;
			valuesHeader[PageTable.ListMemory (31575)] = 75;
			valuesHeader[PageTable.ListMemory (31578)] = 76;
			valuesHeader[PageTable.ListMemory (31581)] = 77;
			valuesHeader[PageTable.ListMemory (31584)] = 78;
			valuesHeader[PageTable.ListMemory (31587)] = 79;
			valuesHeader[PageTable.ListMemory (31590)] = 80;
			valuesHeader[PageTable.ListMemory (31593)] = 81;
			valuesHeader[PageTable.ListMemory (31596)] = 82;
			valuesHeader[PageTable.ListMemory (31599)] = 83;
			valuesHeader[PageTable.ListMemory (31602)] = 84;
			valuesHeader[PageTable.ListMemory (31605)] = 85;
			valuesHeader[PageTable.ListMemory (31608)] = 86;
			valuesHeader[PageTable.ListMemory (31611)] = 87;
			valuesHeader[PageTable.ListMemory (31614)] = 88;
			valuesHeader[PageTable.ListMemory (31617)] = 89;
			valuesHeader[PageTable.ListMemory (31620)] = 90;
			valuesHeader[PageTable.ListMemory (31623)] = 91;
			valuesHeader[PageTable.ListMemory (31642)] = 92;
			valuesHeader[PageTable.ListMemory (31649)] = 93;
			valuesHeader[PageTable.ListMemory (31670)] = 94;
			// As in FormatLine, 32041 first gets code 95 here and is overwritten by its later
			// lines. After the fill, a lookup of that key in valuesHeader returns 125.
			valuesHeader[PageTable.ListMemory (32041)] = 95;
			valuesHeader[PageTable.ListMemory (38015)] = 96;
			valuesHeader[PageTable.ListMemory (32041)] = 97;
			valuesHeader[PageTable.ListMemory (32054)] = 98;
			valuesHeader[PageTable.ListMemory (31762)] = 99;
			valuesHeader[PageTable.ListMemory (32083)] = 100;
			valuesHeader[PageTable.ListMemory (32164)] = 101;
			valuesHeader[PageTable.ListMemory (31961)] = 102;
			valuesHeader[PageTable.ListMemory (31974)] = 103;
			valuesHeader[PageTable.ListMemory (32251)] = 104;
			valuesHeader[PageTable.ListMemory (32181)] = 105;
			valuesHeader[PageTable.ListMemory (33275)] = 106;
			valuesHeader[PageTable.ListMemory (31882)] = 107;
			valuesHeader[PageTable.ListMemory (32483)] = 108;
			valuesHeader[PageTable.ListMemory (32041)] = 109;
			valuesHeader[PageTable.ListMemory (33388)] = 110;
			valuesHeader[PageTable.ListMemory (32041)] = 111;
			valuesHeader[PageTable.ListMemory (32041)] = 112;
			valuesHeader[PageTable.ListMemory (31526)] = 113;
			valuesHeader[PageTable.ListMemory (31031)] = 114;
			valuesHeader[PageTable.ListMemory (31830)] = 115;
			valuesHeader[PageTable.ListMemory (32108)] = 116;
			valuesHeader[PageTable.ListMemory (32041)] = 117;
			valuesHeader[PageTable.ListMemory (31948)] = 118;
			valuesHeader[PageTable.ListMemory (32416)] = 119;
			valuesHeader[PageTable.ListMemory (32272)] = 120;
			valuesHeader[PageTable.ListMemory (32636)] = 121;
			valuesHeader[PageTable.ListMemory (33740)] = 122;
			valuesHeader[PageTable.ListMemory (31909)] = 123;
			valuesHeader[PageTable.ListMemory (32561)] = 124;
			valuesHeader[PageTable.ListMemory (32041)] = 125;
			valuesHeader[PageTable.ListMemory (33853)] = 126;
			valuesHeader[PageTable.ListMemory (33369)] = 127;
			valuesHeader[PageTable.ListMemory (31691)] = 128;
			valuesHeader[PageTable.ListMemory (31712)] = 129;
			valuesHeader[PageTable.ListMemory (31721)] = 130;
			valuesHeader[PageTable.ListMemory (31790)] = 131;
			valuesHeader[PageTable.ListMemory (31755)] = 132;
			valuesHeader[PageTable.ListMemory (32741)] = 133;
			valuesHeader[PageTable.ListMemory (31775)] = 134;
			valuesHeader[PageTable.ListMemory (32326)] = 135;
			valuesHeader[PageTable.ListMemory (32917)] = 136;
			valuesHeader[PageTable.ListMemory (32434)] = 137;
			valuesHeader[PageTable.ListMemory (31855)] = 138;
			valuesHeader[PageTable.ListMemory (32610)] = 139;
			// The repeat of 31129 replaces code 13 with 140 in this table as well. After the fill,
			// valuesHeader and propStoreMap agree on 140 for that key.
			valuesHeader[PageTable.ListMemory (31129)] = 140;
			valuesHeader[PageTable.ListMemory (32834)] = 141;
			valuesHeader[PageTable.ListMemory (32283)] = 142;
			valuesHeader[PageTable.ListMemory (32760)] = 143;
			valuesHeader[PageTable.ListMemory (32677)] = 144;
			valuesHeader[PageTable.ListMemory (32811)] = 145;
			valuesHeader[PageTable.ListMemory (32890)] = 146;
			valuesHeader[PageTable.ListMemory (32240)] = 147;
			valuesHeader[PageTable.ListMemory (32631)] = 148;
			valuesHeader[PageTable.ListMemory (32022)] = 149;
			valuesHeader[PageTable.ListMemory (31993)] = 150;
			valuesHeader[PageTable.ListMemory (32352)] = 151;
			valuesHeader[PageTable.ListMemory (32587)] = 152;
			valuesHeader[PageTable.ListMemory (32488)] = 153;
			valuesHeader[PageTable.ListMemory (32135)] = 154;
			valuesHeader[PageTable.ListMemory (32707)] = 155;
			valuesHeader[PageTable.ListMemory (32662)] = 156;
			valuesHeader[PageTable.ListMemory (32784)] = 157;
			valuesHeader[PageTable.ListMemory (32204)] = 158;
			valuesHeader[PageTable.ListMemory (32991)] = 159;
			valuesHeader[PageTable.ListMemory (32936)] = 160;
			valuesHeader[PageTable.ListMemory (32949)] = 161;
			valuesHeader[PageTable.ListMemory (33015)] = 162;
			valuesHeader[PageTable.ListMemory (32972)] = 163;
			valuesHeader[PageTable.ListMemory (33004)] = 164;
			valuesHeader[PageTable.ListMemory (32429)] = 165;
			valuesHeader[PageTable.ListMemory (33028)] = 166;
			valuesHeader[PageTable.ListMemory (33100)] = 167;
			valuesHeader[PageTable.ListMemory (33045)] = 168;
			valuesHeader[PageTable.ListMemory (33058)] = 169;
			valuesHeader[PageTable.ListMemory (33081)] = 170;
			valuesHeader[PageTable.ListMemory (33168)] = 171;
			valuesHeader[PageTable.ListMemory (33113)] = 172;
			valuesHeader[PageTable.ListMemory (33126)] = 173;
			valuesHeader[PageTable.ListMemory (33149)] = 174;
			valuesHeader[PageTable.ListMemory (32655)] = 175;
			valuesHeader[PageTable.ListMemory (33181)] = 176;
			valuesHeader[PageTable.ListMemory (33249)] = 177;
			valuesHeader[PageTable.ListMemory (33194)] = 178;
			valuesHeader[PageTable.ListMemory (33207)] = 179;
			valuesHeader[PageTable.ListMemory (33262)] = 180;
			valuesHeader[PageTable.ListMemory (33230)] = 181;
			valuesHeader[PageTable.ListMemory (32873)] = 182;
			valuesHeader[PageTable.ListMemory (32470)] = 183;
			valuesHeader[PageTable.ListMemory (33343)] = 184;
			valuesHeader[PageTable.ListMemory (33288)] = 185;
			valuesHeader[PageTable.ListMemory (33301)] = 186;
			valuesHeader[PageTable.ListMemory (33324)] = 187;
			valuesHeader[PageTable.ListMemory (33356)] = 188;
			valuesHeader[PageTable.ListMemory (32696)] = 189;
			valuesHeader[PageTable.ListMemory (32566)] = 190;
			valuesHeader[PageTable.ListMemory (33456)] = 191;
			valuesHeader[PageTable.ListMemory (33401)] = 192;
			valuesHeader[PageTable.ListMemory (33414)] = 193;
			valuesHeader[PageTable.ListMemory (33480)] = 194;
			valuesHeader[PageTable.ListMemory (33437)] = 195;
			valuesHeader[PageTable.ListMemory (33469)] = 196;
			valuesHeader[PageTable.ListMemory (32513)] = 197;
			valuesHeader[PageTable.ListMemory (33493)] = 198;
			valuesHeader[PageTable.ListMemory (33565)] = 199;
			valuesHeader[PageTable.ListMemory (33510)] = 200;
			valuesHeader[PageTable.ListMemory (33523)] = 201;
			valuesHeader[PageTable.ListMemory (33546)] = 202;
			valuesHeader[PageTable.ListMemory (33633)] = 203;
			valuesHeader[PageTable.ListMemory (33578)] = 204;
			valuesHeader[PageTable.ListMemory (33591)] = 205;
			valuesHeader[PageTable.ListMemory (33614)] = 206;
			valuesHeader[PageTable.ListMemory (32866)] = 207;
			valuesHeader[PageTable.ListMemory (33646)] = 208;
			valuesHeader[PageTable.ListMemory (33714)] = 209;
			valuesHeader[PageTable.ListMemory (33659)] = 210;
			valuesHeader[PageTable.ListMemory (33672)] = 211;
			valuesHeader[PageTable.ListMemory (33727)] = 212;
			valuesHeader[PageTable.ListMemory (33695)] = 213;
			valuesHeader[PageTable.ListMemory (32728)] = 214;
			valuesHeader[PageTable.ListMemory (32548)] = 215;
			valuesHeader[PageTable.ListMemory (33808)] = 216;
			valuesHeader[PageTable.ListMemory (33753)] = 217;
			valuesHeader[PageTable.ListMemory (33766)] = 218;
			valuesHeader[PageTable.ListMemory (33789)] = 219;
			valuesHeader[PageTable.ListMemory (33821)] = 220;
			valuesHeader[PageTable.ListMemory (32773)] = 221;
			// This is the final entry, code 222. Once it is set, valuesHeader holds the same
			// key-to-code pairs as propStoreMap, with at most 216 entries.
			valuesHeader[PageTable.ListMemory (33834)] = 222;
		}
	}
}
