/*
 * Builds two static lookup tables, addressList and logInitialized, that map strings returned by
 * ActionDictionary.FindView to integers. FormatDirectory fills addressList and ChangeStub fills
 * logInitialized. Both run the same 223 FindView calls in the same order and store the same
 * values, 0 through 222, so the two tables end up with the same pairs. Each method first replaces
 * its field with a new dictionary and then fills it, so calling it again rebuilds that table from
 * scratch. Every entry is stored through the indexer, so a repeated key overwrites the earlier
 * value instead of throwing.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac {
    partial class ViewInfo: DeploymentCollection {

        /// <summary>
        /// Fills addressList. The value for each key is its position in the call sequence: the
        /// first call gets 0, the second 1, and so on up to 222. The values are literals, not a
        /// counter. Inserting or removing a line leaves the numbers below it unchanged, so keeping
        /// them contiguous means renumbering those literals by hand. A string maps to the same
        /// number here as in ChangeStub only while both lists stay identical.
        /// </summary>
        static void FormatDirectory () {
            // The new instance replaces whatever the field held before. Code that kept a reference
            // to the previous dictionary still sees the old contents. The field is assigned before
            // any entry is added. If a FindView call throws partway through, or returns null
            // (which the indexer rejects with ArgumentNullException), the field keeps only the
            // entries added up to that point.
            addressList = new Dictionary<string, int> ();
            // Indexer assignment adds the key when it is absent and replaces the value when it is
            // present. Dictionary.Add would throw ArgumentException on a second occurrence
            // instead. With this form, the last assignment for a given string decides its value.
            addressList [ActionDictionary.FindView(30750)] = 0;
            addressList [ActionDictionary.FindView(30761)] = 1;
            addressList [ActionDictionary.FindView(30774)] = 2;
            addressList [ActionDictionary.FindView(30791)] = 3;
            addressList [ActionDictionary.FindView(30812)] = 4;
            addressList [ActionDictionary.FindView(30825)] = 5;
            addressList [ActionDictionary.FindView(30840)] = 6;
            addressList [ActionDictionary.FindView(31614)] = 7;
            addressList [ActionDictionary.FindView(30880)] = 8;
            addressList [ActionDictionary.FindView(30899)] = 9;
            addressList [ActionDictionary.FindView(30920)] = 10;
            addressList [ActionDictionary.FindView(30937)] = 11;
            addressList [ActionDictionary.FindView(30946)] = 12;
            addressList [ActionDictionary.FindView(30957)] = 13;
            addressList [ActionDictionary.FindView(30970)] = 14;
            addressList [ActionDictionary.FindView(30983)] = 15;
            addressList [ActionDictionary.FindView(30994)] = 16;
            addressList [ActionDictionary.FindView(31003)] = 17;
            addressList [ActionDictionary.FindView(31010)] = 18;
            addressList [ActionDictionary.FindView(31017)] = 19;
            addressList [ActionDictionary.FindView(31028)] = 20;
            addressList [ActionDictionary.FindView(31037)] = 21;
            addressList [ActionDictionary.FindView(31046)] = 22;
            addressList [ActionDictionary.FindView(31053)] = 23;
            addressList [ActionDictionary.FindView(31064)] = 24;
            addressList [ActionDictionary.FindView(31075)] = 25;
            addressList [ActionDictionary.FindView(31084)] = 26;
            addressList [ActionDictionary.FindView(31095)] = 27;
            addressList [ActionDictionary.FindView(31114)] = 28;
            addressList [ActionDictionary.FindView(31123)] = 29;
            addressList [ActionDictionary.FindView(31134)] = 30;
            addressList [ActionDictionary.FindView(31149)] = 31;
            addressList [ActionDictionary.FindView(31166)] = 32;
            addressList [ActionDictionary.FindView(31171)] = 33;
            addressList [ActionDictionary.FindView(31174)] = 34;
            addressList [ActionDictionary.FindView(31177)] = 35;
            addressList [ActionDictionary.FindView(31180)] = 36;
            addressList [ActionDictionary.FindView(31183)] = 37;
            addressList [ActionDictionary.FindView(31186)] = 38;
            addressList [ActionDictionary.FindView(31189)] = 39;
            addressList [ActionDictionary.FindView(166)] = 40;
            addressList [ActionDictionary.FindView(31192)] = 41;
            addressList [ActionDictionary.FindView(31195)] = 42;
            addressList [ActionDictionary.FindView(31198)] = 43;
            addressList [ActionDictionary.FindView(31201)] = 44;
            addressList [ActionDictionary.FindView(31204)] = 45;
            addressList [ActionDictionary.FindView(31207)] = 46;
            addressList [ActionDictionary.FindView(31210)] = 47;
            addressList [ActionDictionary.FindView(31213)] = 48;
            addressList [ActionDictionary.FindView(31216)] = 49;
            addressList [ActionDictionary.FindView(31219)] = 50;
            addressList [ActionDictionary.FindView(31222)] = 51;
            addressList [ActionDictionary.FindView(31225)] = 52;
            addressList [ActionDictionary.FindView(31228)] = 53;
            addressList [ActionDictionary.FindView(163)] = 54;
            addressList [ActionDictionary.FindView(31231)] = 55;
            addressList [ActionDictionary.FindView(30680)] = 56;
            addressList [ActionDictionary.FindView(31234)] = 57;
            addressList [ActionDictionary.FindView(31237)] = 58;
            addressList [ActionDictionary.FindView(31240)] = 59;
            addressList [ActionDictionary.FindView(31263)] = 60;
            addressList [ActionDictionary.FindView(31282)] = 61;
            addressList [ActionDictionary.FindView(31307)] = 62;
            addressList [ActionDictionary.FindView(31330)] = 63;
            addressList [ActionDictionary.FindView(32036)] = 64;
            addressList [ActionDictionary.FindView(31370)] = 65;
            addressList [ActionDictionary.FindView(31373)] = 66;
            addressList [ActionDictionary.FindView(30689)] = 67;
            addressList [ActionDictionary.FindView(31376)] = 68;
            addressList [ActionDictionary.FindView(31379)] = 69;
            addressList [ActionDictionary.FindView(31382)] = 70;
            addressList [ActionDictionary.FindView(31385)] = 71;
            addressList [ActionDictionary.FindView(30698)] = 72;
            addressList [ActionDictionary.FindView(31388)] = 73;
            addressList [ActionDictionary.FindView(31391)] = 74;
            addressList [ActionDictionary.FindView(31394)] = 75;
            addressList [ActionDictionary.FindView(30686)] = 76;
            addressList [ActionDictionary.FindView(30683)] = 77;
            addressList [ActionDictionary.FindView(31397)] = 78;
            addressList [ActionDictionary.FindView(31400)] = 79;
            addressList [ActionDictionary.FindView(31403)] = 80;
            addressList [ActionDictionary.FindView(31406)] = 81;
            addressList [ActionDictionary.FindView(31409)] = 82;
            addressList [ActionDictionary.FindView(31412)] = 83;
            addressList [ActionDictionary.FindView(31415)] = 84;
            addressList [ActionDictionary.FindView(31418)] = 85;
            addressList [ActionDictionary.FindView(30692)] = 86;
            addressList [ActionDictionary.FindView(31421)] = 87;
            addressList [ActionDictionary.FindView(31424)] = 88;
            addressList [ActionDictionary.FindView(30695)] = 89;
            addressList [ActionDictionary.FindView(31427)] = 90;
            addressList [ActionDictionary.FindView(31430)] = 91;
            addressList [ActionDictionary.FindView(31449)] = 92;
            addressList [ActionDictionary.FindView(31456)] = 93;
            addressList [ActionDictionary.FindView(31477)] = 94;
            // This is the first of seven calls with argument 31848, stored with values 95, 97,
            // 109, 111, 112, 117 and 125. If FindView returns the same string for the same
            // argument, each later assignment replaces the previous one. Once the method finishes,
            // that string maps to 125, and no key holds the values 95, 97, 109, 111, 112 or 117.
            addressList [ActionDictionary.FindView(31848)] = 95;
            addressList [ActionDictionary.FindView(37822)] = 96;
            // Same argument as two lines up. Under the same condition, value 95 is replaced by 97
            // here, and 97 is in turn replaced further down.
            addressList [ActionDictionary.FindView(31848)] = 97;
            addressList [ActionDictionary.FindView(31861)] = 98;
            addressList [ActionDictionary.FindView(31569)] = 99;
            addressList [ActionDictionary.FindView(31890)] = 100;
            addressList [ActionDictionary.FindView(31971)] = 101;
            addressList [ActionDictionary.FindView(31768)] = 102;
            addressList [ActionDictionary.FindView(31781)] = 103;
            addressList [ActionDictionary.FindView(32058)] = 104;
            addressList [ActionDictionary.FindView(31988)] = 105;
            addressList [ActionDictionary.FindView(33082)] = 106;
            addressList [ActionDictionary.FindView(31689)] = 107;
            addressList [ActionDictionary.FindView(32290)] = 108;
            // Argument 31848 again, so 109 stands only until the next assignment with that
            // argument two lines below.
            addressList [ActionDictionary.FindView(31848)] = 109;
            addressList [ActionDictionary.FindView(33195)] = 110;
            addressList [ActionDictionary.FindView(31848)] = 111;
            // Third consecutive-range use of 31848 (values 111 and 112 back to back). The earlier
            // of the pair is overwritten immediately by the next line under the same condition.
            addressList [ActionDictionary.FindView(31848)] = 112;
            addressList [ActionDictionary.FindView(31351)] = 113;
            addressList [ActionDictionary.FindView(30859)] = 114;
            addressList [ActionDictionary.FindView(31637)] = 115;
            addressList [ActionDictionary.FindView(31915)] = 116;
            // Argument 31848 once more, with value 117. It is overwritten by the final 31848
            // assignment, which stores 125.
            addressList [ActionDictionary.FindView(31848)] = 117;
            addressList [ActionDictionary.FindView(31755)] = 118;
            addressList [ActionDictionary.FindView(32223)] = 119;
            addressList [ActionDictionary.FindView(32079)] = 120;
            addressList [ActionDictionary.FindView(32443)] = 121;
            addressList [ActionDictionary.FindView(33547)] = 122;
            addressList [ActionDictionary.FindView(31716)] = 123;
            addressList [ActionDictionary.FindView(32368)] = 124;
            // Last assignment with argument 31848. If FindView returns equal strings for equal
            // arguments, 125 is the value the finished table keeps for that string.
            addressList [ActionDictionary.FindView(31848)] = 125;
            addressList [ActionDictionary.FindView(33660)] = 126;
            addressList [ActionDictionary.FindView(33176)] = 127;
            addressList [ActionDictionary.FindView(31498)] = 128;
            addressList [ActionDictionary.FindView(31519)] = 129;
            addressList [ActionDictionary.FindView(31528)] = 130;
            addressList [ActionDictionary.FindView(31597)] = 131;
            addressList [ActionDictionary.FindView(31562)] = 132;
            addressList [ActionDictionary.FindView(32548)] = 133;
            addressList [ActionDictionary.FindView(31582)] = 134;
            addressList [ActionDictionary.FindView(32133)] = 135;
            addressList [ActionDictionary.FindView(32724)] = 136;
            addressList [ActionDictionary.FindView(32241)] = 137;
            addressList [ActionDictionary.FindView(31662)] = 138;
            addressList [ActionDictionary.FindView(32417)] = 139;
            // Argument 30957 was also used near the top, for value 13. Under the same condition
            // this assignment replaces it, so that string ends at 140 and no key holds 13.
            // Together with the six overwritten 31848 entries, that is seven replacements among
            // 223 assignments, so the finished table has at most 216 entries.
            addressList [ActionDictionary.FindView(30957)] = 140;
            addressList [ActionDictionary.FindView(32641)] = 141;
            addressList [ActionDictionary.FindView(32090)] = 142;
            addressList [ActionDictionary.FindView(32567)] = 143;
            addressList [ActionDictionary.FindView(32484)] = 144;
            addressList [ActionDictionary.FindView(32618)] = 145;
            addressList [ActionDictionary.FindView(32697)] = 146;
            addressList [ActionDictionary.FindView(32047)] = 147;
            addressList [ActionDictionary.FindView(32438)] = 148;
            addressList [ActionDictionary.FindView(31829)] = 149;
            addressList [ActionDictionary.FindView(31800)] = 150;
            addressList [ActionDictionary.FindView(32159)] = 151;
            addressList [ActionDictionary.FindView(32394)] = 152;
            addressList [ActionDictionary.FindView(32295)] = 153;
            addressList [ActionDictionary.FindView(31942)] = 154;
            addressList [ActionDictionary.FindView(32514)] = 155;
            addressList [ActionDictionary.FindView(32469)] = 156;
            addressList [ActionDictionary.FindView(32591)] = 157;
            addressList [ActionDictionary.FindView(32011)] = 158;
            addressList [ActionDictionary.FindView(32798)] = 159;
            addressList [ActionDictionary.FindView(32743)] = 160;
            addressList [ActionDictionary.FindView(32756)] = 161;
            addressList [ActionDictionary.FindView(32822)] = 162;
            addressList [ActionDictionary.FindView(32779)] = 163;
            addressList [ActionDictionary.FindView(32811)] = 164;
            addressList [ActionDictionary.FindView(32236)] = 165;
            addressList [ActionDictionary.FindView(32835)] = 166;
            addressList [ActionDictionary.FindView(32907)] = 167;
            addressList [ActionDictionary.FindView(32852)] = 168;
            addressList [ActionDictionary.FindView(32865)] = 169;
            addressList [ActionDictionary.FindView(32888)] = 170;
            addressList [ActionDictionary.FindView(32975)] = 171;
            addressList [ActionDictionary.FindView(32920)] = 172;
            addressList [ActionDictionary.FindView(32933)] = 173;
            addressList [ActionDictionary.FindView(32956)] = 174;
            addressList [ActionDictionary.FindView(32462)] = 175;
            addressList [ActionDictionary.FindView(32988)] = 176;
            addressList [ActionDictionary.FindView(33056)] = 177;
            addressList [ActionDictionary.FindView(33001)] = 178;
            addressList [ActionDictionary.FindView(33014)] = 179;
            addressList [ActionDictionary.FindView(33069)] = 180;
            addressList [ActionDictionary.FindView(33037)] = 181;
            addressList [ActionDictionary.FindView(32680)] = 182;
            addressList [ActionDictionary.FindView(32277)] = 183;
            addressList [ActionDictionary.FindView(33150)] = 184;
            addressList [ActionDictionary.FindView(33095)] = 185;
            addressList [ActionDictionary.FindView(33108)] = 186;
            addressList [ActionDictionary.FindView(33131)] = 187;
            addressList [ActionDictionary.FindView(33163)] = 188;
            addressList [ActionDictionary.FindView(32503)] = 189;
            addressList [ActionDictionary.FindView(32373)] = 190;
            addressList [ActionDictionary.FindView(33263)] = 191;
            addressList [ActionDictionary.FindView(33208)] = 192;
            addressList [ActionDictionary.FindView(33221)] = 193;
            addressList [ActionDictionary.FindView(33287)] = 194;
            addressList [ActionDictionary.FindView(33244)] = 195;
            addressList [ActionDictionary.FindView(33276)] = 196;
            addressList [ActionDictionary.FindView(32320)] = 197;
            addressList [ActionDictionary.FindView(33300)] = 198;
            addressList [ActionDictionary.FindView(33372)] = 199;
            addressList [ActionDictionary.FindView(33317)] = 200;
            addressList [ActionDictionary.FindView(33330)] = 201;
            addressList [ActionDictionary.FindView(33353)] = 202;
            addressList [ActionDictionary.FindView(33440)] = 203;
            addressList [ActionDictionary.FindView(33385)] = 204;
            addressList [ActionDictionary.FindView(33398)] = 205;
            addressList [ActionDictionary.FindView(33421)] = 206;
            addressList [ActionDictionary.FindView(32673)] = 207;
            addressList [ActionDictionary.FindView(33453)] = 208;
            addressList [ActionDictionary.FindView(33521)] = 209;
            addressList [ActionDictionary.FindView(33466)] = 210;
            addressList [ActionDictionary.FindView(33479)] = 211;
            addressList [ActionDictionary.FindView(33534)] = 212;
            addressList [ActionDictionary.FindView(33502)] = 213;
            addressList [ActionDictionary.FindView(32535)] = 214;
            addressList [ActionDictionary.FindView(32355)] = 215;
            addressList [ActionDictionary.FindView(33615)] = 216;
            addressList [ActionDictionary.FindView(33560)] = 217;
            addressList [ActionDictionary.FindView(33573)] = 218;
            addressList [ActionDictionary.FindView(33596)] = 219;
            addressList [ActionDictionary.FindView(33628)] = 220;
            addressList [ActionDictionary.FindView(32580)] = 221;
            // Last assignment. 222 is the highest value, so Count is not the highest value plus
            // one. With the replacements above, Count is at most 216, and some numbers between 0
            // and 222 are held by no key.
            addressList [ActionDictionary.FindView(33641)] = 222;
        }
        /// <summary>
        /// Fills logInitialized using the same argument sequence and the same values as
        /// FormatDirectory. Both tables therefore hold the same pairs while the two lists match.
        /// Editing one method without the other makes the tables disagree for the affected strings.
        /// Because the method only touches logInitialized, running it never changes addressList,
        /// and the two can be called in either order.
        /// </summary>
        static void ChangeStub () {
            // As in FormatDirectory, the field is replaced before it is filled. A reference taken
            // earlier keeps the old dictionary, and an exception from a FindView call leaves a
            // partly filled table in the field.
            logInitialized = new Dictionary<string, int> ();
            // The first value is 0 here as well, and each following line adds one, in the same
            // order as FormatDirectory.
            logInitialized [ActionDictionary.FindView(30750)] = 0;
            logInitialized [ActionDictionary.FindView(30761)] = 1;
            logInitialized [ActionDictionary.FindView(30774)] = 2;
            logInitialized [ActionDictionary.FindView(30791)] = 3;
            logInitialized [ActionDictionary.FindView(30812)] = 4;
            logInitialized [ActionDictionary.FindView(30825)] = 5;
            logInitialized [ActionDictionary.FindView(30840)] = 6;
            logInitialized [ActionDictionary.FindView(31614)] = 7;
            logInitialized [ActionDictionary.FindView(30880)] = 8;
            logInitialized [ActionDictionary.FindView(30899)] = 9;
            logInitialized [ActionDictionary.FindView(30920)] = 10;
            logInitialized [ActionDictionary.FindView(30937)] = 11;
            logInitialized [ActionDictionary.FindView(30946)] = 12;
            logInitialized [ActionDictionary.FindView(30957)] = 13;
            logInitialized [ActionDictionary.FindView(30970)] = 14;
            logInitialized [ActionDictionary.FindView(30983)] = 15;
            logInitialized [ActionDictionary.FindView(30994)] = 16;
            logInitialized [ActionDictionary.FindView(31003)] = 17;
            logInitialized [ActionDictionary.FindView(31010)] = 18;
            logInitialized [ActionDictionary.FindView(31017)] = 19;
            logInitialized [ActionDictionary.FindView(31028)] = 20;
            logInitialized [ActionDictionary.FindView(31037)] = 21;
            logInitialized [ActionDictionary.FindView(31046)] = 22;
            logInitialized [ActionDictionary.FindView(31053)] = 23;
            logInitialized [ActionDictionary.FindView(31064)] = 24;
            logInitialized [ActionDictionary.FindView(31075)] = 25;
            logInitialized [ActionDictionary.FindView(31084)] = 26;
            logInitialized [ActionDictionary.FindView(31095)] = 27;
            logInitialized [ActionDictionary.FindView(31114)] = 28;
            logInitialized [ActionDictionary.FindView(31123)] = 29;
            logInitialized [ActionDictionary.FindView(31134)] = 30;
            logInitialized [ActionDictionary.FindView(31149)] = 31;
            logInitialized [ActionDictionary.FindView(31166)] = 32;
            logInitialized [ActionDictionary.FindView(31171)] = 33;
            logInitialized [ActionDictionary.FindView(31174)] = 34;
            logInitialized [ActionDictionary.FindView(31177)] = 35;
            logInitialized [ActionDictionary.FindView(31180)] = 36;
            logInitialized [ActionDictionary.FindView(31183)] = 37;
            logInitialized [ActionDictionary.FindView(31186)] = 38;
            logInitialized [ActionDictionary.FindView(31189)] = 39;
            logInitialized [ActionDictionary.FindView(166)] = 40;
            logInitialized [ActionDictionary.FindView(31192)] = 41;
            logInitialized [ActionDictionary.FindView(31195)] = 42;
            logInitialized [ActionDictionary.FindView(31198)] = 43;
            logInitialized [ActionDictionary.FindView(31201)] = 44;
            logInitialized [ActionDictionary.FindView(31204)] = 45;
            logInitialized [ActionDictionary.FindView(31207)] = 46;
            logInitialized [ActionDictionary.FindView(31210)] = 47;
            logInitialized [ActionDictionary.FindView(31213)] = 48;
            logInitialized [ActionDictionary.FindView(31216)] = 49;
            logInitialized [ActionDictionary.FindView(31219)] = 50;
            logInitialized [ActionDictionary.FindView(31222)] = 51;
            logInitialized [ActionDictionary.FindView(31225)] = 52;
            logInitialized [ActionDictionary.FindView(31228)] = 53;
            logInitialized [ActionDictionary.FindView(163)] = 54;
            logInitialized [ActionDictionary.FindView(31231)] = 55;
            logInitialized [ActionDictionary.FindView(30680)] = 56;
            logInitialized [ActionDictionary.FindView(31234)] = 57;
            logInitialized [ActionDictionary.FindView(31237)] = 58;
            logInitialized [ActionDictionary.FindView(31240)] = 59;
            logInitialized [ActionDictionary.FindView(31263)] = 60;
            logInitialized [ActionDictionary.FindView(31282)] = 61;
            logInitialized [ActionDictionary.FindView(31307)] = 62;
            logInitialized [ActionDictionary.FindView(31330)] = 63;
            logInitialized [ActionDictionary.FindView(32036)] = 64;
            logInitialized [ActionDictionary.FindView(31370)] = 65;
            logInitialized [ActionDictionary.FindView(31373)] = 66;
            logInitialized [ActionDictionary.FindView(30689)] = 67;
            logInitialized [ActionDictionary.FindView(31376)] = 68;
            logInitialized [ActionDictionary.FindView(31379)] = 69;
            logInitialized [ActionDictionary.FindView(31382)] = 70;
            logInitialized [ActionDictionary.FindView(31385)] = 71;
            logInitialized [ActionDictionary.FindView(30698)] = 72;
            logInitialized [ActionDictionary.FindView(31388)] = 73;
            logInitialized [ActionDictionary.FindView(31391)] = 74;
            logInitialized [ActionDictionary.FindView(31394)] = 75;
            logInitialized [ActionDictionary.FindView(30686)] = 76;
            logInitialized [ActionDictionary.FindView(30683)] = 77;
            logInitialized [ActionDictionary.FindView(31397)] = 78;
            logInitialized [ActionDictionary.FindView(31400)] = 79;
            logInitialized [ActionDictionary.FindView(31403)] = 80;
            logInitialized [ActionDictionary.FindView(31406)] = 81;
            logInitialized [ActionDictionary.FindView(31409)] = 82;
            logInitialized [ActionDictionary.FindView(31412)] = 83;
            logInitialized [ActionDictionary.FindView(31415)] = 84;
            logInitialized [ActionDictionary.FindView(31418)] = 85;
            logInitialized [ActionDictionary.FindView(30692)] = 86;
            logInitialized [ActionDictionary.FindView(31421)] = 87;
            logInitialized [ActionDictionary.FindView(31424)] = 88;
            logInitialized [ActionDictionary.FindView(30695)] = 89;
            logInitialized [ActionDictionary.FindView(31427)] = 90;
            logInitialized [ActionDictionary.FindView(31430)] = 91;
            logInitialized [ActionDictionary.FindView(31449)] = 92;
            logInitialized [ActionDictionary.FindView(31456)] = 93;
            logInitialized [ActionDictionary.FindView(31477)] = 94;
            // First of the seven assignments with argument 31848 in this table. If FindView
            // returns equal strings for equal arguments, the key ends at 125, as in addressList.
            logInitialized [ActionDictionary.FindView(31848)] = 95;
            logInitialized [ActionDictionary.FindView(37822)] = 96;
            // Same argument as two lines up, so 95 is replaced by 97 under the same condition.
            logInitialized [ActionDictionary.FindView(31848)] = 97;
            logInitialized [ActionDictionary.FindView(31861)] = 98;
            logInitialized [ActionDictionary.FindView(31569)] = 99;
            logInitialized [ActionDictionary.FindView(31890)] = 100;
            logInitialized [ActionDictionary.FindView(31971)] = 101;
            logInitialized [ActionDictionary.FindView(31768)] = 102;
            logInitialized [ActionDictionary.FindView(31781)] = 103;
            logInitialized [ActionDictionary.FindView(32058)] = 104;
            logInitialized [ActionDictionary.FindView(31988)] = 105;
            logInitialized [ActionDictionary.FindView(33082)] = 106;
            logInitialized [ActionDictionary.FindView(31689)] = 107;
            logInitialized [ActionDictionary.FindView(32290)] = 108;
            logInitialized [ActionDictionary.FindView(31848)] = 109;
            logInitialized [ActionDictionary.FindView(33195)] = 110;
            logInitialized [ActionDictionary.FindView(31848)] = 111;
            logInitialized [ActionDictionary.FindView(31848)] = 112;
            logInitialized [ActionDictionary.FindView(31351)] = 113;
            logInitialized [ActionDictionary.FindView(30859)] = 114;
            logInitialized [ActionDictionary.FindView(31637)] = 115;
            logInitialized [ActionDictionary.FindView(31915)] = 116;
            logInitialized [ActionDictionary.FindView(31848)] = 117;
            logInitialized [ActionDictionary.FindView(31755)] = 118;
            logInitialized [ActionDictionary.FindView(32223)] = 119;
            logInitialized [ActionDictionary.FindView(32079)] = 120;
            logInitialized [ActionDictionary.FindView(32443)] = 121;
            logInitialized [ActionDictionary.FindView(33547)] = 122;
            logInitialized [ActionDictionary.FindView(31716)] = 123;
            logInitialized [ActionDictionary.FindView(32368)] = 124;
            // Final assignment with argument 31848 in this table; 125 is the value that remains.
            logInitialized [ActionDictionary.FindView(31848)] = 125;
            logInitialized [ActionDictionary.FindView(33660)] = 126;
            logInitialized [ActionDictionary.FindView(33176)] = 127;
            logInitialized [ActionDictionary.FindView(31498)] = 128;
            logInitialized [ActionDictionary.FindView(31519)] = 129;
            logInitialized [ActionDictionary.FindView(31528)] = 130;
            logInitialized [ActionDictionary.FindView(31597)] = 131;
            logInitialized [ActionDictionary.FindView(31562)] = 132;
            logInitialized [ActionDictionary.FindView(32548)] = 133;
            logInitialized [ActionDictionary.FindView(31582)] = 134;
            logInitialized [ActionDictionary.FindView(32133)] = 135;
            logInitialized [ActionDictionary.FindView(32724)] = 136;
            logInitialized [ActionDictionary.FindView(32241)] = 137;
            logInitialized [ActionDictionary.FindView(31662)] = 138;
            logInitialized [ActionDictionary.FindView(32417)] = 139;
            // Second use of argument 30957 after value 13 near the top. Under the same condition
            // the key ends at 140, so this table, like addressList, has at most 216 entries.
            logInitialized [ActionDictionary.FindView(30957)] = 140;
            logInitialized [ActionDictionary.FindView(32641)] = 141;
            logInitialized [ActionDictionary.FindView(32090)] = 142;
            logInitialized [ActionDictionary.FindView(32567)] = 143;
            logInitialized [ActionDictionary.FindView(32484)] = 144;
            logInitialized [ActionDictionary.FindView(32618)] = 145;
            logInitialized [ActionDictionary.FindView(32697)] = 146;
            logInitialized [ActionDictionary.FindView(32047)] = 147;
            logInitialized [ActionDictionary.FindView(32438)] = 148;
            logInitialized [ActionDictionary.FindView(31829)] = 149;
            logInitialized [ActionDictionary.FindView(31800)] = 150;
            logInitialized [ActionDictionary.FindView(32159)] = 151;
            logInitialized [ActionDictionary.FindView(32394)] = 152;
            logInitialized [ActionDictionary.FindView(32295)] = 153;
            logInitialized [ActionDictionary.FindView(31942)] = 154;
            logInitialized [ActionDictionary.FindView(32514)] = 155;
            logInitialized [ActionDictionary.FindView(32469)] = 156;
            logInitialized [ActionDictionary.FindView(32591)] = 157;
            logInitialized [ActionDictionary.FindView(32011)] = 158;
            logInitialized [ActionDictionary.FindView(32798)] = 159;
            logInitialized [ActionDictionary.FindView(32743)] = 160;
            logInitialized [ActionDictionary.FindView(32756)] = 161;
            logInitialized [ActionDictionary.FindView(32822)] = 162;
            logInitialized [ActionDictionary.FindView(32779)] = 163;
            logInitialized [ActionDictionary.FindView(32811)] = 164;
            logInitialized [ActionDictionary.FindView(32236)] = 165;
            logInitialized [ActionDictionary.FindView(32835)] = 166;
            logInitialized [ActionDictionary.FindView(32907)] = 167;
            logInitialized [ActionDictionary.FindView(32852)] = 168;
            logInitialized [ActionDictionary.FindView(32865)] = 169;
            logInitialized [ActionDictionary.FindView(32888)] = 170;
            logInitialized [ActionDictionary.FindView(32975)] = 171;
            logInitialized [ActionDictionary.FindView(32920)] = 172;
            logInitialized [ActionDictionary.FindView(32933)] = 173;
            logInitialized [ActionDictionary.FindView(32956)] = 174;
            logInitialized [ActionDictionary.FindView(32462)] = 175;
            logInitialized [ActionDictionary.FindView(32988)] = 176;
            logInitialized [ActionDictionary.FindView(33056)] = 177;
            logInitialized [ActionDictionary.FindView(33001)] = 178;
            logInitialized [ActionDictionary.FindView(33014)] = 179;
            logInitialized [ActionDictionary.FindView(33069)] = 180;
            logInitialized [ActionDictionary.FindView(33037)] = 181;
            logInitialized [ActionDictionary.FindView(32680)] = 182;
            logInitialized [ActionDictionary.FindView(32277)] = 183;
            logInitialized [ActionDictionary.FindView(33150)] = 184;
            logInitialized [ActionDictionary.FindView(33095)] = 185;
            logInitialized [ActionDictionary.FindView(33108)] = 186;
            logInitialized [ActionDictionary.FindView(33131)] = 187;
            logInitialized [ActionDictionary.FindView(33163)] = 188;
            logInitialized [ActionDictionary.FindView(32503)] = 189;
            logInitialized [ActionDictionary.FindView(32373)] = 190;
            logInitialized [ActionDictionary.FindView(33263)] = 191;
            logInitialized [ActionDictionary.FindView(33208)] = 192;
            logInitialized [ActionDictionary.FindView(33221)] = 193;
            logInitialized [ActionDictionary.FindView(33287)] = 194;
            logInitialized [ActionDictionary.FindView(33244)] = 195;
            logInitialized [ActionDictionary.FindView(33276)] = 196;
            logInitialized [ActionDictionary.FindView(32320)] = 197;
            logInitialized [ActionDictionary.FindView(33300)] = 198;
            logInitialized [ActionDictionary.FindView(33372)] = 199;
            logInitialized [ActionDictionary.FindView(33317)] = 200;
            logInitialized [ActionDictionary.FindView(33330)] = 201;
            logInitialized [ActionDictionary.FindView(33353)] = 202;
            logInitialized [ActionDictionary.FindView(33440)] = 203;
            logInitialized [ActionDictionary.FindView(33385)] = 204;
            logInitialized [ActionDictionary.FindView(33398)] = 205;
            logInitialized [ActionDictionary.FindView(33421)] = 206;
            logInitialized [ActionDictionary.FindView(32673)] = 207;
            logInitialized [ActionDictionary.FindView(33453)] = 208;
            logInitialized [ActionDictionary.FindView(33521)] = 209;
            logInitialized [ActionDictionary.FindView(33466)] = 210;
            logInitialized [ActionDictionary.FindView(33479)] = 211;
            logInitialized [ActionDictionary.FindView(33534)] = 212;
            logInitialized [ActionDictionary.FindView(33502)] = 213;
            logInitialized [ActionDictionary.FindView(32535)] = 214;
            logInitialized [ActionDictionary.FindView(32355)] = 215;
            logInitialized [ActionDictionary.FindView(33615)] = 216;
            logInitialized [ActionDictionary.FindView(33560)] = 217;
            logInitialized [ActionDictionary.FindView(33573)] = 218;
            logInitialized [ActionDictionary.FindView(33596)] = 219;
            logInitialized [ActionDictionary.FindView(33628)] = 220;
            logInitialized [ActionDictionary.FindView(32580)] = 221;
            // Last assignment, matching the end of FormatDirectory: both tables finish with value
            // 222 and the same set of replaced keys.
            logInitialized [ActionDictionary.FindView(33641)] = 222;
        }
    }
}
