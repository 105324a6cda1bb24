/*
 * Builds the static lookup table outputMap, which maps each string returned by
 * SelectionType.CopyPackage for a fixed integer argument to an integer code. QuoteAction creates a
 * fresh Dictionary<string, int> and fills it with indexer assignments, so it leaves exactly the
 * pairs written here and nothing from any earlier table. Many codes are reached from two different
 * arguments and some from only one. The assigned codes run from 0 to 94 and then from 129 to 222,
 * with nothing in between. Because indexer assignment overwrites, the order of lines matters
 * wherever one key string is set more than once.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    partial class SolutionAttribute : MivaFen.Render.Xamarin.Android.PackageDictionary
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is to replace the static outputMap.
        /// Calling it again discards the previous dictionary and rebuilds the same contents, so
        /// repeated calls are idempotent as long as CopyPackage gives the same strings each time.
        /// Any code that reads outputMap has to run after this method, or it sees whatever the
        /// field held before.
        /// </summary>
        private static void QuoteAction()
        {
            // The new, empty dictionary is stored in outputMap before any entry is added. Until
            // the method returns, the field therefore holds a partly filled table. Keys use the
            // default string comparer, which is ordinal and case-sensitive, so two strings that
            // differ only in letter case count as separate keys.
            outputMap = new Dictionary<string, int>();
            // Each line turns one argument into a key string through CopyPackage and stores a code
            // under it. The indexer setter adds the key if it is new and replaces the value if it
            // exists. Unlike Add, it never throws on a repeated key, but it does throw
            // ArgumentNullException if CopyPackage returns null. Reading a key that was never set
            // through the indexer throws KeyNotFoundException. TryGetValue avoids that.
            outputMap[SelectionType.CopyPackage(30750)] = 0;
            outputMap[SelectionType.CopyPackage(30761)] = 1;
            // Here two arguments share one code. Both the string from CopyPackage(37831) and the
            // string from CopyPackage(30774) look up to 2. This pairing of two keys on one code
            // repeats through most of the table. The first line of a pair often uses an argument
            // in the 37000 to 40000 range and the second one in the 30000 to 33000 range.
            outputMap[SelectionType.CopyPackage(37831)] = 2;
            outputMap[SelectionType.CopyPackage(30774)] = 2;
            // Code 3 has only one key, from CopyPackage(30791). Codes 0, 1, 3, 5, 6, 8, 9, 11, 12
            // and 14 through 31 are likewise reached from a single argument.
            outputMap[SelectionType.CopyPackage(30791)] = 3;
            outputMap[SelectionType.CopyPackage(37850)] = 4;
            outputMap[SelectionType.CopyPackage(30812)] = 4;
            outputMap[SelectionType.CopyPackage(30825)] = 5;
            outputMap[SelectionType.CopyPackage(30840)] = 6;
            outputMap[SelectionType.CopyPackage(37873)] = 7;
            outputMap[SelectionType.CopyPackage(31614)] = 7;
            outputMap[SelectionType.CopyPackage(30880)] = 8;
            outputMap[SelectionType.CopyPackage(30899)] = 9;
            outputMap[SelectionType.CopyPackage(37890)] = 10;
            outputMap[SelectionType.CopyPackage(30920)] = 10;
            outputMap[SelectionType.CopyPackage(30937)] = 11;
            outputMap[SelectionType.CopyPackage(30946)] = 12;
            // Code 13 gets two keys. However, CopyPackage(30957) on the next line is assigned
            // again at code 141 further down. If CopyPackage returns the same string for the same
            // argument, that later line wins, and 13 stays reachable only through the key from
            // CopyPackage(32662).
            outputMap[SelectionType.CopyPackage(32662)] = 13;
            // Worked example of an overwrite: this line sets the key from CopyPackage(30957) to
            // 13. The line that assigns 141 to the same argument runs later, so once the method
            // finishes, a lookup of that key yields 141, not 13.
            outputMap[SelectionType.CopyPackage(30957)] = 13;
            outputMap[SelectionType.CopyPackage(30970)] = 14;
            outputMap[SelectionType.CopyPackage(30983)] = 15;
            outputMap[SelectionType.CopyPackage(30994)] = 16;
            outputMap[SelectionType.CopyPackage(31003)] = 17;
            outputMap[SelectionType.CopyPackage(31010)] = 18;
            outputMap[SelectionType.CopyPackage(31017)] = 19;
            outputMap[SelectionType.CopyPackage(31028)] = 20;
            outputMap[SelectionType.CopyPackage(31037)] = 21;
            outputMap[SelectionType.CopyPackage(31046)] = 22;
            outputMap[SelectionType.CopyPackage(31053)] = 23;
            outputMap[SelectionType.CopyPackage(31064)] = 24;
            outputMap[SelectionType.CopyPackage(31075)] = 25;
            outputMap[SelectionType.CopyPackage(31084)] = 26;
            outputMap[SelectionType.CopyPackage(31095)] = 27;
            outputMap[SelectionType.CopyPackage(31114)] = 28;
            outputMap[SelectionType.CopyPackage(31123)] = 29;
            outputMap[SelectionType.CopyPackage(31134)] = 30;
            outputMap[SelectionType.CopyPackage(31149)] = 31;
            outputMap[SelectionType.CopyPackage(37915)] = 32;
            outputMap[SelectionType.CopyPackage(31166)] = 32;
            outputMap[SelectionType.CopyPackage(37934)] = 33;
            outputMap[SelectionType.CopyPackage(31171)] = 33;
            outputMap[SelectionType.CopyPackage(37945)] = 34;
            outputMap[SelectionType.CopyPackage(31174)] = 34;
            outputMap[SelectionType.CopyPackage(37954)] = 35;
            outputMap[SelectionType.CopyPackage(31177)] = 35;
            outputMap[SelectionType.CopyPackage(37595)] = 36;
            outputMap[SelectionType.CopyPackage(31180)] = 36;
            outputMap[SelectionType.CopyPackage(37961)] = 37;
            outputMap[SelectionType.CopyPackage(31183)] = 37;
            outputMap[SelectionType.CopyPackage(37976)] = 38;
            outputMap[SelectionType.CopyPackage(31186)] = 38;
            outputMap[SelectionType.CopyPackage(37983)] = 39;
            outputMap[SelectionType.CopyPackage(31189)] = 39;
            outputMap[SelectionType.CopyPackage(37994)] = 40;
            // The arguments are not ordered or confined to one range. This one is far smaller than
            // its neighbours, as is the one paired with code 54. Each is simply passed to
            // CopyPackage like the rest, and only the resulting string matters as a key.
            outputMap[SelectionType.CopyPackage(166)] = 40;
            outputMap[SelectionType.CopyPackage(38001)] = 41;
            outputMap[SelectionType.CopyPackage(31192)] = 41;
            outputMap[SelectionType.CopyPackage(38010)] = 42;
            outputMap[SelectionType.CopyPackage(31195)] = 42;
            outputMap[SelectionType.CopyPackage(38023)] = 43;
            outputMap[SelectionType.CopyPackage(31198)] = 43;
            outputMap[SelectionType.CopyPackage(38034)] = 44;
            outputMap[SelectionType.CopyPackage(31201)] = 44;
            outputMap[SelectionType.CopyPackage(38047)] = 45;
            outputMap[SelectionType.CopyPackage(31204)] = 45;
            outputMap[SelectionType.CopyPackage(38052)] = 46;
            outputMap[SelectionType.CopyPackage(31207)] = 46;
            outputMap[SelectionType.CopyPackage(38057)] = 47;
            outputMap[SelectionType.CopyPackage(31210)] = 47;
            outputMap[SelectionType.CopyPackage(38072)] = 48;
            outputMap[SelectionType.CopyPackage(31213)] = 48;
            outputMap[SelectionType.CopyPackage(38077)] = 49;
            outputMap[SelectionType.CopyPackage(31216)] = 49;
            outputMap[SelectionType.CopyPackage(38088)] = 50;
            outputMap[SelectionType.CopyPackage(31219)] = 50;
            outputMap[SelectionType.CopyPackage(38095)] = 51;
            outputMap[SelectionType.CopyPackage(31222)] = 51;
            outputMap[SelectionType.CopyPackage(38106)] = 52;
            outputMap[SelectionType.CopyPackage(31225)] = 52;
            outputMap[SelectionType.CopyPackage(38113)] = 53;
            outputMap[SelectionType.CopyPackage(31228)] = 53;
            outputMap[SelectionType.CopyPackage(38128)] = 54;
            outputMap[SelectionType.CopyPackage(163)] = 54;
            outputMap[SelectionType.CopyPackage(37546)] = 55;
            outputMap[SelectionType.CopyPackage(31231)] = 55;
            outputMap[SelectionType.CopyPackage(38141)] = 56;
            outputMap[SelectionType.CopyPackage(30680)] = 56;
            outputMap[SelectionType.CopyPackage(38146)] = 57;
            outputMap[SelectionType.CopyPackage(31234)] = 57;
            outputMap[SelectionType.CopyPackage(38153)] = 58;
            outputMap[SelectionType.CopyPackage(31237)] = 58;
            // Code 59 is set from a single argument, with no partner line. Codes 61, 63, 91, 92
            // and 93 are the same.
            outputMap[SelectionType.CopyPackage(31240)] = 59;
            outputMap[SelectionType.CopyPackage(38162)] = 60;
            outputMap[SelectionType.CopyPackage(31263)] = 60;
            outputMap[SelectionType.CopyPackage(31282)] = 61;
            outputMap[SelectionType.CopyPackage(38181)] = 62;
            outputMap[SelectionType.CopyPackage(31307)] = 62;
            outputMap[SelectionType.CopyPackage(31330)] = 63;
            outputMap[SelectionType.CopyPackage(38208)] = 64;
            outputMap[SelectionType.CopyPackage(32036)] = 64;
            outputMap[SelectionType.CopyPackage(38227)] = 65;
            outputMap[SelectionType.CopyPackage(31370)] = 65;
            outputMap[SelectionType.CopyPackage(38238)] = 66;
            outputMap[SelectionType.CopyPackage(31373)] = 66;
            outputMap[SelectionType.CopyPackage(38247)] = 67;
            outputMap[SelectionType.CopyPackage(30689)] = 67;
            outputMap[SelectionType.CopyPackage(38254)] = 68;
            outputMap[SelectionType.CopyPackage(31376)] = 68;
            outputMap[SelectionType.CopyPackage(38265)] = 69;
            outputMap[SelectionType.CopyPackage(31379)] = 69;
            outputMap[SelectionType.CopyPackage(38280)] = 70;
            outputMap[SelectionType.CopyPackage(31382)] = 70;
            outputMap[SelectionType.CopyPackage(38287)] = 71;
            outputMap[SelectionType.CopyPackage(31385)] = 71;
            outputMap[SelectionType.CopyPackage(38298)] = 72;
            outputMap[SelectionType.CopyPackage(30698)] = 72;
            outputMap[SelectionType.CopyPackage(38305)] = 73;
            outputMap[SelectionType.CopyPackage(31388)] = 73;
            outputMap[SelectionType.CopyPackage(38314)] = 74;
            outputMap[SelectionType.CopyPackage(31391)] = 74;
            outputMap[SelectionType.CopyPackage(38323)] = 75;
            outputMap[SelectionType.CopyPackage(31394)] = 75;
            outputMap[SelectionType.CopyPackage(38334)] = 76;
            outputMap[SelectionType.CopyPackage(30686)] = 76;
            // The key from CopyPackage(32438) is set to 77 here and to 149 later in the method.
            // With a deterministic CopyPackage, the final value is 149, and code 77 stays
            // reachable only through CopyPackage(30683) on the next line.
            outputMap[SelectionType.CopyPackage(32438)] = 77;
            outputMap[SelectionType.CopyPackage(30683)] = 77;
            outputMap[SelectionType.CopyPackage(38347)] = 78;
            outputMap[SelectionType.CopyPackage(31397)] = 78;
            outputMap[SelectionType.CopyPackage(38352)] = 79;
            outputMap[SelectionType.CopyPackage(31400)] = 79;
            outputMap[SelectionType.CopyPackage(37524)] = 80;
            outputMap[SelectionType.CopyPackage(31403)] = 80;
            outputMap[SelectionType.CopyPackage(38367)] = 81;
            outputMap[SelectionType.CopyPackage(31406)] = 81;
            outputMap[SelectionType.CopyPackage(38378)] = 82;
            outputMap[SelectionType.CopyPackage(31409)] = 82;
            outputMap[SelectionType.CopyPackage(38385)] = 83;
            outputMap[SelectionType.CopyPackage(31412)] = 83;
            outputMap[SelectionType.CopyPackage(38396)] = 84;
            outputMap[SelectionType.CopyPackage(31415)] = 84;
            outputMap[SelectionType.CopyPackage(38403)] = 85;
            outputMap[SelectionType.CopyPackage(31418)] = 85;
            outputMap[SelectionType.CopyPackage(38418)] = 86;
            outputMap[SelectionType.CopyPackage(30692)] = 86;
            outputMap[SelectionType.CopyPackage(38431)] = 87;
            outputMap[SelectionType.CopyPackage(31421)] = 87;
            outputMap[SelectionType.CopyPackage(38442)] = 88;
            outputMap[SelectionType.CopyPackage(31424)] = 88;
            outputMap[SelectionType.CopyPackage(38447)] = 89;
            outputMap[SelectionType.CopyPackage(30695)] = 89;
            outputMap[SelectionType.CopyPackage(38454)] = 90;
            outputMap[SelectionType.CopyPackage(31427)] = 90;
            outputMap[SelectionType.CopyPackage(31430)] = 91;
            outputMap[SelectionType.CopyPackage(31449)] = 92;
            outputMap[SelectionType.CopyPackage(31456)] = 93;
            // Last pair of the lower block: both keys map to 94. The next assignment jumps
            // straight to 129, so no entry in this table yields a value from 95 to 128.
            outputMap[SelectionType.CopyPackage(38463)] = 94;
            outputMap[SelectionType.CopyPackage(31477)] = 94;
            // Start of the upper block of codes, which climbs by one from 129 to 222. As in the
            // lower block, most codes here are reached from two arguments.
            outputMap[SelectionType.CopyPackage(38478)] = 129;
            outputMap[SelectionType.CopyPackage(31498)] = 129;
            outputMap[SelectionType.CopyPackage(38495)] = 130;
            outputMap[SelectionType.CopyPackage(31519)] = 130;
            outputMap[SelectionType.CopyPackage(37423)] = 131;
            outputMap[SelectionType.CopyPackage(31528)] = 131;
            outputMap[SelectionType.CopyPackage(31545)] = 132;
            outputMap[SelectionType.CopyPackage(31597)] = 132;
            outputMap[SelectionType.CopyPackage(37406)] = 133;
            outputMap[SelectionType.CopyPackage(31562)] = 133;
            outputMap[SelectionType.CopyPackage(31569)] = 134;
            outputMap[SelectionType.CopyPackage(32548)] = 134;
            outputMap[SelectionType.CopyPackage(38508)] = 135;
            outputMap[SelectionType.CopyPackage(31582)] = 135;
            outputMap[SelectionType.CopyPackage(38517)] = 136;
            outputMap[SelectionType.CopyPackage(32133)] = 136;
            outputMap[SelectionType.CopyPackage(38532)] = 137;
            outputMap[SelectionType.CopyPackage(32724)] = 137;
            outputMap[SelectionType.CopyPackage(38543)] = 138;
            outputMap[SelectionType.CopyPackage(32241)] = 138;
            outputMap[SelectionType.CopyPackage(38554)] = 139;
            outputMap[SelectionType.CopyPackage(31662)] = 139;
            outputMap[SelectionType.CopyPackage(38573)] = 140;
            // Code 140 is first given to the keys from CopyPackage(38573) and CopyPackage(32417).
            // The argument 32417 is assigned again to 184 further down. After that later line,
            // only the key from 38573 still looks up to 140, provided the same argument gives the
            // same string.
            outputMap[SelectionType.CopyPackage(32417)] = 140;
            outputMap[SelectionType.CopyPackage(38592)] = 141;
            // The second assignment for argument 30957: it replaces the 13 stored earlier with
            // 141. Keeping this line after the earlier one is what makes 141 the surviving value.
            // Swapping their order would leave 13 instead.
            outputMap[SelectionType.CopyPackage(30957)] = 141;
            outputMap[SelectionType.CopyPackage(38607)] = 142;
            outputMap[SelectionType.CopyPackage(32641)] = 142;
            outputMap[SelectionType.CopyPackage(38628)] = 143;
            outputMap[SelectionType.CopyPackage(32090)] = 143;
            // Codes 144 and 145 each come from a single argument, one per line.
            outputMap[SelectionType.CopyPackage(32567)] = 144;
            outputMap[SelectionType.CopyPackage(32484)] = 145;
            outputMap[SelectionType.CopyPackage(38647)] = 146;
            outputMap[SelectionType.CopyPackage(32618)] = 146;
            outputMap[SelectionType.CopyPackage(37442)] = 147;
            outputMap[SelectionType.CopyPackage(32697)] = 147;
            // The key from CopyPackage(32680) is set to 148 here and to 183 later on. With a
            // deterministic CopyPackage, it ends at 183, and 148 stays reachable through
            // CopyPackage(32047) on the next line.
            outputMap[SelectionType.CopyPackage(32680)] = 148;
            outputMap[SelectionType.CopyPackage(32047)] = 148;
            outputMap[SelectionType.CopyPackage(38660)] = 149;
            // The later assignment for argument 32438 replaces the 77 stored earlier with 149. 149
            // also belongs to the key from CopyPackage(38660) on the line above.
            outputMap[SelectionType.CopyPackage(32438)] = 149;
            outputMap[SelectionType.CopyPackage(37467)] = 150;
            outputMap[SelectionType.CopyPackage(31829)] = 150;
            outputMap[SelectionType.CopyPackage(31848)] = 151;
            outputMap[SelectionType.CopyPackage(31800)] = 151;
            // The key from CopyPackage(32535) gets 152 here and is assigned 215 near the end of
            // the method. With a deterministic CopyPackage, the final value is 215, and 152 stays
            // reachable through CopyPackage(32159).
            outputMap[SelectionType.CopyPackage(32535)] = 152;
            outputMap[SelectionType.CopyPackage(32159)] = 152;
            outputMap[SelectionType.CopyPackage(37389)] = 153;
            outputMap[SelectionType.CopyPackage(32394)] = 153;
            outputMap[SelectionType.CopyPackage(38685)] = 154;
            outputMap[SelectionType.CopyPackage(32295)] = 154;
            outputMap[SelectionType.CopyPackage(37572)] = 155;
            outputMap[SelectionType.CopyPackage(31942)] = 155;
            outputMap[SelectionType.CopyPackage(31971)] = 156;
            outputMap[SelectionType.CopyPackage(32514)] = 156;
            outputMap[SelectionType.CopyPackage(38708)] = 157;
            outputMap[SelectionType.CopyPackage(32469)] = 157;
            outputMap[SelectionType.CopyPackage(38731)] = 158;
            outputMap[SelectionType.CopyPackage(32591)] = 158;
            outputMap[SelectionType.CopyPackage(38756)] = 159;
            outputMap[SelectionType.CopyPackage(32011)] = 159;
            outputMap[SelectionType.CopyPackage(38785)] = 160;
            outputMap[SelectionType.CopyPackage(32798)] = 160;
            outputMap[SelectionType.CopyPackage(38796)] = 161;
            outputMap[SelectionType.CopyPackage(32743)] = 161;
            outputMap[SelectionType.CopyPackage(38813)] = 162;
            outputMap[SelectionType.CopyPackage(32756)] = 162;
            outputMap[SelectionType.CopyPackage(38830)] = 163;
            outputMap[SelectionType.CopyPackage(32822)] = 163;
            outputMap[SelectionType.CopyPackage(38853)] = 164;
            outputMap[SelectionType.CopyPackage(32779)] = 164;
            outputMap[SelectionType.CopyPackage(38882)] = 165;
            outputMap[SelectionType.CopyPackage(32811)] = 165;
            outputMap[SelectionType.CopyPackage(38903)] = 166;
            outputMap[SelectionType.CopyPackage(32236)] = 166;
            outputMap[SelectionType.CopyPackage(38920)] = 167;
            outputMap[SelectionType.CopyPackage(32835)] = 167;
            outputMap[SelectionType.CopyPackage(38945)] = 168;
            outputMap[SelectionType.CopyPackage(32907)] = 168;
            outputMap[SelectionType.CopyPackage(38956)] = 169;
            outputMap[SelectionType.CopyPackage(32852)] = 169;
            outputMap[SelectionType.CopyPackage(38985)] = 170;
            outputMap[SelectionType.CopyPackage(32865)] = 170;
            outputMap[SelectionType.CopyPackage(39014)] = 171;
            outputMap[SelectionType.CopyPackage(32888)] = 171;
            outputMap[SelectionType.CopyPackage(39033)] = 172;
            outputMap[SelectionType.CopyPackage(32975)] = 172;
            outputMap[SelectionType.CopyPackage(39058)] = 173;
            outputMap[SelectionType.CopyPackage(32920)] = 173;
            outputMap[SelectionType.CopyPackage(39083)] = 174;
            outputMap[SelectionType.CopyPackage(32933)] = 174;
            outputMap[SelectionType.CopyPackage(39098)] = 175;
            outputMap[SelectionType.CopyPackage(32956)] = 175;
            outputMap[SelectionType.CopyPackage(39119)] = 176;
            outputMap[SelectionType.CopyPackage(32462)] = 176;
            outputMap[SelectionType.CopyPackage(39130)] = 177;
            outputMap[SelectionType.CopyPackage(32988)] = 177;
            outputMap[SelectionType.CopyPackage(39147)] = 178;
            outputMap[SelectionType.CopyPackage(33056)] = 178;
            outputMap[SelectionType.CopyPackage(39174)] = 179;
            outputMap[SelectionType.CopyPackage(33001)] = 179;
            outputMap[SelectionType.CopyPackage(39203)] = 180;
            outputMap[SelectionType.CopyPackage(33014)] = 180;
            outputMap[SelectionType.CopyPackage(37509)] = 181;
            outputMap[SelectionType.CopyPackage(33069)] = 181;
            outputMap[SelectionType.CopyPackage(37557)] = 182;
            outputMap[SelectionType.CopyPackage(33037)] = 182;
            outputMap[SelectionType.CopyPackage(39232)] = 183;
            // The second assignment for argument 32680 moves its key from 148 to 183, alongside
            // the key from CopyPackage(39232).
            outputMap[SelectionType.CopyPackage(32680)] = 183;
            // The key from CopyPackage(32417) moves from 140 to 184 here. It is paired with
            // CopyPackage(32277), which is new to the table.
            outputMap[SelectionType.CopyPackage(32417)] = 184;
            outputMap[SelectionType.CopyPackage(32277)] = 184;
            outputMap[SelectionType.CopyPackage(39247)] = 185;
            outputMap[SelectionType.CopyPackage(33150)] = 185;
            outputMap[SelectionType.CopyPackage(39268)] = 186;
            outputMap[SelectionType.CopyPackage(33095)] = 186;
            outputMap[SelectionType.CopyPackage(39287)] = 187;
            outputMap[SelectionType.CopyPackage(33108)] = 187;
            outputMap[SelectionType.CopyPackage(39312)] = 188;
            outputMap[SelectionType.CopyPackage(33131)] = 188;
            outputMap[SelectionType.CopyPackage(39337)] = 189;
            outputMap[SelectionType.CopyPackage(33163)] = 189;
            outputMap[SelectionType.CopyPackage(39358)] = 190;
            outputMap[SelectionType.CopyPackage(32503)] = 190;
            outputMap[SelectionType.CopyPackage(39385)] = 191;
            outputMap[SelectionType.CopyPackage(32373)] = 191;
            outputMap[SelectionType.CopyPackage(37639)] = 192;
            outputMap[SelectionType.CopyPackage(33263)] = 192;
            outputMap[SelectionType.CopyPackage(39410)] = 193;
            outputMap[SelectionType.CopyPackage(33208)] = 193;
            outputMap[SelectionType.CopyPackage(39429)] = 194;
            outputMap[SelectionType.CopyPackage(33221)] = 194;
            outputMap[SelectionType.CopyPackage(39454)] = 195;
            outputMap[SelectionType.CopyPackage(33287)] = 195;
            outputMap[SelectionType.CopyPackage(39481)] = 196;
            outputMap[SelectionType.CopyPackage(33244)] = 196;
            outputMap[SelectionType.CopyPackage(37490)] = 197;
            outputMap[SelectionType.CopyPackage(33276)] = 197;
            outputMap[SelectionType.CopyPackage(39508)] = 198;
            outputMap[SelectionType.CopyPackage(32320)] = 198;
            outputMap[SelectionType.CopyPackage(39531)] = 199;
            outputMap[SelectionType.CopyPackage(33300)] = 199;
            outputMap[SelectionType.CopyPackage(39554)] = 200;
            outputMap[SelectionType.CopyPackage(33372)] = 200;
            outputMap[SelectionType.CopyPackage(39577)] = 201;
            outputMap[SelectionType.CopyPackage(33317)] = 201;
            outputMap[SelectionType.CopyPackage(39604)] = 202;
            outputMap[SelectionType.CopyPackage(33330)] = 202;
            outputMap[SelectionType.CopyPackage(39631)] = 203;
            outputMap[SelectionType.CopyPackage(33353)] = 203;
            outputMap[SelectionType.CopyPackage(39658)] = 204;
            outputMap[SelectionType.CopyPackage(33440)] = 204;
            outputMap[SelectionType.CopyPackage(39681)] = 205;
            outputMap[SelectionType.CopyPackage(33385)] = 205;
            outputMap[SelectionType.CopyPackage(39706)] = 206;
            outputMap[SelectionType.CopyPackage(33398)] = 206;
            outputMap[SelectionType.CopyPackage(39729)] = 207;
            outputMap[SelectionType.CopyPackage(33421)] = 207;
            // Code 208 is the only code in the upper block set from a single argument.
            outputMap[SelectionType.CopyPackage(32673)] = 208;
            outputMap[SelectionType.CopyPackage(39744)] = 209;
            outputMap[SelectionType.CopyPackage(33453)] = 209;
            outputMap[SelectionType.CopyPackage(37529)] = 210;
            outputMap[SelectionType.CopyPackage(33521)] = 210;
            outputMap[SelectionType.CopyPackage(39765)] = 211;
            outputMap[SelectionType.CopyPackage(33466)] = 211;
            outputMap[SelectionType.CopyPackage(39786)] = 212;
            outputMap[SelectionType.CopyPackage(33479)] = 212;
            outputMap[SelectionType.CopyPackage(39807)] = 213;
            outputMap[SelectionType.CopyPackage(33534)] = 213;
            outputMap[SelectionType.CopyPackage(39828)] = 214;
            outputMap[SelectionType.CopyPackage(33502)] = 214;
            outputMap[SelectionType.CopyPackage(39853)] = 215;
            // The last of the repeated arguments: the key from CopyPackage(32535) moves from 152
            // to 215 and joins the key from CopyPackage(39853). Moving or deleting any of these
            // repeated lines changes which code their key finally holds.
            outputMap[SelectionType.CopyPackage(32535)] = 215;
            outputMap[SelectionType.CopyPackage(39878)] = 216;
            outputMap[SelectionType.CopyPackage(32355)] = 216;
            outputMap[SelectionType.CopyPackage(39903)] = 217;
            outputMap[SelectionType.CopyPackage(33615)] = 217;
            outputMap[SelectionType.CopyPackage(39932)] = 218;
            outputMap[SelectionType.CopyPackage(33560)] = 218;
            outputMap[SelectionType.CopyPackage(39961)] = 219;
            outputMap[SelectionType.CopyPackage(33573)] = 219;
            outputMap[SelectionType.CopyPackage(39990)] = 220;
            outputMap[SelectionType.CopyPackage(33596)] = 220;
            outputMap[SelectionType.CopyPackage(40015)] = 221;
            outputMap[SelectionType.CopyPackage(33628)] = 221;
            outputMap[SelectionType.CopyPackage(40042)] = 222;
            // Final entry: the key from CopyPackage(32580) maps to 222, the highest code in the
            // table. After this line the method returns with outputMap fully populated.
            outputMap[SelectionType.CopyPackage(32580)] = 222;
        }
    }
}
