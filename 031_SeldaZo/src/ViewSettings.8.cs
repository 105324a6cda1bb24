/*
 * Fills the static lastMessage field with a new string-to-integer table. Its keys are the strings
 * ProcessEditor.RebuildConfig returns for fixed integer arguments, and its values are integer
 * codes. BatchBuildConnection replaces the table as a whole instead of adding to it, so readers of
 * lastMessage see these entries only once it has run. Most codes are reached from two different
 * keys and a few from one. The codes cover 0 to 94 and 129 to 222, with none in between. Entries
 * are written through the indexer, so a key produced twice keeps the value of its last assignment.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace SeldaZo
{
    internal partial class ViewSettings : DomainToken
    {
        /// <summary>
        /// Builds the lookup table from scratch on every call. It is private and static, so only
        /// code inside ViewSettings can call it, including its other partial parts, and no instance
        /// is needed. It returns nothing: its whole result is the dictionary left in lastMessage.
        /// Because it rebuilds rather than merges, calling it twice leaves lastMessage pointing at
        /// the second table. Any entries that other code put into the earlier dictionary are no
        /// longer reachable through the field.
        /// </summary>
        static void BatchBuildConnection()
        {
            // The new dictionary is stored in the field before any entry is added, so a read of
            // lastMessage that happens while this method runs sees only part of the table; reads
            // should come after it returns. The parameterless constructor uses the default string
            // comparer, which compares ordinally and case-sensitively, so two strings that differ
            // only in letter case become separate keys.
            lastMessage = new Dictionary<string, int>();
            // Each key is the string RebuildConfig returns for the integer literal; only that
            // returned string is stored, never the literal. The indexer setter adds a missing key
            // and overwrites an existing one instead of throwing as Add would, which matters for
            // the repeated arguments further down. If RebuildConfig returned null, the setter
            // would throw ArgumentNullException, leaving the table with only the entries written
            // before that point.
            lastMessage[ProcessEditor.RebuildConfig(31891)] = 0;
            lastMessage[ProcessEditor.RebuildConfig(31902)] = 1;
            // Codes 2, 4, 7 and 10 each receive two keys in this opening run, so a lookup of
            // either string yields the same code. The table therefore cannot be turned back into a
            // single string per code.
            lastMessage[ProcessEditor.RebuildConfig(38987)] = 2;
            lastMessage[ProcessEditor.RebuildConfig(31915)] = 2;
            // Codes 0, 1, 3, 5, 6, 8 and 9 get a single key each, while their neighbours get two,
            // so no entry can be assumed to have a partner.
            lastMessage[ProcessEditor.RebuildConfig(31932)] = 3;
            lastMessage[ProcessEditor.RebuildConfig(39006)] = 4;
            lastMessage[ProcessEditor.RebuildConfig(31953)] = 4;
            lastMessage[ProcessEditor.RebuildConfig(31966)] = 5;
            lastMessage[ProcessEditor.RebuildConfig(31981)] = 6;
            lastMessage[ProcessEditor.RebuildConfig(39029)] = 7;
            lastMessage[ProcessEditor.RebuildConfig(32770)] = 7;
            lastMessage[ProcessEditor.RebuildConfig(32021)] = 8;
            lastMessage[ProcessEditor.RebuildConfig(32040)] = 9;
            lastMessage[ProcessEditor.RebuildConfig(39046)] = 10;
            lastMessage[ProcessEditor.RebuildConfig(32061)] = 10;
            lastMessage[ProcessEditor.RebuildConfig(32078)] = 11;
            lastMessage[ProcessEditor.RebuildConfig(32087)] = 12;
            // From here on most codes come in pairs written on adjacent lines. For example, code
            // 13 is reached from the strings for 33818 and 32098.
            lastMessage[ProcessEditor.RebuildConfig(33818)] = 13;
            // The argument 32098 is used again further down, with code 141. If RebuildConfig
            // returns the same string for the same argument, that later write replaces this one. A
            // lookup of that string then returns 141, not 13, and code 13 is left with only its
            // key from 33818.
            lastMessage[ProcessEditor.RebuildConfig(32098)] = 13;
            lastMessage[ProcessEditor.RebuildConfig(32111)] = 14;
            lastMessage[ProcessEditor.RebuildConfig(32124)] = 15;
            lastMessage[ProcessEditor.RebuildConfig(32135)] = 16;
            lastMessage[ProcessEditor.RebuildConfig(32144)] = 17;
            lastMessage[ProcessEditor.RebuildConfig(32151)] = 18;
            lastMessage[ProcessEditor.RebuildConfig(32158)] = 19;
            lastMessage[ProcessEditor.RebuildConfig(32169)] = 20;
            lastMessage[ProcessEditor.RebuildConfig(32178)] = 21;
            lastMessage[ProcessEditor.RebuildConfig(32187)] = 22;
            lastMessage[ProcessEditor.RebuildConfig(32194)] = 23;
            lastMessage[ProcessEditor.RebuildConfig(32205)] = 24;
            lastMessage[ProcessEditor.RebuildConfig(32216)] = 25;
            lastMessage[ProcessEditor.RebuildConfig(32225)] = 26;
            lastMessage[ProcessEditor.RebuildConfig(32236)] = 27;
            lastMessage[ProcessEditor.RebuildConfig(32255)] = 28;
            lastMessage[ProcessEditor.RebuildConfig(32264)] = 29;
            lastMessage[ProcessEditor.RebuildConfig(32275)] = 30;
            lastMessage[ProcessEditor.RebuildConfig(32290)] = 31;
            lastMessage[ProcessEditor.RebuildConfig(39071)] = 32;
            lastMessage[ProcessEditor.RebuildConfig(32307)] = 32;
            lastMessage[ProcessEditor.RebuildConfig(39090)] = 33;
            lastMessage[ProcessEditor.RebuildConfig(32312)] = 33;
            lastMessage[ProcessEditor.RebuildConfig(39101)] = 34;
            lastMessage[ProcessEditor.RebuildConfig(32315)] = 34;
            lastMessage[ProcessEditor.RebuildConfig(39110)] = 35;
            lastMessage[ProcessEditor.RebuildConfig(32318)] = 35;
            lastMessage[ProcessEditor.RebuildConfig(38751)] = 36;
            lastMessage[ProcessEditor.RebuildConfig(32321)] = 36;
            lastMessage[ProcessEditor.RebuildConfig(39117)] = 37;
            lastMessage[ProcessEditor.RebuildConfig(32324)] = 37;
            lastMessage[ProcessEditor.RebuildConfig(39132)] = 38;
            lastMessage[ProcessEditor.RebuildConfig(32327)] = 38;
            lastMessage[ProcessEditor.RebuildConfig(39139)] = 39;
            lastMessage[ProcessEditor.RebuildConfig(32330)] = 39;
            lastMessage[ProcessEditor.RebuildConfig(39150)] = 40;
            // The literal 166 here, and 163 at code 54, are far smaller than the surrounding
            // arguments, but they go through the same RebuildConfig call and the same indexer
            // write as every other key.
            lastMessage[ProcessEditor.RebuildConfig(166)] = 40;
            lastMessage[ProcessEditor.RebuildConfig(39157)] = 41;
            lastMessage[ProcessEditor.RebuildConfig(32333)] = 41;
            lastMessage[ProcessEditor.RebuildConfig(39166)] = 42;
            lastMessage[ProcessEditor.RebuildConfig(32336)] = 42;
            lastMessage[ProcessEditor.RebuildConfig(39179)] = 43;
            lastMessage[ProcessEditor.RebuildConfig(32339)] = 43;
            lastMessage[ProcessEditor.RebuildConfig(39190)] = 44;
            lastMessage[ProcessEditor.RebuildConfig(32342)] = 44;
            lastMessage[ProcessEditor.RebuildConfig(39203)] = 45;
            lastMessage[ProcessEditor.RebuildConfig(32345)] = 45;
            lastMessage[ProcessEditor.RebuildConfig(39208)] = 46;
            lastMessage[ProcessEditor.RebuildConfig(32348)] = 46;
            lastMessage[ProcessEditor.RebuildConfig(39213)] = 47;
            lastMessage[ProcessEditor.RebuildConfig(32351)] = 47;
            lastMessage[ProcessEditor.RebuildConfig(39228)] = 48;
            lastMessage[ProcessEditor.RebuildConfig(32354)] = 48;
            lastMessage[ProcessEditor.RebuildConfig(39233)] = 49;
            lastMessage[ProcessEditor.RebuildConfig(32357)] = 49;
            lastMessage[ProcessEditor.RebuildConfig(39244)] = 50;
            lastMessage[ProcessEditor.RebuildConfig(32360)] = 50;
            lastMessage[ProcessEditor.RebuildConfig(39251)] = 51;
            lastMessage[ProcessEditor.RebuildConfig(32363)] = 51;
            lastMessage[ProcessEditor.RebuildConfig(39262)] = 52;
            lastMessage[ProcessEditor.RebuildConfig(32366)] = 52;
            lastMessage[ProcessEditor.RebuildConfig(39269)] = 53;
            lastMessage[ProcessEditor.RebuildConfig(32369)] = 53;
            lastMessage[ProcessEditor.RebuildConfig(39284)] = 54;
            lastMessage[ProcessEditor.RebuildConfig(163)] = 54;
            lastMessage[ProcessEditor.RebuildConfig(38702)] = 55;
            lastMessage[ProcessEditor.RebuildConfig(32372)] = 55;
            lastMessage[ProcessEditor.RebuildConfig(39297)] = 56;
            lastMessage[ProcessEditor.RebuildConfig(32375)] = 56;
            lastMessage[ProcessEditor.RebuildConfig(39302)] = 57;
            lastMessage[ProcessEditor.RebuildConfig(32378)] = 57;
            lastMessage[ProcessEditor.RebuildConfig(39309)] = 58;
            lastMessage[ProcessEditor.RebuildConfig(32381)] = 58;
            // Code 59 has only one key, 32384, between the paired codes 58 and 60. Codes 61 and 63
            // just below are also single.
            lastMessage[ProcessEditor.RebuildConfig(32384)] = 59;
            lastMessage[ProcessEditor.RebuildConfig(39318)] = 60;
            lastMessage[ProcessEditor.RebuildConfig(32407)] = 60;
            lastMessage[ProcessEditor.RebuildConfig(32426)] = 61;
            lastMessage[ProcessEditor.RebuildConfig(39337)] = 62;
            lastMessage[ProcessEditor.RebuildConfig(32451)] = 62;
            lastMessage[ProcessEditor.RebuildConfig(32474)] = 63;
            lastMessage[ProcessEditor.RebuildConfig(39364)] = 64;
            lastMessage[ProcessEditor.RebuildConfig(33192)] = 64;
            lastMessage[ProcessEditor.RebuildConfig(39383)] = 65;
            lastMessage[ProcessEditor.RebuildConfig(32514)] = 65;
            lastMessage[ProcessEditor.RebuildConfig(39394)] = 66;
            lastMessage[ProcessEditor.RebuildConfig(32517)] = 66;
            lastMessage[ProcessEditor.RebuildConfig(39403)] = 67;
            lastMessage[ProcessEditor.RebuildConfig(32520)] = 67;
            lastMessage[ProcessEditor.RebuildConfig(39410)] = 68;
            lastMessage[ProcessEditor.RebuildConfig(30634)] = 68;
            lastMessage[ProcessEditor.RebuildConfig(39421)] = 69;
            lastMessage[ProcessEditor.RebuildConfig(32523)] = 69;
            lastMessage[ProcessEditor.RebuildConfig(39436)] = 70;
            lastMessage[ProcessEditor.RebuildConfig(32526)] = 70;
            lastMessage[ProcessEditor.RebuildConfig(39443)] = 71;
            lastMessage[ProcessEditor.RebuildConfig(31032)] = 71;
            lastMessage[ProcessEditor.RebuildConfig(39454)] = 72;
            lastMessage[ProcessEditor.RebuildConfig(32529)] = 72;
            lastMessage[ProcessEditor.RebuildConfig(39461)] = 73;
            lastMessage[ProcessEditor.RebuildConfig(32532)] = 73;
            lastMessage[ProcessEditor.RebuildConfig(39470)] = 74;
            lastMessage[ProcessEditor.RebuildConfig(32535)] = 74;
            lastMessage[ProcessEditor.RebuildConfig(39479)] = 75;
            lastMessage[ProcessEditor.RebuildConfig(32538)] = 75;
            lastMessage[ProcessEditor.RebuildConfig(39490)] = 76;
            lastMessage[ProcessEditor.RebuildConfig(32541)] = 76;
            // Argument 33594 appears again later with code 149. When both calls yield the same
            // string, this code 77 entry is overwritten, and code 77 keeps only its key from
            // 32544.
            lastMessage[ProcessEditor.RebuildConfig(33594)] = 77;
            lastMessage[ProcessEditor.RebuildConfig(32544)] = 77;
            lastMessage[ProcessEditor.RebuildConfig(39503)] = 78;
            lastMessage[ProcessEditor.RebuildConfig(32547)] = 78;
            lastMessage[ProcessEditor.RebuildConfig(39508)] = 79;
            lastMessage[ProcessEditor.RebuildConfig(32550)] = 79;
            lastMessage[ProcessEditor.RebuildConfig(38680)] = 80;
            lastMessage[ProcessEditor.RebuildConfig(32553)] = 80;
            lastMessage[ProcessEditor.RebuildConfig(39523)] = 81;
            lastMessage[ProcessEditor.RebuildConfig(32556)] = 81;
            lastMessage[ProcessEditor.RebuildConfig(39534)] = 82;
            lastMessage[ProcessEditor.RebuildConfig(32559)] = 82;
            lastMessage[ProcessEditor.RebuildConfig(39541)] = 83;
            lastMessage[ProcessEditor.RebuildConfig(32562)] = 83;
            lastMessage[ProcessEditor.RebuildConfig(39552)] = 84;
            lastMessage[ProcessEditor.RebuildConfig(32565)] = 84;
            lastMessage[ProcessEditor.RebuildConfig(39559)] = 85;
            lastMessage[ProcessEditor.RebuildConfig(32568)] = 85;
            lastMessage[ProcessEditor.RebuildConfig(39574)] = 86;
            lastMessage[ProcessEditor.RebuildConfig(32571)] = 86;
            lastMessage[ProcessEditor.RebuildConfig(39587)] = 87;
            lastMessage[ProcessEditor.RebuildConfig(32574)] = 87;
            lastMessage[ProcessEditor.RebuildConfig(39598)] = 88;
            lastMessage[ProcessEditor.RebuildConfig(32577)] = 88;
            lastMessage[ProcessEditor.RebuildConfig(39603)] = 89;
            lastMessage[ProcessEditor.RebuildConfig(32580)] = 89;
            lastMessage[ProcessEditor.RebuildConfig(39610)] = 90;
            lastMessage[ProcessEditor.RebuildConfig(32583)] = 90;
            // Codes 91, 92 and 93 each have a single key; the pair for 94 that follows closes the
            // lower run of codes.
            lastMessage[ProcessEditor.RebuildConfig(32586)] = 91;
            lastMessage[ProcessEditor.RebuildConfig(32605)] = 92;
            lastMessage[ProcessEditor.RebuildConfig(32612)] = 93;
            lastMessage[ProcessEditor.RebuildConfig(39619)] = 94;
            lastMessage[ProcessEditor.RebuildConfig(32633)] = 94;
            // The codes jump from 94 straight to 129. Nothing in this method writes a value from
            // 95 to 128, so no lookup in the finished table can return one.
            lastMessage[ProcessEditor.RebuildConfig(39634)] = 129;
            lastMessage[ProcessEditor.RebuildConfig(32654)] = 129;
            lastMessage[ProcessEditor.RebuildConfig(39651)] = 130;
            lastMessage[ProcessEditor.RebuildConfig(32675)] = 130;
            lastMessage[ProcessEditor.RebuildConfig(38579)] = 131;
            lastMessage[ProcessEditor.RebuildConfig(32684)] = 131;
            lastMessage[ProcessEditor.RebuildConfig(32701)] = 132;
            lastMessage[ProcessEditor.RebuildConfig(32753)] = 132;
            lastMessage[ProcessEditor.RebuildConfig(38562)] = 133;
            lastMessage[ProcessEditor.RebuildConfig(32718)] = 133;
            lastMessage[ProcessEditor.RebuildConfig(32725)] = 134;
            lastMessage[ProcessEditor.RebuildConfig(33704)] = 134;
            lastMessage[ProcessEditor.RebuildConfig(39664)] = 135;
            lastMessage[ProcessEditor.RebuildConfig(32738)] = 135;
            lastMessage[ProcessEditor.RebuildConfig(39673)] = 136;
            lastMessage[ProcessEditor.RebuildConfig(33289)] = 136;
            lastMessage[ProcessEditor.RebuildConfig(39688)] = 137;
            lastMessage[ProcessEditor.RebuildConfig(33880)] = 137;
            lastMessage[ProcessEditor.RebuildConfig(39699)] = 138;
            lastMessage[ProcessEditor.RebuildConfig(33397)] = 138;
            lastMessage[ProcessEditor.RebuildConfig(39710)] = 139;
            lastMessage[ProcessEditor.RebuildConfig(32818)] = 139;
            lastMessage[ProcessEditor.RebuildConfig(39729)] = 140;
            lastMessage[ProcessEditor.RebuildConfig(33573)] = 140;
            lastMessage[ProcessEditor.RebuildConfig(39748)] = 141;
            // This repeats the argument used for code 13 near the top. Because this write comes
            // later, 141 is the value a lookup returns whenever both calls produce the same
            // string.
            lastMessage[ProcessEditor.RebuildConfig(32098)] = 141;
            lastMessage[ProcessEditor.RebuildConfig(39763)] = 142;
            lastMessage[ProcessEditor.RebuildConfig(33797)] = 142;
            lastMessage[ProcessEditor.RebuildConfig(39784)] = 143;
            lastMessage[ProcessEditor.RebuildConfig(33246)] = 143;
            // Codes 144 and 145 have a single key each, unlike the pairs around them.
            lastMessage[ProcessEditor.RebuildConfig(33723)] = 144;
            lastMessage[ProcessEditor.RebuildConfig(33640)] = 145;
            lastMessage[ProcessEditor.RebuildConfig(39803)] = 146;
            lastMessage[ProcessEditor.RebuildConfig(33774)] = 146;
            lastMessage[ProcessEditor.RebuildConfig(38598)] = 147;
            lastMessage[ProcessEditor.RebuildConfig(33853)] = 147;
            // Argument 33836 recurs with code 183 below, and 33573, already given code 140 above,
            // recurs with code 184. When the strings match, these earlier values lose to the later
            // writes.
            lastMessage[ProcessEditor.RebuildConfig(33836)] = 148;
            lastMessage[ProcessEditor.RebuildConfig(33203)] = 148;
            lastMessage[ProcessEditor.RebuildConfig(39816)] = 149;
            // This is the second use of 33594, which was first given code 77. For an equal key
            // this write replaces that value with 149.
            lastMessage[ProcessEditor.RebuildConfig(33594)] = 149;
            lastMessage[ProcessEditor.RebuildConfig(38623)] = 150;
            lastMessage[ProcessEditor.RebuildConfig(32985)] = 150;
            lastMessage[ProcessEditor.RebuildConfig(33004)] = 151;
            lastMessage[ProcessEditor.RebuildConfig(32956)] = 151;
            // Argument 33691 recurs with code 215 further down, so with equal strings this code
            // 152 entry is overwritten there.
            lastMessage[ProcessEditor.RebuildConfig(33691)] = 152;
            lastMessage[ProcessEditor.RebuildConfig(33315)] = 152;
            lastMessage[ProcessEditor.RebuildConfig(38545)] = 153;
            lastMessage[ProcessEditor.RebuildConfig(33550)] = 153;
            lastMessage[ProcessEditor.RebuildConfig(39841)] = 154;
            lastMessage[ProcessEditor.RebuildConfig(33451)] = 154;
            lastMessage[ProcessEditor.RebuildConfig(38728)] = 155;
            lastMessage[ProcessEditor.RebuildConfig(33098)] = 155;
            lastMessage[ProcessEditor.RebuildConfig(33127)] = 156;
            lastMessage[ProcessEditor.RebuildConfig(33670)] = 156;
            lastMessage[ProcessEditor.RebuildConfig(39864)] = 157;
            lastMessage[ProcessEditor.RebuildConfig(33625)] = 157;
            lastMessage[ProcessEditor.RebuildConfig(39887)] = 158;
            lastMessage[ProcessEditor.RebuildConfig(33747)] = 158;
            lastMessage[ProcessEditor.RebuildConfig(39912)] = 159;
            lastMessage[ProcessEditor.RebuildConfig(33167)] = 159;
            lastMessage[ProcessEditor.RebuildConfig(39941)] = 160;
            lastMessage[ProcessEditor.RebuildConfig(33954)] = 160;
            lastMessage[ProcessEditor.RebuildConfig(39952)] = 161;
            lastMessage[ProcessEditor.RebuildConfig(33899)] = 161;
            lastMessage[ProcessEditor.RebuildConfig(39969)] = 162;
            lastMessage[ProcessEditor.RebuildConfig(33912)] = 162;
            lastMessage[ProcessEditor.RebuildConfig(39986)] = 163;
            lastMessage[ProcessEditor.RebuildConfig(33978)] = 163;
            lastMessage[ProcessEditor.RebuildConfig(40009)] = 164;
            lastMessage[ProcessEditor.RebuildConfig(33935)] = 164;
            lastMessage[ProcessEditor.RebuildConfig(40038)] = 165;
            lastMessage[ProcessEditor.RebuildConfig(33967)] = 165;
            lastMessage[ProcessEditor.RebuildConfig(40059)] = 166;
            lastMessage[ProcessEditor.RebuildConfig(33392)] = 166;
            lastMessage[ProcessEditor.RebuildConfig(40076)] = 167;
            lastMessage[ProcessEditor.RebuildConfig(33991)] = 167;
            lastMessage[ProcessEditor.RebuildConfig(40101)] = 168;
            lastMessage[ProcessEditor.RebuildConfig(34063)] = 168;
            lastMessage[ProcessEditor.RebuildConfig(40112)] = 169;
            lastMessage[ProcessEditor.RebuildConfig(34008)] = 169;
            lastMessage[ProcessEditor.RebuildConfig(40141)] = 170;
            lastMessage[ProcessEditor.RebuildConfig(34021)] = 170;
            lastMessage[ProcessEditor.RebuildConfig(40170)] = 171;
            lastMessage[ProcessEditor.RebuildConfig(34044)] = 171;
            lastMessage[ProcessEditor.RebuildConfig(40189)] = 172;
            lastMessage[ProcessEditor.RebuildConfig(34131)] = 172;
            lastMessage[ProcessEditor.RebuildConfig(40214)] = 173;
            lastMessage[ProcessEditor.RebuildConfig(34076)] = 173;
            lastMessage[ProcessEditor.RebuildConfig(40239)] = 174;
            lastMessage[ProcessEditor.RebuildConfig(34089)] = 174;
            lastMessage[ProcessEditor.RebuildConfig(40254)] = 175;
            lastMessage[ProcessEditor.RebuildConfig(34112)] = 175;
            lastMessage[ProcessEditor.RebuildConfig(40275)] = 176;
            lastMessage[ProcessEditor.RebuildConfig(33618)] = 176;
            lastMessage[ProcessEditor.RebuildConfig(40286)] = 177;
            lastMessage[ProcessEditor.RebuildConfig(34144)] = 177;
            lastMessage[ProcessEditor.RebuildConfig(40303)] = 178;
            lastMessage[ProcessEditor.RebuildConfig(34212)] = 178;
            lastMessage[ProcessEditor.RebuildConfig(40330)] = 179;
            lastMessage[ProcessEditor.RebuildConfig(34157)] = 179;
            lastMessage[ProcessEditor.RebuildConfig(40359)] = 180;
            lastMessage[ProcessEditor.RebuildConfig(34170)] = 180;
            lastMessage[ProcessEditor.RebuildConfig(38665)] = 181;
            lastMessage[ProcessEditor.RebuildConfig(34225)] = 181;
            lastMessage[ProcessEditor.RebuildConfig(38713)] = 182;
            lastMessage[ProcessEditor.RebuildConfig(34193)] = 182;
            lastMessage[ProcessEditor.RebuildConfig(40388)] = 183;
            // This is the later write for 33836. With equal strings it replaces code 148, and code
            // 148 then keeps only its key from 33203.
            lastMessage[ProcessEditor.RebuildConfig(33836)] = 183;
            // This is the later write for 33573. With equal strings it replaces code 140, and code
            // 140 then keeps only its key from 39729.
            lastMessage[ProcessEditor.RebuildConfig(33573)] = 184;
            lastMessage[ProcessEditor.RebuildConfig(33433)] = 184;
            lastMessage[ProcessEditor.RebuildConfig(40403)] = 185;
            lastMessage[ProcessEditor.RebuildConfig(34306)] = 185;
            lastMessage[ProcessEditor.RebuildConfig(40424)] = 186;
            lastMessage[ProcessEditor.RebuildConfig(34251)] = 186;
            lastMessage[ProcessEditor.RebuildConfig(40443)] = 187;
            lastMessage[ProcessEditor.RebuildConfig(34264)] = 187;
            lastMessage[ProcessEditor.RebuildConfig(40468)] = 188;
            lastMessage[ProcessEditor.RebuildConfig(34287)] = 188;
            lastMessage[ProcessEditor.RebuildConfig(40493)] = 189;
            lastMessage[ProcessEditor.RebuildConfig(34319)] = 189;
            lastMessage[ProcessEditor.RebuildConfig(40514)] = 190;
            lastMessage[ProcessEditor.RebuildConfig(33659)] = 190;
            lastMessage[ProcessEditor.RebuildConfig(40541)] = 191;
            lastMessage[ProcessEditor.RebuildConfig(33529)] = 191;
            lastMessage[ProcessEditor.RebuildConfig(38795)] = 192;
            lastMessage[ProcessEditor.RebuildConfig(34419)] = 192;
            lastMessage[ProcessEditor.RebuildConfig(40566)] = 193;
            lastMessage[ProcessEditor.RebuildConfig(34364)] = 193;
            lastMessage[ProcessEditor.RebuildConfig(40585)] = 194;
            lastMessage[ProcessEditor.RebuildConfig(34377)] = 194;
            lastMessage[ProcessEditor.RebuildConfig(40610)] = 195;
            lastMessage[ProcessEditor.RebuildConfig(34443)] = 195;
            lastMessage[ProcessEditor.RebuildConfig(40637)] = 196;
            lastMessage[ProcessEditor.RebuildConfig(34400)] = 196;
            lastMessage[ProcessEditor.RebuildConfig(38646)] = 197;
            lastMessage[ProcessEditor.RebuildConfig(34432)] = 197;
            lastMessage[ProcessEditor.RebuildConfig(40664)] = 198;
            lastMessage[ProcessEditor.RebuildConfig(33476)] = 198;
            lastMessage[ProcessEditor.RebuildConfig(40687)] = 199;
            lastMessage[ProcessEditor.RebuildConfig(34456)] = 199;
            lastMessage[ProcessEditor.RebuildConfig(40710)] = 200;
            lastMessage[ProcessEditor.RebuildConfig(34528)] = 200;
            lastMessage[ProcessEditor.RebuildConfig(40733)] = 201;
            lastMessage[ProcessEditor.RebuildConfig(34473)] = 201;
            lastMessage[ProcessEditor.RebuildConfig(40760)] = 202;
            lastMessage[ProcessEditor.RebuildConfig(34486)] = 202;
            lastMessage[ProcessEditor.RebuildConfig(40787)] = 203;
            lastMessage[ProcessEditor.RebuildConfig(34509)] = 203;
            lastMessage[ProcessEditor.RebuildConfig(40814)] = 204;
            lastMessage[ProcessEditor.RebuildConfig(34596)] = 204;
            lastMessage[ProcessEditor.RebuildConfig(40837)] = 205;
            lastMessage[ProcessEditor.RebuildConfig(34541)] = 205;
            lastMessage[ProcessEditor.RebuildConfig(40862)] = 206;
            lastMessage[ProcessEditor.RebuildConfig(34554)] = 206;
            lastMessage[ProcessEditor.RebuildConfig(40885)] = 207;
            lastMessage[ProcessEditor.RebuildConfig(34577)] = 207;
            // Code 208 has a single key, between the paired codes 207 and 209.
            lastMessage[ProcessEditor.RebuildConfig(33829)] = 208;
            lastMessage[ProcessEditor.RebuildConfig(40900)] = 209;
            lastMessage[ProcessEditor.RebuildConfig(34609)] = 209;
            lastMessage[ProcessEditor.RebuildConfig(38685)] = 210;
            lastMessage[ProcessEditor.RebuildConfig(34677)] = 210;
            lastMessage[ProcessEditor.RebuildConfig(40921)] = 211;
            lastMessage[ProcessEditor.RebuildConfig(34622)] = 211;
            lastMessage[ProcessEditor.RebuildConfig(40942)] = 212;
            lastMessage[ProcessEditor.RebuildConfig(34635)] = 212;
            lastMessage[ProcessEditor.RebuildConfig(40963)] = 213;
            lastMessage[ProcessEditor.RebuildConfig(34690)] = 213;
            lastMessage[ProcessEditor.RebuildConfig(40984)] = 214;
            lastMessage[ProcessEditor.RebuildConfig(34658)] = 214;
            lastMessage[ProcessEditor.RebuildConfig(41009)] = 215;
            // This is the later write for 33691. With equal strings it replaces code 152, and code
            // 152 then keeps only its key from 33315.
            lastMessage[ProcessEditor.RebuildConfig(33691)] = 215;
            lastMessage[ProcessEditor.RebuildConfig(41034)] = 216;
            lastMessage[ProcessEditor.RebuildConfig(33511)] = 216;
            lastMessage[ProcessEditor.RebuildConfig(41059)] = 217;
            lastMessage[ProcessEditor.RebuildConfig(34771)] = 217;
            lastMessage[ProcessEditor.RebuildConfig(41088)] = 218;
            lastMessage[ProcessEditor.RebuildConfig(34716)] = 218;
            lastMessage[ProcessEditor.RebuildConfig(41117)] = 219;
            lastMessage[ProcessEditor.RebuildConfig(34729)] = 219;
            lastMessage[ProcessEditor.RebuildConfig(41146)] = 220;
            lastMessage[ProcessEditor.RebuildConfig(34752)] = 220;
            lastMessage[ProcessEditor.RebuildConfig(41171)] = 221;
            lastMessage[ProcessEditor.RebuildConfig(34784)] = 221;
            // Code 222 is the last and largest value written. After this pair the method ends, and
            // lastMessage holds the finished table, with codes from 0 to 94 and from 129 to 222.
            lastMessage[ProcessEditor.RebuildConfig(41198)] = 222;
            lastMessage[ProcessEditor.RebuildConfig(33736)] = 222;
        }
    }
}
