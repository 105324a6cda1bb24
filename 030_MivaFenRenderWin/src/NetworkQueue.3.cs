/*
 * Builds a lookup table from strings to small integer codes. CleanEditor replaces the static
 * valuesSet with a new Dictionary<string, int>. Each key comes from calling
 * TeltanexLayout.SplitClient with an int argument, and the keys are paired with the consecutive
 * values 0 through 222 in the order the lines appear. The method takes no input, so every call
 * rebuilds the same table from scratch and discards whatever valuesSet held before. Entries go
 * through the indexer rather than Add, so a repeated key is overwritten by its later line instead
 * of throwing.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Win {
internal partial class NetworkQueue : DirectorySite {

/// <summary>
/// Static and parameterless, so it reads no instance state. Its only effects are the new table
/// stored in valuesSet and whatever the SplitClient calls do themselves.
/// </summary>
static void CleanEditor() {
// The field points at the new dictionary before any entry is added. If a SplitClient call below
// throws, or returns null and makes the indexer throw ArgumentNullException, valuesSet is left
// holding a partly filled table rather than the previous one. The default string comparer is used,
// so keys match ordinally and case-sensitively.
valuesSet = new Dictionary<string, int>();
// Each line asks SplitClient for a key string from its int argument and stores the line's sequence
// number as the value. The first entry gets 0, every following line adds one, and the last gets
// 222.
valuesSet[TeltanexLayout.SplitClient(30031)] = 0;
valuesSet[TeltanexLayout.SplitClient(30042)] = 1;
valuesSet[TeltanexLayout.SplitClient(30055)] = 2;
valuesSet[TeltanexLayout.SplitClient(30072)] = 3;
valuesSet[TeltanexLayout.SplitClient(30093)] = 4;
valuesSet[TeltanexLayout.SplitClient(30106)] = 5;
valuesSet[TeltanexLayout.SplitClient(30121)] = 6;
valuesSet[TeltanexLayout.SplitClient(30895)] = 7;
valuesSet[TeltanexLayout.SplitClient(30161)] = 8;
valuesSet[TeltanexLayout.SplitClient(30180)] = 9;
valuesSet[TeltanexLayout.SplitClient(30201)] = 10;
valuesSet[TeltanexLayout.SplitClient(30218)] = 11;
valuesSet[TeltanexLayout.SplitClient(30227)] = 12;
// SplitClient(30238) is called again further down with value 140. If both calls yield the same
// string, this 13 is replaced and the key ends mapped to 140.
valuesSet[TeltanexLayout.SplitClient(30238)] = 13;
valuesSet[TeltanexLayout.SplitClient(30251)] = 14;
valuesSet[TeltanexLayout.SplitClient(30264)] = 15;
valuesSet[TeltanexLayout.SplitClient(30275)] = 16;
valuesSet[TeltanexLayout.SplitClient(30284)] = 17;
valuesSet[TeltanexLayout.SplitClient(30291)] = 18;
valuesSet[TeltanexLayout.SplitClient(30298)] = 19;
valuesSet[TeltanexLayout.SplitClient(30309)] = 20;
valuesSet[TeltanexLayout.SplitClient(30318)] = 21;
valuesSet[TeltanexLayout.SplitClient(30327)] = 22;
valuesSet[TeltanexLayout.SplitClient(30334)] = 23;
valuesSet[TeltanexLayout.SplitClient(30345)] = 24;
valuesSet[TeltanexLayout.SplitClient(30356)] = 25;
valuesSet[TeltanexLayout.SplitClient(30365)] = 26;
valuesSet[TeltanexLayout.SplitClient(30376)] = 27;
valuesSet[TeltanexLayout.SplitClient(30395)] = 28;
valuesSet[TeltanexLayout.SplitClient(30404)] = 29;
valuesSet[TeltanexLayout.SplitClient(30415)] = 30;
valuesSet[TeltanexLayout.SplitClient(30430)] = 31;
valuesSet[TeltanexLayout.SplitClient(30447)] = 32;
valuesSet[TeltanexLayout.SplitClient(30452)] = 33;
valuesSet[TeltanexLayout.SplitClient(30455)] = 34;
valuesSet[TeltanexLayout.SplitClient(30458)] = 35;
valuesSet[TeltanexLayout.SplitClient(30461)] = 36;
valuesSet[TeltanexLayout.SplitClient(30464)] = 37;
valuesSet[TeltanexLayout.SplitClient(30467)] = 38;
valuesSet[TeltanexLayout.SplitClient(30470)] = 39;
valuesSet[TeltanexLayout.SplitClient(30473)] = 40;
valuesSet[TeltanexLayout.SplitClient(30476)] = 41;
valuesSet[TeltanexLayout.SplitClient(30479)] = 42;
valuesSet[TeltanexLayout.SplitClient(30482)] = 43;
valuesSet[TeltanexLayout.SplitClient(30485)] = 44;
valuesSet[TeltanexLayout.SplitClient(30488)] = 45;
valuesSet[TeltanexLayout.SplitClient(30491)] = 46;
valuesSet[TeltanexLayout.SplitClient(30494)] = 47;
valuesSet[TeltanexLayout.SplitClient(30497)] = 48;
valuesSet[TeltanexLayout.SplitClient(30500)] = 49;
valuesSet[TeltanexLayout.SplitClient(30503)] = 50;
valuesSet[TeltanexLayout.SplitClient(30506)] = 51;
valuesSet[TeltanexLayout.SplitClient(30509)] = 52;
valuesSet[TeltanexLayout.SplitClient(30512)] = 53;
valuesSet[TeltanexLayout.SplitClient(30515)] = 54;
valuesSet[TeltanexLayout.SplitClient(30518)] = 55;
// Values follow line order, not argument size. For example, 29961 is smaller than the arguments
// around it yet is paired with 56, between 55 and 57.
valuesSet[TeltanexLayout.SplitClient(29961)] = 56;
valuesSet[TeltanexLayout.SplitClient(30521)] = 57;
valuesSet[TeltanexLayout.SplitClient(30524)] = 58;
valuesSet[TeltanexLayout.SplitClient(30527)] = 59;
valuesSet[TeltanexLayout.SplitClient(30550)] = 60;
valuesSet[TeltanexLayout.SplitClient(30569)] = 61;
valuesSet[TeltanexLayout.SplitClient(30594)] = 62;
valuesSet[TeltanexLayout.SplitClient(30617)] = 63;
valuesSet[TeltanexLayout.SplitClient(31317)] = 64;
valuesSet[TeltanexLayout.SplitClient(30657)] = 65;
valuesSet[TeltanexLayout.SplitClient(30660)] = 66;
valuesSet[TeltanexLayout.SplitClient(29970)] = 67;
valuesSet[TeltanexLayout.SplitClient(28759)] = 68;
valuesSet[TeltanexLayout.SplitClient(30663)] = 69;
valuesSet[TeltanexLayout.SplitClient(30666)] = 70;
valuesSet[TeltanexLayout.SplitClient(29157)] = 71;
valuesSet[TeltanexLayout.SplitClient(29979)] = 72;
valuesSet[TeltanexLayout.SplitClient(30669)] = 73;
valuesSet[TeltanexLayout.SplitClient(30672)] = 74;
valuesSet[TeltanexLayout.SplitClient(30675)] = 75;
valuesSet[TeltanexLayout.SplitClient(29967)] = 76;
valuesSet[TeltanexLayout.SplitClient(29964)] = 77;
valuesSet[TeltanexLayout.SplitClient(30678)] = 78;
valuesSet[TeltanexLayout.SplitClient(30681)] = 79;
valuesSet[TeltanexLayout.SplitClient(30684)] = 80;
valuesSet[TeltanexLayout.SplitClient(30687)] = 81;
valuesSet[TeltanexLayout.SplitClient(30690)] = 82;
valuesSet[TeltanexLayout.SplitClient(30693)] = 83;
valuesSet[TeltanexLayout.SplitClient(30696)] = 84;
valuesSet[TeltanexLayout.SplitClient(30699)] = 85;
valuesSet[TeltanexLayout.SplitClient(29973)] = 86;
valuesSet[TeltanexLayout.SplitClient(30702)] = 87;
valuesSet[TeltanexLayout.SplitClient(30705)] = 88;
valuesSet[TeltanexLayout.SplitClient(29976)] = 89;
valuesSet[TeltanexLayout.SplitClient(30708)] = 90;
valuesSet[TeltanexLayout.SplitClient(30711)] = 91;
valuesSet[TeltanexLayout.SplitClient(30730)] = 92;
valuesSet[TeltanexLayout.SplitClient(30737)] = 93;
valuesSet[TeltanexLayout.SplitClient(30758)] = 94;
// SplitClient(31129) is first used here with value 95 and recurs on six later lines, with values
// 97, 109, 111, 112, 117 and 125. With the indexer each repeat replaces the previous value. If the
// call returns the same string each time, the key ends mapped to 125 and the values in between
// cannot be looked up afterwards.
valuesSet[TeltanexLayout.SplitClient(31129)] = 95;
valuesSet[TeltanexLayout.SplitClient(37103)] = 96;
// With Add in place of the indexer, this repeat would throw ArgumentException and stop the fill
// partway, leaving valuesSet half built.
valuesSet[TeltanexLayout.SplitClient(31129)] = 97;
valuesSet[TeltanexLayout.SplitClient(31142)] = 98;
valuesSet[TeltanexLayout.SplitClient(30850)] = 99;
valuesSet[TeltanexLayout.SplitClient(31171)] = 100;
valuesSet[TeltanexLayout.SplitClient(31252)] = 101;
valuesSet[TeltanexLayout.SplitClient(31049)] = 102;
valuesSet[TeltanexLayout.SplitClient(31062)] = 103;
valuesSet[TeltanexLayout.SplitClient(31339)] = 104;
valuesSet[TeltanexLayout.SplitClient(31269)] = 105;
valuesSet[TeltanexLayout.SplitClient(32363)] = 106;
valuesSet[TeltanexLayout.SplitClient(30970)] = 107;
valuesSet[TeltanexLayout.SplitClient(31571)] = 108;
valuesSet[TeltanexLayout.SplitClient(31129)] = 109;
valuesSet[TeltanexLayout.SplitClient(32476)] = 110;
valuesSet[TeltanexLayout.SplitClient(31129)] = 111;
// Two assignments in a row for SplitClient(31129): 111 is written and then replaced by 112 if the
// calls agree. SplitClient runs twice here for one lasting entry.
valuesSet[TeltanexLayout.SplitClient(31129)] = 112;
valuesSet[TeltanexLayout.SplitClient(30638)] = 113;
valuesSet[TeltanexLayout.SplitClient(30140)] = 114;
valuesSet[TeltanexLayout.SplitClient(30918)] = 115;
valuesSet[TeltanexLayout.SplitClient(31196)] = 116;
valuesSet[TeltanexLayout.SplitClient(31129)] = 117;
valuesSet[TeltanexLayout.SplitClient(31036)] = 118;
valuesSet[TeltanexLayout.SplitClient(31504)] = 119;
valuesSet[TeltanexLayout.SplitClient(31360)] = 120;
valuesSet[TeltanexLayout.SplitClient(31724)] = 121;
valuesSet[TeltanexLayout.SplitClient(32828)] = 122;
valuesSet[TeltanexLayout.SplitClient(30997)] = 123;
valuesSet[TeltanexLayout.SplitClient(31649)] = 124;
// Last use of SplitClient(31129). If it yields the same string as before, 125 is the value that
// key keeps.
valuesSet[TeltanexLayout.SplitClient(31129)] = 125;
valuesSet[TeltanexLayout.SplitClient(32941)] = 126;
valuesSet[TeltanexLayout.SplitClient(32457)] = 127;
valuesSet[TeltanexLayout.SplitClient(30779)] = 128;
valuesSet[TeltanexLayout.SplitClient(30800)] = 129;
valuesSet[TeltanexLayout.SplitClient(30809)] = 130;
valuesSet[TeltanexLayout.SplitClient(30878)] = 131;
valuesSet[TeltanexLayout.SplitClient(30843)] = 132;
valuesSet[TeltanexLayout.SplitClient(31829)] = 133;
valuesSet[TeltanexLayout.SplitClient(30863)] = 134;
valuesSet[TeltanexLayout.SplitClient(31414)] = 135;
valuesSet[TeltanexLayout.SplitClient(32005)] = 136;
valuesSet[TeltanexLayout.SplitClient(31522)] = 137;
valuesSet[TeltanexLayout.SplitClient(30943)] = 138;
valuesSet[TeltanexLayout.SplitClient(31698)] = 139;
// Second use of SplitClient(30238), overwriting the 13 stored earlier if both calls yield the same
// string. That key then resolves to 140.
valuesSet[TeltanexLayout.SplitClient(30238)] = 140;
valuesSet[TeltanexLayout.SplitClient(31922)] = 141;
valuesSet[TeltanexLayout.SplitClient(31371)] = 142;
valuesSet[TeltanexLayout.SplitClient(31848)] = 143;
valuesSet[TeltanexLayout.SplitClient(31765)] = 144;
valuesSet[TeltanexLayout.SplitClient(31899)] = 145;
valuesSet[TeltanexLayout.SplitClient(31978)] = 146;
valuesSet[TeltanexLayout.SplitClient(31328)] = 147;
valuesSet[TeltanexLayout.SplitClient(31719)] = 148;
valuesSet[TeltanexLayout.SplitClient(31110)] = 149;
valuesSet[TeltanexLayout.SplitClient(31081)] = 150;
valuesSet[TeltanexLayout.SplitClient(31440)] = 151;
valuesSet[TeltanexLayout.SplitClient(31675)] = 152;
valuesSet[TeltanexLayout.SplitClient(31576)] = 153;
valuesSet[TeltanexLayout.SplitClient(31223)] = 154;
valuesSet[TeltanexLayout.SplitClient(31795)] = 155;
valuesSet[TeltanexLayout.SplitClient(31750)] = 156;
valuesSet[TeltanexLayout.SplitClient(31872)] = 157;
valuesSet[TeltanexLayout.SplitClient(31292)] = 158;
valuesSet[TeltanexLayout.SplitClient(32079)] = 159;
valuesSet[TeltanexLayout.SplitClient(32024)] = 160;
valuesSet[TeltanexLayout.SplitClient(32037)] = 161;
valuesSet[TeltanexLayout.SplitClient(32103)] = 162;
valuesSet[TeltanexLayout.SplitClient(32060)] = 163;
valuesSet[TeltanexLayout.SplitClient(32092)] = 164;
valuesSet[TeltanexLayout.SplitClient(31517)] = 165;
valuesSet[TeltanexLayout.SplitClient(32116)] = 166;
valuesSet[TeltanexLayout.SplitClient(32188)] = 167;
valuesSet[TeltanexLayout.SplitClient(32133)] = 168;
valuesSet[TeltanexLayout.SplitClient(32146)] = 169;
valuesSet[TeltanexLayout.SplitClient(32169)] = 170;
valuesSet[TeltanexLayout.SplitClient(32256)] = 171;
valuesSet[TeltanexLayout.SplitClient(32201)] = 172;
valuesSet[TeltanexLayout.SplitClient(32214)] = 173;
valuesSet[TeltanexLayout.SplitClient(32237)] = 174;
valuesSet[TeltanexLayout.SplitClient(31743)] = 175;
valuesSet[TeltanexLayout.SplitClient(32269)] = 176;
valuesSet[TeltanexLayout.SplitClient(32337)] = 177;
valuesSet[TeltanexLayout.SplitClient(32282)] = 178;
valuesSet[TeltanexLayout.SplitClient(32295)] = 179;
valuesSet[TeltanexLayout.SplitClient(32350)] = 180;
valuesSet[TeltanexLayout.SplitClient(32318)] = 181;
valuesSet[TeltanexLayout.SplitClient(31961)] = 182;
valuesSet[TeltanexLayout.SplitClient(31558)] = 183;
valuesSet[TeltanexLayout.SplitClient(32431)] = 184;
valuesSet[TeltanexLayout.SplitClient(32376)] = 185;
valuesSet[TeltanexLayout.SplitClient(32389)] = 186;
valuesSet[TeltanexLayout.SplitClient(32412)] = 187;
valuesSet[TeltanexLayout.SplitClient(32444)] = 188;
valuesSet[TeltanexLayout.SplitClient(31784)] = 189;
valuesSet[TeltanexLayout.SplitClient(31654)] = 190;
valuesSet[TeltanexLayout.SplitClient(32544)] = 191;
valuesSet[TeltanexLayout.SplitClient(32489)] = 192;
valuesSet[TeltanexLayout.SplitClient(32502)] = 193;
valuesSet[TeltanexLayout.SplitClient(32568)] = 194;
valuesSet[TeltanexLayout.SplitClient(32525)] = 195;
valuesSet[TeltanexLayout.SplitClient(32557)] = 196;
valuesSet[TeltanexLayout.SplitClient(31601)] = 197;
valuesSet[TeltanexLayout.SplitClient(32581)] = 198;
valuesSet[TeltanexLayout.SplitClient(32653)] = 199;
valuesSet[TeltanexLayout.SplitClient(32598)] = 200;
valuesSet[TeltanexLayout.SplitClient(32611)] = 201;
valuesSet[TeltanexLayout.SplitClient(32634)] = 202;
valuesSet[TeltanexLayout.SplitClient(32721)] = 203;
valuesSet[TeltanexLayout.SplitClient(32666)] = 204;
valuesSet[TeltanexLayout.SplitClient(32679)] = 205;
valuesSet[TeltanexLayout.SplitClient(32702)] = 206;
valuesSet[TeltanexLayout.SplitClient(31954)] = 207;
valuesSet[TeltanexLayout.SplitClient(32734)] = 208;
valuesSet[TeltanexLayout.SplitClient(32802)] = 209;
valuesSet[TeltanexLayout.SplitClient(32747)] = 210;
valuesSet[TeltanexLayout.SplitClient(32760)] = 211;
valuesSet[TeltanexLayout.SplitClient(32815)] = 212;
valuesSet[TeltanexLayout.SplitClient(32783)] = 213;
valuesSet[TeltanexLayout.SplitClient(31816)] = 214;
valuesSet[TeltanexLayout.SplitClient(31636)] = 215;
valuesSet[TeltanexLayout.SplitClient(32896)] = 216;
valuesSet[TeltanexLayout.SplitClient(32841)] = 217;
valuesSet[TeltanexLayout.SplitClient(32854)] = 218;
valuesSet[TeltanexLayout.SplitClient(32877)] = 219;
valuesSet[TeltanexLayout.SplitClient(32909)] = 220;
valuesSet[TeltanexLayout.SplitClient(31861)] = 221;
// This is the last entry, 222, so the values 0 through 222 come from 223 assignments. If the
// repeated arguments above produce equal keys, the dictionary ends with 216 entries: 223 minus the
// six extra uses of 31129 and the one extra use of 30238. In that case values such as 13, 95 and
// 97 map to no key.
valuesSet[TeltanexLayout.SplitClient(32922)] = 222;

}


}
}
