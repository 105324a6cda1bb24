/*
 * Configures ReferenceAttribute, a NodeTable subclass, in two independent parts: an instance
 * constructor that sets two numeric members once the base constructor has run, and a static method
 * that rebuilds the shared currentFont dictionary from scratch. The dictionary maps strings
 * returned by PageConverter.PublishPlugin to integer indexes 0 through 222, one assignment per
 * index, so a string can be turned back into its position in the sequence. The constructor does
 * not call TestDisk, so the dictionary is filled only when that method is invoked, and until then
 * currentFont keeps whatever it held before. Every entry is written through the indexer, so a
 * repeated key takes the later index instead of throwing.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class ReferenceAttribute : NodeTable
    {
        /// <summary>
        /// Runs the NodeTable base constructor first, then assigns the two members, so these values
        /// replace anything the base constructor set for them. The constructor takes no arguments
        /// and both values are fixed literals, so every new instance starts with firstPath at 2048
        /// and ExtractQueue at 256.
        /// </summary>
        internal ReferenceAttribute() : base()
        {
            firstPath = 2048;
            ExtractQueue = 256;
        }

        // initialize the name to index dictionary.
        static void TestDisk()
        {
            // Creates a new dictionary with the default string comparer, which compares keys
            // ordinally and case-sensitively, and stores it in the static currentFont before any
            // entry is added. Because currentFont is static, all ReferenceAttribute instances
            // share one table, and each call to TestDisk discards the previous table rather than
            // adding to it. Code that reads currentFont while this method is still running sees
            // only the entries written so far.
            currentFont = new Dictionary<string, int>();

            // Each line calls PublishPlugin with an integer argument and uses the returned string
            // as the key. The value is the line's position in the sequence, starting at 0 here and
            // rising by one per line to 222 at the end. The indexer is used rather than Add, so if
            // a returned key is already present, its old index is overwritten instead of an
            // ArgumentException being raised; a null key would still throw ArgumentNullException.
            currentFont[PageConverter.PublishPlugin(30750)] = 0;
            currentFont[PageConverter.PublishPlugin(30761)] = 1;
            currentFont[PageConverter.PublishPlugin(30774)] = 2;
            currentFont[PageConverter.PublishPlugin(30791)] = 3;
            currentFont[PageConverter.PublishPlugin(30812)] = 4;
            currentFont[PageConverter.PublishPlugin(30825)] = 5;
            currentFont[PageConverter.PublishPlugin(30840)] = 6;
            // The arguments do not rise with the indexes: index 7 takes 31614, while its
            // neighbours take 30840 and 30880. The index order therefore comes only from the order
            // of these lines, and inserting, removing or reordering a line shifts every later
            // index by one.
            currentFont[PageConverter.PublishPlugin(31614)] = 7;
            currentFont[PageConverter.PublishPlugin(30880)] = 8;
            currentFont[PageConverter.PublishPlugin(30899)] = 9;
            currentFont[PageConverter.PublishPlugin(30920)] = 10;
            currentFont[PageConverter.PublishPlugin(30937)] = 11;
            currentFont[PageConverter.PublishPlugin(30946)] = 12;
            currentFont[PageConverter.PublishPlugin(30957)] = 13;
            currentFont[PageConverter.PublishPlugin(30970)] = 14;
            currentFont[PageConverter.PublishPlugin(30983)] = 15;
            currentFont[PageConverter.PublishPlugin(30994)] = 16;
            currentFont[PageConverter.PublishPlugin(31003)] = 17;
            currentFont[PageConverter.PublishPlugin(31010)] = 18;
            currentFont[PageConverter.PublishPlugin(31017)] = 19;
            currentFont[PageConverter.PublishPlugin(31028)] = 20;
            currentFont[PageConverter.PublishPlugin(31037)] = 21;
            currentFont[PageConverter.PublishPlugin(31046)] = 22;
            currentFont[PageConverter.PublishPlugin(31053)] = 23;
            currentFont[PageConverter.PublishPlugin(31064)] = 24;
            currentFont[PageConverter.PublishPlugin(31075)] = 25;
            currentFont[PageConverter.PublishPlugin(31084)] = 26;
            currentFont[PageConverter.PublishPlugin(31095)] = 27;
            currentFont[PageConverter.PublishPlugin(31114)] = 28;
            currentFont[PageConverter.PublishPlugin(31123)] = 29;
            currentFont[PageConverter.PublishPlugin(31134)] = 30;
            currentFont[PageConverter.PublishPlugin(31149)] = 31;
            currentFont[PageConverter.PublishPlugin(31166)] = 32;
            currentFont[PageConverter.PublishPlugin(31171)] = 33;
            currentFont[PageConverter.PublishPlugin(31174)] = 34;
            currentFont[PageConverter.PublishPlugin(31177)] = 35;
            currentFont[PageConverter.PublishPlugin(31180)] = 36;
            currentFont[PageConverter.PublishPlugin(31183)] = 37;
            currentFont[PageConverter.PublishPlugin(31186)] = 38;
            currentFont[PageConverter.PublishPlugin(31189)] = 39;
            // Index 40 passes a much smaller argument, 166, than the calls around it, as index 54
            // does with 163. Like every other line, the value it gets depends only on its
            // position.
            currentFont[PageConverter.PublishPlugin(166)] = 40;
            currentFont[PageConverter.PublishPlugin(31192)] = 41;
            currentFont[PageConverter.PublishPlugin(31195)] = 42;
            currentFont[PageConverter.PublishPlugin(31198)] = 43;
            currentFont[PageConverter.PublishPlugin(31201)] = 44;
            currentFont[PageConverter.PublishPlugin(31204)] = 45;
            currentFont[PageConverter.PublishPlugin(31207)] = 46;
            currentFont[PageConverter.PublishPlugin(31210)] = 47;
            currentFont[PageConverter.PublishPlugin(31213)] = 48;
            currentFont[PageConverter.PublishPlugin(31216)] = 49;
            currentFont[PageConverter.PublishPlugin(31219)] = 50;
            currentFont[PageConverter.PublishPlugin(31222)] = 51;
            currentFont[PageConverter.PublishPlugin(31225)] = 52;
            currentFont[PageConverter.PublishPlugin(31228)] = 53;
            currentFont[PageConverter.PublishPlugin(163)] = 54;
            currentFont[PageConverter.PublishPlugin(31231)] = 55;
            // Indexes 56, 67, 72, 76, 77, 86 and 89 use arguments between 30680 and 30698,
            // scattered among the larger calls and out of order, which again shows that argument
            // order and index order are unrelated.
            currentFont[PageConverter.PublishPlugin(30680)] = 56;
            currentFont[PageConverter.PublishPlugin(31234)] = 57;
            currentFont[PageConverter.PublishPlugin(31237)] = 58;
            currentFont[PageConverter.PublishPlugin(31240)] = 59;
            currentFont[PageConverter.PublishPlugin(31263)] = 60;
            currentFont[PageConverter.PublishPlugin(31282)] = 61;
            currentFont[PageConverter.PublishPlugin(31307)] = 62;
            currentFont[PageConverter.PublishPlugin(31330)] = 63;
            currentFont[PageConverter.PublishPlugin(32036)] = 64;
            currentFont[PageConverter.PublishPlugin(31370)] = 65;
            currentFont[PageConverter.PublishPlugin(31373)] = 66;
            currentFont[PageConverter.PublishPlugin(30689)] = 67;
            currentFont[PageConverter.PublishPlugin(31376)] = 68;
            currentFont[PageConverter.PublishPlugin(31379)] = 69;
            currentFont[PageConverter.PublishPlugin(31382)] = 70;
            currentFont[PageConverter.PublishPlugin(31385)] = 71;
            currentFont[PageConverter.PublishPlugin(30698)] = 72;
            currentFont[PageConverter.PublishPlugin(31388)] = 73;
            currentFont[PageConverter.PublishPlugin(31391)] = 74;
            currentFont[PageConverter.PublishPlugin(31394)] = 75;
            currentFont[PageConverter.PublishPlugin(30686)] = 76;
            currentFont[PageConverter.PublishPlugin(30683)] = 77;
            currentFont[PageConverter.PublishPlugin(31397)] = 78;
            currentFont[PageConverter.PublishPlugin(31400)] = 79;
            currentFont[PageConverter.PublishPlugin(31403)] = 80;
            currentFont[PageConverter.PublishPlugin(31406)] = 81;
            currentFont[PageConverter.PublishPlugin(31409)] = 82;
            currentFont[PageConverter.PublishPlugin(31412)] = 83;
            currentFont[PageConverter.PublishPlugin(31415)] = 84;
            currentFont[PageConverter.PublishPlugin(31418)] = 85;
            currentFont[PageConverter.PublishPlugin(30692)] = 86;
            currentFont[PageConverter.PublishPlugin(31421)] = 87;
            currentFont[PageConverter.PublishPlugin(31424)] = 88;
            currentFont[PageConverter.PublishPlugin(30695)] = 89;
            currentFont[PageConverter.PublishPlugin(31427)] = 90;
            currentFont[PageConverter.PublishPlugin(31430)] = 91;
            currentFont[PageConverter.PublishPlugin(31449)] = 92;
            currentFont[PageConverter.PublishPlugin(31456)] = 93;
            currentFont[PageConverter.PublishPlugin(31477)] = 94;
            // The argument 31848 first appears here for index 95 and recurs for 97, 109, 111, 112,
            // 117 and 125. If PublishPlugin returns equal strings for equal arguments, each repeat
            // overwrites the previous value. The key then ends up mapped to 125, and no key maps
            // to indexes 95, 97, 109, 111, 112 or 117.
            currentFont[PageConverter.PublishPlugin(31848)] = 95;
            currentFont[PageConverter.PublishPlugin(37822)] = 96;
            // This is the second use of 31848. With an equal key, it replaces the 95 written two
            // lines earlier with 97, and the dictionary's Count does not grow.
            currentFont[PageConverter.PublishPlugin(31848)] = 97;
            currentFont[PageConverter.PublishPlugin(31861)] = 98;
            currentFont[PageConverter.PublishPlugin(31569)] = 99;
            currentFont[PageConverter.PublishPlugin(31890)] = 100;
            currentFont[PageConverter.PublishPlugin(31971)] = 101;
            currentFont[PageConverter.PublishPlugin(31768)] = 102;
            currentFont[PageConverter.PublishPlugin(31781)] = 103;
            currentFont[PageConverter.PublishPlugin(32058)] = 104;
            currentFont[PageConverter.PublishPlugin(31988)] = 105;
            currentFont[PageConverter.PublishPlugin(33082)] = 106;
            currentFont[PageConverter.PublishPlugin(31689)] = 107;
            currentFont[PageConverter.PublishPlugin(32290)] = 108;
            currentFont[PageConverter.PublishPlugin(31848)] = 109;
            currentFont[PageConverter.PublishPlugin(33195)] = 110;
            currentFont[PageConverter.PublishPlugin(31848)] = 111;
            currentFont[PageConverter.PublishPlugin(31848)] = 112;
            currentFont[PageConverter.PublishPlugin(31351)] = 113;
            currentFont[PageConverter.PublishPlugin(30859)] = 114;
            currentFont[PageConverter.PublishPlugin(31637)] = 115;
            currentFont[PageConverter.PublishPlugin(31915)] = 116;
            currentFont[PageConverter.PublishPlugin(31848)] = 117;
            currentFont[PageConverter.PublishPlugin(31755)] = 118;
            currentFont[PageConverter.PublishPlugin(32223)] = 119;
            currentFont[PageConverter.PublishPlugin(32079)] = 120;
            currentFont[PageConverter.PublishPlugin(32443)] = 121;
            currentFont[PageConverter.PublishPlugin(33547)] = 122;
            currentFont[PageConverter.PublishPlugin(31716)] = 123;
            currentFont[PageConverter.PublishPlugin(32368)] = 124;
            // This is the last of the seven 31848 calls. Under equal keys, this 125 is the value
            // that remains once the method finishes.
            currentFont[PageConverter.PublishPlugin(31848)] = 125;
            currentFont[PageConverter.PublishPlugin(33660)] = 126;
            currentFont[PageConverter.PublishPlugin(33176)] = 127;
            currentFont[PageConverter.PublishPlugin(31498)] = 128;
            currentFont[PageConverter.PublishPlugin(31519)] = 129;
            currentFont[PageConverter.PublishPlugin(31528)] = 130;
            currentFont[PageConverter.PublishPlugin(31597)] = 131;
            currentFont[PageConverter.PublishPlugin(31562)] = 132;
            currentFont[PageConverter.PublishPlugin(32548)] = 133;
            currentFont[PageConverter.PublishPlugin(31582)] = 134;
            currentFont[PageConverter.PublishPlugin(32133)] = 135;
            currentFont[PageConverter.PublishPlugin(32724)] = 136;
            currentFont[PageConverter.PublishPlugin(32241)] = 137;
            currentFont[PageConverter.PublishPlugin(31662)] = 138;
            currentFont[PageConverter.PublishPlugin(32417)] = 139;
            // 30957 was already used for index 13. With an equal key, this later assignment
            // replaces 13 with 140, so a lookup on that string yields 140 and nothing maps to 13.
            currentFont[PageConverter.PublishPlugin(30957)] = 140;
            currentFont[PageConverter.PublishPlugin(32641)] = 141;
            currentFont[PageConverter.PublishPlugin(32090)] = 142;
            currentFont[PageConverter.PublishPlugin(32567)] = 143;
            currentFont[PageConverter.PublishPlugin(32484)] = 144;
            currentFont[PageConverter.PublishPlugin(32618)] = 145;
            currentFont[PageConverter.PublishPlugin(32697)] = 146;
            currentFont[PageConverter.PublishPlugin(32047)] = 147;
            currentFont[PageConverter.PublishPlugin(32438)] = 148;
            currentFont[PageConverter.PublishPlugin(31829)] = 149;
            currentFont[PageConverter.PublishPlugin(31800)] = 150;
            currentFont[PageConverter.PublishPlugin(32159)] = 151;
            currentFont[PageConverter.PublishPlugin(32394)] = 152;
            currentFont[PageConverter.PublishPlugin(32295)] = 153;
            currentFont[PageConverter.PublishPlugin(31942)] = 154;
            currentFont[PageConverter.PublishPlugin(32514)] = 155;
            currentFont[PageConverter.PublishPlugin(32469)] = 156;
            currentFont[PageConverter.PublishPlugin(32591)] = 157;
            currentFont[PageConverter.PublishPlugin(32011)] = 158;
            currentFont[PageConverter.PublishPlugin(32798)] = 159;
            currentFont[PageConverter.PublishPlugin(32743)] = 160;
            currentFont[PageConverter.PublishPlugin(32756)] = 161;
            currentFont[PageConverter.PublishPlugin(32822)] = 162;
            currentFont[PageConverter.PublishPlugin(32779)] = 163;
            currentFont[PageConverter.PublishPlugin(32811)] = 164;
            currentFont[PageConverter.PublishPlugin(32236)] = 165;
            currentFont[PageConverter.PublishPlugin(32835)] = 166;
            currentFont[PageConverter.PublishPlugin(32907)] = 167;
            currentFont[PageConverter.PublishPlugin(32852)] = 168;
            currentFont[PageConverter.PublishPlugin(32865)] = 169;
            currentFont[PageConverter.PublishPlugin(32888)] = 170;
            currentFont[PageConverter.PublishPlugin(32975)] = 171;
            currentFont[PageConverter.PublishPlugin(32920)] = 172;
            currentFont[PageConverter.PublishPlugin(32933)] = 173;
            currentFont[PageConverter.PublishPlugin(32956)] = 174;
            currentFont[PageConverter.PublishPlugin(32462)] = 175;
            currentFont[PageConverter.PublishPlugin(32988)] = 176;
            currentFont[PageConverter.PublishPlugin(33056)] = 177;
            currentFont[PageConverter.PublishPlugin(33001)] = 178;
            currentFont[PageConverter.PublishPlugin(33014)] = 179;
            currentFont[PageConverter.PublishPlugin(33069)] = 180;
            currentFont[PageConverter.PublishPlugin(33037)] = 181;
            currentFont[PageConverter.PublishPlugin(32680)] = 182;
            currentFont[PageConverter.PublishPlugin(32277)] = 183;
            currentFont[PageConverter.PublishPlugin(33150)] = 184;
            currentFont[PageConverter.PublishPlugin(33095)] = 185;
            currentFont[PageConverter.PublishPlugin(33108)] = 186;
            currentFont[PageConverter.PublishPlugin(33131)] = 187;
            currentFont[PageConverter.PublishPlugin(33163)] = 188;
            currentFont[PageConverter.PublishPlugin(32503)] = 189;
            currentFont[PageConverter.PublishPlugin(32373)] = 190;
            currentFont[PageConverter.PublishPlugin(33263)] = 191;
            currentFont[PageConverter.PublishPlugin(33208)] = 192;
            currentFont[PageConverter.PublishPlugin(33221)] = 193;
            currentFont[PageConverter.PublishPlugin(33287)] = 194;
            currentFont[PageConverter.PublishPlugin(33244)] = 195;
            currentFont[PageConverter.PublishPlugin(33276)] = 196;
            // The argument 32320 drops back below its neighbours, as several others in this
            // stretch do. The index values are unique by construction, one per line, but whether
            // the keys are unique depends only on what PublishPlugin returns for each argument.
            currentFont[PageConverter.PublishPlugin(32320)] = 197;
            currentFont[PageConverter.PublishPlugin(33300)] = 198;
            currentFont[PageConverter.PublishPlugin(33372)] = 199;
            currentFont[PageConverter.PublishPlugin(33317)] = 200;
            currentFont[PageConverter.PublishPlugin(33330)] = 201;
            currentFont[PageConverter.PublishPlugin(33353)] = 202;
            currentFont[PageConverter.PublishPlugin(33440)] = 203;
            currentFont[PageConverter.PublishPlugin(33385)] = 204;
            currentFont[PageConverter.PublishPlugin(33398)] = 205;
            currentFont[PageConverter.PublishPlugin(33421)] = 206;
            currentFont[PageConverter.PublishPlugin(32673)] = 207;
            currentFont[PageConverter.PublishPlugin(33453)] = 208;
            currentFont[PageConverter.PublishPlugin(33521)] = 209;
            currentFont[PageConverter.PublishPlugin(33466)] = 210;
            currentFont[PageConverter.PublishPlugin(33479)] = 211;
            currentFont[PageConverter.PublishPlugin(33534)] = 212;
            currentFont[PageConverter.PublishPlugin(33502)] = 213;
            currentFont[PageConverter.PublishPlugin(32535)] = 214;
            currentFont[PageConverter.PublishPlugin(32355)] = 215;
            currentFont[PageConverter.PublishPlugin(33615)] = 216;
            currentFont[PageConverter.PublishPlugin(33560)] = 217;
            currentFont[PageConverter.PublishPlugin(33573)] = 218;
            currentFont[PageConverter.PublishPlugin(33596)] = 219;
            currentFont[PageConverter.PublishPlugin(33628)] = 220;
            currentFont[PageConverter.PublishPlugin(32580)] = 221;
            // This is the final entry, index 222. With 223 assignments in all, the dictionary
            // holds at most 223 keys, and fewer whenever calls return repeated strings. Code that
            // expects exactly one key for each index from 0 to 222 must allow for the indexes left
            // without a key by overwritten entries.
            currentFont[PageConverter.PublishPlugin(33641)] = 222;
        }
    }
}
