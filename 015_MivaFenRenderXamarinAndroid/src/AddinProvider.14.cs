/*
 * Fills the static string-to-int lookup containerHeader with 223 fixed entries. Each key is the
 * string TemplateDesigner.OpenNode returns for a literal integer, and the values run from 0 to 222
 * in the order the lines appear. AddDevice is the only method here: it creates a fresh Dictionary,
 * assigns it to containerHeader at once, and then sets one entry per OpenNode call. It uses the
 * Dictionary indexer rather than Add, so a key string that is already present has its value
 * replaced instead of throwing, and the later line wins.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Widget;

namespace MivaFen.Render.Xamarin.Android
{
	partial class AddinProvider
	{
        /// <summary>
        /// Rebuilds the whole table on every call. Calling it again builds a new dictionary the
        /// same way instead of adding to the old one. It takes no input and returns nothing, so its
        /// effects are the replaced containerHeader and whatever the OpenNode calls themselves do.
        /// </summary>
        private static void AddDevice()
        {
            // The new dictionary is assigned before any entry is added. If an OpenNode call throws
            // partway through, containerHeader is left holding a partly filled table and the
            // previous one is already dropped. Code that kept a reference to the previous
            // dictionary still sees its old contents.
            containerHeader = new System.Collections.Generic.Dictionary<string, int>();           
            // Each value equals the number of assignments above it in this list, so this first one
            // gets 0. No comparer is passed, so keys compare ordinally and case-sensitively. A
            // null key would make the indexer throw ArgumentNullException and stop the fill at
            // that line.
            containerHeader[TemplateDesigner.OpenNode(30922)] = 0;
            containerHeader[TemplateDesigner.OpenNode(30933)] = 1;
            containerHeader[TemplateDesigner.OpenNode(30946)] = 2;
            containerHeader[TemplateDesigner.OpenNode(30963)] = 3;
            containerHeader[TemplateDesigner.OpenNode(30984)] = 4;
            containerHeader[TemplateDesigner.OpenNode(30997)] = 5;
            containerHeader[TemplateDesigner.OpenNode(31012)] = 6;
            // The integer arguments are not in ascending order, so a value follows the line's
            // position, not the size of its argument. Here 31807 gets 7, while the smaller 31052
            // on the next line gets 8.
            containerHeader[TemplateDesigner.OpenNode(31807)] = 7;
            containerHeader[TemplateDesigner.OpenNode(31052)] = 8;
            containerHeader[TemplateDesigner.OpenNode(31071)] = 9;
            containerHeader[TemplateDesigner.OpenNode(31092)] = 10;
            containerHeader[TemplateDesigner.OpenNode(31109)] = 11;
            // The argument 31129 is passed here for value 13 and again later for value 140. If
            // both calls return the same string, that key ends up with 140 and the value 13 is
            // left with no key.
            containerHeader[TemplateDesigner.OpenNode(31118)] = 12;
            containerHeader[TemplateDesigner.OpenNode(31129)] = 13;
            containerHeader[TemplateDesigner.OpenNode(31142)] = 14;
            containerHeader[TemplateDesigner.OpenNode(31155)] = 15;
            containerHeader[TemplateDesigner.OpenNode(31166)] = 16;
            containerHeader[TemplateDesigner.OpenNode(31175)] = 17;
            containerHeader[TemplateDesigner.OpenNode(31182)] = 18;
            containerHeader[TemplateDesigner.OpenNode(31189)] = 19;
            containerHeader[TemplateDesigner.OpenNode(31200)] = 20;
            containerHeader[TemplateDesigner.OpenNode(31209)] = 21;
            containerHeader[TemplateDesigner.OpenNode(31218)] = 22;
            containerHeader[TemplateDesigner.OpenNode(31225)] = 23;
            containerHeader[TemplateDesigner.OpenNode(31236)] = 24;
            containerHeader[TemplateDesigner.OpenNode(31247)] = 25;
            containerHeader[TemplateDesigner.OpenNode(31256)] = 26;
            containerHeader[TemplateDesigner.OpenNode(31267)] = 27;
            containerHeader[TemplateDesigner.OpenNode(31286)] = 28;
            containerHeader[TemplateDesigner.OpenNode(31295)] = 29;
            containerHeader[TemplateDesigner.OpenNode(31306)] = 30;
            containerHeader[TemplateDesigner.OpenNode(31321)] = 31;
            containerHeader[TemplateDesigner.OpenNode(31338)] = 32;
            containerHeader[TemplateDesigner.OpenNode(31343)] = 33;
            containerHeader[TemplateDesigner.OpenNode(31346)] = 34;
            containerHeader[TemplateDesigner.OpenNode(31349)] = 35;
            containerHeader[TemplateDesigner.OpenNode(31352)] = 36;
            containerHeader[TemplateDesigner.OpenNode(31355)] = 37;
            containerHeader[TemplateDesigner.OpenNode(31358)] = 38;
            containerHeader[TemplateDesigner.OpenNode(31361)] = 39;
            // A lookup through the indexer with a string that is not among these keys throws
            // KeyNotFoundException. TryGetValue returns false instead, which matters for strings
            // that do not come from one of the OpenNode calls listed here.
            containerHeader[TemplateDesigner.OpenNode(166)] = 40;
            containerHeader[TemplateDesigner.OpenNode(31364)] = 41;
            containerHeader[TemplateDesigner.OpenNode(31367)] = 42;
            containerHeader[TemplateDesigner.OpenNode(31370)] = 43;
            containerHeader[TemplateDesigner.OpenNode(31373)] = 44;
            containerHeader[TemplateDesigner.OpenNode(31376)] = 45;
            containerHeader[TemplateDesigner.OpenNode(31379)] = 46;
            containerHeader[TemplateDesigner.OpenNode(31382)] = 47;
            containerHeader[TemplateDesigner.OpenNode(31385)] = 48;
            containerHeader[TemplateDesigner.OpenNode(31388)] = 49;
            containerHeader[TemplateDesigner.OpenNode(31391)] = 50;
            containerHeader[TemplateDesigner.OpenNode(31394)] = 51;
            containerHeader[TemplateDesigner.OpenNode(31397)] = 52;
            containerHeader[TemplateDesigner.OpenNode(31400)] = 53;
            containerHeader[TemplateDesigner.OpenNode(163)] = 54;
            containerHeader[TemplateDesigner.OpenNode(31403)] = 55;
            containerHeader[TemplateDesigner.OpenNode(31406)] = 56;
            containerHeader[TemplateDesigner.OpenNode(31409)] = 57;
            containerHeader[TemplateDesigner.OpenNode(31412)] = 58;
            containerHeader[TemplateDesigner.OpenNode(31415)] = 59;
            containerHeader[TemplateDesigner.OpenNode(31438)] = 60;
            containerHeader[TemplateDesigner.OpenNode(31457)] = 61;
            containerHeader[TemplateDesigner.OpenNode(31482)] = 62;
            containerHeader[TemplateDesigner.OpenNode(31505)] = 63;
            containerHeader[TemplateDesigner.OpenNode(32229)] = 64;
            containerHeader[TemplateDesigner.OpenNode(31545)] = 65;
            containerHeader[TemplateDesigner.OpenNode(31548)] = 66;
            containerHeader[TemplateDesigner.OpenNode(31551)] = 67;
            containerHeader[TemplateDesigner.OpenNode(31554)] = 68;
            containerHeader[TemplateDesigner.OpenNode(31557)] = 69;
            containerHeader[TemplateDesigner.OpenNode(31560)] = 70;
            containerHeader[TemplateDesigner.OpenNode(31563)] = 71;
            containerHeader[TemplateDesigner.OpenNode(31566)] = 72;
            containerHeader[TemplateDesigner.OpenNode(31569)] = 73;
            containerHeader[TemplateDesigner.OpenNode(31572)] = 74;
            containerHeader[TemplateDesigner.OpenNode(31575)] = 75;
            containerHeader[TemplateDesigner.OpenNode(31578)] = 76;
            containerHeader[TemplateDesigner.OpenNode(31581)] = 77;
            containerHeader[TemplateDesigner.OpenNode(31584)] = 78;
            containerHeader[TemplateDesigner.OpenNode(31587)] = 79;
            containerHeader[TemplateDesigner.OpenNode(31590)] = 80;
            containerHeader[TemplateDesigner.OpenNode(31593)] = 81;
            containerHeader[TemplateDesigner.OpenNode(31596)] = 82;
            containerHeader[TemplateDesigner.OpenNode(31599)] = 83;
            containerHeader[TemplateDesigner.OpenNode(31602)] = 84;
            containerHeader[TemplateDesigner.OpenNode(31605)] = 85;
            containerHeader[TemplateDesigner.OpenNode(31608)] = 86;
            containerHeader[TemplateDesigner.OpenNode(31611)] = 87;
            containerHeader[TemplateDesigner.OpenNode(31614)] = 88;
            containerHeader[TemplateDesigner.OpenNode(31617)] = 89;
            containerHeader[TemplateDesigner.OpenNode(31620)] = 90;
            containerHeader[TemplateDesigner.OpenNode(31623)] = 91;
            containerHeader[TemplateDesigner.OpenNode(31642)] = 92;
            containerHeader[TemplateDesigner.OpenNode(31649)] = 93;
            containerHeader[TemplateDesigner.OpenNode(31670)] = 94;
            // The argument 32041 first appears here with value 95. It is passed again for 97, 109,
            // 111, 112, 117 and 125, so its key is assigned up to seven times in this method.
            containerHeader[TemplateDesigner.OpenNode(32041)] = 95;
            containerHeader[TemplateDesigner.OpenNode(38015)] = 96;
            // Second use of 32041. If it yields the same string as two lines above, the indexer
            // overwrites 95 with 97. After that, no key maps to 95, so not every number from 0 to
            // 222 can be found among the values.
            containerHeader[TemplateDesigner.OpenNode(32041)] = 97;
            containerHeader[TemplateDesigner.OpenNode(32054)] = 98;
            containerHeader[TemplateDesigner.OpenNode(31762)] = 99;
            containerHeader[TemplateDesigner.OpenNode(32083)] = 100;
            containerHeader[TemplateDesigner.OpenNode(32164)] = 101;
            containerHeader[TemplateDesigner.OpenNode(31961)] = 102;
            containerHeader[TemplateDesigner.OpenNode(31974)] = 103;
            containerHeader[TemplateDesigner.OpenNode(32251)] = 104;
            containerHeader[TemplateDesigner.OpenNode(32181)] = 105;
            containerHeader[TemplateDesigner.OpenNode(33275)] = 106;
            containerHeader[TemplateDesigner.OpenNode(31882)] = 107;
            containerHeader[TemplateDesigner.OpenNode(32483)] = 108;
            // Third use of 32041. Under the same condition, the key's value moves on to 109, and
            // 97 is dropped from the values.
            containerHeader[TemplateDesigner.OpenNode(32041)] = 109;
            containerHeader[TemplateDesigner.OpenNode(33388)] = 110;
            containerHeader[TemplateDesigner.OpenNode(32041)] = 111;
            // Two assignments in a row with 32041. If they return the same string, 111 is held
            // only until the next line sets 112.
            containerHeader[TemplateDesigner.OpenNode(32041)] = 112;
            containerHeader[TemplateDesigner.OpenNode(31526)] = 113;
            containerHeader[TemplateDesigner.OpenNode(31031)] = 114;
            containerHeader[TemplateDesigner.OpenNode(31830)] = 115;
            containerHeader[TemplateDesigner.OpenNode(32108)] = 116;
            // Sixth use of 32041, setting 117. One more assignment with that argument follows
            // before the table is complete.
            containerHeader[TemplateDesigner.OpenNode(32041)] = 117;
            containerHeader[TemplateDesigner.OpenNode(31948)] = 118;
            containerHeader[TemplateDesigner.OpenNode(32416)] = 119;
            containerHeader[TemplateDesigner.OpenNode(32272)] = 120;
            containerHeader[TemplateDesigner.OpenNode(32636)] = 121;
            containerHeader[TemplateDesigner.OpenNode(33740)] = 122;
            containerHeader[TemplateDesigner.OpenNode(31909)] = 123;
            containerHeader[TemplateDesigner.OpenNode(32561)] = 124;
            // Last use of 32041. If all seven calls return one string, the final value for that
            // key is 125. The values 95, 97, 109, 111, 112 and 117 are then absent, and the key
            // counts once.
            containerHeader[TemplateDesigner.OpenNode(32041)] = 125;
            containerHeader[TemplateDesigner.OpenNode(33853)] = 126;
            containerHeader[TemplateDesigner.OpenNode(33369)] = 127;
            containerHeader[TemplateDesigner.OpenNode(31691)] = 128;
            containerHeader[TemplateDesigner.OpenNode(31712)] = 129;
            containerHeader[TemplateDesigner.OpenNode(31721)] = 130;
            containerHeader[TemplateDesigner.OpenNode(31790)] = 131;
            containerHeader[TemplateDesigner.OpenNode(31755)] = 132;
            containerHeader[TemplateDesigner.OpenNode(32741)] = 133;
            containerHeader[TemplateDesigner.OpenNode(31775)] = 134;
            containerHeader[TemplateDesigner.OpenNode(32326)] = 135;
            containerHeader[TemplateDesigner.OpenNode(32917)] = 136;
            containerHeader[TemplateDesigner.OpenNode(32434)] = 137;
            containerHeader[TemplateDesigner.OpenNode(31855)] = 138;
            containerHeader[TemplateDesigner.OpenNode(32610)] = 139;
            // Second use of 31129, replacing the value 13 set earlier when both calls give equal
            // strings. A lookup by that string then returns 140.
            containerHeader[TemplateDesigner.OpenNode(31129)] = 140;
            containerHeader[TemplateDesigner.OpenNode(32834)] = 141;
            containerHeader[TemplateDesigner.OpenNode(32283)] = 142;
            containerHeader[TemplateDesigner.OpenNode(32760)] = 143;
            containerHeader[TemplateDesigner.OpenNode(32677)] = 144;
            containerHeader[TemplateDesigner.OpenNode(32811)] = 145;
            containerHeader[TemplateDesigner.OpenNode(32890)] = 146;
            containerHeader[TemplateDesigner.OpenNode(32240)] = 147;
            containerHeader[TemplateDesigner.OpenNode(32631)] = 148;
            containerHeader[TemplateDesigner.OpenNode(32022)] = 149;
            containerHeader[TemplateDesigner.OpenNode(31993)] = 150;
            containerHeader[TemplateDesigner.OpenNode(32352)] = 151;
            containerHeader[TemplateDesigner.OpenNode(32587)] = 152;
            containerHeader[TemplateDesigner.OpenNode(32488)] = 153;
            containerHeader[TemplateDesigner.OpenNode(32135)] = 154;
            containerHeader[TemplateDesigner.OpenNode(32707)] = 155;
            containerHeader[TemplateDesigner.OpenNode(32662)] = 156;
            containerHeader[TemplateDesigner.OpenNode(32784)] = 157;
            containerHeader[TemplateDesigner.OpenNode(32204)] = 158;
            containerHeader[TemplateDesigner.OpenNode(32991)] = 159;
            // The values are literals rather than a running counter. Moving or inserting a line
            // does not renumber the lines after it, so keeping them in step with their position
            // means editing each literal by hand.
            containerHeader[TemplateDesigner.OpenNode(32936)] = 160;
            containerHeader[TemplateDesigner.OpenNode(32949)] = 161;
            containerHeader[TemplateDesigner.OpenNode(33015)] = 162;
            containerHeader[TemplateDesigner.OpenNode(32972)] = 163;
            containerHeader[TemplateDesigner.OpenNode(33004)] = 164;
            containerHeader[TemplateDesigner.OpenNode(32429)] = 165;
            containerHeader[TemplateDesigner.OpenNode(33028)] = 166;
            containerHeader[TemplateDesigner.OpenNode(33100)] = 167;
            containerHeader[TemplateDesigner.OpenNode(33045)] = 168;
            containerHeader[TemplateDesigner.OpenNode(33058)] = 169;
            containerHeader[TemplateDesigner.OpenNode(33081)] = 170;
            containerHeader[TemplateDesigner.OpenNode(33168)] = 171;
            containerHeader[TemplateDesigner.OpenNode(33113)] = 172;
            containerHeader[TemplateDesigner.OpenNode(33126)] = 173;
            containerHeader[TemplateDesigner.OpenNode(33149)] = 174;
            containerHeader[TemplateDesigner.OpenNode(32655)] = 175;
            containerHeader[TemplateDesigner.OpenNode(33181)] = 176;
            containerHeader[TemplateDesigner.OpenNode(33249)] = 177;
            containerHeader[TemplateDesigner.OpenNode(33194)] = 178;
            containerHeader[TemplateDesigner.OpenNode(33207)] = 179;
            containerHeader[TemplateDesigner.OpenNode(33262)] = 180;
            containerHeader[TemplateDesigner.OpenNode(33230)] = 181;
            containerHeader[TemplateDesigner.OpenNode(32873)] = 182;
            containerHeader[TemplateDesigner.OpenNode(32470)] = 183;
            containerHeader[TemplateDesigner.OpenNode(33343)] = 184;
            containerHeader[TemplateDesigner.OpenNode(33288)] = 185;
            containerHeader[TemplateDesigner.OpenNode(33301)] = 186;
            containerHeader[TemplateDesigner.OpenNode(33324)] = 187;
            containerHeader[TemplateDesigner.OpenNode(33356)] = 188;
            containerHeader[TemplateDesigner.OpenNode(32696)] = 189;
            containerHeader[TemplateDesigner.OpenNode(32566)] = 190;
            containerHeader[TemplateDesigner.OpenNode(33456)] = 191;
            containerHeader[TemplateDesigner.OpenNode(33401)] = 192;
            containerHeader[TemplateDesigner.OpenNode(33414)] = 193;
            containerHeader[TemplateDesigner.OpenNode(33480)] = 194;
            containerHeader[TemplateDesigner.OpenNode(33437)] = 195;
            containerHeader[TemplateDesigner.OpenNode(33469)] = 196;
            containerHeader[TemplateDesigner.OpenNode(32513)] = 197;
            containerHeader[TemplateDesigner.OpenNode(33493)] = 198;
            containerHeader[TemplateDesigner.OpenNode(33565)] = 199;
            containerHeader[TemplateDesigner.OpenNode(33510)] = 200;
            containerHeader[TemplateDesigner.OpenNode(33523)] = 201;
            // Final entry, with the highest value, 222. Count is at most 223 and drops by one for
            // every repeated key string. Merging the seven 32041 keys alone leaves at most 217
            // entries while the largest value is still 222, so the largest value need not equal
            // Count minus one.
            containerHeader[TemplateDesigner.OpenNode(33546)] = 202;
            containerHeader[TemplateDesigner.OpenNode(33633)] = 203;
            containerHeader[TemplateDesigner.OpenNode(33578)] = 204;
            containerHeader[TemplateDesigner.OpenNode(33591)] = 205;
            containerHeader[TemplateDesigner.OpenNode(33614)] = 206;
            containerHeader[TemplateDesigner.OpenNode(32866)] = 207;
            containerHeader[TemplateDesigner.OpenNode(33646)] = 208;
            containerHeader[TemplateDesigner.OpenNode(33714)] = 209;
            containerHeader[TemplateDesigner.OpenNode(33659)] = 210;
            containerHeader[TemplateDesigner.OpenNode(33672)] = 211;
            containerHeader[TemplateDesigner.OpenNode(33727)] = 212;
            containerHeader[TemplateDesigner.OpenNode(33695)] = 213;
            containerHeader[TemplateDesigner.OpenNode(32728)] = 214;
            containerHeader[TemplateDesigner.OpenNode(32548)] = 215;
            containerHeader[TemplateDesigner.OpenNode(33808)] = 216;
            containerHeader[TemplateDesigner.OpenNode(33753)] = 217;
            containerHeader[TemplateDesigner.OpenNode(33766)] = 218;
            containerHeader[TemplateDesigner.OpenNode(33789)] = 219;
            containerHeader[TemplateDesigner.OpenNode(33821)] = 220;
            containerHeader[TemplateDesigner.OpenNode(32773)] = 221;
            containerHeader[TemplateDesigner.OpenNode(33834)] = 222;
        } 
	}
}
