/*
 * Fills the static dictionary propStoreEnabled with a fixed table. Each key is the string
 * DiskCollection.ToggleOptions returns for an integer argument, and each value is an integer from
 * 0 to 222, in the order the lines appear. The single method first swaps in a new empty dictionary
 * and then writes one entry per line through the indexer, so every call rebuilds the table from
 * scratch. Because the indexer overwrites instead of throwing, a key produced more than once keeps
 * the value from its last assignment. Because the field is static, every PluginService caller
 * shares one table.
 */
using Foundation;
using CoreGraphics;
using MivaFen.Render;
using UIKit;

namespace MivaFen.Render.Xamarin.iOS
{
internal partial class PluginService : DirectoryResolver
{
    /// <summary>
    /// Runs 223 indexer assignments from top to bottom, with the value rising by one on each line
    /// from 0 to 222. Each value is written as a literal. Inserting a line in the middle therefore
    /// does not renumber the lines after it, and removing one leaves a gap in the sequence.
    /// </summary>
    private static void TestDatabase()
    {
        // A new instance is assigned here instead of clearing the old one. Code that still holds a
        // reference to the previous dictionary keeps its old entries, while any later lookup
        // through propStoreEnabled sees only the entries added below. The default string comparer
        // is ordinal and case-sensitive, so a lookup must match a produced string exactly, and a
        // string that is not among the keys finds no entry.
        propStoreEnabled = new System.Collections.Generic.Dictionary<string, int>();
        // Only the string returned by DiskCollection.ToggleOptions is stored; the integer argument
        // is not. The indexer setter adds the key when it is absent and replaces the value when it
        // is present, so a repeated key never throws here. A null return would make the setter
        // throw ArgumentNullException, and the entries after that line would not be added.
        propStoreEnabled[DiskCollection.ToggleOptions(30750)] = 0;
        propStoreEnabled[DiskCollection.ToggleOptions(30761)] = 1;
        propStoreEnabled[DiskCollection.ToggleOptions(30774)] = 2;
        propStoreEnabled[DiskCollection.ToggleOptions(30791)] = 3;
        propStoreEnabled[DiskCollection.ToggleOptions(30812)] = 4;
        propStoreEnabled[DiskCollection.ToggleOptions(30825)] = 5;
        propStoreEnabled[DiskCollection.ToggleOptions(30840)] = 6;
        propStoreEnabled[DiskCollection.ToggleOptions(31614)] = 7;
        propStoreEnabled[DiskCollection.ToggleOptions(30880)] = 8;
        propStoreEnabled[DiskCollection.ToggleOptions(30899)] = 9;
        propStoreEnabled[DiskCollection.ToggleOptions(30920)] = 10;
        propStoreEnabled[DiskCollection.ToggleOptions(30937)] = 11;
        propStoreEnabled[DiskCollection.ToggleOptions(30946)] = 12;
        // The argument 30957 appears again further down with the value 140. If both calls return
        // the same string, that later line replaces 13, and no key is left holding 13.
        propStoreEnabled[DiskCollection.ToggleOptions(30957)] = 13;
        propStoreEnabled[DiskCollection.ToggleOptions(30970)] = 14;
        propStoreEnabled[DiskCollection.ToggleOptions(30983)] = 15;
        propStoreEnabled[DiskCollection.ToggleOptions(30994)] = 16;
        propStoreEnabled[DiskCollection.ToggleOptions(31003)] = 17;
        propStoreEnabled[DiskCollection.ToggleOptions(31010)] = 18;
        propStoreEnabled[DiskCollection.ToggleOptions(31017)] = 19;
        propStoreEnabled[DiskCollection.ToggleOptions(31028)] = 20;
        propStoreEnabled[DiskCollection.ToggleOptions(31037)] = 21;
        propStoreEnabled[DiskCollection.ToggleOptions(31046)] = 22;
        propStoreEnabled[DiskCollection.ToggleOptions(31053)] = 23;
        propStoreEnabled[DiskCollection.ToggleOptions(31064)] = 24;
        propStoreEnabled[DiskCollection.ToggleOptions(31075)] = 25;
        propStoreEnabled[DiskCollection.ToggleOptions(31084)] = 26;
        propStoreEnabled[DiskCollection.ToggleOptions(31095)] = 27;
        propStoreEnabled[DiskCollection.ToggleOptions(31114)] = 28;
        propStoreEnabled[DiskCollection.ToggleOptions(31123)] = 29;
        propStoreEnabled[DiskCollection.ToggleOptions(31134)] = 30;
        propStoreEnabled[DiskCollection.ToggleOptions(31149)] = 31;
        propStoreEnabled[DiskCollection.ToggleOptions(31166)] = 32;
        propStoreEnabled[DiskCollection.ToggleOptions(31171)] = 33;
        propStoreEnabled[DiskCollection.ToggleOptions(31174)] = 34;
        propStoreEnabled[DiskCollection.ToggleOptions(31177)] = 35;
        propStoreEnabled[DiskCollection.ToggleOptions(31180)] = 36;
        propStoreEnabled[DiskCollection.ToggleOptions(31183)] = 37;
        propStoreEnabled[DiskCollection.ToggleOptions(31186)] = 38;
        propStoreEnabled[DiskCollection.ToggleOptions(31189)] = 39;
        // The arguments are not in ascending order and do not follow the values. Here 166 gets 40
        // between neighbours in the 31000s, so the value for a key can be found only by reading
        // its line, not computed from the argument.
        propStoreEnabled[DiskCollection.ToggleOptions(166)] = 40;
        propStoreEnabled[DiskCollection.ToggleOptions(31192)] = 41;
        propStoreEnabled[DiskCollection.ToggleOptions(31195)] = 42;
        propStoreEnabled[DiskCollection.ToggleOptions(31198)] = 43;
        propStoreEnabled[DiskCollection.ToggleOptions(31201)] = 44;
        propStoreEnabled[DiskCollection.ToggleOptions(31204)] = 45;
        propStoreEnabled[DiskCollection.ToggleOptions(31207)] = 46;
        propStoreEnabled[DiskCollection.ToggleOptions(31210)] = 47;
        propStoreEnabled[DiskCollection.ToggleOptions(31213)] = 48;
        propStoreEnabled[DiskCollection.ToggleOptions(31216)] = 49;
        propStoreEnabled[DiskCollection.ToggleOptions(31219)] = 50;
        propStoreEnabled[DiskCollection.ToggleOptions(31222)] = 51;
        propStoreEnabled[DiskCollection.ToggleOptions(31225)] = 52;
        propStoreEnabled[DiskCollection.ToggleOptions(31228)] = 53;
        propStoreEnabled[DiskCollection.ToggleOptions(163)] = 54;
        propStoreEnabled[DiskCollection.ToggleOptions(31231)] = 55;
        // The string from 30680 gets 56 here. Nearby arguments 30683 to 30698 receive values
        // scattered between 67 and 89, so arguments that are close together do not get adjacent
        // values.
        propStoreEnabled[DiskCollection.ToggleOptions(30680)] = 56;
        propStoreEnabled[DiskCollection.ToggleOptions(31234)] = 57;
        propStoreEnabled[DiskCollection.ToggleOptions(31237)] = 58;
        propStoreEnabled[DiskCollection.ToggleOptions(31240)] = 59;
        propStoreEnabled[DiskCollection.ToggleOptions(31263)] = 60;
        propStoreEnabled[DiskCollection.ToggleOptions(31282)] = 61;
        propStoreEnabled[DiskCollection.ToggleOptions(31307)] = 62;
        propStoreEnabled[DiskCollection.ToggleOptions(31330)] = 63;
        propStoreEnabled[DiskCollection.ToggleOptions(32036)] = 64;
        propStoreEnabled[DiskCollection.ToggleOptions(31370)] = 65;
        propStoreEnabled[DiskCollection.ToggleOptions(31373)] = 66;
        propStoreEnabled[DiskCollection.ToggleOptions(30689)] = 67;
        propStoreEnabled[DiskCollection.ToggleOptions(31376)] = 68;
        propStoreEnabled[DiskCollection.ToggleOptions(31379)] = 69;
        propStoreEnabled[DiskCollection.ToggleOptions(31382)] = 70;
        propStoreEnabled[DiskCollection.ToggleOptions(31385)] = 71;
        propStoreEnabled[DiskCollection.ToggleOptions(30698)] = 72;
        propStoreEnabled[DiskCollection.ToggleOptions(31388)] = 73;
        propStoreEnabled[DiskCollection.ToggleOptions(31391)] = 74;
        propStoreEnabled[DiskCollection.ToggleOptions(31394)] = 75;
        propStoreEnabled[DiskCollection.ToggleOptions(30686)] = 76;
        propStoreEnabled[DiskCollection.ToggleOptions(30683)] = 77;
        propStoreEnabled[DiskCollection.ToggleOptions(31397)] = 78;
        propStoreEnabled[DiskCollection.ToggleOptions(31400)] = 79;
        propStoreEnabled[DiskCollection.ToggleOptions(31403)] = 80;
        propStoreEnabled[DiskCollection.ToggleOptions(31406)] = 81;
        propStoreEnabled[DiskCollection.ToggleOptions(31409)] = 82;
        propStoreEnabled[DiskCollection.ToggleOptions(31412)] = 83;
        propStoreEnabled[DiskCollection.ToggleOptions(31415)] = 84;
        propStoreEnabled[DiskCollection.ToggleOptions(31418)] = 85;
        propStoreEnabled[DiskCollection.ToggleOptions(30692)] = 86;
        propStoreEnabled[DiskCollection.ToggleOptions(31421)] = 87;
        propStoreEnabled[DiskCollection.ToggleOptions(31424)] = 88;
        propStoreEnabled[DiskCollection.ToggleOptions(30695)] = 89;
        propStoreEnabled[DiskCollection.ToggleOptions(31427)] = 90;
        propStoreEnabled[DiskCollection.ToggleOptions(31430)] = 91;
        propStoreEnabled[DiskCollection.ToggleOptions(31449)] = 92;
        propStoreEnabled[DiskCollection.ToggleOptions(31456)] = 93;
        propStoreEnabled[DiskCollection.ToggleOptions(31477)] = 94;
        // The argument 31848 first appears here with 95 and is used again for 97, 109, 111, 112,
        // 117 and 125. If those calls return the same string, each assignment overwrites the one
        // before. After the method finishes, that key holds 125, and none of the values 95, 97,
        // 109, 111, 112 or 117 is held by any key.
        propStoreEnabled[DiskCollection.ToggleOptions(31848)] = 95;
        propStoreEnabled[DiskCollection.ToggleOptions(37822)] = 96;
        propStoreEnabled[DiskCollection.ToggleOptions(31848)] = 97;
        propStoreEnabled[DiskCollection.ToggleOptions(31861)] = 98;
        propStoreEnabled[DiskCollection.ToggleOptions(31569)] = 99;
        propStoreEnabled[DiskCollection.ToggleOptions(31890)] = 100;
        propStoreEnabled[DiskCollection.ToggleOptions(31971)] = 101;
        propStoreEnabled[DiskCollection.ToggleOptions(31768)] = 102;
        propStoreEnabled[DiskCollection.ToggleOptions(31781)] = 103;
        propStoreEnabled[DiskCollection.ToggleOptions(32058)] = 104;
        propStoreEnabled[DiskCollection.ToggleOptions(31988)] = 105;
        propStoreEnabled[DiskCollection.ToggleOptions(33082)] = 106;
        propStoreEnabled[DiskCollection.ToggleOptions(31689)] = 107;
        propStoreEnabled[DiskCollection.ToggleOptions(32290)] = 108;
        propStoreEnabled[DiskCollection.ToggleOptions(31848)] = 109;
        propStoreEnabled[DiskCollection.ToggleOptions(33195)] = 110;
        propStoreEnabled[DiskCollection.ToggleOptions(31848)] = 111;
        propStoreEnabled[DiskCollection.ToggleOptions(31848)] = 112;
        propStoreEnabled[DiskCollection.ToggleOptions(31351)] = 113;
        propStoreEnabled[DiskCollection.ToggleOptions(30859)] = 114;
        propStoreEnabled[DiskCollection.ToggleOptions(31637)] = 115;
        propStoreEnabled[DiskCollection.ToggleOptions(31915)] = 116;
        propStoreEnabled[DiskCollection.ToggleOptions(31848)] = 117;
        propStoreEnabled[DiskCollection.ToggleOptions(31755)] = 118;
        propStoreEnabled[DiskCollection.ToggleOptions(32223)] = 119;
        propStoreEnabled[DiskCollection.ToggleOptions(32079)] = 120;
        propStoreEnabled[DiskCollection.ToggleOptions(32443)] = 121;
        propStoreEnabled[DiskCollection.ToggleOptions(33547)] = 122;
        propStoreEnabled[DiskCollection.ToggleOptions(31716)] = 123;
        propStoreEnabled[DiskCollection.ToggleOptions(32368)] = 124;
        // This is the last assignment that uses the argument 31848. Under the equal-strings
        // condition above, 125 is the value that key ends with, and moving this line above an
        // earlier 31848 line would change it.
        propStoreEnabled[DiskCollection.ToggleOptions(31848)] = 125;
        propStoreEnabled[DiskCollection.ToggleOptions(33660)] = 126;
        propStoreEnabled[DiskCollection.ToggleOptions(33176)] = 127;
        propStoreEnabled[DiskCollection.ToggleOptions(31498)] = 128;
        propStoreEnabled[DiskCollection.ToggleOptions(31519)] = 129;
        propStoreEnabled[DiskCollection.ToggleOptions(31528)] = 130;
        propStoreEnabled[DiskCollection.ToggleOptions(31597)] = 131;
        propStoreEnabled[DiskCollection.ToggleOptions(31562)] = 132;
        propStoreEnabled[DiskCollection.ToggleOptions(32548)] = 133;
        propStoreEnabled[DiskCollection.ToggleOptions(31582)] = 134;
        propStoreEnabled[DiskCollection.ToggleOptions(32133)] = 135;
        propStoreEnabled[DiskCollection.ToggleOptions(32724)] = 136;
        propStoreEnabled[DiskCollection.ToggleOptions(32241)] = 137;
        propStoreEnabled[DiskCollection.ToggleOptions(31662)] = 138;
        propStoreEnabled[DiskCollection.ToggleOptions(32417)] = 139;
        propStoreEnabled[DiskCollection.ToggleOptions(30957)] = 140;
        propStoreEnabled[DiskCollection.ToggleOptions(32641)] = 141;
        propStoreEnabled[DiskCollection.ToggleOptions(32090)] = 142;
        propStoreEnabled[DiskCollection.ToggleOptions(32567)] = 143;
        propStoreEnabled[DiskCollection.ToggleOptions(32484)] = 144;
        propStoreEnabled[DiskCollection.ToggleOptions(32618)] = 145;
        propStoreEnabled[DiskCollection.ToggleOptions(32697)] = 146;
        propStoreEnabled[DiskCollection.ToggleOptions(32047)] = 147;
        propStoreEnabled[DiskCollection.ToggleOptions(32438)] = 148;
        propStoreEnabled[DiskCollection.ToggleOptions(31829)] = 149;
        propStoreEnabled[DiskCollection.ToggleOptions(31800)] = 150;
        propStoreEnabled[DiskCollection.ToggleOptions(32159)] = 151;
        propStoreEnabled[DiskCollection.ToggleOptions(32394)] = 152;
        propStoreEnabled[DiskCollection.ToggleOptions(32295)] = 153;
        propStoreEnabled[DiskCollection.ToggleOptions(31942)] = 154;
        propStoreEnabled[DiskCollection.ToggleOptions(32514)] = 155;
        propStoreEnabled[DiskCollection.ToggleOptions(32469)] = 156;
        propStoreEnabled[DiskCollection.ToggleOptions(32591)] = 157;
        propStoreEnabled[DiskCollection.ToggleOptions(32011)] = 158;
        propStoreEnabled[DiskCollection.ToggleOptions(32798)] = 159;
        propStoreEnabled[DiskCollection.ToggleOptions(32743)] = 160;
        propStoreEnabled[DiskCollection.ToggleOptions(32756)] = 161;
        propStoreEnabled[DiskCollection.ToggleOptions(32822)] = 162;
        propStoreEnabled[DiskCollection.ToggleOptions(32779)] = 163;
        propStoreEnabled[DiskCollection.ToggleOptions(32811)] = 164;
        propStoreEnabled[DiskCollection.ToggleOptions(32236)] = 165;
        propStoreEnabled[DiskCollection.ToggleOptions(32835)] = 166;
        propStoreEnabled[DiskCollection.ToggleOptions(32907)] = 167;
        propStoreEnabled[DiskCollection.ToggleOptions(32852)] = 168;
        propStoreEnabled[DiskCollection.ToggleOptions(32865)] = 169;
        propStoreEnabled[DiskCollection.ToggleOptions(32888)] = 170;
        propStoreEnabled[DiskCollection.ToggleOptions(32975)] = 171;
        propStoreEnabled[DiskCollection.ToggleOptions(32920)] = 172;
        propStoreEnabled[DiskCollection.ToggleOptions(32933)] = 173;
        propStoreEnabled[DiskCollection.ToggleOptions(32956)] = 174;
        propStoreEnabled[DiskCollection.ToggleOptions(32462)] = 175;
        propStoreEnabled[DiskCollection.ToggleOptions(32988)] = 176;
        propStoreEnabled[DiskCollection.ToggleOptions(33056)] = 177;
        propStoreEnabled[DiskCollection.ToggleOptions(33001)] = 178;
        propStoreEnabled[DiskCollection.ToggleOptions(33014)] = 179;
        propStoreEnabled[DiskCollection.ToggleOptions(33069)] = 180;
        propStoreEnabled[DiskCollection.ToggleOptions(33037)] = 181;
        propStoreEnabled[DiskCollection.ToggleOptions(32680)] = 182;
        propStoreEnabled[DiskCollection.ToggleOptions(32277)] = 183;
        propStoreEnabled[DiskCollection.ToggleOptions(33150)] = 184;
        propStoreEnabled[DiskCollection.ToggleOptions(33095)] = 185;
        propStoreEnabled[DiskCollection.ToggleOptions(33108)] = 186;
        propStoreEnabled[DiskCollection.ToggleOptions(33131)] = 187;
        propStoreEnabled[DiskCollection.ToggleOptions(33163)] = 188;
        // Each line keeps its key–value pair no matter where it sits, because the values are
        // literals. Reordering lines has no effect unless two assignments to the same key swap
        // places, which changes the value that key ends with.
        propStoreEnabled[DiskCollection.ToggleOptions(32503)] = 189;
        propStoreEnabled[DiskCollection.ToggleOptions(32373)] = 190;
        propStoreEnabled[DiskCollection.ToggleOptions(33263)] = 191;
        propStoreEnabled[DiskCollection.ToggleOptions(33208)] = 192;
        propStoreEnabled[DiskCollection.ToggleOptions(33221)] = 193;
        propStoreEnabled[DiskCollection.ToggleOptions(33287)] = 194;
        propStoreEnabled[DiskCollection.ToggleOptions(33244)] = 195;
        propStoreEnabled[DiskCollection.ToggleOptions(33276)] = 196;
        propStoreEnabled[DiskCollection.ToggleOptions(32320)] = 197;
        propStoreEnabled[DiskCollection.ToggleOptions(33300)] = 198;
        propStoreEnabled[DiskCollection.ToggleOptions(33372)] = 199;
        propStoreEnabled[DiskCollection.ToggleOptions(33317)] = 200;
        propStoreEnabled[DiskCollection.ToggleOptions(33330)] = 201;
        propStoreEnabled[DiskCollection.ToggleOptions(33353)] = 202;
        propStoreEnabled[DiskCollection.ToggleOptions(33440)] = 203;
        propStoreEnabled[DiskCollection.ToggleOptions(33385)] = 204;
        propStoreEnabled[DiskCollection.ToggleOptions(33398)] = 205;
        propStoreEnabled[DiskCollection.ToggleOptions(33421)] = 206;
        propStoreEnabled[DiskCollection.ToggleOptions(32673)] = 207;
        propStoreEnabled[DiskCollection.ToggleOptions(33453)] = 208;
        propStoreEnabled[DiskCollection.ToggleOptions(33521)] = 209;
        propStoreEnabled[DiskCollection.ToggleOptions(33466)] = 210;
        propStoreEnabled[DiskCollection.ToggleOptions(33479)] = 211;
        propStoreEnabled[DiskCollection.ToggleOptions(33534)] = 212;
        propStoreEnabled[DiskCollection.ToggleOptions(33502)] = 213;
        propStoreEnabled[DiskCollection.ToggleOptions(32535)] = 214;
        propStoreEnabled[DiskCollection.ToggleOptions(32355)] = 215;
        propStoreEnabled[DiskCollection.ToggleOptions(33615)] = 216;
        propStoreEnabled[DiskCollection.ToggleOptions(33560)] = 217;
        propStoreEnabled[DiskCollection.ToggleOptions(33573)] = 218;
        propStoreEnabled[DiskCollection.ToggleOptions(33596)] = 219;
        propStoreEnabled[DiskCollection.ToggleOptions(33628)] = 220;
        propStoreEnabled[DiskCollection.ToggleOptions(32580)] = 221;
        // This writes the highest value, so every stored value lies between 0 and 222. Suppose
        // equal arguments yield equal strings and different arguments yield different strings. The
        // table then ends with 216 entries: 223 assignments, minus six repeats of 31848 and one
        // repeat of 30957.
        propStoreEnabled[DiskCollection.ToggleOptions(33641)] = 222;
    }
}
}
