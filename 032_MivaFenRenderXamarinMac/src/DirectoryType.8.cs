/*
 * Builds two static lookup tables that map the string DomainSettings.ListControl returns for each
 * number in a fixed sequence to that number's position in the sequence, from 0 to 222.
 * UpdateStream fills lastUri and CheckMenuItem fills cancelHeader. Both pass the same 223 numbers
 * in the same order, so as long as ListControl gives the same string for the same number, the two
 * tables end up holding the same pairs. Each method replaces its field with a fresh Dictionary
 * before filling it, so calling it again discards the earlier table and rebuilds it. Neither
 * method reads the other's table, so they can run in either order.
 */
using System.Collections.Generic;
using Foundation;
using AppKit;
namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class DirectoryType : TemplateTree
    {
        /// <summary>
        /// Fills the lastUri table with the index of each name.
        /// </summary>
        static void UpdateStream()
        {
            // A new dictionary is created on each call instead of clearing the old one. Code that
            // kept a reference to the previous dictionary keeps its old contents, while this field
            // moves to the new one. The field points at the new, empty table from this statement
            // on and is only complete after the last assignment below. The default comparer for
            // string keys is ordinal and case-sensitive, so two names that differ only in letter
            // case are separate keys.
            lastUri = new Dictionary<string, int>();
            // Every line stores its value through the indexer rather than Add. When a key is
            // already present, its value is replaced and no exception is thrown. The value is the
            // line's place in this list counting from 0, so this first entry gets 0. If
            // ListControl returned null for any number, the indexer would throw
            // ArgumentNullException at that line, leaving the table holding only the entries added
            // before it.
            lastUri[DomainSettings.ListControl(30922)] = 0;
            lastUri[DomainSettings.ListControl(30933)] = 1;
            lastUri[DomainSettings.ListControl(30946)] = 2;
            lastUri[DomainSettings.ListControl(30963)] = 3;
            lastUri[DomainSettings.ListControl(30984)] = 4;
            lastUri[DomainSettings.ListControl(30997)] = 5;
            lastUri[DomainSettings.ListControl(31012)] = 6;
            // The arguments are not in ascending order here: 31807 sits between 31012 and 31052.
            // Because the index follows the line's position and not the argument's value, the
            // string for 31807 is stored as 7 and the string for 31052 as 8. Reordering these
            // lines by argument would change the stored indices.
            lastUri[DomainSettings.ListControl(31807)] = 7;
            lastUri[DomainSettings.ListControl(31052)] = 8;
            lastUri[DomainSettings.ListControl(31071)] = 9;
            lastUri[DomainSettings.ListControl(31092)] = 10;
            lastUri[DomainSettings.ListControl(31109)] = 11;
            lastUri[DomainSettings.ListControl(31118)] = 12;
            lastUri[DomainSettings.ListControl(31129)] = 13;
            lastUri[DomainSettings.ListControl(31142)] = 14;
            lastUri[DomainSettings.ListControl(31155)] = 15;
            lastUri[DomainSettings.ListControl(31166)] = 16;
            lastUri[DomainSettings.ListControl(31175)] = 17;
            lastUri[DomainSettings.ListControl(31182)] = 18;
            lastUri[DomainSettings.ListControl(31189)] = 19;
            lastUri[DomainSettings.ListControl(31200)] = 20;
            lastUri[DomainSettings.ListControl(31209)] = 21;
            lastUri[DomainSettings.ListControl(31218)] = 22;
            lastUri[DomainSettings.ListControl(31225)] = 23;
            lastUri[DomainSettings.ListControl(31236)] = 24;
            lastUri[DomainSettings.ListControl(31247)] = 25;
            lastUri[DomainSettings.ListControl(31256)] = 26;
            lastUri[DomainSettings.ListControl(31267)] = 27;
            lastUri[DomainSettings.ListControl(31286)] = 28;
            lastUri[DomainSettings.ListControl(31295)] = 29;
            lastUri[DomainSettings.ListControl(31306)] = 30;
            lastUri[DomainSettings.ListControl(31321)] = 31;
            lastUri[DomainSettings.ListControl(31338)] = 32;
            lastUri[DomainSettings.ListControl(31343)] = 33;
            lastUri[DomainSettings.ListControl(31346)] = 34;
            lastUri[DomainSettings.ListControl(31349)] = 35;
            lastUri[DomainSettings.ListControl(31352)] = 36;
            lastUri[DomainSettings.ListControl(31355)] = 37;
            lastUri[DomainSettings.ListControl(31358)] = 38;
            lastUri[DomainSettings.ListControl(31361)] = 39;
            // The argument 166 is far below its neighbours 31361 and 31364, yet it is handled like
            // every other entry. The string ListControl returns for it takes index 40, the next
            // position in the sequence.
            lastUri[DomainSettings.ListControl(166)] = 40;
            lastUri[DomainSettings.ListControl(31364)] = 41;
            lastUri[DomainSettings.ListControl(31367)] = 42;
            lastUri[DomainSettings.ListControl(31370)] = 43;
            lastUri[DomainSettings.ListControl(31373)] = 44;
            lastUri[DomainSettings.ListControl(31376)] = 45;
            lastUri[DomainSettings.ListControl(31379)] = 46;
            lastUri[DomainSettings.ListControl(31382)] = 47;
            lastUri[DomainSettings.ListControl(31385)] = 48;
            lastUri[DomainSettings.ListControl(31388)] = 49;
            lastUri[DomainSettings.ListControl(31391)] = 50;
            lastUri[DomainSettings.ListControl(31394)] = 51;
            lastUri[DomainSettings.ListControl(31397)] = 52;
            lastUri[DomainSettings.ListControl(31400)] = 53;
            // As with 166 above, the small argument 163 simply takes the next position, so its
            // string is stored as 54.
            lastUri[DomainSettings.ListControl(163)] = 54;
            lastUri[DomainSettings.ListControl(31403)] = 55;
            lastUri[DomainSettings.ListControl(31406)] = 56;
            lastUri[DomainSettings.ListControl(31409)] = 57;
            lastUri[DomainSettings.ListControl(31412)] = 58;
            lastUri[DomainSettings.ListControl(31415)] = 59;
            lastUri[DomainSettings.ListControl(31438)] = 60;
            lastUri[DomainSettings.ListControl(31457)] = 61;
            lastUri[DomainSettings.ListControl(31482)] = 62;
            lastUri[DomainSettings.ListControl(31505)] = 63;
            // 32229 lies between 31505 and 31545 in the list but not in value. It still gets 64
            // because that is its position.
            lastUri[DomainSettings.ListControl(32229)] = 64;
            lastUri[DomainSettings.ListControl(31545)] = 65;
            lastUri[DomainSettings.ListControl(31548)] = 66;
            lastUri[DomainSettings.ListControl(31551)] = 67;
            lastUri[DomainSettings.ListControl(31554)] = 68;
            lastUri[DomainSettings.ListControl(31557)] = 69;
            lastUri[DomainSettings.ListControl(31560)] = 70;
            lastUri[DomainSettings.ListControl(31563)] = 71;
            lastUri[DomainSettings.ListControl(31566)] = 72;
            lastUri[DomainSettings.ListControl(31569)] = 73;
            lastUri[DomainSettings.ListControl(31572)] = 74;
            lastUri[DomainSettings.ListControl(31575)] = 75;
            lastUri[DomainSettings.ListControl(31578)] = 76;
            lastUri[DomainSettings.ListControl(31581)] = 77;
            lastUri[DomainSettings.ListControl(31584)] = 78;
            lastUri[DomainSettings.ListControl(31587)] = 79;
            lastUri[DomainSettings.ListControl(31590)] = 80;
            lastUri[DomainSettings.ListControl(31593)] = 81;
            lastUri[DomainSettings.ListControl(31596)] = 82;
            lastUri[DomainSettings.ListControl(31599)] = 83;
            lastUri[DomainSettings.ListControl(31602)] = 84;
            lastUri[DomainSettings.ListControl(31605)] = 85;
            lastUri[DomainSettings.ListControl(31608)] = 86;
            lastUri[DomainSettings.ListControl(31611)] = 87;
            lastUri[DomainSettings.ListControl(31614)] = 88;
            lastUri[DomainSettings.ListControl(31617)] = 89;
            lastUri[DomainSettings.ListControl(31620)] = 90;
            lastUri[DomainSettings.ListControl(31623)] = 91;
            lastUri[DomainSettings.ListControl(31642)] = 92;
            lastUri[DomainSettings.ListControl(31649)] = 93;
            lastUri[DomainSettings.ListControl(31670)] = 94;
            // The argument 32041 first appears here with index 95. It is passed again for indices
            // 97, 109, 111, 112, 117 and 125. When those calls return equal strings, they add no
            // new keys; each one replaces the stored value. After the method ends, that string
            // maps to 125, the last index written for it. For this reason the table can end up
            // with fewer than 223 keys even though 223 values are written.
            lastUri[DomainSettings.ListControl(32041)] = 95;
            // 38015 is well outside the range of the surrounding arguments but still takes the
            // next position, 96. That index is not overwritten by the repeats of 32041 on either
            // side of it.
            lastUri[DomainSettings.ListControl(38015)] = 96;
            // This is the second use of 32041. With an equal string from ListControl, it replaces
            // the 95 stored two lines above with 97. As later repeats overwrite it in turn, no key
            // keeps 95 or 97 once the method returns.
            lastUri[DomainSettings.ListControl(32041)] = 97;
            lastUri[DomainSettings.ListControl(32054)] = 98;
            lastUri[DomainSettings.ListControl(31762)] = 99;
            lastUri[DomainSettings.ListControl(32083)] = 100;
            lastUri[DomainSettings.ListControl(32164)] = 101;
            lastUri[DomainSettings.ListControl(31961)] = 102;
            lastUri[DomainSettings.ListControl(31974)] = 103;
            lastUri[DomainSettings.ListControl(32251)] = 104;
            lastUri[DomainSettings.ListControl(32181)] = 105;
            lastUri[DomainSettings.ListControl(33275)] = 106;
            lastUri[DomainSettings.ListControl(31882)] = 107;
            lastUri[DomainSettings.ListControl(32483)] = 108;
            // Another repeat of 32041. It writes 109 over whatever the earlier repeats left, and
            // that value lasts only until the next repeat two lines below.
            lastUri[DomainSettings.ListControl(32041)] = 109;
            lastUri[DomainSettings.ListControl(33388)] = 110;
            lastUri[DomainSettings.ListControl(32041)] = 111;
            // Two consecutive lines pass 32041 again, giving 111 and then 112 to the same key when
            // the strings match. Only the later of the two is left once this statement runs.
            lastUri[DomainSettings.ListControl(32041)] = 112;
            lastUri[DomainSettings.ListControl(31526)] = 113;
            // 31031 is lower than most arguments near it. Its string is stored as 114, the index
            // taken from this line's place in the list.
            lastUri[DomainSettings.ListControl(31031)] = 114;
            lastUri[DomainSettings.ListControl(31830)] = 115;
            lastUri[DomainSettings.ListControl(32108)] = 116;
            lastUri[DomainSettings.ListControl(32041)] = 117;
            lastUri[DomainSettings.ListControl(31948)] = 118;
            lastUri[DomainSettings.ListControl(32416)] = 119;
            lastUri[DomainSettings.ListControl(32272)] = 120;
            lastUri[DomainSettings.ListControl(32636)] = 121;
            lastUri[DomainSettings.ListControl(33740)] = 122;
            lastUri[DomainSettings.ListControl(31909)] = 123;
            lastUri[DomainSettings.ListControl(32561)] = 124;
            // This is the last use of 32041 in this method. The 125 written here is the value that
            // string keeps when the method returns, since no later line assigns to it.
            lastUri[DomainSettings.ListControl(32041)] = 125;
            lastUri[DomainSettings.ListControl(33853)] = 126;
            lastUri[DomainSettings.ListControl(33369)] = 127;
            lastUri[DomainSettings.ListControl(31691)] = 128;
            lastUri[DomainSettings.ListControl(31712)] = 129;
            lastUri[DomainSettings.ListControl(31721)] = 130;
            lastUri[DomainSettings.ListControl(31790)] = 131;
            lastUri[DomainSettings.ListControl(31755)] = 132;
            lastUri[DomainSettings.ListControl(32741)] = 133;
            lastUri[DomainSettings.ListControl(31775)] = 134;
            lastUri[DomainSettings.ListControl(32326)] = 135;
            lastUri[DomainSettings.ListControl(32917)] = 136;
            lastUri[DomainSettings.ListControl(32434)] = 137;
            lastUri[DomainSettings.ListControl(31855)] = 138;
            lastUri[DomainSettings.ListControl(32610)] = 139;
            // 31129 was already used for index 13 near the top of the method. If ListControl
            // returns the same string again, this line replaces 13 with 140. A later lookup of
            // that name then yields 140, and no key keeps the value 13.
            lastUri[DomainSettings.ListControl(31129)] = 140;
            lastUri[DomainSettings.ListControl(32834)] = 141;
            lastUri[DomainSettings.ListControl(32283)] = 142;
            lastUri[DomainSettings.ListControl(32760)] = 143;
            lastUri[DomainSettings.ListControl(32677)] = 144;
            lastUri[DomainSettings.ListControl(32811)] = 145;
            lastUri[DomainSettings.ListControl(32890)] = 146;
            lastUri[DomainSettings.ListControl(32240)] = 147;
            lastUri[DomainSettings.ListControl(32631)] = 148;
            lastUri[DomainSettings.ListControl(32022)] = 149;
            lastUri[DomainSettings.ListControl(31993)] = 150;
            lastUri[DomainSettings.ListControl(32352)] = 151;
            lastUri[DomainSettings.ListControl(32587)] = 152;
            lastUri[DomainSettings.ListControl(32488)] = 153;
            lastUri[DomainSettings.ListControl(32135)] = 154;
            lastUri[DomainSettings.ListControl(32707)] = 155;
            lastUri[DomainSettings.ListControl(32662)] = 156;
            lastUri[DomainSettings.ListControl(32784)] = 157;
            lastUri[DomainSettings.ListControl(32204)] = 158;
            lastUri[DomainSettings.ListControl(32991)] = 159;
            lastUri[DomainSettings.ListControl(32936)] = 160;
            lastUri[DomainSettings.ListControl(32949)] = 161;
            lastUri[DomainSettings.ListControl(33015)] = 162;
            lastUri[DomainSettings.ListControl(32972)] = 163;
            lastUri[DomainSettings.ListControl(33004)] = 164;
            lastUri[DomainSettings.ListControl(32429)] = 165;
            lastUri[DomainSettings.ListControl(33028)] = 166;
            lastUri[DomainSettings.ListControl(33100)] = 167;
            lastUri[DomainSettings.ListControl(33045)] = 168;
            lastUri[DomainSettings.ListControl(33058)] = 169;
            lastUri[DomainSettings.ListControl(33081)] = 170;
            lastUri[DomainSettings.ListControl(33168)] = 171;
            lastUri[DomainSettings.ListControl(33113)] = 172;
            lastUri[DomainSettings.ListControl(33126)] = 173;
            lastUri[DomainSettings.ListControl(33149)] = 174;
            lastUri[DomainSettings.ListControl(32655)] = 175;
            lastUri[DomainSettings.ListControl(33181)] = 176;
            lastUri[DomainSettings.ListControl(33249)] = 177;
            lastUri[DomainSettings.ListControl(33194)] = 178;
            lastUri[DomainSettings.ListControl(33207)] = 179;
            lastUri[DomainSettings.ListControl(33262)] = 180;
            lastUri[DomainSettings.ListControl(33230)] = 181;
            lastUri[DomainSettings.ListControl(32873)] = 182;
            lastUri[DomainSettings.ListControl(32470)] = 183;
            lastUri[DomainSettings.ListControl(33343)] = 184;
            lastUri[DomainSettings.ListControl(33288)] = 185;
            lastUri[DomainSettings.ListControl(33301)] = 186;
            lastUri[DomainSettings.ListControl(33324)] = 187;
            lastUri[DomainSettings.ListControl(33356)] = 188;
            lastUri[DomainSettings.ListControl(32696)] = 189;
            lastUri[DomainSettings.ListControl(32566)] = 190;
            lastUri[DomainSettings.ListControl(33456)] = 191;
            lastUri[DomainSettings.ListControl(33401)] = 192;
            lastUri[DomainSettings.ListControl(33414)] = 193;
            lastUri[DomainSettings.ListControl(33480)] = 194;
            lastUri[DomainSettings.ListControl(33437)] = 195;
            lastUri[DomainSettings.ListControl(33469)] = 196;
            lastUri[DomainSettings.ListControl(32513)] = 197;
            lastUri[DomainSettings.ListControl(33493)] = 198;
            lastUri[DomainSettings.ListControl(33565)] = 199;
            lastUri[DomainSettings.ListControl(33510)] = 200;
            lastUri[DomainSettings.ListControl(33523)] = 201;
            lastUri[DomainSettings.ListControl(33546)] = 202;
            lastUri[DomainSettings.ListControl(33633)] = 203;
            lastUri[DomainSettings.ListControl(33578)] = 204;
            lastUri[DomainSettings.ListControl(33591)] = 205;
            lastUri[DomainSettings.ListControl(33614)] = 206;
            lastUri[DomainSettings.ListControl(32866)] = 207;
            lastUri[DomainSettings.ListControl(33646)] = 208;
            lastUri[DomainSettings.ListControl(33714)] = 209;
            lastUri[DomainSettings.ListControl(33659)] = 210;
            lastUri[DomainSettings.ListControl(33672)] = 211;
            lastUri[DomainSettings.ListControl(33727)] = 212;
            lastUri[DomainSettings.ListControl(33695)] = 213;
            lastUri[DomainSettings.ListControl(32728)] = 214;
            lastUri[DomainSettings.ListControl(32548)] = 215;
            lastUri[DomainSettings.ListControl(33808)] = 216;
            lastUri[DomainSettings.ListControl(33753)] = 217;
            lastUri[DomainSettings.ListControl(33766)] = 218;
            lastUri[DomainSettings.ListControl(33789)] = 219;
            lastUri[DomainSettings.ListControl(33821)] = 220;
            lastUri[DomainSettings.ListControl(32773)] = 221;
            // This final assignment writes 222, the largest index, and the table is complete only
            // after it. Values 0 through 222 were each written once. When the repeated arguments
            // above return equal strings, the values left in the table skip the overwritten ones,
            // such as 13, 95 and 97.
            lastUri[DomainSettings.ListControl(33834)] = 222;
        }
        /// <summary>
        /// Fills the cancelHeader table with the index of each name.
        /// </summary>
        static void CheckMenuItem()
        {
            // Builds cancelHeader from scratch on each call, the same way UpdateStream builds
            // lastUri: same numbers, same order, same indices. The two methods share no state, so
            // rebuilding one table leaves the other untouched. A change to the sequence in one
            // method has to be copied to the other for both tables to keep giving the same index
            // for a name. As with lastUri, the field refers to the new, still-empty dictionary
            // from this statement until the last line below has run.
            cancelHeader = new Dictionary<string, int>();
            // As in the other table, each value goes through the indexer. Position in this list
            // sets the index, and a key that is already present has its value replaced rather than
            // causing an exception. A null string from ListControl would throw
            // ArgumentNullException and stop the fill partway.
            cancelHeader[DomainSettings.ListControl(30922)] = 0;
            cancelHeader[DomainSettings.ListControl(30933)] = 1;
            cancelHeader[DomainSettings.ListControl(30946)] = 2;
            cancelHeader[DomainSettings.ListControl(30963)] = 3;
            cancelHeader[DomainSettings.ListControl(30984)] = 4;
            cancelHeader[DomainSettings.ListControl(30997)] = 5;
            cancelHeader[DomainSettings.ListControl(31012)] = 6;
            // Here too 31807 precedes 31052, giving their strings 7 and 8 by position. This
            // matches the order used for lastUri, so the two tables agree on these indices.
            cancelHeader[DomainSettings.ListControl(31807)] = 7;
            cancelHeader[DomainSettings.ListControl(31052)] = 8;
            cancelHeader[DomainSettings.ListControl(31071)] = 9;
            cancelHeader[DomainSettings.ListControl(31092)] = 10;
            cancelHeader[DomainSettings.ListControl(31109)] = 11;
            cancelHeader[DomainSettings.ListControl(31118)] = 12;
            cancelHeader[DomainSettings.ListControl(31129)] = 13;
            cancelHeader[DomainSettings.ListControl(31142)] = 14;
            cancelHeader[DomainSettings.ListControl(31155)] = 15;
            cancelHeader[DomainSettings.ListControl(31166)] = 16;
            cancelHeader[DomainSettings.ListControl(31175)] = 17;
            cancelHeader[DomainSettings.ListControl(31182)] = 18;
            cancelHeader[DomainSettings.ListControl(31189)] = 19;
            cancelHeader[DomainSettings.ListControl(31200)] = 20;
            cancelHeader[DomainSettings.ListControl(31209)] = 21;
            cancelHeader[DomainSettings.ListControl(31218)] = 22;
            cancelHeader[DomainSettings.ListControl(31225)] = 23;
            cancelHeader[DomainSettings.ListControl(31236)] = 24;
            cancelHeader[DomainSettings.ListControl(31247)] = 25;
            cancelHeader[DomainSettings.ListControl(31256)] = 26;
            cancelHeader[DomainSettings.ListControl(31267)] = 27;
            cancelHeader[DomainSettings.ListControl(31286)] = 28;
            cancelHeader[DomainSettings.ListControl(31295)] = 29;
            cancelHeader[DomainSettings.ListControl(31306)] = 30;
            cancelHeader[DomainSettings.ListControl(31321)] = 31;
            cancelHeader[DomainSettings.ListControl(31338)] = 32;
            cancelHeader[DomainSettings.ListControl(31343)] = 33;
            cancelHeader[DomainSettings.ListControl(31346)] = 34;
            cancelHeader[DomainSettings.ListControl(31349)] = 35;
            cancelHeader[DomainSettings.ListControl(31352)] = 36;
            cancelHeader[DomainSettings.ListControl(31355)] = 37;
            cancelHeader[DomainSettings.ListControl(31358)] = 38;
            cancelHeader[DomainSettings.ListControl(31361)] = 39;
            // The argument 166 takes index 40 here, the same position it has in lastUri, even
            // though its value is far below its neighbours.
            cancelHeader[DomainSettings.ListControl(166)] = 40;
            cancelHeader[DomainSettings.ListControl(31364)] = 41;
            cancelHeader[DomainSettings.ListControl(31367)] = 42;
            cancelHeader[DomainSettings.ListControl(31370)] = 43;
            cancelHeader[DomainSettings.ListControl(31373)] = 44;
            cancelHeader[DomainSettings.ListControl(31376)] = 45;
            cancelHeader[DomainSettings.ListControl(31379)] = 46;
            cancelHeader[DomainSettings.ListControl(31382)] = 47;
            cancelHeader[DomainSettings.ListControl(31385)] = 48;
            cancelHeader[DomainSettings.ListControl(31388)] = 49;
            cancelHeader[DomainSettings.ListControl(31391)] = 50;
            cancelHeader[DomainSettings.ListControl(31394)] = 51;
            cancelHeader[DomainSettings.ListControl(31397)] = 52;
            cancelHeader[DomainSettings.ListControl(31400)] = 53;
            // 163 takes index 54 by position, matching the other table.
            cancelHeader[DomainSettings.ListControl(163)] = 54;
            cancelHeader[DomainSettings.ListControl(31403)] = 55;
            cancelHeader[DomainSettings.ListControl(31406)] = 56;
            cancelHeader[DomainSettings.ListControl(31409)] = 57;
            cancelHeader[DomainSettings.ListControl(31412)] = 58;
            cancelHeader[DomainSettings.ListControl(31415)] = 59;
            cancelHeader[DomainSettings.ListControl(31438)] = 60;
            cancelHeader[DomainSettings.ListControl(31457)] = 61;
            cancelHeader[DomainSettings.ListControl(31482)] = 62;
            cancelHeader[DomainSettings.ListControl(31505)] = 63;
            cancelHeader[DomainSettings.ListControl(32229)] = 64;
            cancelHeader[DomainSettings.ListControl(31545)] = 65;
            cancelHeader[DomainSettings.ListControl(31548)] = 66;
            cancelHeader[DomainSettings.ListControl(31551)] = 67;
            cancelHeader[DomainSettings.ListControl(31554)] = 68;
            cancelHeader[DomainSettings.ListControl(31557)] = 69;
            cancelHeader[DomainSettings.ListControl(31560)] = 70;
            cancelHeader[DomainSettings.ListControl(31563)] = 71;
            cancelHeader[DomainSettings.ListControl(31566)] = 72;
            cancelHeader[DomainSettings.ListControl(31569)] = 73;
            cancelHeader[DomainSettings.ListControl(31572)] = 74;
            cancelHeader[DomainSettings.ListControl(31575)] = 75;
            cancelHeader[DomainSettings.ListControl(31578)] = 76;
            cancelHeader[DomainSettings.ListControl(31581)] = 77;
            cancelHeader[DomainSettings.ListControl(31584)] = 78;
            cancelHeader[DomainSettings.ListControl(31587)] = 79;
            cancelHeader[DomainSettings.ListControl(31590)] = 80;
            cancelHeader[DomainSettings.ListControl(31593)] = 81;
            cancelHeader[DomainSettings.ListControl(31596)] = 82;
            cancelHeader[DomainSettings.ListControl(31599)] = 83;
            cancelHeader[DomainSettings.ListControl(31602)] = 84;
            cancelHeader[DomainSettings.ListControl(31605)] = 85;
            cancelHeader[DomainSettings.ListControl(31608)] = 86;
            cancelHeader[DomainSettings.ListControl(31611)] = 87;
            cancelHeader[DomainSettings.ListControl(31614)] = 88;
            cancelHeader[DomainSettings.ListControl(31617)] = 89;
            cancelHeader[DomainSettings.ListControl(31620)] = 90;
            cancelHeader[DomainSettings.ListControl(31623)] = 91;
            cancelHeader[DomainSettings.ListControl(31642)] = 92;
            cancelHeader[DomainSettings.ListControl(31649)] = 93;
            cancelHeader[DomainSettings.ListControl(31670)] = 94;
            // 32041 starts a run of repeats at 95, 97, 109, 111, 112, 117 and 125. When the calls
            // return equal strings, each later line overwrites the earlier value. The key for that
            // string ends with 125, and cancelHeader can hold fewer keys than the 223 lines that
            // write to it.
            cancelHeader[DomainSettings.ListControl(32041)] = 95;
            cancelHeader[DomainSettings.ListControl(38015)] = 96;
            // Repeat of 32041. It overwrites 95 with 97 when the strings match, while 38015 on the
            // line above keeps its own index of 96.
            cancelHeader[DomainSettings.ListControl(32041)] = 97;
            cancelHeader[DomainSettings.ListControl(32054)] = 98;
            cancelHeader[DomainSettings.ListControl(31762)] = 99;
            cancelHeader[DomainSettings.ListControl(32083)] = 100;
            cancelHeader[DomainSettings.ListControl(32164)] = 101;
            cancelHeader[DomainSettings.ListControl(31961)] = 102;
            cancelHeader[DomainSettings.ListControl(31974)] = 103;
            cancelHeader[DomainSettings.ListControl(32251)] = 104;
            cancelHeader[DomainSettings.ListControl(32181)] = 105;
            cancelHeader[DomainSettings.ListControl(33275)] = 106;
            cancelHeader[DomainSettings.ListControl(31882)] = 107;
            cancelHeader[DomainSettings.ListControl(32483)] = 108;
            // Repeat of 32041 writing 109. It replaces the value from the previous repeat and is
            // replaced again two lines below.
            cancelHeader[DomainSettings.ListControl(32041)] = 109;
            cancelHeader[DomainSettings.ListControl(33388)] = 110;
            cancelHeader[DomainSettings.ListControl(32041)] = 111;
            // The second of two back-to-back repeats of 32041. Of 111 and 112, only 112 is left
            // after this line.
            cancelHeader[DomainSettings.ListControl(32041)] = 112;
            cancelHeader[DomainSettings.ListControl(31526)] = 113;
            cancelHeader[DomainSettings.ListControl(31031)] = 114;
            cancelHeader[DomainSettings.ListControl(31830)] = 115;
            cancelHeader[DomainSettings.ListControl(32108)] = 116;
            // Repeat of 32041 writing 117. One more repeat follows at index 125.
            cancelHeader[DomainSettings.ListControl(32041)] = 117;
            cancelHeader[DomainSettings.ListControl(31948)] = 118;
            cancelHeader[DomainSettings.ListControl(32416)] = 119;
            cancelHeader[DomainSettings.ListControl(32272)] = 120;
            cancelHeader[DomainSettings.ListControl(32636)] = 121;
            cancelHeader[DomainSettings.ListControl(33740)] = 122;
            cancelHeader[DomainSettings.ListControl(31909)] = 123;
            cancelHeader[DomainSettings.ListControl(32561)] = 124;
            // Last use of 32041. The 125 written here is the value that string keeps once the
            // method returns.
            cancelHeader[DomainSettings.ListControl(32041)] = 125;
            cancelHeader[DomainSettings.ListControl(33853)] = 126;
            cancelHeader[DomainSettings.ListControl(33369)] = 127;
            cancelHeader[DomainSettings.ListControl(31691)] = 128;
            cancelHeader[DomainSettings.ListControl(31712)] = 129;
            cancelHeader[DomainSettings.ListControl(31721)] = 130;
            cancelHeader[DomainSettings.ListControl(31790)] = 131;
            cancelHeader[DomainSettings.ListControl(31755)] = 132;
            cancelHeader[DomainSettings.ListControl(32741)] = 133;
            cancelHeader[DomainSettings.ListControl(31775)] = 134;
            cancelHeader[DomainSettings.ListControl(32326)] = 135;
            cancelHeader[DomainSettings.ListControl(32917)] = 136;
            cancelHeader[DomainSettings.ListControl(32434)] = 137;
            cancelHeader[DomainSettings.ListControl(31855)] = 138;
            cancelHeader[DomainSettings.ListControl(32610)] = 139;
            // 31129 was first stored at 13. If ListControl returns the same string, this line
            // moves it to 140, so lookups in cancelHeader yield 140 for that name, as they do in
            // lastUri.
            cancelHeader[DomainSettings.ListControl(31129)] = 140;
            cancelHeader[DomainSettings.ListControl(32834)] = 141;
            cancelHeader[DomainSettings.ListControl(32283)] = 142;
            cancelHeader[DomainSettings.ListControl(32760)] = 143;
            cancelHeader[DomainSettings.ListControl(32677)] = 144;
            cancelHeader[DomainSettings.ListControl(32811)] = 145;
            cancelHeader[DomainSettings.ListControl(32890)] = 146;
            cancelHeader[DomainSettings.ListControl(32240)] = 147;
            cancelHeader[DomainSettings.ListControl(32631)] = 148;
            cancelHeader[DomainSettings.ListControl(32022)] = 149;
            cancelHeader[DomainSettings.ListControl(31993)] = 150;
            cancelHeader[DomainSettings.ListControl(32352)] = 151;
            cancelHeader[DomainSettings.ListControl(32587)] = 152;
            cancelHeader[DomainSettings.ListControl(32488)] = 153;
            cancelHeader[DomainSettings.ListControl(32135)] = 154;
            cancelHeader[DomainSettings.ListControl(32707)] = 155;
            cancelHeader[DomainSettings.ListControl(32662)] = 156;
            cancelHeader[DomainSettings.ListControl(32784)] = 157;
            cancelHeader[DomainSettings.ListControl(32204)] = 158;
            cancelHeader[DomainSettings.ListControl(32991)] = 159;
            cancelHeader[DomainSettings.ListControl(32936)] = 160;
            cancelHeader[DomainSettings.ListControl(32949)] = 161;
            cancelHeader[DomainSettings.ListControl(33015)] = 162;
            cancelHeader[DomainSettings.ListControl(32972)] = 163;
            cancelHeader[DomainSettings.ListControl(33004)] = 164;
            cancelHeader[DomainSettings.ListControl(32429)] = 165;
            cancelHeader[DomainSettings.ListControl(33028)] = 166;
            cancelHeader[DomainSettings.ListControl(33100)] = 167;
            cancelHeader[DomainSettings.ListControl(33045)] = 168;
            cancelHeader[DomainSettings.ListControl(33058)] = 169;
            cancelHeader[DomainSettings.ListControl(33081)] = 170;
            cancelHeader[DomainSettings.ListControl(33168)] = 171;
            cancelHeader[DomainSettings.ListControl(33113)] = 172;
            cancelHeader[DomainSettings.ListControl(33126)] = 173;
            cancelHeader[DomainSettings.ListControl(33149)] = 174;
            cancelHeader[DomainSettings.ListControl(32655)] = 175;
            cancelHeader[DomainSettings.ListControl(33181)] = 176;
            cancelHeader[DomainSettings.ListControl(33249)] = 177;
            cancelHeader[DomainSettings.ListControl(33194)] = 178;
            cancelHeader[DomainSettings.ListControl(33207)] = 179;
            cancelHeader[DomainSettings.ListControl(33262)] = 180;
            cancelHeader[DomainSettings.ListControl(33230)] = 181;
            cancelHeader[DomainSettings.ListControl(32873)] = 182;
            cancelHeader[DomainSettings.ListControl(32470)] = 183;
            cancelHeader[DomainSettings.ListControl(33343)] = 184;
            cancelHeader[DomainSettings.ListControl(33288)] = 185;
            cancelHeader[DomainSettings.ListControl(33301)] = 186;
            cancelHeader[DomainSettings.ListControl(33324)] = 187;
            cancelHeader[DomainSettings.ListControl(33356)] = 188;
            cancelHeader[DomainSettings.ListControl(32696)] = 189;
            cancelHeader[DomainSettings.ListControl(32566)] = 190;
            cancelHeader[DomainSettings.ListControl(33456)] = 191;
            cancelHeader[DomainSettings.ListControl(33401)] = 192;
            cancelHeader[DomainSettings.ListControl(33414)] = 193;
            cancelHeader[DomainSettings.ListControl(33480)] = 194;
            cancelHeader[DomainSettings.ListControl(33437)] = 195;
            cancelHeader[DomainSettings.ListControl(33469)] = 196;
            cancelHeader[DomainSettings.ListControl(32513)] = 197;
            cancelHeader[DomainSettings.ListControl(33493)] = 198;
            cancelHeader[DomainSettings.ListControl(33565)] = 199;
            cancelHeader[DomainSettings.ListControl(33510)] = 200;
            cancelHeader[DomainSettings.ListControl(33523)] = 201;
            cancelHeader[DomainSettings.ListControl(33546)] = 202;
            cancelHeader[DomainSettings.ListControl(33633)] = 203;
            cancelHeader[DomainSettings.ListControl(33578)] = 204;
            cancelHeader[DomainSettings.ListControl(33591)] = 205;
            cancelHeader[DomainSettings.ListControl(33614)] = 206;
            cancelHeader[DomainSettings.ListControl(32866)] = 207;
            cancelHeader[DomainSettings.ListControl(33646)] = 208;
            cancelHeader[DomainSettings.ListControl(33714)] = 209;
            cancelHeader[DomainSettings.ListControl(33659)] = 210;
            cancelHeader[DomainSettings.ListControl(33672)] = 211;
            cancelHeader[DomainSettings.ListControl(33727)] = 212;
            cancelHeader[DomainSettings.ListControl(33695)] = 213;
            cancelHeader[DomainSettings.ListControl(32728)] = 214;
            cancelHeader[DomainSettings.ListControl(32548)] = 215;
            cancelHeader[DomainSettings.ListControl(33808)] = 216;
            cancelHeader[DomainSettings.ListControl(33753)] = 217;
            cancelHeader[DomainSettings.ListControl(33766)] = 218;
            cancelHeader[DomainSettings.ListControl(33789)] = 219;
            cancelHeader[DomainSettings.ListControl(33821)] = 220;
            cancelHeader[DomainSettings.ListControl(32773)] = 221;
            // The final assignment writes 222, after which cancelHeader is complete. When the
            // repeated arguments give equal strings, its values have the same gaps as lastUri's,
            // such as 13, 95 and 97.
            cancelHeader[DomainSettings.ListControl(33834)] = 222;
        }
    }
}
