/*
 * Builds a lookup table from strings to small integers. A single static method replaces the shared
 * childHandler field with a new Dictionary and fills it with 223 indexer assignments. Each
 * assignment takes the string that PartitionAttribute.ListMethod returns for a numeric argument
 * and maps it to the next integer from 0 to 222. Until the method has run, a lookup against
 * childHandler cannot find these entries. Running it again swaps in a freshly built table rather
 * than adding to the old one.
 */
using System;
using System.Collections.Generic;
using MivaFen;
namespace MivaFen.Render.Win {
internal partial class ClientSet: DomainManager {
// Methods

private static void ToggleToolbox() {
// Each call creates a new instance instead of clearing the old one. Code that still holds the
// previous dictionary keeps its old contents, while childHandler points at the rebuilt table. The
// default comparer for String keys is ordinal and case-sensitive, so a lookup matches a key only
// when the two are equal character for character.
childHandler = new Dictionary<String,Int32>();
// Every line assigns through the indexer rather than calling Add, so a key that is already present
// is overwritten instead of raising ArgumentException. A null string from ListMethod would still
// make the indexer throw ArgumentNullException. The integers run 0, 1, 2 and so on in line order,
// so each value equals the number of assignments made before it.
childHandler[PartitionAttribute.ListMethod(30069)] = 0;
childHandler[PartitionAttribute.ListMethod(30080)] = 1;
// The argument 30276 is passed again for value 140. If ListMethod returns the same string both
// times, the entry set here to 12 holds 140 once the method finishes.
childHandler[PartitionAttribute.ListMethod(30093)] = 2;
childHandler[PartitionAttribute.ListMethod(30110)] = 3;
childHandler[PartitionAttribute.ListMethod(30131)] = 4;
childHandler[PartitionAttribute.ListMethod(30144)] = 5;
childHandler[PartitionAttribute.ListMethod(30159)] = 6;
// The stored value follows line position, not the size of the argument. Here 30954 gets 7, while
// the smaller 30199 on the line after gets 8.
childHandler[PartitionAttribute.ListMethod(30954)] = 7;
childHandler[PartitionAttribute.ListMethod(30199)] = 8;
childHandler[PartitionAttribute.ListMethod(30218)] = 9;
childHandler[PartitionAttribute.ListMethod(30239)] = 10;
childHandler[PartitionAttribute.ListMethod(30256)] = 11;
childHandler[PartitionAttribute.ListMethod(30265)] = 12;
childHandler[PartitionAttribute.ListMethod(30276)] = 13;
childHandler[PartitionAttribute.ListMethod(30289)] = 14;
childHandler[PartitionAttribute.ListMethod(30302)] = 15;
childHandler[PartitionAttribute.ListMethod(30313)] = 16;
childHandler[PartitionAttribute.ListMethod(30322)] = 17;
childHandler[PartitionAttribute.ListMethod(30329)] = 18;
childHandler[PartitionAttribute.ListMethod(30336)] = 19;
childHandler[PartitionAttribute.ListMethod(30347)] = 20;
childHandler[PartitionAttribute.ListMethod(30356)] = 21;
childHandler[PartitionAttribute.ListMethod(30365)] = 22;
childHandler[PartitionAttribute.ListMethod(30372)] = 23;
childHandler[PartitionAttribute.ListMethod(30383)] = 24;
childHandler[PartitionAttribute.ListMethod(30394)] = 25;
childHandler[PartitionAttribute.ListMethod(30403)] = 26;
childHandler[PartitionAttribute.ListMethod(30414)] = 27;
childHandler[PartitionAttribute.ListMethod(30433)] = 28;
childHandler[PartitionAttribute.ListMethod(30442)] = 29;
childHandler[PartitionAttribute.ListMethod(30453)] = 30;
childHandler[PartitionAttribute.ListMethod(30468)] = 31;
childHandler[PartitionAttribute.ListMethod(30485)] = 32;
childHandler[PartitionAttribute.ListMethod(30490)] = 33;
childHandler[PartitionAttribute.ListMethod(30493)] = 34;
childHandler[PartitionAttribute.ListMethod(30496)] = 35;
childHandler[PartitionAttribute.ListMethod(30499)] = 36;
childHandler[PartitionAttribute.ListMethod(30502)] = 37;
childHandler[PartitionAttribute.ListMethod(30505)] = 38;
childHandler[PartitionAttribute.ListMethod(30508)] = 39;
childHandler[PartitionAttribute.ListMethod(30511)] = 40;
childHandler[PartitionAttribute.ListMethod(30514)] = 41;
childHandler[PartitionAttribute.ListMethod(30517)] = 42;
childHandler[PartitionAttribute.ListMethod(30520)] = 43;
childHandler[PartitionAttribute.ListMethod(30523)] = 44;
childHandler[PartitionAttribute.ListMethod(30526)] = 45;
childHandler[PartitionAttribute.ListMethod(30529)] = 46;
childHandler[PartitionAttribute.ListMethod(30532)] = 47;
childHandler[PartitionAttribute.ListMethod(30535)] = 48;
childHandler[PartitionAttribute.ListMethod(30538)] = 49;
childHandler[PartitionAttribute.ListMethod(30541)] = 50;
childHandler[PartitionAttribute.ListMethod(30544)] = 51;
childHandler[PartitionAttribute.ListMethod(30547)] = 52;
childHandler[PartitionAttribute.ListMethod(30550)] = 53;
childHandler[PartitionAttribute.ListMethod(30553)] = 54;
childHandler[PartitionAttribute.ListMethod(30556)] = 55;
childHandler[PartitionAttribute.ListMethod(30559)] = 56;
childHandler[PartitionAttribute.ListMethod(30562)] = 57;
childHandler[PartitionAttribute.ListMethod(30565)] = 58;
childHandler[PartitionAttribute.ListMethod(30568)] = 59;
childHandler[PartitionAttribute.ListMethod(30591)] = 60;
childHandler[PartitionAttribute.ListMethod(30610)] = 61;
childHandler[PartitionAttribute.ListMethod(30635)] = 62;
childHandler[PartitionAttribute.ListMethod(30658)] = 63;
childHandler[PartitionAttribute.ListMethod(31376)] = 64;
childHandler[PartitionAttribute.ListMethod(30698)] = 65;
childHandler[PartitionAttribute.ListMethod(30701)] = 66;
childHandler[PartitionAttribute.ListMethod(30704)] = 67;
// The argument 28812 here, and 29210 for value 71, fall well below the neighbouring arguments.
// They still receive the next values in the sequence, 68 and 71.
childHandler[PartitionAttribute.ListMethod(28812)] = 68;
childHandler[PartitionAttribute.ListMethod(30707)] = 69;
childHandler[PartitionAttribute.ListMethod(30710)] = 70;
childHandler[PartitionAttribute.ListMethod(29210)] = 71;
childHandler[PartitionAttribute.ListMethod(30713)] = 72;
childHandler[PartitionAttribute.ListMethod(30716)] = 73;
childHandler[PartitionAttribute.ListMethod(30719)] = 74;
childHandler[PartitionAttribute.ListMethod(30722)] = 75;
childHandler[PartitionAttribute.ListMethod(30725)] = 76;
childHandler[PartitionAttribute.ListMethod(30728)] = 77;
childHandler[PartitionAttribute.ListMethod(30731)] = 78;
childHandler[PartitionAttribute.ListMethod(30734)] = 79;
childHandler[PartitionAttribute.ListMethod(30737)] = 80;
childHandler[PartitionAttribute.ListMethod(30740)] = 81;
childHandler[PartitionAttribute.ListMethod(30743)] = 82;
childHandler[PartitionAttribute.ListMethod(30746)] = 83;
childHandler[PartitionAttribute.ListMethod(30749)] = 84;
childHandler[PartitionAttribute.ListMethod(30752)] = 85;
childHandler[PartitionAttribute.ListMethod(30755)] = 86;
childHandler[PartitionAttribute.ListMethod(30758)] = 87;
childHandler[PartitionAttribute.ListMethod(30761)] = 88;
childHandler[PartitionAttribute.ListMethod(30764)] = 89;
childHandler[PartitionAttribute.ListMethod(30767)] = 90;
childHandler[PartitionAttribute.ListMethod(30770)] = 91;
childHandler[PartitionAttribute.ListMethod(30789)] = 92;
childHandler[PartitionAttribute.ListMethod(30796)] = 93;
childHandler[PartitionAttribute.ListMethod(30817)] = 94;
// The argument 31188 is passed here and again for values 97, 109, 111, 112, 117 and 125. If equal
// arguments give equal strings, each later line replaces the previous value, so the key finally
// maps to 125. Counting the repeat of 30276 as well, the dictionary then ends with at most 216
// distinct keys rather than 223.
childHandler[PartitionAttribute.ListMethod(31188)] = 95;
childHandler[PartitionAttribute.ListMethod(37162)] = 96;
// Under the same condition, value 97 survives only until the assignment for value 109 overwrites
// it, three steps after value 95 was already replaced.
childHandler[PartitionAttribute.ListMethod(31188)] = 97;
childHandler[PartitionAttribute.ListMethod(31201)] = 98;
childHandler[PartitionAttribute.ListMethod(30909)] = 99;
childHandler[PartitionAttribute.ListMethod(31230)] = 100;
childHandler[PartitionAttribute.ListMethod(31311)] = 101;
childHandler[PartitionAttribute.ListMethod(31108)] = 102;
childHandler[PartitionAttribute.ListMethod(31121)] = 103;
childHandler[PartitionAttribute.ListMethod(31398)] = 104;
childHandler[PartitionAttribute.ListMethod(31328)] = 105;
childHandler[PartitionAttribute.ListMethod(32422)] = 106;
childHandler[PartitionAttribute.ListMethod(31029)] = 107;
childHandler[PartitionAttribute.ListMethod(31630)] = 108;
childHandler[PartitionAttribute.ListMethod(31188)] = 109;
childHandler[PartitionAttribute.ListMethod(32535)] = 110;
// The assignments for values 111 and 112 on consecutive lines reuse the same argument, so only 112
// could stand before value 117 replaces it in turn.
childHandler[PartitionAttribute.ListMethod(31188)] = 111;
childHandler[PartitionAttribute.ListMethod(31188)] = 112;
childHandler[PartitionAttribute.ListMethod(30679)] = 113;
childHandler[PartitionAttribute.ListMethod(30178)] = 114;
childHandler[PartitionAttribute.ListMethod(30977)] = 115;
childHandler[PartitionAttribute.ListMethod(31255)] = 116;
childHandler[PartitionAttribute.ListMethod(31188)] = 117;
childHandler[PartitionAttribute.ListMethod(31095)] = 118;
childHandler[PartitionAttribute.ListMethod(31563)] = 119;
childHandler[PartitionAttribute.ListMethod(31419)] = 120;
childHandler[PartitionAttribute.ListMethod(31783)] = 121;
childHandler[PartitionAttribute.ListMethod(32887)] = 122;
childHandler[PartitionAttribute.ListMethod(31056)] = 123;
childHandler[PartitionAttribute.ListMethod(31708)] = 124;
// This is the last use of 31188. Whatever string it yields keeps value 125, because no later line
// assigns that argument again.
childHandler[PartitionAttribute.ListMethod(31188)] = 125;
childHandler[PartitionAttribute.ListMethod(33000)] = 126;
childHandler[PartitionAttribute.ListMethod(32516)] = 127;
childHandler[PartitionAttribute.ListMethod(30838)] = 128;
childHandler[PartitionAttribute.ListMethod(30859)] = 129;
childHandler[PartitionAttribute.ListMethod(30868)] = 130;
childHandler[PartitionAttribute.ListMethod(30937)] = 131;
childHandler[PartitionAttribute.ListMethod(30902)] = 132;
childHandler[PartitionAttribute.ListMethod(31888)] = 133;
childHandler[PartitionAttribute.ListMethod(30922)] = 134;
childHandler[PartitionAttribute.ListMethod(31473)] = 135;
childHandler[PartitionAttribute.ListMethod(32064)] = 136;
childHandler[PartitionAttribute.ListMethod(31581)] = 137;
childHandler[PartitionAttribute.ListMethod(31002)] = 138;
childHandler[PartitionAttribute.ListMethod(31757)] = 139;
// This reuses the argument that first received value 12. If ListMethod is consistent, the key's
// final value is 140, and the integer 12 no longer appears anywhere in the table.
childHandler[PartitionAttribute.ListMethod(30276)] = 140;
childHandler[PartitionAttribute.ListMethod(31981)] = 141;
childHandler[PartitionAttribute.ListMethod(31430)] = 142;
childHandler[PartitionAttribute.ListMethod(31907)] = 143;
childHandler[PartitionAttribute.ListMethod(31824)] = 144;
childHandler[PartitionAttribute.ListMethod(31958)] = 145;
childHandler[PartitionAttribute.ListMethod(32037)] = 146;
childHandler[PartitionAttribute.ListMethod(31387)] = 147;
childHandler[PartitionAttribute.ListMethod(31778)] = 148;
childHandler[PartitionAttribute.ListMethod(31169)] = 149;
childHandler[PartitionAttribute.ListMethod(31140)] = 150;
childHandler[PartitionAttribute.ListMethod(31499)] = 151;
childHandler[PartitionAttribute.ListMethod(31734)] = 152;
childHandler[PartitionAttribute.ListMethod(31635)] = 153;
childHandler[PartitionAttribute.ListMethod(31282)] = 154;
childHandler[PartitionAttribute.ListMethod(31854)] = 155;
childHandler[PartitionAttribute.ListMethod(31809)] = 156;
childHandler[PartitionAttribute.ListMethod(31931)] = 157;
childHandler[PartitionAttribute.ListMethod(31351)] = 158;
childHandler[PartitionAttribute.ListMethod(32138)] = 159;
childHandler[PartitionAttribute.ListMethod(32083)] = 160;
childHandler[PartitionAttribute.ListMethod(32096)] = 161;
childHandler[PartitionAttribute.ListMethod(32162)] = 162;
childHandler[PartitionAttribute.ListMethod(32119)] = 163;
childHandler[PartitionAttribute.ListMethod(32151)] = 164;
childHandler[PartitionAttribute.ListMethod(31576)] = 165;
childHandler[PartitionAttribute.ListMethod(32175)] = 166;
childHandler[PartitionAttribute.ListMethod(32247)] = 167;
childHandler[PartitionAttribute.ListMethod(32192)] = 168;
childHandler[PartitionAttribute.ListMethod(32205)] = 169;
childHandler[PartitionAttribute.ListMethod(32228)] = 170;
childHandler[PartitionAttribute.ListMethod(32315)] = 171;
childHandler[PartitionAttribute.ListMethod(32260)] = 172;
childHandler[PartitionAttribute.ListMethod(32273)] = 173;
childHandler[PartitionAttribute.ListMethod(32296)] = 174;
childHandler[PartitionAttribute.ListMethod(31802)] = 175;
childHandler[PartitionAttribute.ListMethod(32328)] = 176;
childHandler[PartitionAttribute.ListMethod(32396)] = 177;
childHandler[PartitionAttribute.ListMethod(32341)] = 178;
childHandler[PartitionAttribute.ListMethod(32354)] = 179;
childHandler[PartitionAttribute.ListMethod(32409)] = 180;
childHandler[PartitionAttribute.ListMethod(32377)] = 181;
childHandler[PartitionAttribute.ListMethod(32020)] = 182;
childHandler[PartitionAttribute.ListMethod(31617)] = 183;
childHandler[PartitionAttribute.ListMethod(32490)] = 184;
childHandler[PartitionAttribute.ListMethod(32435)] = 185;
childHandler[PartitionAttribute.ListMethod(32448)] = 186;
childHandler[PartitionAttribute.ListMethod(32471)] = 187;
childHandler[PartitionAttribute.ListMethod(32503)] = 188;
childHandler[PartitionAttribute.ListMethod(31843)] = 189;
childHandler[PartitionAttribute.ListMethod(31713)] = 190;
childHandler[PartitionAttribute.ListMethod(32603)] = 191;
childHandler[PartitionAttribute.ListMethod(32548)] = 192;
childHandler[PartitionAttribute.ListMethod(32561)] = 193;
childHandler[PartitionAttribute.ListMethod(32627)] = 194;
childHandler[PartitionAttribute.ListMethod(32584)] = 195;
childHandler[PartitionAttribute.ListMethod(32616)] = 196;
childHandler[PartitionAttribute.ListMethod(31660)] = 197;
childHandler[PartitionAttribute.ListMethod(32640)] = 198;
childHandler[PartitionAttribute.ListMethod(32712)] = 199;
childHandler[PartitionAttribute.ListMethod(32657)] = 200;
childHandler[PartitionAttribute.ListMethod(32670)] = 201;
childHandler[PartitionAttribute.ListMethod(32693)] = 202;
childHandler[PartitionAttribute.ListMethod(32780)] = 203;
childHandler[PartitionAttribute.ListMethod(32725)] = 204;
childHandler[PartitionAttribute.ListMethod(32738)] = 205;
childHandler[PartitionAttribute.ListMethod(32761)] = 206;
childHandler[PartitionAttribute.ListMethod(32013)] = 207;
childHandler[PartitionAttribute.ListMethod(32793)] = 208;
childHandler[PartitionAttribute.ListMethod(32861)] = 209;
childHandler[PartitionAttribute.ListMethod(32806)] = 210;
childHandler[PartitionAttribute.ListMethod(32819)] = 211;
childHandler[PartitionAttribute.ListMethod(32874)] = 212;
childHandler[PartitionAttribute.ListMethod(32842)] = 213;
childHandler[PartitionAttribute.ListMethod(31875)] = 214;
childHandler[PartitionAttribute.ListMethod(31695)] = 215;
childHandler[PartitionAttribute.ListMethod(32955)] = 216;
childHandler[PartitionAttribute.ListMethod(32900)] = 217;
childHandler[PartitionAttribute.ListMethod(32913)] = 218;
childHandler[PartitionAttribute.ListMethod(32936)] = 219;
childHandler[PartitionAttribute.ListMethod(32968)] = 220;
childHandler[PartitionAttribute.ListMethod(31920)] = 221;
// Value 222 is the highest assigned, so every stored value lies in 0 through 222. A value that a
// later duplicate key replaced, such as 12, 95 or 97, is absent from the finished table. The
// method returns nothing; its only effect is the reassigned childHandler.
childHandler[PartitionAttribute.ListMethod(32981)] = 222;
}

}
}
