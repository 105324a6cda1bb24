/*
 * Builds a string-to-integer lookup in the static field handlerInitialized, with keys made by
 * passing integers to TeltanexLayout.SplitClient. RegisterNetwork puts a new Dictionary into the
 * field first and then fills it through the field, storing codes 0, 1, 2 and so on up to 222 in
 * call order. A code is therefore the position of its call in the method, not anything derived
 * from the argument. Keys are written with the indexer rather than Add, so a repeated key takes
 * the value of its last write instead of throwing. Until the method returns, the field holds a
 * table with only the entries added so far.
 */
namespace MivaFen.Render.Win
{ internal partial class NetworkQueue : DirectorySite
{
/// <summary>
/// Fills handlerInitialized with a new Dictionary that maps each name returned by
/// TeltanexLayout.SplitClient to a code from 0 to 222. Each call builds a fresh dictionary and
/// assigns it to the field, so readers holding the old reference keep the old table. The field is
/// only written once every entry is in place; before that, the new table is reachable through the
/// field while still partly filled.
/// </summary>
private static void RegisterNetwork()
{
// The field is replaced before any entry is added. From here until the method returns, the field
// refers to a table that is still being filled, so a read of the field in that span sees only the
// codes stored so far. A reference taken before this line keeps the previous table unchanged. The
// method is static, so handlerInitialized must be a static field shared by every NetworkQueue
// instance.
handlerInitialized = new System.Collections.Generic.Dictionary<string, int>();
// Each line calls SplitClient once and stores the result as a key. The Dictionary indexer throws
// ArgumentNullException on a null key, which would end the method with the field holding the
// partly filled table. Codes rise by one per line, so code n comes from call n+1; this first call
// gives 0.
handlerInitialized[TeltanexLayout.SplitClient(30031)] = 0;
handlerInitialized[TeltanexLayout.SplitClient(30042)] = 1;
handlerInitialized[TeltanexLayout.SplitClient(30055)] = 2;
handlerInitialized[TeltanexLayout.SplitClient(30072)] = 3;
handlerInitialized[TeltanexLayout.SplitClient(30093)] = 4;
handlerInitialized[TeltanexLayout.SplitClient(30106)] = 5;
handlerInitialized[TeltanexLayout.SplitClient(30121)] = 6;
handlerInitialized[TeltanexLayout.SplitClient(30895)] = 7;
handlerInitialized[TeltanexLayout.SplitClient(30161)] = 8;
handlerInitialized[TeltanexLayout.SplitClient(30180)] = 9;
handlerInitialized[TeltanexLayout.SplitClient(30201)] = 10;
handlerInitialized[TeltanexLayout.SplitClient(30218)] = 11;
handlerInitialized[TeltanexLayout.SplitClient(30227)] = 12;
// The argument 30238 is passed again later for code 140. When SplitClient returns equal strings
// for equal arguments, that later write replaces this 13, and the finished table maps the string
// to 140.
handlerInitialized[TeltanexLayout.SplitClient(30238)] = 13;
handlerInitialized[TeltanexLayout.SplitClient(30251)] = 14;
handlerInitialized[TeltanexLayout.SplitClient(30264)] = 15;
handlerInitialized[TeltanexLayout.SplitClient(30275)] = 16;
handlerInitialized[TeltanexLayout.SplitClient(30284)] = 17;
handlerInitialized[TeltanexLayout.SplitClient(30291)] = 18;
handlerInitialized[TeltanexLayout.SplitClient(30298)] = 19;
handlerInitialized[TeltanexLayout.SplitClient(30309)] = 20;
handlerInitialized[TeltanexLayout.SplitClient(30318)] = 21;
handlerInitialized[TeltanexLayout.SplitClient(30327)] = 22;
handlerInitialized[TeltanexLayout.SplitClient(30334)] = 23;
handlerInitialized[TeltanexLayout.SplitClient(30345)] = 24;
handlerInitialized[TeltanexLayout.SplitClient(30356)] = 25;
handlerInitialized[TeltanexLayout.SplitClient(30365)] = 26;
handlerInitialized[TeltanexLayout.SplitClient(30376)] = 27;
handlerInitialized[TeltanexLayout.SplitClient(30395)] = 28;
handlerInitialized[TeltanexLayout.SplitClient(30404)] = 29;
handlerInitialized[TeltanexLayout.SplitClient(30415)] = 30;
handlerInitialized[TeltanexLayout.SplitClient(30430)] = 31;
handlerInitialized[TeltanexLayout.SplitClient(30447)] = 32;
handlerInitialized[TeltanexLayout.SplitClient(30452)] = 33;
handlerInitialized[TeltanexLayout.SplitClient(30455)] = 34;
handlerInitialized[TeltanexLayout.SplitClient(30458)] = 35;
handlerInitialized[TeltanexLayout.SplitClient(30461)] = 36;
handlerInitialized[TeltanexLayout.SplitClient(30464)] = 37;
handlerInitialized[TeltanexLayout.SplitClient(30467)] = 38;
handlerInitialized[TeltanexLayout.SplitClient(30470)] = 39;
handlerInitialized[TeltanexLayout.SplitClient(30473)] = 40;
handlerInitialized[TeltanexLayout.SplitClient(30476)] = 41;
handlerInitialized[TeltanexLayout.SplitClient(30479)] = 42;
handlerInitialized[TeltanexLayout.SplitClient(30482)] = 43;
handlerInitialized[TeltanexLayout.SplitClient(30485)] = 44;
handlerInitialized[TeltanexLayout.SplitClient(30488)] = 45;
handlerInitialized[TeltanexLayout.SplitClient(30491)] = 46;
handlerInitialized[TeltanexLayout.SplitClient(30494)] = 47;
handlerInitialized[TeltanexLayout.SplitClient(30497)] = 48;
handlerInitialized[TeltanexLayout.SplitClient(30500)] = 49;
handlerInitialized[TeltanexLayout.SplitClient(30503)] = 50;
handlerInitialized[TeltanexLayout.SplitClient(30506)] = 51;
handlerInitialized[TeltanexLayout.SplitClient(30509)] = 52;
handlerInitialized[TeltanexLayout.SplitClient(30512)] = 53;
handlerInitialized[TeltanexLayout.SplitClient(30515)] = 54;
handlerInitialized[TeltanexLayout.SplitClient(30518)] = 55;
// The arguments do not rise with the codes. 29961 is lower than the arguments around it yet gets
// code 56, so the code of a key can only be read from its position in this list.
handlerInitialized[TeltanexLayout.SplitClient(29961)] = 56;
handlerInitialized[TeltanexLayout.SplitClient(30521)] = 57;
handlerInitialized[TeltanexLayout.SplitClient(30524)] = 58;
handlerInitialized[TeltanexLayout.SplitClient(30527)] = 59;
handlerInitialized[TeltanexLayout.SplitClient(30550)] = 60;
handlerInitialized[TeltanexLayout.SplitClient(30569)] = 61;
handlerInitialized[TeltanexLayout.SplitClient(30594)] = 62;
handlerInitialized[TeltanexLayout.SplitClient(30617)] = 63;
handlerInitialized[TeltanexLayout.SplitClient(31317)] = 64;
handlerInitialized[TeltanexLayout.SplitClient(30657)] = 65;
handlerInitialized[TeltanexLayout.SplitClient(30660)] = 66;
handlerInitialized[TeltanexLayout.SplitClient(29970)] = 67;
handlerInitialized[TeltanexLayout.SplitClient(28759)] = 68;
handlerInitialized[TeltanexLayout.SplitClient(30663)] = 69;
handlerInitialized[TeltanexLayout.SplitClient(30666)] = 70;
handlerInitialized[TeltanexLayout.SplitClient(29157)] = 71;
handlerInitialized[TeltanexLayout.SplitClient(29979)] = 72;
handlerInitialized[TeltanexLayout.SplitClient(30669)] = 73;
handlerInitialized[TeltanexLayout.SplitClient(30672)] = 74;
handlerInitialized[TeltanexLayout.SplitClient(30675)] = 75;
handlerInitialized[TeltanexLayout.SplitClient(29967)] = 76;
handlerInitialized[TeltanexLayout.SplitClient(29964)] = 77;
handlerInitialized[TeltanexLayout.SplitClient(30678)] = 78;
handlerInitialized[TeltanexLayout.SplitClient(30681)] = 79;
handlerInitialized[TeltanexLayout.SplitClient(30684)] = 80;
handlerInitialized[TeltanexLayout.SplitClient(30687)] = 81;
handlerInitialized[TeltanexLayout.SplitClient(30690)] = 82;
handlerInitialized[TeltanexLayout.SplitClient(30693)] = 83;
handlerInitialized[TeltanexLayout.SplitClient(30696)] = 84;
handlerInitialized[TeltanexLayout.SplitClient(30699)] = 85;
handlerInitialized[TeltanexLayout.SplitClient(29973)] = 86;
handlerInitialized[TeltanexLayout.SplitClient(30702)] = 87;
handlerInitialized[TeltanexLayout.SplitClient(30705)] = 88;
handlerInitialized[TeltanexLayout.SplitClient(29976)] = 89;
handlerInitialized[TeltanexLayout.SplitClient(30708)] = 90;
handlerInitialized[TeltanexLayout.SplitClient(30711)] = 91;
handlerInitialized[TeltanexLayout.SplitClient(30730)] = 92;
handlerInitialized[TeltanexLayout.SplitClient(30737)] = 93;
handlerInitialized[TeltanexLayout.SplitClient(30758)] = 94;
// This is the first of seven calls with argument 31129, for codes 95, 97, 109, 111, 112, 117 and
// 125. When SplitClient returns the same string each time, every later write overwrites the value
// under that one key instead of adding an entry. A lookup of that string after the method returns
// then yields 125, not 95.
handlerInitialized[TeltanexLayout.SplitClient(31129)] = 95;
handlerInitialized[TeltanexLayout.SplitClient(37103)] = 96;
// The key 31129 is written again, replacing the 95 stored two statements earlier with 97.
handlerInitialized[TeltanexLayout.SplitClient(31129)] = 97;
handlerInitialized[TeltanexLayout.SplitClient(31142)] = 98;
handlerInitialized[TeltanexLayout.SplitClient(30850)] = 99;
handlerInitialized[TeltanexLayout.SplitClient(31171)] = 100;
handlerInitialized[TeltanexLayout.SplitClient(31252)] = 101;
handlerInitialized[TeltanexLayout.SplitClient(31049)] = 102;
handlerInitialized[TeltanexLayout.SplitClient(31062)] = 103;
handlerInitialized[TeltanexLayout.SplitClient(31339)] = 104;
handlerInitialized[TeltanexLayout.SplitClient(31269)] = 105;
handlerInitialized[TeltanexLayout.SplitClient(32363)] = 106;
handlerInitialized[TeltanexLayout.SplitClient(30970)] = 107;
handlerInitialized[TeltanexLayout.SplitClient(31571)] = 108;
// Same key again, now holding 109, which is still not its final value.
handlerInitialized[TeltanexLayout.SplitClient(31129)] = 109;
handlerInitialized[TeltanexLayout.SplitClient(32476)] = 110;
handlerInitialized[TeltanexLayout.SplitClient(31129)] = 111;
// This immediately follows another write to the same key, so the 111 stored just before lasts for
// only one statement. The value is now 112.
handlerInitialized[TeltanexLayout.SplitClient(31129)] = 112;
handlerInitialized[TeltanexLayout.SplitClient(30638)] = 113;
handlerInitialized[TeltanexLayout.SplitClient(30140)] = 114;
handlerInitialized[TeltanexLayout.SplitClient(30918)] = 115;
handlerInitialized[TeltanexLayout.SplitClient(31196)] = 116;
// Same key once more, set to 117.
handlerInitialized[TeltanexLayout.SplitClient(31129)] = 117;
handlerInitialized[TeltanexLayout.SplitClient(31036)] = 118;
handlerInitialized[TeltanexLayout.SplitClient(31504)] = 119;
handlerInitialized[TeltanexLayout.SplitClient(31360)] = 120;
handlerInitialized[TeltanexLayout.SplitClient(31724)] = 121;
handlerInitialized[TeltanexLayout.SplitClient(32828)] = 122;
handlerInitialized[TeltanexLayout.SplitClient(30997)] = 123;
handlerInitialized[TeltanexLayout.SplitClient(31649)] = 124;
// This is the last call with 31129, so 125 is the code that key keeps. The codes 95, 97, 109, 111,
// 112 and 117 are then no longer attached to it, and no key maps to them unless SplitClient yields
// that string for some other argument.
handlerInitialized[TeltanexLayout.SplitClient(31129)] = 125;
handlerInitialized[TeltanexLayout.SplitClient(32941)] = 126;
handlerInitialized[TeltanexLayout.SplitClient(32457)] = 127;
handlerInitialized[TeltanexLayout.SplitClient(30779)] = 128;
handlerInitialized[TeltanexLayout.SplitClient(30800)] = 129;
handlerInitialized[TeltanexLayout.SplitClient(30809)] = 130;
handlerInitialized[TeltanexLayout.SplitClient(30878)] = 131;
handlerInitialized[TeltanexLayout.SplitClient(30843)] = 132;
handlerInitialized[TeltanexLayout.SplitClient(31829)] = 133;
handlerInitialized[TeltanexLayout.SplitClient(30863)] = 134;
handlerInitialized[TeltanexLayout.SplitClient(31414)] = 135;
handlerInitialized[TeltanexLayout.SplitClient(32005)] = 136;
handlerInitialized[TeltanexLayout.SplitClient(31522)] = 137;
handlerInitialized[TeltanexLayout.SplitClient(30943)] = 138;
handlerInitialized[TeltanexLayout.SplitClient(31698)] = 139;
// This is the second use of 30238, replacing the 13 stored near the top. Repeated keys add no
// entries, so the finished table holds fewer keys than the 223 codes from 0 to 222 would suggest.
handlerInitialized[TeltanexLayout.SplitClient(30238)] = 140;
handlerInitialized[TeltanexLayout.SplitClient(31922)] = 141;
handlerInitialized[TeltanexLayout.SplitClient(31371)] = 142;
handlerInitialized[TeltanexLayout.SplitClient(31848)] = 143;
handlerInitialized[TeltanexLayout.SplitClient(31765)] = 144;
handlerInitialized[TeltanexLayout.SplitClient(31899)] = 145;
handlerInitialized[TeltanexLayout.SplitClient(31978)] = 146;
handlerInitialized[TeltanexLayout.SplitClient(31328)] = 147;
handlerInitialized[TeltanexLayout.SplitClient(31719)] = 148;
handlerInitialized[TeltanexLayout.SplitClient(31110)] = 149;
handlerInitialized[TeltanexLayout.SplitClient(31081)] = 150;
handlerInitialized[TeltanexLayout.SplitClient(31440)] = 151;
handlerInitialized[TeltanexLayout.SplitClient(31675)] = 152;
handlerInitialized[TeltanexLayout.SplitClient(31576)] = 153;
handlerInitialized[TeltanexLayout.SplitClient(31223)] = 154;
handlerInitialized[TeltanexLayout.SplitClient(31795)] = 155;
handlerInitialized[TeltanexLayout.SplitClient(31750)] = 156;
handlerInitialized[TeltanexLayout.SplitClient(31872)] = 157;
handlerInitialized[TeltanexLayout.SplitClient(31292)] = 158;
handlerInitialized[TeltanexLayout.SplitClient(32079)] = 159;
handlerInitialized[TeltanexLayout.SplitClient(32024)] = 160;
handlerInitialized[TeltanexLayout.SplitClient(32037)] = 161;
handlerInitialized[TeltanexLayout.SplitClient(32103)] = 162;
handlerInitialized[TeltanexLayout.SplitClient(32060)] = 163;
handlerInitialized[TeltanexLayout.SplitClient(32092)] = 164;
handlerInitialized[TeltanexLayout.SplitClient(31517)] = 165;
handlerInitialized[TeltanexLayout.SplitClient(32116)] = 166;
handlerInitialized[TeltanexLayout.SplitClient(32188)] = 167;
handlerInitialized[TeltanexLayout.SplitClient(32133)] = 168;
handlerInitialized[TeltanexLayout.SplitClient(32146)] = 169;
handlerInitialized[TeltanexLayout.SplitClient(32169)] = 170;
handlerInitialized[TeltanexLayout.SplitClient(32256)] = 171;
handlerInitialized[TeltanexLayout.SplitClient(32201)] = 172;
handlerInitialized[TeltanexLayout.SplitClient(32214)] = 173;
handlerInitialized[TeltanexLayout.SplitClient(32237)] = 174;
handlerInitialized[TeltanexLayout.SplitClient(31743)] = 175;
handlerInitialized[TeltanexLayout.SplitClient(32269)] = 176;
handlerInitialized[TeltanexLayout.SplitClient(32337)] = 177;
handlerInitialized[TeltanexLayout.SplitClient(32282)] = 178;
handlerInitialized[TeltanexLayout.SplitClient(32295)] = 179;
handlerInitialized[TeltanexLayout.SplitClient(32350)] = 180;
handlerInitialized[TeltanexLayout.SplitClient(32318)] = 181;
handlerInitialized[TeltanexLayout.SplitClient(31961)] = 182;
handlerInitialized[TeltanexLayout.SplitClient(31558)] = 183;
handlerInitialized[TeltanexLayout.SplitClient(32431)] = 184;
handlerInitialized[TeltanexLayout.SplitClient(32376)] = 185;
handlerInitialized[TeltanexLayout.SplitClient(32389)] = 186;
handlerInitialized[TeltanexLayout.SplitClient(32412)] = 187;
handlerInitialized[TeltanexLayout.SplitClient(32444)] = 188;
handlerInitialized[TeltanexLayout.SplitClient(31784)] = 189;
handlerInitialized[TeltanexLayout.SplitClient(31654)] = 190;
handlerInitialized[TeltanexLayout.SplitClient(32544)] = 191;
handlerInitialized[TeltanexLayout.SplitClient(32489)] = 192;
handlerInitialized[TeltanexLayout.SplitClient(32502)] = 193;
handlerInitialized[TeltanexLayout.SplitClient(32568)] = 194;
handlerInitialized[TeltanexLayout.SplitClient(32525)] = 195;
handlerInitialized[TeltanexLayout.SplitClient(32557)] = 196;
handlerInitialized[TeltanexLayout.SplitClient(31601)] = 197;
handlerInitialized[TeltanexLayout.SplitClient(32581)] = 198;
handlerInitialized[TeltanexLayout.SplitClient(32653)] = 199;
handlerInitialized[TeltanexLayout.SplitClient(32598)] = 200;
handlerInitialized[TeltanexLayout.SplitClient(32611)] = 201;
handlerInitialized[TeltanexLayout.SplitClient(32634)] = 202;
handlerInitialized[TeltanexLayout.SplitClient(32721)] = 203;
handlerInitialized[TeltanexLayout.SplitClient(32666)] = 204;
handlerInitialized[TeltanexLayout.SplitClient(32679)] = 205;
handlerInitialized[TeltanexLayout.SplitClient(32702)] = 206;
handlerInitialized[TeltanexLayout.SplitClient(31954)] = 207;
handlerInitialized[TeltanexLayout.SplitClient(32734)] = 208;
handlerInitialized[TeltanexLayout.SplitClient(32802)] = 209;
handlerInitialized[TeltanexLayout.SplitClient(32747)] = 210;
handlerInitialized[TeltanexLayout.SplitClient(32760)] = 211;
handlerInitialized[TeltanexLayout.SplitClient(32815)] = 212;
handlerInitialized[TeltanexLayout.SplitClient(32783)] = 213;
handlerInitialized[TeltanexLayout.SplitClient(31816)] = 214;
handlerInitialized[TeltanexLayout.SplitClient(31636)] = 215;
handlerInitialized[TeltanexLayout.SplitClient(32896)] = 216;
handlerInitialized[TeltanexLayout.SplitClient(32841)] = 217;
handlerInitialized[TeltanexLayout.SplitClient(32854)] = 218;
handlerInitialized[TeltanexLayout.SplitClient(32877)] = 219;
handlerInitialized[TeltanexLayout.SplitClient(32909)] = 220;
handlerInitialized[TeltanexLayout.SplitClient(31861)] = 221;
// This is the final entry, and nothing follows it, so the field holds the complete table only once
// this line has run. Calling the method again rebuilds everything into another new Dictionary and
// leaves earlier references on the old one.
handlerInitialized[TeltanexLayout.SplitClient(32922)] = 222;
}
}
}
