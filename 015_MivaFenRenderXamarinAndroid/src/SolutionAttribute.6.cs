/*
 * Builds a lookup table that maps strings to the integers 0 through 222, with each number given in
 * the order the assignments are written. Each key is the string that SelectionType.CopyPackage
 * returns for an integer argument. The table is stored in the valuesLength field, and each call
 * replaces that field with a new Dictionary. Looking up a string in the table then gives back its
 * integer in constant expected time. Entries are written with the indexer, so when a key comes up
 * more than once, only the last integer written for it is kept.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    partial class SolutionAttribute : PackageDictionary
    {
                /// <summary>
                /// Being static, the method can only reach static state, so valuesLength is a
                /// static field shared by every instance of the partial class. It takes no
                /// parameters and returns nothing, and it has no branches. Its only effect is to
                /// fill the field. Each call runs through the full list.
                /// </summary>
                private static void PrintSolution()
                {valuesLength = new Dictionary<string, int>();
// The right-hand integer goes up by exactly one per line, so each value equals the number of
// assignments before it. This one gets 0, the next gets 1, and the final line gets 222. The
// CopyPackage arguments are not in order: 31614 sits between 30840 and 30880. The table depends
// only on the strings those calls return, not on how the arguments are ordered.
valuesLength[SelectionType.CopyPackage(30750)] = 0;
valuesLength[SelectionType.CopyPackage(30761)] = 1;
valuesLength[SelectionType.CopyPackage(30774)] = 2;
// The argument 30957 appears again further down, paired with 140. If CopyPackage returns the same
// string both times, the later indexer write replaces this 13, and a lookup of that string gives
// 140.
valuesLength[SelectionType.CopyPackage(30791)] = 3;
valuesLength[SelectionType.CopyPackage(30812)] = 4;
valuesLength[SelectionType.CopyPackage(30825)] = 5;
valuesLength[SelectionType.CopyPackage(30840)] = 6;
valuesLength[SelectionType.CopyPackage(31614)] = 7;
valuesLength[SelectionType.CopyPackage(30880)] = 8;
valuesLength[SelectionType.CopyPackage(30899)] = 9;
valuesLength[SelectionType.CopyPackage(30920)] = 10;
valuesLength[SelectionType.CopyPackage(30937)] = 11;
valuesLength[SelectionType.CopyPackage(30946)] = 12;
valuesLength[SelectionType.CopyPackage(30957)] = 13;
valuesLength[SelectionType.CopyPackage(30970)] = 14;
valuesLength[SelectionType.CopyPackage(30983)] = 15;
valuesLength[SelectionType.CopyPackage(30994)] = 16;
valuesLength[SelectionType.CopyPackage(31003)] = 17;
valuesLength[SelectionType.CopyPackage(31010)] = 18;
valuesLength[SelectionType.CopyPackage(31017)] = 19;
valuesLength[SelectionType.CopyPackage(31028)] = 20;
valuesLength[SelectionType.CopyPackage(31037)] = 21;
valuesLength[SelectionType.CopyPackage(31046)] = 22;
valuesLength[SelectionType.CopyPackage(31053)] = 23;
valuesLength[SelectionType.CopyPackage(31064)] = 24;
valuesLength[SelectionType.CopyPackage(31075)] = 25;
valuesLength[SelectionType.CopyPackage(31084)] = 26;
valuesLength[SelectionType.CopyPackage(31095)] = 27;
valuesLength[SelectionType.CopyPackage(31114)] = 28;
valuesLength[SelectionType.CopyPackage(31123)] = 29;
valuesLength[SelectionType.CopyPackage(31134)] = 30;
valuesLength[SelectionType.CopyPackage(31149)] = 31;
valuesLength[SelectionType.CopyPackage(31166)] = 32;
valuesLength[SelectionType.CopyPackage(31171)] = 33;
valuesLength[SelectionType.CopyPackage(31174)] = 34;
valuesLength[SelectionType.CopyPackage(31177)] = 35;
valuesLength[SelectionType.CopyPackage(31180)] = 36;
valuesLength[SelectionType.CopyPackage(31183)] = 37;
valuesLength[SelectionType.CopyPackage(31186)] = 38;
valuesLength[SelectionType.CopyPackage(31189)] = 39;
// The argument 166 is far below the numbers around it, and 163 and 30680 below are also out of
// sequence. None of this affects the mapping, because each line only pairs whatever string comes
// back with its own integer.
valuesLength[SelectionType.CopyPackage(166)] = 40;
valuesLength[SelectionType.CopyPackage(31192)] = 41;
valuesLength[SelectionType.CopyPackage(31195)] = 42;
valuesLength[SelectionType.CopyPackage(31198)] = 43;
valuesLength[SelectionType.CopyPackage(31201)] = 44;
valuesLength[SelectionType.CopyPackage(31204)] = 45;
valuesLength[SelectionType.CopyPackage(31207)] = 46;
valuesLength[SelectionType.CopyPackage(31210)] = 47;
valuesLength[SelectionType.CopyPackage(31213)] = 48;
valuesLength[SelectionType.CopyPackage(31216)] = 49;
valuesLength[SelectionType.CopyPackage(31219)] = 50;
valuesLength[SelectionType.CopyPackage(31222)] = 51;
valuesLength[SelectionType.CopyPackage(31225)] = 52;
valuesLength[SelectionType.CopyPackage(31228)] = 53;
// This line maps to 54. Like every line here, it is a separate indexer write, so it does not
// depend on any earlier key being present or absent.
valuesLength[SelectionType.CopyPackage(163)] = 54;
valuesLength[SelectionType.CopyPackage(31231)] = 55;
valuesLength[SelectionType.CopyPackage(30680)] = 56;
valuesLength[SelectionType.CopyPackage(31234)] = 57;
valuesLength[SelectionType.CopyPackage(31237)] = 58;
valuesLength[SelectionType.CopyPackage(31240)] = 59;
valuesLength[SelectionType.CopyPackage(31263)] = 60;
valuesLength[SelectionType.CopyPackage(31282)] = 61;
valuesLength[SelectionType.CopyPackage(31307)] = 62;
valuesLength[SelectionType.CopyPackage(31330)] = 63;
valuesLength[SelectionType.CopyPackage(32036)] = 64;
valuesLength[SelectionType.CopyPackage(31370)] = 65;
valuesLength[SelectionType.CopyPackage(31373)] = 66;
valuesLength[SelectionType.CopyPackage(30689)] = 67;
valuesLength[SelectionType.CopyPackage(31376)] = 68;
valuesLength[SelectionType.CopyPackage(31379)] = 69;
valuesLength[SelectionType.CopyPackage(31382)] = 70;
valuesLength[SelectionType.CopyPackage(31385)] = 71;
valuesLength[SelectionType.CopyPackage(30698)] = 72;
valuesLength[SelectionType.CopyPackage(31388)] = 73;
valuesLength[SelectionType.CopyPackage(31391)] = 74;
valuesLength[SelectionType.CopyPackage(31394)] = 75;
valuesLength[SelectionType.CopyPackage(30686)] = 76;
valuesLength[SelectionType.CopyPackage(30683)] = 77;
valuesLength[SelectionType.CopyPackage(31397)] = 78;
valuesLength[SelectionType.CopyPackage(31400)] = 79;
valuesLength[SelectionType.CopyPackage(31403)] = 80;
valuesLength[SelectionType.CopyPackage(31406)] = 81;
valuesLength[SelectionType.CopyPackage(31409)] = 82;
valuesLength[SelectionType.CopyPackage(31412)] = 83;
valuesLength[SelectionType.CopyPackage(31415)] = 84;
valuesLength[SelectionType.CopyPackage(31418)] = 85;
valuesLength[SelectionType.CopyPackage(30692)] = 86;
valuesLength[SelectionType.CopyPackage(31421)] = 87;
valuesLength[SelectionType.CopyPackage(31424)] = 88;
valuesLength[SelectionType.CopyPackage(30695)] = 89;
valuesLength[SelectionType.CopyPackage(31427)] = 90;
valuesLength[SelectionType.CopyPackage(31430)] = 91;
valuesLength[SelectionType.CopyPackage(31449)] = 92;
valuesLength[SelectionType.CopyPackage(31456)] = 93;
valuesLength[SelectionType.CopyPackage(31477)] = 94;
// This is the first of several uses of the argument 31848. It appears again with 97, 109, 111,
// 112, 117 and 125. If every call returns the same string, each write replaces the last, and that
// string ends up mapped to 125. The dictionary then holds fewer than 223 entries, and the values
// 95, 97, 109, 111, 112 and 117 cannot be found by a key lookup.
valuesLength[SelectionType.CopyPackage(31848)] = 95;
valuesLength[SelectionType.CopyPackage(37822)] = 96;
// Writing through the indexer, unlike calling Add, does not throw when the key already exists. It
// just replaces the stored value, so here 95 becomes 97 when the two strings are equal.
valuesLength[SelectionType.CopyPackage(31848)] = 97;
valuesLength[SelectionType.CopyPackage(31861)] = 98;
valuesLength[SelectionType.CopyPackage(31569)] = 99;
valuesLength[SelectionType.CopyPackage(31890)] = 100;
valuesLength[SelectionType.CopyPackage(31971)] = 101;
valuesLength[SelectionType.CopyPackage(31768)] = 102;
valuesLength[SelectionType.CopyPackage(31781)] = 103;
valuesLength[SelectionType.CopyPackage(32058)] = 104;
valuesLength[SelectionType.CopyPackage(31988)] = 105;
valuesLength[SelectionType.CopyPackage(33082)] = 106;
valuesLength[SelectionType.CopyPackage(31689)] = 107;
valuesLength[SelectionType.CopyPackage(32290)] = 108;
// This is another repeat of 31848, changing its value to 109. The entry count stays the same,
// because replacing a key does not add a new entry.
valuesLength[SelectionType.CopyPackage(31848)] = 109;
valuesLength[SelectionType.CopyPackage(33195)] = 110;
valuesLength[SelectionType.CopyPackage(31848)] = 111;
// This repeat follows directly after the 111 write, so 111 is stored for only one step before 112
// replaces it.
valuesLength[SelectionType.CopyPackage(31848)] = 112;
valuesLength[SelectionType.CopyPackage(31351)] = 113;
valuesLength[SelectionType.CopyPackage(30859)] = 114;
valuesLength[SelectionType.CopyPackage(31637)] = 115;
valuesLength[SelectionType.CopyPackage(31915)] = 116;
valuesLength[SelectionType.CopyPackage(31848)] = 117;
valuesLength[SelectionType.CopyPackage(31755)] = 118;
valuesLength[SelectionType.CopyPackage(32223)] = 119;
valuesLength[SelectionType.CopyPackage(32079)] = 120;
valuesLength[SelectionType.CopyPackage(32443)] = 121;
valuesLength[SelectionType.CopyPackage(33547)] = 122;
valuesLength[SelectionType.CopyPackage(31716)] = 123;
valuesLength[SelectionType.CopyPackage(32368)] = 124;
valuesLength[SelectionType.CopyPackage(31848)] = 125;
valuesLength[SelectionType.CopyPackage(33660)] = 126;
valuesLength[SelectionType.CopyPackage(33176)] = 127;
valuesLength[SelectionType.CopyPackage(31498)] = 128;
valuesLength[SelectionType.CopyPackage(31519)] = 129;
// This is the repeat of 30957 noted earlier. The 140 written here overwrites the 13 from near the
// top, as long as both calls return equal strings.
valuesLength[SelectionType.CopyPackage(31528)] = 130;
valuesLength[SelectionType.CopyPackage(31597)] = 131;
valuesLength[SelectionType.CopyPackage(31562)] = 132;
valuesLength[SelectionType.CopyPackage(32548)] = 133;
valuesLength[SelectionType.CopyPackage(31582)] = 134;
valuesLength[SelectionType.CopyPackage(32133)] = 135;
valuesLength[SelectionType.CopyPackage(32724)] = 136;
valuesLength[SelectionType.CopyPackage(32241)] = 137;
valuesLength[SelectionType.CopyPackage(31662)] = 138;
valuesLength[SelectionType.CopyPackage(32417)] = 139;
// This is the only 30957 repeat. Any other matching strings would come from different arguments
// happening to return equal text, which the dictionary would also treat as one key.
valuesLength[SelectionType.CopyPackage(30957)] = 140;
valuesLength[SelectionType.CopyPackage(32641)] = 141;
valuesLength[SelectionType.CopyPackage(32090)] = 142;
valuesLength[SelectionType.CopyPackage(32567)] = 143;
valuesLength[SelectionType.CopyPackage(32484)] = 144;
valuesLength[SelectionType.CopyPackage(32618)] = 145;
valuesLength[SelectionType.CopyPackage(32697)] = 146;
valuesLength[SelectionType.CopyPackage(32047)] = 147;
valuesLength[SelectionType.CopyPackage(32438)] = 148;
valuesLength[SelectionType.CopyPackage(31829)] = 149;
valuesLength[SelectionType.CopyPackage(31800)] = 150;
valuesLength[SelectionType.CopyPackage(32159)] = 151;
valuesLength[SelectionType.CopyPackage(32394)] = 152;
valuesLength[SelectionType.CopyPackage(32295)] = 153;
valuesLength[SelectionType.CopyPackage(31942)] = 154;
valuesLength[SelectionType.CopyPackage(32514)] = 155;
valuesLength[SelectionType.CopyPackage(32469)] = 156;
valuesLength[SelectionType.CopyPackage(32591)] = 157;
valuesLength[SelectionType.CopyPackage(32011)] = 158;
valuesLength[SelectionType.CopyPackage(32798)] = 159;
valuesLength[SelectionType.CopyPackage(32743)] = 160;
valuesLength[SelectionType.CopyPackage(32756)] = 161;
valuesLength[SelectionType.CopyPackage(32822)] = 162;
valuesLength[SelectionType.CopyPackage(32779)] = 163;
valuesLength[SelectionType.CopyPackage(32811)] = 164;
// The values keep rising by one here, with no gaps and no repeated numbers on the right-hand side.
// So the largest stored value is always 222, whatever the keys collapse to.
valuesLength[SelectionType.CopyPackage(32236)] = 165;
valuesLength[SelectionType.CopyPackage(32835)] = 166;
valuesLength[SelectionType.CopyPackage(32907)] = 167;
valuesLength[SelectionType.CopyPackage(32852)] = 168;
valuesLength[SelectionType.CopyPackage(32865)] = 169;
valuesLength[SelectionType.CopyPackage(32888)] = 170;
valuesLength[SelectionType.CopyPackage(32975)] = 171;
valuesLength[SelectionType.CopyPackage(32920)] = 172;
valuesLength[SelectionType.CopyPackage(32933)] = 173;
valuesLength[SelectionType.CopyPackage(32956)] = 174;
valuesLength[SelectionType.CopyPackage(32462)] = 175;
valuesLength[SelectionType.CopyPackage(32988)] = 176;
valuesLength[SelectionType.CopyPackage(33056)] = 177;
valuesLength[SelectionType.CopyPackage(33001)] = 178;
valuesLength[SelectionType.CopyPackage(33014)] = 179;
valuesLength[SelectionType.CopyPackage(33069)] = 180;
valuesLength[SelectionType.CopyPackage(33037)] = 181;
valuesLength[SelectionType.CopyPackage(32680)] = 182;
valuesLength[SelectionType.CopyPackage(32277)] = 183;
valuesLength[SelectionType.CopyPackage(33150)] = 184;
valuesLength[SelectionType.CopyPackage(33095)] = 185;
valuesLength[SelectionType.CopyPackage(33108)] = 186;
valuesLength[SelectionType.CopyPackage(33131)] = 187;
valuesLength[SelectionType.CopyPackage(33163)] = 188;
valuesLength[SelectionType.CopyPackage(32503)] = 189;
// The numbers on the right are fixed in the code, so adding a line in the middle would shift
// nothing else. Reusing a number would give two keys the same value, which a Dictionary allows.
valuesLength[SelectionType.CopyPackage(32373)] = 190;
valuesLength[SelectionType.CopyPackage(33263)] = 191;
valuesLength[SelectionType.CopyPackage(33208)] = 192;
valuesLength[SelectionType.CopyPackage(33221)] = 193;
valuesLength[SelectionType.CopyPackage(33287)] = 194;
valuesLength[SelectionType.CopyPackage(33244)] = 195;
valuesLength[SelectionType.CopyPackage(33276)] = 196;
valuesLength[SelectionType.CopyPackage(32320)] = 197;
valuesLength[SelectionType.CopyPackage(33300)] = 198;
valuesLength[SelectionType.CopyPackage(33372)] = 199;
valuesLength[SelectionType.CopyPackage(33317)] = 200;
valuesLength[SelectionType.CopyPackage(33330)] = 201;
valuesLength[SelectionType.CopyPackage(33353)] = 202;
valuesLength[SelectionType.CopyPackage(33440)] = 203;
valuesLength[SelectionType.CopyPackage(33385)] = 204;
valuesLength[SelectionType.CopyPackage(33398)] = 205;
valuesLength[SelectionType.CopyPackage(33421)] = 206;
valuesLength[SelectionType.CopyPackage(32673)] = 207;
valuesLength[SelectionType.CopyPackage(33453)] = 208;
valuesLength[SelectionType.CopyPackage(33521)] = 209;
valuesLength[SelectionType.CopyPackage(33466)] = 210;
valuesLength[SelectionType.CopyPackage(33479)] = 211;
valuesLength[SelectionType.CopyPackage(33534)] = 212;
valuesLength[SelectionType.CopyPackage(33502)] = 213;
valuesLength[SelectionType.CopyPackage(32535)] = 214;
valuesLength[SelectionType.CopyPackage(32355)] = 215;
valuesLength[SelectionType.CopyPackage(33615)] = 216;
valuesLength[SelectionType.CopyPackage(33560)] = 217;
valuesLength[SelectionType.CopyPackage(33573)] = 218;
valuesLength[SelectionType.CopyPackage(33596)] = 219;
valuesLength[SelectionType.CopyPackage(33628)] = 220;
valuesLength[SelectionType.CopyPackage(32580)] = 221;
// This is the last write, mapping its string to 222. When the method returns, valuesLength holds
// at most 223 entries, and fewer when any returned strings are equal.
valuesLength[SelectionType.CopyPackage(33641)] = 222;}
    }
}
