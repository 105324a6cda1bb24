/*
 * Builds a lookup table in the shared messageID field that maps strings to small integer codes.
 * Each key is the string FormInvoker.ViewDomain returns for a fixed numeric argument, and each
 * code is a literal. Most codes are reached by two keys and some by only one. The codes run from 0
 * to 94 and then from 129 to 222, so no key in this table yields 95 through 128. The table exists
 * only once SortDockingPane has assigned messageID, and each call replaces it with a newly built
 * dictionary.
 */
namespace SeldaZo
{
    using System.Collections.Generic;

    internal partial class FileFactory : MethodService
    {
        /// <summary>
        /// Being private and static, this can only be called from inside FileFactory, including its
        /// other partial parts, and it reads no instance state. It runs a fixed sequence of indexer
        /// assignments. An indexer assignment adds a missing key or overwrites the value of an
        /// existing one, and never throws on a repeated key as Dictionary.Add would. That means the
        /// order of the lines decides which code a repeated key keeps. A null key would make the
        /// indexer throw ArgumentNullException, stopping the build partway.
        /// </summary>
        private static void SortDockingPane()
        {
            // The new dictionary uses the default string comparer, which is ordinal and
            // case-sensitive, so keys that differ only in letter case stay separate entries. It is
            // stored in messageID before any entry is added. If an assignment below throws, the
            // field is left holding the partly filled table. The previous dictionary object is
            // replaced, not cleared, so code still holding a reference to it keeps seeing the old
            // entries.
            messageID = new Dictionary<string, int>();
            // The numeric argument only selects the key string through ViewDomain and is not the
            // code. Here argument 31891 produces the key for code 0, and code 0 has this single
            // key.
            messageID[FormInvoker.ViewDomain(31891)] = 0;

            messageID[FormInvoker.ViewDomain(31902)] = 1;

            // Code 2 is given two keys from different arguments, 38987 and 31915. A lookup with
            // either string returns 2. Going from the code back to a key has no single answer,
            // because two keys share it.
            messageID[FormInvoker.ViewDomain(38987)] = 2;

            messageID[FormInvoker.ViewDomain(31915)] = 2;

            // Code 3 has just one key. The codes from 14 through 31 further down are also reached
            // by one key each.
            messageID[FormInvoker.ViewDomain(31932)] = 3;

            messageID[FormInvoker.ViewDomain(39006)] = 4;

            messageID[FormInvoker.ViewDomain(31953)] = 4;

            messageID[FormInvoker.ViewDomain(31966)] = 5;

            messageID[FormInvoker.ViewDomain(31981)] = 6;

            messageID[FormInvoker.ViewDomain(39029)] = 7;

            messageID[FormInvoker.ViewDomain(32770)] = 7;

            messageID[FormInvoker.ViewDomain(32021)] = 8;

            messageID[FormInvoker.ViewDomain(32040)] = 9;

            messageID[FormInvoker.ViewDomain(39046)] = 10;

            messageID[FormInvoker.ViewDomain(32061)] = 10;

            messageID[FormInvoker.ViewDomain(32078)] = 11;

            messageID[FormInvoker.ViewDomain(32087)] = 12;

            // Code 13 is set for two arguments here, 33818 and 32098. Argument 32098 is used again
            // later for code 141.
            messageID[FormInvoker.ViewDomain(33818)] = 13;

            // If ViewDomain returns the same string for 32098 both times, the later assignment to
            // 141 replaces this one. The key then ends mapped to 141, and code 13 stays reachable
            // through the 33818 key alone.
            messageID[FormInvoker.ViewDomain(32098)] = 13;

            messageID[FormInvoker.ViewDomain(32111)] = 14;

            messageID[FormInvoker.ViewDomain(32124)] = 15;

            messageID[FormInvoker.ViewDomain(32135)] = 16;

            messageID[FormInvoker.ViewDomain(32144)] = 17;

            messageID[FormInvoker.ViewDomain(32151)] = 18;

            messageID[FormInvoker.ViewDomain(32158)] = 19;

            messageID[FormInvoker.ViewDomain(32169)] = 20;

            messageID[FormInvoker.ViewDomain(32178)] = 21;

            messageID[FormInvoker.ViewDomain(32187)] = 22;

            messageID[FormInvoker.ViewDomain(32194)] = 23;

            messageID[FormInvoker.ViewDomain(32205)] = 24;

            messageID[FormInvoker.ViewDomain(32216)] = 25;

            messageID[FormInvoker.ViewDomain(32225)] = 26;

            messageID[FormInvoker.ViewDomain(32236)] = 27;

            messageID[FormInvoker.ViewDomain(32255)] = 28;

            messageID[FormInvoker.ViewDomain(32264)] = 29;

            messageID[FormInvoker.ViewDomain(32275)] = 30;

            messageID[FormInvoker.ViewDomain(32290)] = 31;

            // From code 32 on, most codes again get a pair of keys. Each pair is two consecutive
            // assignments to the same literal.
            messageID[FormInvoker.ViewDomain(39071)] = 32;

            messageID[FormInvoker.ViewDomain(32307)] = 32;

            messageID[FormInvoker.ViewDomain(39090)] = 33;

            messageID[FormInvoker.ViewDomain(32312)] = 33;

            messageID[FormInvoker.ViewDomain(39101)] = 34;

            messageID[FormInvoker.ViewDomain(32315)] = 34;

            messageID[FormInvoker.ViewDomain(39110)] = 35;

            messageID[FormInvoker.ViewDomain(32318)] = 35;

            messageID[FormInvoker.ViewDomain(38751)] = 36;

            messageID[FormInvoker.ViewDomain(32321)] = 36;

            messageID[FormInvoker.ViewDomain(39117)] = 37;

            messageID[FormInvoker.ViewDomain(32324)] = 37;

            messageID[FormInvoker.ViewDomain(39132)] = 38;

            messageID[FormInvoker.ViewDomain(32327)] = 38;

            messageID[FormInvoker.ViewDomain(39139)] = 39;

            messageID[FormInvoker.ViewDomain(32330)] = 39;

            messageID[FormInvoker.ViewDomain(39150)] = 40;

            // Argument 166 is far below the others near it, but it is handled the same way. Its
            // string becomes a second key for code 40.
            messageID[FormInvoker.ViewDomain(166)] = 40;

            messageID[FormInvoker.ViewDomain(39157)] = 41;

            messageID[FormInvoker.ViewDomain(32333)] = 41;

            messageID[FormInvoker.ViewDomain(39166)] = 42;

            messageID[FormInvoker.ViewDomain(32336)] = 42;

            messageID[FormInvoker.ViewDomain(39179)] = 43;

            messageID[FormInvoker.ViewDomain(32339)] = 43;

            messageID[FormInvoker.ViewDomain(39190)] = 44;

            messageID[FormInvoker.ViewDomain(32342)] = 44;

            messageID[FormInvoker.ViewDomain(39203)] = 45;

            messageID[FormInvoker.ViewDomain(32345)] = 45;

            messageID[FormInvoker.ViewDomain(39208)] = 46;

            messageID[FormInvoker.ViewDomain(32348)] = 46;

            messageID[FormInvoker.ViewDomain(39213)] = 47;

            messageID[FormInvoker.ViewDomain(32351)] = 47;

            messageID[FormInvoker.ViewDomain(39228)] = 48;

            messageID[FormInvoker.ViewDomain(32354)] = 48;

            messageID[FormInvoker.ViewDomain(39233)] = 49;

            messageID[FormInvoker.ViewDomain(32357)] = 49;

            messageID[FormInvoker.ViewDomain(39244)] = 50;

            messageID[FormInvoker.ViewDomain(32360)] = 50;

            messageID[FormInvoker.ViewDomain(39251)] = 51;

            messageID[FormInvoker.ViewDomain(32363)] = 51;

            messageID[FormInvoker.ViewDomain(39262)] = 52;

            messageID[FormInvoker.ViewDomain(32366)] = 52;

            messageID[FormInvoker.ViewDomain(39269)] = 53;

            messageID[FormInvoker.ViewDomain(32369)] = 53;

            messageID[FormInvoker.ViewDomain(39284)] = 54;

            messageID[FormInvoker.ViewDomain(163)] = 54;

            messageID[FormInvoker.ViewDomain(38702)] = 55;

            messageID[FormInvoker.ViewDomain(32372)] = 55;

            messageID[FormInvoker.ViewDomain(39297)] = 56;

            messageID[FormInvoker.ViewDomain(32375)] = 56;

            messageID[FormInvoker.ViewDomain(39302)] = 57;

            messageID[FormInvoker.ViewDomain(32378)] = 57;

            messageID[FormInvoker.ViewDomain(39309)] = 58;

            messageID[FormInvoker.ViewDomain(32381)] = 58;

            // Code 59 has only one key, unlike the paired codes on either side of it. Codes 61 and
            // 63 below are single in the same way.
            messageID[FormInvoker.ViewDomain(32384)] = 59;

            messageID[FormInvoker.ViewDomain(39318)] = 60;

            messageID[FormInvoker.ViewDomain(32407)] = 60;

            messageID[FormInvoker.ViewDomain(32426)] = 61;

            messageID[FormInvoker.ViewDomain(39337)] = 62;

            messageID[FormInvoker.ViewDomain(32451)] = 62;

            messageID[FormInvoker.ViewDomain(32474)] = 63;

            messageID[FormInvoker.ViewDomain(39364)] = 64;

            messageID[FormInvoker.ViewDomain(33192)] = 64;

            messageID[FormInvoker.ViewDomain(39383)] = 65;

            messageID[FormInvoker.ViewDomain(32514)] = 65;

            messageID[FormInvoker.ViewDomain(39394)] = 66;

            messageID[FormInvoker.ViewDomain(32517)] = 66;

            messageID[FormInvoker.ViewDomain(39403)] = 67;

            messageID[FormInvoker.ViewDomain(32520)] = 67;

            messageID[FormInvoker.ViewDomain(39410)] = 68;

            messageID[FormInvoker.ViewDomain(30634)] = 68;

            messageID[FormInvoker.ViewDomain(39421)] = 69;

            messageID[FormInvoker.ViewDomain(32523)] = 69;

            messageID[FormInvoker.ViewDomain(39436)] = 70;

            messageID[FormInvoker.ViewDomain(32526)] = 70;

            messageID[FormInvoker.ViewDomain(39443)] = 71;

            messageID[FormInvoker.ViewDomain(31032)] = 71;

            messageID[FormInvoker.ViewDomain(39454)] = 72;

            messageID[FormInvoker.ViewDomain(32529)] = 72;

            messageID[FormInvoker.ViewDomain(39461)] = 73;

            messageID[FormInvoker.ViewDomain(32532)] = 73;

            messageID[FormInvoker.ViewDomain(39470)] = 74;

            messageID[FormInvoker.ViewDomain(32535)] = 74;

            messageID[FormInvoker.ViewDomain(39479)] = 75;

            messageID[FormInvoker.ViewDomain(32538)] = 75;

            messageID[FormInvoker.ViewDomain(39490)] = 76;

            messageID[FormInvoker.ViewDomain(32541)] = 76;

            // Argument 33594 is given to ViewDomain again further down, for code 149. If both
            // calls return the same string, that later write wins and this key ends up at 149, not
            // 77. The 39503 key below does not make up for that, since it maps to 78.
            messageID[FormInvoker.ViewDomain(33594)] = 77;

            messageID[FormInvoker.ViewDomain(32544)] = 77;

            messageID[FormInvoker.ViewDomain(39503)] = 78;

            messageID[FormInvoker.ViewDomain(32547)] = 78;

            messageID[FormInvoker.ViewDomain(39508)] = 79;

            messageID[FormInvoker.ViewDomain(32550)] = 79;

            messageID[FormInvoker.ViewDomain(38680)] = 80;

            messageID[FormInvoker.ViewDomain(32553)] = 80;

            messageID[FormInvoker.ViewDomain(39523)] = 81;

            messageID[FormInvoker.ViewDomain(32556)] = 81;

            messageID[FormInvoker.ViewDomain(39534)] = 82;

            messageID[FormInvoker.ViewDomain(32559)] = 82;

            messageID[FormInvoker.ViewDomain(39541)] = 83;

            messageID[FormInvoker.ViewDomain(32562)] = 83;

            messageID[FormInvoker.ViewDomain(39552)] = 84;

            messageID[FormInvoker.ViewDomain(32565)] = 84;

            messageID[FormInvoker.ViewDomain(39559)] = 85;

            messageID[FormInvoker.ViewDomain(32568)] = 85;

            messageID[FormInvoker.ViewDomain(39574)] = 86;

            messageID[FormInvoker.ViewDomain(32571)] = 86;

            messageID[FormInvoker.ViewDomain(39587)] = 87;

            messageID[FormInvoker.ViewDomain(32574)] = 87;

            messageID[FormInvoker.ViewDomain(39598)] = 88;

            messageID[FormInvoker.ViewDomain(32577)] = 88;

            messageID[FormInvoker.ViewDomain(39603)] = 89;

            messageID[FormInvoker.ViewDomain(32580)] = 89;

            messageID[FormInvoker.ViewDomain(39610)] = 90;

            messageID[FormInvoker.ViewDomain(32583)] = 90;

            // Codes 91, 92 and 93 each get a single key. Code 94 below returns to the two-key
            // pattern.
            messageID[FormInvoker.ViewDomain(32586)] = 91;

            messageID[FormInvoker.ViewDomain(32605)] = 92;

            messageID[FormInvoker.ViewDomain(32612)] = 93;

            messageID[FormInvoker.ViewDomain(39619)] = 94;

            messageID[FormInvoker.ViewDomain(32633)] = 94;

            // The codes jump here from 94 straight to 129. No assignment in this method produces
            // 95 through 128, so a lookup will never return a value in that gap. From here on, a
            // key maps to 129 or higher.
            messageID[FormInvoker.ViewDomain(39634)] = 129;

            messageID[FormInvoker.ViewDomain(32654)] = 129;

            messageID[FormInvoker.ViewDomain(39651)] = 130;

            messageID[FormInvoker.ViewDomain(32675)] = 130;

            messageID[FormInvoker.ViewDomain(38579)] = 131;

            messageID[FormInvoker.ViewDomain(32684)] = 131;

            messageID[FormInvoker.ViewDomain(32701)] = 132;

            messageID[FormInvoker.ViewDomain(32753)] = 132;

            messageID[FormInvoker.ViewDomain(38562)] = 133;

            messageID[FormInvoker.ViewDomain(32718)] = 133;

            messageID[FormInvoker.ViewDomain(32725)] = 134;

            messageID[FormInvoker.ViewDomain(33704)] = 134;

            messageID[FormInvoker.ViewDomain(39664)] = 135;

            messageID[FormInvoker.ViewDomain(32738)] = 135;

            messageID[FormInvoker.ViewDomain(39673)] = 136;

            messageID[FormInvoker.ViewDomain(33289)] = 136;

            messageID[FormInvoker.ViewDomain(39688)] = 137;

            messageID[FormInvoker.ViewDomain(33880)] = 137;

            messageID[FormInvoker.ViewDomain(39699)] = 138;

            messageID[FormInvoker.ViewDomain(33397)] = 138;

            messageID[FormInvoker.ViewDomain(39710)] = 139;

            messageID[FormInvoker.ViewDomain(32818)] = 139;

            messageID[FormInvoker.ViewDomain(39729)] = 140;

            // Argument 33573 is used once more near the end, for code 184. If ViewDomain gives the
            // same string both times, this key finishes at 184 and code 140 keeps only the 39729
            // key.
            messageID[FormInvoker.ViewDomain(33573)] = 140;

            messageID[FormInvoker.ViewDomain(39748)] = 141;

            // This reuses argument 32098, already assigned code 13 above. Because this line runs
            // later, the shared key ends at 141 when ViewDomain returns the same string for it.
            // Swapping these two assignments would flip which code the key returns.
            messageID[FormInvoker.ViewDomain(32098)] = 141;

            messageID[FormInvoker.ViewDomain(39763)] = 142;

            messageID[FormInvoker.ViewDomain(33797)] = 142;

            messageID[FormInvoker.ViewDomain(39784)] = 143;

            messageID[FormInvoker.ViewDomain(33246)] = 143;

            // Codes 144 and 145 are each set from one argument only, 33723 and 33640, so each has
            // a single key.
            messageID[FormInvoker.ViewDomain(33723)] = 144;

            messageID[FormInvoker.ViewDomain(33640)] = 145;

            messageID[FormInvoker.ViewDomain(39803)] = 146;

            messageID[FormInvoker.ViewDomain(33774)] = 146;

            messageID[FormInvoker.ViewDomain(38598)] = 147;

            messageID[FormInvoker.ViewDomain(33853)] = 147;

            // Argument 33836 appears again below for code 183. Under the same-string condition,
            // that later line decides the final value, so this key would read 183, not 148.
            messageID[FormInvoker.ViewDomain(33836)] = 148;

            messageID[FormInvoker.ViewDomain(33203)] = 148;

            messageID[FormInvoker.ViewDomain(39816)] = 149;

            // This repeats argument 33594, first mapped to 77. This later write sets the shared
            // key to 149, which leaves code 77 reachable only through the 39508 key if ViewDomain
            // returns the same string both times.
            messageID[FormInvoker.ViewDomain(33594)] = 149;

            messageID[FormInvoker.ViewDomain(38623)] = 150;

            messageID[FormInvoker.ViewDomain(32985)] = 150;

            messageID[FormInvoker.ViewDomain(33004)] = 151;

            messageID[FormInvoker.ViewDomain(32956)] = 151;

            // Argument 33691 is reused for code 215 much further down. If the strings match, this
            // 152 mapping does not survive, and code 152 remains reachable through the 38545 key
            // assigned just after.
            messageID[FormInvoker.ViewDomain(33691)] = 152;

            messageID[FormInvoker.ViewDomain(33315)] = 152;

            messageID[FormInvoker.ViewDomain(38545)] = 153;

            messageID[FormInvoker.ViewDomain(33550)] = 153;

            messageID[FormInvoker.ViewDomain(39841)] = 154;

            messageID[FormInvoker.ViewDomain(33451)] = 154;

            messageID[FormInvoker.ViewDomain(38728)] = 155;

            messageID[FormInvoker.ViewDomain(33098)] = 155;

            messageID[FormInvoker.ViewDomain(33127)] = 156;

            messageID[FormInvoker.ViewDomain(33670)] = 156;

            messageID[FormInvoker.ViewDomain(39864)] = 157;

            messageID[FormInvoker.ViewDomain(33625)] = 157;

            messageID[FormInvoker.ViewDomain(39887)] = 158;

            messageID[FormInvoker.ViewDomain(33747)] = 158;

            messageID[FormInvoker.ViewDomain(39912)] = 159;

            messageID[FormInvoker.ViewDomain(33167)] = 159;

            messageID[FormInvoker.ViewDomain(39941)] = 160;

            messageID[FormInvoker.ViewDomain(33954)] = 160;

            messageID[FormInvoker.ViewDomain(39952)] = 161;

            messageID[FormInvoker.ViewDomain(33899)] = 161;

            messageID[FormInvoker.ViewDomain(39969)] = 162;

            messageID[FormInvoker.ViewDomain(33912)] = 162;

            messageID[FormInvoker.ViewDomain(39986)] = 163;

            messageID[FormInvoker.ViewDomain(33978)] = 163;

            messageID[FormInvoker.ViewDomain(40009)] = 164;

            messageID[FormInvoker.ViewDomain(33935)] = 164;

            messageID[FormInvoker.ViewDomain(40038)] = 165;

            messageID[FormInvoker.ViewDomain(33967)] = 165;

            messageID[FormInvoker.ViewDomain(40059)] = 166;

            messageID[FormInvoker.ViewDomain(33392)] = 166;

            messageID[FormInvoker.ViewDomain(40076)] = 167;

            messageID[FormInvoker.ViewDomain(33991)] = 167;

            messageID[FormInvoker.ViewDomain(40101)] = 168;

            messageID[FormInvoker.ViewDomain(34063)] = 168;

            messageID[FormInvoker.ViewDomain(40112)] = 169;

            messageID[FormInvoker.ViewDomain(34008)] = 169;

            messageID[FormInvoker.ViewDomain(40141)] = 170;

            messageID[FormInvoker.ViewDomain(34021)] = 170;

            messageID[FormInvoker.ViewDomain(40170)] = 171;

            messageID[FormInvoker.ViewDomain(34044)] = 171;

            messageID[FormInvoker.ViewDomain(40189)] = 172;

            messageID[FormInvoker.ViewDomain(34131)] = 172;

            messageID[FormInvoker.ViewDomain(40214)] = 173;

            messageID[FormInvoker.ViewDomain(34076)] = 173;

            messageID[FormInvoker.ViewDomain(40239)] = 174;

            messageID[FormInvoker.ViewDomain(34089)] = 174;

            messageID[FormInvoker.ViewDomain(40254)] = 175;

            messageID[FormInvoker.ViewDomain(34112)] = 175;

            messageID[FormInvoker.ViewDomain(40275)] = 176;

            messageID[FormInvoker.ViewDomain(33618)] = 176;

            messageID[FormInvoker.ViewDomain(40286)] = 177;

            messageID[FormInvoker.ViewDomain(34144)] = 177;

            messageID[FormInvoker.ViewDomain(40303)] = 178;

            messageID[FormInvoker.ViewDomain(34212)] = 178;

            messageID[FormInvoker.ViewDomain(40330)] = 179;

            messageID[FormInvoker.ViewDomain(34157)] = 179;

            messageID[FormInvoker.ViewDomain(40359)] = 180;

            messageID[FormInvoker.ViewDomain(34170)] = 180;

            messageID[FormInvoker.ViewDomain(38665)] = 181;

            messageID[FormInvoker.ViewDomain(34225)] = 181;

            messageID[FormInvoker.ViewDomain(38713)] = 182;

            messageID[FormInvoker.ViewDomain(34193)] = 182;

            messageID[FormInvoker.ViewDomain(40388)] = 183;

            // This is the second use of argument 33836 (first mapped to 148). Being the later
            // write, it sets the shared key's final code to 183.
            messageID[FormInvoker.ViewDomain(33836)] = 183;

            // This is the second use of argument 33573 (first mapped to 140). This assignment runs
            // last for that argument, so the key ends at 184.
            messageID[FormInvoker.ViewDomain(33573)] = 184;

            messageID[FormInvoker.ViewDomain(33433)] = 184;

            messageID[FormInvoker.ViewDomain(40403)] = 185;

            messageID[FormInvoker.ViewDomain(34306)] = 185;

            messageID[FormInvoker.ViewDomain(40424)] = 186;

            messageID[FormInvoker.ViewDomain(34251)] = 186;

            messageID[FormInvoker.ViewDomain(40443)] = 187;

            messageID[FormInvoker.ViewDomain(34264)] = 187;

            messageID[FormInvoker.ViewDomain(40468)] = 188;

            messageID[FormInvoker.ViewDomain(34287)] = 188;

            messageID[FormInvoker.ViewDomain(40493)] = 189;

            messageID[FormInvoker.ViewDomain(34319)] = 189;

            messageID[FormInvoker.ViewDomain(40514)] = 190;

            messageID[FormInvoker.ViewDomain(33659)] = 190;

            messageID[FormInvoker.ViewDomain(40541)] = 191;

            messageID[FormInvoker.ViewDomain(33529)] = 191;

            messageID[FormInvoker.ViewDomain(38795)] = 192;

            messageID[FormInvoker.ViewDomain(34419)] = 192;

            messageID[FormInvoker.ViewDomain(40566)] = 193;

            messageID[FormInvoker.ViewDomain(34364)] = 193;

            messageID[FormInvoker.ViewDomain(40585)] = 194;

            messageID[FormInvoker.ViewDomain(34377)] = 194;

            messageID[FormInvoker.ViewDomain(40610)] = 195;

            messageID[FormInvoker.ViewDomain(34443)] = 195;

            messageID[FormInvoker.ViewDomain(40637)] = 196;

            messageID[FormInvoker.ViewDomain(34400)] = 196;

            messageID[FormInvoker.ViewDomain(38646)] = 197;

            messageID[FormInvoker.ViewDomain(34432)] = 197;

            messageID[FormInvoker.ViewDomain(40664)] = 198;

            messageID[FormInvoker.ViewDomain(33476)] = 198;

            messageID[FormInvoker.ViewDomain(40687)] = 199;

            messageID[FormInvoker.ViewDomain(34456)] = 199;

            messageID[FormInvoker.ViewDomain(40710)] = 200;

            messageID[FormInvoker.ViewDomain(34528)] = 200;

            messageID[FormInvoker.ViewDomain(40733)] = 201;

            messageID[FormInvoker.ViewDomain(34473)] = 201;

            messageID[FormInvoker.ViewDomain(40760)] = 202;

            messageID[FormInvoker.ViewDomain(34486)] = 202;

            messageID[FormInvoker.ViewDomain(40787)] = 203;

            messageID[FormInvoker.ViewDomain(34509)] = 203;

            messageID[FormInvoker.ViewDomain(40814)] = 204;

            messageID[FormInvoker.ViewDomain(34596)] = 204;

            messageID[FormInvoker.ViewDomain(40837)] = 205;

            messageID[FormInvoker.ViewDomain(34541)] = 205;

            messageID[FormInvoker.ViewDomain(40862)] = 206;

            messageID[FormInvoker.ViewDomain(34554)] = 206;

            messageID[FormInvoker.ViewDomain(40885)] = 207;

            messageID[FormInvoker.ViewDomain(34577)] = 207;

            // Code 208 has only one key, from argument 33829. Codes 209 onward go back to pairs.
            messageID[FormInvoker.ViewDomain(33829)] = 208;

            messageID[FormInvoker.ViewDomain(40900)] = 209;

            messageID[FormInvoker.ViewDomain(34609)] = 209;

            messageID[FormInvoker.ViewDomain(38685)] = 210;

            messageID[FormInvoker.ViewDomain(34677)] = 210;

            messageID[FormInvoker.ViewDomain(40921)] = 211;

            messageID[FormInvoker.ViewDomain(34622)] = 211;

            messageID[FormInvoker.ViewDomain(40942)] = 212;

            messageID[FormInvoker.ViewDomain(34635)] = 212;

            messageID[FormInvoker.ViewDomain(40963)] = 213;

            messageID[FormInvoker.ViewDomain(34690)] = 213;

            messageID[FormInvoker.ViewDomain(40984)] = 214;

            messageID[FormInvoker.ViewDomain(34658)] = 214;

            messageID[FormInvoker.ViewDomain(41009)] = 215;

            // This reuses argument 33691, which earlier mapped to 152. As the last write for that
            // argument, it leaves the shared key at 215 when ViewDomain returns the same string.
            messageID[FormInvoker.ViewDomain(33691)] = 215;

            messageID[FormInvoker.ViewDomain(41034)] = 216;

            messageID[FormInvoker.ViewDomain(33511)] = 216;

            messageID[FormInvoker.ViewDomain(41059)] = 217;

            messageID[FormInvoker.ViewDomain(34771)] = 217;

            messageID[FormInvoker.ViewDomain(41088)] = 218;

            messageID[FormInvoker.ViewDomain(34716)] = 218;

            messageID[FormInvoker.ViewDomain(41117)] = 219;

            messageID[FormInvoker.ViewDomain(34729)] = 219;

            messageID[FormInvoker.ViewDomain(41146)] = 220;

            messageID[FormInvoker.ViewDomain(34752)] = 220;

            messageID[FormInvoker.ViewDomain(41171)] = 221;

            messageID[FormInvoker.ViewDomain(34784)] = 221;

            // Code 222 is the highest one assigned and the last in the sequence. Once this pair is
            // stored the table is complete, and no code above 222 is ever produced here.
            messageID[FormInvoker.ViewDomain(41198)] = 222;

            messageID[FormInvoker.ViewDomain(33736)] = 222;
        }
    }
}
