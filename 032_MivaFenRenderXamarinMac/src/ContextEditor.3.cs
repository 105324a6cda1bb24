/*
 * Builds a lookup from strings to small integer codes. SaveVector points the static keywordsToken
 * field at a fresh Dictionary<string, int>, then fills it with 223 assignments. Each key comes
 * from AssemblyDesigner.QuoteXmlFile called with a numeric argument, and each value is one more
 * than the line before, running from 0 to 222. The text of the keys is not written here, so what
 * each code stands for depends entirely on what QuoteXmlFile returns. A reader of keywordsToken
 * sees this map only after SaveVector has run.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class ContextEditor : DockingPaneAttribute
    {
        /// <summary>
        /// Static and parameterless, so it works only on class-level state, and its result is the
        /// new contents of keywordsToken rather than a return value. Calling it again repeats the
        /// same 223 calls from scratch. A caller that kept a reference to the earlier dictionary
        /// still holds that old object, because the field is pointed at a new instance instead of
        /// being cleared.
        /// </summary>
        private static void SaveVector()
        {
            // A dictionary built without a comparer argument uses the default string equality,
            // which is ordinal and case-sensitive. Two keys that differ only in letter case
            // therefore become separate entries. Starting from an empty map also means no entry
            // from an earlier call carries over into this one.
            keywordsToken = new Dictionary<string, int>();
            // Every entry is stored through the indexer rather than Add. When a key is already
            // present, its value is overwritten instead of an exception being thrown, so for a
            // repeated key the lower line in this list decides the final code. A null key from
            // QuoteXmlFile would make the indexer throw ArgumentNullException, leaving the map
            // filled only up to that line.
            keywordsToken[AssemblyDesigner.QuoteXmlFile(30922)] = 0;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(30933)] = 1;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(30946)] = 2;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(30963)] = 3;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(30984)] = 4;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(30997)] = 5;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31012)] = 6;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31807)] = 7;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31052)] = 8;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31071)] = 9;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31092)] = 10;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31109)] = 11;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31118)] = 12;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31129)] = 13;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31142)] = 14;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31155)] = 15;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31166)] = 16;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31175)] = 17;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31182)] = 18;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31189)] = 19;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31200)] = 20;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31209)] = 21;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31218)] = 22;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31225)] = 23;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31236)] = 24;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31247)] = 25;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31256)] = 26;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31267)] = 27;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31286)] = 28;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31295)] = 29;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31306)] = 30;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31321)] = 31;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31338)] = 32;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31343)] = 33;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31346)] = 34;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31349)] = 35;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31352)] = 36;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31355)] = 37;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31358)] = 38;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31361)] = 39;
            // The argument here is far smaller than its neighbours, but the value still follows
            // the running count: this key gets 40, between 39 above and 41 below. The code
            // assigned depends only on the line's place in the list, never on the size of the
            // argument.
            keywordsToken[AssemblyDesigner.QuoteXmlFile(166)] = 40;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31364)] = 41;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31367)] = 42;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31370)] = 43;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31373)] = 44;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31376)] = 45;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31379)] = 46;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31382)] = 47;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31385)] = 48;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31388)] = 49;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31391)] = 50;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31394)] = 51;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31397)] = 52;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31400)] = 53;
            // Another small argument inside the run; its key receives 54, again set by position
            // rather than by the argument.
            keywordsToken[AssemblyDesigner.QuoteXmlFile(163)] = 54;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31403)] = 55;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31406)] = 56;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31409)] = 57;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31412)] = 58;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31415)] = 59;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31438)] = 60;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31457)] = 61;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31482)] = 62;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31505)] = 63;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32229)] = 64;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31545)] = 65;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31548)] = 66;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31551)] = 67;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31554)] = 68;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31557)] = 69;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31560)] = 70;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31563)] = 71;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31566)] = 72;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31569)] = 73;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31572)] = 74;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31575)] = 75;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31578)] = 76;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31581)] = 77;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31584)] = 78;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31587)] = 79;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31590)] = 80;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31593)] = 81;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31596)] = 82;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31599)] = 83;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31602)] = 84;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31605)] = 85;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31608)] = 86;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31611)] = 87;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31614)] = 88;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31617)] = 89;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31620)] = 90;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31623)] = 91;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31642)] = 92;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31649)] = 93;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31670)] = 94;
            // The argument 32041 is used here with value 95 and appears again for 97, 109, 111,
            // 112, 117 and 125. If QuoteXmlFile returns the same string each time, each later line
            // replaces the earlier value. That key then ends at 125, and none of the values 95,
            // 97, 109, 111, 112 or 117 remains in the map, since each is assigned only on its own
            // line.
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32041)] = 95;
            // From here the arguments jump around instead of rising, while the values keep
            // counting up by one. The values are literals, so inserting or removing a line
            // renumbers nothing else. Keeping the run from 0 to 222 free of gaps or repeats means
            // adjusting the following literals by hand.
            keywordsToken[AssemblyDesigner.QuoteXmlFile(38015)] = 96;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32041)] = 97;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32054)] = 98;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31762)] = 99;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32083)] = 100;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32164)] = 101;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31961)] = 102;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31974)] = 103;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32251)] = 104;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32181)] = 105;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33275)] = 106;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31882)] = 107;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32483)] = 108;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32041)] = 109;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33388)] = 110;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32041)] = 111;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32041)] = 112;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31526)] = 113;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31031)] = 114;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31830)] = 115;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32108)] = 116;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32041)] = 117;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31948)] = 118;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32416)] = 119;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32272)] = 120;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32636)] = 121;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33740)] = 122;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31909)] = 123;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32561)] = 124;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32041)] = 125;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33853)] = 126;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33369)] = 127;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31691)] = 128;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31712)] = 129;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31721)] = 130;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31790)] = 131;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31755)] = 132;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32741)] = 133;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31775)] = 134;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32326)] = 135;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32917)] = 136;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32434)] = 137;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31855)] = 138;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32610)] = 139;
            // 31129 was already used for value 13. If it yields the same string again, this
            // assignment moves that key from 13 to 140. No entry keeps 13 afterwards, because 13
            // is assigned only on that earlier line.
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31129)] = 140;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32834)] = 141;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32283)] = 142;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32760)] = 143;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32677)] = 144;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32811)] = 145;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32890)] = 146;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32240)] = 147;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32631)] = 148;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32022)] = 149;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(31993)] = 150;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32352)] = 151;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32587)] = 152;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32488)] = 153;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32135)] = 154;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32707)] = 155;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32662)] = 156;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32784)] = 157;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32204)] = 158;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32991)] = 159;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32936)] = 160;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32949)] = 161;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33015)] = 162;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32972)] = 163;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33004)] = 164;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32429)] = 165;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33028)] = 166;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33100)] = 167;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33045)] = 168;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33058)] = 169;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33081)] = 170;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33168)] = 171;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33113)] = 172;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33126)] = 173;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33149)] = 174;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32655)] = 175;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33181)] = 176;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33249)] = 177;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33194)] = 178;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33207)] = 179;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33262)] = 180;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33230)] = 181;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32873)] = 182;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32470)] = 183;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33343)] = 184;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33288)] = 185;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33301)] = 186;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33324)] = 187;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33356)] = 188;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32696)] = 189;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32566)] = 190;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33456)] = 191;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33401)] = 192;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33414)] = 193;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33480)] = 194;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33437)] = 195;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33469)] = 196;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32513)] = 197;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33493)] = 198;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33565)] = 199;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33510)] = 200;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33523)] = 201;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33546)] = 202;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33633)] = 203;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33578)] = 204;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33591)] = 205;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33614)] = 206;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32866)] = 207;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33646)] = 208;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33714)] = 209;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33659)] = 210;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33672)] = 211;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33727)] = 212;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33695)] = 213;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32728)] = 214;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32548)] = 215;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33808)] = 216;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33753)] = 217;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33766)] = 218;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33789)] = 219;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33821)] = 220;
            keywordsToken[AssemblyDesigner.QuoteXmlFile(32773)] = 221;
            // This last assignment gives 222, so the largest code is 222 and the map holds at most
            // 223 entries. When repeated arguments yield equal strings, they collapse to single
            // keys. For example, 32041 used seven times removes 6 entries and 31129 used twice
            // removes 1, giving 223 - 6 - 1 = 216, provided no other calls return matching
            // strings.
            keywordsToken[AssemblyDesigner.QuoteXmlFile(33834)] = 222;
	    }

    }
}
