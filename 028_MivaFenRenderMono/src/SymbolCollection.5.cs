/*
 * Fills the shared static field windowHandle with a fresh string-to-integer table whose values run
 * from 0 to 223 in statement order. Each key is the string returned by
 * ConfigConverter.ProcessDrive for a fixed integer argument, so a lookup turns one of those
 * strings back into its number. The field is pointed at the new, empty dictionary before any entry
 * is written, so code reading windowHandle while PublishLine runs can see a partly filled table.
 * Some arguments repeat, and with indexer assignment the last line written for a key decides the
 * value that stays.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Mono
{
	internal partial class SymbolCollection : BitmapFactory
{

/// <summary>
/// Takes nothing and returns nothing, so its only visible result is the table it stores in
/// windowHandle. Calling it again discards the previous table and rebuilds every entry from
/// scratch.
/// </summary>
private static void PublishLine (  ) {

// The parameterless constructor uses the default string comparer, which is ordinal and
// case-sensitive, so a later lookup must match the returned string character for character.
// Because a new instance is stored rather than the old one being cleared, any reference to the
// earlier dictionary held elsewhere keeps its old contents.
windowHandle = new System.Collections.Generic.Dictionary<string , int >(); 
// Entries are stored through the indexer, not Add: an existing key gets its value replaced instead
// of throwing. If ProcessDrive returned null here, Dictionary would throw ArgumentNullException
// and leave windowHandle holding only the entries written before that line. The values are literal
// constants, so moving a line keeps its number; order matters only when two lines produce the same
// key.
windowHandle[ConfigConverter.ProcessDrive(29062)] = 0;
			windowHandle[ConfigConverter.ProcessDrive(29073)] = 1;
			windowHandle[ConfigConverter.ProcessDrive(29086)] = 2;
			windowHandle[ConfigConverter.ProcessDrive(29103)] = 3;
			windowHandle[ConfigConverter.ProcessDrive(29124)] = 4;
			windowHandle[ConfigConverter.ProcessDrive(29137)] = 5;
			windowHandle[ConfigConverter.ProcessDrive(29152)] = 6;
			// The argument here falls outside the rising run of its neighbours, but that has no
			// effect on the value: it still stores 7, one more than the line before.
			windowHandle[ConfigConverter.ProcessDrive(29932)] = 7;
			windowHandle[ConfigConverter.ProcessDrive(29192)] = 8;
			windowHandle[ConfigConverter.ProcessDrive(29211)] = 9;
			windowHandle[ConfigConverter.ProcessDrive(29232)] = 10;
			windowHandle[ConfigConverter.ProcessDrive(29249)] = 11;
			windowHandle[ConfigConverter.ProcessDrive(29258)] = 12;
			// Argument 29269 stores 13 here, and the same argument appears again further down with
			// 140. If ProcessDrive gives the same string for the same argument, that later line
			// overwrites this entry, and a lookup of the string yields 140, not 13.
			windowHandle[ConfigConverter.ProcessDrive(29269)] = 13;
			windowHandle[ConfigConverter.ProcessDrive(29282)] = 14;
			windowHandle[ConfigConverter.ProcessDrive(29295)] = 15;
			windowHandle[ConfigConverter.ProcessDrive(29306)] = 16;
			windowHandle[ConfigConverter.ProcessDrive(29315)] = 17;
			windowHandle[ConfigConverter.ProcessDrive(29322)] = 18;
			windowHandle[ConfigConverter.ProcessDrive(29329)] = 19;
			windowHandle[ConfigConverter.ProcessDrive(29340)] = 20;
			windowHandle[ConfigConverter.ProcessDrive(29349)] = 21;
			windowHandle[ConfigConverter.ProcessDrive(29358)] = 22;
			windowHandle[ConfigConverter.ProcessDrive(29365)] = 23;
			windowHandle[ConfigConverter.ProcessDrive(29376)] = 24;
			windowHandle[ConfigConverter.ProcessDrive(29387)] = 25;
			windowHandle[ConfigConverter.ProcessDrive(29396)] = 26;
			windowHandle[ConfigConverter.ProcessDrive(29407)] = 27;
			windowHandle[ConfigConverter.ProcessDrive(29426)] = 28;
			windowHandle[ConfigConverter.ProcessDrive(29435)] = 29;
			windowHandle[ConfigConverter.ProcessDrive(29446)] = 30;
			windowHandle[ConfigConverter.ProcessDrive(29461)] = 31;
			// From here to the line storing 55, the arguments rise in steps of 3 while the stored
			// values rise by 1 per line. For example, 29483 stores 32 and 29486 stores 33.
			windowHandle[ConfigConverter.ProcessDrive(29478)] = 32;
			windowHandle[ConfigConverter.ProcessDrive(29483)] = 33;
			windowHandle[ConfigConverter.ProcessDrive(29486)] = 34;
			windowHandle[ConfigConverter.ProcessDrive(29489)] = 35;
			windowHandle[ConfigConverter.ProcessDrive(29492)] = 36;
			windowHandle[ConfigConverter.ProcessDrive(29495)] = 37;
			windowHandle[ConfigConverter.ProcessDrive(29498)] = 38;
			windowHandle[ConfigConverter.ProcessDrive(29501)] = 39;
			windowHandle[ConfigConverter.ProcessDrive(29504)] = 40;
			windowHandle[ConfigConverter.ProcessDrive(29507)] = 41;
			windowHandle[ConfigConverter.ProcessDrive(29510)] = 42;
			windowHandle[ConfigConverter.ProcessDrive(29513)] = 43;
			windowHandle[ConfigConverter.ProcessDrive(29516)] = 44;
			windowHandle[ConfigConverter.ProcessDrive(29519)] = 45;
			windowHandle[ConfigConverter.ProcessDrive(29522)] = 46;
			windowHandle[ConfigConverter.ProcessDrive(29525)] = 47;
			windowHandle[ConfigConverter.ProcessDrive(29528)] = 48;
			windowHandle[ConfigConverter.ProcessDrive(29531)] = 49;
			windowHandle[ConfigConverter.ProcessDrive(29534)] = 50;
			windowHandle[ConfigConverter.ProcessDrive(29537)] = 51;
			windowHandle[ConfigConverter.ProcessDrive(29540)] = 52;
			windowHandle[ConfigConverter.ProcessDrive(29543)] = 53;
			windowHandle[ConfigConverter.ProcessDrive(29546)] = 54;
			windowHandle[ConfigConverter.ProcessDrive(29549)] = 55;
			// Arguments below the first one used, such as 28992 here and 29001, 29010, 28998,
			// 28995, 29004 and 29007 below, are interleaved with the rising ones. The stored
			// number depends only on the literal on each line, so this one stores 56 regardless.
			windowHandle[ConfigConverter.ProcessDrive(28992)] = 56;
			windowHandle[ConfigConverter.ProcessDrive(29552)] = 57;
			windowHandle[ConfigConverter.ProcessDrive(29555)] = 58;
			windowHandle[ConfigConverter.ProcessDrive(29558)] = 59;
			windowHandle[ConfigConverter.ProcessDrive(29581)] = 60;
			windowHandle[ConfigConverter.ProcessDrive(29600)] = 61;
			windowHandle[ConfigConverter.ProcessDrive(29625)] = 62;
			windowHandle[ConfigConverter.ProcessDrive(29648)] = 63;
			windowHandle[ConfigConverter.ProcessDrive(30354)] = 64;
			windowHandle[ConfigConverter.ProcessDrive(29688)] = 65;
			windowHandle[ConfigConverter.ProcessDrive(29691)] = 66;
			windowHandle[ConfigConverter.ProcessDrive(29001)] = 67;
			windowHandle[ConfigConverter.ProcessDrive(29694)] = 68;
			windowHandle[ConfigConverter.ProcessDrive(29697)] = 69;
			windowHandle[ConfigConverter.ProcessDrive(29700)] = 70;
			windowHandle[ConfigConverter.ProcessDrive(29703)] = 71;
			windowHandle[ConfigConverter.ProcessDrive(29010)] = 72;
			windowHandle[ConfigConverter.ProcessDrive(29706)] = 73;
			windowHandle[ConfigConverter.ProcessDrive(29709)] = 74;
			windowHandle[ConfigConverter.ProcessDrive(29712)] = 75;
			windowHandle[ConfigConverter.ProcessDrive(28998)] = 76;
			windowHandle[ConfigConverter.ProcessDrive(28995)] = 77;
			windowHandle[ConfigConverter.ProcessDrive(29715)] = 78;
			windowHandle[ConfigConverter.ProcessDrive(29718)] = 79;
			windowHandle[ConfigConverter.ProcessDrive(29721)] = 80;
			windowHandle[ConfigConverter.ProcessDrive(29724)] = 81;
			windowHandle[ConfigConverter.ProcessDrive(29727)] = 82;
			windowHandle[ConfigConverter.ProcessDrive(29730)] = 83;
			windowHandle[ConfigConverter.ProcessDrive(29733)] = 84;
			windowHandle[ConfigConverter.ProcessDrive(29736)] = 85;
			windowHandle[ConfigConverter.ProcessDrive(29004)] = 86;
			windowHandle[ConfigConverter.ProcessDrive(29739)] = 87;
			windowHandle[ConfigConverter.ProcessDrive(29742)] = 88;
			windowHandle[ConfigConverter.ProcessDrive(29007)] = 89;
			windowHandle[ConfigConverter.ProcessDrive(29745)] = 90;
			windowHandle[ConfigConverter.ProcessDrive(29748)] = 91;
			windowHandle[ConfigConverter.ProcessDrive(29767)] = 92;
			windowHandle[ConfigConverter.ProcessDrive(29774)] = 93;
			windowHandle[ConfigConverter.ProcessDrive(29795)] = 94;
			// Argument 30166 first appears here storing 95 and recurs on the lines storing 97,
			// 109, 111, 112, 117 and 125, seven uses in all. With indexer assignment, each repeat
			// replaces the previous value for that key, so after the method ends a lookup of that
			// string yields 125.
			windowHandle[ConfigConverter.ProcessDrive(30166)] = 95;
			windowHandle[ConfigConverter.ProcessDrive(36140)] = 96;
			// Second use of 30166: the 95 stored two lines above is replaced by 97 if both calls
			// return the same string.
			windowHandle[ConfigConverter.ProcessDrive(30166)] = 97;
			windowHandle[ConfigConverter.ProcessDrive(30179)] = 98;
			windowHandle[ConfigConverter.ProcessDrive(29887)] = 99;
			windowHandle[ConfigConverter.ProcessDrive(30208)] = 100;
			windowHandle[ConfigConverter.ProcessDrive(30289)] = 101;
			windowHandle[ConfigConverter.ProcessDrive(30086)] = 102;
			windowHandle[ConfigConverter.ProcessDrive(30099)] = 103;
			windowHandle[ConfigConverter.ProcessDrive(30376)] = 104;
			windowHandle[ConfigConverter.ProcessDrive(30306)] = 105;
			windowHandle[ConfigConverter.ProcessDrive(31400)] = 106;
			windowHandle[ConfigConverter.ProcessDrive(30007)] = 107;
			windowHandle[ConfigConverter.ProcessDrive(30608)] = 108;
			// Third use of 30166, replacing 97 with 109; the next two uses follow within three
			// lines.
			windowHandle[ConfigConverter.ProcessDrive(30166)] = 109;
			windowHandle[ConfigConverter.ProcessDrive(31513)] = 110;
			windowHandle[ConfigConverter.ProcessDrive(30166)] = 111;
			windowHandle[ConfigConverter.ProcessDrive(30166)] = 112;
			windowHandle[ConfigConverter.ProcessDrive(29669)] = 113;
			windowHandle[ConfigConverter.ProcessDrive(29171)] = 114;
			windowHandle[ConfigConverter.ProcessDrive(29955)] = 115;
			windowHandle[ConfigConverter.ProcessDrive(30233)] = 116;
			// Sixth use of 30166, replacing 112 with 117; one more use remains.
			windowHandle[ConfigConverter.ProcessDrive(30166)] = 117;
			windowHandle[ConfigConverter.ProcessDrive(30073)] = 118;
			windowHandle[ConfigConverter.ProcessDrive(30541)] = 119;
			windowHandle[ConfigConverter.ProcessDrive(30397)] = 120;
			windowHandle[ConfigConverter.ProcessDrive(30761)] = 121;
			windowHandle[ConfigConverter.ProcessDrive(31865)] = 122;
			windowHandle[ConfigConverter.ProcessDrive(30034)] = 123;
			windowHandle[ConfigConverter.ProcessDrive(30686)] = 124;
			// Last line using argument 30166, so 125 is the value that stays for that key. Every
			// earlier value assigned with this argument is overwritten and cannot be reached by
			// lookup.
			windowHandle[ConfigConverter.ProcessDrive(30166)] = 125;
			windowHandle[ConfigConverter.ProcessDrive(31978)] = 126;
			windowHandle[ConfigConverter.ProcessDrive(31494)] = 127;
			windowHandle[ConfigConverter.ProcessDrive(29816)] = 128;
			windowHandle[ConfigConverter.ProcessDrive(29837)] = 129;
			windowHandle[ConfigConverter.ProcessDrive(29846)] = 130;
			windowHandle[ConfigConverter.ProcessDrive(29915)] = 131;
			windowHandle[ConfigConverter.ProcessDrive(29880)] = 132;
			windowHandle[ConfigConverter.ProcessDrive(30866)] = 133;
			windowHandle[ConfigConverter.ProcessDrive(29900)] = 134;
			windowHandle[ConfigConverter.ProcessDrive(30451)] = 135;
			windowHandle[ConfigConverter.ProcessDrive(31042)] = 136;
			windowHandle[ConfigConverter.ProcessDrive(30559)] = 137;
			windowHandle[ConfigConverter.ProcessDrive(29980)] = 138;
			windowHandle[ConfigConverter.ProcessDrive(30735)] = 139;
			// Second use of 29269, which replaces the 13 written near the top with 140. Removing
			// this line would leave that key mapped to 13 again.
			windowHandle[ConfigConverter.ProcessDrive(29269)] = 140;
			windowHandle[ConfigConverter.ProcessDrive(30959)] = 141;
			windowHandle[ConfigConverter.ProcessDrive(30408)] = 142;
			windowHandle[ConfigConverter.ProcessDrive(30885)] = 143;
			windowHandle[ConfigConverter.ProcessDrive(30802)] = 144;
			windowHandle[ConfigConverter.ProcessDrive(30936)] = 145;
			windowHandle[ConfigConverter.ProcessDrive(31015)] = 146;
			windowHandle[ConfigConverter.ProcessDrive(30365)] = 147;
			windowHandle[ConfigConverter.ProcessDrive(30756)] = 148;
			windowHandle[ConfigConverter.ProcessDrive(30147)] = 149;
			windowHandle[ConfigConverter.ProcessDrive(30118)] = 150;
			windowHandle[ConfigConverter.ProcessDrive(30477)] = 151;
			windowHandle[ConfigConverter.ProcessDrive(30712)] = 152;
			windowHandle[ConfigConverter.ProcessDrive(30613)] = 153;
			windowHandle[ConfigConverter.ProcessDrive(30260)] = 154;
			windowHandle[ConfigConverter.ProcessDrive(30832)] = 155;
			windowHandle[ConfigConverter.ProcessDrive(30787)] = 156;
			windowHandle[ConfigConverter.ProcessDrive(30909)] = 157;
			windowHandle[ConfigConverter.ProcessDrive(30329)] = 158;
			windowHandle[ConfigConverter.ProcessDrive(31116)] = 159;
			windowHandle[ConfigConverter.ProcessDrive(31061)] = 160;
			windowHandle[ConfigConverter.ProcessDrive(31074)] = 161;
			windowHandle[ConfigConverter.ProcessDrive(31140)] = 162;
			windowHandle[ConfigConverter.ProcessDrive(31097)] = 163;
			windowHandle[ConfigConverter.ProcessDrive(31129)] = 164;
			windowHandle[ConfigConverter.ProcessDrive(30554)] = 165;
			windowHandle[ConfigConverter.ProcessDrive(31153)] = 166;
			windowHandle[ConfigConverter.ProcessDrive(31225)] = 167;
			windowHandle[ConfigConverter.ProcessDrive(31170)] = 168;
			windowHandle[ConfigConverter.ProcessDrive(31183)] = 169;
			windowHandle[ConfigConverter.ProcessDrive(31206)] = 170;
			windowHandle[ConfigConverter.ProcessDrive(31293)] = 171;
			windowHandle[ConfigConverter.ProcessDrive(31238)] = 172;
			windowHandle[ConfigConverter.ProcessDrive(31251)] = 173;
			windowHandle[ConfigConverter.ProcessDrive(31274)] = 174;
			windowHandle[ConfigConverter.ProcessDrive(30780)] = 175;
			windowHandle[ConfigConverter.ProcessDrive(31306)] = 176;
			windowHandle[ConfigConverter.ProcessDrive(31374)] = 177;
			windowHandle[ConfigConverter.ProcessDrive(31319)] = 178;
			windowHandle[ConfigConverter.ProcessDrive(31332)] = 179;
			windowHandle[ConfigConverter.ProcessDrive(31387)] = 180;
			windowHandle[ConfigConverter.ProcessDrive(31355)] = 181;
			windowHandle[ConfigConverter.ProcessDrive(30998)] = 182;
			windowHandle[ConfigConverter.ProcessDrive(30595)] = 183;
			windowHandle[ConfigConverter.ProcessDrive(31468)] = 184;
			windowHandle[ConfigConverter.ProcessDrive(31413)] = 185;
			windowHandle[ConfigConverter.ProcessDrive(31426)] = 186;
			windowHandle[ConfigConverter.ProcessDrive(31449)] = 187;
			windowHandle[ConfigConverter.ProcessDrive(31481)] = 188;
			windowHandle[ConfigConverter.ProcessDrive(30821)] = 189;
			windowHandle[ConfigConverter.ProcessDrive(30691)] = 190;
			windowHandle[ConfigConverter.ProcessDrive(31581)] = 191;
			windowHandle[ConfigConverter.ProcessDrive(31526)] = 192;
			windowHandle[ConfigConverter.ProcessDrive(31539)] = 193;
			windowHandle[ConfigConverter.ProcessDrive(31605)] = 194;
			windowHandle[ConfigConverter.ProcessDrive(31562)] = 195;
			windowHandle[ConfigConverter.ProcessDrive(31594)] = 196;
			windowHandle[ConfigConverter.ProcessDrive(30638)] = 197;
			windowHandle[ConfigConverter.ProcessDrive(31618)] = 198;
			windowHandle[ConfigConverter.ProcessDrive(31690)] = 199;
			windowHandle[ConfigConverter.ProcessDrive(31635)] = 200;
			windowHandle[ConfigConverter.ProcessDrive(31648)] = 201;
			windowHandle[ConfigConverter.ProcessDrive(31671)] = 202;
			windowHandle[ConfigConverter.ProcessDrive(31758)] = 203;
			windowHandle[ConfigConverter.ProcessDrive(31703)] = 204;
			windowHandle[ConfigConverter.ProcessDrive(31716)] = 205;
			windowHandle[ConfigConverter.ProcessDrive(31739)] = 206;
			windowHandle[ConfigConverter.ProcessDrive(30991)] = 207;
			windowHandle[ConfigConverter.ProcessDrive(31771)] = 208;
			windowHandle[ConfigConverter.ProcessDrive(31839)] = 209;
			windowHandle[ConfigConverter.ProcessDrive(31784)] = 210;
			windowHandle[ConfigConverter.ProcessDrive(31797)] = 211;
			windowHandle[ConfigConverter.ProcessDrive(31852)] = 212;
			windowHandle[ConfigConverter.ProcessDrive(31820)] = 213;
			windowHandle[ConfigConverter.ProcessDrive(30853)] = 214;
			windowHandle[ConfigConverter.ProcessDrive(30673)] = 215;
			windowHandle[ConfigConverter.ProcessDrive(31933)] = 216;
			windowHandle[ConfigConverter.ProcessDrive(31878)] = 217;
			windowHandle[ConfigConverter.ProcessDrive(31891)] = 218;
			windowHandle[ConfigConverter.ProcessDrive(31914)] = 219;
			windowHandle[ConfigConverter.ProcessDrive(31946)] = 220;
			windowHandle[ConfigConverter.ProcessDrive(30898)] = 221;
			windowHandle[ConfigConverter.ProcessDrive(31959)] = 222;
			// The last of 224 assignments, storing 223. Because 30166 is used seven times and
			// 29269 twice, the table ends with at most 217 distinct keys, and fewer if other
			// arguments happen to produce equal strings. The values 13, 95, 97, 109, 111, 112 and
			// 117 then appear nowhere in the table.
			windowHandle[ConfigConverter.ProcessDrive(30980)] = 223; }
}
}
