/*
 * Builds two string-to-integer lookup tables, stored in the fields currentFilter and
 * addressLength. Each numeric id is turned into a string key by ActionDictionary.FindView, and
 * that key is mapped to a position number from 0 to 222. Each builder first allocates a new
 * Dictionary and stores it in its field, then fills it with indexer assignments. A key that
 * appears more than once therefore keeps the number from its last line, so line order only matters
 * for such repeats. Both tables come from the same id sequence except at position 140, where each
 * table uses a different id, so one key can resolve differently in each. Neither method reads the
 * other's field; FindView is the only thing they share.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using System.Collections.Generic;

    internal partial class ViewInfo : DeploymentCollection
    {
        /// <summary>
        /// Has no access modifier, so it is private to ViewInfo and callable only from code in this
        /// partial class. It rebuilds currentFilter from scratch on every call. It makes 223
        /// indexer assignments with values 0 through 222, each pairing one FindView result with a
        /// literal index. Because the indexer adds or replaces and never rejects a repeat, the
        /// final dictionary can hold fewer than 223 entries. A lookup returns the literal written
        /// on the last line that produced that key.
        /// </summary>
        static void ClearBuilder()
        {
            // The new dictionary replaces the previous one in the field before any entry exists.
            // Code that reads currentFilter while the fill is running sees only the entries added
            // so far. If any FindView call throws, or returns null, the indexer stops the method
            // there, and the field keeps a partly filled table. The default string comparer is
            // ordinal and case-sensitive, so keys that differ only in letter case count as
            // separate entries.
            currentFilter = new Dictionary<string, int>();
            // Worked lookup: after this line, currentFilter[ActionDictionary.FindView(30750)]
            // yields 0, unless a later line produces the same key and overwrites it. The index
            // comes from the literal on each line, not from the line's position. Moving, adding or
            // removing lines does not renumber the others, so every literal must be kept correct
            // by hand.
            currentFilter[ActionDictionary.FindView(30750)] = 0;
            currentFilter[ActionDictionary.FindView(30761)] = 1;
            currentFilter[ActionDictionary.FindView(30774)] = 2;
            currentFilter[ActionDictionary.FindView(30791)] = 3;
            currentFilter[ActionDictionary.FindView(30812)] = 4;
            currentFilter[ActionDictionary.FindView(30825)] = 5;
            currentFilter[ActionDictionary.FindView(30840)] = 6;
            // The id here does not follow the ascending run of its neighbours, and that is
            // harmless. Only the pairing of id and literal matters. Lines can be written in any
            // order without changing the result, unless two of them produce the same key; then the
            // one that runs later wins.
            currentFilter[ActionDictionary.FindView(31614)] = 7;
            currentFilter[ActionDictionary.FindView(30880)] = 8;
            currentFilter[ActionDictionary.FindView(30899)] = 9;
            currentFilter[ActionDictionary.FindView(30920)] = 10;
            currentFilter[ActionDictionary.FindView(30937)] = 11;
            currentFilter[ActionDictionary.FindView(30946)] = 12;
            currentFilter[ActionDictionary.FindView(30957)] = 13;
            currentFilter[ActionDictionary.FindView(30970)] = 14;
            currentFilter[ActionDictionary.FindView(30983)] = 15;
            currentFilter[ActionDictionary.FindView(30994)] = 16;
            currentFilter[ActionDictionary.FindView(31003)] = 17;
            currentFilter[ActionDictionary.FindView(31010)] = 18;
            currentFilter[ActionDictionary.FindView(31017)] = 19;
            currentFilter[ActionDictionary.FindView(31028)] = 20;
            currentFilter[ActionDictionary.FindView(31037)] = 21;
            currentFilter[ActionDictionary.FindView(31046)] = 22;
            currentFilter[ActionDictionary.FindView(31053)] = 23;
            currentFilter[ActionDictionary.FindView(31064)] = 24;
            currentFilter[ActionDictionary.FindView(31075)] = 25;
            currentFilter[ActionDictionary.FindView(31084)] = 26;
            currentFilter[ActionDictionary.FindView(31095)] = 27;
            currentFilter[ActionDictionary.FindView(31114)] = 28;
            currentFilter[ActionDictionary.FindView(31123)] = 29;
            currentFilter[ActionDictionary.FindView(31134)] = 30;
            currentFilter[ActionDictionary.FindView(31149)] = 31;
            currentFilter[ActionDictionary.FindView(31166)] = 32;
            // From here the ids step evenly. That spacing has no effect on the table, because each
            // line is an independent key and value assignment with no arithmetic between lines.
            currentFilter[ActionDictionary.FindView(31171)] = 33;
            currentFilter[ActionDictionary.FindView(31174)] = 34;
            currentFilter[ActionDictionary.FindView(31177)] = 35;
            currentFilter[ActionDictionary.FindView(31180)] = 36;
            currentFilter[ActionDictionary.FindView(31183)] = 37;
            currentFilter[ActionDictionary.FindView(31186)] = 38;
            currentFilter[ActionDictionary.FindView(31189)] = 39;
            // A much smaller id sits among large ones. FindView is called the same way for it, and
            // its result gets index 40 like any other entry. Nothing in this method checks that
            // ids fall in any range.
            currentFilter[ActionDictionary.FindView(166)] = 40;
            currentFilter[ActionDictionary.FindView(31192)] = 41;
            currentFilter[ActionDictionary.FindView(31195)] = 42;
            currentFilter[ActionDictionary.FindView(31198)] = 43;
            currentFilter[ActionDictionary.FindView(31201)] = 44;
            currentFilter[ActionDictionary.FindView(31204)] = 45;
            currentFilter[ActionDictionary.FindView(31207)] = 46;
            currentFilter[ActionDictionary.FindView(31210)] = 47;
            currentFilter[ActionDictionary.FindView(31213)] = 48;
            currentFilter[ActionDictionary.FindView(31216)] = 49;
            currentFilter[ActionDictionary.FindView(31219)] = 50;
            currentFilter[ActionDictionary.FindView(31222)] = 51;
            currentFilter[ActionDictionary.FindView(31225)] = 52;
            currentFilter[ActionDictionary.FindView(31228)] = 53;
            // Like index 40, index 54 uses a small id. Nothing here checks that FindView results
            // are non-empty or distinct. Validity is left entirely to FindView and the Dictionary
            // indexer.
            currentFilter[ActionDictionary.FindView(163)] = 54;
            currentFilter[ActionDictionary.FindView(31231)] = 55;
            // Index 56 uses an id lower than those around it. The ids in this stretch are not
            // ordered, so finding a key's index means reading each line rather than assuming any
            // order.
            currentFilter[ActionDictionary.FindView(30680)] = 56;
            currentFilter[ActionDictionary.FindView(31234)] = 57;
            currentFilter[ActionDictionary.FindView(31237)] = 58;
            currentFilter[ActionDictionary.FindView(31240)] = 59;
            currentFilter[ActionDictionary.FindView(31263)] = 60;
            currentFilter[ActionDictionary.FindView(31282)] = 61;
            currentFilter[ActionDictionary.FindView(31307)] = 62;
            currentFilter[ActionDictionary.FindView(31330)] = 63;
            currentFilter[ActionDictionary.FindView(32036)] = 64;
            currentFilter[ActionDictionary.FindView(31370)] = 65;
            currentFilter[ActionDictionary.FindView(31373)] = 66;
            currentFilter[ActionDictionary.FindView(30689)] = 67;
            currentFilter[ActionDictionary.FindView(31376)] = 68;
            currentFilter[ActionDictionary.FindView(31379)] = 69;
            currentFilter[ActionDictionary.FindView(31382)] = 70;
            currentFilter[ActionDictionary.FindView(31385)] = 71;
            currentFilter[ActionDictionary.FindView(30698)] = 72;
            currentFilter[ActionDictionary.FindView(31388)] = 73;
            currentFilter[ActionDictionary.FindView(31391)] = 74;
            currentFilter[ActionDictionary.FindView(31394)] = 75;
            currentFilter[ActionDictionary.FindView(30686)] = 76;
            currentFilter[ActionDictionary.FindView(30683)] = 77;
            currentFilter[ActionDictionary.FindView(31397)] = 78;
            currentFilter[ActionDictionary.FindView(31400)] = 79;
            currentFilter[ActionDictionary.FindView(31403)] = 80;
            currentFilter[ActionDictionary.FindView(31406)] = 81;
            currentFilter[ActionDictionary.FindView(31409)] = 82;
            currentFilter[ActionDictionary.FindView(31412)] = 83;
            currentFilter[ActionDictionary.FindView(31415)] = 84;
            currentFilter[ActionDictionary.FindView(31418)] = 85;
            currentFilter[ActionDictionary.FindView(30692)] = 86;
            currentFilter[ActionDictionary.FindView(31421)] = 87;
            currentFilter[ActionDictionary.FindView(31424)] = 88;
            currentFilter[ActionDictionary.FindView(30695)] = 89;
            currentFilter[ActionDictionary.FindView(31427)] = 90;
            currentFilter[ActionDictionary.FindView(31430)] = 91;
            currentFilter[ActionDictionary.FindView(31449)] = 92;
            currentFilter[ActionDictionary.FindView(31456)] = 93;
            currentFilter[ActionDictionary.FindView(31477)] = 94;
            // First of seven assignments for the key from FindView(31848). The others use indexes
            // 97, 109, 111, 112, 117 and 125. Each replaces the value the one before stored.
            // Trace: 95, then 97, 109, 111, 112, 117, and finally 125, which is what a lookup of
            // that key returns once the method ends.
            currentFilter[ActionDictionary.FindView(31848)] = 95;
            // Index 96 uses the largest id in the method. Its result is stored the same way; how
            // large the id is has no effect here.
            currentFilter[ActionDictionary.FindView(37822)] = 96;
            // Second assignment to the FindView(31848) key. It replaces 95 with 97, so unless
            // another key maps to 95, no entry holds the value 95 after the method returns.
            currentFilter[ActionDictionary.FindView(31848)] = 97;
            currentFilter[ActionDictionary.FindView(31861)] = 98;
            currentFilter[ActionDictionary.FindView(31569)] = 99;
            currentFilter[ActionDictionary.FindView(31890)] = 100;
            currentFilter[ActionDictionary.FindView(31971)] = 101;
            currentFilter[ActionDictionary.FindView(31768)] = 102;
            currentFilter[ActionDictionary.FindView(31781)] = 103;
            currentFilter[ActionDictionary.FindView(32058)] = 104;
            currentFilter[ActionDictionary.FindView(31988)] = 105;
            currentFilter[ActionDictionary.FindView(33082)] = 106;
            currentFilter[ActionDictionary.FindView(31689)] = 107;
            currentFilter[ActionDictionary.FindView(32290)] = 108;
            // Third assignment to the repeated key, replacing 97 with 109. Anyone counting entries
            // should expect Count to fall one short of the lines for each repeat like this.
            currentFilter[ActionDictionary.FindView(31848)] = 109;
            currentFilter[ActionDictionary.FindView(33195)] = 110;
            // Fourth and fifth assignments to the same key, here and on the next line, store 111
            // and then 112. The value 111 is replaced before any other code line in this method
            // runs.
            currentFilter[ActionDictionary.FindView(31848)] = 111;
            currentFilter[ActionDictionary.FindView(31848)] = 112;
            currentFilter[ActionDictionary.FindView(31351)] = 113;
            currentFilter[ActionDictionary.FindView(30859)] = 114;
            currentFilter[ActionDictionary.FindView(31637)] = 115;
            currentFilter[ActionDictionary.FindView(31915)] = 116;
            // Sixth assignment to the repeated key, replacing 112 with 117. One more assignment to
            // it follows, so the value stored here does not last.
            currentFilter[ActionDictionary.FindView(31848)] = 117;
            currentFilter[ActionDictionary.FindView(31755)] = 118;
            currentFilter[ActionDictionary.FindView(32223)] = 119;
            currentFilter[ActionDictionary.FindView(32079)] = 120;
            currentFilter[ActionDictionary.FindView(32443)] = 121;
            currentFilter[ActionDictionary.FindView(33547)] = 122;
            currentFilter[ActionDictionary.FindView(31716)] = 123;
            currentFilter[ActionDictionary.FindView(32368)] = 124;
            // Last assignment to the FindView(31848) key. It fixes its final value at 125, the
            // value every later lookup of that key sees. Adding another line for this id below
            // this one would change that result.
            currentFilter[ActionDictionary.FindView(31848)] = 125;
            currentFilter[ActionDictionary.FindView(33660)] = 126;
            currentFilter[ActionDictionary.FindView(33176)] = 127;
            currentFilter[ActionDictionary.FindView(31498)] = 128;
            currentFilter[ActionDictionary.FindView(31519)] = 129;
            currentFilter[ActionDictionary.FindView(31528)] = 130;
            currentFilter[ActionDictionary.FindView(31597)] = 131;
            currentFilter[ActionDictionary.FindView(31562)] = 132;
            currentFilter[ActionDictionary.FindView(32548)] = 133;
            currentFilter[ActionDictionary.FindView(31582)] = 134;
            currentFilter[ActionDictionary.FindView(32133)] = 135;
            currentFilter[ActionDictionary.FindView(32724)] = 136;
            currentFilter[ActionDictionary.FindView(32241)] = 137;
            currentFilter[ActionDictionary.FindView(31662)] = 138;
            currentFilter[ActionDictionary.FindView(32417)] = 139;
            // Index 140 comes from id 32662 in this table. The matching line in UncheckResource
            // uses a different id, which is why the two tables can disagree at this position.
            currentFilter[ActionDictionary.FindView(32662)] = 140;
            currentFilter[ActionDictionary.FindView(32641)] = 141;
            currentFilter[ActionDictionary.FindView(32090)] = 142;
            currentFilter[ActionDictionary.FindView(32567)] = 143;
            currentFilter[ActionDictionary.FindView(32484)] = 144;
            currentFilter[ActionDictionary.FindView(32618)] = 145;
            currentFilter[ActionDictionary.FindView(32697)] = 146;
            currentFilter[ActionDictionary.FindView(32047)] = 147;
            currentFilter[ActionDictionary.FindView(32438)] = 148;
            currentFilter[ActionDictionary.FindView(31829)] = 149;
            currentFilter[ActionDictionary.FindView(31800)] = 150;
            currentFilter[ActionDictionary.FindView(32159)] = 151;
            currentFilter[ActionDictionary.FindView(32394)] = 152;
            currentFilter[ActionDictionary.FindView(32295)] = 153;
            currentFilter[ActionDictionary.FindView(31942)] = 154;
            currentFilter[ActionDictionary.FindView(32514)] = 155;
            currentFilter[ActionDictionary.FindView(32469)] = 156;
            currentFilter[ActionDictionary.FindView(32591)] = 157;
            currentFilter[ActionDictionary.FindView(32011)] = 158;
            currentFilter[ActionDictionary.FindView(32798)] = 159;
            currentFilter[ActionDictionary.FindView(32743)] = 160;
            currentFilter[ActionDictionary.FindView(32756)] = 161;
            currentFilter[ActionDictionary.FindView(32822)] = 162;
            currentFilter[ActionDictionary.FindView(32779)] = 163;
            currentFilter[ActionDictionary.FindView(32811)] = 164;
            // The ids in this stretch jump around without order, while the indexes keep counting
            // up by one per line. Finding the id for a given index means reading the literal on
            // the matching line.
            currentFilter[ActionDictionary.FindView(32236)] = 165;
            currentFilter[ActionDictionary.FindView(32835)] = 166;
            currentFilter[ActionDictionary.FindView(32907)] = 167;
            currentFilter[ActionDictionary.FindView(32852)] = 168;
            currentFilter[ActionDictionary.FindView(32865)] = 169;
            currentFilter[ActionDictionary.FindView(32888)] = 170;
            currentFilter[ActionDictionary.FindView(32975)] = 171;
            currentFilter[ActionDictionary.FindView(32920)] = 172;
            currentFilter[ActionDictionary.FindView(32933)] = 173;
            currentFilter[ActionDictionary.FindView(32956)] = 174;
            currentFilter[ActionDictionary.FindView(32462)] = 175;
            currentFilter[ActionDictionary.FindView(32988)] = 176;
            currentFilter[ActionDictionary.FindView(33056)] = 177;
            currentFilter[ActionDictionary.FindView(33001)] = 178;
            currentFilter[ActionDictionary.FindView(33014)] = 179;
            currentFilter[ActionDictionary.FindView(33069)] = 180;
            currentFilter[ActionDictionary.FindView(33037)] = 181;
            currentFilter[ActionDictionary.FindView(32680)] = 182;
            currentFilter[ActionDictionary.FindView(32277)] = 183;
            currentFilter[ActionDictionary.FindView(33150)] = 184;
            currentFilter[ActionDictionary.FindView(33095)] = 185;
            currentFilter[ActionDictionary.FindView(33108)] = 186;
            currentFilter[ActionDictionary.FindView(33131)] = 187;
            currentFilter[ActionDictionary.FindView(33163)] = 188;
            currentFilter[ActionDictionary.FindView(32503)] = 189;
            currentFilter[ActionDictionary.FindView(32373)] = 190;
            currentFilter[ActionDictionary.FindView(33263)] = 191;
            currentFilter[ActionDictionary.FindView(33208)] = 192;
            currentFilter[ActionDictionary.FindView(33221)] = 193;
            currentFilter[ActionDictionary.FindView(33287)] = 194;
            currentFilter[ActionDictionary.FindView(33244)] = 195;
            currentFilter[ActionDictionary.FindView(33276)] = 196;
            currentFilter[ActionDictionary.FindView(32320)] = 197;
            currentFilter[ActionDictionary.FindView(33300)] = 198;
            currentFilter[ActionDictionary.FindView(33372)] = 199;
            currentFilter[ActionDictionary.FindView(33317)] = 200;
            currentFilter[ActionDictionary.FindView(33330)] = 201;
            currentFilter[ActionDictionary.FindView(33353)] = 202;
            currentFilter[ActionDictionary.FindView(33440)] = 203;
            currentFilter[ActionDictionary.FindView(33385)] = 204;
            currentFilter[ActionDictionary.FindView(33398)] = 205;
            currentFilter[ActionDictionary.FindView(33421)] = 206;
            currentFilter[ActionDictionary.FindView(32673)] = 207;
            currentFilter[ActionDictionary.FindView(33453)] = 208;
            currentFilter[ActionDictionary.FindView(33521)] = 209;
            currentFilter[ActionDictionary.FindView(33466)] = 210;
            currentFilter[ActionDictionary.FindView(33479)] = 211;
            currentFilter[ActionDictionary.FindView(33534)] = 212;
            currentFilter[ActionDictionary.FindView(33502)] = 213;
            currentFilter[ActionDictionary.FindView(32535)] = 214;
            currentFilter[ActionDictionary.FindView(32355)] = 215;
            currentFilter[ActionDictionary.FindView(33615)] = 216;
            currentFilter[ActionDictionary.FindView(33560)] = 217;
            currentFilter[ActionDictionary.FindView(33573)] = 218;
            currentFilter[ActionDictionary.FindView(33596)] = 219;
            currentFilter[ActionDictionary.FindView(33628)] = 220;
            currentFilter[ActionDictionary.FindView(32580)] = 221;
            // Final entry, giving the highest index, 222. No further entries are added after this,
            // so the table stays as filled here until ClearBuilder runs again and replaces the
            // whole dictionary.
            currentFilter[ActionDictionary.FindView(33641)] = 222;
        }

        /// <summary>
        /// Rebuilds addressLength the same way ClearBuilder rebuilds currentFilter: a fresh
        /// dictionary, then 223 indexer assignments with values 0 through 222 from FindView keys.
        /// It does not read or change currentFilter. Every line matches ClearBuilder except index
        /// 140, which uses id 30957 instead of 32662. That id already appears at index 13, so its
        /// key ends up with 140.
        /// </summary>
        private static void UncheckResource()
        {
            // Stored in the field before filling, as in ClearBuilder. A throw from FindView or a
            // null key partway through leaves addressLength holding only the entries added before
            // the failure, and any previous table is already gone.
            addressLength = new Dictionary<string, int>();
            // Worked lookup: addressLength[ActionDictionary.FindView(30750)] yields 0, the same
            // value currentFilter gives for that key. The two tables agree for every key except
            // those touched by the position-140 difference.
            addressLength[ActionDictionary.FindView(30750)] = 0;
            addressLength[ActionDictionary.FindView(30761)] = 1;
            addressLength[ActionDictionary.FindView(30774)] = 2;
            addressLength[ActionDictionary.FindView(30791)] = 3;
            addressLength[ActionDictionary.FindView(30812)] = 4;
            addressLength[ActionDictionary.FindView(30825)] = 5;
            addressLength[ActionDictionary.FindView(30840)] = 6;
            addressLength[ActionDictionary.FindView(31614)] = 7;
            addressLength[ActionDictionary.FindView(30880)] = 8;
            addressLength[ActionDictionary.FindView(30899)] = 9;
            addressLength[ActionDictionary.FindView(30920)] = 10;
            addressLength[ActionDictionary.FindView(30937)] = 11;
            addressLength[ActionDictionary.FindView(30946)] = 12;
            // The key from FindView(30957) gets 13 here, but it is reassigned to 140 further down.
            // After the method, a lookup of this key returns 140, not 13, and the value 13 is left
            // with no key from this method holding it.
            addressLength[ActionDictionary.FindView(30957)] = 13;
            addressLength[ActionDictionary.FindView(30970)] = 14;
            addressLength[ActionDictionary.FindView(30983)] = 15;
            addressLength[ActionDictionary.FindView(30994)] = 16;
            addressLength[ActionDictionary.FindView(31003)] = 17;
            addressLength[ActionDictionary.FindView(31010)] = 18;
            addressLength[ActionDictionary.FindView(31017)] = 19;
            addressLength[ActionDictionary.FindView(31028)] = 20;
            addressLength[ActionDictionary.FindView(31037)] = 21;
            addressLength[ActionDictionary.FindView(31046)] = 22;
            addressLength[ActionDictionary.FindView(31053)] = 23;
            addressLength[ActionDictionary.FindView(31064)] = 24;
            addressLength[ActionDictionary.FindView(31075)] = 25;
            addressLength[ActionDictionary.FindView(31084)] = 26;
            addressLength[ActionDictionary.FindView(31095)] = 27;
            addressLength[ActionDictionary.FindView(31114)] = 28;
            addressLength[ActionDictionary.FindView(31123)] = 29;
            addressLength[ActionDictionary.FindView(31134)] = 30;
            addressLength[ActionDictionary.FindView(31149)] = 31;
            addressLength[ActionDictionary.FindView(31166)] = 32;
            addressLength[ActionDictionary.FindView(31171)] = 33;
            addressLength[ActionDictionary.FindView(31174)] = 34;
            addressLength[ActionDictionary.FindView(31177)] = 35;
            addressLength[ActionDictionary.FindView(31180)] = 36;
            addressLength[ActionDictionary.FindView(31183)] = 37;
            addressLength[ActionDictionary.FindView(31186)] = 38;
            addressLength[ActionDictionary.FindView(31189)] = 39;
            // As in ClearBuilder, index 40 uses a small id, and FindView handles it the same way.
            addressLength[ActionDictionary.FindView(166)] = 40;
            addressLength[ActionDictionary.FindView(31192)] = 41;
            addressLength[ActionDictionary.FindView(31195)] = 42;
            addressLength[ActionDictionary.FindView(31198)] = 43;
            addressLength[ActionDictionary.FindView(31201)] = 44;
            addressLength[ActionDictionary.FindView(31204)] = 45;
            addressLength[ActionDictionary.FindView(31207)] = 46;
            addressLength[ActionDictionary.FindView(31210)] = 47;
            addressLength[ActionDictionary.FindView(31213)] = 48;
            addressLength[ActionDictionary.FindView(31216)] = 49;
            addressLength[ActionDictionary.FindView(31219)] = 50;
            addressLength[ActionDictionary.FindView(31222)] = 51;
            addressLength[ActionDictionary.FindView(31225)] = 52;
            addressLength[ActionDictionary.FindView(31228)] = 53;
            addressLength[ActionDictionary.FindView(163)] = 54;
            addressLength[ActionDictionary.FindView(31231)] = 55;
            // Like its counterpart in ClearBuilder, index 56 comes from an id outside the run
            // around it. Each literal stands on its own, so reordering these lines changes nothing
            // unless a key repeats.
            addressLength[ActionDictionary.FindView(30680)] = 56;
            addressLength[ActionDictionary.FindView(31234)] = 57;
            addressLength[ActionDictionary.FindView(31237)] = 58;
            addressLength[ActionDictionary.FindView(31240)] = 59;
            addressLength[ActionDictionary.FindView(31263)] = 60;
            addressLength[ActionDictionary.FindView(31282)] = 61;
            addressLength[ActionDictionary.FindView(31307)] = 62;
            addressLength[ActionDictionary.FindView(31330)] = 63;
            addressLength[ActionDictionary.FindView(32036)] = 64;
            addressLength[ActionDictionary.FindView(31370)] = 65;
            addressLength[ActionDictionary.FindView(31373)] = 66;
            addressLength[ActionDictionary.FindView(30689)] = 67;
            addressLength[ActionDictionary.FindView(31376)] = 68;
            addressLength[ActionDictionary.FindView(31379)] = 69;
            addressLength[ActionDictionary.FindView(31382)] = 70;
            addressLength[ActionDictionary.FindView(31385)] = 71;
            addressLength[ActionDictionary.FindView(30698)] = 72;
            addressLength[ActionDictionary.FindView(31388)] = 73;
            addressLength[ActionDictionary.FindView(31391)] = 74;
            addressLength[ActionDictionary.FindView(31394)] = 75;
            addressLength[ActionDictionary.FindView(30686)] = 76;
            addressLength[ActionDictionary.FindView(30683)] = 77;
            addressLength[ActionDictionary.FindView(31397)] = 78;
            addressLength[ActionDictionary.FindView(31400)] = 79;
            addressLength[ActionDictionary.FindView(31403)] = 80;
            addressLength[ActionDictionary.FindView(31406)] = 81;
            addressLength[ActionDictionary.FindView(31409)] = 82;
            addressLength[ActionDictionary.FindView(31412)] = 83;
            addressLength[ActionDictionary.FindView(31415)] = 84;
            addressLength[ActionDictionary.FindView(31418)] = 85;
            addressLength[ActionDictionary.FindView(30692)] = 86;
            addressLength[ActionDictionary.FindView(31421)] = 87;
            addressLength[ActionDictionary.FindView(31424)] = 88;
            addressLength[ActionDictionary.FindView(30695)] = 89;
            addressLength[ActionDictionary.FindView(31427)] = 90;
            addressLength[ActionDictionary.FindView(31430)] = 91;
            addressLength[ActionDictionary.FindView(31449)] = 92;
            addressLength[ActionDictionary.FindView(31456)] = 93;
            addressLength[ActionDictionary.FindView(31477)] = 94;
            // First of seven assignments to the FindView(31848) key in this table, at indexes 95,
            // 97, 109, 111, 112, 117 and 125. As in currentFilter, the last one, 125, is what a
            // lookup returns.
            addressLength[ActionDictionary.FindView(31848)] = 95;
            addressLength[ActionDictionary.FindView(37822)] = 96;
            addressLength[ActionDictionary.FindView(31848)] = 97;
            addressLength[ActionDictionary.FindView(31861)] = 98;
            addressLength[ActionDictionary.FindView(31569)] = 99;
            addressLength[ActionDictionary.FindView(31890)] = 100;
            addressLength[ActionDictionary.FindView(31971)] = 101;
            addressLength[ActionDictionary.FindView(31768)] = 102;
            addressLength[ActionDictionary.FindView(31781)] = 103;
            addressLength[ActionDictionary.FindView(32058)] = 104;
            addressLength[ActionDictionary.FindView(31988)] = 105;
            addressLength[ActionDictionary.FindView(33082)] = 106;
            addressLength[ActionDictionary.FindView(31689)] = 107;
            addressLength[ActionDictionary.FindView(32290)] = 108;
            // Third assignment to the repeated key, replacing 97 with 109. Each such repeat leaves
            // the dictionary's Count one below the number of lines written.
            addressLength[ActionDictionary.FindView(31848)] = 109;
            addressLength[ActionDictionary.FindView(33195)] = 110;
            addressLength[ActionDictionary.FindView(31848)] = 111;
            addressLength[ActionDictionary.FindView(31848)] = 112;
            addressLength[ActionDictionary.FindView(31351)] = 113;
            addressLength[ActionDictionary.FindView(30859)] = 114;
            addressLength[ActionDictionary.FindView(31637)] = 115;
            addressLength[ActionDictionary.FindView(31915)] = 116;
            addressLength[ActionDictionary.FindView(31848)] = 117;
            addressLength[ActionDictionary.FindView(31755)] = 118;
            addressLength[ActionDictionary.FindView(32223)] = 119;
            addressLength[ActionDictionary.FindView(32079)] = 120;
            addressLength[ActionDictionary.FindView(32443)] = 121;
            addressLength[ActionDictionary.FindView(33547)] = 122;
            addressLength[ActionDictionary.FindView(31716)] = 123;
            addressLength[ActionDictionary.FindView(32368)] = 124;
            // Final assignment to the FindView(31848) key, giving it 125 in addressLength as well.
            // For this key both tables agree.
            addressLength[ActionDictionary.FindView(31848)] = 125;
            addressLength[ActionDictionary.FindView(33660)] = 126;
            addressLength[ActionDictionary.FindView(33176)] = 127;
            addressLength[ActionDictionary.FindView(31498)] = 128;
            addressLength[ActionDictionary.FindView(31519)] = 129;
            addressLength[ActionDictionary.FindView(31528)] = 130;
            addressLength[ActionDictionary.FindView(31597)] = 131;
            addressLength[ActionDictionary.FindView(31562)] = 132;
            addressLength[ActionDictionary.FindView(32548)] = 133;
            addressLength[ActionDictionary.FindView(31582)] = 134;
            addressLength[ActionDictionary.FindView(32133)] = 135;
            addressLength[ActionDictionary.FindView(32724)] = 136;
            addressLength[ActionDictionary.FindView(32241)] = 137;
            addressLength[ActionDictionary.FindView(31662)] = 138;
            addressLength[ActionDictionary.FindView(32417)] = 139;
            // The id here repeats the one used at index 13. This assignment moves that key's value
            // from 13 to 140. No line in this method uses 32662, so unless FindView returns the
            // same string for another id, the key ClearBuilder stores at 140 is absent here.
            // Reading it through the indexer throws KeyNotFoundException, and TryGetValue returns
            // false.
            addressLength[ActionDictionary.FindView(30957)] = 140;
            // From here on, each line again uses the same id and index as ClearBuilder. Keys built
            // from these ids resolve to the same numbers in both tables.
            addressLength[ActionDictionary.FindView(32641)] = 141;
            addressLength[ActionDictionary.FindView(32090)] = 142;
            addressLength[ActionDictionary.FindView(32567)] = 143;
            addressLength[ActionDictionary.FindView(32484)] = 144;
            addressLength[ActionDictionary.FindView(32618)] = 145;
            addressLength[ActionDictionary.FindView(32697)] = 146;
            addressLength[ActionDictionary.FindView(32047)] = 147;
            addressLength[ActionDictionary.FindView(32438)] = 148;
            addressLength[ActionDictionary.FindView(31829)] = 149;
            addressLength[ActionDictionary.FindView(31800)] = 150;
            addressLength[ActionDictionary.FindView(32159)] = 151;
            addressLength[ActionDictionary.FindView(32394)] = 152;
            addressLength[ActionDictionary.FindView(32295)] = 153;
            addressLength[ActionDictionary.FindView(31942)] = 154;
            addressLength[ActionDictionary.FindView(32514)] = 155;
            addressLength[ActionDictionary.FindView(32469)] = 156;
            addressLength[ActionDictionary.FindView(32591)] = 157;
            addressLength[ActionDictionary.FindView(32011)] = 158;
            addressLength[ActionDictionary.FindView(32798)] = 159;
            addressLength[ActionDictionary.FindView(32743)] = 160;
            addressLength[ActionDictionary.FindView(32756)] = 161;
            addressLength[ActionDictionary.FindView(32822)] = 162;
            addressLength[ActionDictionary.FindView(32779)] = 163;
            addressLength[ActionDictionary.FindView(32811)] = 164;
            addressLength[ActionDictionary.FindView(32236)] = 165;
            addressLength[ActionDictionary.FindView(32835)] = 166;
            addressLength[ActionDictionary.FindView(32907)] = 167;
            addressLength[ActionDictionary.FindView(32852)] = 168;
            addressLength[ActionDictionary.FindView(32865)] = 169;
            addressLength[ActionDictionary.FindView(32888)] = 170;
            addressLength[ActionDictionary.FindView(32975)] = 171;
            addressLength[ActionDictionary.FindView(32920)] = 172;
            addressLength[ActionDictionary.FindView(32933)] = 173;
            addressLength[ActionDictionary.FindView(32956)] = 174;
            addressLength[ActionDictionary.FindView(32462)] = 175;
            addressLength[ActionDictionary.FindView(32988)] = 176;
            addressLength[ActionDictionary.FindView(33056)] = 177;
            addressLength[ActionDictionary.FindView(33001)] = 178;
            addressLength[ActionDictionary.FindView(33014)] = 179;
            addressLength[ActionDictionary.FindView(33069)] = 180;
            addressLength[ActionDictionary.FindView(33037)] = 181;
            addressLength[ActionDictionary.FindView(32680)] = 182;
            addressLength[ActionDictionary.FindView(32277)] = 183;
            addressLength[ActionDictionary.FindView(33150)] = 184;
            addressLength[ActionDictionary.FindView(33095)] = 185;
            addressLength[ActionDictionary.FindView(33108)] = 186;
            addressLength[ActionDictionary.FindView(33131)] = 187;
            addressLength[ActionDictionary.FindView(33163)] = 188;
            addressLength[ActionDictionary.FindView(32503)] = 189;
            addressLength[ActionDictionary.FindView(32373)] = 190;
            // In this stretch the indexes match ClearBuilder line for line. A change made to one
            // table's ids has to be copied to the other by hand to keep them in step.
            addressLength[ActionDictionary.FindView(33263)] = 191;
            addressLength[ActionDictionary.FindView(33208)] = 192;
            addressLength[ActionDictionary.FindView(33221)] = 193;
            addressLength[ActionDictionary.FindView(33287)] = 194;
            addressLength[ActionDictionary.FindView(33244)] = 195;
            addressLength[ActionDictionary.FindView(33276)] = 196;
            addressLength[ActionDictionary.FindView(32320)] = 197;
            addressLength[ActionDictionary.FindView(33300)] = 198;
            addressLength[ActionDictionary.FindView(33372)] = 199;
            addressLength[ActionDictionary.FindView(33317)] = 200;
            addressLength[ActionDictionary.FindView(33330)] = 201;
            addressLength[ActionDictionary.FindView(33353)] = 202;
            addressLength[ActionDictionary.FindView(33440)] = 203;
            addressLength[ActionDictionary.FindView(33385)] = 204;
            addressLength[ActionDictionary.FindView(33398)] = 205;
            addressLength[ActionDictionary.FindView(33421)] = 206;
            addressLength[ActionDictionary.FindView(32673)] = 207;
            addressLength[ActionDictionary.FindView(33453)] = 208;
            addressLength[ActionDictionary.FindView(33521)] = 209;
            addressLength[ActionDictionary.FindView(33466)] = 210;
            addressLength[ActionDictionary.FindView(33479)] = 211;
            addressLength[ActionDictionary.FindView(33534)] = 212;
            addressLength[ActionDictionary.FindView(33502)] = 213;
            addressLength[ActionDictionary.FindView(32535)] = 214;
            addressLength[ActionDictionary.FindView(32355)] = 215;
            addressLength[ActionDictionary.FindView(33615)] = 216;
            addressLength[ActionDictionary.FindView(33560)] = 217;
            addressLength[ActionDictionary.FindView(33573)] = 218;
            addressLength[ActionDictionary.FindView(33596)] = 219;
            addressLength[ActionDictionary.FindView(33628)] = 220;
            addressLength[ActionDictionary.FindView(32580)] = 221;
            // Last entry, index 222. It finishes addressLength, which stays as built until
            // UncheckResource runs again and replaces it with a new dictionary.
            addressLength[ActionDictionary.FindView(33641)] = 222;
        }
    }
}
