/*
 * Builds the static lookup PluginService.logHeader, a Dictionary<string, int> whose keys are the
 * strings returned by DiskCollection.ToggleOptions for fixed integer arguments and whose values
 * are integer codes. OrderAction replaces the field with a new dictionary and then writes every
 * entry in sequence, so anything held before is discarded. The codes form two blocks, 0 to 94 and
 * 129 to 222, and most codes are written under two different arguments, so the mapping is
 * many-to-one and a code does not lead back to a single string. Entries go through the indexer, so
 * for any key produced twice the value from its last write is the one that stays. The map is only
 * complete once the method returns.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal partial class PluginService : DirectoryResolver
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effect is the new contents of logHeader.
        /// The ToggleOptions calls run one after another on the calling thread, and each entry
        /// depends only on its own line. Running the method again rebuilds the map from scratch
        /// rather than merging into it.
        /// </summary>
        static void OrderAction()
        {
            // The new dictionary is stored in the static field before any entry is added. Code on
            // another thread that reads logHeader while this runs can therefore see a partly
            // filled map. If a later line throws, the field keeps the entries written up to that
            // point. The default string comparer is used, so keys match ordinally and
            // case-sensitively.
            PluginService.logHeader = new Dictionary<string, int>();
            // Each key is the string ToggleOptions returns for the integer argument, and the
            // argument itself is not kept. If that call returned null, the indexer would throw
            // ArgumentNullException and the fill would stop here.
            PluginService.logHeader[DiskCollection.ToggleOptions(30750)] = 0;
            // Writing through the indexer instead of Add means an equal key never raises an
            // exception. The stored value is replaced instead, so the order of these lines decides
            // the final value for any repeated key.
            PluginService.logHeader[DiskCollection.ToggleOptions(30761)] = 1;
            // Code 2 is the first value given to two keys, here and on the next line. A lookup
            // with either string returns 2, so logHeader alone cannot tell those two strings
            // apart.
            PluginService.logHeader[DiskCollection.ToggleOptions(37831)] = 2;
            PluginService.logHeader[DiskCollection.ToggleOptions(30774)] = 2;
            // Code 3 has a single key while its neighbours 2 and 4 each have two. The number of
            // keys per code is not uniform across the table.
            PluginService.logHeader[DiskCollection.ToggleOptions(30791)] = 3;
            // Code 4 is reached through arguments 37850 and 30812. Both resulting strings hold the
            // same value and are equivalent to any reader of the map.
            PluginService.logHeader[DiskCollection.ToggleOptions(37850)] = 4;
            PluginService.logHeader[DiskCollection.ToggleOptions(30812)] = 4;
            PluginService.logHeader[DiskCollection.ToggleOptions(30825)] = 5;
            PluginService.logHeader[DiskCollection.ToggleOptions(30840)] = 6;
            PluginService.logHeader[DiskCollection.ToggleOptions(37873)] = 7;
            PluginService.logHeader[DiskCollection.ToggleOptions(31614)] = 7;
            PluginService.logHeader[DiskCollection.ToggleOptions(30880)] = 8;
            PluginService.logHeader[DiskCollection.ToggleOptions(30899)] = 9;
            PluginService.logHeader[DiskCollection.ToggleOptions(37890)] = 10;
            PluginService.logHeader[DiskCollection.ToggleOptions(30920)] = 10;
            PluginService.logHeader[DiskCollection.ToggleOptions(30937)] = 11;
            PluginService.logHeader[DiskCollection.ToggleOptions(30946)] = 12;
            // Code 13 pairs an argument in the 32000s with one in the 30000s. Argument numbers do
            // not rise in step with the codes, so an argument gives no hint of the code it maps
            // to.
            PluginService.logHeader[DiskCollection.ToggleOptions(32662)] = 13;
            // Argument 30957 is passed again further down with code 141. If both calls yield the
            // same string, the later write wins and a lookup returns 141, not 13.
            PluginService.logHeader[DiskCollection.ToggleOptions(30957)] = 13;
            // From code 14 through code 31 each code gets exactly one key. From code 32 onward
            // most codes get two.
            PluginService.logHeader[DiskCollection.ToggleOptions(30970)] = 14;
            PluginService.logHeader[DiskCollection.ToggleOptions(30983)] = 15;
            PluginService.logHeader[DiskCollection.ToggleOptions(30994)] = 16;
            PluginService.logHeader[DiskCollection.ToggleOptions(31003)] = 17;
            PluginService.logHeader[DiskCollection.ToggleOptions(31010)] = 18;
            PluginService.logHeader[DiskCollection.ToggleOptions(31017)] = 19;
            PluginService.logHeader[DiskCollection.ToggleOptions(31028)] = 20;
            PluginService.logHeader[DiskCollection.ToggleOptions(31037)] = 21;
            PluginService.logHeader[DiskCollection.ToggleOptions(31046)] = 22;
            PluginService.logHeader[DiskCollection.ToggleOptions(31053)] = 23;
            PluginService.logHeader[DiskCollection.ToggleOptions(31064)] = 24;
            PluginService.logHeader[DiskCollection.ToggleOptions(31075)] = 25;
            PluginService.logHeader[DiskCollection.ToggleOptions(31084)] = 26;
            PluginService.logHeader[DiskCollection.ToggleOptions(31095)] = 27;
            PluginService.logHeader[DiskCollection.ToggleOptions(31114)] = 28;
            PluginService.logHeader[DiskCollection.ToggleOptions(31123)] = 29;
            PluginService.logHeader[DiskCollection.ToggleOptions(31134)] = 30;
            PluginService.logHeader[DiskCollection.ToggleOptions(31149)] = 31;
            // From here most codes are written twice. In this stretch the first argument of a pair
            // is mostly in the 37000s or 38000s and the second mostly in the 30000s or 31000s,
            // with exceptions such as the small arguments 166 and 163 below.
            PluginService.logHeader[DiskCollection.ToggleOptions(37915)] = 32;
            PluginService.logHeader[DiskCollection.ToggleOptions(31166)] = 32;
            PluginService.logHeader[DiskCollection.ToggleOptions(37934)] = 33;
            PluginService.logHeader[DiskCollection.ToggleOptions(31171)] = 33;
            PluginService.logHeader[DiskCollection.ToggleOptions(37945)] = 34;
            PluginService.logHeader[DiskCollection.ToggleOptions(31174)] = 34;
            PluginService.logHeader[DiskCollection.ToggleOptions(37954)] = 35;
            PluginService.logHeader[DiskCollection.ToggleOptions(31177)] = 35;
            PluginService.logHeader[DiskCollection.ToggleOptions(37595)] = 36;
            PluginService.logHeader[DiskCollection.ToggleOptions(31180)] = 36;
            PluginService.logHeader[DiskCollection.ToggleOptions(37961)] = 37;
            PluginService.logHeader[DiskCollection.ToggleOptions(31183)] = 37;
            PluginService.logHeader[DiskCollection.ToggleOptions(37976)] = 38;
            PluginService.logHeader[DiskCollection.ToggleOptions(31186)] = 38;
            PluginService.logHeader[DiskCollection.ToggleOptions(37983)] = 39;
            PluginService.logHeader[DiskCollection.ToggleOptions(31189)] = 39;
            PluginService.logHeader[DiskCollection.ToggleOptions(37994)] = 40;
            // Argument 166 is far below its neighbours but goes through ToggleOptions the same
            // way. Its string becomes the second key for code 40.
            PluginService.logHeader[DiskCollection.ToggleOptions(166)] = 40;
            PluginService.logHeader[DiskCollection.ToggleOptions(38001)] = 41;
            PluginService.logHeader[DiskCollection.ToggleOptions(31192)] = 41;
            PluginService.logHeader[DiskCollection.ToggleOptions(38010)] = 42;
            PluginService.logHeader[DiskCollection.ToggleOptions(31195)] = 42;
            PluginService.logHeader[DiskCollection.ToggleOptions(38023)] = 43;
            PluginService.logHeader[DiskCollection.ToggleOptions(31198)] = 43;
            PluginService.logHeader[DiskCollection.ToggleOptions(38034)] = 44;
            PluginService.logHeader[DiskCollection.ToggleOptions(31201)] = 44;
            PluginService.logHeader[DiskCollection.ToggleOptions(38047)] = 45;
            PluginService.logHeader[DiskCollection.ToggleOptions(31204)] = 45;
            PluginService.logHeader[DiskCollection.ToggleOptions(38052)] = 46;
            PluginService.logHeader[DiskCollection.ToggleOptions(31207)] = 46;
            PluginService.logHeader[DiskCollection.ToggleOptions(38057)] = 47;
            PluginService.logHeader[DiskCollection.ToggleOptions(31210)] = 47;
            PluginService.logHeader[DiskCollection.ToggleOptions(38072)] = 48;
            PluginService.logHeader[DiskCollection.ToggleOptions(31213)] = 48;
            PluginService.logHeader[DiskCollection.ToggleOptions(38077)] = 49;
            PluginService.logHeader[DiskCollection.ToggleOptions(31216)] = 49;
            PluginService.logHeader[DiskCollection.ToggleOptions(38088)] = 50;
            PluginService.logHeader[DiskCollection.ToggleOptions(31219)] = 50;
            PluginService.logHeader[DiskCollection.ToggleOptions(38095)] = 51;
            PluginService.logHeader[DiskCollection.ToggleOptions(31222)] = 51;
            PluginService.logHeader[DiskCollection.ToggleOptions(38106)] = 52;
            PluginService.logHeader[DiskCollection.ToggleOptions(31225)] = 52;
            PluginService.logHeader[DiskCollection.ToggleOptions(38113)] = 53;
            PluginService.logHeader[DiskCollection.ToggleOptions(31228)] = 53;
            PluginService.logHeader[DiskCollection.ToggleOptions(38128)] = 54;
            // Argument 163 is handled the same way and gives the second key for code 54.
            PluginService.logHeader[DiskCollection.ToggleOptions(163)] = 54;
            PluginService.logHeader[DiskCollection.ToggleOptions(37546)] = 55;
            PluginService.logHeader[DiskCollection.ToggleOptions(31231)] = 55;
            PluginService.logHeader[DiskCollection.ToggleOptions(38141)] = 56;
            PluginService.logHeader[DiskCollection.ToggleOptions(30680)] = 56;
            PluginService.logHeader[DiskCollection.ToggleOptions(38146)] = 57;
            PluginService.logHeader[DiskCollection.ToggleOptions(31234)] = 57;
            PluginService.logHeader[DiskCollection.ToggleOptions(38153)] = 58;
            PluginService.logHeader[DiskCollection.ToggleOptions(31237)] = 58;
            // Code 59 has only one key. The codes just after it alternate: 60 paired, 61 single,
            // 62 paired, 63 single, then pairs again from 64.
            PluginService.logHeader[DiskCollection.ToggleOptions(31240)] = 59;
            PluginService.logHeader[DiskCollection.ToggleOptions(38162)] = 60;
            PluginService.logHeader[DiskCollection.ToggleOptions(31263)] = 60;
            PluginService.logHeader[DiskCollection.ToggleOptions(31282)] = 61;
            PluginService.logHeader[DiskCollection.ToggleOptions(38181)] = 62;
            PluginService.logHeader[DiskCollection.ToggleOptions(31307)] = 62;
            PluginService.logHeader[DiskCollection.ToggleOptions(31330)] = 63;
            PluginService.logHeader[DiskCollection.ToggleOptions(38208)] = 64;
            PluginService.logHeader[DiskCollection.ToggleOptions(32036)] = 64;
            PluginService.logHeader[DiskCollection.ToggleOptions(38227)] = 65;
            PluginService.logHeader[DiskCollection.ToggleOptions(31370)] = 65;
            PluginService.logHeader[DiskCollection.ToggleOptions(38238)] = 66;
            PluginService.logHeader[DiskCollection.ToggleOptions(31373)] = 66;
            PluginService.logHeader[DiskCollection.ToggleOptions(38247)] = 67;
            PluginService.logHeader[DiskCollection.ToggleOptions(30689)] = 67;
            PluginService.logHeader[DiskCollection.ToggleOptions(38254)] = 68;
            PluginService.logHeader[DiskCollection.ToggleOptions(31376)] = 68;
            PluginService.logHeader[DiskCollection.ToggleOptions(38265)] = 69;
            PluginService.logHeader[DiskCollection.ToggleOptions(31379)] = 69;
            PluginService.logHeader[DiskCollection.ToggleOptions(38280)] = 70;
            PluginService.logHeader[DiskCollection.ToggleOptions(31382)] = 70;
            PluginService.logHeader[DiskCollection.ToggleOptions(38287)] = 71;
            PluginService.logHeader[DiskCollection.ToggleOptions(31385)] = 71;
            PluginService.logHeader[DiskCollection.ToggleOptions(38298)] = 72;
            PluginService.logHeader[DiskCollection.ToggleOptions(30698)] = 72;
            PluginService.logHeader[DiskCollection.ToggleOptions(38305)] = 73;
            PluginService.logHeader[DiskCollection.ToggleOptions(31388)] = 73;
            PluginService.logHeader[DiskCollection.ToggleOptions(38314)] = 74;
            PluginService.logHeader[DiskCollection.ToggleOptions(31391)] = 74;
            PluginService.logHeader[DiskCollection.ToggleOptions(38323)] = 75;
            PluginService.logHeader[DiskCollection.ToggleOptions(31394)] = 75;
            PluginService.logHeader[DiskCollection.ToggleOptions(38334)] = 76;
            PluginService.logHeader[DiskCollection.ToggleOptions(30686)] = 76;
            // Argument 32438 is used again lower down with code 149. If ToggleOptions returns the
            // same string for both calls, this entry holds 149 once the method finishes, not 77.
            PluginService.logHeader[DiskCollection.ToggleOptions(32438)] = 77;
            PluginService.logHeader[DiskCollection.ToggleOptions(30683)] = 77;
            PluginService.logHeader[DiskCollection.ToggleOptions(38347)] = 78;
            PluginService.logHeader[DiskCollection.ToggleOptions(31397)] = 78;
            PluginService.logHeader[DiskCollection.ToggleOptions(38352)] = 79;
            PluginService.logHeader[DiskCollection.ToggleOptions(31400)] = 79;
            PluginService.logHeader[DiskCollection.ToggleOptions(37524)] = 80;
            PluginService.logHeader[DiskCollection.ToggleOptions(31403)] = 80;
            PluginService.logHeader[DiskCollection.ToggleOptions(38367)] = 81;
            PluginService.logHeader[DiskCollection.ToggleOptions(31406)] = 81;
            PluginService.logHeader[DiskCollection.ToggleOptions(38378)] = 82;
            PluginService.logHeader[DiskCollection.ToggleOptions(31409)] = 82;
            PluginService.logHeader[DiskCollection.ToggleOptions(38385)] = 83;
            PluginService.logHeader[DiskCollection.ToggleOptions(31412)] = 83;
            PluginService.logHeader[DiskCollection.ToggleOptions(38396)] = 84;
            PluginService.logHeader[DiskCollection.ToggleOptions(31415)] = 84;
            PluginService.logHeader[DiskCollection.ToggleOptions(38403)] = 85;
            PluginService.logHeader[DiskCollection.ToggleOptions(31418)] = 85;
            PluginService.logHeader[DiskCollection.ToggleOptions(38418)] = 86;
            PluginService.logHeader[DiskCollection.ToggleOptions(30692)] = 86;
            PluginService.logHeader[DiskCollection.ToggleOptions(38431)] = 87;
            PluginService.logHeader[DiskCollection.ToggleOptions(31421)] = 87;
            PluginService.logHeader[DiskCollection.ToggleOptions(38442)] = 88;
            PluginService.logHeader[DiskCollection.ToggleOptions(31424)] = 88;
            PluginService.logHeader[DiskCollection.ToggleOptions(38447)] = 89;
            PluginService.logHeader[DiskCollection.ToggleOptions(30695)] = 89;
            PluginService.logHeader[DiskCollection.ToggleOptions(38454)] = 90;
            PluginService.logHeader[DiskCollection.ToggleOptions(31427)] = 90;
            // Codes 91, 92 and 93 each receive a single key, between the paired code 90 above and
            // the paired code 94 below.
            PluginService.logHeader[DiskCollection.ToggleOptions(31430)] = 91;
            PluginService.logHeader[DiskCollection.ToggleOptions(31449)] = 92;
            PluginService.logHeader[DiskCollection.ToggleOptions(31456)] = 93;
            // Code 94 is the last value in the lower block. No line in this method assigns a value
            // from 95 to 128, so a result in that range cannot come from this map.
            PluginService.logHeader[DiskCollection.ToggleOptions(38463)] = 94;
            PluginService.logHeader[DiskCollection.ToggleOptions(31477)] = 94;
            // The numbering resumes at 129 and then rises by one per code up to 222. A new code
            // placed in the gap would not clash with any value written here.
            PluginService.logHeader[DiskCollection.ToggleOptions(38478)] = 129;
            PluginService.logHeader[DiskCollection.ToggleOptions(31498)] = 129;
            PluginService.logHeader[DiskCollection.ToggleOptions(38495)] = 130;
            PluginService.logHeader[DiskCollection.ToggleOptions(31519)] = 130;
            PluginService.logHeader[DiskCollection.ToggleOptions(37423)] = 131;
            PluginService.logHeader[DiskCollection.ToggleOptions(31528)] = 131;
            PluginService.logHeader[DiskCollection.ToggleOptions(31545)] = 132;
            PluginService.logHeader[DiskCollection.ToggleOptions(31597)] = 132;
            PluginService.logHeader[DiskCollection.ToggleOptions(37406)] = 133;
            PluginService.logHeader[DiskCollection.ToggleOptions(31562)] = 133;
            PluginService.logHeader[DiskCollection.ToggleOptions(31569)] = 134;
            PluginService.logHeader[DiskCollection.ToggleOptions(32548)] = 134;
            PluginService.logHeader[DiskCollection.ToggleOptions(38508)] = 135;
            PluginService.logHeader[DiskCollection.ToggleOptions(31582)] = 135;
            PluginService.logHeader[DiskCollection.ToggleOptions(38517)] = 136;
            PluginService.logHeader[DiskCollection.ToggleOptions(32133)] = 136;
            PluginService.logHeader[DiskCollection.ToggleOptions(38532)] = 137;
            PluginService.logHeader[DiskCollection.ToggleOptions(32724)] = 137;
            PluginService.logHeader[DiskCollection.ToggleOptions(38543)] = 138;
            PluginService.logHeader[DiskCollection.ToggleOptions(32241)] = 138;
            PluginService.logHeader[DiskCollection.ToggleOptions(38554)] = 139;
            PluginService.logHeader[DiskCollection.ToggleOptions(31662)] = 139;
            PluginService.logHeader[DiskCollection.ToggleOptions(38573)] = 140;
            // Argument 32417 appears again with code 184. With matching strings, that later write
            // replaces the 140 set here.
            PluginService.logHeader[DiskCollection.ToggleOptions(32417)] = 140;
            PluginService.logHeader[DiskCollection.ToggleOptions(38592)] = 141;
            // Argument 30957 was already written above with code 13. Because this write comes
            // later, a matching string now maps to 141, and 13 no longer appears for it.
            PluginService.logHeader[DiskCollection.ToggleOptions(30957)] = 141;
            PluginService.logHeader[DiskCollection.ToggleOptions(38607)] = 142;
            PluginService.logHeader[DiskCollection.ToggleOptions(32641)] = 142;
            PluginService.logHeader[DiskCollection.ToggleOptions(38628)] = 143;
            PluginService.logHeader[DiskCollection.ToggleOptions(32090)] = 143;
            // Codes 144 and 145 each get a single key, unlike the paired codes around them.
            PluginService.logHeader[DiskCollection.ToggleOptions(32567)] = 144;
            PluginService.logHeader[DiskCollection.ToggleOptions(32484)] = 145;
            PluginService.logHeader[DiskCollection.ToggleOptions(38647)] = 146;
            PluginService.logHeader[DiskCollection.ToggleOptions(32618)] = 146;
            PluginService.logHeader[DiskCollection.ToggleOptions(37442)] = 147;
            PluginService.logHeader[DiskCollection.ToggleOptions(32697)] = 147;
            // Argument 32680 is written again later with code 183. If both calls give the same
            // string, this 148 is overwritten.
            PluginService.logHeader[DiskCollection.ToggleOptions(32680)] = 148;
            PluginService.logHeader[DiskCollection.ToggleOptions(32047)] = 148;
            PluginService.logHeader[DiskCollection.ToggleOptions(38660)] = 149;
            // With a matching string this replaces the 77 written earlier for argument 32438. No
            // later line passes 32438, so 149 is its final value.
            PluginService.logHeader[DiskCollection.ToggleOptions(32438)] = 149;
            PluginService.logHeader[DiskCollection.ToggleOptions(37467)] = 150;
            PluginService.logHeader[DiskCollection.ToggleOptions(31829)] = 150;
            PluginService.logHeader[DiskCollection.ToggleOptions(31848)] = 151;
            PluginService.logHeader[DiskCollection.ToggleOptions(31800)] = 151;
            // Argument 32535 is written again near the end with code 215. With matching strings,
            // 152 does not survive for that key.
            PluginService.logHeader[DiskCollection.ToggleOptions(32535)] = 152;
            PluginService.logHeader[DiskCollection.ToggleOptions(32159)] = 152;
            PluginService.logHeader[DiskCollection.ToggleOptions(37389)] = 153;
            PluginService.logHeader[DiskCollection.ToggleOptions(32394)] = 153;
            PluginService.logHeader[DiskCollection.ToggleOptions(38685)] = 154;
            PluginService.logHeader[DiskCollection.ToggleOptions(32295)] = 154;
            PluginService.logHeader[DiskCollection.ToggleOptions(37572)] = 155;
            PluginService.logHeader[DiskCollection.ToggleOptions(31942)] = 155;
            PluginService.logHeader[DiskCollection.ToggleOptions(31971)] = 156;
            PluginService.logHeader[DiskCollection.ToggleOptions(32514)] = 156;
            PluginService.logHeader[DiskCollection.ToggleOptions(38708)] = 157;
            PluginService.logHeader[DiskCollection.ToggleOptions(32469)] = 157;
            PluginService.logHeader[DiskCollection.ToggleOptions(38731)] = 158;
            PluginService.logHeader[DiskCollection.ToggleOptions(32591)] = 158;
            PluginService.logHeader[DiskCollection.ToggleOptions(38756)] = 159;
            PluginService.logHeader[DiskCollection.ToggleOptions(32011)] = 159;
            PluginService.logHeader[DiskCollection.ToggleOptions(38785)] = 160;
            PluginService.logHeader[DiskCollection.ToggleOptions(32798)] = 160;
            PluginService.logHeader[DiskCollection.ToggleOptions(38796)] = 161;
            PluginService.logHeader[DiskCollection.ToggleOptions(32743)] = 161;
            PluginService.logHeader[DiskCollection.ToggleOptions(38813)] = 162;
            PluginService.logHeader[DiskCollection.ToggleOptions(32756)] = 162;
            PluginService.logHeader[DiskCollection.ToggleOptions(38830)] = 163;
            PluginService.logHeader[DiskCollection.ToggleOptions(32822)] = 163;
            PluginService.logHeader[DiskCollection.ToggleOptions(38853)] = 164;
            PluginService.logHeader[DiskCollection.ToggleOptions(32779)] = 164;
            PluginService.logHeader[DiskCollection.ToggleOptions(38882)] = 165;
            PluginService.logHeader[DiskCollection.ToggleOptions(32811)] = 165;
            PluginService.logHeader[DiskCollection.ToggleOptions(38903)] = 166;
            PluginService.logHeader[DiskCollection.ToggleOptions(32236)] = 166;
            PluginService.logHeader[DiskCollection.ToggleOptions(38920)] = 167;
            PluginService.logHeader[DiskCollection.ToggleOptions(32835)] = 167;
            PluginService.logHeader[DiskCollection.ToggleOptions(38945)] = 168;
            PluginService.logHeader[DiskCollection.ToggleOptions(32907)] = 168;
            PluginService.logHeader[DiskCollection.ToggleOptions(38956)] = 169;
            PluginService.logHeader[DiskCollection.ToggleOptions(32852)] = 169;
            PluginService.logHeader[DiskCollection.ToggleOptions(38985)] = 170;
            PluginService.logHeader[DiskCollection.ToggleOptions(32865)] = 170;
            PluginService.logHeader[DiskCollection.ToggleOptions(39014)] = 171;
            PluginService.logHeader[DiskCollection.ToggleOptions(32888)] = 171;
            PluginService.logHeader[DiskCollection.ToggleOptions(39033)] = 172;
            PluginService.logHeader[DiskCollection.ToggleOptions(32975)] = 172;
            PluginService.logHeader[DiskCollection.ToggleOptions(39058)] = 173;
            PluginService.logHeader[DiskCollection.ToggleOptions(32920)] = 173;
            PluginService.logHeader[DiskCollection.ToggleOptions(39083)] = 174;
            PluginService.logHeader[DiskCollection.ToggleOptions(32933)] = 174;
            PluginService.logHeader[DiskCollection.ToggleOptions(39098)] = 175;
            PluginService.logHeader[DiskCollection.ToggleOptions(32956)] = 175;
            PluginService.logHeader[DiskCollection.ToggleOptions(39119)] = 176;
            PluginService.logHeader[DiskCollection.ToggleOptions(32462)] = 176;
            PluginService.logHeader[DiskCollection.ToggleOptions(39130)] = 177;
            PluginService.logHeader[DiskCollection.ToggleOptions(32988)] = 177;
            PluginService.logHeader[DiskCollection.ToggleOptions(39147)] = 178;
            PluginService.logHeader[DiskCollection.ToggleOptions(33056)] = 178;
            PluginService.logHeader[DiskCollection.ToggleOptions(39174)] = 179;
            PluginService.logHeader[DiskCollection.ToggleOptions(33001)] = 179;
            PluginService.logHeader[DiskCollection.ToggleOptions(39203)] = 180;
            PluginService.logHeader[DiskCollection.ToggleOptions(33014)] = 180;
            PluginService.logHeader[DiskCollection.ToggleOptions(37509)] = 181;
            PluginService.logHeader[DiskCollection.ToggleOptions(33069)] = 181;
            PluginService.logHeader[DiskCollection.ToggleOptions(37557)] = 182;
            PluginService.logHeader[DiskCollection.ToggleOptions(33037)] = 182;
            PluginService.logHeader[DiskCollection.ToggleOptions(39232)] = 183;
            // Argument 32680 was first given code 148. As the later write, this one leaves 183 for
            // that string.
            PluginService.logHeader[DiskCollection.ToggleOptions(32680)] = 183;
            // Here 32417 fills the first slot of the pair, while earlier it filled the second.
            // With a matching string its final value is 184 rather than 140.
            PluginService.logHeader[DiskCollection.ToggleOptions(32417)] = 184;
            PluginService.logHeader[DiskCollection.ToggleOptions(32277)] = 184;
            PluginService.logHeader[DiskCollection.ToggleOptions(39247)] = 185;
            PluginService.logHeader[DiskCollection.ToggleOptions(33150)] = 185;
            PluginService.logHeader[DiskCollection.ToggleOptions(39268)] = 186;
            PluginService.logHeader[DiskCollection.ToggleOptions(33095)] = 186;
            PluginService.logHeader[DiskCollection.ToggleOptions(39287)] = 187;
            PluginService.logHeader[DiskCollection.ToggleOptions(33108)] = 187;
            PluginService.logHeader[DiskCollection.ToggleOptions(39312)] = 188;
            PluginService.logHeader[DiskCollection.ToggleOptions(33131)] = 188;
            PluginService.logHeader[DiskCollection.ToggleOptions(39337)] = 189;
            PluginService.logHeader[DiskCollection.ToggleOptions(33163)] = 189;
            PluginService.logHeader[DiskCollection.ToggleOptions(39358)] = 190;
            PluginService.logHeader[DiskCollection.ToggleOptions(32503)] = 190;
            PluginService.logHeader[DiskCollection.ToggleOptions(39385)] = 191;
            PluginService.logHeader[DiskCollection.ToggleOptions(32373)] = 191;
            // Code 192 pairs 37639 with 33263, while 191 used 39385 and 32373. Sorting by argument
            // would not reproduce the order of the codes.
            PluginService.logHeader[DiskCollection.ToggleOptions(37639)] = 192;
            PluginService.logHeader[DiskCollection.ToggleOptions(33263)] = 192;
            PluginService.logHeader[DiskCollection.ToggleOptions(39410)] = 193;
            PluginService.logHeader[DiskCollection.ToggleOptions(33208)] = 193;
            PluginService.logHeader[DiskCollection.ToggleOptions(39429)] = 194;
            PluginService.logHeader[DiskCollection.ToggleOptions(33221)] = 194;
            PluginService.logHeader[DiskCollection.ToggleOptions(39454)] = 195;
            PluginService.logHeader[DiskCollection.ToggleOptions(33287)] = 195;
            PluginService.logHeader[DiskCollection.ToggleOptions(39481)] = 196;
            PluginService.logHeader[DiskCollection.ToggleOptions(33244)] = 196;
            PluginService.logHeader[DiskCollection.ToggleOptions(37490)] = 197;
            PluginService.logHeader[DiskCollection.ToggleOptions(33276)] = 197;
            PluginService.logHeader[DiskCollection.ToggleOptions(39508)] = 198;
            PluginService.logHeader[DiskCollection.ToggleOptions(32320)] = 198;
            PluginService.logHeader[DiskCollection.ToggleOptions(39531)] = 199;
            PluginService.logHeader[DiskCollection.ToggleOptions(33300)] = 199;
            PluginService.logHeader[DiskCollection.ToggleOptions(39554)] = 200;
            PluginService.logHeader[DiskCollection.ToggleOptions(33372)] = 200;
            PluginService.logHeader[DiskCollection.ToggleOptions(39577)] = 201;
            PluginService.logHeader[DiskCollection.ToggleOptions(33317)] = 201;
            PluginService.logHeader[DiskCollection.ToggleOptions(39604)] = 202;
            PluginService.logHeader[DiskCollection.ToggleOptions(33330)] = 202;
            PluginService.logHeader[DiskCollection.ToggleOptions(39631)] = 203;
            PluginService.logHeader[DiskCollection.ToggleOptions(33353)] = 203;
            PluginService.logHeader[DiskCollection.ToggleOptions(39658)] = 204;
            PluginService.logHeader[DiskCollection.ToggleOptions(33440)] = 204;
            PluginService.logHeader[DiskCollection.ToggleOptions(39681)] = 205;
            PluginService.logHeader[DiskCollection.ToggleOptions(33385)] = 205;
            PluginService.logHeader[DiskCollection.ToggleOptions(39706)] = 206;
            PluginService.logHeader[DiskCollection.ToggleOptions(33398)] = 206;
            PluginService.logHeader[DiskCollection.ToggleOptions(39729)] = 207;
            PluginService.logHeader[DiskCollection.ToggleOptions(33421)] = 207;
            // Code 208 gets a single key. It is the only single-key code in the run from 146 to
            // 222.
            PluginService.logHeader[DiskCollection.ToggleOptions(32673)] = 208;
            PluginService.logHeader[DiskCollection.ToggleOptions(39744)] = 209;
            PluginService.logHeader[DiskCollection.ToggleOptions(33453)] = 209;
            PluginService.logHeader[DiskCollection.ToggleOptions(37529)] = 210;
            PluginService.logHeader[DiskCollection.ToggleOptions(33521)] = 210;
            PluginService.logHeader[DiskCollection.ToggleOptions(39765)] = 211;
            PluginService.logHeader[DiskCollection.ToggleOptions(33466)] = 211;
            PluginService.logHeader[DiskCollection.ToggleOptions(39786)] = 212;
            PluginService.logHeader[DiskCollection.ToggleOptions(33479)] = 212;
            PluginService.logHeader[DiskCollection.ToggleOptions(39807)] = 213;
            PluginService.logHeader[DiskCollection.ToggleOptions(33534)] = 213;
            PluginService.logHeader[DiskCollection.ToggleOptions(39828)] = 214;
            PluginService.logHeader[DiskCollection.ToggleOptions(33502)] = 214;
            PluginService.logHeader[DiskCollection.ToggleOptions(39853)] = 215;
            // This is the last write for argument 32535. A matching string ends with 215,
            // replacing the 152 set earlier.
            PluginService.logHeader[DiskCollection.ToggleOptions(32535)] = 215;
            PluginService.logHeader[DiskCollection.ToggleOptions(39878)] = 216;
            PluginService.logHeader[DiskCollection.ToggleOptions(32355)] = 216;
            PluginService.logHeader[DiskCollection.ToggleOptions(39903)] = 217;
            PluginService.logHeader[DiskCollection.ToggleOptions(33615)] = 217;
            PluginService.logHeader[DiskCollection.ToggleOptions(39932)] = 218;
            PluginService.logHeader[DiskCollection.ToggleOptions(33560)] = 218;
            PluginService.logHeader[DiskCollection.ToggleOptions(39961)] = 219;
            PluginService.logHeader[DiskCollection.ToggleOptions(33573)] = 219;
            PluginService.logHeader[DiskCollection.ToggleOptions(39990)] = 220;
            PluginService.logHeader[DiskCollection.ToggleOptions(33596)] = 220;
            PluginService.logHeader[DiskCollection.ToggleOptions(40015)] = 221;
            PluginService.logHeader[DiskCollection.ToggleOptions(33628)] = 221;
            // The final entry sets code 222, the highest value in the map. Any line added after it
            // follows the same last-write-wins rule, so a new key equal to an existing one
            // replaces that value without an error.
            PluginService.logHeader[DiskCollection.ToggleOptions(40042)] = 222;
            PluginService.logHeader[DiskCollection.ToggleOptions(32580)] = 222;
        }
    }
}
