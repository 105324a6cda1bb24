using System.Collections.Generic;
using System.Windows;

namespace SeldaZo
{
    internal partial class ActivityTable : RegistryHelper
    {
        #region methods
        /// <summary>
        /// Rebuilds the static name-to-code table from scratch. Several names map to one code, so
        /// the table cannot be turned around into a code-to-name map without losing entries. Codes
        /// run from 0 to 94 and from 129 to 222; no name maps to 95 through 128.
        /// </summary>
        private static void CloseResource()
        {
            // A new dictionary is created and assigned before it is filled, so any entries from an
            // earlier call are dropped, not merged. Other code holding the old instance keeps
            // seeing the old contents. The default comparer is used, so lookups are ordinal and
            // case-sensitive, and a name that differs only in case will not be found.
            ActivityTable.childUserData = new Dictionary<string, int>();
            // Entries are written with the indexer, not Add. A repeated key does not throw; the
            // later line silently replaces the earlier value. Several keys below do repeat, so the
            // order of these lines decides the final codes. A null name from SelectPage would make
            // the indexer throw ArgumentNullException and leave the table partly filled.
            childUserData[AspectStack.SelectPage(31891)] = 0;
            childUserData[AspectStack.SelectPage(31902)] = 1;
            // From here on, most codes are written twice: first under the name on the first line
            // of the pair, then under the name on the second line. Both names end up mapped to the
            // same code unless a later line overwrites one of them.
            childUserData[AspectStack.SelectPage(38987)] = 2;
            childUserData[AspectStack.SelectPage(31915)] = 2;
            childUserData[AspectStack.SelectPage(31932)] = 3;
            childUserData[AspectStack.SelectPage(39006)] = 4;
            childUserData[AspectStack.SelectPage(31953)] = 4;
            childUserData[AspectStack.SelectPage(31966)] = 5;
            childUserData[AspectStack.SelectPage(31981)] = 6;
            childUserData[AspectStack.SelectPage(39029)] = 7;
            childUserData[AspectStack.SelectPage(32770)] = 7;
            childUserData[AspectStack.SelectPage(32021)] = 8;
            childUserData[AspectStack.SelectPage(32040)] = 9;
            childUserData[AspectStack.SelectPage(39046)] = 10;
            childUserData[AspectStack.SelectPage(32061)] = 10;
            childUserData[AspectStack.SelectPage(32078)] = 11;
            childUserData[AspectStack.SelectPage(32087)] = 12;
            childUserData[AspectStack.SelectPage(33818)] = 13;
            // The SelectPage(32098) key is written again further down with 141. Because the later
            // write wins, the final table maps it to 141, not 13. Only the SelectPage(33818) name
            // keeps 13.
            childUserData[AspectStack.SelectPage(32098)] = 13;
            childUserData[AspectStack.SelectPage(32111)] = 14;
            childUserData[AspectStack.SelectPage(32124)] = 15;
            childUserData[AspectStack.SelectPage(32135)] = 16;
            childUserData[AspectStack.SelectPage(32144)] = 17;
            childUserData[AspectStack.SelectPage(32151)] = 18;
            childUserData[AspectStack.SelectPage(32158)] = 19;
            childUserData[AspectStack.SelectPage(32169)] = 20;
            childUserData[AspectStack.SelectPage(32178)] = 21;
            childUserData[AspectStack.SelectPage(32187)] = 22;
            childUserData[AspectStack.SelectPage(32194)] = 23;
            childUserData[AspectStack.SelectPage(32205)] = 24;
            childUserData[AspectStack.SelectPage(32216)] = 25;
            childUserData[AspectStack.SelectPage(32225)] = 26;
            childUserData[AspectStack.SelectPage(32236)] = 27;
            childUserData[AspectStack.SelectPage(32255)] = 28;
            childUserData[AspectStack.SelectPage(32264)] = 29;
            childUserData[AspectStack.SelectPage(32275)] = 30;
            childUserData[AspectStack.SelectPage(32290)] = 31;
            childUserData[AspectStack.SelectPage(39071)] = 32;
            childUserData[AspectStack.SelectPage(32307)] = 32;
            childUserData[AspectStack.SelectPage(39090)] = 33;
            childUserData[AspectStack.SelectPage(32312)] = 33;
            childUserData[AspectStack.SelectPage(39101)] = 34;
            childUserData[AspectStack.SelectPage(32315)] = 34;
            childUserData[AspectStack.SelectPage(39110)] = 35;
            childUserData[AspectStack.SelectPage(32318)] = 35;
            childUserData[AspectStack.SelectPage(38751)] = 36;
            childUserData[AspectStack.SelectPage(32321)] = 36;
            childUserData[AspectStack.SelectPage(39117)] = 37;
            childUserData[AspectStack.SelectPage(32324)] = 37;
            childUserData[AspectStack.SelectPage(39132)] = 38;
            childUserData[AspectStack.SelectPage(32327)] = 38;
            childUserData[AspectStack.SelectPage(39139)] = 39;
            childUserData[AspectStack.SelectPage(32330)] = 39;
            childUserData[AspectStack.SelectPage(39150)] = 40;
            childUserData[AspectStack.SelectPage(166)] = 40;
            childUserData[AspectStack.SelectPage(39157)] = 41;
            childUserData[AspectStack.SelectPage(32333)] = 41;
            childUserData[AspectStack.SelectPage(39166)] = 42;
            childUserData[AspectStack.SelectPage(32336)] = 42;
            childUserData[AspectStack.SelectPage(39179)] = 43;
            childUserData[AspectStack.SelectPage(32339)] = 43;
            childUserData[AspectStack.SelectPage(39190)] = 44;
            childUserData[AspectStack.SelectPage(32342)] = 44;
            childUserData[AspectStack.SelectPage(39203)] = 45;
            childUserData[AspectStack.SelectPage(32345)] = 45;
            childUserData[AspectStack.SelectPage(39208)] = 46;
            childUserData[AspectStack.SelectPage(32348)] = 46;
            childUserData[AspectStack.SelectPage(39213)] = 47;
            childUserData[AspectStack.SelectPage(32351)] = 47;
            childUserData[AspectStack.SelectPage(39228)] = 48;
            childUserData[AspectStack.SelectPage(32354)] = 48;
            childUserData[AspectStack.SelectPage(39233)] = 49;
            childUserData[AspectStack.SelectPage(32357)] = 49;
            childUserData[AspectStack.SelectPage(39244)] = 50;
            childUserData[AspectStack.SelectPage(32360)] = 50;
            childUserData[AspectStack.SelectPage(39251)] = 51;
            childUserData[AspectStack.SelectPage(32363)] = 51;
            childUserData[AspectStack.SelectPage(39262)] = 52;
            childUserData[AspectStack.SelectPage(32366)] = 52;
            childUserData[AspectStack.SelectPage(39269)] = 53;
            childUserData[AspectStack.SelectPage(32369)] = 53;
            childUserData[AspectStack.SelectPage(39284)] = 54;
            childUserData[AspectStack.SelectPage(163)] = 54;
            childUserData[AspectStack.SelectPage(38702)] = 55;
            childUserData[AspectStack.SelectPage(32372)] = 55;
            childUserData[AspectStack.SelectPage(39297)] = 56;
            childUserData[AspectStack.SelectPage(32375)] = 56;
            childUserData[AspectStack.SelectPage(39302)] = 57;
            childUserData[AspectStack.SelectPage(32378)] = 57;
            childUserData[AspectStack.SelectPage(39309)] = 58;
            childUserData[AspectStack.SelectPage(32381)] = 58;
            // Code 59 has a single name, as do 61 and 63. Lookups for these codes go through one
            // name only.
            childUserData[AspectStack.SelectPage(32384)] = 59;
            childUserData[AspectStack.SelectPage(39318)] = 60;
            childUserData[AspectStack.SelectPage(32407)] = 60;
            childUserData[AspectStack.SelectPage(32426)] = 61;
            childUserData[AspectStack.SelectPage(39337)] = 62;
            childUserData[AspectStack.SelectPage(32451)] = 62;
            childUserData[AspectStack.SelectPage(32474)] = 63;
            childUserData[AspectStack.SelectPage(39364)] = 64;
            childUserData[AspectStack.SelectPage(33192)] = 64;
            childUserData[AspectStack.SelectPage(39383)] = 65;
            childUserData[AspectStack.SelectPage(32514)] = 65;
            childUserData[AspectStack.SelectPage(39394)] = 66;
            childUserData[AspectStack.SelectPage(32517)] = 66;
            childUserData[AspectStack.SelectPage(39403)] = 67;
            childUserData[AspectStack.SelectPage(32520)] = 67;
            childUserData[AspectStack.SelectPage(39410)] = 68;
            childUserData[AspectStack.SelectPage(30634)] = 68;
            childUserData[AspectStack.SelectPage(39421)] = 69;
            childUserData[AspectStack.SelectPage(32523)] = 69;
            childUserData[AspectStack.SelectPage(39436)] = 70;
            childUserData[AspectStack.SelectPage(32526)] = 70;
            childUserData[AspectStack.SelectPage(39443)] = 71;
            childUserData[AspectStack.SelectPage(31032)] = 71;
            childUserData[AspectStack.SelectPage(39454)] = 72;
            childUserData[AspectStack.SelectPage(32529)] = 72;
            childUserData[AspectStack.SelectPage(39461)] = 73;
            childUserData[AspectStack.SelectPage(32532)] = 73;
            childUserData[AspectStack.SelectPage(39470)] = 74;
            childUserData[AspectStack.SelectPage(32535)] = 74;
            childUserData[AspectStack.SelectPage(39479)] = 75;
            childUserData[AspectStack.SelectPage(32538)] = 75;
            childUserData[AspectStack.SelectPage(39490)] = 76;
            childUserData[AspectStack.SelectPage(32541)] = 76;
            // The SelectPage(33594) key is written again later with 149. The later write wins, so
            // only SelectPage(39503)... is not involved here; after the whole method runs, code 77
            // is reached only through SelectPage(32544).
            childUserData[AspectStack.SelectPage(33594)] = 77;
            childUserData[AspectStack.SelectPage(32544)] = 77;
            childUserData[AspectStack.SelectPage(39503)] = 78;
            childUserData[AspectStack.SelectPage(32547)] = 78;
            childUserData[AspectStack.SelectPage(39508)] = 79;
            childUserData[AspectStack.SelectPage(32550)] = 79;
            childUserData[AspectStack.SelectPage(38680)] = 80;
            childUserData[AspectStack.SelectPage(32553)] = 80;
            childUserData[AspectStack.SelectPage(39523)] = 81;
            childUserData[AspectStack.SelectPage(32556)] = 81;
            childUserData[AspectStack.SelectPage(39534)] = 82;
            childUserData[AspectStack.SelectPage(32559)] = 82;
            childUserData[AspectStack.SelectPage(39541)] = 83;
            childUserData[AspectStack.SelectPage(32562)] = 83;
            childUserData[AspectStack.SelectPage(39552)] = 84;
            childUserData[AspectStack.SelectPage(32565)] = 84;
            childUserData[AspectStack.SelectPage(39559)] = 85;
            childUserData[AspectStack.SelectPage(32568)] = 85;
            childUserData[AspectStack.SelectPage(39574)] = 86;
            childUserData[AspectStack.SelectPage(32571)] = 86;
            childUserData[AspectStack.SelectPage(39587)] = 87;
            childUserData[AspectStack.SelectPage(32574)] = 87;
            childUserData[AspectStack.SelectPage(39598)] = 88;
            childUserData[AspectStack.SelectPage(32577)] = 88;
            childUserData[AspectStack.SelectPage(39603)] = 89;
            childUserData[AspectStack.SelectPage(32580)] = 89;
            childUserData[AspectStack.SelectPage(39610)] = 90;
            childUserData[AspectStack.SelectPage(32583)] = 90;
            // Codes 91, 92 and 93 each have a single name. After 94, the numbering jumps to 129.
            childUserData[AspectStack.SelectPage(32586)] = 91;
            childUserData[AspectStack.SelectPage(32605)] = 92;
            childUserData[AspectStack.SelectPage(32612)] = 93;
            childUserData[AspectStack.SelectPage(39619)] = 94;
            childUserData[AspectStack.SelectPage(32633)] = 94;
            // The second block of codes starts at 129. Nothing in this method assigns 95 to 128,
            // so a lookup can never return a value in that range.
            childUserData[AspectStack.SelectPage(39634)] = 129;
            childUserData[AspectStack.SelectPage(32654)] = 129;
            childUserData[AspectStack.SelectPage(39651)] = 130;
            childUserData[AspectStack.SelectPage(32675)] = 130;
            childUserData[AspectStack.SelectPage(38579)] = 131;
            childUserData[AspectStack.SelectPage(32684)] = 131;
            childUserData[AspectStack.SelectPage(32701)] = 132;
            childUserData[AspectStack.SelectPage(32753)] = 132;
            childUserData[AspectStack.SelectPage(38562)] = 133;
            childUserData[AspectStack.SelectPage(32718)] = 133;
            childUserData[AspectStack.SelectPage(32725)] = 134;
            childUserData[AspectStack.SelectPage(33704)] = 134;
            childUserData[AspectStack.SelectPage(39664)] = 135;
            childUserData[AspectStack.SelectPage(32738)] = 135;
            childUserData[AspectStack.SelectPage(39673)] = 136;
            childUserData[AspectStack.SelectPage(33289)] = 136;
            childUserData[AspectStack.SelectPage(39688)] = 137;
            childUserData[AspectStack.SelectPage(33880)] = 137;
            childUserData[AspectStack.SelectPage(39699)] = 138;
            childUserData[AspectStack.SelectPage(33397)] = 138;
            childUserData[AspectStack.SelectPage(39710)] = 139;
            childUserData[AspectStack.SelectPage(32818)] = 139;
            childUserData[AspectStack.SelectPage(39729)] = 140;
            // The SelectPage(33573) key is written again later with 184, which replaces this 140.
            // After the method runs, code 140 is reached only through SelectPage(39729).
            childUserData[AspectStack.SelectPage(33573)] = 140;
            childUserData[AspectStack.SelectPage(39748)] = 141;
            // SelectPage(32098) was first set to 13. This line replaces that, so the key ends up
            // with 141. Swapping the order of the two lines would give 13 instead.
            childUserData[AspectStack.SelectPage(32098)] = 141;
            childUserData[AspectStack.SelectPage(39763)] = 142;
            childUserData[AspectStack.SelectPage(33797)] = 142;
            childUserData[AspectStack.SelectPage(39784)] = 143;
            childUserData[AspectStack.SelectPage(33246)] = 143;
            // Codes 144 and 145 each have one name only.
            childUserData[AspectStack.SelectPage(33723)] = 144;
            childUserData[AspectStack.SelectPage(33640)] = 145;
            childUserData[AspectStack.SelectPage(39803)] = 146;
            childUserData[AspectStack.SelectPage(33774)] = 146;
            childUserData[AspectStack.SelectPage(38598)] = 147;
            childUserData[AspectStack.SelectPage(33853)] = 147;
            // The SelectPage(33836) key is written again later with 183, which replaces this 148.
            // After the method runs, code 148 is reached only through SelectPage(33203).
            childUserData[AspectStack.SelectPage(33836)] = 148;
            childUserData[AspectStack.SelectPage(33203)] = 148;
            childUserData[AspectStack.SelectPage(39816)] = 149;
            // SelectPage(33594) was set to 77 earlier. This write replaces it, so the key ends up
            // with 149.
            childUserData[AspectStack.SelectPage(33594)] = 149;
            childUserData[AspectStack.SelectPage(38623)] = 150;
            childUserData[AspectStack.SelectPage(32985)] = 150;
            childUserData[AspectStack.SelectPage(33004)] = 151;
            childUserData[AspectStack.SelectPage(32956)] = 151;
            // The SelectPage(33691) key is written again later with 215, which replaces this 152.
            // After the method runs, code 152 is reached only through SelectPage(33315).
            childUserData[AspectStack.SelectPage(33691)] = 152;
            childUserData[AspectStack.SelectPage(33315)] = 152;
            childUserData[AspectStack.SelectPage(38545)] = 153;
            childUserData[AspectStack.SelectPage(33550)] = 153;
            childUserData[AspectStack.SelectPage(39841)] = 154;
            childUserData[AspectStack.SelectPage(33451)] = 154;
            childUserData[AspectStack.SelectPage(38728)] = 155;
            childUserData[AspectStack.SelectPage(33098)] = 155;
            childUserData[AspectStack.SelectPage(33127)] = 156;
            childUserData[AspectStack.SelectPage(33670)] = 156;
            childUserData[AspectStack.SelectPage(39864)] = 157;
            childUserData[AspectStack.SelectPage(33625)] = 157;
            childUserData[AspectStack.SelectPage(39887)] = 158;
            childUserData[AspectStack.SelectPage(33747)] = 158;
            childUserData[AspectStack.SelectPage(39912)] = 159;
            childUserData[AspectStack.SelectPage(33167)] = 159;
            childUserData[AspectStack.SelectPage(39941)] = 160;
            childUserData[AspectStack.SelectPage(33954)] = 160;
            childUserData[AspectStack.SelectPage(39952)] = 161;
            childUserData[AspectStack.SelectPage(33899)] = 161;
            childUserData[AspectStack.SelectPage(39969)] = 162;
            childUserData[AspectStack.SelectPage(33912)] = 162;
            childUserData[AspectStack.SelectPage(39986)] = 163;
            childUserData[AspectStack.SelectPage(33978)] = 163;
            childUserData[AspectStack.SelectPage(40009)] = 164;
            childUserData[AspectStack.SelectPage(33935)] = 164;
            childUserData[AspectStack.SelectPage(40038)] = 165;
            childUserData[AspectStack.SelectPage(33967)] = 165;
            childUserData[AspectStack.SelectPage(40059)] = 166;
            childUserData[AspectStack.SelectPage(33392)] = 166;
            childUserData[AspectStack.SelectPage(40076)] = 167;
            childUserData[AspectStack.SelectPage(33991)] = 167;
            childUserData[AspectStack.SelectPage(40101)] = 168;
            childUserData[AspectStack.SelectPage(34063)] = 168;
            childUserData[AspectStack.SelectPage(40112)] = 169;
            childUserData[AspectStack.SelectPage(34008)] = 169;
            childUserData[AspectStack.SelectPage(40141)] = 170;
            childUserData[AspectStack.SelectPage(34021)] = 170;
            childUserData[AspectStack.SelectPage(40170)] = 171;
            childUserData[AspectStack.SelectPage(34044)] = 171;
            childUserData[AspectStack.SelectPage(40189)] = 172;
            childUserData[AspectStack.SelectPage(34131)] = 172;
            childUserData[AspectStack.SelectPage(40214)] = 173;
            childUserData[AspectStack.SelectPage(34076)] = 173;
            childUserData[AspectStack.SelectPage(40239)] = 174;
            childUserData[AspectStack.SelectPage(34089)] = 174;
            childUserData[AspectStack.SelectPage(40254)] = 175;
            childUserData[AspectStack.SelectPage(34112)] = 175;
            childUserData[AspectStack.SelectPage(40275)] = 176;
            childUserData[AspectStack.SelectPage(33618)] = 176;
            childUserData[AspectStack.SelectPage(40286)] = 177;
            childUserData[AspectStack.SelectPage(34144)] = 177;
            childUserData[AspectStack.SelectPage(40303)] = 178;
            childUserData[AspectStack.SelectPage(34212)] = 178;
            childUserData[AspectStack.SelectPage(40330)] = 179;
            childUserData[AspectStack.SelectPage(34157)] = 179;
            childUserData[AspectStack.SelectPage(40359)] = 180;
            childUserData[AspectStack.SelectPage(34170)] = 180;
            childUserData[AspectStack.SelectPage(38665)] = 181;
            childUserData[AspectStack.SelectPage(34225)] = 181;
            childUserData[AspectStack.SelectPage(38713)] = 182;
            childUserData[AspectStack.SelectPage(34193)] = 182;
            childUserData[AspectStack.SelectPage(40388)] = 183;
            // SelectPage(33836) was set to 148 earlier. This write replaces it, so the key ends up
            // with 183.
            childUserData[AspectStack.SelectPage(33836)] = 183;
            // SelectPage(33573) was set to 140 earlier. This write replaces it, so the key ends up
            // with 184.
            childUserData[AspectStack.SelectPage(33573)] = 184;
            childUserData[AspectStack.SelectPage(33433)] = 184;
            childUserData[AspectStack.SelectPage(40403)] = 185;
            childUserData[AspectStack.SelectPage(34306)] = 185;
            childUserData[AspectStack.SelectPage(40424)] = 186;
            childUserData[AspectStack.SelectPage(34251)] = 186;
            childUserData[AspectStack.SelectPage(40443)] = 187;
            childUserData[AspectStack.SelectPage(34264)] = 187;
            childUserData[AspectStack.SelectPage(40468)] = 188;
            childUserData[AspectStack.SelectPage(34287)] = 188;
            childUserData[AspectStack.SelectPage(40493)] = 189;
            childUserData[AspectStack.SelectPage(34319)] = 189;
            childUserData[AspectStack.SelectPage(40514)] = 190;
            childUserData[AspectStack.SelectPage(33659)] = 190;
            childUserData[AspectStack.SelectPage(40541)] = 191;
            childUserData[AspectStack.SelectPage(33529)] = 191;
            childUserData[AspectStack.SelectPage(38795)] = 192;
            childUserData[AspectStack.SelectPage(34419)] = 192;
            childUserData[AspectStack.SelectPage(40566)] = 193;
            childUserData[AspectStack.SelectPage(34364)] = 193;
            childUserData[AspectStack.SelectPage(40585)] = 194;
            childUserData[AspectStack.SelectPage(34377)] = 194;
            childUserData[AspectStack.SelectPage(40610)] = 195;
            childUserData[AspectStack.SelectPage(34443)] = 195;
            childUserData[AspectStack.SelectPage(40637)] = 196;
            childUserData[AspectStack.SelectPage(34400)] = 196;
            childUserData[AspectStack.SelectPage(38646)] = 197;
            childUserData[AspectStack.SelectPage(34432)] = 197;
            childUserData[AspectStack.SelectPage(40664)] = 198;
            childUserData[AspectStack.SelectPage(33476)] = 198;
            childUserData[AspectStack.SelectPage(40687)] = 199;
            childUserData[AspectStack.SelectPage(34456)] = 199;
            childUserData[AspectStack.SelectPage(40710)] = 200;
            childUserData[AspectStack.SelectPage(34528)] = 200;
            childUserData[AspectStack.SelectPage(40733)] = 201;
            childUserData[AspectStack.SelectPage(34473)] = 201;
            childUserData[AspectStack.SelectPage(40760)] = 202;
            childUserData[AspectStack.SelectPage(34486)] = 202;
            childUserData[AspectStack.SelectPage(40787)] = 203;
            childUserData[AspectStack.SelectPage(34509)] = 203;
            childUserData[AspectStack.SelectPage(40814)] = 204;
            childUserData[AspectStack.SelectPage(34596)] = 204;
            childUserData[AspectStack.SelectPage(40837)] = 205;
            childUserData[AspectStack.SelectPage(34541)] = 205;
            childUserData[AspectStack.SelectPage(40862)] = 206;
            childUserData[AspectStack.SelectPage(34554)] = 206;
            childUserData[AspectStack.SelectPage(40885)] = 207;
            childUserData[AspectStack.SelectPage(34577)] = 207;
            // Code 208 has a single name. The pairing resumes with 209.
            childUserData[AspectStack.SelectPage(33829)] = 208;
            childUserData[AspectStack.SelectPage(40900)] = 209;
            childUserData[AspectStack.SelectPage(34609)] = 209;
            childUserData[AspectStack.SelectPage(38685)] = 210;
            childUserData[AspectStack.SelectPage(34677)] = 210;
            childUserData[AspectStack.SelectPage(40921)] = 211;
            childUserData[AspectStack.SelectPage(34622)] = 211;
            childUserData[AspectStack.SelectPage(40942)] = 212;
            childUserData[AspectStack.SelectPage(34635)] = 212;
            childUserData[AspectStack.SelectPage(40963)] = 213;
            childUserData[AspectStack.SelectPage(34690)] = 213;
            childUserData[AspectStack.SelectPage(40984)] = 214;
            childUserData[AspectStack.SelectPage(34658)] = 214;
            childUserData[AspectStack.SelectPage(41009)] = 215;
            // SelectPage(33691) was set to 152 earlier. This write replaces it, so the key ends up
            // with 215.
            childUserData[AspectStack.SelectPage(33691)] = 215;
            childUserData[AspectStack.SelectPage(41034)] = 216;
            childUserData[AspectStack.SelectPage(33511)] = 216;
            childUserData[AspectStack.SelectPage(41059)] = 217;
            childUserData[AspectStack.SelectPage(34771)] = 217;
            childUserData[AspectStack.SelectPage(41088)] = 218;
            childUserData[AspectStack.SelectPage(34716)] = 218;
            childUserData[AspectStack.SelectPage(41117)] = 219;
            childUserData[AspectStack.SelectPage(34729)] = 219;
            childUserData[AspectStack.SelectPage(41146)] = 220;
            childUserData[AspectStack.SelectPage(34752)] = 220;
            childUserData[AspectStack.SelectPage(41171)] = 221;
            childUserData[AspectStack.SelectPage(34784)] = 221;
            childUserData[AspectStack.SelectPage(41198)] = 222;
            // This is the last entry, and 222 is the highest code the table holds. With the five
            // overwritten keys counted once, the table ends with fewer entries than the number of
            // assignment lines. A count check against the line count would not match.
            childUserData[AspectStack.SelectPage(33736)] = 222;
        }
        #endregion
    }
}
