using System;
using System.Collections.Generic;
using System.IO;
#if (__ANDROID__)
using Android.Content;
using Android.Graphics;
using Stream = System.IO.Stream;
using Uri = System.Uri;
#elif __IOS__
using UIKit;
using Foundation;
using CoreGraphics;
using StringComparison = System.StringComparison;
using String = Foundation.NSString;
using Math = System.Math;
#elif WINDOWS_UWP
using Windows.UI;
#else
#endif

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Specifies multiple settings and operations that are used to customize control behavior according to target platform.
    /// </summary>
    internal class NetworkFactory : ControlSettings
    {
        /// <summary>
        /// Engages a name and its key value.
        /// </summary>
        private static Dictionary<string, int> namesHeader;

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkFactory" /> class.
        /// </summary>
        internal NetworkFactory()
        {
            keywordsInstance = 2048;
            RegisterPackage = 256;
        }


        /// <summary>
        /// Initializes the names table.
        /// </summary>
        private static void FormatQueue()
        {
            namesHeader = new Dictionary<string, int>();
            namesHeader[OutlineStack.UpdateCondition(30922)] = 0;
            namesHeader[OutlineStack.UpdateCondition(30933)] = 1;
            namesHeader[OutlineStack.UpdateCondition(30946)] = 2;
            namesHeader[OutlineStack.UpdateCondition(30963)] = 3;
            namesHeader[OutlineStack.UpdateCondition(30984)] = 4;
            namesHeader[OutlineStack.UpdateCondition(30997)] = 5;
            namesHeader[OutlineStack.UpdateCondition(31012)] = 6;
            namesHeader[OutlineStack.UpdateCondition(31807)] = 7;
            namesHeader[OutlineStack.UpdateCondition(31052)] = 8;
            namesHeader[OutlineStack.UpdateCondition(31071)] = 9;
            namesHeader[OutlineStack.UpdateCondition(31092)] = 10;
            namesHeader[OutlineStack.UpdateCondition(31109)] = 11;
            namesHeader[OutlineStack.UpdateCondition(31118)] = 12;
            namesHeader[OutlineStack.UpdateCondition(31129)] = 13;
            namesHeader[OutlineStack.UpdateCondition(31142)] = 14;
            namesHeader[OutlineStack.UpdateCondition(31155)] = 15;
            namesHeader[OutlineStack.UpdateCondition(31166)] = 16;
            namesHeader[OutlineStack.UpdateCondition(31175)] = 17;
            namesHeader[OutlineStack.UpdateCondition(31182)] = 18;
            namesHeader[OutlineStack.UpdateCondition(31189)] = 19;
            namesHeader[OutlineStack.UpdateCondition(31200)] = 20;
            namesHeader[OutlineStack.UpdateCondition(31209)] = 21;
            namesHeader[OutlineStack.UpdateCondition(31218)] = 22;
            namesHeader[OutlineStack.UpdateCondition(31225)] = 23;
            namesHeader[OutlineStack.UpdateCondition(31236)] = 24;
            namesHeader[OutlineStack.UpdateCondition(31247)] = 25;
            namesHeader[OutlineStack.UpdateCondition(31256)] = 26;
            namesHeader[OutlineStack.UpdateCondition(31267)] = 27;
            namesHeader[OutlineStack.UpdateCondition(31286)] = 28;
            namesHeader[OutlineStack.UpdateCondition(31295)] = 29;
            namesHeader[OutlineStack.UpdateCondition(31306)] = 30;
            namesHeader[OutlineStack.UpdateCondition(31321)] = 31;
            namesHeader[OutlineStack.UpdateCondition(31338)] = 32;
            namesHeader[OutlineStack.UpdateCondition(31343)] = 33;
            namesHeader[OutlineStack.UpdateCondition(31346)] = 34;
            namesHeader[OutlineStack.UpdateCondition(31349)] = 35;
            namesHeader[OutlineStack.UpdateCondition(31352)] = 36;
            namesHeader[OutlineStack.UpdateCondition(31355)] = 37;
            namesHeader[OutlineStack.UpdateCondition(31358)] = 38;
            namesHeader[OutlineStack.UpdateCondition(31361)] = 39;
            namesHeader[OutlineStack.UpdateCondition(166)] = 40;
            namesHeader[OutlineStack.UpdateCondition(31364)] = 41;
            namesHeader[OutlineStack.UpdateCondition(31367)] = 42;
            namesHeader[OutlineStack.UpdateCondition(31370)] = 43;
            namesHeader[OutlineStack.UpdateCondition(31373)] = 44;
            namesHeader[OutlineStack.UpdateCondition(31376)] = 45;
            namesHeader[OutlineStack.UpdateCondition(31379)] = 46;
            namesHeader[OutlineStack.UpdateCondition(31382)] = 47;
            namesHeader[OutlineStack.UpdateCondition(31385)] = 48;
            namesHeader[OutlineStack.UpdateCondition(31388)] = 49;
            namesHeader[OutlineStack.UpdateCondition(31391)] = 50;
            namesHeader[OutlineStack.UpdateCondition(31394)] = 51;
            namesHeader[OutlineStack.UpdateCondition(31397)] = 52;
            namesHeader[OutlineStack.UpdateCondition(31400)] = 53;
            namesHeader[OutlineStack.UpdateCondition(163)] = 54;
            namesHeader[OutlineStack.UpdateCondition(31403)] = 55;
            namesHeader[OutlineStack.UpdateCondition(31406)] = 56;
            namesHeader[OutlineStack.UpdateCondition(31409)] = 57;
            namesHeader[OutlineStack.UpdateCondition(31412)] = 58;
            namesHeader[OutlineStack.UpdateCondition(31415)] = 59;
            namesHeader[OutlineStack.UpdateCondition(31438)] = 60;
            namesHeader[OutlineStack.UpdateCondition(31457)] = 61;
            namesHeader[OutlineStack.UpdateCondition(31482)] = 62;
            namesHeader[OutlineStack.UpdateCondition(31505)] = 63;
            namesHeader[OutlineStack.UpdateCondition(32229)] = 64;
            namesHeader[OutlineStack.UpdateCondition(31545)] = 65;
            namesHeader[OutlineStack.UpdateCondition(31548)] = 66;
            namesHeader[OutlineStack.UpdateCondition(31551)] = 67;
            namesHeader[OutlineStack.UpdateCondition(31554)] = 68;
            namesHeader[OutlineStack.UpdateCondition(31557)] = 69;
            namesHeader[OutlineStack.UpdateCondition(31560)] = 70;
            namesHeader[OutlineStack.UpdateCondition(31563)] = 71;
            namesHeader[OutlineStack.UpdateCondition(31566)] = 72;
            namesHeader[OutlineStack.UpdateCondition(31569)] = 73;
            namesHeader[OutlineStack.UpdateCondition(31572)] = 74;
            namesHeader[OutlineStack.UpdateCondition(31575)] = 75;
            namesHeader[OutlineStack.UpdateCondition(31578)] = 76;
            namesHeader[OutlineStack.UpdateCondition(31581)] = 77;
            namesHeader[OutlineStack.UpdateCondition(31584)] = 78;
            namesHeader[OutlineStack.UpdateCondition(31587)] = 79;
            namesHeader[OutlineStack.UpdateCondition(31590)] = 80;
            namesHeader[OutlineStack.UpdateCondition(31593)] = 81;
            namesHeader[OutlineStack.UpdateCondition(31596)] = 82;
            namesHeader[OutlineStack.UpdateCondition(31599)] = 83;
            namesHeader[OutlineStack.UpdateCondition(31602)] = 84;
            namesHeader[OutlineStack.UpdateCondition(31605)] = 85;
            namesHeader[OutlineStack.UpdateCondition(31608)] = 86;
            namesHeader[OutlineStack.UpdateCondition(31611)] = 87;
            namesHeader[OutlineStack.UpdateCondition(31614)] = 88;
            namesHeader[OutlineStack.UpdateCondition(31617)] = 89;
            namesHeader[OutlineStack.UpdateCondition(31620)] = 90;
            namesHeader[OutlineStack.UpdateCondition(31623)] = 91;
            namesHeader[OutlineStack.UpdateCondition(31642)] = 92;
            namesHeader[OutlineStack.UpdateCondition(31649)] = 93;
            namesHeader[OutlineStack.UpdateCondition(31670)] = 94;
            namesHeader[OutlineStack.UpdateCondition(32041)] = 95;
            namesHeader[OutlineStack.UpdateCondition(38015)] = 96;
            namesHeader[OutlineStack.UpdateCondition(32041)] = 97;
            namesHeader[OutlineStack.UpdateCondition(32054)] = 98;
            namesHeader[OutlineStack.UpdateCondition(31762)] = 99;
            namesHeader[OutlineStack.UpdateCondition(32083)] = 100;
            namesHeader[OutlineStack.UpdateCondition(32164)] = 101;
            namesHeader[OutlineStack.UpdateCondition(31961)] = 102;
            namesHeader[OutlineStack.UpdateCondition(31974)] = 103;
            namesHeader[OutlineStack.UpdateCondition(32251)] = 104;
            namesHeader[OutlineStack.UpdateCondition(32181)] = 105;
            namesHeader[OutlineStack.UpdateCondition(33275)] = 106;
            namesHeader[OutlineStack.UpdateCondition(31882)] = 107;
            namesHeader[OutlineStack.UpdateCondition(32483)] = 108;
            namesHeader[OutlineStack.UpdateCondition(32041)] = 109;
            namesHeader[OutlineStack.UpdateCondition(33388)] = 110;
            namesHeader[OutlineStack.UpdateCondition(32041)] = 111;
            namesHeader[OutlineStack.UpdateCondition(32041)] = 112;
            namesHeader[OutlineStack.UpdateCondition(31526)] = 113;
            namesHeader[OutlineStack.UpdateCondition(31031)] = 114;
            namesHeader[OutlineStack.UpdateCondition(31830)] = 115;
            namesHeader[OutlineStack.UpdateCondition(32108)] = 116;
            namesHeader[OutlineStack.UpdateCondition(32041)] = 117;
            namesHeader[OutlineStack.UpdateCondition(31948)] = 118;
            namesHeader[OutlineStack.UpdateCondition(32416)] = 119;
            namesHeader[OutlineStack.UpdateCondition(32272)] = 120;
            namesHeader[OutlineStack.UpdateCondition(32636)] = 121;
            namesHeader[OutlineStack.UpdateCondition(33740)] = 122;
            namesHeader[OutlineStack.UpdateCondition(31909)] = 123;
            namesHeader[OutlineStack.UpdateCondition(32561)] = 124;
            namesHeader[OutlineStack.UpdateCondition(32041)] = 125;
            namesHeader[OutlineStack.UpdateCondition(33853)] = 126;
            namesHeader[OutlineStack.UpdateCondition(33369)] = 127;
            namesHeader[OutlineStack.UpdateCondition(31691)] = 128;
            namesHeader[OutlineStack.UpdateCondition(31712)] = 129;
            namesHeader[OutlineStack.UpdateCondition(31721)] = 130;
            namesHeader[OutlineStack.UpdateCondition(31790)] = 131;
            namesHeader[OutlineStack.UpdateCondition(31755)] = 132;
            namesHeader[OutlineStack.UpdateCondition(32741)] = 133;
            namesHeader[OutlineStack.UpdateCondition(31775)] = 134;
            namesHeader[OutlineStack.UpdateCondition(32326)] = 135;
            namesHeader[OutlineStack.UpdateCondition(32917)] = 136;
            namesHeader[OutlineStack.UpdateCondition(32434)] = 137;
            namesHeader[OutlineStack.UpdateCondition(31855)] = 138;
            namesHeader[OutlineStack.UpdateCondition(32610)] = 139;
            namesHeader[OutlineStack.UpdateCondition(31129)] = 140;
            namesHeader[OutlineStack.UpdateCondition(32834)] = 141;
            namesHeader[OutlineStack.UpdateCondition(32283)] = 142;
            namesHeader[OutlineStack.UpdateCondition(32760)] = 143;
            namesHeader[OutlineStack.UpdateCondition(32677)] = 144;
            namesHeader[OutlineStack.UpdateCondition(32811)] = 145;
            namesHeader[OutlineStack.UpdateCondition(32890)] = 146;
            namesHeader[OutlineStack.UpdateCondition(32240)] = 147;
            namesHeader[OutlineStack.UpdateCondition(32631)] = 148;
            namesHeader[OutlineStack.UpdateCondition(32022)] = 149;
            namesHeader[OutlineStack.UpdateCondition(31993)] = 150;
            namesHeader[OutlineStack.UpdateCondition(32352)] = 151;
            namesHeader[OutlineStack.UpdateCondition(32587)] = 152;
            namesHeader[OutlineStack.UpdateCondition(32488)] = 153;
            namesHeader[OutlineStack.UpdateCondition(32135)] = 154;
            namesHeader[OutlineStack.UpdateCondition(32707)] = 155;
            namesHeader[OutlineStack.UpdateCondition(32662)] = 156;
            namesHeader[OutlineStack.UpdateCondition(32784)] = 157;
            namesHeader[OutlineStack.UpdateCondition(32204)] = 158;
            namesHeader[OutlineStack.UpdateCondition(32991)] = 159;
            namesHeader[OutlineStack.UpdateCondition(32936)] = 160;
            namesHeader[OutlineStack.UpdateCondition(32949)] = 161;
            namesHeader[OutlineStack.UpdateCondition(33015)] = 162;
            namesHeader[OutlineStack.UpdateCondition(32972)] = 163;
            namesHeader[OutlineStack.UpdateCondition(33004)] = 164;
            namesHeader[OutlineStack.UpdateCondition(32429)] = 165;
            namesHeader[OutlineStack.UpdateCondition(33028)] = 166;
            namesHeader[OutlineStack.UpdateCondition(33100)] = 167;
            namesHeader[OutlineStack.UpdateCondition(33045)] = 168;
            namesHeader[OutlineStack.UpdateCondition(33058)] = 169;
            namesHeader[OutlineStack.UpdateCondition(33081)] = 170;
            namesHeader[OutlineStack.UpdateCondition(33168)] = 171;
            namesHeader[OutlineStack.UpdateCondition(33113)] = 172;
            namesHeader[OutlineStack.UpdateCondition(33126)] = 173;
            namesHeader[OutlineStack.UpdateCondition(33149)] = 174;
            namesHeader[OutlineStack.UpdateCondition(32655)] = 175;
            namesHeader[OutlineStack.UpdateCondition(33181)] = 176;
            namesHeader[OutlineStack.UpdateCondition(33249)] = 177;
            namesHeader[OutlineStack.UpdateCondition(33194)] = 178;
            namesHeader[OutlineStack.UpdateCondition(33207)] = 179;
            namesHeader[OutlineStack.UpdateCondition(33262)] = 180;
            namesHeader[OutlineStack.UpdateCondition(33230)] = 181;
            namesHeader[OutlineStack.UpdateCondition(32873)] = 182;
            namesHeader[OutlineStack.UpdateCondition(32470)] = 183;
            namesHeader[OutlineStack.UpdateCondition(33343)] = 184;
            namesHeader[OutlineStack.UpdateCondition(33288)] = 185;
            namesHeader[OutlineStack.UpdateCondition(33301)] = 186;
            namesHeader[OutlineStack.UpdateCondition(33324)] = 187;
            namesHeader[OutlineStack.UpdateCondition(33356)] = 188;
            namesHeader[OutlineStack.UpdateCondition(32696)] = 189;
            namesHeader[OutlineStack.UpdateCondition(32566)] = 190;
            namesHeader[OutlineStack.UpdateCondition(33456)] = 191;
            namesHeader[OutlineStack.UpdateCondition(33401)] = 192;
            namesHeader[OutlineStack.UpdateCondition(33414)] = 193;
            namesHeader[OutlineStack.UpdateCondition(33480)] = 194;
            namesHeader[OutlineStack.UpdateCondition(33437)] = 195;
            namesHeader[OutlineStack.UpdateCondition(33469)] = 196;
            namesHeader[OutlineStack.UpdateCondition(32513)] = 197;
            namesHeader[OutlineStack.UpdateCondition(33493)] = 198;
            namesHeader[OutlineStack.UpdateCondition(33565)] = 199;
            namesHeader[OutlineStack.UpdateCondition(33510)] = 200;
            namesHeader[OutlineStack.UpdateCondition(33523)] = 201;
            namesHeader[OutlineStack.UpdateCondition(33546)] = 202;
            namesHeader[OutlineStack.UpdateCondition(33633)] = 203;
            namesHeader[OutlineStack.UpdateCondition(33578)] = 204;
            namesHeader[OutlineStack.UpdateCondition(33591)] = 205;
            namesHeader[OutlineStack.UpdateCondition(33614)] = 206;
            namesHeader[OutlineStack.UpdateCondition(32866)] = 207;
            namesHeader[OutlineStack.UpdateCondition(33646)] = 208;
            namesHeader[OutlineStack.UpdateCondition(33714)] = 209;
            namesHeader[OutlineStack.UpdateCondition(33659)] = 210;
            namesHeader[OutlineStack.UpdateCondition(33672)] = 211;
            namesHeader[OutlineStack.UpdateCondition(33727)] = 212;
            namesHeader[OutlineStack.UpdateCondition(33695)] = 213;
            namesHeader[OutlineStack.UpdateCondition(32728)] = 214;
            namesHeader[OutlineStack.UpdateCondition(32548)] = 215;
            namesHeader[OutlineStack.UpdateCondition(33808)] = 216;
            namesHeader[OutlineStack.UpdateCondition(33753)] = 217;
            namesHeader[OutlineStack.UpdateCondition(33766)] = 218;
            namesHeader[OutlineStack.UpdateCondition(33789)] = 219;
            namesHeader[OutlineStack.UpdateCondition(33821)] = 220;
            namesHeader[OutlineStack.UpdateCondition(32773)] = 221;
            namesHeader[OutlineStack.UpdateCondition(33834)] = 222;
        }
    }
}
