/*
 * Builds two static lookup tables, lockLength and idToken, each mapping strings returned by
 * StoreLoader.SelectSymbol to integers counting up from 0 to 222 in the order they are assigned.
 * DeployConfig fills lockLength and JoinDomain fills idToken. Both walk the same list of symbol
 * arguments, except that the entry meant for 140 takes a different argument in each. Each method
 * first points its field at a new, empty dictionary and then fills it, so calling a method again
 * throws away the previous table. Where one string is assigned more than once, the last assignment
 * decides its value.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using System.Collections.Generic;
    using System.Security.Cryptography;

    internal partial class AssistantInfo : Menu
    {
        #region private static Dictionary<string, int> lockLength

        /// <summary>
        /// Fills lockLength from scratch. The integer stored with each string is its position in
        /// this list, so a lookup turns a symbol string back into its index. Entries are written
        /// with the indexer rather than Add. With Add, a string that appears twice would throw
        /// ArgumentException; with the indexer, the second write silently replaces the first.
        /// </summary>
        static void DeployConfig()
        {
            // The field is replaced before any entry is written. Code that reads lockLength while
            // this method runs sees a table that is only partly filled. Any entries from an
            // earlier call are gone, not merged.
            lockLength = new Dictionary<string, int>();
            // Keys use the dictionary's default string comparer, which is ordinal and
            // case-sensitive, so lookups must match the returned text exactly. If SelectSymbol
            // returned null here, the indexer would throw ArgumentNullException and the table
            // would stay partly built.
            lockLength[StoreLoader.SelectSymbol(30922)] = 0;
            lockLength[StoreLoader.SelectSymbol(30933)] = 1;
            lockLength[StoreLoader.SelectSymbol(30946)] = 2;
            lockLength[StoreLoader.SelectSymbol(30963)] = 3;
            lockLength[StoreLoader.SelectSymbol(30984)] = 4;
            lockLength[StoreLoader.SelectSymbol(30997)] = 5;
            lockLength[StoreLoader.SelectSymbol(31012)] = 6;
            lockLength[StoreLoader.SelectSymbol(31807)] = 7;
            lockLength[StoreLoader.SelectSymbol(31052)] = 8;
            lockLength[StoreLoader.SelectSymbol(31071)] = 9;
            lockLength[StoreLoader.SelectSymbol(31092)] = 10;
            lockLength[StoreLoader.SelectSymbol(31109)] = 11;
            lockLength[StoreLoader.SelectSymbol(31118)] = 12;
            lockLength[StoreLoader.SelectSymbol(31129)] = 13;
            lockLength[StoreLoader.SelectSymbol(31142)] = 14;
            lockLength[StoreLoader.SelectSymbol(31155)] = 15;
            lockLength[StoreLoader.SelectSymbol(31166)] = 16;
            lockLength[StoreLoader.SelectSymbol(31175)] = 17;
            lockLength[StoreLoader.SelectSymbol(31182)] = 18;
            lockLength[StoreLoader.SelectSymbol(31189)] = 19;
            lockLength[StoreLoader.SelectSymbol(31200)] = 20;
            lockLength[StoreLoader.SelectSymbol(31209)] = 21;
            lockLength[StoreLoader.SelectSymbol(31218)] = 22;
            lockLength[StoreLoader.SelectSymbol(31225)] = 23;
            lockLength[StoreLoader.SelectSymbol(31236)] = 24;
            lockLength[StoreLoader.SelectSymbol(31247)] = 25;
            lockLength[StoreLoader.SelectSymbol(31256)] = 26;
            lockLength[StoreLoader.SelectSymbol(31267)] = 27;
            lockLength[StoreLoader.SelectSymbol(31286)] = 28;
            lockLength[StoreLoader.SelectSymbol(31295)] = 29;
            lockLength[StoreLoader.SelectSymbol(31306)] = 30;
            lockLength[StoreLoader.SelectSymbol(31321)] = 31;
            lockLength[StoreLoader.SelectSymbol(31338)] = 32;
            lockLength[StoreLoader.SelectSymbol(31343)] = 33;
            lockLength[StoreLoader.SelectSymbol(31346)] = 34;
            lockLength[StoreLoader.SelectSymbol(31349)] = 35;
            lockLength[StoreLoader.SelectSymbol(31352)] = 36;
            lockLength[StoreLoader.SelectSymbol(31355)] = 37;
            lockLength[StoreLoader.SelectSymbol(31358)] = 38;
            lockLength[StoreLoader.SelectSymbol(31361)] = 39;
            // The argument here falls outside the neighbouring run, but the value still follows
            // the running count. This string maps to 40, just after the entry for 39.
            lockLength[StoreLoader.SelectSymbol(166)] = 40;
            lockLength[StoreLoader.SelectSymbol(31364)] = 41;
            lockLength[StoreLoader.SelectSymbol(31367)] = 42;
            lockLength[StoreLoader.SelectSymbol(31370)] = 43;
            lockLength[StoreLoader.SelectSymbol(31373)] = 44;
            lockLength[StoreLoader.SelectSymbol(31376)] = 45;
            lockLength[StoreLoader.SelectSymbol(31379)] = 46;
            lockLength[StoreLoader.SelectSymbol(31382)] = 47;
            lockLength[StoreLoader.SelectSymbol(31385)] = 48;
            lockLength[StoreLoader.SelectSymbol(31388)] = 49;
            lockLength[StoreLoader.SelectSymbol(31391)] = 50;
            lockLength[StoreLoader.SelectSymbol(31394)] = 51;
            lockLength[StoreLoader.SelectSymbol(31397)] = 52;
            lockLength[StoreLoader.SelectSymbol(31400)] = 53;
            // As with the entry for 40, the argument breaks the surrounding sequence while the
            // value keeps the count. This string maps to 54.
            lockLength[StoreLoader.SelectSymbol(163)] = 54;
            lockLength[StoreLoader.SelectSymbol(31403)] = 55;
            lockLength[StoreLoader.SelectSymbol(31406)] = 56;
            lockLength[StoreLoader.SelectSymbol(31409)] = 57;
            lockLength[StoreLoader.SelectSymbol(31412)] = 58;
            lockLength[StoreLoader.SelectSymbol(31415)] = 59;
            lockLength[StoreLoader.SelectSymbol(31438)] = 60;
            lockLength[StoreLoader.SelectSymbol(31457)] = 61;
            lockLength[StoreLoader.SelectSymbol(31482)] = 62;
            lockLength[StoreLoader.SelectSymbol(31505)] = 63;
            lockLength[StoreLoader.SelectSymbol(32229)] = 64;
            lockLength[StoreLoader.SelectSymbol(31545)] = 65;
            lockLength[StoreLoader.SelectSymbol(31548)] = 66;
            lockLength[StoreLoader.SelectSymbol(31551)] = 67;
            lockLength[StoreLoader.SelectSymbol(31554)] = 68;
            lockLength[StoreLoader.SelectSymbol(31557)] = 69;
            lockLength[StoreLoader.SelectSymbol(31560)] = 70;
            lockLength[StoreLoader.SelectSymbol(31563)] = 71;
            lockLength[StoreLoader.SelectSymbol(31566)] = 72;
            lockLength[StoreLoader.SelectSymbol(31569)] = 73;
            lockLength[StoreLoader.SelectSymbol(31572)] = 74;
            lockLength[StoreLoader.SelectSymbol(31575)] = 75;
            lockLength[StoreLoader.SelectSymbol(31578)] = 76;
            lockLength[StoreLoader.SelectSymbol(31581)] = 77;
            lockLength[StoreLoader.SelectSymbol(31584)] = 78;
            lockLength[StoreLoader.SelectSymbol(31587)] = 79;
            lockLength[StoreLoader.SelectSymbol(31590)] = 80;
            lockLength[StoreLoader.SelectSymbol(31593)] = 81;
            lockLength[StoreLoader.SelectSymbol(31596)] = 82;
            lockLength[StoreLoader.SelectSymbol(31599)] = 83;
            lockLength[StoreLoader.SelectSymbol(31602)] = 84;
            lockLength[StoreLoader.SelectSymbol(31605)] = 85;
            lockLength[StoreLoader.SelectSymbol(31608)] = 86;
            lockLength[StoreLoader.SelectSymbol(31611)] = 87;
            lockLength[StoreLoader.SelectSymbol(31614)] = 88;
            lockLength[StoreLoader.SelectSymbol(31617)] = 89;
            lockLength[StoreLoader.SelectSymbol(31620)] = 90;
            lockLength[StoreLoader.SelectSymbol(31623)] = 91;
            lockLength[StoreLoader.SelectSymbol(31642)] = 92;
            lockLength[StoreLoader.SelectSymbol(31649)] = 93;
            lockLength[StoreLoader.SelectSymbol(31670)] = 94;
            // SelectSymbol(32041) is first assigned here with value 95. Suppose equal arguments
            // give equal strings. Then this key is written again for 97, 109, 111, 112, 117 and
            // 125, and each write overwrites the one before.
            lockLength[StoreLoader.SelectSymbol(32041)] = 95;
            lockLength[StoreLoader.SelectSymbol(38015)] = 96;
            // This second write of the 32041 string replaces 95 with 97. A lookup made at this
            // point in the method would return 97. After the method finishes it would not, because
            // later writes follow.
            lockLength[StoreLoader.SelectSymbol(32041)] = 97;
            lockLength[StoreLoader.SelectSymbol(32054)] = 98;
            lockLength[StoreLoader.SelectSymbol(31762)] = 99;
            lockLength[StoreLoader.SelectSymbol(32083)] = 100;
            lockLength[StoreLoader.SelectSymbol(32164)] = 101;
            lockLength[StoreLoader.SelectSymbol(31961)] = 102;
            lockLength[StoreLoader.SelectSymbol(31974)] = 103;
            lockLength[StoreLoader.SelectSymbol(32251)] = 104;
            lockLength[StoreLoader.SelectSymbol(32181)] = 105;
            lockLength[StoreLoader.SelectSymbol(33275)] = 106;
            lockLength[StoreLoader.SelectSymbol(31882)] = 107;
            lockLength[StoreLoader.SelectSymbol(32483)] = 108;
            // This is the third write of the 32041 string, moving its value from 97 to 109. The
            // value 98 on the next line goes to a different argument, so the numbering carries on
            // past the repeat.
            lockLength[StoreLoader.SelectSymbol(32041)] = 109;
            lockLength[StoreLoader.SelectSymbol(33388)] = 110;
            // Lines for 111 and 112 both write the 32041 string again. After them the key holds
            // 112, and 110 sits on a different argument in between.
            lockLength[StoreLoader.SelectSymbol(32041)] = 111;
            lockLength[StoreLoader.SelectSymbol(32041)] = 112;
            lockLength[StoreLoader.SelectSymbol(31526)] = 113;
            lockLength[StoreLoader.SelectSymbol(31031)] = 114;
            lockLength[StoreLoader.SelectSymbol(31830)] = 115;
            lockLength[StoreLoader.SelectSymbol(32108)] = 116;
            // This write of the 32041 string moves its value from 112 to 117.
            lockLength[StoreLoader.SelectSymbol(32041)] = 117;
            lockLength[StoreLoader.SelectSymbol(31948)] = 118;
            lockLength[StoreLoader.SelectSymbol(32416)] = 119;
            lockLength[StoreLoader.SelectSymbol(32272)] = 120;
            lockLength[StoreLoader.SelectSymbol(32636)] = 121;
            lockLength[StoreLoader.SelectSymbol(33740)] = 122;
            lockLength[StoreLoader.SelectSymbol(31909)] = 123;
            lockLength[StoreLoader.SelectSymbol(32561)] = 124;
            // This is the last assignment of the 32041 string in this method. Once DeployConfig
            // returns, the key maps to 125. Neither 95, 97, 109, 111, 112 nor 117 can be reached
            // through lookup, because no other key carries them.
            lockLength[StoreLoader.SelectSymbol(32041)] = 125;
            lockLength[StoreLoader.SelectSymbol(33853)] = 126;
            lockLength[StoreLoader.SelectSymbol(33369)] = 127;
            lockLength[StoreLoader.SelectSymbol(31691)] = 128;
            lockLength[StoreLoader.SelectSymbol(31712)] = 129;
            lockLength[StoreLoader.SelectSymbol(31721)] = 130;
            lockLength[StoreLoader.SelectSymbol(31790)] = 131;
            lockLength[StoreLoader.SelectSymbol(31755)] = 132;
            lockLength[StoreLoader.SelectSymbol(32741)] = 133;
            lockLength[StoreLoader.SelectSymbol(31775)] = 134;
            lockLength[StoreLoader.SelectSymbol(32326)] = 135;
            lockLength[StoreLoader.SelectSymbol(32917)] = 136;
            lockLength[StoreLoader.SelectSymbol(32434)] = 137;
            lockLength[StoreLoader.SelectSymbol(31855)] = 138;
            lockLength[StoreLoader.SelectSymbol(32610)] = 139;
            // In lockLength, the value 140 is tied to SelectSymbol(32855). JoinDomain uses 31129
            // at this position instead, so the two tables give different answers for these
            // strings.
            lockLength[StoreLoader.SelectSymbol(32855)] = 140;
            lockLength[StoreLoader.SelectSymbol(32834)] = 141;
            lockLength[StoreLoader.SelectSymbol(32283)] = 142;
            lockLength[StoreLoader.SelectSymbol(32760)] = 143;
            lockLength[StoreLoader.SelectSymbol(32677)] = 144;
            lockLength[StoreLoader.SelectSymbol(32811)] = 145;
            lockLength[StoreLoader.SelectSymbol(32890)] = 146;
            lockLength[StoreLoader.SelectSymbol(32240)] = 147;
            lockLength[StoreLoader.SelectSymbol(32631)] = 148;
            lockLength[StoreLoader.SelectSymbol(32022)] = 149;
            lockLength[StoreLoader.SelectSymbol(31993)] = 150;
            lockLength[StoreLoader.SelectSymbol(32352)] = 151;
            lockLength[StoreLoader.SelectSymbol(32587)] = 152;
            lockLength[StoreLoader.SelectSymbol(32488)] = 153;
            lockLength[StoreLoader.SelectSymbol(32135)] = 154;
            lockLength[StoreLoader.SelectSymbol(32707)] = 155;
            lockLength[StoreLoader.SelectSymbol(32662)] = 156;
            lockLength[StoreLoader.SelectSymbol(32784)] = 157;
            lockLength[StoreLoader.SelectSymbol(32204)] = 158;
            lockLength[StoreLoader.SelectSymbol(32991)] = 159;
            lockLength[StoreLoader.SelectSymbol(32936)] = 160;
            lockLength[StoreLoader.SelectSymbol(32949)] = 161;
            lockLength[StoreLoader.SelectSymbol(33015)] = 162;
            lockLength[StoreLoader.SelectSymbol(32972)] = 163;
            lockLength[StoreLoader.SelectSymbol(33004)] = 164;
            lockLength[StoreLoader.SelectSymbol(32429)] = 165;
            lockLength[StoreLoader.SelectSymbol(33028)] = 166;
            lockLength[StoreLoader.SelectSymbol(33100)] = 167;
            lockLength[StoreLoader.SelectSymbol(33045)] = 168;
            lockLength[StoreLoader.SelectSymbol(33058)] = 169;
            lockLength[StoreLoader.SelectSymbol(33081)] = 170;
            lockLength[StoreLoader.SelectSymbol(33168)] = 171;
            lockLength[StoreLoader.SelectSymbol(33113)] = 172;
            lockLength[StoreLoader.SelectSymbol(33126)] = 173;
            lockLength[StoreLoader.SelectSymbol(33149)] = 174;
            lockLength[StoreLoader.SelectSymbol(32655)] = 175;
            lockLength[StoreLoader.SelectSymbol(33181)] = 176;
            lockLength[StoreLoader.SelectSymbol(33249)] = 177;
            lockLength[StoreLoader.SelectSymbol(33194)] = 178;
            lockLength[StoreLoader.SelectSymbol(33207)] = 179;
            lockLength[StoreLoader.SelectSymbol(33262)] = 180;
            lockLength[StoreLoader.SelectSymbol(33230)] = 181;
            lockLength[StoreLoader.SelectSymbol(32873)] = 182;
            lockLength[StoreLoader.SelectSymbol(32470)] = 183;
            lockLength[StoreLoader.SelectSymbol(33343)] = 184;
            lockLength[StoreLoader.SelectSymbol(33288)] = 185;
            lockLength[StoreLoader.SelectSymbol(33301)] = 186;
            lockLength[StoreLoader.SelectSymbol(33324)] = 187;
            lockLength[StoreLoader.SelectSymbol(33356)] = 188;
            lockLength[StoreLoader.SelectSymbol(32696)] = 189;
            lockLength[StoreLoader.SelectSymbol(32566)] = 190;
            lockLength[StoreLoader.SelectSymbol(33456)] = 191;
            lockLength[StoreLoader.SelectSymbol(33401)] = 192;
            lockLength[StoreLoader.SelectSymbol(33414)] = 193;
            lockLength[StoreLoader.SelectSymbol(33480)] = 194;
            lockLength[StoreLoader.SelectSymbol(33437)] = 195;
            lockLength[StoreLoader.SelectSymbol(33469)] = 196;
            lockLength[StoreLoader.SelectSymbol(32513)] = 197;
            lockLength[StoreLoader.SelectSymbol(33493)] = 198;
            lockLength[StoreLoader.SelectSymbol(33565)] = 199;
            lockLength[StoreLoader.SelectSymbol(33510)] = 200;
            lockLength[StoreLoader.SelectSymbol(33523)] = 201;
            lockLength[StoreLoader.SelectSymbol(33546)] = 202;
            lockLength[StoreLoader.SelectSymbol(33633)] = 203;
            lockLength[StoreLoader.SelectSymbol(33578)] = 204;
            lockLength[StoreLoader.SelectSymbol(33591)] = 205;
            lockLength[StoreLoader.SelectSymbol(33614)] = 206;
            lockLength[StoreLoader.SelectSymbol(32866)] = 207;
            // The final entry maps to 222. Because several writes land on one key, the dictionary
            // ends up with fewer than 223 entries whenever SelectSymbol returns equal strings for
            // equal arguments.
            lockLength[StoreLoader.SelectSymbol(33646)] = 208;
            lockLength[StoreLoader.SelectSymbol(33714)] = 209;
            lockLength[StoreLoader.SelectSymbol(33659)] = 210;
            lockLength[StoreLoader.SelectSymbol(33672)] = 211;
            lockLength[StoreLoader.SelectSymbol(33727)] = 212;
            lockLength[StoreLoader.SelectSymbol(33695)] = 213;
            lockLength[StoreLoader.SelectSymbol(32728)] = 214;
            lockLength[StoreLoader.SelectSymbol(32548)] = 215;
            lockLength[StoreLoader.SelectSymbol(33808)] = 216;
            lockLength[StoreLoader.SelectSymbol(33753)] = 217;
            lockLength[StoreLoader.SelectSymbol(33766)] = 218;
            lockLength[StoreLoader.SelectSymbol(33789)] = 219;
            lockLength[StoreLoader.SelectSymbol(33821)] = 220;
            lockLength[StoreLoader.SelectSymbol(32773)] = 221;
            lockLength[StoreLoader.SelectSymbol(33834)] = 222;
        }
        #endregion

        #region private static Dictionary<string, int> idToken


        /// <summary>
        /// Fills idToken the same way DeployConfig fills lockLength: a fresh dictionary, then
        /// indexer writes with values that count up from 0. Keys that repeat end up with their last
        /// value, and running it again rebuilds the table from scratch. It neither reads nor
        /// changes lockLength, so the two tables can be built in either order.
        /// </summary>
        static void JoinDomain()
        {
            // As in DeployConfig, the field is reset before it is filled. A reader during the fill
            // sees a partial table, and entries from an earlier call are not kept.
            idToken = new Dictionary<string, int>();
            // Keys use the default ordinal, case-sensitive string comparison. A null key would
            // throw at the indexer, leaving idToken holding only the entries written before it.
            idToken[StoreLoader.SelectSymbol(30922)] = 0;
            idToken[StoreLoader.SelectSymbol(30933)] = 1;
            idToken[StoreLoader.SelectSymbol(30946)] = 2;
            idToken[StoreLoader.SelectSymbol(30963)] = 3;
            idToken[StoreLoader.SelectSymbol(30984)] = 4;
            idToken[StoreLoader.SelectSymbol(30997)] = 5;
            idToken[StoreLoader.SelectSymbol(31012)] = 6;
            idToken[StoreLoader.SelectSymbol(31807)] = 7;
            idToken[StoreLoader.SelectSymbol(31052)] = 8;
            idToken[StoreLoader.SelectSymbol(31071)] = 9;
            idToken[StoreLoader.SelectSymbol(31092)] = 10;
            idToken[StoreLoader.SelectSymbol(31109)] = 11;
            idToken[StoreLoader.SelectSymbol(31118)] = 12;
            // SelectSymbol(31129) first maps to 13 here. It is written again at the entry for 140
            // further down, and that later write replaces this value.
            idToken[StoreLoader.SelectSymbol(31129)] = 13;
            idToken[StoreLoader.SelectSymbol(31142)] = 14;
            idToken[StoreLoader.SelectSymbol(31155)] = 15;
            idToken[StoreLoader.SelectSymbol(31166)] = 16;
            idToken[StoreLoader.SelectSymbol(31175)] = 17;
            idToken[StoreLoader.SelectSymbol(31182)] = 18;
            idToken[StoreLoader.SelectSymbol(31189)] = 19;
            idToken[StoreLoader.SelectSymbol(31200)] = 20;
            idToken[StoreLoader.SelectSymbol(31209)] = 21;
            idToken[StoreLoader.SelectSymbol(31218)] = 22;
            idToken[StoreLoader.SelectSymbol(31225)] = 23;
            idToken[StoreLoader.SelectSymbol(31236)] = 24;
            idToken[StoreLoader.SelectSymbol(31247)] = 25;
            idToken[StoreLoader.SelectSymbol(31256)] = 26;
            idToken[StoreLoader.SelectSymbol(31267)] = 27;
            idToken[StoreLoader.SelectSymbol(31286)] = 28;
            idToken[StoreLoader.SelectSymbol(31295)] = 29;
            idToken[StoreLoader.SelectSymbol(31306)] = 30;
            idToken[StoreLoader.SelectSymbol(31321)] = 31;
            idToken[StoreLoader.SelectSymbol(31338)] = 32;
            idToken[StoreLoader.SelectSymbol(31343)] = 33;
            idToken[StoreLoader.SelectSymbol(31346)] = 34;
            idToken[StoreLoader.SelectSymbol(31349)] = 35;
            idToken[StoreLoader.SelectSymbol(31352)] = 36;
            idToken[StoreLoader.SelectSymbol(31355)] = 37;
            idToken[StoreLoader.SelectSymbol(31358)] = 38;
            idToken[StoreLoader.SelectSymbol(31361)] = 39;
            idToken[StoreLoader.SelectSymbol(166)] = 40;
            idToken[StoreLoader.SelectSymbol(31364)] = 41;
            idToken[StoreLoader.SelectSymbol(31367)] = 42;
            idToken[StoreLoader.SelectSymbol(31370)] = 43;
            idToken[StoreLoader.SelectSymbol(31373)] = 44;
            idToken[StoreLoader.SelectSymbol(31376)] = 45;
            idToken[StoreLoader.SelectSymbol(31379)] = 46;
            idToken[StoreLoader.SelectSymbol(31382)] = 47;
            idToken[StoreLoader.SelectSymbol(31385)] = 48;
            idToken[StoreLoader.SelectSymbol(31388)] = 49;
            idToken[StoreLoader.SelectSymbol(31391)] = 50;
            idToken[StoreLoader.SelectSymbol(31394)] = 51;
            idToken[StoreLoader.SelectSymbol(31397)] = 52;
            idToken[StoreLoader.SelectSymbol(31400)] = 53;
            idToken[StoreLoader.SelectSymbol(163)] = 54;
            idToken[StoreLoader.SelectSymbol(31403)] = 55;
            idToken[StoreLoader.SelectSymbol(31406)] = 56;
            idToken[StoreLoader.SelectSymbol(31409)] = 57;
            idToken[StoreLoader.SelectSymbol(31412)] = 58;
            idToken[StoreLoader.SelectSymbol(31415)] = 59;
            idToken[StoreLoader.SelectSymbol(31438)] = 60;
            idToken[StoreLoader.SelectSymbol(31457)] = 61;
            idToken[StoreLoader.SelectSymbol(31482)] = 62;
            idToken[StoreLoader.SelectSymbol(31505)] = 63;
            idToken[StoreLoader.SelectSymbol(32229)] = 64;
            idToken[StoreLoader.SelectSymbol(31545)] = 65;
            idToken[StoreLoader.SelectSymbol(31548)] = 66;
            idToken[StoreLoader.SelectSymbol(31551)] = 67;
            idToken[StoreLoader.SelectSymbol(31554)] = 68;
            idToken[StoreLoader.SelectSymbol(31557)] = 69;
            idToken[StoreLoader.SelectSymbol(31560)] = 70;
            idToken[StoreLoader.SelectSymbol(31563)] = 71;
            idToken[StoreLoader.SelectSymbol(31566)] = 72;
            idToken[StoreLoader.SelectSymbol(31569)] = 73;
            idToken[StoreLoader.SelectSymbol(31572)] = 74;
            idToken[StoreLoader.SelectSymbol(31575)] = 75;
            idToken[StoreLoader.SelectSymbol(31578)] = 76;
            idToken[StoreLoader.SelectSymbol(31581)] = 77;
            idToken[StoreLoader.SelectSymbol(31584)] = 78;
            idToken[StoreLoader.SelectSymbol(31587)] = 79;
            idToken[StoreLoader.SelectSymbol(31590)] = 80;
            idToken[StoreLoader.SelectSymbol(31593)] = 81;
            idToken[StoreLoader.SelectSymbol(31596)] = 82;
            idToken[StoreLoader.SelectSymbol(31599)] = 83;
            idToken[StoreLoader.SelectSymbol(31602)] = 84;
            idToken[StoreLoader.SelectSymbol(31605)] = 85;
            idToken[StoreLoader.SelectSymbol(31608)] = 86;
            idToken[StoreLoader.SelectSymbol(31611)] = 87;
            idToken[StoreLoader.SelectSymbol(31614)] = 88;
            idToken[StoreLoader.SelectSymbol(31617)] = 89;
            idToken[StoreLoader.SelectSymbol(31620)] = 90;
            idToken[StoreLoader.SelectSymbol(31623)] = 91;
            idToken[StoreLoader.SelectSymbol(31642)] = 92;
            idToken[StoreLoader.SelectSymbol(31649)] = 93;
            idToken[StoreLoader.SelectSymbol(31670)] = 94;
            // In idToken too, the 32041 string is written for 95, 97, 109, 111, 112, 117 and 125.
            // Assuming equal arguments give equal strings, the key ends up holding 125, just as it
            // does in lockLength.
            idToken[StoreLoader.SelectSymbol(32041)] = 95;
            idToken[StoreLoader.SelectSymbol(38015)] = 96;
            idToken[StoreLoader.SelectSymbol(32041)] = 97;
            idToken[StoreLoader.SelectSymbol(32054)] = 98;
            idToken[StoreLoader.SelectSymbol(31762)] = 99;
            idToken[StoreLoader.SelectSymbol(32083)] = 100;
            idToken[StoreLoader.SelectSymbol(32164)] = 101;
            idToken[StoreLoader.SelectSymbol(31961)] = 102;
            idToken[StoreLoader.SelectSymbol(31974)] = 103;
            idToken[StoreLoader.SelectSymbol(32251)] = 104;
            idToken[StoreLoader.SelectSymbol(32181)] = 105;
            idToken[StoreLoader.SelectSymbol(33275)] = 106;
            idToken[StoreLoader.SelectSymbol(31882)] = 107;
            idToken[StoreLoader.SelectSymbol(32483)] = 108;
            idToken[StoreLoader.SelectSymbol(32041)] = 109;
            idToken[StoreLoader.SelectSymbol(33388)] = 110;
            idToken[StoreLoader.SelectSymbol(32041)] = 111;
            idToken[StoreLoader.SelectSymbol(32041)] = 112;
            idToken[StoreLoader.SelectSymbol(31526)] = 113;
            idToken[StoreLoader.SelectSymbol(31031)] = 114;
            idToken[StoreLoader.SelectSymbol(31830)] = 115;
            idToken[StoreLoader.SelectSymbol(32108)] = 116;
            idToken[StoreLoader.SelectSymbol(32041)] = 117;
            idToken[StoreLoader.SelectSymbol(31948)] = 118;
            idToken[StoreLoader.SelectSymbol(32416)] = 119;
            idToken[StoreLoader.SelectSymbol(32272)] = 120;
            idToken[StoreLoader.SelectSymbol(32636)] = 121;
            idToken[StoreLoader.SelectSymbol(33740)] = 122;
            idToken[StoreLoader.SelectSymbol(31909)] = 123;
            idToken[StoreLoader.SelectSymbol(32561)] = 124;
            // This is the last write of the 32041 string in JoinDomain, leaving the key at 125.
            // The earlier values for this key are no longer held by any key.
            idToken[StoreLoader.SelectSymbol(32041)] = 125;
            idToken[StoreLoader.SelectSymbol(33853)] = 126;
            idToken[StoreLoader.SelectSymbol(33369)] = 127;
            idToken[StoreLoader.SelectSymbol(31691)] = 128;
            idToken[StoreLoader.SelectSymbol(31712)] = 129;
            idToken[StoreLoader.SelectSymbol(31721)] = 130;
            idToken[StoreLoader.SelectSymbol(31790)] = 131;
            idToken[StoreLoader.SelectSymbol(31755)] = 132;
            idToken[StoreLoader.SelectSymbol(32741)] = 133;
            idToken[StoreLoader.SelectSymbol(31775)] = 134;
            idToken[StoreLoader.SelectSymbol(32326)] = 135;
            idToken[StoreLoader.SelectSymbol(32917)] = 136;
            idToken[StoreLoader.SelectSymbol(32434)] = 137;
            idToken[StoreLoader.SelectSymbol(31855)] = 138;
            idToken[StoreLoader.SelectSymbol(32610)] = 139;
            // Unlike lockLength, which uses 32855 here, this entry reuses 31129, already given 13
            // near the top. The later write wins, so after JoinDomain the 31129 string maps to
            // 140, and 13 is held by no key. For the 31129 string, lockLength returns 13 and
            // idToken returns 140.
            idToken[StoreLoader.SelectSymbol(31129)] = 140;
            idToken[StoreLoader.SelectSymbol(32834)] = 141;
            idToken[StoreLoader.SelectSymbol(32283)] = 142;
            idToken[StoreLoader.SelectSymbol(32760)] = 143;
            idToken[StoreLoader.SelectSymbol(32677)] = 144;
            idToken[StoreLoader.SelectSymbol(32811)] = 145;
            idToken[StoreLoader.SelectSymbol(32890)] = 146;
            idToken[StoreLoader.SelectSymbol(32240)] = 147;
            idToken[StoreLoader.SelectSymbol(32631)] = 148;
            idToken[StoreLoader.SelectSymbol(32022)] = 149;
            idToken[StoreLoader.SelectSymbol(31993)] = 150;
            idToken[StoreLoader.SelectSymbol(32352)] = 151;
            idToken[StoreLoader.SelectSymbol(32587)] = 152;
            idToken[StoreLoader.SelectSymbol(32488)] = 153;
            idToken[StoreLoader.SelectSymbol(32135)] = 154;
            idToken[StoreLoader.SelectSymbol(32707)] = 155;
            idToken[StoreLoader.SelectSymbol(32662)] = 156;
            idToken[StoreLoader.SelectSymbol(32784)] = 157;
            idToken[StoreLoader.SelectSymbol(32204)] = 158;
            idToken[StoreLoader.SelectSymbol(32991)] = 159;
            idToken[StoreLoader.SelectSymbol(32936)] = 160;
            idToken[StoreLoader.SelectSymbol(32949)] = 161;
            idToken[StoreLoader.SelectSymbol(33015)] = 162;
            idToken[StoreLoader.SelectSymbol(32972)] = 163;
            idToken[StoreLoader.SelectSymbol(33004)] = 164;
            idToken[StoreLoader.SelectSymbol(32429)] = 165;
            idToken[StoreLoader.SelectSymbol(33028)] = 166;
            idToken[StoreLoader.SelectSymbol(33100)] = 167;
            idToken[StoreLoader.SelectSymbol(33045)] = 168;
            idToken[StoreLoader.SelectSymbol(33058)] = 169;
            idToken[StoreLoader.SelectSymbol(33081)] = 170;
            idToken[StoreLoader.SelectSymbol(33168)] = 171;
            idToken[StoreLoader.SelectSymbol(33113)] = 172;
            idToken[StoreLoader.SelectSymbol(33126)] = 173;
            idToken[StoreLoader.SelectSymbol(33149)] = 174;
            idToken[StoreLoader.SelectSymbol(32655)] = 175;
            idToken[StoreLoader.SelectSymbol(33181)] = 176;
            idToken[StoreLoader.SelectSymbol(33249)] = 177;
            idToken[StoreLoader.SelectSymbol(33194)] = 178;
            idToken[StoreLoader.SelectSymbol(33207)] = 179;
            idToken[StoreLoader.SelectSymbol(33262)] = 180;
            idToken[StoreLoader.SelectSymbol(33230)] = 181;
            idToken[StoreLoader.SelectSymbol(32873)] = 182;
            idToken[StoreLoader.SelectSymbol(32470)] = 183;
            idToken[StoreLoader.SelectSymbol(33343)] = 184;
            idToken[StoreLoader.SelectSymbol(33288)] = 185;
            idToken[StoreLoader.SelectSymbol(33301)] = 186;
            idToken[StoreLoader.SelectSymbol(33324)] = 187;
            idToken[StoreLoader.SelectSymbol(33356)] = 188;
            idToken[StoreLoader.SelectSymbol(32696)] = 189;
            idToken[StoreLoader.SelectSymbol(32566)] = 190;
            idToken[StoreLoader.SelectSymbol(33456)] = 191;
            idToken[StoreLoader.SelectSymbol(33401)] = 192;
            idToken[StoreLoader.SelectSymbol(33414)] = 193;
            idToken[StoreLoader.SelectSymbol(33480)] = 194;
            idToken[StoreLoader.SelectSymbol(33437)] = 195;
            idToken[StoreLoader.SelectSymbol(33469)] = 196;
            idToken[StoreLoader.SelectSymbol(32513)] = 197;
            idToken[StoreLoader.SelectSymbol(33493)] = 198;
            idToken[StoreLoader.SelectSymbol(33565)] = 199;
            idToken[StoreLoader.SelectSymbol(33510)] = 200;
            idToken[StoreLoader.SelectSymbol(33523)] = 201;
            idToken[StoreLoader.SelectSymbol(33546)] = 202;
            idToken[StoreLoader.SelectSymbol(33633)] = 203;
            idToken[StoreLoader.SelectSymbol(33578)] = 204;
            idToken[StoreLoader.SelectSymbol(33591)] = 205;
            idToken[StoreLoader.SelectSymbol(33614)] = 206;
            idToken[StoreLoader.SelectSymbol(32866)] = 207;
            idToken[StoreLoader.SelectSymbol(33646)] = 208;
            idToken[StoreLoader.SelectSymbol(33714)] = 209;
            idToken[StoreLoader.SelectSymbol(33659)] = 210;
            idToken[StoreLoader.SelectSymbol(33672)] = 211;
            idToken[StoreLoader.SelectSymbol(33727)] = 212;
            idToken[StoreLoader.SelectSymbol(33695)] = 213;
            idToken[StoreLoader.SelectSymbol(32728)] = 214;
            idToken[StoreLoader.SelectSymbol(32548)] = 215;
            idToken[StoreLoader.SelectSymbol(33808)] = 216;
            idToken[StoreLoader.SelectSymbol(33753)] = 217;
            idToken[StoreLoader.SelectSymbol(33766)] = 218;
            idToken[StoreLoader.SelectSymbol(33789)] = 219;
            idToken[StoreLoader.SelectSymbol(33821)] = 220;
            idToken[StoreLoader.SelectSymbol(32773)] = 221;
            // The last entry maps to 222, matching lockLength. Duplicate writes still leave
            // idToken with fewer entries than assignments, since the 32041 and 31129 strings each
            // occupy a single slot.
            idToken[StoreLoader.SelectSymbol(33834)] = 222;
        }
        #endregion
    }
}
