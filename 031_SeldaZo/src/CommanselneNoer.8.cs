/*
 * Builds a lookup table that turns strings into small integer codes, held in the static field
 * parentWindow of this partial class. Each key is whatever EditorTable.CloneMenu returns for a
 * numeric argument, and each value is a fixed integer written directly in the code. Most codes get
 * two different keys, so different input strings can resolve to the same number. The codes run
 * from 0 to 94 and from 129 to 222, with none in between. OrderClient is the only method here: it
 * rebuilds the table from scratch on each call, so the field must be filled by calling it before
 * anything reads the field.
 */
using System.Collections.Generic;
using System.Windows;

namespace SeldaZo
{
    internal partial class CommanselneNoer : SolutionEditor
    {
        /// <summary>
        /// Replaces parentWindow with a new dictionary and fills it with one indexer assignment per
        /// line, in the order written. It takes no input and returns nothing, so its only effect is
        /// the new field value. Because a new instance is assigned, entries added to the previous
        /// dictionary are not carried over, and code still holding a reference to the old
        /// dictionary keeps seeing the old one. If EditorTable.CloneMenu throws on any argument,
        /// the method stops at that line and the field holds a partly filled table.
        /// </summary>
        private static void OrderClient()
        {
            // The dictionary is created with the default string comparer, so key matching is
            // ordinal and case-sensitive. A caller looking up a string that differs only in case
            // or culture-specific form gets no match. The field is assigned before any entries are
            // added, so during the fill it already points to the new, still incomplete table.
            parentWindow = new Dictionary<string, int>();
            // The indexer is used instead of Add, so a key that is already present has its value
            // replaced instead of raising an exception. This makes the order of lines significant:
            // for any repeated key, the last assignment in the method decides the stored value. If
            // CloneMenu returned null, the indexer would throw ArgumentNullException, because
            // Dictionary does not accept null keys.
            parentWindow[EditorTable.CloneMenu(31891)] = 0;
            parentWindow[EditorTable.CloneMenu(31902)] = 1;
            // Starting with code 2, codes are usually given two keys, one built from an argument
            // in the upper thirty-thousands and one from a lower argument. Either string then
            // resolves to the same integer. For example, the strings from arguments 38987 and
            // 31915 both give 2. Because values repeat, the table cannot be reversed to find one
            // string for a given code.
            parentWindow[EditorTable.CloneMenu(38987)] = 2;
            parentWindow[EditorTable.CloneMenu(31915)] = 2;
            // Some codes have only one key. For example, 3 is reachable only through the string
            // from argument 31932. Before removing a line, check whether its code has a second
            // key, or that code will no longer be found at all.
            parentWindow[EditorTable.CloneMenu(31932)] = 3;
            parentWindow[EditorTable.CloneMenu(39006)] = 4;
            parentWindow[EditorTable.CloneMenu(31953)] = 4;
            parentWindow[EditorTable.CloneMenu(31966)] = 5;
            parentWindow[EditorTable.CloneMenu(31981)] = 6;
            parentWindow[EditorTable.CloneMenu(39029)] = 7;
            parentWindow[EditorTable.CloneMenu(32770)] = 7;
            parentWindow[EditorTable.CloneMenu(32021)] = 8;
            parentWindow[EditorTable.CloneMenu(32040)] = 9;
            parentWindow[EditorTable.CloneMenu(39046)] = 10;
            parentWindow[EditorTable.CloneMenu(32061)] = 10;
            parentWindow[EditorTable.CloneMenu(32078)] = 11;
            parentWindow[EditorTable.CloneMenu(32087)] = 12;
            // Code 13 gets keys from arguments 33818 and 32098. The string for 32098 is assigned
            // again further down with a different code. If CloneMenu returns the same string for
            // the same argument both times, that later assignment replaces this one.
            parentWindow[EditorTable.CloneMenu(33818)] = 13;
            parentWindow[EditorTable.CloneMenu(32098)] = 13;
            parentWindow[EditorTable.CloneMenu(32111)] = 14;
            parentWindow[EditorTable.CloneMenu(32124)] = 15;
            parentWindow[EditorTable.CloneMenu(32135)] = 16;
            parentWindow[EditorTable.CloneMenu(32144)] = 17;
            parentWindow[EditorTable.CloneMenu(32151)] = 18;
            parentWindow[EditorTable.CloneMenu(32158)] = 19;
            parentWindow[EditorTable.CloneMenu(32169)] = 20;
            parentWindow[EditorTable.CloneMenu(32178)] = 21;
            parentWindow[EditorTable.CloneMenu(32187)] = 22;
            parentWindow[EditorTable.CloneMenu(32194)] = 23;
            parentWindow[EditorTable.CloneMenu(32205)] = 24;
            parentWindow[EditorTable.CloneMenu(32216)] = 25;
            parentWindow[EditorTable.CloneMenu(32225)] = 26;
            parentWindow[EditorTable.CloneMenu(32236)] = 27;
            parentWindow[EditorTable.CloneMenu(32255)] = 28;
            parentWindow[EditorTable.CloneMenu(32264)] = 29;
            parentWindow[EditorTable.CloneMenu(32275)] = 30;
            parentWindow[EditorTable.CloneMenu(32290)] = 31;
            parentWindow[EditorTable.CloneMenu(39071)] = 32;
            parentWindow[EditorTable.CloneMenu(32307)] = 32;
            parentWindow[EditorTable.CloneMenu(39090)] = 33;
            parentWindow[EditorTable.CloneMenu(32312)] = 33;
            parentWindow[EditorTable.CloneMenu(39101)] = 34;
            parentWindow[EditorTable.CloneMenu(32315)] = 34;
            parentWindow[EditorTable.CloneMenu(39110)] = 35;
            parentWindow[EditorTable.CloneMenu(32318)] = 35;
            parentWindow[EditorTable.CloneMenu(38751)] = 36;
            parentWindow[EditorTable.CloneMenu(32321)] = 36;
            parentWindow[EditorTable.CloneMenu(39117)] = 37;
            parentWindow[EditorTable.CloneMenu(32324)] = 37;
            parentWindow[EditorTable.CloneMenu(39132)] = 38;
            parentWindow[EditorTable.CloneMenu(32327)] = 38;
            parentWindow[EditorTable.CloneMenu(39139)] = 39;
            parentWindow[EditorTable.CloneMenu(32330)] = 39;
            parentWindow[EditorTable.CloneMenu(39150)] = 40;
            // Arguments to CloneMenu are not limited to the five-digit range. Here 166 is passed,
            // and it supplies the second key for code 40. It is handled exactly like the other
            // keys.
            parentWindow[EditorTable.CloneMenu(166)] = 40;
            parentWindow[EditorTable.CloneMenu(39157)] = 41;
            parentWindow[EditorTable.CloneMenu(32333)] = 41;
            parentWindow[EditorTable.CloneMenu(39166)] = 42;
            parentWindow[EditorTable.CloneMenu(32336)] = 42;
            parentWindow[EditorTable.CloneMenu(39179)] = 43;
            parentWindow[EditorTable.CloneMenu(32339)] = 43;
            parentWindow[EditorTable.CloneMenu(39190)] = 44;
            parentWindow[EditorTable.CloneMenu(32342)] = 44;
            parentWindow[EditorTable.CloneMenu(39203)] = 45;
            parentWindow[EditorTable.CloneMenu(32345)] = 45;
            parentWindow[EditorTable.CloneMenu(39208)] = 46;
            parentWindow[EditorTable.CloneMenu(32348)] = 46;
            parentWindow[EditorTable.CloneMenu(39213)] = 47;
            parentWindow[EditorTable.CloneMenu(32351)] = 47;
            parentWindow[EditorTable.CloneMenu(39228)] = 48;
            parentWindow[EditorTable.CloneMenu(32354)] = 48;
            parentWindow[EditorTable.CloneMenu(39233)] = 49;
            parentWindow[EditorTable.CloneMenu(32357)] = 49;
            parentWindow[EditorTable.CloneMenu(39244)] = 50;
            parentWindow[EditorTable.CloneMenu(32360)] = 50;
            parentWindow[EditorTable.CloneMenu(39251)] = 51;
            parentWindow[EditorTable.CloneMenu(32363)] = 51;
            parentWindow[EditorTable.CloneMenu(39262)] = 52;
            parentWindow[EditorTable.CloneMenu(32366)] = 52;
            parentWindow[EditorTable.CloneMenu(39269)] = 53;
            parentWindow[EditorTable.CloneMenu(32369)] = 53;
            parentWindow[EditorTable.CloneMenu(39284)] = 54;
            // Another small argument, 163, supplies the second key for code 54. A reader scanning
            // for duplicate arguments should include these low values in the search.
            parentWindow[EditorTable.CloneMenu(163)] = 54;
            parentWindow[EditorTable.CloneMenu(38702)] = 55;
            parentWindow[EditorTable.CloneMenu(32372)] = 55;
            parentWindow[EditorTable.CloneMenu(39297)] = 56;
            parentWindow[EditorTable.CloneMenu(32375)] = 56;
            parentWindow[EditorTable.CloneMenu(39302)] = 57;
            parentWindow[EditorTable.CloneMenu(32378)] = 57;
            parentWindow[EditorTable.CloneMenu(39309)] = 58;
            parentWindow[EditorTable.CloneMenu(32381)] = 58;
            // Code 59 has only the key from argument 32384. Codes 61 and 63 further down are also
            // single-key entries.
            parentWindow[EditorTable.CloneMenu(32384)] = 59;
            parentWindow[EditorTable.CloneMenu(39318)] = 60;
            parentWindow[EditorTable.CloneMenu(32407)] = 60;
            parentWindow[EditorTable.CloneMenu(32426)] = 61;
            parentWindow[EditorTable.CloneMenu(39337)] = 62;
            parentWindow[EditorTable.CloneMenu(32451)] = 62;
            parentWindow[EditorTable.CloneMenu(32474)] = 63;
            parentWindow[EditorTable.CloneMenu(39364)] = 64;
            parentWindow[EditorTable.CloneMenu(33192)] = 64;
            parentWindow[EditorTable.CloneMenu(39383)] = 65;
            parentWindow[EditorTable.CloneMenu(32514)] = 65;
            parentWindow[EditorTable.CloneMenu(39394)] = 66;
            parentWindow[EditorTable.CloneMenu(32517)] = 66;
            parentWindow[EditorTable.CloneMenu(39403)] = 67;
            parentWindow[EditorTable.CloneMenu(32520)] = 67;
            parentWindow[EditorTable.CloneMenu(39410)] = 68;
            parentWindow[EditorTable.CloneMenu(30634)] = 68;
            parentWindow[EditorTable.CloneMenu(39421)] = 69;
            parentWindow[EditorTable.CloneMenu(32523)] = 69;
            parentWindow[EditorTable.CloneMenu(39436)] = 70;
            parentWindow[EditorTable.CloneMenu(32526)] = 70;
            parentWindow[EditorTable.CloneMenu(39443)] = 71;
            parentWindow[EditorTable.CloneMenu(31032)] = 71;
            parentWindow[EditorTable.CloneMenu(39454)] = 72;
            parentWindow[EditorTable.CloneMenu(32529)] = 72;
            parentWindow[EditorTable.CloneMenu(39461)] = 73;
            parentWindow[EditorTable.CloneMenu(32532)] = 73;
            parentWindow[EditorTable.CloneMenu(39470)] = 74;
            parentWindow[EditorTable.CloneMenu(32535)] = 74;
            parentWindow[EditorTable.CloneMenu(39479)] = 75;
            parentWindow[EditorTable.CloneMenu(32538)] = 75;
            parentWindow[EditorTable.CloneMenu(39490)] = 76;
            parentWindow[EditorTable.CloneMenu(32541)] = 76;
            parentWindow[EditorTable.CloneMenu(33594)] = 77;
            parentWindow[EditorTable.CloneMenu(32544)] = 77;
            parentWindow[EditorTable.CloneMenu(39503)] = 78;
            parentWindow[EditorTable.CloneMenu(32547)] = 78;
            parentWindow[EditorTable.CloneMenu(39508)] = 79;
            parentWindow[EditorTable.CloneMenu(32550)] = 79;
            parentWindow[EditorTable.CloneMenu(38680)] = 80;
            parentWindow[EditorTable.CloneMenu(32553)] = 80;
            parentWindow[EditorTable.CloneMenu(39523)] = 81;
            parentWindow[EditorTable.CloneMenu(32556)] = 81;
            parentWindow[EditorTable.CloneMenu(39534)] = 82;
            parentWindow[EditorTable.CloneMenu(32559)] = 82;
            parentWindow[EditorTable.CloneMenu(39541)] = 83;
            parentWindow[EditorTable.CloneMenu(32562)] = 83;
            parentWindow[EditorTable.CloneMenu(39552)] = 84;
            parentWindow[EditorTable.CloneMenu(32565)] = 84;
            parentWindow[EditorTable.CloneMenu(39559)] = 85;
            parentWindow[EditorTable.CloneMenu(32568)] = 85;
            parentWindow[EditorTable.CloneMenu(39574)] = 86;
            parentWindow[EditorTable.CloneMenu(32571)] = 86;
            parentWindow[EditorTable.CloneMenu(39587)] = 87;
            parentWindow[EditorTable.CloneMenu(32574)] = 87;
            parentWindow[EditorTable.CloneMenu(39598)] = 88;
            parentWindow[EditorTable.CloneMenu(32577)] = 88;
            parentWindow[EditorTable.CloneMenu(39603)] = 89;
            parentWindow[EditorTable.CloneMenu(32580)] = 89;
            parentWindow[EditorTable.CloneMenu(39610)] = 90;
            parentWindow[EditorTable.CloneMenu(32583)] = 90;
            // Codes 91, 92 and 93 each have a single key. They are followed by the two-key entry
            // for 94, which is the highest code in the first block. The assigned integers so far
            // rise in steps of one without gaps, so a code between 0 and 94 is present whenever
            // its key line is present.
            parentWindow[EditorTable.CloneMenu(32586)] = 91;
            parentWindow[EditorTable.CloneMenu(32605)] = 92;
            parentWindow[EditorTable.CloneMenu(32612)] = 93;
            parentWindow[EditorTable.CloneMenu(39619)] = 94;
            parentWindow[EditorTable.CloneMenu(32633)] = 94;
            // The values jump here from 94 to 129, so no key in this table ever maps to a code
            // from 95 through 128. Code reading the looked-up integer should not expect values in
            // that range from this table. After the jump, the codes again rise by one on each pair
            // of lines.
            parentWindow[EditorTable.CloneMenu(39634)] = 129;
            parentWindow[EditorTable.CloneMenu(32654)] = 129;
            parentWindow[EditorTable.CloneMenu(39651)] = 130;
            parentWindow[EditorTable.CloneMenu(32675)] = 130;
            parentWindow[EditorTable.CloneMenu(38579)] = 131;
            parentWindow[EditorTable.CloneMenu(32684)] = 131;
            parentWindow[EditorTable.CloneMenu(32701)] = 132;
            parentWindow[EditorTable.CloneMenu(32753)] = 132;
            parentWindow[EditorTable.CloneMenu(38562)] = 133;
            parentWindow[EditorTable.CloneMenu(32718)] = 133;
            parentWindow[EditorTable.CloneMenu(32725)] = 134;
            parentWindow[EditorTable.CloneMenu(33704)] = 134;
            parentWindow[EditorTable.CloneMenu(39664)] = 135;
            parentWindow[EditorTable.CloneMenu(32738)] = 135;
            parentWindow[EditorTable.CloneMenu(39673)] = 136;
            parentWindow[EditorTable.CloneMenu(33289)] = 136;
            parentWindow[EditorTable.CloneMenu(39688)] = 137;
            parentWindow[EditorTable.CloneMenu(33880)] = 137;
            parentWindow[EditorTable.CloneMenu(39699)] = 138;
            parentWindow[EditorTable.CloneMenu(33397)] = 138;
            parentWindow[EditorTable.CloneMenu(39710)] = 139;
            parentWindow[EditorTable.CloneMenu(32818)] = 139;
            parentWindow[EditorTable.CloneMenu(39729)] = 140;
            // Code 140 gets keys from arguments 39729 and 33573. Argument 33573 is assigned again
            // later with code 184. Under the last-write rule, its stored code after the method
            // returns is 184, not 140.
            parentWindow[EditorTable.CloneMenu(33573)] = 140;
            parentWindow[EditorTable.CloneMenu(39748)] = 141;
            // This is the second assignment for the string from argument 32098, which was first
            // given 13. Tracing the order: the earlier line stores 13, then this line overwrites
            // it with 141. A lookup after the method returns yields 141, and 13 stays reachable
            // only through the string from argument 33818.
            parentWindow[EditorTable.CloneMenu(32098)] = 141;
            parentWindow[EditorTable.CloneMenu(39763)] = 142;
            parentWindow[EditorTable.CloneMenu(33797)] = 142;
            parentWindow[EditorTable.CloneMenu(39784)] = 143;
            parentWindow[EditorTable.CloneMenu(33246)] = 143;
            // Codes 144 and 145 each have a single key, from arguments 33723 and 33640. The codes
            // before and after them have pairs.
            parentWindow[EditorTable.CloneMenu(33723)] = 144;
            parentWindow[EditorTable.CloneMenu(33640)] = 145;
            parentWindow[EditorTable.CloneMenu(39803)] = 146;
            parentWindow[EditorTable.CloneMenu(33774)] = 146;
            parentWindow[EditorTable.CloneMenu(38598)] = 147;
            parentWindow[EditorTable.CloneMenu(33853)] = 147;
            // Code 148 gets keys from arguments 33836 and 33203. Argument 33836 is reused later
            // for code 183, so after the full run only the string from 33203 still maps to 148.
            parentWindow[EditorTable.CloneMenu(33836)] = 148;
            parentWindow[EditorTable.CloneMenu(33203)] = 148;
            parentWindow[EditorTable.CloneMenu(39816)] = 149;
            // This is the second assignment for argument 33594, which was given 77 earlier. This
            // line replaces that with 149. Code 77 then remains reachable only through the string
            // from argument 32544.
            parentWindow[EditorTable.CloneMenu(33594)] = 149;
            parentWindow[EditorTable.CloneMenu(38623)] = 150;
            parentWindow[EditorTable.CloneMenu(32985)] = 150;
            parentWindow[EditorTable.CloneMenu(33004)] = 151;
            parentWindow[EditorTable.CloneMenu(32956)] = 151;
            // Code 152 gets keys from arguments 33691 and 33315. Argument 33691 is reassigned to
            // 215 near the end of the method, which leaves 33315 as the only surviving key for
            // 152.
            parentWindow[EditorTable.CloneMenu(33691)] = 152;
            parentWindow[EditorTable.CloneMenu(33315)] = 152;
            parentWindow[EditorTable.CloneMenu(38545)] = 153;
            parentWindow[EditorTable.CloneMenu(33550)] = 153;
            parentWindow[EditorTable.CloneMenu(39841)] = 154;
            parentWindow[EditorTable.CloneMenu(33451)] = 154;
            parentWindow[EditorTable.CloneMenu(38728)] = 155;
            parentWindow[EditorTable.CloneMenu(33098)] = 155;
            parentWindow[EditorTable.CloneMenu(33127)] = 156;
            parentWindow[EditorTable.CloneMenu(33670)] = 156;
            parentWindow[EditorTable.CloneMenu(39864)] = 157;
            parentWindow[EditorTable.CloneMenu(33625)] = 157;
            parentWindow[EditorTable.CloneMenu(39887)] = 158;
            parentWindow[EditorTable.CloneMenu(33747)] = 158;
            parentWindow[EditorTable.CloneMenu(39912)] = 159;
            parentWindow[EditorTable.CloneMenu(33167)] = 159;
            parentWindow[EditorTable.CloneMenu(39941)] = 160;
            parentWindow[EditorTable.CloneMenu(33954)] = 160;
            parentWindow[EditorTable.CloneMenu(39952)] = 161;
            parentWindow[EditorTable.CloneMenu(33899)] = 161;
            parentWindow[EditorTable.CloneMenu(39969)] = 162;
            parentWindow[EditorTable.CloneMenu(33912)] = 162;
            parentWindow[EditorTable.CloneMenu(39986)] = 163;
            parentWindow[EditorTable.CloneMenu(33978)] = 163;
            parentWindow[EditorTable.CloneMenu(40009)] = 164;
            parentWindow[EditorTable.CloneMenu(33935)] = 164;
            parentWindow[EditorTable.CloneMenu(40038)] = 165;
            parentWindow[EditorTable.CloneMenu(33967)] = 165;
            parentWindow[EditorTable.CloneMenu(40059)] = 166;
            parentWindow[EditorTable.CloneMenu(33392)] = 166;
            parentWindow[EditorTable.CloneMenu(40076)] = 167;
            parentWindow[EditorTable.CloneMenu(33991)] = 167;
            parentWindow[EditorTable.CloneMenu(40101)] = 168;
            parentWindow[EditorTable.CloneMenu(34063)] = 168;
            parentWindow[EditorTable.CloneMenu(40112)] = 169;
            parentWindow[EditorTable.CloneMenu(34008)] = 169;
            parentWindow[EditorTable.CloneMenu(40141)] = 170;
            parentWindow[EditorTable.CloneMenu(34021)] = 170;
            parentWindow[EditorTable.CloneMenu(40170)] = 171;
            parentWindow[EditorTable.CloneMenu(34044)] = 171;
            parentWindow[EditorTable.CloneMenu(40189)] = 172;
            parentWindow[EditorTable.CloneMenu(34131)] = 172;
            parentWindow[EditorTable.CloneMenu(40214)] = 173;
            parentWindow[EditorTable.CloneMenu(34076)] = 173;
            parentWindow[EditorTable.CloneMenu(40239)] = 174;
            parentWindow[EditorTable.CloneMenu(34089)] = 174;
            parentWindow[EditorTable.CloneMenu(40254)] = 175;
            parentWindow[EditorTable.CloneMenu(34112)] = 175;
            parentWindow[EditorTable.CloneMenu(40275)] = 176;
            parentWindow[EditorTable.CloneMenu(33618)] = 176;
            parentWindow[EditorTable.CloneMenu(40286)] = 177;
            parentWindow[EditorTable.CloneMenu(34144)] = 177;
            parentWindow[EditorTable.CloneMenu(40303)] = 178;
            parentWindow[EditorTable.CloneMenu(34212)] = 178;
            parentWindow[EditorTable.CloneMenu(40330)] = 179;
            parentWindow[EditorTable.CloneMenu(34157)] = 179;
            parentWindow[EditorTable.CloneMenu(40359)] = 180;
            parentWindow[EditorTable.CloneMenu(34170)] = 180;
            parentWindow[EditorTable.CloneMenu(38665)] = 181;
            parentWindow[EditorTable.CloneMenu(34225)] = 181;
            parentWindow[EditorTable.CloneMenu(38713)] = 182;
            parentWindow[EditorTable.CloneMenu(34193)] = 182;
            parentWindow[EditorTable.CloneMenu(40388)] = 183;
            // This is the second assignment for argument 33836, moving it from 148 to 183. Code
            // 183 keeps both of its keys, from arguments 40388 and 33836.
            parentWindow[EditorTable.CloneMenu(33836)] = 183;
            // The first argument of this pair, 33573, already held 140, and it now holds 184. Code
            // 140 is then reachable only through the string from argument 39729. Code 184's second
            // key comes from argument 33433.
            parentWindow[EditorTable.CloneMenu(33573)] = 184;
            parentWindow[EditorTable.CloneMenu(33433)] = 184;
            parentWindow[EditorTable.CloneMenu(40403)] = 185;
            parentWindow[EditorTable.CloneMenu(34306)] = 185;
            parentWindow[EditorTable.CloneMenu(40424)] = 186;
            parentWindow[EditorTable.CloneMenu(34251)] = 186;
            parentWindow[EditorTable.CloneMenu(40443)] = 187;
            parentWindow[EditorTable.CloneMenu(34264)] = 187;
            parentWindow[EditorTable.CloneMenu(40468)] = 188;
            parentWindow[EditorTable.CloneMenu(34287)] = 188;
            parentWindow[EditorTable.CloneMenu(40493)] = 189;
            parentWindow[EditorTable.CloneMenu(34319)] = 189;
            parentWindow[EditorTable.CloneMenu(40514)] = 190;
            parentWindow[EditorTable.CloneMenu(33659)] = 190;
            parentWindow[EditorTable.CloneMenu(40541)] = 191;
            parentWindow[EditorTable.CloneMenu(33529)] = 191;
            parentWindow[EditorTable.CloneMenu(38795)] = 192;
            parentWindow[EditorTable.CloneMenu(34419)] = 192;
            parentWindow[EditorTable.CloneMenu(40566)] = 193;
            parentWindow[EditorTable.CloneMenu(34364)] = 193;
            parentWindow[EditorTable.CloneMenu(40585)] = 194;
            parentWindow[EditorTable.CloneMenu(34377)] = 194;
            parentWindow[EditorTable.CloneMenu(40610)] = 195;
            parentWindow[EditorTable.CloneMenu(34443)] = 195;
            parentWindow[EditorTable.CloneMenu(40637)] = 196;
            parentWindow[EditorTable.CloneMenu(34400)] = 196;
            parentWindow[EditorTable.CloneMenu(38646)] = 197;
            parentWindow[EditorTable.CloneMenu(34432)] = 197;
            parentWindow[EditorTable.CloneMenu(40664)] = 198;
            parentWindow[EditorTable.CloneMenu(33476)] = 198;
            parentWindow[EditorTable.CloneMenu(40687)] = 199;
            parentWindow[EditorTable.CloneMenu(34456)] = 199;
            parentWindow[EditorTable.CloneMenu(40710)] = 200;
            parentWindow[EditorTable.CloneMenu(34528)] = 200;
            parentWindow[EditorTable.CloneMenu(40733)] = 201;
            parentWindow[EditorTable.CloneMenu(34473)] = 201;
            parentWindow[EditorTable.CloneMenu(40760)] = 202;
            parentWindow[EditorTable.CloneMenu(34486)] = 202;
            parentWindow[EditorTable.CloneMenu(40787)] = 203;
            parentWindow[EditorTable.CloneMenu(34509)] = 203;
            parentWindow[EditorTable.CloneMenu(40814)] = 204;
            parentWindow[EditorTable.CloneMenu(34596)] = 204;
            parentWindow[EditorTable.CloneMenu(40837)] = 205;
            parentWindow[EditorTable.CloneMenu(34541)] = 205;
            parentWindow[EditorTable.CloneMenu(40862)] = 206;
            parentWindow[EditorTable.CloneMenu(34554)] = 206;
            parentWindow[EditorTable.CloneMenu(40885)] = 207;
            parentWindow[EditorTable.CloneMenu(34577)] = 207;
            // Code 208 has a single key, from argument 33829. This is the last single-key code in
            // the method.
            parentWindow[EditorTable.CloneMenu(33829)] = 208;
            parentWindow[EditorTable.CloneMenu(40900)] = 209;
            parentWindow[EditorTable.CloneMenu(34609)] = 209;
            parentWindow[EditorTable.CloneMenu(38685)] = 210;
            parentWindow[EditorTable.CloneMenu(34677)] = 210;
            parentWindow[EditorTable.CloneMenu(40921)] = 211;
            parentWindow[EditorTable.CloneMenu(34622)] = 211;
            parentWindow[EditorTable.CloneMenu(40942)] = 212;
            parentWindow[EditorTable.CloneMenu(34635)] = 212;
            parentWindow[EditorTable.CloneMenu(40963)] = 213;
            parentWindow[EditorTable.CloneMenu(34690)] = 213;
            parentWindow[EditorTable.CloneMenu(40984)] = 214;
            parentWindow[EditorTable.CloneMenu(34658)] = 214;
            parentWindow[EditorTable.CloneMenu(41009)] = 215;
            // This is the second assignment for argument 33691, changing its code from 152 to 215.
            // Moving this line above the assignment for 152 would reverse which code the shared
            // string resolves to.
            parentWindow[EditorTable.CloneMenu(33691)] = 215;
            parentWindow[EditorTable.CloneMenu(41034)] = 216;
            parentWindow[EditorTable.CloneMenu(33511)] = 216;
            parentWindow[EditorTable.CloneMenu(41059)] = 217;
            parentWindow[EditorTable.CloneMenu(34771)] = 217;
            parentWindow[EditorTable.CloneMenu(41088)] = 218;
            parentWindow[EditorTable.CloneMenu(34716)] = 218;
            parentWindow[EditorTable.CloneMenu(41117)] = 219;
            parentWindow[EditorTable.CloneMenu(34729)] = 219;
            parentWindow[EditorTable.CloneMenu(41146)] = 220;
            parentWindow[EditorTable.CloneMenu(34752)] = 220;
            parentWindow[EditorTable.CloneMenu(41171)] = 221;
            parentWindow[EditorTable.CloneMenu(34784)] = 221;
            // Code 222 is the largest value assigned anywhere in the table, with keys from
            // arguments 41198 and 33736. When the method returns, the table holds codes 0 to 94
            // and 129 to 222. Every repeated argument holds the value from its last line.
            parentWindow[EditorTable.CloneMenu(41198)] = 222;
            parentWindow[EditorTable.CloneMenu(33736)] = 222;
        }
    }
}
