/*
 * Builds a static string-to-number lookup table in the shared field addressToken. Each key is a
 * string returned by PageConverter.PublishPlugin for a fixed argument, and each value is a literal
 * from 0 to 222. EnablePath must run before any code reads addressToken, because the field is only
 * filled here. Two arguments are used more than once, so later assignments replace earlier ones.
 * The table therefore ends with fewer entries than it has statements.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using System.Collections.Generic;

    internal partial class ReferenceAttribute : NodeTable
    {
        /// <summary>
        /// Rebuilds the whole table on each call and keeps nothing from a previous run. There are
        /// 223 assignment statements, with values 0 to 222 in statement order. The argument 31848
        /// appears seven times and 30957 twice, so at most 216 distinct keys remain. There are
        /// fewer if PublishPlugin returns equal strings for different arguments. Each value is
        /// written as a literal. Moving a statement does not change the value its key gets, except
        /// for a repeated key, where the statement that runs last decides the result.
        /// </summary>
        private static void EnablePath()
        {
            // A new dictionary is assigned to the field before any entry is added. Code that reads
            // addressToken while this method is still running sees a partly filled table, so
            // lookups belong after EnablePath returns. The default string comparer is used, so
            // lookups match keys exactly and are case-sensitive. Any reference to the old
            // dictionary taken before this call keeps pointing at the old contents.
            addressToken = new Dictionary<string, int>();
            // Entries are written with the indexer rather than Add. A key that is already present
            // gets its value replaced instead of raising an exception, which is what lets the
            // repeated arguments further down run without error. A null key would still make the
            // indexer throw ArgumentNullException.
            addressToken[PageConverter.PublishPlugin(30750)] = 0;
            addressToken[PageConverter.PublishPlugin(30761)] = 1;
            addressToken[PageConverter.PublishPlugin(30774)] = 2;
            addressToken[PageConverter.PublishPlugin(30791)] = 3;
            addressToken[PageConverter.PublishPlugin(30812)] = 4;
            addressToken[PageConverter.PublishPlugin(30825)] = 5;
            addressToken[PageConverter.PublishPlugin(30840)] = 6;
            // The argument here is out of the rising order used by its neighbours. The table is
            // keyed by the returned string, not by the argument, so the order of arguments has no
            // effect on lookups.
            addressToken[PageConverter.PublishPlugin(31614)] = 7;
            addressToken[PageConverter.PublishPlugin(30880)] = 8;
            addressToken[PageConverter.PublishPlugin(30899)] = 9;
            addressToken[PageConverter.PublishPlugin(30920)] = 10;
            addressToken[PageConverter.PublishPlugin(30937)] = 11;
            addressToken[PageConverter.PublishPlugin(30946)] = 12;
            // The argument 30957 first maps to 13 here. It is used again at value 140 further
            // down, and that later write replaces this one. After the method finishes, this key
            // holds 140 and no key holds 13.
            addressToken[PageConverter.PublishPlugin(30957)] = 13;
            addressToken[PageConverter.PublishPlugin(30970)] = 14;
            addressToken[PageConverter.PublishPlugin(30983)] = 15;
            addressToken[PageConverter.PublishPlugin(30994)] = 16;
            addressToken[PageConverter.PublishPlugin(31003)] = 17;
            addressToken[PageConverter.PublishPlugin(31010)] = 18;
            addressToken[PageConverter.PublishPlugin(31017)] = 19;
            addressToken[PageConverter.PublishPlugin(31028)] = 20;
            addressToken[PageConverter.PublishPlugin(31037)] = 21;
            addressToken[PageConverter.PublishPlugin(31046)] = 22;
            addressToken[PageConverter.PublishPlugin(31053)] = 23;
            addressToken[PageConverter.PublishPlugin(31064)] = 24;
            addressToken[PageConverter.PublishPlugin(31075)] = 25;
            addressToken[PageConverter.PublishPlugin(31084)] = 26;
            addressToken[PageConverter.PublishPlugin(31095)] = 27;
            addressToken[PageConverter.PublishPlugin(31114)] = 28;
            addressToken[PageConverter.PublishPlugin(31123)] = 29;
            addressToken[PageConverter.PublishPlugin(31134)] = 30;
            addressToken[PageConverter.PublishPlugin(31149)] = 31;
            addressToken[PageConverter.PublishPlugin(31166)] = 32;
            // The run of values 33 to 55 uses arguments that climb steadily from 31171 to 31231.
            // The small arguments 166 and 163 are mixed in at values 40 and 54.
            addressToken[PageConverter.PublishPlugin(31171)] = 33;
            addressToken[PageConverter.PublishPlugin(31174)] = 34;
            addressToken[PageConverter.PublishPlugin(31177)] = 35;
            addressToken[PageConverter.PublishPlugin(31180)] = 36;
            addressToken[PageConverter.PublishPlugin(31183)] = 37;
            addressToken[PageConverter.PublishPlugin(31186)] = 38;
            addressToken[PageConverter.PublishPlugin(31189)] = 39;
            // The argument 166 is far below the rest of this run and gives value 40. It is listed
            // only once, so its entry is not replaced later.
            addressToken[PageConverter.PublishPlugin(166)] = 40;
            addressToken[PageConverter.PublishPlugin(31192)] = 41;
            addressToken[PageConverter.PublishPlugin(31195)] = 42;
            addressToken[PageConverter.PublishPlugin(31198)] = 43;
            addressToken[PageConverter.PublishPlugin(31201)] = 44;
            addressToken[PageConverter.PublishPlugin(31204)] = 45;
            addressToken[PageConverter.PublishPlugin(31207)] = 46;
            addressToken[PageConverter.PublishPlugin(31210)] = 47;
            addressToken[PageConverter.PublishPlugin(31213)] = 48;
            addressToken[PageConverter.PublishPlugin(31216)] = 49;
            addressToken[PageConverter.PublishPlugin(31219)] = 50;
            addressToken[PageConverter.PublishPlugin(31222)] = 51;
            addressToken[PageConverter.PublishPlugin(31225)] = 52;
            addressToken[PageConverter.PublishPlugin(31228)] = 53;
            // The argument 163 gives value 54 and appears only once in the method.
            addressToken[PageConverter.PublishPlugin(163)] = 54;
            addressToken[PageConverter.PublishPlugin(31231)] = 55;
            addressToken[PageConverter.PublishPlugin(30680)] = 56;
            addressToken[PageConverter.PublishPlugin(31234)] = 57;
            addressToken[PageConverter.PublishPlugin(31237)] = 58;
            addressToken[PageConverter.PublishPlugin(31240)] = 59;
            addressToken[PageConverter.PublishPlugin(31263)] = 60;
            addressToken[PageConverter.PublishPlugin(31282)] = 61;
            addressToken[PageConverter.PublishPlugin(31307)] = 62;
            addressToken[PageConverter.PublishPlugin(31330)] = 63;
            addressToken[PageConverter.PublishPlugin(32036)] = 64;
            addressToken[PageConverter.PublishPlugin(31370)] = 65;
            addressToken[PageConverter.PublishPlugin(31373)] = 66;
            addressToken[PageConverter.PublishPlugin(30689)] = 67;
            addressToken[PageConverter.PublishPlugin(31376)] = 68;
            addressToken[PageConverter.PublishPlugin(31379)] = 69;
            addressToken[PageConverter.PublishPlugin(31382)] = 70;
            addressToken[PageConverter.PublishPlugin(31385)] = 71;
            addressToken[PageConverter.PublishPlugin(30698)] = 72;
            addressToken[PageConverter.PublishPlugin(31388)] = 73;
            addressToken[PageConverter.PublishPlugin(31391)] = 74;
            addressToken[PageConverter.PublishPlugin(31394)] = 75;
            addressToken[PageConverter.PublishPlugin(30686)] = 76;
            addressToken[PageConverter.PublishPlugin(30683)] = 77;
            addressToken[PageConverter.PublishPlugin(31397)] = 78;
            addressToken[PageConverter.PublishPlugin(31400)] = 79;
            addressToken[PageConverter.PublishPlugin(31403)] = 80;
            addressToken[PageConverter.PublishPlugin(31406)] = 81;
            addressToken[PageConverter.PublishPlugin(31409)] = 82;
            addressToken[PageConverter.PublishPlugin(31412)] = 83;
            addressToken[PageConverter.PublishPlugin(31415)] = 84;
            addressToken[PageConverter.PublishPlugin(31418)] = 85;
            addressToken[PageConverter.PublishPlugin(30692)] = 86;
            addressToken[PageConverter.PublishPlugin(31421)] = 87;
            addressToken[PageConverter.PublishPlugin(31424)] = 88;
            addressToken[PageConverter.PublishPlugin(30695)] = 89;
            addressToken[PageConverter.PublishPlugin(31427)] = 90;
            addressToken[PageConverter.PublishPlugin(31430)] = 91;
            addressToken[PageConverter.PublishPlugin(31449)] = 92;
            addressToken[PageConverter.PublishPlugin(31456)] = 93;
            addressToken[PageConverter.PublishPlugin(31477)] = 94;
            // The argument 31848 first maps to 95 here. The same argument is assigned again for
            // 97, 109, 111, 112, 117 and 125. Only the last write stays, so this key ends at 125,
            // and the values 95, 97, 109, 111, 112 and 117 belong to no key.
            addressToken[PageConverter.PublishPlugin(31848)] = 95;
            // The argument 37822 is the largest in the method. It appears once and maps to 96.
            addressToken[PageConverter.PublishPlugin(37822)] = 96;
            // This is the second write for argument 31848, and it replaces 95 with 97. The value
            // is replaced again further down.
            addressToken[PageConverter.PublishPlugin(31848)] = 97;
            addressToken[PageConverter.PublishPlugin(31861)] = 98;
            addressToken[PageConverter.PublishPlugin(31569)] = 99;
            addressToken[PageConverter.PublishPlugin(31890)] = 100;
            addressToken[PageConverter.PublishPlugin(31971)] = 101;
            addressToken[PageConverter.PublishPlugin(31768)] = 102;
            addressToken[PageConverter.PublishPlugin(31781)] = 103;
            addressToken[PageConverter.PublishPlugin(32058)] = 104;
            addressToken[PageConverter.PublishPlugin(31988)] = 105;
            addressToken[PageConverter.PublishPlugin(33082)] = 106;
            addressToken[PageConverter.PublishPlugin(31689)] = 107;
            addressToken[PageConverter.PublishPlugin(32290)] = 108;
            // This is the third write for argument 31848, setting 109. As with the writes before
            // it, this is an intermediate value that later statements replace.
            addressToken[PageConverter.PublishPlugin(31848)] = 109;
            addressToken[PageConverter.PublishPlugin(33195)] = 110;
            addressToken[PageConverter.PublishPlugin(31848)] = 111;
            // Two writes for argument 31848 run back to back here, 111 and then 112. The first is
            // replaced at once by the second.
            addressToken[PageConverter.PublishPlugin(31848)] = 112;
            addressToken[PageConverter.PublishPlugin(31351)] = 113;
            addressToken[PageConverter.PublishPlugin(30859)] = 114;
            addressToken[PageConverter.PublishPlugin(31637)] = 115;
            addressToken[PageConverter.PublishPlugin(31915)] = 116;
            // Argument 31848 is set to 117 here. The value is still replaced once more further
            // down.
            addressToken[PageConverter.PublishPlugin(31848)] = 117;
            addressToken[PageConverter.PublishPlugin(31755)] = 118;
            addressToken[PageConverter.PublishPlugin(32223)] = 119;
            addressToken[PageConverter.PublishPlugin(32079)] = 120;
            addressToken[PageConverter.PublishPlugin(32443)] = 121;
            addressToken[PageConverter.PublishPlugin(33547)] = 122;
            addressToken[PageConverter.PublishPlugin(31716)] = 123;
            addressToken[PageConverter.PublishPlugin(32368)] = 124;
            // This is the last write for argument 31848, so the final entry for that key is 125.
            addressToken[PageConverter.PublishPlugin(31848)] = 125;
            addressToken[PageConverter.PublishPlugin(33660)] = 126;
            addressToken[PageConverter.PublishPlugin(33176)] = 127;
            addressToken[PageConverter.PublishPlugin(31498)] = 128;
            addressToken[PageConverter.PublishPlugin(31519)] = 129;
            addressToken[PageConverter.PublishPlugin(31528)] = 130;
            addressToken[PageConverter.PublishPlugin(31597)] = 131;
            addressToken[PageConverter.PublishPlugin(31562)] = 132;
            addressToken[PageConverter.PublishPlugin(32548)] = 133;
            addressToken[PageConverter.PublishPlugin(31582)] = 134;
            addressToken[PageConverter.PublishPlugin(32133)] = 135;
            addressToken[PageConverter.PublishPlugin(32724)] = 136;
            addressToken[PageConverter.PublishPlugin(32241)] = 137;
            addressToken[PageConverter.PublishPlugin(31662)] = 138;
            addressToken[PageConverter.PublishPlugin(32417)] = 139;
            // This repeats argument 30957, which first mapped to 13. This write runs later, so the
            // key ends with value 140.
            addressToken[PageConverter.PublishPlugin(30957)] = 140;
            addressToken[PageConverter.PublishPlugin(32641)] = 141;
            addressToken[PageConverter.PublishPlugin(32090)] = 142;
            addressToken[PageConverter.PublishPlugin(32567)] = 143;
            addressToken[PageConverter.PublishPlugin(32484)] = 144;
            addressToken[PageConverter.PublishPlugin(32618)] = 145;
            addressToken[PageConverter.PublishPlugin(32697)] = 146;
            addressToken[PageConverter.PublishPlugin(32047)] = 147;
            addressToken[PageConverter.PublishPlugin(32438)] = 148;
            addressToken[PageConverter.PublishPlugin(31829)] = 149;
            addressToken[PageConverter.PublishPlugin(31800)] = 150;
            addressToken[PageConverter.PublishPlugin(32159)] = 151;
            addressToken[PageConverter.PublishPlugin(32394)] = 152;
            addressToken[PageConverter.PublishPlugin(32295)] = 153;
            addressToken[PageConverter.PublishPlugin(31942)] = 154;
            addressToken[PageConverter.PublishPlugin(32514)] = 155;
            addressToken[PageConverter.PublishPlugin(32469)] = 156;
            addressToken[PageConverter.PublishPlugin(32591)] = 157;
            addressToken[PageConverter.PublishPlugin(32011)] = 158;
            addressToken[PageConverter.PublishPlugin(32798)] = 159;
            addressToken[PageConverter.PublishPlugin(32743)] = 160;
            addressToken[PageConverter.PublishPlugin(32756)] = 161;
            addressToken[PageConverter.PublishPlugin(32822)] = 162;
            addressToken[PageConverter.PublishPlugin(32779)] = 163;
            addressToken[PageConverter.PublishPlugin(32811)] = 164;
            addressToken[PageConverter.PublishPlugin(32236)] = 165;
            addressToken[PageConverter.PublishPlugin(32835)] = 166;
            addressToken[PageConverter.PublishPlugin(32907)] = 167;
            addressToken[PageConverter.PublishPlugin(32852)] = 168;
            addressToken[PageConverter.PublishPlugin(32865)] = 169;
            addressToken[PageConverter.PublishPlugin(32888)] = 170;
            addressToken[PageConverter.PublishPlugin(32975)] = 171;
            addressToken[PageConverter.PublishPlugin(32920)] = 172;
            addressToken[PageConverter.PublishPlugin(32933)] = 173;
            addressToken[PageConverter.PublishPlugin(32956)] = 174;
            // Values in this part continue one per statement, 175 and beyond, with arguments in
            // mixed order. None of these arguments is repeated, so each adds a new key unless
            // PublishPlugin returns a string already used as a key.
            addressToken[PageConverter.PublishPlugin(32462)] = 175;
            addressToken[PageConverter.PublishPlugin(32988)] = 176;
            addressToken[PageConverter.PublishPlugin(33056)] = 177;
            addressToken[PageConverter.PublishPlugin(33001)] = 178;
            addressToken[PageConverter.PublishPlugin(33014)] = 179;
            addressToken[PageConverter.PublishPlugin(33069)] = 180;
            addressToken[PageConverter.PublishPlugin(33037)] = 181;
            addressToken[PageConverter.PublishPlugin(32680)] = 182;
            addressToken[PageConverter.PublishPlugin(32277)] = 183;
            addressToken[PageConverter.PublishPlugin(33150)] = 184;
            addressToken[PageConverter.PublishPlugin(33095)] = 185;
            addressToken[PageConverter.PublishPlugin(33108)] = 186;
            addressToken[PageConverter.PublishPlugin(33131)] = 187;
            addressToken[PageConverter.PublishPlugin(33163)] = 188;
            addressToken[PageConverter.PublishPlugin(32503)] = 189;
            addressToken[PageConverter.PublishPlugin(32373)] = 190;
            addressToken[PageConverter.PublishPlugin(33263)] = 191;
            addressToken[PageConverter.PublishPlugin(33208)] = 192;
            addressToken[PageConverter.PublishPlugin(33221)] = 193;
            addressToken[PageConverter.PublishPlugin(33287)] = 194;
            addressToken[PageConverter.PublishPlugin(33244)] = 195;
            addressToken[PageConverter.PublishPlugin(33276)] = 196;
            addressToken[PageConverter.PublishPlugin(32320)] = 197;
            addressToken[PageConverter.PublishPlugin(33300)] = 198;
            addressToken[PageConverter.PublishPlugin(33372)] = 199;
            addressToken[PageConverter.PublishPlugin(33317)] = 200;
            addressToken[PageConverter.PublishPlugin(33330)] = 201;
            addressToken[PageConverter.PublishPlugin(33353)] = 202;
            addressToken[PageConverter.PublishPlugin(33440)] = 203;
            addressToken[PageConverter.PublishPlugin(33385)] = 204;
            addressToken[PageConverter.PublishPlugin(33398)] = 205;
            addressToken[PageConverter.PublishPlugin(33421)] = 206;
            addressToken[PageConverter.PublishPlugin(32673)] = 207;
            addressToken[PageConverter.PublishPlugin(33453)] = 208;
            addressToken[PageConverter.PublishPlugin(33521)] = 209;
            addressToken[PageConverter.PublishPlugin(33466)] = 210;
            addressToken[PageConverter.PublishPlugin(33479)] = 211;
            addressToken[PageConverter.PublishPlugin(33534)] = 212;
            addressToken[PageConverter.PublishPlugin(33502)] = 213;
            addressToken[PageConverter.PublishPlugin(32535)] = 214;
            addressToken[PageConverter.PublishPlugin(32355)] = 215;
            addressToken[PageConverter.PublishPlugin(33615)] = 216;
            addressToken[PageConverter.PublishPlugin(33560)] = 217;
            addressToken[PageConverter.PublishPlugin(33573)] = 218;
            addressToken[PageConverter.PublishPlugin(33596)] = 219;
            addressToken[PageConverter.PublishPlugin(33628)] = 220;
            addressToken[PageConverter.PublishPlugin(32580)] = 221;
            // The last statement sets value 222, the highest in the table. Because of the
            // overwritten repeats, the values 13, 95, 97, 109, 111, 112 and 117 are left unused.
            addressToken[PageConverter.PublishPlugin(33641)] = 222;
        }
    }
}
