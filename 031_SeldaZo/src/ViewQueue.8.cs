/*
 * Builds a lookup table that turns strings into integer codes. Each key is the string that
 * CommandResolver.OrderProcess returns for a numeric argument, and each code is a literal.
 * SearchProcess replaces any earlier table by assigning a new Dictionary to the shared static
 * nextVariable field and then fills it with indexer assignments, so the table can only be read
 * after this method has run. Most codes get two key lines and some get one. The codes run from 0
 * to 94 and then from 129 to 222, and where an input number is repeated, its later assignment is
 * the one that stays.
 */
using System.Collections.Generic;
using SeldaZo;
using System.Windows.Controls;

namespace SeldaZo
{
    partial class ViewQueue : DialogLayout
    {
        /// <summary>
        /// Fills nextVariable in one straight pass. It takes no input and returns nothing, so
        /// callers see its result only through the field. Every entry uses the Dictionary indexer
        /// rather than Add, so a repeated key replaces its value instead of throwing. The order of
        /// the lines therefore decides the final value of any key set more than once. Because both
        /// the method and the field are static, every ViewQueue instance shares the one table it
        /// builds.
        /// </summary>
        private static void SearchProcess()
        {
            // A new instance is created on each call, so running SearchProcess again rebuilds the
            // table from scratch instead of adding to the old one. Code that kept a reference to
            // the earlier dictionary still sees that old object. No comparer is passed, so keys
            // match by the default string equality, which is ordinal and case-sensitive: strings
            // that differ only in letter case would be separate keys.
            nextVariable = new Dictionary<string, int>();
            // The table stores the string that OrderProcess returns, not the number passed to it,
            // so lookups must use that returned text. If OrderProcess returned null for some
            // argument, the Dictionary indexer would throw ArgumentNullException, and every entry
            // after that line would be missing.
            nextVariable[CommandResolver.OrderProcess(31891)] = 0;
            nextVariable[CommandResolver.OrderProcess(31902)] = 1;
            // Here two different input numbers, 38987 and 31915, both map to code 2. A lookup of
            // either resulting string yields 2. This pattern of two keys sharing one code repeats
            // for most codes below, while codes such as 0, 1 and 3 have a single key.
            nextVariable[CommandResolver.OrderProcess(38987)] = 2;
            nextVariable[CommandResolver.OrderProcess(31915)] = 2;
            nextVariable[CommandResolver.OrderProcess(31932)] = 3;
            nextVariable[CommandResolver.OrderProcess(39006)] = 4;
            nextVariable[CommandResolver.OrderProcess(31953)] = 4;
            nextVariable[CommandResolver.OrderProcess(31966)] = 5;
            nextVariable[CommandResolver.OrderProcess(31981)] = 6;
            nextVariable[CommandResolver.OrderProcess(39029)] = 7;
            nextVariable[CommandResolver.OrderProcess(32770)] = 7;
            nextVariable[CommandResolver.OrderProcess(32021)] = 8;
            nextVariable[CommandResolver.OrderProcess(32040)] = 9;
            nextVariable[CommandResolver.OrderProcess(39046)] = 10;
            nextVariable[CommandResolver.OrderProcess(32061)] = 10;
            nextVariable[CommandResolver.OrderProcess(32078)] = 11;
            nextVariable[CommandResolver.OrderProcess(32087)] = 12;
            nextVariable[CommandResolver.OrderProcess(33818)] = 13;
            // OrderProcess(32098) is assigned 13 here, but the same call appears again further
            // down with 141. The indexer overwrites, so if the call returns the same string both
            // times, this key ends the method at 141, not 13. Code 13 then stays reachable only
            // through the key from 33818.
            nextVariable[CommandResolver.OrderProcess(32098)] = 13;
            // From code 14 through code 31, each value has exactly one key line, unlike the paired
            // entries before and after this run.
            nextVariable[CommandResolver.OrderProcess(32111)] = 14;
            nextVariable[CommandResolver.OrderProcess(32124)] = 15;
            nextVariable[CommandResolver.OrderProcess(32135)] = 16;
            nextVariable[CommandResolver.OrderProcess(32144)] = 17;
            nextVariable[CommandResolver.OrderProcess(32151)] = 18;
            nextVariable[CommandResolver.OrderProcess(32158)] = 19;
            nextVariable[CommandResolver.OrderProcess(32169)] = 20;
            nextVariable[CommandResolver.OrderProcess(32178)] = 21;
            nextVariable[CommandResolver.OrderProcess(32187)] = 22;
            nextVariable[CommandResolver.OrderProcess(32194)] = 23;
            nextVariable[CommandResolver.OrderProcess(32205)] = 24;
            nextVariable[CommandResolver.OrderProcess(32216)] = 25;
            nextVariable[CommandResolver.OrderProcess(32225)] = 26;
            nextVariable[CommandResolver.OrderProcess(32236)] = 27;
            nextVariable[CommandResolver.OrderProcess(32255)] = 28;
            nextVariable[CommandResolver.OrderProcess(32264)] = 29;
            nextVariable[CommandResolver.OrderProcess(32275)] = 30;
            nextVariable[CommandResolver.OrderProcess(32290)] = 31;
            nextVariable[CommandResolver.OrderProcess(39071)] = 32;
            nextVariable[CommandResolver.OrderProcess(32307)] = 32;
            nextVariable[CommandResolver.OrderProcess(39090)] = 33;
            nextVariable[CommandResolver.OrderProcess(32312)] = 33;
            nextVariable[CommandResolver.OrderProcess(39101)] = 34;
            nextVariable[CommandResolver.OrderProcess(32315)] = 34;
            nextVariable[CommandResolver.OrderProcess(39110)] = 35;
            nextVariable[CommandResolver.OrderProcess(32318)] = 35;
            // The input numbers are not in order and jump around, for example 38751 here and small
            // arguments such as 166 and 163 further down, while the assigned codes climb steadily.
            // The order of the lines matters only where a key repeats, because a Dictionary lookup
            // does not depend on insertion order.
            nextVariable[CommandResolver.OrderProcess(38751)] = 36;
            nextVariable[CommandResolver.OrderProcess(32321)] = 36;
            nextVariable[CommandResolver.OrderProcess(39117)] = 37;
            nextVariable[CommandResolver.OrderProcess(32324)] = 37;
            nextVariable[CommandResolver.OrderProcess(39132)] = 38;
            nextVariable[CommandResolver.OrderProcess(32327)] = 38;
            nextVariable[CommandResolver.OrderProcess(39139)] = 39;
            nextVariable[CommandResolver.OrderProcess(32330)] = 39;
            nextVariable[CommandResolver.OrderProcess(39150)] = 40;
            nextVariable[CommandResolver.OrderProcess(166)] = 40;
            nextVariable[CommandResolver.OrderProcess(39157)] = 41;
            nextVariable[CommandResolver.OrderProcess(32333)] = 41;
            nextVariable[CommandResolver.OrderProcess(39166)] = 42;
            nextVariable[CommandResolver.OrderProcess(32336)] = 42;
            nextVariable[CommandResolver.OrderProcess(39179)] = 43;
            nextVariable[CommandResolver.OrderProcess(32339)] = 43;
            nextVariable[CommandResolver.OrderProcess(39190)] = 44;
            nextVariable[CommandResolver.OrderProcess(32342)] = 44;
            nextVariable[CommandResolver.OrderProcess(39203)] = 45;
            nextVariable[CommandResolver.OrderProcess(32345)] = 45;
            nextVariable[CommandResolver.OrderProcess(39208)] = 46;
            nextVariable[CommandResolver.OrderProcess(32348)] = 46;
            nextVariable[CommandResolver.OrderProcess(39213)] = 47;
            nextVariable[CommandResolver.OrderProcess(32351)] = 47;
            nextVariable[CommandResolver.OrderProcess(39228)] = 48;
            nextVariable[CommandResolver.OrderProcess(32354)] = 48;
            nextVariable[CommandResolver.OrderProcess(39233)] = 49;
            nextVariable[CommandResolver.OrderProcess(32357)] = 49;
            nextVariable[CommandResolver.OrderProcess(39244)] = 50;
            nextVariable[CommandResolver.OrderProcess(32360)] = 50;
            nextVariable[CommandResolver.OrderProcess(39251)] = 51;
            nextVariable[CommandResolver.OrderProcess(32363)] = 51;
            nextVariable[CommandResolver.OrderProcess(39262)] = 52;
            nextVariable[CommandResolver.OrderProcess(32366)] = 52;
            nextVariable[CommandResolver.OrderProcess(39269)] = 53;
            nextVariable[CommandResolver.OrderProcess(32369)] = 53;
            nextVariable[CommandResolver.OrderProcess(39284)] = 54;
            nextVariable[CommandResolver.OrderProcess(163)] = 54;
            nextVariable[CommandResolver.OrderProcess(38702)] = 55;
            nextVariable[CommandResolver.OrderProcess(32372)] = 55;
            nextVariable[CommandResolver.OrderProcess(39297)] = 56;
            nextVariable[CommandResolver.OrderProcess(32375)] = 56;
            nextVariable[CommandResolver.OrderProcess(39302)] = 57;
            nextVariable[CommandResolver.OrderProcess(32378)] = 57;
            nextVariable[CommandResolver.OrderProcess(39309)] = 58;
            nextVariable[CommandResolver.OrderProcess(32381)] = 58;
            // Code 59 has a single key line, unlike its neighbours 58 and 60, which each have two.
            nextVariable[CommandResolver.OrderProcess(32384)] = 59;
            nextVariable[CommandResolver.OrderProcess(39318)] = 60;
            nextVariable[CommandResolver.OrderProcess(32407)] = 60;
            // Codes 61 and 63 likewise get one key line each, between the paired codes 60, 62 and
            // 64.
            nextVariable[CommandResolver.OrderProcess(32426)] = 61;
            nextVariable[CommandResolver.OrderProcess(39337)] = 62;
            nextVariable[CommandResolver.OrderProcess(32451)] = 62;
            nextVariable[CommandResolver.OrderProcess(32474)] = 63;
            nextVariable[CommandResolver.OrderProcess(39364)] = 64;
            nextVariable[CommandResolver.OrderProcess(33192)] = 64;
            nextVariable[CommandResolver.OrderProcess(39383)] = 65;
            nextVariable[CommandResolver.OrderProcess(32514)] = 65;
            nextVariable[CommandResolver.OrderProcess(39394)] = 66;
            nextVariable[CommandResolver.OrderProcess(32517)] = 66;
            nextVariable[CommandResolver.OrderProcess(39403)] = 67;
            nextVariable[CommandResolver.OrderProcess(32520)] = 67;
            nextVariable[CommandResolver.OrderProcess(39410)] = 68;
            nextVariable[CommandResolver.OrderProcess(30634)] = 68;
            nextVariable[CommandResolver.OrderProcess(39421)] = 69;
            nextVariable[CommandResolver.OrderProcess(32523)] = 69;
            nextVariable[CommandResolver.OrderProcess(39436)] = 70;
            nextVariable[CommandResolver.OrderProcess(32526)] = 70;
            nextVariable[CommandResolver.OrderProcess(39443)] = 71;
            nextVariable[CommandResolver.OrderProcess(31032)] = 71;
            nextVariable[CommandResolver.OrderProcess(39454)] = 72;
            nextVariable[CommandResolver.OrderProcess(32529)] = 72;
            nextVariable[CommandResolver.OrderProcess(39461)] = 73;
            nextVariable[CommandResolver.OrderProcess(32532)] = 73;
            nextVariable[CommandResolver.OrderProcess(39470)] = 74;
            nextVariable[CommandResolver.OrderProcess(32535)] = 74;
            nextVariable[CommandResolver.OrderProcess(39479)] = 75;
            nextVariable[CommandResolver.OrderProcess(32538)] = 75;
            nextVariable[CommandResolver.OrderProcess(39490)] = 76;
            nextVariable[CommandResolver.OrderProcess(32541)] = 76;
            // OrderProcess(33594) is first given 77 here and is set again to 149 further down.
            // After the method finishes, this key reads 149, and code 77 is reached only through
            // the key from 32544.
            nextVariable[CommandResolver.OrderProcess(33594)] = 77;
            nextVariable[CommandResolver.OrderProcess(32544)] = 77;
            nextVariable[CommandResolver.OrderProcess(39503)] = 78;
            nextVariable[CommandResolver.OrderProcess(32547)] = 78;
            nextVariable[CommandResolver.OrderProcess(39508)] = 79;
            nextVariable[CommandResolver.OrderProcess(32550)] = 79;
            nextVariable[CommandResolver.OrderProcess(38680)] = 80;
            nextVariable[CommandResolver.OrderProcess(32553)] = 80;
            nextVariable[CommandResolver.OrderProcess(39523)] = 81;
            nextVariable[CommandResolver.OrderProcess(32556)] = 81;
            nextVariable[CommandResolver.OrderProcess(39534)] = 82;
            nextVariable[CommandResolver.OrderProcess(32559)] = 82;
            nextVariable[CommandResolver.OrderProcess(39541)] = 83;
            nextVariable[CommandResolver.OrderProcess(32562)] = 83;
            nextVariable[CommandResolver.OrderProcess(39552)] = 84;
            nextVariable[CommandResolver.OrderProcess(32565)] = 84;
            nextVariable[CommandResolver.OrderProcess(39559)] = 85;
            nextVariable[CommandResolver.OrderProcess(32568)] = 85;
            nextVariable[CommandResolver.OrderProcess(39574)] = 86;
            nextVariable[CommandResolver.OrderProcess(32571)] = 86;
            nextVariable[CommandResolver.OrderProcess(39587)] = 87;
            nextVariable[CommandResolver.OrderProcess(32574)] = 87;
            nextVariable[CommandResolver.OrderProcess(39598)] = 88;
            nextVariable[CommandResolver.OrderProcess(32577)] = 88;
            nextVariable[CommandResolver.OrderProcess(39603)] = 89;
            nextVariable[CommandResolver.OrderProcess(32580)] = 89;
            nextVariable[CommandResolver.OrderProcess(39610)] = 90;
            nextVariable[CommandResolver.OrderProcess(32583)] = 90;
            // Codes 91, 92 and 93 each have one key line. Code 94 below ends the first block of
            // codes.
            nextVariable[CommandResolver.OrderProcess(32586)] = 91;
            nextVariable[CommandResolver.OrderProcess(32605)] = 92;
            nextVariable[CommandResolver.OrderProcess(32612)] = 93;
            nextVariable[CommandResolver.OrderProcess(39619)] = 94;
            nextVariable[CommandResolver.OrderProcess(32633)] = 94;
            // The codes jump from 94 straight to 129 here. No entry in the table has any value
            // from 95 through 128, so a caller searching the values for one of those codes will
            // find nothing.
            nextVariable[CommandResolver.OrderProcess(39634)] = 129;
            nextVariable[CommandResolver.OrderProcess(32654)] = 129;
            nextVariable[CommandResolver.OrderProcess(39651)] = 130;
            nextVariable[CommandResolver.OrderProcess(32675)] = 130;
            nextVariable[CommandResolver.OrderProcess(38579)] = 131;
            nextVariable[CommandResolver.OrderProcess(32684)] = 131;
            nextVariable[CommandResolver.OrderProcess(32701)] = 132;
            nextVariable[CommandResolver.OrderProcess(32753)] = 132;
            nextVariable[CommandResolver.OrderProcess(38562)] = 133;
            nextVariable[CommandResolver.OrderProcess(32718)] = 133;
            nextVariable[CommandResolver.OrderProcess(32725)] = 134;
            nextVariable[CommandResolver.OrderProcess(33704)] = 134;
            nextVariable[CommandResolver.OrderProcess(39664)] = 135;
            nextVariable[CommandResolver.OrderProcess(32738)] = 135;
            nextVariable[CommandResolver.OrderProcess(39673)] = 136;
            nextVariable[CommandResolver.OrderProcess(33289)] = 136;
            nextVariable[CommandResolver.OrderProcess(39688)] = 137;
            nextVariable[CommandResolver.OrderProcess(33880)] = 137;
            nextVariable[CommandResolver.OrderProcess(39699)] = 138;
            nextVariable[CommandResolver.OrderProcess(33397)] = 138;
            nextVariable[CommandResolver.OrderProcess(39710)] = 139;
            nextVariable[CommandResolver.OrderProcess(32818)] = 139;
            nextVariable[CommandResolver.OrderProcess(39729)] = 140;
            // OrderProcess(33573) receives 140 here and is set again to 184 further down. Code 140
            // therefore survives only through the key from 39729.
            nextVariable[CommandResolver.OrderProcess(33573)] = 140;
            nextVariable[CommandResolver.OrderProcess(39748)] = 141;
            // This is the second assignment for OrderProcess(32098). It replaces the 13 set
            // earlier, so this key ends at 141, the same code as the key from 39748.
            nextVariable[CommandResolver.OrderProcess(32098)] = 141;
            nextVariable[CommandResolver.OrderProcess(39763)] = 142;
            nextVariable[CommandResolver.OrderProcess(33797)] = 142;
            nextVariable[CommandResolver.OrderProcess(39784)] = 143;
            nextVariable[CommandResolver.OrderProcess(33246)] = 143;
            // Codes 144 and 145 each have a single key line, between paired codes on either side.
            nextVariable[CommandResolver.OrderProcess(33723)] = 144;
            nextVariable[CommandResolver.OrderProcess(33640)] = 145;
            nextVariable[CommandResolver.OrderProcess(39803)] = 146;
            nextVariable[CommandResolver.OrderProcess(33774)] = 146;
            nextVariable[CommandResolver.OrderProcess(38598)] = 147;
            nextVariable[CommandResolver.OrderProcess(33853)] = 147;
            // OrderProcess(33836) is set to 148 here and overwritten with 183 later. Code 148 is
            // left reachable only through the key from 33203.
            nextVariable[CommandResolver.OrderProcess(33836)] = 148;
            nextVariable[CommandResolver.OrderProcess(33203)] = 148;
            nextVariable[CommandResolver.OrderProcess(39816)] = 149;
            // This repeats OrderProcess(33594). The 149 written here overwrites the 77 given
            // earlier, so after the fill that string maps to 149, together with the key from
            // 39816.
            nextVariable[CommandResolver.OrderProcess(33594)] = 149;
            nextVariable[CommandResolver.OrderProcess(38623)] = 150;
            nextVariable[CommandResolver.OrderProcess(32985)] = 150;
            nextVariable[CommandResolver.OrderProcess(33004)] = 151;
            nextVariable[CommandResolver.OrderProcess(32956)] = 151;
            // OrderProcess(33691) is given 152 here and 215 further down. The final value for this
            // key is 215, and code 152 stays reachable through the key from 33315.
            nextVariable[CommandResolver.OrderProcess(33691)] = 152;
            nextVariable[CommandResolver.OrderProcess(33315)] = 152;
            nextVariable[CommandResolver.OrderProcess(38545)] = 153;
            nextVariable[CommandResolver.OrderProcess(33550)] = 153;
            nextVariable[CommandResolver.OrderProcess(39841)] = 154;
            nextVariable[CommandResolver.OrderProcess(33451)] = 154;
            nextVariable[CommandResolver.OrderProcess(38728)] = 155;
            nextVariable[CommandResolver.OrderProcess(33098)] = 155;
            nextVariable[CommandResolver.OrderProcess(33127)] = 156;
            nextVariable[CommandResolver.OrderProcess(33670)] = 156;
            nextVariable[CommandResolver.OrderProcess(39864)] = 157;
            nextVariable[CommandResolver.OrderProcess(33625)] = 157;
            nextVariable[CommandResolver.OrderProcess(39887)] = 158;
            nextVariable[CommandResolver.OrderProcess(33747)] = 158;
            nextVariable[CommandResolver.OrderProcess(39912)] = 159;
            nextVariable[CommandResolver.OrderProcess(33167)] = 159;
            nextVariable[CommandResolver.OrderProcess(39941)] = 160;
            nextVariable[CommandResolver.OrderProcess(33954)] = 160;
            nextVariable[CommandResolver.OrderProcess(39952)] = 161;
            nextVariable[CommandResolver.OrderProcess(33899)] = 161;
            nextVariable[CommandResolver.OrderProcess(39969)] = 162;
            nextVariable[CommandResolver.OrderProcess(33912)] = 162;
            nextVariable[CommandResolver.OrderProcess(39986)] = 163;
            nextVariable[CommandResolver.OrderProcess(33978)] = 163;
            nextVariable[CommandResolver.OrderProcess(40009)] = 164;
            nextVariable[CommandResolver.OrderProcess(33935)] = 164;
            nextVariable[CommandResolver.OrderProcess(40038)] = 165;
            nextVariable[CommandResolver.OrderProcess(33967)] = 165;
            nextVariable[CommandResolver.OrderProcess(40059)] = 166;
            nextVariable[CommandResolver.OrderProcess(33392)] = 166;
            nextVariable[CommandResolver.OrderProcess(40076)] = 167;
            nextVariable[CommandResolver.OrderProcess(33991)] = 167;
            nextVariable[CommandResolver.OrderProcess(40101)] = 168;
            nextVariable[CommandResolver.OrderProcess(34063)] = 168;
            nextVariable[CommandResolver.OrderProcess(40112)] = 169;
            nextVariable[CommandResolver.OrderProcess(34008)] = 169;
            nextVariable[CommandResolver.OrderProcess(40141)] = 170;
            nextVariable[CommandResolver.OrderProcess(34021)] = 170;
            nextVariable[CommandResolver.OrderProcess(40170)] = 171;
            nextVariable[CommandResolver.OrderProcess(34044)] = 171;
            nextVariable[CommandResolver.OrderProcess(40189)] = 172;
            nextVariable[CommandResolver.OrderProcess(34131)] = 172;
            nextVariable[CommandResolver.OrderProcess(40214)] = 173;
            nextVariable[CommandResolver.OrderProcess(34076)] = 173;
            nextVariable[CommandResolver.OrderProcess(40239)] = 174;
            nextVariable[CommandResolver.OrderProcess(34089)] = 174;
            nextVariable[CommandResolver.OrderProcess(40254)] = 175;
            nextVariable[CommandResolver.OrderProcess(34112)] = 175;
            nextVariable[CommandResolver.OrderProcess(40275)] = 176;
            nextVariable[CommandResolver.OrderProcess(33618)] = 176;
            nextVariable[CommandResolver.OrderProcess(40286)] = 177;
            nextVariable[CommandResolver.OrderProcess(34144)] = 177;
            nextVariable[CommandResolver.OrderProcess(40303)] = 178;
            nextVariable[CommandResolver.OrderProcess(34212)] = 178;
            nextVariable[CommandResolver.OrderProcess(40330)] = 179;
            nextVariable[CommandResolver.OrderProcess(34157)] = 179;
            nextVariable[CommandResolver.OrderProcess(40359)] = 180;
            nextVariable[CommandResolver.OrderProcess(34170)] = 180;
            nextVariable[CommandResolver.OrderProcess(38665)] = 181;
            nextVariable[CommandResolver.OrderProcess(34225)] = 181;
            nextVariable[CommandResolver.OrderProcess(38713)] = 182;
            nextVariable[CommandResolver.OrderProcess(34193)] = 182;
            nextVariable[CommandResolver.OrderProcess(40388)] = 183;
            // This overwrites the 148 set earlier for OrderProcess(33836). The key now reads 183,
            // shared with the key from 40388.
            nextVariable[CommandResolver.OrderProcess(33836)] = 183;
            // This overwrites the 140 set earlier for OrderProcess(33573). The key ends at 184,
            // alongside the key from 33433.
            nextVariable[CommandResolver.OrderProcess(33573)] = 184;
            nextVariable[CommandResolver.OrderProcess(33433)] = 184;
            nextVariable[CommandResolver.OrderProcess(40403)] = 185;
            nextVariable[CommandResolver.OrderProcess(34306)] = 185;
            nextVariable[CommandResolver.OrderProcess(40424)] = 186;
            nextVariable[CommandResolver.OrderProcess(34251)] = 186;
            nextVariable[CommandResolver.OrderProcess(40443)] = 187;
            nextVariable[CommandResolver.OrderProcess(34264)] = 187;
            nextVariable[CommandResolver.OrderProcess(40468)] = 188;
            nextVariable[CommandResolver.OrderProcess(34287)] = 188;
            nextVariable[CommandResolver.OrderProcess(40493)] = 189;
            nextVariable[CommandResolver.OrderProcess(34319)] = 189;
            nextVariable[CommandResolver.OrderProcess(40514)] = 190;
            nextVariable[CommandResolver.OrderProcess(33659)] = 190;
            nextVariable[CommandResolver.OrderProcess(40541)] = 191;
            nextVariable[CommandResolver.OrderProcess(33529)] = 191;
            nextVariable[CommandResolver.OrderProcess(38795)] = 192;
            nextVariable[CommandResolver.OrderProcess(34419)] = 192;
            nextVariable[CommandResolver.OrderProcess(40566)] = 193;
            nextVariable[CommandResolver.OrderProcess(34364)] = 193;
            nextVariable[CommandResolver.OrderProcess(40585)] = 194;
            nextVariable[CommandResolver.OrderProcess(34377)] = 194;
            nextVariable[CommandResolver.OrderProcess(40610)] = 195;
            nextVariable[CommandResolver.OrderProcess(34443)] = 195;
            nextVariable[CommandResolver.OrderProcess(40637)] = 196;
            nextVariable[CommandResolver.OrderProcess(34400)] = 196;
            nextVariable[CommandResolver.OrderProcess(38646)] = 197;
            nextVariable[CommandResolver.OrderProcess(34432)] = 197;
            nextVariable[CommandResolver.OrderProcess(40664)] = 198;
            nextVariable[CommandResolver.OrderProcess(33476)] = 198;
            nextVariable[CommandResolver.OrderProcess(40687)] = 199;
            nextVariable[CommandResolver.OrderProcess(34456)] = 199;
            nextVariable[CommandResolver.OrderProcess(40710)] = 200;
            nextVariable[CommandResolver.OrderProcess(34528)] = 200;
            nextVariable[CommandResolver.OrderProcess(40733)] = 201;
            nextVariable[CommandResolver.OrderProcess(34473)] = 201;
            nextVariable[CommandResolver.OrderProcess(40760)] = 202;
            nextVariable[CommandResolver.OrderProcess(34486)] = 202;
            nextVariable[CommandResolver.OrderProcess(40787)] = 203;
            nextVariable[CommandResolver.OrderProcess(34509)] = 203;
            nextVariable[CommandResolver.OrderProcess(40814)] = 204;
            nextVariable[CommandResolver.OrderProcess(34596)] = 204;
            nextVariable[CommandResolver.OrderProcess(40837)] = 205;
            nextVariable[CommandResolver.OrderProcess(34541)] = 205;
            nextVariable[CommandResolver.OrderProcess(40862)] = 206;
            nextVariable[CommandResolver.OrderProcess(34554)] = 206;
            nextVariable[CommandResolver.OrderProcess(40885)] = 207;
            nextVariable[CommandResolver.OrderProcess(34577)] = 207;
            // Code 208 has only one key line, breaking the run of pairs on either side.
            nextVariable[CommandResolver.OrderProcess(33829)] = 208;
            nextVariable[CommandResolver.OrderProcess(40900)] = 209;
            nextVariable[CommandResolver.OrderProcess(34609)] = 209;
            nextVariable[CommandResolver.OrderProcess(38685)] = 210;
            nextVariable[CommandResolver.OrderProcess(34677)] = 210;
            nextVariable[CommandResolver.OrderProcess(40921)] = 211;
            nextVariable[CommandResolver.OrderProcess(34622)] = 211;
            nextVariable[CommandResolver.OrderProcess(40942)] = 212;
            nextVariable[CommandResolver.OrderProcess(34635)] = 212;
            nextVariable[CommandResolver.OrderProcess(40963)] = 213;
            nextVariable[CommandResolver.OrderProcess(34690)] = 213;
            nextVariable[CommandResolver.OrderProcess(40984)] = 214;
            nextVariable[CommandResolver.OrderProcess(34658)] = 214;
            nextVariable[CommandResolver.OrderProcess(41009)] = 215;
            // This replaces the 152 set earlier for OrderProcess(33691), so the final value for
            // this key is 215, shared with the key from 41009.
            nextVariable[CommandResolver.OrderProcess(33691)] = 215;
            nextVariable[CommandResolver.OrderProcess(41034)] = 216;
            nextVariable[CommandResolver.OrderProcess(33511)] = 216;
            nextVariable[CommandResolver.OrderProcess(41059)] = 217;
            nextVariable[CommandResolver.OrderProcess(34771)] = 217;
            nextVariable[CommandResolver.OrderProcess(41088)] = 218;
            nextVariable[CommandResolver.OrderProcess(34716)] = 218;
            nextVariable[CommandResolver.OrderProcess(41117)] = 219;
            nextVariable[CommandResolver.OrderProcess(34729)] = 219;
            nextVariable[CommandResolver.OrderProcess(41146)] = 220;
            nextVariable[CommandResolver.OrderProcess(34752)] = 220;
            nextVariable[CommandResolver.OrderProcess(41171)] = 221;
            nextVariable[CommandResolver.OrderProcess(34784)] = 221;
            // Code 222 is the largest value placed in the table. Once these two last assignments
            // run, the table holds every key set above, each with the value from its latest line.
            nextVariable[CommandResolver.OrderProcess(41198)] = 222;
            nextVariable[CommandResolver.OrderProcess(33736)] = 222;
        }
    }
}
