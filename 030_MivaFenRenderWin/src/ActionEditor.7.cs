/*
 * Builds two lookup tables that turn strings returned by TextFile.OrderCondition into small
 * integer positions. Each of the two static methods points its static field at a new
 * Dictionary<string, int> and then makes 223 indexer writes, whose values climb by one from 0 to
 * 222 in statement order. A value comes from where its statement sits in the list, not from the
 * number passed to OrderCondition, so the arguments jump around while the values rise steadily.
 * Both tables use the default string comparer, so a lookup matches only a string equal character
 * for character, case included.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Win
{
	internal partial class ActionEditor : EditorToken
	{

  /// <summary>
  /// Fills namesInstance from scratch. Each call builds a brand-new dictionary and makes all 223
  /// OrderCondition calls again, so no entry survives from an earlier call. Any code still holding
  /// the previous dictionary object keeps seeing that old object rather than the new one.
  /// </summary>
  private static void DisposeServer()
  {
    // A dictionary built without a comparer uses ordinal, case-sensitive string equality. Two
    // strings that differ only in letter case are therefore separate keys. The field refers to the
    // new empty dictionary before any entry below is written.
    namesInstance = new Dictionary<string, int>();
    // Every write uses the indexer, not Add. A key that is already present has its value replaced
    // instead of raising ArgumentException, and the value a key keeps is the one from its last
    // write in this method. A null key would still throw ArgumentNullException from the indexer.
    namesInstance[TextFile.OrderCondition(30031)] = 0;
    namesInstance[TextFile.OrderCondition(30042)] = 1;
    namesInstance[TextFile.OrderCondition(30055)] = 2;
    namesInstance[TextFile.OrderCondition(30072)] = 3;
    namesInstance[TextFile.OrderCondition(30093)] = 4;
    namesInstance[TextFile.OrderCondition(30106)] = 5;
    namesInstance[TextFile.OrderCondition(30121)] = 6;
    // The arguments are not sorted: 30121 gave 6 on the line above and 30895 gives 7 here. The
    // argument cannot be used to predict a value, so read the value from the assignment itself.
    namesInstance[TextFile.OrderCondition(30895)] = 7;
    namesInstance[TextFile.OrderCondition(30161)] = 8;
    namesInstance[TextFile.OrderCondition(30180)] = 9;
    namesInstance[TextFile.OrderCondition(30201)] = 10;
    namesInstance[TextFile.OrderCondition(30218)] = 11;
    namesInstance[TextFile.OrderCondition(30227)] = 12;
    namesInstance[TextFile.OrderCondition(30238)] = 13;
    namesInstance[TextFile.OrderCondition(30251)] = 14;
    namesInstance[TextFile.OrderCondition(30264)] = 15;
    namesInstance[TextFile.OrderCondition(30275)] = 16;
    namesInstance[TextFile.OrderCondition(30284)] = 17;
    namesInstance[TextFile.OrderCondition(30291)] = 18;
    namesInstance[TextFile.OrderCondition(30298)] = 19;
    namesInstance[TextFile.OrderCondition(30309)] = 20;
    namesInstance[TextFile.OrderCondition(30318)] = 21;
    namesInstance[TextFile.OrderCondition(30327)] = 22;
    namesInstance[TextFile.OrderCondition(30334)] = 23;
    namesInstance[TextFile.OrderCondition(30345)] = 24;
    namesInstance[TextFile.OrderCondition(30356)] = 25;
    namesInstance[TextFile.OrderCondition(30365)] = 26;
    namesInstance[TextFile.OrderCondition(30376)] = 27;
    namesInstance[TextFile.OrderCondition(30395)] = 28;
    namesInstance[TextFile.OrderCondition(30404)] = 29;
    namesInstance[TextFile.OrderCondition(30415)] = 30;
    namesInstance[TextFile.OrderCondition(30430)] = 31;
    namesInstance[TextFile.OrderCondition(30447)] = 32;
    namesInstance[TextFile.OrderCondition(30452)] = 33;
    namesInstance[TextFile.OrderCondition(30455)] = 34;
    namesInstance[TextFile.OrderCondition(30458)] = 35;
    namesInstance[TextFile.OrderCondition(30461)] = 36;
    namesInstance[TextFile.OrderCondition(30464)] = 37;
    namesInstance[TextFile.OrderCondition(30467)] = 38;
    namesInstance[TextFile.OrderCondition(30470)] = 39;
    namesInstance[TextFile.OrderCondition(30473)] = 40;
    namesInstance[TextFile.OrderCondition(30476)] = 41;
    namesInstance[TextFile.OrderCondition(30479)] = 42;
    namesInstance[TextFile.OrderCondition(30482)] = 43;
    namesInstance[TextFile.OrderCondition(30485)] = 44;
    namesInstance[TextFile.OrderCondition(30488)] = 45;
    namesInstance[TextFile.OrderCondition(30491)] = 46;
    namesInstance[TextFile.OrderCondition(30494)] = 47;
    namesInstance[TextFile.OrderCondition(30497)] = 48;
    namesInstance[TextFile.OrderCondition(30500)] = 49;
    namesInstance[TextFile.OrderCondition(30503)] = 50;
    namesInstance[TextFile.OrderCondition(30506)] = 51;
    namesInstance[TextFile.OrderCondition(30509)] = 52;
    namesInstance[TextFile.OrderCondition(30512)] = 53;
    namesInstance[TextFile.OrderCondition(30515)] = 54;
    namesInstance[TextFile.OrderCondition(30518)] = 55;
    // 29961 is smaller than every argument before it, yet it still takes the next value in
    // sequence, 56. Values follow position in the list only.
    namesInstance[TextFile.OrderCondition(29961)] = 56;
    namesInstance[TextFile.OrderCondition(30521)] = 57;
    namesInstance[TextFile.OrderCondition(30524)] = 58;
    namesInstance[TextFile.OrderCondition(30527)] = 59;
    namesInstance[TextFile.OrderCondition(30550)] = 60;
    namesInstance[TextFile.OrderCondition(30569)] = 61;
    namesInstance[TextFile.OrderCondition(30594)] = 62;
    namesInstance[TextFile.OrderCondition(30617)] = 63;
    namesInstance[TextFile.OrderCondition(31317)] = 64;
    namesInstance[TextFile.OrderCondition(30657)] = 65;
    namesInstance[TextFile.OrderCondition(30660)] = 66;
    namesInstance[TextFile.OrderCondition(29970)] = 67;
    namesInstance[TextFile.OrderCondition(28759)] = 68;
    namesInstance[TextFile.OrderCondition(30663)] = 69;
    namesInstance[TextFile.OrderCondition(30666)] = 70;
    namesInstance[TextFile.OrderCondition(29157)] = 71;
    namesInstance[TextFile.OrderCondition(29979)] = 72;
    namesInstance[TextFile.OrderCondition(30669)] = 73;
    namesInstance[TextFile.OrderCondition(30672)] = 74;
    namesInstance[TextFile.OrderCondition(30675)] = 75;
    namesInstance[TextFile.OrderCondition(29967)] = 76;
    namesInstance[TextFile.OrderCondition(29964)] = 77;
    namesInstance[TextFile.OrderCondition(30678)] = 78;
    namesInstance[TextFile.OrderCondition(30681)] = 79;
    namesInstance[TextFile.OrderCondition(30684)] = 80;
    namesInstance[TextFile.OrderCondition(30687)] = 81;
    namesInstance[TextFile.OrderCondition(30690)] = 82;
    namesInstance[TextFile.OrderCondition(30693)] = 83;
    namesInstance[TextFile.OrderCondition(30696)] = 84;
    namesInstance[TextFile.OrderCondition(30699)] = 85;
    namesInstance[TextFile.OrderCondition(29973)] = 86;
    namesInstance[TextFile.OrderCondition(30702)] = 87;
    namesInstance[TextFile.OrderCondition(30705)] = 88;
    namesInstance[TextFile.OrderCondition(29976)] = 89;
    namesInstance[TextFile.OrderCondition(30708)] = 90;
    namesInstance[TextFile.OrderCondition(30711)] = 91;
    namesInstance[TextFile.OrderCondition(30730)] = 92;
    namesInstance[TextFile.OrderCondition(30737)] = 93;
    namesInstance[TextFile.OrderCondition(30758)] = 94;
    // The argument 31129 first appears here with 95 and is used again below for 97, 109, 111, 112,
    // 117 and 125. If OrderCondition returns the same string for the same argument, that key holds
    // 125 once the method ends. In that case no key is left holding 95, 97, 109, 111, 112 or 117.
    namesInstance[TextFile.OrderCondition(31129)] = 95;
    // 37103 lies far outside the surrounding arguments. Its value of 96 depends only on its
    // position between the two writes of 31129.
    namesInstance[TextFile.OrderCondition(37103)] = 96;
    // This second write of 31129 replaces the 95 stored two lines up with 97, under the
    // same-string condition given at 95.
    namesInstance[TextFile.OrderCondition(31129)] = 97;
    namesInstance[TextFile.OrderCondition(31142)] = 98;
    namesInstance[TextFile.OrderCondition(30850)] = 99;
    namesInstance[TextFile.OrderCondition(31171)] = 100;
    namesInstance[TextFile.OrderCondition(31252)] = 101;
    namesInstance[TextFile.OrderCondition(31049)] = 102;
    namesInstance[TextFile.OrderCondition(31062)] = 103;
    namesInstance[TextFile.OrderCondition(31339)] = 104;
    namesInstance[TextFile.OrderCondition(31269)] = 105;
    namesInstance[TextFile.OrderCondition(32363)] = 106;
    namesInstance[TextFile.OrderCondition(30970)] = 107;
    namesInstance[TextFile.OrderCondition(31571)] = 108;
    // Another write of 31129. It replaces 97 with 109, and the key's value keeps moving with each
    // later repeat.
    namesInstance[TextFile.OrderCondition(31129)] = 109;
    namesInstance[TextFile.OrderCondition(32476)] = 110;
    namesInstance[TextFile.OrderCondition(31129)] = 111;
    namesInstance[TextFile.OrderCondition(31129)] = 112;
    namesInstance[TextFile.OrderCondition(30638)] = 113;
    namesInstance[TextFile.OrderCondition(30140)] = 114;
    namesInstance[TextFile.OrderCondition(30918)] = 115;
    namesInstance[TextFile.OrderCondition(31196)] = 116;
    namesInstance[TextFile.OrderCondition(31129)] = 117;
    namesInstance[TextFile.OrderCondition(31036)] = 118;
    namesInstance[TextFile.OrderCondition(31504)] = 119;
    namesInstance[TextFile.OrderCondition(31360)] = 120;
    namesInstance[TextFile.OrderCondition(31724)] = 121;
    namesInstance[TextFile.OrderCondition(32828)] = 122;
    namesInstance[TextFile.OrderCondition(30997)] = 123;
    namesInstance[TextFile.OrderCondition(31649)] = 124;
    // Last write of 31129 in this method. Under the same-string condition, 125 is the value that
    // key keeps, since no later statement here uses 31129.
    namesInstance[TextFile.OrderCondition(31129)] = 125;
    namesInstance[TextFile.OrderCondition(32941)] = 126;
    namesInstance[TextFile.OrderCondition(32457)] = 127;
    namesInstance[TextFile.OrderCondition(30779)] = 128;
    namesInstance[TextFile.OrderCondition(30800)] = 129;
    namesInstance[TextFile.OrderCondition(30809)] = 130;
    namesInstance[TextFile.OrderCondition(30878)] = 131;
    namesInstance[TextFile.OrderCondition(30843)] = 132;
    namesInstance[TextFile.OrderCondition(31829)] = 133;
    namesInstance[TextFile.OrderCondition(30863)] = 134;
    namesInstance[TextFile.OrderCondition(31414)] = 135;
    namesInstance[TextFile.OrderCondition(32005)] = 136;
    namesInstance[TextFile.OrderCondition(31522)] = 137;
    namesInstance[TextFile.OrderCondition(30943)] = 138;
    namesInstance[TextFile.OrderCondition(31698)] = 139;
    // Worked lookup once the method has run: the string from OrderCondition(31675) maps to 152,
    // and the string from OrderCondition(31576) on the next line maps to 153. The smaller argument
    // gets the larger value here.
    namesInstance[TextFile.OrderCondition(31943)] = 140;
    namesInstance[TextFile.OrderCondition(31922)] = 141;
    namesInstance[TextFile.OrderCondition(31371)] = 142;
    namesInstance[TextFile.OrderCondition(31848)] = 143;
    namesInstance[TextFile.OrderCondition(31765)] = 144;
    namesInstance[TextFile.OrderCondition(31899)] = 145;
    namesInstance[TextFile.OrderCondition(31978)] = 146;
    namesInstance[TextFile.OrderCondition(31328)] = 147;
    namesInstance[TextFile.OrderCondition(31719)] = 148;
    namesInstance[TextFile.OrderCondition(31110)] = 149;
    namesInstance[TextFile.OrderCondition(31081)] = 150;
    namesInstance[TextFile.OrderCondition(31440)] = 151;
    namesInstance[TextFile.OrderCondition(31675)] = 152;
    namesInstance[TextFile.OrderCondition(31576)] = 153;
    namesInstance[TextFile.OrderCondition(31223)] = 154;
    namesInstance[TextFile.OrderCondition(31795)] = 155;
    namesInstance[TextFile.OrderCondition(31750)] = 156;
    namesInstance[TextFile.OrderCondition(31872)] = 157;
    namesInstance[TextFile.OrderCondition(31292)] = 158;
    namesInstance[TextFile.OrderCondition(32079)] = 159;
    namesInstance[TextFile.OrderCondition(32024)] = 160;
    namesInstance[TextFile.OrderCondition(32037)] = 161;
    namesInstance[TextFile.OrderCondition(32103)] = 162;
    namesInstance[TextFile.OrderCondition(32060)] = 163;
    namesInstance[TextFile.OrderCondition(32092)] = 164;
    namesInstance[TextFile.OrderCondition(31517)] = 165;
    namesInstance[TextFile.OrderCondition(32116)] = 166;
    namesInstance[TextFile.OrderCondition(32188)] = 167;
    namesInstance[TextFile.OrderCondition(32133)] = 168;
    namesInstance[TextFile.OrderCondition(32146)] = 169;
    // Example of how far values and arguments drift apart: 31961 gets 182 while 31978 got 146, so
    // nearby arguments can sit dozens of places apart.
    namesInstance[TextFile.OrderCondition(32169)] = 170;
    namesInstance[TextFile.OrderCondition(32256)] = 171;
    namesInstance[TextFile.OrderCondition(32201)] = 172;
    namesInstance[TextFile.OrderCondition(32214)] = 173;
    namesInstance[TextFile.OrderCondition(32237)] = 174;
    namesInstance[TextFile.OrderCondition(31743)] = 175;
    namesInstance[TextFile.OrderCondition(32269)] = 176;
    namesInstance[TextFile.OrderCondition(32337)] = 177;
    namesInstance[TextFile.OrderCondition(32282)] = 178;
    namesInstance[TextFile.OrderCondition(32295)] = 179;
    namesInstance[TextFile.OrderCondition(32350)] = 180;
    namesInstance[TextFile.OrderCondition(32318)] = 181;
    namesInstance[TextFile.OrderCondition(31961)] = 182;
    namesInstance[TextFile.OrderCondition(31558)] = 183;
    namesInstance[TextFile.OrderCondition(32431)] = 184;
    namesInstance[TextFile.OrderCondition(32376)] = 185;
    namesInstance[TextFile.OrderCondition(32389)] = 186;
    namesInstance[TextFile.OrderCondition(32412)] = 187;
    namesInstance[TextFile.OrderCondition(32444)] = 188;
    namesInstance[TextFile.OrderCondition(31784)] = 189;
    namesInstance[TextFile.OrderCondition(31654)] = 190;
    namesInstance[TextFile.OrderCondition(32544)] = 191;
    namesInstance[TextFile.OrderCondition(32489)] = 192;
    namesInstance[TextFile.OrderCondition(32502)] = 193;
    namesInstance[TextFile.OrderCondition(32568)] = 194;
    namesInstance[TextFile.OrderCondition(32525)] = 195;
    namesInstance[TextFile.OrderCondition(32557)] = 196;
    namesInstance[TextFile.OrderCondition(31601)] = 197;
    namesInstance[TextFile.OrderCondition(32581)] = 198;
    namesInstance[TextFile.OrderCondition(32653)] = 199;
    namesInstance[TextFile.OrderCondition(32598)] = 200;
    namesInstance[TextFile.OrderCondition(32611)] = 201;
    namesInstance[TextFile.OrderCondition(32634)] = 202;
    namesInstance[TextFile.OrderCondition(32721)] = 203;
    namesInstance[TextFile.OrderCondition(32666)] = 204;
    namesInstance[TextFile.OrderCondition(32679)] = 205;
    namesInstance[TextFile.OrderCondition(32702)] = 206;
    namesInstance[TextFile.OrderCondition(31954)] = 207;
    namesInstance[TextFile.OrderCondition(32734)] = 208;
    namesInstance[TextFile.OrderCondition(32802)] = 209;
    namesInstance[TextFile.OrderCondition(32747)] = 210;
    namesInstance[TextFile.OrderCondition(32760)] = 211;
    namesInstance[TextFile.OrderCondition(32815)] = 212;
    namesInstance[TextFile.OrderCondition(32783)] = 213;
    namesInstance[TextFile.OrderCondition(31816)] = 214;
    namesInstance[TextFile.OrderCondition(31636)] = 215;
    namesInstance[TextFile.OrderCondition(32896)] = 216;
    namesInstance[TextFile.OrderCondition(32841)] = 217;
    namesInstance[TextFile.OrderCondition(32854)] = 218;
    namesInstance[TextFile.OrderCondition(32877)] = 219;
    namesInstance[TextFile.OrderCondition(32909)] = 220;
    namesInstance[TextFile.OrderCondition(31861)] = 221;
    // Last write, value 222. Every value from 0 to 222 is written exactly once in this method, one
    // per statement, with none skipped.
    namesInstance[TextFile.OrderCondition(32922)] = 222;
  }

  /// <summary>
  /// Fills nameCount the same way DisposeServer fills namesInstance: a new dictionary, then 223
  /// indexer writes with values 0 to 222 in statement order. The argument lists match entry for
  /// entry except at value 140, where this method passes 30238 and DisposeServer passes 31943.
  /// Apart from the keys touched by that entry, the two tables hold the same key-value pairs.
  /// </summary>
  private static void EnableIcon()
  {
    // Replaces whatever dictionary nameCount held before, so a second call starts from an empty
    // table. This dictionary also uses the default ordinal, case-sensitive string comparer.
    nameCount = new Dictionary<string, int>();
    // Value 0 goes to the string from OrderCondition(30031), the same first pair as in
    // namesInstance. Lookups of that string in either table give 0.
    nameCount[TextFile.OrderCondition(30031)] = 0;
    nameCount[TextFile.OrderCondition(30042)] = 1;
    nameCount[TextFile.OrderCondition(30055)] = 2;
    nameCount[TextFile.OrderCondition(30072)] = 3;
    nameCount[TextFile.OrderCondition(30093)] = 4;
    nameCount[TextFile.OrderCondition(30106)] = 5;
    nameCount[TextFile.OrderCondition(30121)] = 6;
    nameCount[TextFile.OrderCondition(30895)] = 7;
    nameCount[TextFile.OrderCondition(30161)] = 8;
    nameCount[TextFile.OrderCondition(30180)] = 9;
    nameCount[TextFile.OrderCondition(30201)] = 10;
    nameCount[TextFile.OrderCondition(30218)] = 11;
    // The key from 30238 is written here with 13, and written again further down with 140. If
    // OrderCondition returns the same string for the same argument, its final value in nameCount
    // is 140. In namesInstance the same string stays at 13.
    nameCount[TextFile.OrderCondition(30227)] = 12;
    nameCount[TextFile.OrderCondition(30238)] = 13;
    nameCount[TextFile.OrderCondition(30251)] = 14;
    nameCount[TextFile.OrderCondition(30264)] = 15;
    nameCount[TextFile.OrderCondition(30275)] = 16;
    nameCount[TextFile.OrderCondition(30284)] = 17;
    nameCount[TextFile.OrderCondition(30291)] = 18;
    nameCount[TextFile.OrderCondition(30298)] = 19;
    nameCount[TextFile.OrderCondition(30309)] = 20;
    nameCount[TextFile.OrderCondition(30318)] = 21;
    nameCount[TextFile.OrderCondition(30327)] = 22;
    nameCount[TextFile.OrderCondition(30334)] = 23;
    nameCount[TextFile.OrderCondition(30345)] = 24;
    nameCount[TextFile.OrderCondition(30356)] = 25;
    nameCount[TextFile.OrderCondition(30365)] = 26;
    nameCount[TextFile.OrderCondition(30376)] = 27;
    nameCount[TextFile.OrderCondition(30395)] = 28;
    nameCount[TextFile.OrderCondition(30404)] = 29;
    nameCount[TextFile.OrderCondition(30415)] = 30;
    nameCount[TextFile.OrderCondition(30430)] = 31;
    nameCount[TextFile.OrderCondition(30447)] = 32;
    nameCount[TextFile.OrderCondition(30452)] = 33;
    nameCount[TextFile.OrderCondition(30455)] = 34;
    nameCount[TextFile.OrderCondition(30458)] = 35;
    nameCount[TextFile.OrderCondition(30461)] = 36;
    nameCount[TextFile.OrderCondition(30464)] = 37;
    nameCount[TextFile.OrderCondition(30467)] = 38;
    nameCount[TextFile.OrderCondition(30470)] = 39;
    nameCount[TextFile.OrderCondition(30473)] = 40;
    nameCount[TextFile.OrderCondition(30476)] = 41;
    nameCount[TextFile.OrderCondition(30479)] = 42;
    nameCount[TextFile.OrderCondition(30482)] = 43;
    nameCount[TextFile.OrderCondition(30485)] = 44;
    nameCount[TextFile.OrderCondition(30488)] = 45;
    nameCount[TextFile.OrderCondition(30491)] = 46;
    nameCount[TextFile.OrderCondition(30494)] = 47;
    nameCount[TextFile.OrderCondition(30497)] = 48;
    nameCount[TextFile.OrderCondition(30500)] = 49;
    nameCount[TextFile.OrderCondition(30503)] = 50;
    nameCount[TextFile.OrderCondition(30506)] = 51;
    nameCount[TextFile.OrderCondition(30509)] = 52;
    nameCount[TextFile.OrderCondition(30512)] = 53;
    nameCount[TextFile.OrderCondition(30515)] = 54;
    nameCount[TextFile.OrderCondition(30518)] = 55;
    // As in the other table, 29961 breaks the rising run of arguments but still takes the next
    // value, 56, because the value follows position only.
    nameCount[TextFile.OrderCondition(29961)] = 56;
    nameCount[TextFile.OrderCondition(30521)] = 57;
    nameCount[TextFile.OrderCondition(30524)] = 58;
    nameCount[TextFile.OrderCondition(30527)] = 59;
    nameCount[TextFile.OrderCondition(30550)] = 60;
    nameCount[TextFile.OrderCondition(30569)] = 61;
    nameCount[TextFile.OrderCondition(30594)] = 62;
    nameCount[TextFile.OrderCondition(30617)] = 63;
    nameCount[TextFile.OrderCondition(31317)] = 64;
    nameCount[TextFile.OrderCondition(30657)] = 65;
    nameCount[TextFile.OrderCondition(30660)] = 66;
    nameCount[TextFile.OrderCondition(29970)] = 67;
    nameCount[TextFile.OrderCondition(28759)] = 68;
    nameCount[TextFile.OrderCondition(30663)] = 69;
    nameCount[TextFile.OrderCondition(30666)] = 70;
    nameCount[TextFile.OrderCondition(29157)] = 71;
    nameCount[TextFile.OrderCondition(29979)] = 72;
    nameCount[TextFile.OrderCondition(30669)] = 73;
    nameCount[TextFile.OrderCondition(30672)] = 74;
    nameCount[TextFile.OrderCondition(30675)] = 75;
    nameCount[TextFile.OrderCondition(29967)] = 76;
    nameCount[TextFile.OrderCondition(29964)] = 77;
    nameCount[TextFile.OrderCondition(30678)] = 78;
    nameCount[TextFile.OrderCondition(30681)] = 79;
    nameCount[TextFile.OrderCondition(30684)] = 80;
    nameCount[TextFile.OrderCondition(30687)] = 81;
    nameCount[TextFile.OrderCondition(30690)] = 82;
    nameCount[TextFile.OrderCondition(30693)] = 83;
    nameCount[TextFile.OrderCondition(30696)] = 84;
    nameCount[TextFile.OrderCondition(30699)] = 85;
    nameCount[TextFile.OrderCondition(29973)] = 86;
    nameCount[TextFile.OrderCondition(30702)] = 87;
    nameCount[TextFile.OrderCondition(30705)] = 88;
    nameCount[TextFile.OrderCondition(29976)] = 89;
    nameCount[TextFile.OrderCondition(30708)] = 90;
    nameCount[TextFile.OrderCondition(30711)] = 91;
    nameCount[TextFile.OrderCondition(30730)] = 92;
    nameCount[TextFile.OrderCondition(30737)] = 93;
    nameCount[TextFile.OrderCondition(30758)] = 94;
    // First of seven writes of 31129 in this method, at 95, 97, 109, 111, 112, 117 and 125. Each
    // write replaces the previous value, so only the last one decides what a lookup of that string
    // returns.
    nameCount[TextFile.OrderCondition(31129)] = 95;
    nameCount[TextFile.OrderCondition(37103)] = 96;
    // Overwrites the 95 just stored for the 31129 string with 97. The entry count does not grow
    // when a key repeats.
    nameCount[TextFile.OrderCondition(31129)] = 97;
    nameCount[TextFile.OrderCondition(31142)] = 98;
    nameCount[TextFile.OrderCondition(30850)] = 99;
    nameCount[TextFile.OrderCondition(31171)] = 100;
    nameCount[TextFile.OrderCondition(31252)] = 101;
    nameCount[TextFile.OrderCondition(31049)] = 102;
    nameCount[TextFile.OrderCondition(31062)] = 103;
    nameCount[TextFile.OrderCondition(31339)] = 104;
    nameCount[TextFile.OrderCondition(31269)] = 105;
    nameCount[TextFile.OrderCondition(32363)] = 106;
    nameCount[TextFile.OrderCondition(30970)] = 107;
    nameCount[TextFile.OrderCondition(31571)] = 108;
    // Replaces 97 with 109 for the 31129 string. The value keeps moving with each later repeat.
    nameCount[TextFile.OrderCondition(31129)] = 109;
    nameCount[TextFile.OrderCondition(32476)] = 110;
    nameCount[TextFile.OrderCondition(31129)] = 111;
    // Two writes of 31129 in a row: 111 on the line above and then 112 here. After this line the
    // key holds 112 until the next repeat at 117.
    nameCount[TextFile.OrderCondition(31129)] = 112;
    nameCount[TextFile.OrderCondition(30638)] = 113;
    nameCount[TextFile.OrderCondition(30140)] = 114;
    nameCount[TextFile.OrderCondition(30918)] = 115;
    nameCount[TextFile.OrderCondition(31196)] = 116;
    // Another repeat of 31129. It replaces 112 with 117, which stands only until the write at 125.
    nameCount[TextFile.OrderCondition(31129)] = 117;
    nameCount[TextFile.OrderCondition(31036)] = 118;
    nameCount[TextFile.OrderCondition(31504)] = 119;
    nameCount[TextFile.OrderCondition(31360)] = 120;
    nameCount[TextFile.OrderCondition(31724)] = 121;
    nameCount[TextFile.OrderCondition(32828)] = 122;
    nameCount[TextFile.OrderCondition(30997)] = 123;
    nameCount[TextFile.OrderCondition(31649)] = 124;
    // Final write of 31129, at 125. With the same-string condition, a lookup of that string in
    // nameCount returns 125, matching namesInstance.
    nameCount[TextFile.OrderCondition(31129)] = 125;
    nameCount[TextFile.OrderCondition(32941)] = 126;
    nameCount[TextFile.OrderCondition(32457)] = 127;
    nameCount[TextFile.OrderCondition(30779)] = 128;
    nameCount[TextFile.OrderCondition(30800)] = 129;
    nameCount[TextFile.OrderCondition(30809)] = 130;
    nameCount[TextFile.OrderCondition(30878)] = 131;
    nameCount[TextFile.OrderCondition(30843)] = 132;
    nameCount[TextFile.OrderCondition(31829)] = 133;
    nameCount[TextFile.OrderCondition(30863)] = 134;
    nameCount[TextFile.OrderCondition(31414)] = 135;
    nameCount[TextFile.OrderCondition(32005)] = 136;
    nameCount[TextFile.OrderCondition(31522)] = 137;
    nameCount[TextFile.OrderCondition(30943)] = 138;
    nameCount[TextFile.OrderCondition(31698)] = 139;
    // This entry passes 30238 where DisposeServer passes 31943 for the same value, 140. Here, 140
    // replaces the 13 written earlier for the 30238 string. No write in this method uses 31943, so
    // its string is not a key in nameCount unless some other argument yields the same text.
    nameCount[TextFile.OrderCondition(30238)] = 140;
    nameCount[TextFile.OrderCondition(31922)] = 141;
    nameCount[TextFile.OrderCondition(31371)] = 142;
    nameCount[TextFile.OrderCondition(31848)] = 143;
    nameCount[TextFile.OrderCondition(31765)] = 144;
    nameCount[TextFile.OrderCondition(31899)] = 145;
    nameCount[TextFile.OrderCondition(31978)] = 146;
    nameCount[TextFile.OrderCondition(31328)] = 147;
    nameCount[TextFile.OrderCondition(31719)] = 148;
    nameCount[TextFile.OrderCondition(31110)] = 149;
    nameCount[TextFile.OrderCondition(31081)] = 150;
    nameCount[TextFile.OrderCondition(31440)] = 151;
    nameCount[TextFile.OrderCondition(31675)] = 152;
    nameCount[TextFile.OrderCondition(31576)] = 153;
    nameCount[TextFile.OrderCondition(31223)] = 154;
    nameCount[TextFile.OrderCondition(31795)] = 155;
    nameCount[TextFile.OrderCondition(31750)] = 156;
    nameCount[TextFile.OrderCondition(31872)] = 157;
    nameCount[TextFile.OrderCondition(31292)] = 158;
    nameCount[TextFile.OrderCondition(32079)] = 159;
    // Worked lookup: the string from OrderCondition(32024) maps to 160, and the string from
    // OrderCondition(32037) on the next line maps to 161. The same holds in namesInstance.
    nameCount[TextFile.OrderCondition(32024)] = 160;
    nameCount[TextFile.OrderCondition(32037)] = 161;
    nameCount[TextFile.OrderCondition(32103)] = 162;
    nameCount[TextFile.OrderCondition(32060)] = 163;
    nameCount[TextFile.OrderCondition(32092)] = 164;
    nameCount[TextFile.OrderCondition(31517)] = 165;
    nameCount[TextFile.OrderCondition(32116)] = 166;
    nameCount[TextFile.OrderCondition(32188)] = 167;
    nameCount[TextFile.OrderCondition(32133)] = 168;
    nameCount[TextFile.OrderCondition(32146)] = 169;
    nameCount[TextFile.OrderCondition(32169)] = 170;
    nameCount[TextFile.OrderCondition(32256)] = 171;
    nameCount[TextFile.OrderCondition(32201)] = 172;
    nameCount[TextFile.OrderCondition(32214)] = 173;
    nameCount[TextFile.OrderCondition(32237)] = 174;
    nameCount[TextFile.OrderCondition(31743)] = 175;
    nameCount[TextFile.OrderCondition(32269)] = 176;
    nameCount[TextFile.OrderCondition(32337)] = 177;
    nameCount[TextFile.OrderCondition(32282)] = 178;
    nameCount[TextFile.OrderCondition(32295)] = 179;
    nameCount[TextFile.OrderCondition(32350)] = 180;
    nameCount[TextFile.OrderCondition(32318)] = 181;
    nameCount[TextFile.OrderCondition(31961)] = 182;
    nameCount[TextFile.OrderCondition(31558)] = 183;
    nameCount[TextFile.OrderCondition(32431)] = 184;
    nameCount[TextFile.OrderCondition(32376)] = 185;
    nameCount[TextFile.OrderCondition(32389)] = 186;
    nameCount[TextFile.OrderCondition(32412)] = 187;
    nameCount[TextFile.OrderCondition(32444)] = 188;
    nameCount[TextFile.OrderCondition(31784)] = 189;
    nameCount[TextFile.OrderCondition(31654)] = 190;
    nameCount[TextFile.OrderCondition(32544)] = 191;
    nameCount[TextFile.OrderCondition(32489)] = 192;
    nameCount[TextFile.OrderCondition(32502)] = 193;
    nameCount[TextFile.OrderCondition(32568)] = 194;
    nameCount[TextFile.OrderCondition(32525)] = 195;
    nameCount[TextFile.OrderCondition(32557)] = 196;
    nameCount[TextFile.OrderCondition(31601)] = 197;
    nameCount[TextFile.OrderCondition(32581)] = 198;
    nameCount[TextFile.OrderCondition(32653)] = 199;
    nameCount[TextFile.OrderCondition(32598)] = 200;
    nameCount[TextFile.OrderCondition(32611)] = 201;
    nameCount[TextFile.OrderCondition(32634)] = 202;
    nameCount[TextFile.OrderCondition(32721)] = 203;
    nameCount[TextFile.OrderCondition(32666)] = 204;
    nameCount[TextFile.OrderCondition(32679)] = 205;
    nameCount[TextFile.OrderCondition(32702)] = 206;
    nameCount[TextFile.OrderCondition(31954)] = 207;
    nameCount[TextFile.OrderCondition(32734)] = 208;
    nameCount[TextFile.OrderCondition(32802)] = 209;
    nameCount[TextFile.OrderCondition(32747)] = 210;
    nameCount[TextFile.OrderCondition(32760)] = 211;
    nameCount[TextFile.OrderCondition(32815)] = 212;
    nameCount[TextFile.OrderCondition(32783)] = 213;
    nameCount[TextFile.OrderCondition(31816)] = 214;
    nameCount[TextFile.OrderCondition(31636)] = 215;
    nameCount[TextFile.OrderCondition(32896)] = 216;
    nameCount[TextFile.OrderCondition(32841)] = 217;
    nameCount[TextFile.OrderCondition(32854)] = 218;
    nameCount[TextFile.OrderCondition(32877)] = 219;
    nameCount[TextFile.OrderCondition(32909)] = 220;
    nameCount[TextFile.OrderCondition(31861)] = 221;
    // Final write, value 222. Under the same-string condition, nameCount ends with no key holding
    // 13, 95, 97, 109, 111, 112 or 117, while 140 and 125 are held by the 30238 and 31129 strings.
    nameCount[TextFile.OrderCondition(32922)] = 222;
  }
}
}
