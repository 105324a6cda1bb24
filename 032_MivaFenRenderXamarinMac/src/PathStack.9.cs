using System.Collections.Generic;
using AppKit;
using CoreGraphics;
using Foundation;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class PathStack : TextFileEditor
    {
        #region Private Methods

        /// <summary>
        /// Builds the currentUrl table from scratch. It maps each string returned by
        /// Assistant.DetachQueue to a number from 0 to 222, in the order written here. A new
        /// Dictionary is assigned rather than the old one being cleared, so code that still holds
        /// the earlier instance keeps reading the earlier contents.
        /// </summary>
        private static void HideTemplate()
        {
            // The dictionary uses the default string comparer, so keys are case-sensitive and
            // compared by ordinal value. A lookup only matches when the returned string is exactly
            // the same.
            currentUrl = new Dictionary<string, int>();
            // Entries go in through the indexer, not Add. A key that has already been stored is
            // overwritten without an exception, and the value written last wins. Reordering these
            // lines can therefore change what a lookup returns.
            currentUrl[Assistant.DetachQueue(30922)] = 0;
            currentUrl[Assistant.DetachQueue(30933)] = 1;
            currentUrl[Assistant.DetachQueue(30946)] = 2;
            currentUrl[Assistant.DetachQueue(30963)] = 3;
            currentUrl[Assistant.DetachQueue(30984)] = 4;
            currentUrl[Assistant.DetachQueue(30997)] = 5;
            currentUrl[Assistant.DetachQueue(31012)] = 6;
            currentUrl[Assistant.DetachQueue(31807)] = 7;
            currentUrl[Assistant.DetachQueue(31052)] = 8;
            currentUrl[Assistant.DetachQueue(31071)] = 9;
            currentUrl[Assistant.DetachQueue(31092)] = 10;
            currentUrl[Assistant.DetachQueue(31109)] = 11;
            // The code 31118 and its neighbours rise in small steps through most of this first
            // run. The numbers themselves are arguments to Assistant.DetachQueue and are not the
            // stored values.
            currentUrl[Assistant.DetachQueue(31118)] = 12;
            // The code 31129 appears again further down with the value 140. Because of the
            // overwrite rule, the key it produces ends up mapped to 140, not 13.
            currentUrl[Assistant.DetachQueue(31129)] = 13;
            currentUrl[Assistant.DetachQueue(31142)] = 14;
            currentUrl[Assistant.DetachQueue(31155)] = 15;
            currentUrl[Assistant.DetachQueue(31166)] = 16;
            currentUrl[Assistant.DetachQueue(31175)] = 17;
            currentUrl[Assistant.DetachQueue(31182)] = 18;
            currentUrl[Assistant.DetachQueue(31189)] = 19;
            currentUrl[Assistant.DetachQueue(31200)] = 20;
            currentUrl[Assistant.DetachQueue(31209)] = 21;
            currentUrl[Assistant.DetachQueue(31218)] = 22;
            currentUrl[Assistant.DetachQueue(31225)] = 23;
            currentUrl[Assistant.DetachQueue(31236)] = 24;
            currentUrl[Assistant.DetachQueue(31247)] = 25;
            currentUrl[Assistant.DetachQueue(31256)] = 26;
            currentUrl[Assistant.DetachQueue(31267)] = 27;
            currentUrl[Assistant.DetachQueue(31286)] = 28;
            currentUrl[Assistant.DetachQueue(31295)] = 29;
            currentUrl[Assistant.DetachQueue(31306)] = 30;
            currentUrl[Assistant.DetachQueue(31321)] = 31;
            currentUrl[Assistant.DetachQueue(31338)] = 32;
            currentUrl[Assistant.DetachQueue(31343)] = 33;
            currentUrl[Assistant.DetachQueue(31346)] = 34;
            currentUrl[Assistant.DetachQueue(31349)] = 35;
            currentUrl[Assistant.DetachQueue(31352)] = 36;
            currentUrl[Assistant.DetachQueue(31355)] = 37;
            currentUrl[Assistant.DetachQueue(31358)] = 38;
            currentUrl[Assistant.DetachQueue(31361)] = 39;
            // The code 166 is far outside the surrounding range, and so is 163 further down. They
            // are still ordinary DetachQueue arguments and are treated like every other entry.
            currentUrl[Assistant.DetachQueue(166)] = 40;
            currentUrl[Assistant.DetachQueue(31364)] = 41;
            currentUrl[Assistant.DetachQueue(31367)] = 42;
            currentUrl[Assistant.DetachQueue(31370)] = 43;
            currentUrl[Assistant.DetachQueue(31373)] = 44;
            currentUrl[Assistant.DetachQueue(31376)] = 45;
            currentUrl[Assistant.DetachQueue(31379)] = 46;
            currentUrl[Assistant.DetachQueue(31382)] = 47;
            currentUrl[Assistant.DetachQueue(31385)] = 48;
            currentUrl[Assistant.DetachQueue(31388)] = 49;
            currentUrl[Assistant.DetachQueue(31391)] = 50;
            currentUrl[Assistant.DetachQueue(31394)] = 51;
            currentUrl[Assistant.DetachQueue(31397)] = 52;
            currentUrl[Assistant.DetachQueue(31400)] = 53;
            currentUrl[Assistant.DetachQueue(163)] = 54;
            currentUrl[Assistant.DetachQueue(31403)] = 55;
            currentUrl[Assistant.DetachQueue(31406)] = 56;
            currentUrl[Assistant.DetachQueue(31409)] = 57;
            currentUrl[Assistant.DetachQueue(31412)] = 58;
            currentUrl[Assistant.DetachQueue(31415)] = 59;
            currentUrl[Assistant.DetachQueue(31438)] = 60;
            currentUrl[Assistant.DetachQueue(31457)] = 61;
            currentUrl[Assistant.DetachQueue(31482)] = 62;
            currentUrl[Assistant.DetachQueue(31505)] = 63;
            currentUrl[Assistant.DetachQueue(32229)] = 64;
            currentUrl[Assistant.DetachQueue(31545)] = 65;
            currentUrl[Assistant.DetachQueue(31548)] = 66;
            currentUrl[Assistant.DetachQueue(31551)] = 67;
            currentUrl[Assistant.DetachQueue(31554)] = 68;
            currentUrl[Assistant.DetachQueue(31557)] = 69;
            currentUrl[Assistant.DetachQueue(31560)] = 70;
            currentUrl[Assistant.DetachQueue(31563)] = 71;
            currentUrl[Assistant.DetachQueue(31566)] = 72;
            currentUrl[Assistant.DetachQueue(31569)] = 73;
            currentUrl[Assistant.DetachQueue(31572)] = 74;
            currentUrl[Assistant.DetachQueue(31575)] = 75;
            currentUrl[Assistant.DetachQueue(31578)] = 76;
            currentUrl[Assistant.DetachQueue(31581)] = 77;
            currentUrl[Assistant.DetachQueue(31584)] = 78;
            currentUrl[Assistant.DetachQueue(31587)] = 79;
            currentUrl[Assistant.DetachQueue(31590)] = 80;
            currentUrl[Assistant.DetachQueue(31593)] = 81;
            currentUrl[Assistant.DetachQueue(31596)] = 82;
            currentUrl[Assistant.DetachQueue(31599)] = 83;
            currentUrl[Assistant.DetachQueue(31602)] = 84;
            currentUrl[Assistant.DetachQueue(31605)] = 85;
            currentUrl[Assistant.DetachQueue(31608)] = 86;
            currentUrl[Assistant.DetachQueue(31611)] = 87;
            currentUrl[Assistant.DetachQueue(31614)] = 88;
            currentUrl[Assistant.DetachQueue(31617)] = 89;
            currentUrl[Assistant.DetachQueue(31620)] = 90;
            currentUrl[Assistant.DetachQueue(31623)] = 91;
            currentUrl[Assistant.DetachQueue(31642)] = 92;
            currentUrl[Assistant.DetachQueue(31649)] = 93;
            currentUrl[Assistant.DetachQueue(31670)] = 94;
            // The code 32041 is written here and again for 97, 109, 111, 112, 117 and 125. Only
            // the last write stays, so its key maps to 125. The values 95, 97, 109, 111, 112 and
            // 117 cannot be reached through this key.
            currentUrl[Assistant.DetachQueue(32041)] = 95;
            // The value column keeps counting up by one even where keys repeat. The count of
            // distinct keys is therefore smaller than 223, and some values in 0 to 222 have no key
            // at all.
            currentUrl[Assistant.DetachQueue(38015)] = 96;
            currentUrl[Assistant.DetachQueue(32041)] = 97;
            currentUrl[Assistant.DetachQueue(32054)] = 98;
            currentUrl[Assistant.DetachQueue(31762)] = 99;
            currentUrl[Assistant.DetachQueue(32083)] = 100;
            currentUrl[Assistant.DetachQueue(32164)] = 101;
            currentUrl[Assistant.DetachQueue(31961)] = 102;
            currentUrl[Assistant.DetachQueue(31974)] = 103;
            currentUrl[Assistant.DetachQueue(32251)] = 104;
            currentUrl[Assistant.DetachQueue(32181)] = 105;
            currentUrl[Assistant.DetachQueue(33275)] = 106;
            currentUrl[Assistant.DetachQueue(31882)] = 107;
            currentUrl[Assistant.DetachQueue(32483)] = 108;
            currentUrl[Assistant.DetachQueue(32041)] = 109;
            currentUrl[Assistant.DetachQueue(33388)] = 110;
            currentUrl[Assistant.DetachQueue(32041)] = 111;
            currentUrl[Assistant.DetachQueue(32041)] = 112;
            currentUrl[Assistant.DetachQueue(31526)] = 113;
            currentUrl[Assistant.DetachQueue(31031)] = 114;
            currentUrl[Assistant.DetachQueue(31830)] = 115;
            currentUrl[Assistant.DetachQueue(32108)] = 116;
            currentUrl[Assistant.DetachQueue(32041)] = 117;
            currentUrl[Assistant.DetachQueue(31948)] = 118;
            currentUrl[Assistant.DetachQueue(32416)] = 119;
            currentUrl[Assistant.DetachQueue(32272)] = 120;
            currentUrl[Assistant.DetachQueue(32636)] = 121;
            currentUrl[Assistant.DetachQueue(33740)] = 122;
            currentUrl[Assistant.DetachQueue(31909)] = 123;
            currentUrl[Assistant.DetachQueue(32561)] = 124;
            currentUrl[Assistant.DetachQueue(32041)] = 125;
            currentUrl[Assistant.DetachQueue(33853)] = 126;
            currentUrl[Assistant.DetachQueue(33369)] = 127;
            currentUrl[Assistant.DetachQueue(31691)] = 128;
            currentUrl[Assistant.DetachQueue(31712)] = 129;
            currentUrl[Assistant.DetachQueue(31721)] = 130;
            currentUrl[Assistant.DetachQueue(31790)] = 131;
            currentUrl[Assistant.DetachQueue(31755)] = 132;
            currentUrl[Assistant.DetachQueue(32741)] = 133;
            currentUrl[Assistant.DetachQueue(31775)] = 134;
            currentUrl[Assistant.DetachQueue(32326)] = 135;
            currentUrl[Assistant.DetachQueue(32917)] = 136;
            currentUrl[Assistant.DetachQueue(32434)] = 137;
            currentUrl[Assistant.DetachQueue(31855)] = 138;
            currentUrl[Assistant.DetachQueue(32610)] = 139;
            // This second write for 31129 replaces the 13 stored earlier. Moving this line above
            // the first one would leave the key mapped to 13 instead.
            currentUrl[Assistant.DetachQueue(31129)] = 140;
            currentUrl[Assistant.DetachQueue(32834)] = 141;
            currentUrl[Assistant.DetachQueue(32283)] = 142;
            currentUrl[Assistant.DetachQueue(32760)] = 143;
            currentUrl[Assistant.DetachQueue(32677)] = 144;
            currentUrl[Assistant.DetachQueue(32811)] = 145;
            currentUrl[Assistant.DetachQueue(32890)] = 146;
            currentUrl[Assistant.DetachQueue(32240)] = 147;
            currentUrl[Assistant.DetachQueue(32631)] = 148;
            currentUrl[Assistant.DetachQueue(32022)] = 149;
            currentUrl[Assistant.DetachQueue(31993)] = 150;
            currentUrl[Assistant.DetachQueue(32352)] = 151;
            currentUrl[Assistant.DetachQueue(32587)] = 152;
            currentUrl[Assistant.DetachQueue(32488)] = 153;
            currentUrl[Assistant.DetachQueue(32135)] = 154;
            currentUrl[Assistant.DetachQueue(32707)] = 155;
            currentUrl[Assistant.DetachQueue(32662)] = 156;
            currentUrl[Assistant.DetachQueue(32784)] = 157;
            currentUrl[Assistant.DetachQueue(32204)] = 158;
            currentUrl[Assistant.DetachQueue(32991)] = 159;
            currentUrl[Assistant.DetachQueue(32936)] = 160;
            currentUrl[Assistant.DetachQueue(32949)] = 161;
            currentUrl[Assistant.DetachQueue(33015)] = 162;
            currentUrl[Assistant.DetachQueue(32972)] = 163;
            currentUrl[Assistant.DetachQueue(33004)] = 164;
            currentUrl[Assistant.DetachQueue(32429)] = 165;
            currentUrl[Assistant.DetachQueue(33028)] = 166;
            currentUrl[Assistant.DetachQueue(33100)] = 167;
            currentUrl[Assistant.DetachQueue(33045)] = 168;
            currentUrl[Assistant.DetachQueue(33058)] = 169;
            currentUrl[Assistant.DetachQueue(33081)] = 170;
            currentUrl[Assistant.DetachQueue(33168)] = 171;
            currentUrl[Assistant.DetachQueue(33113)] = 172;
            currentUrl[Assistant.DetachQueue(33126)] = 173;
            currentUrl[Assistant.DetachQueue(33149)] = 174;
            currentUrl[Assistant.DetachQueue(32655)] = 175;
            currentUrl[Assistant.DetachQueue(33181)] = 176;
            currentUrl[Assistant.DetachQueue(33249)] = 177;
            currentUrl[Assistant.DetachQueue(33194)] = 178;
            currentUrl[Assistant.DetachQueue(33207)] = 179;
            currentUrl[Assistant.DetachQueue(33262)] = 180;
            currentUrl[Assistant.DetachQueue(33230)] = 181;
            currentUrl[Assistant.DetachQueue(32873)] = 182;
            currentUrl[Assistant.DetachQueue(32470)] = 183;
            currentUrl[Assistant.DetachQueue(33343)] = 184;
            currentUrl[Assistant.DetachQueue(33288)] = 185;
            currentUrl[Assistant.DetachQueue(33301)] = 186;
            currentUrl[Assistant.DetachQueue(33324)] = 187;
            currentUrl[Assistant.DetachQueue(33356)] = 188;
            currentUrl[Assistant.DetachQueue(32696)] = 189;
            currentUrl[Assistant.DetachQueue(32566)] = 190;
            currentUrl[Assistant.DetachQueue(33456)] = 191;
            currentUrl[Assistant.DetachQueue(33401)] = 192;
            currentUrl[Assistant.DetachQueue(33414)] = 193;
            currentUrl[Assistant.DetachQueue(33480)] = 194;
            currentUrl[Assistant.DetachQueue(33437)] = 195;
            currentUrl[Assistant.DetachQueue(33469)] = 196;
            currentUrl[Assistant.DetachQueue(32513)] = 197;
            currentUrl[Assistant.DetachQueue(33493)] = 198;
            currentUrl[Assistant.DetachQueue(33565)] = 199;
            currentUrl[Assistant.DetachQueue(33510)] = 200;
            currentUrl[Assistant.DetachQueue(33523)] = 201;
            currentUrl[Assistant.DetachQueue(33546)] = 202;
            currentUrl[Assistant.DetachQueue(33633)] = 203;
            currentUrl[Assistant.DetachQueue(33578)] = 204;
            currentUrl[Assistant.DetachQueue(33591)] = 205;
            currentUrl[Assistant.DetachQueue(33614)] = 206;
            currentUrl[Assistant.DetachQueue(32866)] = 207;
            currentUrl[Assistant.DetachQueue(33646)] = 208;
            currentUrl[Assistant.DetachQueue(33714)] = 209;
            currentUrl[Assistant.DetachQueue(33659)] = 210;
            currentUrl[Assistant.DetachQueue(33672)] = 211;
            currentUrl[Assistant.DetachQueue(33727)] = 212;
            currentUrl[Assistant.DetachQueue(33695)] = 213;
            currentUrl[Assistant.DetachQueue(32728)] = 214;
            currentUrl[Assistant.DetachQueue(32548)] = 215;
            currentUrl[Assistant.DetachQueue(33808)] = 216;
            currentUrl[Assistant.DetachQueue(33753)] = 217;
            currentUrl[Assistant.DetachQueue(33766)] = 218;
            currentUrl[Assistant.DetachQueue(33789)] = 219;
            currentUrl[Assistant.DetachQueue(33821)] = 220;
            currentUrl[Assistant.DetachQueue(32773)] = 221;
            // 222 is the highest value stored. Code that turns a looked-up value into an array
            // index needs room for at least 223 slots.
            currentUrl[Assistant.DetachQueue(33834)] = 222;
        }

        /// <summary>
        /// Builds the filterID table. It uses the same DetachQueue codes in the same order with the
        /// same values as the currentUrl table, so the two tables end up with identical contents.
        /// </summary>
        private static void ReduceResource()
        {
            // As with currentUrl, a fresh Dictionary replaces the previous reference instead of
            // the old one being cleared. Readers that looked up filterID before this call keep the
            // earlier instance.
            filterID = new Dictionary<string, int>();
            // Assignment through the indexer overwrites duplicates here too. For any key that
            // appears more than once, the value from the lowest line in the method is the one
            // stored.
            filterID[Assistant.DetachQueue(30922)] = 0;
            filterID[Assistant.DetachQueue(30933)] = 1;
            filterID[Assistant.DetachQueue(30946)] = 2;
            filterID[Assistant.DetachQueue(30963)] = 3;
            filterID[Assistant.DetachQueue(30984)] = 4;
            filterID[Assistant.DetachQueue(30997)] = 5;
            filterID[Assistant.DetachQueue(31012)] = 6;
            filterID[Assistant.DetachQueue(31807)] = 7;
            filterID[Assistant.DetachQueue(31052)] = 8;
            filterID[Assistant.DetachQueue(31071)] = 9;
            filterID[Assistant.DetachQueue(31092)] = 10;
            filterID[Assistant.DetachQueue(31109)] = 11;
            filterID[Assistant.DetachQueue(31118)] = 12;
            // The code 31129 is overwritten later by the entry for 140, exactly as in currentUrl.
            filterID[Assistant.DetachQueue(31129)] = 13;
            filterID[Assistant.DetachQueue(31142)] = 14;
            filterID[Assistant.DetachQueue(31155)] = 15;
            filterID[Assistant.DetachQueue(31166)] = 16;
            filterID[Assistant.DetachQueue(31175)] = 17;
            filterID[Assistant.DetachQueue(31182)] = 18;
            filterID[Assistant.DetachQueue(31189)] = 19;
            filterID[Assistant.DetachQueue(31200)] = 20;
            filterID[Assistant.DetachQueue(31209)] = 21;
            filterID[Assistant.DetachQueue(31218)] = 22;
            filterID[Assistant.DetachQueue(31225)] = 23;
            filterID[Assistant.DetachQueue(31236)] = 24;
            filterID[Assistant.DetachQueue(31247)] = 25;
            filterID[Assistant.DetachQueue(31256)] = 26;
            filterID[Assistant.DetachQueue(31267)] = 27;
            filterID[Assistant.DetachQueue(31286)] = 28;
            filterID[Assistant.DetachQueue(31295)] = 29;
            filterID[Assistant.DetachQueue(31306)] = 30;
            filterID[Assistant.DetachQueue(31321)] = 31;
            filterID[Assistant.DetachQueue(31338)] = 32;
            filterID[Assistant.DetachQueue(31343)] = 33;
            filterID[Assistant.DetachQueue(31346)] = 34;
            filterID[Assistant.DetachQueue(31349)] = 35;
            filterID[Assistant.DetachQueue(31352)] = 36;
            filterID[Assistant.DetachQueue(31355)] = 37;
            filterID[Assistant.DetachQueue(31358)] = 38;
            filterID[Assistant.DetachQueue(31361)] = 39;
            filterID[Assistant.DetachQueue(166)] = 40;
            filterID[Assistant.DetachQueue(31364)] = 41;
            filterID[Assistant.DetachQueue(31367)] = 42;
            filterID[Assistant.DetachQueue(31370)] = 43;
            filterID[Assistant.DetachQueue(31373)] = 44;
            filterID[Assistant.DetachQueue(31376)] = 45;
            filterID[Assistant.DetachQueue(31379)] = 46;
            filterID[Assistant.DetachQueue(31382)] = 47;
            filterID[Assistant.DetachQueue(31385)] = 48;
            filterID[Assistant.DetachQueue(31388)] = 49;
            filterID[Assistant.DetachQueue(31391)] = 50;
            filterID[Assistant.DetachQueue(31394)] = 51;
            filterID[Assistant.DetachQueue(31397)] = 52;
            filterID[Assistant.DetachQueue(31400)] = 53;
            filterID[Assistant.DetachQueue(163)] = 54;
            filterID[Assistant.DetachQueue(31403)] = 55;
            filterID[Assistant.DetachQueue(31406)] = 56;
            filterID[Assistant.DetachQueue(31409)] = 57;
            filterID[Assistant.DetachQueue(31412)] = 58;
            filterID[Assistant.DetachQueue(31415)] = 59;
            filterID[Assistant.DetachQueue(31438)] = 60;
            filterID[Assistant.DetachQueue(31457)] = 61;
            filterID[Assistant.DetachQueue(31482)] = 62;
            filterID[Assistant.DetachQueue(31505)] = 63;
            filterID[Assistant.DetachQueue(32229)] = 64;
            filterID[Assistant.DetachQueue(31545)] = 65;
            filterID[Assistant.DetachQueue(31548)] = 66;
            filterID[Assistant.DetachQueue(31551)] = 67;
            filterID[Assistant.DetachQueue(31554)] = 68;
            filterID[Assistant.DetachQueue(31557)] = 69;
            filterID[Assistant.DetachQueue(31560)] = 70;
            filterID[Assistant.DetachQueue(31563)] = 71;
            filterID[Assistant.DetachQueue(31566)] = 72;
            filterID[Assistant.DetachQueue(31569)] = 73;
            filterID[Assistant.DetachQueue(31572)] = 74;
            filterID[Assistant.DetachQueue(31575)] = 75;
            filterID[Assistant.DetachQueue(31578)] = 76;
            filterID[Assistant.DetachQueue(31581)] = 77;
            filterID[Assistant.DetachQueue(31584)] = 78;
            filterID[Assistant.DetachQueue(31587)] = 79;
            filterID[Assistant.DetachQueue(31590)] = 80;
            filterID[Assistant.DetachQueue(31593)] = 81;
            filterID[Assistant.DetachQueue(31596)] = 82;
            filterID[Assistant.DetachQueue(31599)] = 83;
            filterID[Assistant.DetachQueue(31602)] = 84;
            filterID[Assistant.DetachQueue(31605)] = 85;
            filterID[Assistant.DetachQueue(31608)] = 86;
            filterID[Assistant.DetachQueue(31611)] = 87;
            filterID[Assistant.DetachQueue(31614)] = 88;
            filterID[Assistant.DetachQueue(31617)] = 89;
            filterID[Assistant.DetachQueue(31620)] = 90;
            filterID[Assistant.DetachQueue(31623)] = 91;
            filterID[Assistant.DetachQueue(31642)] = 92;
            filterID[Assistant.DetachQueue(31649)] = 93;
            filterID[Assistant.DetachQueue(31670)] = 94;
            // The code 32041 repeats here as well. Its key ends up mapped to 125, the last value
            // written for it in this method.
            filterID[Assistant.DetachQueue(32041)] = 95;
            filterID[Assistant.DetachQueue(38015)] = 96;
            filterID[Assistant.DetachQueue(32041)] = 97;
            filterID[Assistant.DetachQueue(32054)] = 98;
            filterID[Assistant.DetachQueue(31762)] = 99;
            filterID[Assistant.DetachQueue(32083)] = 100;
            filterID[Assistant.DetachQueue(32164)] = 101;
            filterID[Assistant.DetachQueue(31961)] = 102;
            filterID[Assistant.DetachQueue(31974)] = 103;
            filterID[Assistant.DetachQueue(32251)] = 104;
            filterID[Assistant.DetachQueue(32181)] = 105;
            filterID[Assistant.DetachQueue(33275)] = 106;
            filterID[Assistant.DetachQueue(31882)] = 107;
            filterID[Assistant.DetachQueue(32483)] = 108;
            filterID[Assistant.DetachQueue(32041)] = 109;
            filterID[Assistant.DetachQueue(33388)] = 110;
            filterID[Assistant.DetachQueue(32041)] = 111;
            filterID[Assistant.DetachQueue(32041)] = 112;
            filterID[Assistant.DetachQueue(31526)] = 113;
            filterID[Assistant.DetachQueue(31031)] = 114;
            filterID[Assistant.DetachQueue(31830)] = 115;
            filterID[Assistant.DetachQueue(32108)] = 116;
            filterID[Assistant.DetachQueue(32041)] = 117;
            filterID[Assistant.DetachQueue(31948)] = 118;
            filterID[Assistant.DetachQueue(32416)] = 119;
            filterID[Assistant.DetachQueue(32272)] = 120;
            filterID[Assistant.DetachQueue(32636)] = 121;
            filterID[Assistant.DetachQueue(33740)] = 122;
            filterID[Assistant.DetachQueue(31909)] = 123;
            filterID[Assistant.DetachQueue(32561)] = 124;
            filterID[Assistant.DetachQueue(32041)] = 125;
            filterID[Assistant.DetachQueue(33853)] = 126;
            filterID[Assistant.DetachQueue(33369)] = 127;
            filterID[Assistant.DetachQueue(31691)] = 128;
            filterID[Assistant.DetachQueue(31712)] = 129;
            filterID[Assistant.DetachQueue(31721)] = 130;
            filterID[Assistant.DetachQueue(31790)] = 131;
            filterID[Assistant.DetachQueue(31755)] = 132;
            filterID[Assistant.DetachQueue(32741)] = 133;
            filterID[Assistant.DetachQueue(31775)] = 134;
            filterID[Assistant.DetachQueue(32326)] = 135;
            filterID[Assistant.DetachQueue(32917)] = 136;
            filterID[Assistant.DetachQueue(32434)] = 137;
            filterID[Assistant.DetachQueue(31855)] = 138;
            filterID[Assistant.DetachQueue(32610)] = 139;
            // This is the final write for the 31129 key in this table, so lookups return 140.
            filterID[Assistant.DetachQueue(31129)] = 140;
            filterID[Assistant.DetachQueue(32834)] = 141;
            filterID[Assistant.DetachQueue(32283)] = 142;
            filterID[Assistant.DetachQueue(32760)] = 143;
            filterID[Assistant.DetachQueue(32677)] = 144;
            filterID[Assistant.DetachQueue(32811)] = 145;
            filterID[Assistant.DetachQueue(32890)] = 146;
            filterID[Assistant.DetachQueue(32240)] = 147;
            filterID[Assistant.DetachQueue(32631)] = 148;
            filterID[Assistant.DetachQueue(32022)] = 149;
            filterID[Assistant.DetachQueue(31993)] = 150;
            filterID[Assistant.DetachQueue(32352)] = 151;
            filterID[Assistant.DetachQueue(32587)] = 152;
            filterID[Assistant.DetachQueue(32488)] = 153;
            filterID[Assistant.DetachQueue(32135)] = 154;
            filterID[Assistant.DetachQueue(32707)] = 155;
            filterID[Assistant.DetachQueue(32662)] = 156;
            filterID[Assistant.DetachQueue(32784)] = 157;
            filterID[Assistant.DetachQueue(32204)] = 158;
            filterID[Assistant.DetachQueue(32991)] = 159;
            filterID[Assistant.DetachQueue(32936)] = 160;
            filterID[Assistant.DetachQueue(32949)] = 161;
            filterID[Assistant.DetachQueue(33015)] = 162;
            filterID[Assistant.DetachQueue(32972)] = 163;
            filterID[Assistant.DetachQueue(33004)] = 164;
            filterID[Assistant.DetachQueue(32429)] = 165;
            filterID[Assistant.DetachQueue(33028)] = 166;
            filterID[Assistant.DetachQueue(33100)] = 167;
            filterID[Assistant.DetachQueue(33045)] = 168;
            filterID[Assistant.DetachQueue(33058)] = 169;
            filterID[Assistant.DetachQueue(33081)] = 170;
            filterID[Assistant.DetachQueue(33168)] = 171;
            filterID[Assistant.DetachQueue(33113)] = 172;
            filterID[Assistant.DetachQueue(33126)] = 173;
            filterID[Assistant.DetachQueue(33149)] = 174;
            filterID[Assistant.DetachQueue(32655)] = 175;
            filterID[Assistant.DetachQueue(33181)] = 176;
            filterID[Assistant.DetachQueue(33249)] = 177;
            filterID[Assistant.DetachQueue(33194)] = 178;
            filterID[Assistant.DetachQueue(33207)] = 179;
            filterID[Assistant.DetachQueue(33262)] = 180;
            filterID[Assistant.DetachQueue(33230)] = 181;
            filterID[Assistant.DetachQueue(32873)] = 182;
            filterID[Assistant.DetachQueue(32470)] = 183;
            filterID[Assistant.DetachQueue(33343)] = 184;
            filterID[Assistant.DetachQueue(33288)] = 185;
            filterID[Assistant.DetachQueue(33301)] = 186;
            filterID[Assistant.DetachQueue(33324)] = 187;
            filterID[Assistant.DetachQueue(33356)] = 188;
            filterID[Assistant.DetachQueue(32696)] = 189;
            filterID[Assistant.DetachQueue(32566)] = 190;
            filterID[Assistant.DetachQueue(33456)] = 191;
            filterID[Assistant.DetachQueue(33401)] = 192;
            filterID[Assistant.DetachQueue(33414)] = 193;
            filterID[Assistant.DetachQueue(33480)] = 194;
            filterID[Assistant.DetachQueue(33437)] = 195;
            filterID[Assistant.DetachQueue(33469)] = 196;
            filterID[Assistant.DetachQueue(32513)] = 197;
            filterID[Assistant.DetachQueue(33493)] = 198;
            filterID[Assistant.DetachQueue(33565)] = 199;
            filterID[Assistant.DetachQueue(33510)] = 200;
            filterID[Assistant.DetachQueue(33523)] = 201;
            filterID[Assistant.DetachQueue(33546)] = 202;
            filterID[Assistant.DetachQueue(33633)] = 203;
            filterID[Assistant.DetachQueue(33578)] = 204;
            filterID[Assistant.DetachQueue(33591)] = 205;
            filterID[Assistant.DetachQueue(33614)] = 206;
            filterID[Assistant.DetachQueue(32866)] = 207;
            filterID[Assistant.DetachQueue(33646)] = 208;
            filterID[Assistant.DetachQueue(33714)] = 209;
            filterID[Assistant.DetachQueue(33659)] = 210;
            filterID[Assistant.DetachQueue(33672)] = 211;
            filterID[Assistant.DetachQueue(33727)] = 212;
            filterID[Assistant.DetachQueue(33695)] = 213;
            filterID[Assistant.DetachQueue(32728)] = 214;
            filterID[Assistant.DetachQueue(32548)] = 215;
            filterID[Assistant.DetachQueue(33808)] = 216;
            filterID[Assistant.DetachQueue(33753)] = 217;
            filterID[Assistant.DetachQueue(33766)] = 218;
            filterID[Assistant.DetachQueue(33789)] = 219;
            filterID[Assistant.DetachQueue(33821)] = 220;
            filterID[Assistant.DetachQueue(32773)] = 221;
            // The highest value is 222, which matches the last entry of currentUrl. Both tables
            // cover the same value range, with the same values left unreachable.
            filterID[Assistant.DetachQueue(33834)] = 222;
        }
        #endregion Private Methods
    }
}
