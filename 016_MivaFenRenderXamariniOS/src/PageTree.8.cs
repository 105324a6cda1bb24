/*
 * Builds two static lookup tables, currentLock and reasonList, each mapping a string returned by
 * WindowQueue.ExitOptions for a numeric argument to an integer position from 0 to 222. BatchBuild
 * and CleanTemplate each allocate a new Dictionary, store it in their field, then fill it with 223
 * indexer assignments in a fixed order, so a later assignment to a key already present replaces
 * the earlier value. The two methods pass the same arguments in the same order except at position
 * 140, where BatchBuild passes 32855 and CleanTemplate passes 31129 a second time. Neither method
 * reads or writes the other's field, so they can be called in either order.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class PageTree : AddinLoader
	{
        /// <summary>
        /// Fills currentLock from scratch. Each of the 223 statements gets one key from
        /// WindowQueue.ExitOptions and gives it the next integer, starting at 0 and ending at 222.
        /// The value attached to a key therefore depends only on where its statement sits in this
        /// method, not on the size of the argument passed to ExitOptions. Moving, inserting or
        /// deleting a statement shifts the meaning of a value for any code that reads this table.
        /// Reordering is not a neutral change.
        /// </summary>
        private static void BatchBuild()
        {
            // A new instance is stored before any entry is written, so whatever currentLock held
            // before is dropped rather than merged. Calling the method again rebuilds the whole
            // table instead of adding to it. The dictionary is created with the default string
            // comparer, which is ordinal and case sensitive, so a lookup must use exactly the
            // string ExitOptions returned.
            currentLock = new Dictionary<string, int>();
            // The indexer setter is used instead of Add. A key that is already present is
            // overwritten rather than raising an exception. If ExitOptions ever returned null,
            // this setter would throw ArgumentNullException and leave currentLock partly filled.
            currentLock[WindowQueue.ExitOptions(30922)] = 0;
            currentLock[WindowQueue.ExitOptions(30933)] = 1;
            currentLock[WindowQueue.ExitOptions(30946)] = 2;
            currentLock[WindowQueue.ExitOptions(30963)] = 3;
            currentLock[WindowQueue.ExitOptions(30984)] = 4;
            currentLock[WindowQueue.ExitOptions(30997)] = 5;
            currentLock[WindowQueue.ExitOptions(31012)] = 6;
            currentLock[WindowQueue.ExitOptions(31807)] = 7;
            currentLock[WindowQueue.ExitOptions(31052)] = 8;
            currentLock[WindowQueue.ExitOptions(31071)] = 9;
            currentLock[WindowQueue.ExitOptions(31092)] = 10;
            currentLock[WindowQueue.ExitOptions(31109)] = 11;
            currentLock[WindowQueue.ExitOptions(31118)] = 12;
            currentLock[WindowQueue.ExitOptions(31129)] = 13;
            currentLock[WindowQueue.ExitOptions(31142)] = 14;
            currentLock[WindowQueue.ExitOptions(31155)] = 15;
            currentLock[WindowQueue.ExitOptions(31166)] = 16;
            currentLock[WindowQueue.ExitOptions(31175)] = 17;
            currentLock[WindowQueue.ExitOptions(31182)] = 18;
            currentLock[WindowQueue.ExitOptions(31189)] = 19;
            currentLock[WindowQueue.ExitOptions(31200)] = 20;
            currentLock[WindowQueue.ExitOptions(31209)] = 21;
            currentLock[WindowQueue.ExitOptions(31218)] = 22;
            currentLock[WindowQueue.ExitOptions(31225)] = 23;
            currentLock[WindowQueue.ExitOptions(31236)] = 24;
            currentLock[WindowQueue.ExitOptions(31247)] = 25;
            currentLock[WindowQueue.ExitOptions(31256)] = 26;
            currentLock[WindowQueue.ExitOptions(31267)] = 27;
            currentLock[WindowQueue.ExitOptions(31286)] = 28;
            currentLock[WindowQueue.ExitOptions(31295)] = 29;
            currentLock[WindowQueue.ExitOptions(31306)] = 30;
            currentLock[WindowQueue.ExitOptions(31321)] = 31;
            currentLock[WindowQueue.ExitOptions(31338)] = 32;
            currentLock[WindowQueue.ExitOptions(31343)] = 33;
            currentLock[WindowQueue.ExitOptions(31346)] = 34;
            currentLock[WindowQueue.ExitOptions(31349)] = 35;
            currentLock[WindowQueue.ExitOptions(31352)] = 36;
            currentLock[WindowQueue.ExitOptions(31355)] = 37;
            currentLock[WindowQueue.ExitOptions(31358)] = 38;
            currentLock[WindowQueue.ExitOptions(31361)] = 39;
            // The argument drops from 31361 to 166 here, but the value still continues the running
            // sequence at 40. Values follow statement order, not argument order.
            currentLock[WindowQueue.ExitOptions(166)] = 40;
            currentLock[WindowQueue.ExitOptions(31364)] = 41;
            currentLock[WindowQueue.ExitOptions(31367)] = 42;
            currentLock[WindowQueue.ExitOptions(31370)] = 43;
            currentLock[WindowQueue.ExitOptions(31373)] = 44;
            currentLock[WindowQueue.ExitOptions(31376)] = 45;
            currentLock[WindowQueue.ExitOptions(31379)] = 46;
            currentLock[WindowQueue.ExitOptions(31382)] = 47;
            currentLock[WindowQueue.ExitOptions(31385)] = 48;
            currentLock[WindowQueue.ExitOptions(31388)] = 49;
            currentLock[WindowQueue.ExitOptions(31391)] = 50;
            currentLock[WindowQueue.ExitOptions(31394)] = 51;
            currentLock[WindowQueue.ExitOptions(31397)] = 52;
            currentLock[WindowQueue.ExitOptions(31400)] = 53;
            // As at position 40, a small argument, 163, sits inside the larger run and still takes
            // the next position, 54, in sequence.
            currentLock[WindowQueue.ExitOptions(163)] = 54;
            currentLock[WindowQueue.ExitOptions(31403)] = 55;
            currentLock[WindowQueue.ExitOptions(31406)] = 56;
            currentLock[WindowQueue.ExitOptions(31409)] = 57;
            currentLock[WindowQueue.ExitOptions(31412)] = 58;
            currentLock[WindowQueue.ExitOptions(31415)] = 59;
            currentLock[WindowQueue.ExitOptions(31438)] = 60;
            currentLock[WindowQueue.ExitOptions(31457)] = 61;
            currentLock[WindowQueue.ExitOptions(31482)] = 62;
            currentLock[WindowQueue.ExitOptions(31505)] = 63;
            // The argument 32229 interrupts the run of nearby arguments, yet the value is simply
            // the next position, 64.
            currentLock[WindowQueue.ExitOptions(32229)] = 64;
            currentLock[WindowQueue.ExitOptions(31545)] = 65;
            currentLock[WindowQueue.ExitOptions(31548)] = 66;
            currentLock[WindowQueue.ExitOptions(31551)] = 67;
            currentLock[WindowQueue.ExitOptions(31554)] = 68;
            currentLock[WindowQueue.ExitOptions(31557)] = 69;
            currentLock[WindowQueue.ExitOptions(31560)] = 70;
            currentLock[WindowQueue.ExitOptions(31563)] = 71;
            currentLock[WindowQueue.ExitOptions(31566)] = 72;
            currentLock[WindowQueue.ExitOptions(31569)] = 73;
            currentLock[WindowQueue.ExitOptions(31572)] = 74;
            currentLock[WindowQueue.ExitOptions(31575)] = 75;
            currentLock[WindowQueue.ExitOptions(31578)] = 76;
            currentLock[WindowQueue.ExitOptions(31581)] = 77;
            currentLock[WindowQueue.ExitOptions(31584)] = 78;
            currentLock[WindowQueue.ExitOptions(31587)] = 79;
            currentLock[WindowQueue.ExitOptions(31590)] = 80;
            currentLock[WindowQueue.ExitOptions(31593)] = 81;
            currentLock[WindowQueue.ExitOptions(31596)] = 82;
            currentLock[WindowQueue.ExitOptions(31599)] = 83;
            currentLock[WindowQueue.ExitOptions(31602)] = 84;
            currentLock[WindowQueue.ExitOptions(31605)] = 85;
            currentLock[WindowQueue.ExitOptions(31608)] = 86;
            currentLock[WindowQueue.ExitOptions(31611)] = 87;
            currentLock[WindowQueue.ExitOptions(31614)] = 88;
            currentLock[WindowQueue.ExitOptions(31617)] = 89;
            currentLock[WindowQueue.ExitOptions(31620)] = 90;
            currentLock[WindowQueue.ExitOptions(31623)] = 91;
            currentLock[WindowQueue.ExitOptions(31642)] = 92;
            currentLock[WindowQueue.ExitOptions(31649)] = 93;
            currentLock[WindowQueue.ExitOptions(31670)] = 94;
            // This is the first of seven assignments in this method that pass 32041. The others
            // are at positions 97, 109, 111, 112, 117 and 125. If ExitOptions returns the same
            // string for the same argument, each of them overwrites the previous one. The key then
            // ends up holding 125, and lookups never yield 95, 97, 109, 111, 112 or 117.
            currentLock[WindowQueue.ExitOptions(32041)] = 95;
            // 38015 is the largest argument in either method. It still receives only the next
            // position, 96.
            currentLock[WindowQueue.ExitOptions(38015)] = 96;
            // The second pass of 32041 replaces the 95 written two lines above with 97. The
            // statement counts toward the 0 to 222 sequence but may add no new key.
            currentLock[WindowQueue.ExitOptions(32041)] = 97;
            currentLock[WindowQueue.ExitOptions(32054)] = 98;
            currentLock[WindowQueue.ExitOptions(31762)] = 99;
            currentLock[WindowQueue.ExitOptions(32083)] = 100;
            currentLock[WindowQueue.ExitOptions(32164)] = 101;
            currentLock[WindowQueue.ExitOptions(31961)] = 102;
            currentLock[WindowQueue.ExitOptions(31974)] = 103;
            currentLock[WindowQueue.ExitOptions(32251)] = 104;
            currentLock[WindowQueue.ExitOptions(32181)] = 105;
            currentLock[WindowQueue.ExitOptions(33275)] = 106;
            currentLock[WindowQueue.ExitOptions(31882)] = 107;
            currentLock[WindowQueue.ExitOptions(32483)] = 108;
            // Another repeat of 32041. Its value of 109 lasts only until the next repeat two
            // statements later.
            currentLock[WindowQueue.ExitOptions(32041)] = 109;
            currentLock[WindowQueue.ExitOptions(33388)] = 110;
            currentLock[WindowQueue.ExitOptions(32041)] = 111;
            // Two repeats of 32041 in a row. With a repeatable ExitOptions, 111 is replaced by 112
            // at once and neither value survives to the end of the method.
            currentLock[WindowQueue.ExitOptions(32041)] = 112;
            currentLock[WindowQueue.ExitOptions(31526)] = 113;
            currentLock[WindowQueue.ExitOptions(31031)] = 114;
            currentLock[WindowQueue.ExitOptions(31830)] = 115;
            currentLock[WindowQueue.ExitOptions(32108)] = 116;
            // This repeat of 32041 sets 117, which the final repeat at position 125 replaces.
            currentLock[WindowQueue.ExitOptions(32041)] = 117;
            currentLock[WindowQueue.ExitOptions(31948)] = 118;
            currentLock[WindowQueue.ExitOptions(32416)] = 119;
            currentLock[WindowQueue.ExitOptions(32272)] = 120;
            currentLock[WindowQueue.ExitOptions(32636)] = 121;
            currentLock[WindowQueue.ExitOptions(33740)] = 122;
            currentLock[WindowQueue.ExitOptions(31909)] = 123;
            currentLock[WindowQueue.ExitOptions(32561)] = 124;
            // This is the last assignment that passes 32041, so its 125 is the value that key
            // keeps once the method returns. With the six earlier repeats merged, currentLock
            // holds at most 217 entries after 223 statements.
            currentLock[WindowQueue.ExitOptions(32041)] = 125;
            currentLock[WindowQueue.ExitOptions(33853)] = 126;
            currentLock[WindowQueue.ExitOptions(33369)] = 127;
            currentLock[WindowQueue.ExitOptions(31691)] = 128;
            currentLock[WindowQueue.ExitOptions(31712)] = 129;
            currentLock[WindowQueue.ExitOptions(31721)] = 130;
            currentLock[WindowQueue.ExitOptions(31790)] = 131;
            currentLock[WindowQueue.ExitOptions(31755)] = 132;
            currentLock[WindowQueue.ExitOptions(32741)] = 133;
            currentLock[WindowQueue.ExitOptions(31775)] = 134;
            currentLock[WindowQueue.ExitOptions(32326)] = 135;
            currentLock[WindowQueue.ExitOptions(32917)] = 136;
            currentLock[WindowQueue.ExitOptions(32434)] = 137;
            currentLock[WindowQueue.ExitOptions(31855)] = 138;
            currentLock[WindowQueue.ExitOptions(32610)] = 139;
            // Position 140 is the only place where the two methods differ. BatchBuild gives the
            // ExitOptions(32855) key the value 140, while CleanTemplate passes 31129 here.
            currentLock[WindowQueue.ExitOptions(32855)] = 140;
            currentLock[WindowQueue.ExitOptions(32834)] = 141;
            currentLock[WindowQueue.ExitOptions(32283)] = 142;
            currentLock[WindowQueue.ExitOptions(32760)] = 143;
            currentLock[WindowQueue.ExitOptions(32677)] = 144;
            currentLock[WindowQueue.ExitOptions(32811)] = 145;
            currentLock[WindowQueue.ExitOptions(32890)] = 146;
            currentLock[WindowQueue.ExitOptions(32240)] = 147;
            currentLock[WindowQueue.ExitOptions(32631)] = 148;
            currentLock[WindowQueue.ExitOptions(32022)] = 149;
            currentLock[WindowQueue.ExitOptions(31993)] = 150;
            currentLock[WindowQueue.ExitOptions(32352)] = 151;
            currentLock[WindowQueue.ExitOptions(32587)] = 152;
            currentLock[WindowQueue.ExitOptions(32488)] = 153;
            currentLock[WindowQueue.ExitOptions(32135)] = 154;
            currentLock[WindowQueue.ExitOptions(32707)] = 155;
            currentLock[WindowQueue.ExitOptions(32662)] = 156;
            currentLock[WindowQueue.ExitOptions(32784)] = 157;
            currentLock[WindowQueue.ExitOptions(32204)] = 158;
            currentLock[WindowQueue.ExitOptions(32991)] = 159;
            currentLock[WindowQueue.ExitOptions(32936)] = 160;
            currentLock[WindowQueue.ExitOptions(32949)] = 161;
            currentLock[WindowQueue.ExitOptions(33015)] = 162;
            currentLock[WindowQueue.ExitOptions(32972)] = 163;
            currentLock[WindowQueue.ExitOptions(33004)] = 164;
            currentLock[WindowQueue.ExitOptions(32429)] = 165;
            currentLock[WindowQueue.ExitOptions(33028)] = 166;
            currentLock[WindowQueue.ExitOptions(33100)] = 167;
            currentLock[WindowQueue.ExitOptions(33045)] = 168;
            currentLock[WindowQueue.ExitOptions(33058)] = 169;
            currentLock[WindowQueue.ExitOptions(33081)] = 170;
            currentLock[WindowQueue.ExitOptions(33168)] = 171;
            currentLock[WindowQueue.ExitOptions(33113)] = 172;
            currentLock[WindowQueue.ExitOptions(33126)] = 173;
            currentLock[WindowQueue.ExitOptions(33149)] = 174;
            currentLock[WindowQueue.ExitOptions(32655)] = 175;
            currentLock[WindowQueue.ExitOptions(33181)] = 176;
            currentLock[WindowQueue.ExitOptions(33249)] = 177;
            currentLock[WindowQueue.ExitOptions(33194)] = 178;
            currentLock[WindowQueue.ExitOptions(33207)] = 179;
            currentLock[WindowQueue.ExitOptions(33262)] = 180;
            currentLock[WindowQueue.ExitOptions(33230)] = 181;
            currentLock[WindowQueue.ExitOptions(32873)] = 182;
            currentLock[WindowQueue.ExitOptions(32470)] = 183;
            currentLock[WindowQueue.ExitOptions(33343)] = 184;
            currentLock[WindowQueue.ExitOptions(33288)] = 185;
            currentLock[WindowQueue.ExitOptions(33301)] = 186;
            currentLock[WindowQueue.ExitOptions(33324)] = 187;
            currentLock[WindowQueue.ExitOptions(33356)] = 188;
            currentLock[WindowQueue.ExitOptions(32696)] = 189;
            currentLock[WindowQueue.ExitOptions(32566)] = 190;
            currentLock[WindowQueue.ExitOptions(33456)] = 191;
            currentLock[WindowQueue.ExitOptions(33401)] = 192;
            currentLock[WindowQueue.ExitOptions(33414)] = 193;
            currentLock[WindowQueue.ExitOptions(33480)] = 194;
            currentLock[WindowQueue.ExitOptions(33437)] = 195;
            currentLock[WindowQueue.ExitOptions(33469)] = 196;
            currentLock[WindowQueue.ExitOptions(32513)] = 197;
            currentLock[WindowQueue.ExitOptions(33493)] = 198;
            currentLock[WindowQueue.ExitOptions(33565)] = 199;
            currentLock[WindowQueue.ExitOptions(33510)] = 200;
            currentLock[WindowQueue.ExitOptions(33523)] = 201;
            currentLock[WindowQueue.ExitOptions(33546)] = 202;
            currentLock[WindowQueue.ExitOptions(33633)] = 203;
            currentLock[WindowQueue.ExitOptions(33578)] = 204;
            currentLock[WindowQueue.ExitOptions(33591)] = 205;
            currentLock[WindowQueue.ExitOptions(33614)] = 206;
            currentLock[WindowQueue.ExitOptions(32866)] = 207;
            currentLock[WindowQueue.ExitOptions(33646)] = 208;
            currentLock[WindowQueue.ExitOptions(33714)] = 209;
            currentLock[WindowQueue.ExitOptions(33659)] = 210;
            currentLock[WindowQueue.ExitOptions(33672)] = 211;
            currentLock[WindowQueue.ExitOptions(33727)] = 212;
            currentLock[WindowQueue.ExitOptions(33695)] = 213;
            currentLock[WindowQueue.ExitOptions(32728)] = 214;
            currentLock[WindowQueue.ExitOptions(32548)] = 215;
            currentLock[WindowQueue.ExitOptions(33808)] = 216;
            currentLock[WindowQueue.ExitOptions(33753)] = 217;
            currentLock[WindowQueue.ExitOptions(33766)] = 218;
            currentLock[WindowQueue.ExitOptions(33789)] = 219;
            currentLock[WindowQueue.ExitOptions(33821)] = 220;
            currentLock[WindowQueue.ExitOptions(32773)] = 221;
            // Final statement. Every value in currentLock now lies between 0 and 222. As traced
            // above, several numbers in that range may belong to no key because their key was
            // later overwritten.
            currentLock[WindowQueue.ExitOptions(33834)] = 222;
        }
        /// <summary>
        /// Fills reasonList the same way BatchBuild fills currentLock, with the same sequence of
        /// ExitOptions arguments and positions 0 to 222. The one exception is position 140, which
        /// reuses the argument 31129 instead of 32855.
        /// </summary>
        private static void CleanTemplate()
        {
            // A new dictionary replaces any previous reasonList before filling, so repeated calls
            // rebuild the table rather than add to it. Lookups use the default ordinal, case
            // sensitive string comparer.
            reasonList = new Dictionary<string, int>();
            reasonList[WindowQueue.ExitOptions(30922)] = 0;
            reasonList[WindowQueue.ExitOptions(30933)] = 1;
            reasonList[WindowQueue.ExitOptions(30946)] = 2;
            reasonList[WindowQueue.ExitOptions(30963)] = 3;
            reasonList[WindowQueue.ExitOptions(30984)] = 4;
            reasonList[WindowQueue.ExitOptions(30997)] = 5;
            reasonList[WindowQueue.ExitOptions(31012)] = 6;
            reasonList[WindowQueue.ExitOptions(31807)] = 7;
            reasonList[WindowQueue.ExitOptions(31052)] = 8;
            reasonList[WindowQueue.ExitOptions(31071)] = 9;
            reasonList[WindowQueue.ExitOptions(31092)] = 10;
            reasonList[WindowQueue.ExitOptions(31109)] = 11;
            reasonList[WindowQueue.ExitOptions(31118)] = 12;
            // The key from ExitOptions(31129) gets 13 here. In this method it is assigned again at
            // position 140, so 13 holds only until that later statement.
            reasonList[WindowQueue.ExitOptions(31129)] = 13;
            reasonList[WindowQueue.ExitOptions(31142)] = 14;
            reasonList[WindowQueue.ExitOptions(31155)] = 15;
            reasonList[WindowQueue.ExitOptions(31166)] = 16;
            reasonList[WindowQueue.ExitOptions(31175)] = 17;
            reasonList[WindowQueue.ExitOptions(31182)] = 18;
            reasonList[WindowQueue.ExitOptions(31189)] = 19;
            reasonList[WindowQueue.ExitOptions(31200)] = 20;
            reasonList[WindowQueue.ExitOptions(31209)] = 21;
            reasonList[WindowQueue.ExitOptions(31218)] = 22;
            reasonList[WindowQueue.ExitOptions(31225)] = 23;
            reasonList[WindowQueue.ExitOptions(31236)] = 24;
            reasonList[WindowQueue.ExitOptions(31247)] = 25;
            reasonList[WindowQueue.ExitOptions(31256)] = 26;
            reasonList[WindowQueue.ExitOptions(31267)] = 27;
            reasonList[WindowQueue.ExitOptions(31286)] = 28;
            reasonList[WindowQueue.ExitOptions(31295)] = 29;
            reasonList[WindowQueue.ExitOptions(31306)] = 30;
            reasonList[WindowQueue.ExitOptions(31321)] = 31;
            reasonList[WindowQueue.ExitOptions(31338)] = 32;
            reasonList[WindowQueue.ExitOptions(31343)] = 33;
            reasonList[WindowQueue.ExitOptions(31346)] = 34;
            reasonList[WindowQueue.ExitOptions(31349)] = 35;
            reasonList[WindowQueue.ExitOptions(31352)] = 36;
            reasonList[WindowQueue.ExitOptions(31355)] = 37;
            reasonList[WindowQueue.ExitOptions(31358)] = 38;
            reasonList[WindowQueue.ExitOptions(31361)] = 39;
            reasonList[WindowQueue.ExitOptions(166)] = 40;
            reasonList[WindowQueue.ExitOptions(31364)] = 41;
            reasonList[WindowQueue.ExitOptions(31367)] = 42;
            reasonList[WindowQueue.ExitOptions(31370)] = 43;
            reasonList[WindowQueue.ExitOptions(31373)] = 44;
            reasonList[WindowQueue.ExitOptions(31376)] = 45;
            reasonList[WindowQueue.ExitOptions(31379)] = 46;
            reasonList[WindowQueue.ExitOptions(31382)] = 47;
            reasonList[WindowQueue.ExitOptions(31385)] = 48;
            reasonList[WindowQueue.ExitOptions(31388)] = 49;
            reasonList[WindowQueue.ExitOptions(31391)] = 50;
            reasonList[WindowQueue.ExitOptions(31394)] = 51;
            reasonList[WindowQueue.ExitOptions(31397)] = 52;
            reasonList[WindowQueue.ExitOptions(31400)] = 53;
            reasonList[WindowQueue.ExitOptions(163)] = 54;
            reasonList[WindowQueue.ExitOptions(31403)] = 55;
            reasonList[WindowQueue.ExitOptions(31406)] = 56;
            reasonList[WindowQueue.ExitOptions(31409)] = 57;
            reasonList[WindowQueue.ExitOptions(31412)] = 58;
            reasonList[WindowQueue.ExitOptions(31415)] = 59;
            reasonList[WindowQueue.ExitOptions(31438)] = 60;
            reasonList[WindowQueue.ExitOptions(31457)] = 61;
            reasonList[WindowQueue.ExitOptions(31482)] = 62;
            reasonList[WindowQueue.ExitOptions(31505)] = 63;
            reasonList[WindowQueue.ExitOptions(32229)] = 64;
            reasonList[WindowQueue.ExitOptions(31545)] = 65;
            reasonList[WindowQueue.ExitOptions(31548)] = 66;
            reasonList[WindowQueue.ExitOptions(31551)] = 67;
            reasonList[WindowQueue.ExitOptions(31554)] = 68;
            reasonList[WindowQueue.ExitOptions(31557)] = 69;
            reasonList[WindowQueue.ExitOptions(31560)] = 70;
            reasonList[WindowQueue.ExitOptions(31563)] = 71;
            reasonList[WindowQueue.ExitOptions(31566)] = 72;
            reasonList[WindowQueue.ExitOptions(31569)] = 73;
            reasonList[WindowQueue.ExitOptions(31572)] = 74;
            reasonList[WindowQueue.ExitOptions(31575)] = 75;
            reasonList[WindowQueue.ExitOptions(31578)] = 76;
            reasonList[WindowQueue.ExitOptions(31581)] = 77;
            reasonList[WindowQueue.ExitOptions(31584)] = 78;
            reasonList[WindowQueue.ExitOptions(31587)] = 79;
            reasonList[WindowQueue.ExitOptions(31590)] = 80;
            reasonList[WindowQueue.ExitOptions(31593)] = 81;
            reasonList[WindowQueue.ExitOptions(31596)] = 82;
            reasonList[WindowQueue.ExitOptions(31599)] = 83;
            reasonList[WindowQueue.ExitOptions(31602)] = 84;
            reasonList[WindowQueue.ExitOptions(31605)] = 85;
            reasonList[WindowQueue.ExitOptions(31608)] = 86;
            reasonList[WindowQueue.ExitOptions(31611)] = 87;
            reasonList[WindowQueue.ExitOptions(31614)] = 88;
            reasonList[WindowQueue.ExitOptions(31617)] = 89;
            reasonList[WindowQueue.ExitOptions(31620)] = 90;
            reasonList[WindowQueue.ExitOptions(31623)] = 91;
            reasonList[WindowQueue.ExitOptions(31642)] = 92;
            reasonList[WindowQueue.ExitOptions(31649)] = 93;
            reasonList[WindowQueue.ExitOptions(31670)] = 94;
            // As in BatchBuild, 32041 is passed seven times in this method, at positions 95, 97,
            // 109, 111, 112, 117 and 125. With a repeatable ExitOptions, its key ends at 125.
            reasonList[WindowQueue.ExitOptions(32041)] = 95;
            reasonList[WindowQueue.ExitOptions(38015)] = 96;
            // This repeat overwrites 95 with 97. The indexer setter does not throw on a key that
            // is already present.
            reasonList[WindowQueue.ExitOptions(32041)] = 97;
            reasonList[WindowQueue.ExitOptions(32054)] = 98;
            reasonList[WindowQueue.ExitOptions(31762)] = 99;
            reasonList[WindowQueue.ExitOptions(32083)] = 100;
            reasonList[WindowQueue.ExitOptions(32164)] = 101;
            reasonList[WindowQueue.ExitOptions(31961)] = 102;
            reasonList[WindowQueue.ExitOptions(31974)] = 103;
            reasonList[WindowQueue.ExitOptions(32251)] = 104;
            reasonList[WindowQueue.ExitOptions(32181)] = 105;
            reasonList[WindowQueue.ExitOptions(33275)] = 106;
            reasonList[WindowQueue.ExitOptions(31882)] = 107;
            reasonList[WindowQueue.ExitOptions(32483)] = 108;
            // Another repeat of 32041, worth 109 only until the next repeat.
            reasonList[WindowQueue.ExitOptions(32041)] = 109;
            reasonList[WindowQueue.ExitOptions(33388)] = 110;
            reasonList[WindowQueue.ExitOptions(32041)] = 111;
            // Back-to-back repeats of 32041. The value 111 from the line above is replaced by 112
            // here.
            reasonList[WindowQueue.ExitOptions(32041)] = 112;
            reasonList[WindowQueue.ExitOptions(31526)] = 113;
            reasonList[WindowQueue.ExitOptions(31031)] = 114;
            reasonList[WindowQueue.ExitOptions(31830)] = 115;
            reasonList[WindowQueue.ExitOptions(32108)] = 116;
            // 117 for the 32041 key is replaced again at position 125.
            reasonList[WindowQueue.ExitOptions(32041)] = 117;
            reasonList[WindowQueue.ExitOptions(31948)] = 118;
            reasonList[WindowQueue.ExitOptions(32416)] = 119;
            reasonList[WindowQueue.ExitOptions(32272)] = 120;
            reasonList[WindowQueue.ExitOptions(32636)] = 121;
            reasonList[WindowQueue.ExitOptions(33740)] = 122;
            reasonList[WindowQueue.ExitOptions(31909)] = 123;
            reasonList[WindowQueue.ExitOptions(32561)] = 124;
            // Final assignment that passes 32041, so 125 is the value that remains in reasonList
            // for that key.
            reasonList[WindowQueue.ExitOptions(32041)] = 125;
            reasonList[WindowQueue.ExitOptions(33853)] = 126;
            reasonList[WindowQueue.ExitOptions(33369)] = 127;
            reasonList[WindowQueue.ExitOptions(31691)] = 128;
            reasonList[WindowQueue.ExitOptions(31712)] = 129;
            reasonList[WindowQueue.ExitOptions(31721)] = 130;
            reasonList[WindowQueue.ExitOptions(31790)] = 131;
            reasonList[WindowQueue.ExitOptions(31755)] = 132;
            reasonList[WindowQueue.ExitOptions(32741)] = 133;
            reasonList[WindowQueue.ExitOptions(31775)] = 134;
            reasonList[WindowQueue.ExitOptions(32326)] = 135;
            reasonList[WindowQueue.ExitOptions(32917)] = 136;
            reasonList[WindowQueue.ExitOptions(32434)] = 137;
            reasonList[WindowQueue.ExitOptions(31855)] = 138;
            reasonList[WindowQueue.ExitOptions(32610)] = 139;
            // Here BatchBuild passes 32855, but this method passes 31129 again. If ExitOptions
            // returns the same string both times, the key first set to 13 is now overwritten with
            // 140. reasonList then has no key holding 13 and no entry for the ExitOptions(32855)
            // key. Counting this and the six 32041 repeats, reasonList holds at most 216 entries,
            // one fewer than currentLock.
            reasonList[WindowQueue.ExitOptions(31129)] = 140;
            reasonList[WindowQueue.ExitOptions(32834)] = 141;
            reasonList[WindowQueue.ExitOptions(32283)] = 142;
            reasonList[WindowQueue.ExitOptions(32760)] = 143;
            reasonList[WindowQueue.ExitOptions(32677)] = 144;
            reasonList[WindowQueue.ExitOptions(32811)] = 145;
            reasonList[WindowQueue.ExitOptions(32890)] = 146;
            reasonList[WindowQueue.ExitOptions(32240)] = 147;
            reasonList[WindowQueue.ExitOptions(32631)] = 148;
            reasonList[WindowQueue.ExitOptions(32022)] = 149;
            reasonList[WindowQueue.ExitOptions(31993)] = 150;
            reasonList[WindowQueue.ExitOptions(32352)] = 151;
            reasonList[WindowQueue.ExitOptions(32587)] = 152;
            reasonList[WindowQueue.ExitOptions(32488)] = 153;
            reasonList[WindowQueue.ExitOptions(32135)] = 154;
            reasonList[WindowQueue.ExitOptions(32707)] = 155;
            reasonList[WindowQueue.ExitOptions(32662)] = 156;
            reasonList[WindowQueue.ExitOptions(32784)] = 157;
            reasonList[WindowQueue.ExitOptions(32204)] = 158;
            reasonList[WindowQueue.ExitOptions(32991)] = 159;
            reasonList[WindowQueue.ExitOptions(32936)] = 160;
            reasonList[WindowQueue.ExitOptions(32949)] = 161;
            reasonList[WindowQueue.ExitOptions(33015)] = 162;
            reasonList[WindowQueue.ExitOptions(32972)] = 163;
            reasonList[WindowQueue.ExitOptions(33004)] = 164;
            reasonList[WindowQueue.ExitOptions(32429)] = 165;
            reasonList[WindowQueue.ExitOptions(33028)] = 166;
            reasonList[WindowQueue.ExitOptions(33100)] = 167;
            reasonList[WindowQueue.ExitOptions(33045)] = 168;
            reasonList[WindowQueue.ExitOptions(33058)] = 169;
            reasonList[WindowQueue.ExitOptions(33081)] = 170;
            reasonList[WindowQueue.ExitOptions(33168)] = 171;
            reasonList[WindowQueue.ExitOptions(33113)] = 172;
            reasonList[WindowQueue.ExitOptions(33126)] = 173;
            reasonList[WindowQueue.ExitOptions(33149)] = 174;
            reasonList[WindowQueue.ExitOptions(32655)] = 175;
            reasonList[WindowQueue.ExitOptions(33181)] = 176;
            reasonList[WindowQueue.ExitOptions(33249)] = 177;
            reasonList[WindowQueue.ExitOptions(33194)] = 178;
            reasonList[WindowQueue.ExitOptions(33207)] = 179;
            reasonList[WindowQueue.ExitOptions(33262)] = 180;
            reasonList[WindowQueue.ExitOptions(33230)] = 181;
            reasonList[WindowQueue.ExitOptions(32873)] = 182;
            reasonList[WindowQueue.ExitOptions(32470)] = 183;
            reasonList[WindowQueue.ExitOptions(33343)] = 184;
            reasonList[WindowQueue.ExitOptions(33288)] = 185;
            reasonList[WindowQueue.ExitOptions(33301)] = 186;
            reasonList[WindowQueue.ExitOptions(33324)] = 187;
            reasonList[WindowQueue.ExitOptions(33356)] = 188;
            reasonList[WindowQueue.ExitOptions(32696)] = 189;
            reasonList[WindowQueue.ExitOptions(32566)] = 190;
            reasonList[WindowQueue.ExitOptions(33456)] = 191;
            reasonList[WindowQueue.ExitOptions(33401)] = 192;
            reasonList[WindowQueue.ExitOptions(33414)] = 193;
            reasonList[WindowQueue.ExitOptions(33480)] = 194;
            reasonList[WindowQueue.ExitOptions(33437)] = 195;
            reasonList[WindowQueue.ExitOptions(33469)] = 196;
            reasonList[WindowQueue.ExitOptions(32513)] = 197;
            reasonList[WindowQueue.ExitOptions(33493)] = 198;
            reasonList[WindowQueue.ExitOptions(33565)] = 199;
            reasonList[WindowQueue.ExitOptions(33510)] = 200;
            reasonList[WindowQueue.ExitOptions(33523)] = 201;
            reasonList[WindowQueue.ExitOptions(33546)] = 202;
            reasonList[WindowQueue.ExitOptions(33633)] = 203;
            reasonList[WindowQueue.ExitOptions(33578)] = 204;
            reasonList[WindowQueue.ExitOptions(33591)] = 205;
            reasonList[WindowQueue.ExitOptions(33614)] = 206;
            reasonList[WindowQueue.ExitOptions(32866)] = 207;
            reasonList[WindowQueue.ExitOptions(33646)] = 208;
            reasonList[WindowQueue.ExitOptions(33714)] = 209;
            reasonList[WindowQueue.ExitOptions(33659)] = 210;
            reasonList[WindowQueue.ExitOptions(33672)] = 211;
            reasonList[WindowQueue.ExitOptions(33727)] = 212;
            reasonList[WindowQueue.ExitOptions(33695)] = 213;
            reasonList[WindowQueue.ExitOptions(32728)] = 214;
            reasonList[WindowQueue.ExitOptions(32548)] = 215;
            reasonList[WindowQueue.ExitOptions(33808)] = 216;
            reasonList[WindowQueue.ExitOptions(33753)] = 217;
            reasonList[WindowQueue.ExitOptions(33766)] = 218;
            reasonList[WindowQueue.ExitOptions(33789)] = 219;
            reasonList[WindowQueue.ExitOptions(33821)] = 220;
            reasonList[WindowQueue.ExitOptions(32773)] = 221;
            // Final statement. Apart from the position 140 difference and its effect on the
            // ExitOptions(31129) key, reasonList now holds the same key and value pairs as
            // currentLock after BatchBuild.
            reasonList[WindowQueue.ExitOptions(33834)] = 222;
        }
    }
}
