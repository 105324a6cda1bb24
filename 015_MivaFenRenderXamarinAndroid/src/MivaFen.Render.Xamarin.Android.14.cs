/*
 * Builds a lookup from strings to small integers. The string that SelectionType.CopyPackage
 * returns for each listed integer argument becomes a key, and the key's position in the list,
 * counting from 0 to 222, becomes its value. All the work happens in one private static method,
 * AddBitmap. It creates a fresh Dictionary<string, int> in the shared static field timerDisposed
 * and then fills it with 223 indexer assignments in a fixed order. Because the indexer is used
 * rather than Add, a repeated key takes the later value instead of throwing, so the order of the
 * lines decides which value survives. The field is assigned before the first entry is written, so
 * it holds the complete table only once this method has returned.
 */
using Android.App;
using Android.OS;
using System.Collections.Generic;
using Android.Graphics;
using Android.Views.Animations;

namespace MivaFen.Render.Xamarin.Android
{
    partial class SolutionAttribute : PackageDictionary
    {
        /// <summary>
        /// Resets and refills timerDisposed. It takes no input and returns nothing, so its only
        /// effect is the new dictionary left in that field. Calling it again discards the previous
        /// dictionary and builds a new one from the same list. Afterwards a lookup by key gives the
        /// list position: the string from CopyPackage(30750) maps to 0, and the one from
        /// CopyPackage(30761) maps to 1.
        /// </summary>
        private static void AddBitmap() {
            // A new instance is created rather than clearing the old one, so any reference taken
            // from the field before this call still points at the previous table, which is left as
            // it was. No comparer is passed, so keys match by default string equality, which is
            // ordinal and case-sensitive: two strings that differ only in case are separate keys.
            timerDisposed = new Dictionary<string, int>();
            // Values start at 0 and rise by one on each line, so each value is fixed by the line's
            // position in this list, not computed from the argument. If CopyPackage returned null
            // here or below, the indexer would throw ArgumentNullException and leave the field
            // holding a partly filled table.
            timerDisposed[SelectionType.CopyPackage(30750)] = 0;
            timerDisposed[SelectionType.CopyPackage(30761)] = 1;
            timerDisposed[SelectionType.CopyPackage(30774)] = 2;
            timerDisposed[SelectionType.CopyPackage(30791)] = 3;
            timerDisposed[SelectionType.CopyPackage(30812)] = 4;
            timerDisposed[SelectionType.CopyPackage(30825)] = 5;
            timerDisposed[SelectionType.CopyPackage(30840)] = 6;
            timerDisposed[SelectionType.CopyPackage(31614)] = 7;
            timerDisposed[SelectionType.CopyPackage(30880)] = 8;
            timerDisposed[SelectionType.CopyPackage(30899)] = 9;
            timerDisposed[SelectionType.CopyPackage(30920)] = 10;
            timerDisposed[SelectionType.CopyPackage(30937)] = 11;
            timerDisposed[SelectionType.CopyPackage(30946)] = 12;
            timerDisposed[SelectionType.CopyPackage(30957)] = 13;
            timerDisposed[SelectionType.CopyPackage(30970)] = 14;
            timerDisposed[SelectionType.CopyPackage(30983)] = 15;
            timerDisposed[SelectionType.CopyPackage(30994)] = 16;
            timerDisposed[SelectionType.CopyPackage(31003)] = 17;
            timerDisposed[SelectionType.CopyPackage(31010)] = 18;
            timerDisposed[SelectionType.CopyPackage(31017)] = 19;
            timerDisposed[SelectionType.CopyPackage(31028)] = 20;
            timerDisposed[SelectionType.CopyPackage(31037)] = 21;
            timerDisposed[SelectionType.CopyPackage(31046)] = 22;
            timerDisposed[SelectionType.CopyPackage(31053)] = 23;
            timerDisposed[SelectionType.CopyPackage(31064)] = 24;
            timerDisposed[SelectionType.CopyPackage(31075)] = 25;
            timerDisposed[SelectionType.CopyPackage(31084)] = 26;
            timerDisposed[SelectionType.CopyPackage(31095)] = 27;
            timerDisposed[SelectionType.CopyPackage(31114)] = 28;
            timerDisposed[SelectionType.CopyPackage(31123)] = 29;
            timerDisposed[SelectionType.CopyPackage(31134)] = 30;
            timerDisposed[SelectionType.CopyPackage(31149)] = 31;
            timerDisposed[SelectionType.CopyPackage(31166)] = 32;
            timerDisposed[SelectionType.CopyPackage(31171)] = 33;
            timerDisposed[SelectionType.CopyPackage(31174)] = 34;
            timerDisposed[SelectionType.CopyPackage(31177)] = 35;
            timerDisposed[SelectionType.CopyPackage(31180)] = 36;
            timerDisposed[SelectionType.CopyPackage(31183)] = 37;
            timerDisposed[SelectionType.CopyPackage(31186)] = 38;
            timerDisposed[SelectionType.CopyPackage(31189)] = 39;
            // The argument here is much smaller than its neighbours, yet the value is still 40,
            // the next number in sequence. This shows that only position sets the value. The same
            // overwrite rule applies whenever two different arguments yield equal strings: the
            // later line's value is the one kept.
            timerDisposed[SelectionType.CopyPackage(166)] = 40;
            timerDisposed[SelectionType.CopyPackage(31192)] = 41;
            timerDisposed[SelectionType.CopyPackage(31195)] = 42;
            timerDisposed[SelectionType.CopyPackage(31198)] = 43;
            timerDisposed[SelectionType.CopyPackage(31201)] = 44;
            timerDisposed[SelectionType.CopyPackage(31204)] = 45;
            timerDisposed[SelectionType.CopyPackage(31207)] = 46;
            timerDisposed[SelectionType.CopyPackage(31210)] = 47;
            timerDisposed[SelectionType.CopyPackage(31213)] = 48;
            timerDisposed[SelectionType.CopyPackage(31216)] = 49;
            timerDisposed[SelectionType.CopyPackage(31219)] = 50;
            timerDisposed[SelectionType.CopyPackage(31222)] = 51;
            timerDisposed[SelectionType.CopyPackage(31225)] = 52;
            timerDisposed[SelectionType.CopyPackage(31228)] = 53;
            timerDisposed[SelectionType.CopyPackage(163)] = 54;
            timerDisposed[SelectionType.CopyPackage(31231)] = 55;
            timerDisposed[SelectionType.CopyPackage(30680)] = 56;
            timerDisposed[SelectionType.CopyPackage(31234)] = 57;
            timerDisposed[SelectionType.CopyPackage(31237)] = 58;
            timerDisposed[SelectionType.CopyPackage(31240)] = 59;
            timerDisposed[SelectionType.CopyPackage(31263)] = 60;
            timerDisposed[SelectionType.CopyPackage(31282)] = 61;
            timerDisposed[SelectionType.CopyPackage(31307)] = 62;
            timerDisposed[SelectionType.CopyPackage(31330)] = 63;
            timerDisposed[SelectionType.CopyPackage(32036)] = 64;
            timerDisposed[SelectionType.CopyPackage(31370)] = 65;
            timerDisposed[SelectionType.CopyPackage(31373)] = 66;
            timerDisposed[SelectionType.CopyPackage(30689)] = 67;
            timerDisposed[SelectionType.CopyPackage(31376)] = 68;
            timerDisposed[SelectionType.CopyPackage(31379)] = 69;
            timerDisposed[SelectionType.CopyPackage(31382)] = 70;
            timerDisposed[SelectionType.CopyPackage(31385)] = 71;
            timerDisposed[SelectionType.CopyPackage(30698)] = 72;
            timerDisposed[SelectionType.CopyPackage(31388)] = 73;
            timerDisposed[SelectionType.CopyPackage(31391)] = 74;
            timerDisposed[SelectionType.CopyPackage(31394)] = 75;
            timerDisposed[SelectionType.CopyPackage(30686)] = 76;
            timerDisposed[SelectionType.CopyPackage(30683)] = 77;
            timerDisposed[SelectionType.CopyPackage(31397)] = 78;
            timerDisposed[SelectionType.CopyPackage(31400)] = 79;
            timerDisposed[SelectionType.CopyPackage(31403)] = 80;
            timerDisposed[SelectionType.CopyPackage(31406)] = 81;
            timerDisposed[SelectionType.CopyPackage(31409)] = 82;
            timerDisposed[SelectionType.CopyPackage(31412)] = 83;
            timerDisposed[SelectionType.CopyPackage(31415)] = 84;
            timerDisposed[SelectionType.CopyPackage(31418)] = 85;
            timerDisposed[SelectionType.CopyPackage(30692)] = 86;
            timerDisposed[SelectionType.CopyPackage(31421)] = 87;
            timerDisposed[SelectionType.CopyPackage(31424)] = 88;
            timerDisposed[SelectionType.CopyPackage(30695)] = 89;
            timerDisposed[SelectionType.CopyPackage(31427)] = 90;
            timerDisposed[SelectionType.CopyPackage(31430)] = 91;
            timerDisposed[SelectionType.CopyPackage(31449)] = 92;
            timerDisposed[SelectionType.CopyPackage(31456)] = 93;
            timerDisposed[SelectionType.CopyPackage(31477)] = 94;
            // This is the first use of CopyPackage(31848). The same argument comes back with
            // values 97, 109, 111, 112, 117 and 125, and each later assignment replaces the
            // earlier one under the same key.
            timerDisposed[SelectionType.CopyPackage(31848)] = 95;
            timerDisposed[SelectionType.CopyPackage(37822)] = 96;
            // Overwrites the value 95 set two lines above for the same key. No exception is raised
            // because the indexer setter, unlike Add, accepts a key that is already present.
            timerDisposed[SelectionType.CopyPackage(31848)] = 97;
            timerDisposed[SelectionType.CopyPackage(31861)] = 98;
            timerDisposed[SelectionType.CopyPackage(31569)] = 99;
            timerDisposed[SelectionType.CopyPackage(31890)] = 100;
            timerDisposed[SelectionType.CopyPackage(31971)] = 101;
            timerDisposed[SelectionType.CopyPackage(31768)] = 102;
            timerDisposed[SelectionType.CopyPackage(31781)] = 103;
            timerDisposed[SelectionType.CopyPackage(32058)] = 104;
            timerDisposed[SelectionType.CopyPackage(31988)] = 105;
            timerDisposed[SelectionType.CopyPackage(33082)] = 106;
            timerDisposed[SelectionType.CopyPackage(31689)] = 107;
            timerDisposed[SelectionType.CopyPackage(32290)] = 108;
            timerDisposed[SelectionType.CopyPackage(31848)] = 109;
            timerDisposed[SelectionType.CopyPackage(33195)] = 110;
            timerDisposed[SelectionType.CopyPackage(31848)] = 111;
            timerDisposed[SelectionType.CopyPackage(31848)] = 112;
            timerDisposed[SelectionType.CopyPackage(31351)] = 113;
            timerDisposed[SelectionType.CopyPackage(30859)] = 114;
            timerDisposed[SelectionType.CopyPackage(31637)] = 115;
            timerDisposed[SelectionType.CopyPackage(31915)] = 116;
            timerDisposed[SelectionType.CopyPackage(31848)] = 117;
            timerDisposed[SelectionType.CopyPackage(31755)] = 118;
            timerDisposed[SelectionType.CopyPackage(32223)] = 119;
            timerDisposed[SelectionType.CopyPackage(32079)] = 120;
            timerDisposed[SelectionType.CopyPackage(32443)] = 121;
            timerDisposed[SelectionType.CopyPackage(33547)] = 122;
            timerDisposed[SelectionType.CopyPackage(31716)] = 123;
            timerDisposed[SelectionType.CopyPackage(32368)] = 124;
            // This is the last assignment for the key from CopyPackage(31848), so after the method
            // that key maps to 125. Traced in order, the key holds 95, then 97, 109, 111, 112, 117
            // and finally 125. As a result, the values 95, 97, 109, 111, 112 and 117 are held by
            // no key once the method ends, since each was written only under this key.
            timerDisposed[SelectionType.CopyPackage(31848)] = 125;
            timerDisposed[SelectionType.CopyPackage(33660)] = 126;
            timerDisposed[SelectionType.CopyPackage(33176)] = 127;
            timerDisposed[SelectionType.CopyPackage(31498)] = 128;
            timerDisposed[SelectionType.CopyPackage(31519)] = 129;
            timerDisposed[SelectionType.CopyPackage(31528)] = 130;
            timerDisposed[SelectionType.CopyPackage(31597)] = 131;
            timerDisposed[SelectionType.CopyPackage(31562)] = 132;
            timerDisposed[SelectionType.CopyPackage(32548)] = 133;
            timerDisposed[SelectionType.CopyPackage(31582)] = 134;
            timerDisposed[SelectionType.CopyPackage(32133)] = 135;
            timerDisposed[SelectionType.CopyPackage(32724)] = 136;
            timerDisposed[SelectionType.CopyPackage(32241)] = 137;
            timerDisposed[SelectionType.CopyPackage(31662)] = 138;
            timerDisposed[SelectionType.CopyPackage(32417)] = 139;
            timerDisposed[SelectionType.CopyPackage(32662)] = 140;
            timerDisposed[SelectionType.CopyPackage(32641)] = 141;
            timerDisposed[SelectionType.CopyPackage(32090)] = 142;
            timerDisposed[SelectionType.CopyPackage(32567)] = 143;
            timerDisposed[SelectionType.CopyPackage(32484)] = 144;
            timerDisposed[SelectionType.CopyPackage(32618)] = 145;
            timerDisposed[SelectionType.CopyPackage(32697)] = 146;
            timerDisposed[SelectionType.CopyPackage(32047)] = 147;
            timerDisposed[SelectionType.CopyPackage(32438)] = 148;
            timerDisposed[SelectionType.CopyPackage(31829)] = 149;
            timerDisposed[SelectionType.CopyPackage(31800)] = 150;
            timerDisposed[SelectionType.CopyPackage(32159)] = 151;
            timerDisposed[SelectionType.CopyPackage(32394)] = 152;
            timerDisposed[SelectionType.CopyPackage(32295)] = 153;
            timerDisposed[SelectionType.CopyPackage(31942)] = 154;
            timerDisposed[SelectionType.CopyPackage(32514)] = 155;
            // The values are literals, so adding an entry means picking its number by hand.
            // Reusing a number already in the list gives two keys the same value, which the
            // dictionary permits because only keys must be unique. A reverse lookup from number to
            // string would then be ambiguous.
            timerDisposed[SelectionType.CopyPackage(32469)] = 156;
            timerDisposed[SelectionType.CopyPackage(32591)] = 157;
            timerDisposed[SelectionType.CopyPackage(32011)] = 158;
            timerDisposed[SelectionType.CopyPackage(32798)] = 159;
            timerDisposed[SelectionType.CopyPackage(32743)] = 160;
            timerDisposed[SelectionType.CopyPackage(32756)] = 161;
            timerDisposed[SelectionType.CopyPackage(32822)] = 162;
            timerDisposed[SelectionType.CopyPackage(32779)] = 163;
            timerDisposed[SelectionType.CopyPackage(32811)] = 164;
            timerDisposed[SelectionType.CopyPackage(32236)] = 165;
            timerDisposed[SelectionType.CopyPackage(32835)] = 166;
            timerDisposed[SelectionType.CopyPackage(32907)] = 167;
            timerDisposed[SelectionType.CopyPackage(32852)] = 168;
            timerDisposed[SelectionType.CopyPackage(32865)] = 169;
            timerDisposed[SelectionType.CopyPackage(32888)] = 170;
            timerDisposed[SelectionType.CopyPackage(32975)] = 171;
            timerDisposed[SelectionType.CopyPackage(32920)] = 172;
            timerDisposed[SelectionType.CopyPackage(32933)] = 173;
            timerDisposed[SelectionType.CopyPackage(32956)] = 174;
            timerDisposed[SelectionType.CopyPackage(32462)] = 175;
            timerDisposed[SelectionType.CopyPackage(32988)] = 176;
            timerDisposed[SelectionType.CopyPackage(33056)] = 177;
            timerDisposed[SelectionType.CopyPackage(33001)] = 178;
            timerDisposed[SelectionType.CopyPackage(33014)] = 179;
            timerDisposed[SelectionType.CopyPackage(33069)] = 180;
            timerDisposed[SelectionType.CopyPackage(33037)] = 181;
            timerDisposed[SelectionType.CopyPackage(32680)] = 182;
            timerDisposed[SelectionType.CopyPackage(32277)] = 183;
            timerDisposed[SelectionType.CopyPackage(33150)] = 184;
            timerDisposed[SelectionType.CopyPackage(33095)] = 185;
            timerDisposed[SelectionType.CopyPackage(33108)] = 186;
            timerDisposed[SelectionType.CopyPackage(33131)] = 187;
            timerDisposed[SelectionType.CopyPackage(33163)] = 188;
            timerDisposed[SelectionType.CopyPackage(32503)] = 189;
            timerDisposed[SelectionType.CopyPackage(32373)] = 190;
            timerDisposed[SelectionType.CopyPackage(33263)] = 191;
            timerDisposed[SelectionType.CopyPackage(33208)] = 192;
            timerDisposed[SelectionType.CopyPackage(33221)] = 193;
            timerDisposed[SelectionType.CopyPackage(33287)] = 194;
            timerDisposed[SelectionType.CopyPackage(33244)] = 195;
            timerDisposed[SelectionType.CopyPackage(33276)] = 196;
            timerDisposed[SelectionType.CopyPackage(32320)] = 197;
            timerDisposed[SelectionType.CopyPackage(33300)] = 198;
            timerDisposed[SelectionType.CopyPackage(33372)] = 199;
            timerDisposed[SelectionType.CopyPackage(33317)] = 200;
            timerDisposed[SelectionType.CopyPackage(33330)] = 201;
            timerDisposed[SelectionType.CopyPackage(33353)] = 202;
            timerDisposed[SelectionType.CopyPackage(33440)] = 203;
            timerDisposed[SelectionType.CopyPackage(33385)] = 204;
            timerDisposed[SelectionType.CopyPackage(33398)] = 205;
            timerDisposed[SelectionType.CopyPackage(33421)] = 206;
            timerDisposed[SelectionType.CopyPackage(32673)] = 207;
            timerDisposed[SelectionType.CopyPackage(33453)] = 208;
            timerDisposed[SelectionType.CopyPackage(33521)] = 209;
            timerDisposed[SelectionType.CopyPackage(33466)] = 210;
            timerDisposed[SelectionType.CopyPackage(33479)] = 211;
            timerDisposed[SelectionType.CopyPackage(33534)] = 212;
            timerDisposed[SelectionType.CopyPackage(33502)] = 213;
            timerDisposed[SelectionType.CopyPackage(32535)] = 214;
            timerDisposed[SelectionType.CopyPackage(32355)] = 215;
            timerDisposed[SelectionType.CopyPackage(33615)] = 216;
            timerDisposed[SelectionType.CopyPackage(33560)] = 217;
            timerDisposed[SelectionType.CopyPackage(33573)] = 218;
            timerDisposed[SelectionType.CopyPackage(33596)] = 219;
            timerDisposed[SelectionType.CopyPackage(33628)] = 220;
            timerDisposed[SelectionType.CopyPackage(32580)] = 221;
            // This final entry has value 222, giving 223 assignments in total. The dictionary's
            // Count is at most 217, because one key receives seven of those assignments. It would
            // be lower still if CopyPackage returned equal strings for any other pair of
            // arguments.
            timerDisposed[SelectionType.CopyPackage(33641)] = 222;
        }
    }
}
