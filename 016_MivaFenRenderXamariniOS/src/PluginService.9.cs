/*
 * Builds a static lookup table that turns strings produced by DiskCollection.ToggleOptions into
 * small integer codes from 0 to 222. The single method replaces the shared static field urlHeader
 * with a fresh dictionary and fills it in one pass. Each entry pairs the string for one numeric
 * argument with the position of that line in the sequence. Other members of the partial
 * PluginService class are expected to read urlHeader after this method has run. Until then the
 * field holds whatever it held before, possibly nothing.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System;
    using System.Collections.Generic;

    partial class PluginService : DirectoryResolver
    {
        /// <summary>
        /// Rebuilds urlHeader from scratch on every call by assigning a new dictionary rather than
        /// clearing the old one. Code that kept a reference to the earlier instance keeps seeing
        /// the old contents, while later reads of the field see only the new table. The method
        /// takes no input and returns nothing. Its whole effect is this static field, so call order
        /// matters: run it before any lookup against urlHeader, or those lookups find the previous
        /// table or a null field.
        /// </summary>
        private static void DisposeSolution()
        {
            // The dictionary is created without a comparer, so string keys are matched with the
            // default ordinal, case-sensitive equality. A lookup succeeds only when the caller's
            // string matches the ToggleOptions result exactly, character for character.
            urlHeader = new Dictionary<String, Int32>();
            // Every entry is written through the indexer rather than Add. A repeated key therefore
            // replaces the earlier value instead of throwing. A null key from ToggleOptions would
            // still throw ArgumentNullException, since Dictionary rejects null keys.
            urlHeader[DiskCollection.ToggleOptions(30750)] = 0;
            urlHeader[DiskCollection.ToggleOptions(30761)] = 1;
            urlHeader[DiskCollection.ToggleOptions(30774)] = 2;
            urlHeader[DiskCollection.ToggleOptions(30791)] = 3;
            urlHeader[DiskCollection.ToggleOptions(30812)] = 4;
            urlHeader[DiskCollection.ToggleOptions(30825)] = 5;
            urlHeader[DiskCollection.ToggleOptions(30840)] = 6;
            // The integer argument passed to ToggleOptions only selects which string becomes the
            // key. The stored value is the running position in this list, not the argument. Here
            // the argument 31614 appears between 30840 and 30880, yet the value is simply 7, the
            // next number after 6.
            urlHeader[DiskCollection.ToggleOptions(31614)] = 7;
            urlHeader[DiskCollection.ToggleOptions(30880)] = 8;
            urlHeader[DiskCollection.ToggleOptions(30899)] = 9;
            urlHeader[DiskCollection.ToggleOptions(30920)] = 10;
            urlHeader[DiskCollection.ToggleOptions(30937)] = 11;
            urlHeader[DiskCollection.ToggleOptions(30946)] = 12;
            urlHeader[DiskCollection.ToggleOptions(30957)] = 13;
            urlHeader[DiskCollection.ToggleOptions(30970)] = 14;
            urlHeader[DiskCollection.ToggleOptions(30983)] = 15;
            urlHeader[DiskCollection.ToggleOptions(30994)] = 16;
            urlHeader[DiskCollection.ToggleOptions(31003)] = 17;
            urlHeader[DiskCollection.ToggleOptions(31010)] = 18;
            urlHeader[DiskCollection.ToggleOptions(31017)] = 19;
            urlHeader[DiskCollection.ToggleOptions(31028)] = 20;
            urlHeader[DiskCollection.ToggleOptions(31037)] = 21;
            urlHeader[DiskCollection.ToggleOptions(31046)] = 22;
            urlHeader[DiskCollection.ToggleOptions(31053)] = 23;
            urlHeader[DiskCollection.ToggleOptions(31064)] = 24;
            urlHeader[DiskCollection.ToggleOptions(31075)] = 25;
            urlHeader[DiskCollection.ToggleOptions(31084)] = 26;
            urlHeader[DiskCollection.ToggleOptions(31095)] = 27;
            urlHeader[DiskCollection.ToggleOptions(31114)] = 28;
            urlHeader[DiskCollection.ToggleOptions(31123)] = 29;
            urlHeader[DiskCollection.ToggleOptions(31134)] = 30;
            urlHeader[DiskCollection.ToggleOptions(31149)] = 31;
            urlHeader[DiskCollection.ToggleOptions(31166)] = 32;
            // From about here the arguments rise in steps of 3 (31171, 31174, 31177, ...) while
            // the values keep counting up by one. Inserting a line in the middle shifts nothing
            // automatically. Each value is a literal, so codes that callers depend on stay fixed
            // only as long as these literals are left as they are.
            urlHeader[DiskCollection.ToggleOptions(31171)] = 33;
            urlHeader[DiskCollection.ToggleOptions(31174)] = 34;
            urlHeader[DiskCollection.ToggleOptions(31177)] = 35;
            urlHeader[DiskCollection.ToggleOptions(31180)] = 36;
            urlHeader[DiskCollection.ToggleOptions(31183)] = 37;
            urlHeader[DiskCollection.ToggleOptions(31186)] = 38;
            urlHeader[DiskCollection.ToggleOptions(31189)] = 39;
            // An argument far below its neighbours (166 here, 163 further down) still yields an
            // ordinary key. The value 40 follows 39 regardless of where the argument falls.
            urlHeader[DiskCollection.ToggleOptions(166)] = 40;
            urlHeader[DiskCollection.ToggleOptions(31192)] = 41;
            urlHeader[DiskCollection.ToggleOptions(31195)] = 42;
            urlHeader[DiskCollection.ToggleOptions(31198)] = 43;
            urlHeader[DiskCollection.ToggleOptions(31201)] = 44;
            urlHeader[DiskCollection.ToggleOptions(31204)] = 45;
            urlHeader[DiskCollection.ToggleOptions(31207)] = 46;
            urlHeader[DiskCollection.ToggleOptions(31210)] = 47;
            urlHeader[DiskCollection.ToggleOptions(31213)] = 48;
            urlHeader[DiskCollection.ToggleOptions(31216)] = 49;
            urlHeader[DiskCollection.ToggleOptions(31219)] = 50;
            urlHeader[DiskCollection.ToggleOptions(31222)] = 51;
            urlHeader[DiskCollection.ToggleOptions(31225)] = 52;
            urlHeader[DiskCollection.ToggleOptions(31228)] = 53;
            urlHeader[DiskCollection.ToggleOptions(163)] = 54;
            urlHeader[DiskCollection.ToggleOptions(31231)] = 55;
            urlHeader[DiskCollection.ToggleOptions(30680)] = 56;
            urlHeader[DiskCollection.ToggleOptions(31234)] = 57;
            urlHeader[DiskCollection.ToggleOptions(31237)] = 58;
            urlHeader[DiskCollection.ToggleOptions(31240)] = 59;
            urlHeader[DiskCollection.ToggleOptions(31263)] = 60;
            urlHeader[DiskCollection.ToggleOptions(31282)] = 61;
            urlHeader[DiskCollection.ToggleOptions(31307)] = 62;
            urlHeader[DiskCollection.ToggleOptions(31330)] = 63;
            urlHeader[DiskCollection.ToggleOptions(32036)] = 64;
            urlHeader[DiskCollection.ToggleOptions(31370)] = 65;
            urlHeader[DiskCollection.ToggleOptions(31373)] = 66;
            urlHeader[DiskCollection.ToggleOptions(30689)] = 67;
            urlHeader[DiskCollection.ToggleOptions(31376)] = 68;
            urlHeader[DiskCollection.ToggleOptions(31379)] = 69;
            urlHeader[DiskCollection.ToggleOptions(31382)] = 70;
            urlHeader[DiskCollection.ToggleOptions(31385)] = 71;
            urlHeader[DiskCollection.ToggleOptions(30698)] = 72;
            urlHeader[DiskCollection.ToggleOptions(31388)] = 73;
            urlHeader[DiskCollection.ToggleOptions(31391)] = 74;
            urlHeader[DiskCollection.ToggleOptions(31394)] = 75;
            urlHeader[DiskCollection.ToggleOptions(30686)] = 76;
            urlHeader[DiskCollection.ToggleOptions(30683)] = 77;
            urlHeader[DiskCollection.ToggleOptions(31397)] = 78;
            urlHeader[DiskCollection.ToggleOptions(31400)] = 79;
            urlHeader[DiskCollection.ToggleOptions(31403)] = 80;
            urlHeader[DiskCollection.ToggleOptions(31406)] = 81;
            urlHeader[DiskCollection.ToggleOptions(31409)] = 82;
            urlHeader[DiskCollection.ToggleOptions(31412)] = 83;
            urlHeader[DiskCollection.ToggleOptions(31415)] = 84;
            urlHeader[DiskCollection.ToggleOptions(31418)] = 85;
            urlHeader[DiskCollection.ToggleOptions(30692)] = 86;
            urlHeader[DiskCollection.ToggleOptions(31421)] = 87;
            urlHeader[DiskCollection.ToggleOptions(31424)] = 88;
            urlHeader[DiskCollection.ToggleOptions(30695)] = 89;
            urlHeader[DiskCollection.ToggleOptions(31427)] = 90;
            urlHeader[DiskCollection.ToggleOptions(31430)] = 91;
            urlHeader[DiskCollection.ToggleOptions(31449)] = 92;
            urlHeader[DiskCollection.ToggleOptions(31456)] = 93;
            urlHeader[DiskCollection.ToggleOptions(31477)] = 94;
            // ToggleOptions(31848) first appears here with value 95. The same argument returns at
            // values 97, 109, 111, 112, 117 and 125. If ToggleOptions returns equal strings for
            // equal arguments, each later write overwrites this one through the indexer.
            urlHeader[DiskCollection.ToggleOptions(31848)] = 95;
            urlHeader[DiskCollection.ToggleOptions(37822)] = 96;
            // Second write for argument 31848, now with value 97. Tracing the indexer semantics,
            // the value stored under that key moves 95 → 97 → 109 → 111 → 112 → 117 → 125.
            urlHeader[DiskCollection.ToggleOptions(31848)] = 97;
            urlHeader[DiskCollection.ToggleOptions(31861)] = 98;
            urlHeader[DiskCollection.ToggleOptions(31569)] = 99;
            urlHeader[DiskCollection.ToggleOptions(31890)] = 100;
            urlHeader[DiskCollection.ToggleOptions(31971)] = 101;
            urlHeader[DiskCollection.ToggleOptions(31768)] = 102;
            urlHeader[DiskCollection.ToggleOptions(31781)] = 103;
            urlHeader[DiskCollection.ToggleOptions(32058)] = 104;
            urlHeader[DiskCollection.ToggleOptions(31988)] = 105;
            urlHeader[DiskCollection.ToggleOptions(33082)] = 106;
            urlHeader[DiskCollection.ToggleOptions(31689)] = 107;
            urlHeader[DiskCollection.ToggleOptions(32290)] = 108;
            // Third write for 31848, replacing the stored value with 109.
            urlHeader[DiskCollection.ToggleOptions(31848)] = 109;
            urlHeader[DiskCollection.ToggleOptions(33195)] = 110;
            urlHeader[DiskCollection.ToggleOptions(31848)] = 111;
            // Two consecutive writes for 31848 (111, then 112) leave 112 stored until the next
            // repeat below.
            urlHeader[DiskCollection.ToggleOptions(31848)] = 112;
            urlHeader[DiskCollection.ToggleOptions(31351)] = 113;
            urlHeader[DiskCollection.ToggleOptions(30859)] = 114;
            urlHeader[DiskCollection.ToggleOptions(31637)] = 115;
            urlHeader[DiskCollection.ToggleOptions(31915)] = 116;
            // Another write for 31848, setting 117. Because the entries run top to bottom, only
            // the last assignment for a given key decides what a later lookup returns.
            urlHeader[DiskCollection.ToggleOptions(31848)] = 117;
            urlHeader[DiskCollection.ToggleOptions(31755)] = 118;
            urlHeader[DiskCollection.ToggleOptions(32223)] = 119;
            urlHeader[DiskCollection.ToggleOptions(32079)] = 120;
            urlHeader[DiskCollection.ToggleOptions(32443)] = 121;
            urlHeader[DiskCollection.ToggleOptions(33547)] = 122;
            urlHeader[DiskCollection.ToggleOptions(31716)] = 123;
            urlHeader[DiskCollection.ToggleOptions(32368)] = 124;
            // Last write for argument 31848. Under the overwrite rule, a lookup of that string
            // after the method finishes yields 125, not 95 or any of the values in between. With
            // seven writes to one key, the table holds at most 217 distinct entries even though
            // 223 assignments are made.
            urlHeader[DiskCollection.ToggleOptions(31848)] = 125;
            urlHeader[DiskCollection.ToggleOptions(33660)] = 126;
            urlHeader[DiskCollection.ToggleOptions(33176)] = 127;
            urlHeader[DiskCollection.ToggleOptions(31498)] = 128;
            urlHeader[DiskCollection.ToggleOptions(31519)] = 129;
            urlHeader[DiskCollection.ToggleOptions(31528)] = 130;
            urlHeader[DiskCollection.ToggleOptions(31597)] = 131;
            urlHeader[DiskCollection.ToggleOptions(31562)] = 132;
            urlHeader[DiskCollection.ToggleOptions(32548)] = 133;
            urlHeader[DiskCollection.ToggleOptions(31582)] = 134;
            urlHeader[DiskCollection.ToggleOptions(32133)] = 135;
            urlHeader[DiskCollection.ToggleOptions(32724)] = 136;
            urlHeader[DiskCollection.ToggleOptions(32241)] = 137;
            urlHeader[DiskCollection.ToggleOptions(31662)] = 138;
            urlHeader[DiskCollection.ToggleOptions(32417)] = 139;
            urlHeader[DiskCollection.ToggleOptions(32662)] = 140;
            urlHeader[DiskCollection.ToggleOptions(32641)] = 141;
            urlHeader[DiskCollection.ToggleOptions(32090)] = 142;
            urlHeader[DiskCollection.ToggleOptions(32567)] = 143;
            urlHeader[DiskCollection.ToggleOptions(32484)] = 144;
            urlHeader[DiskCollection.ToggleOptions(32618)] = 145;
            urlHeader[DiskCollection.ToggleOptions(32697)] = 146;
            urlHeader[DiskCollection.ToggleOptions(32047)] = 147;
            // Values past 140 follow the same pattern: one line per code, no gaps in the value
            // sequence, arguments in no particular order. A key is found by the string it
            // produces, so the order of lines affects only which value wins when a key repeats.
            urlHeader[DiskCollection.ToggleOptions(32438)] = 148;
            urlHeader[DiskCollection.ToggleOptions(31829)] = 149;
            urlHeader[DiskCollection.ToggleOptions(31800)] = 150;
            urlHeader[DiskCollection.ToggleOptions(32159)] = 151;
            urlHeader[DiskCollection.ToggleOptions(32394)] = 152;
            urlHeader[DiskCollection.ToggleOptions(32295)] = 153;
            urlHeader[DiskCollection.ToggleOptions(31942)] = 154;
            urlHeader[DiskCollection.ToggleOptions(32514)] = 155;
            urlHeader[DiskCollection.ToggleOptions(32469)] = 156;
            urlHeader[DiskCollection.ToggleOptions(32591)] = 157;
            urlHeader[DiskCollection.ToggleOptions(32011)] = 158;
            urlHeader[DiskCollection.ToggleOptions(32798)] = 159;
            urlHeader[DiskCollection.ToggleOptions(32743)] = 160;
            urlHeader[DiskCollection.ToggleOptions(32756)] = 161;
            urlHeader[DiskCollection.ToggleOptions(32822)] = 162;
            urlHeader[DiskCollection.ToggleOptions(32779)] = 163;
            urlHeader[DiskCollection.ToggleOptions(32811)] = 164;
            urlHeader[DiskCollection.ToggleOptions(32236)] = 165;
            urlHeader[DiskCollection.ToggleOptions(32835)] = 166;
            urlHeader[DiskCollection.ToggleOptions(32907)] = 167;
            urlHeader[DiskCollection.ToggleOptions(32852)] = 168;
            urlHeader[DiskCollection.ToggleOptions(32865)] = 169;
            urlHeader[DiskCollection.ToggleOptions(32888)] = 170;
            urlHeader[DiskCollection.ToggleOptions(32975)] = 171;
            urlHeader[DiskCollection.ToggleOptions(32920)] = 172;
            urlHeader[DiskCollection.ToggleOptions(32933)] = 173;
            urlHeader[DiskCollection.ToggleOptions(32956)] = 174;
            urlHeader[DiskCollection.ToggleOptions(32462)] = 175;
            urlHeader[DiskCollection.ToggleOptions(32988)] = 176;
            urlHeader[DiskCollection.ToggleOptions(33056)] = 177;
            urlHeader[DiskCollection.ToggleOptions(33001)] = 178;
            urlHeader[DiskCollection.ToggleOptions(33014)] = 179;
            urlHeader[DiskCollection.ToggleOptions(33069)] = 180;
            urlHeader[DiskCollection.ToggleOptions(33037)] = 181;
            urlHeader[DiskCollection.ToggleOptions(32680)] = 182;
            urlHeader[DiskCollection.ToggleOptions(32277)] = 183;
            urlHeader[DiskCollection.ToggleOptions(33150)] = 184;
            urlHeader[DiskCollection.ToggleOptions(33095)] = 185;
            urlHeader[DiskCollection.ToggleOptions(33108)] = 186;
            urlHeader[DiskCollection.ToggleOptions(33131)] = 187;
            urlHeader[DiskCollection.ToggleOptions(33163)] = 188;
            urlHeader[DiskCollection.ToggleOptions(32503)] = 189;
            urlHeader[DiskCollection.ToggleOptions(32373)] = 190;
            urlHeader[DiskCollection.ToggleOptions(33263)] = 191;
            urlHeader[DiskCollection.ToggleOptions(33208)] = 192;
            urlHeader[DiskCollection.ToggleOptions(33221)] = 193;
            urlHeader[DiskCollection.ToggleOptions(33287)] = 194;
            urlHeader[DiskCollection.ToggleOptions(33244)] = 195;
            urlHeader[DiskCollection.ToggleOptions(33276)] = 196;
            urlHeader[DiskCollection.ToggleOptions(32320)] = 197;
            urlHeader[DiskCollection.ToggleOptions(33300)] = 198;
            urlHeader[DiskCollection.ToggleOptions(33372)] = 199;
            urlHeader[DiskCollection.ToggleOptions(33317)] = 200;
            urlHeader[DiskCollection.ToggleOptions(33330)] = 201;
            urlHeader[DiskCollection.ToggleOptions(33353)] = 202;
            urlHeader[DiskCollection.ToggleOptions(33440)] = 203;
            urlHeader[DiskCollection.ToggleOptions(33385)] = 204;
            urlHeader[DiskCollection.ToggleOptions(33398)] = 205;
            urlHeader[DiskCollection.ToggleOptions(33421)] = 206;
            urlHeader[DiskCollection.ToggleOptions(32673)] = 207;
            urlHeader[DiskCollection.ToggleOptions(33453)] = 208;
            urlHeader[DiskCollection.ToggleOptions(33521)] = 209;
            urlHeader[DiskCollection.ToggleOptions(33466)] = 210;
            urlHeader[DiskCollection.ToggleOptions(33479)] = 211;
            urlHeader[DiskCollection.ToggleOptions(33534)] = 212;
            urlHeader[DiskCollection.ToggleOptions(33502)] = 213;
            urlHeader[DiskCollection.ToggleOptions(32535)] = 214;
            urlHeader[DiskCollection.ToggleOptions(32355)] = 215;
            urlHeader[DiskCollection.ToggleOptions(33615)] = 216;
            urlHeader[DiskCollection.ToggleOptions(33560)] = 217;
            urlHeader[DiskCollection.ToggleOptions(33573)] = 218;
            urlHeader[DiskCollection.ToggleOptions(33596)] = 219;
            urlHeader[DiskCollection.ToggleOptions(33628)] = 220;
            urlHeader[DiskCollection.ToggleOptions(32580)] = 221;
            // Final entry, value 222, so the largest code any lookup can return is 222 and the
            // smallest is 0. A string that matches none of the keys is absent, so a plain indexer
            // read of it throws KeyNotFoundException, while TryGetValue returns false.
            urlHeader[DiskCollection.ToggleOptions(33641)] = 222;
        }
    }
}
