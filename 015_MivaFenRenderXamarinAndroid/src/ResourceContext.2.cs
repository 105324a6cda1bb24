/*
 * Adds to the ResourceContext partial class a constructor that gives two instance fields fixed
 * starting values, and a static routine that rebuilds the shared lastLock table. SearchConfig
 * creates a new Dictionary<string,int>, asks ClientSettings.UnregisterIcon for one string per
 * numeric argument, and pairs each string with a running index from 0 to 222 in the order the
 * lines appear. Because lastLock is static, every instance shares the mapping, and each call to
 * SearchConfig replaces the whole table. The constructor and SearchConfig do not touch each
 * other's state, so they can run in either order.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Android.App;
    using Android.Content;
    using Android.Content.PM;
    using Android.Graphics;
    using Android.OS;
    using Android.Print;
    using Android.Runtime;
    using Android.Text;
    using Android.Util;
    using Android.Views;
    using Android.Widget;
    using Java.Lang;
    using Stream = System.IO.Stream;
    using Uri = Android.Net.Uri;

    internal partial class ResourceContext : QueueCollection
    {
        /// <summary>
        /// Parameterless constructor that only sets two fields; the QueueCollection base
        /// constructor runs before this body, so any base-class setup is already done when these
        /// assignments happen.
        /// </summary>
        internal ResourceContext()
            {
                // Every new instance starts with fontDisposed at 2048; the constructor takes no
                // argument that could change it, so other values must come from later assignments.
                this.fontDisposed = 2048;
                // AttachProcess starts at 256 on every instance; like fontDisposed it is a plain
                // assignment that later code can overwrite.
                this.AttachProcess = 256;
            }

        /// <summary>
        /// Static and parameterless, so it needs no instance and works only on shared state. The
        /// new dictionary is stored in lastLock before the first entry is written, so lastLock
        /// holds the complete table only after this method has returned.
        /// </summary>
        static void SearchConfig()
        {
            // A fresh dictionary replaces any earlier one instead of being cleared, so a repeat
            // call drops the previous mapping and any entries other code added to it. The default
            // string comparer makes key matches ordinal and case-sensitive.
            lastLock = new Dictionary<string, int>();
            // Each line stores the string returned for one argument under the next index, so
            // UnregisterIcon(30922) maps to 0, UnregisterIcon(30933) to 1, and so on. The indexer
            // adds a missing key or overwrites an existing one. An equal string appearing twice
            // therefore never throws, as Add would, but a null string would throw
            // ArgumentNullException.
            lastLock[ClientSettings.UnregisterIcon(30922)] = 0;
            lastLock[ClientSettings.UnregisterIcon(30933)] = 1;
            lastLock[ClientSettings.UnregisterIcon(30946)] = 2;
            lastLock[ClientSettings.UnregisterIcon(30963)] = 3;
            lastLock[ClientSettings.UnregisterIcon(30984)] = 4;
            lastLock[ClientSettings.UnregisterIcon(30997)] = 5;
            lastLock[ClientSettings.UnregisterIcon(31012)] = 6;
            lastLock[ClientSettings.UnregisterIcon(31807)] = 7;
            lastLock[ClientSettings.UnregisterIcon(31052)] = 8;
            lastLock[ClientSettings.UnregisterIcon(31071)] = 9;
            lastLock[ClientSettings.UnregisterIcon(31092)] = 10;
            lastLock[ClientSettings.UnregisterIcon(31109)] = 11;
            lastLock[ClientSettings.UnregisterIcon(31118)] = 12;
            // Argument 31129 is passed again further down, paired with 140. If both calls return
            // equal strings, that later write replaces this 13, and a lookup of the key yields
            // 140.
            lastLock[ClientSettings.UnregisterIcon(31129)] = 13;
            lastLock[ClientSettings.UnregisterIcon(31142)] = 14;
            lastLock[ClientSettings.UnregisterIcon(31155)] = 15;
            lastLock[ClientSettings.UnregisterIcon(31166)] = 16;
            lastLock[ClientSettings.UnregisterIcon(31175)] = 17;
            lastLock[ClientSettings.UnregisterIcon(31182)] = 18;
            lastLock[ClientSettings.UnregisterIcon(31189)] = 19;
            lastLock[ClientSettings.UnregisterIcon(31200)] = 20;
            lastLock[ClientSettings.UnregisterIcon(31209)] = 21;
            lastLock[ClientSettings.UnregisterIcon(31218)] = 22;
            lastLock[ClientSettings.UnregisterIcon(31225)] = 23;
            lastLock[ClientSettings.UnregisterIcon(31236)] = 24;
            lastLock[ClientSettings.UnregisterIcon(31247)] = 25;
            lastLock[ClientSettings.UnregisterIcon(31256)] = 26;
            lastLock[ClientSettings.UnregisterIcon(31267)] = 27;
            lastLock[ClientSettings.UnregisterIcon(31286)] = 28;
            lastLock[ClientSettings.UnregisterIcon(31295)] = 29;
            lastLock[ClientSettings.UnregisterIcon(31306)] = 30;
            lastLock[ClientSettings.UnregisterIcon(31321)] = 31;
            lastLock[ClientSettings.UnregisterIcon(31338)] = 32;
            lastLock[ClientSettings.UnregisterIcon(31343)] = 33;
            lastLock[ClientSettings.UnregisterIcon(31346)] = 34;
            lastLock[ClientSettings.UnregisterIcon(31349)] = 35;
            lastLock[ClientSettings.UnregisterIcon(31352)] = 36;
            lastLock[ClientSettings.UnregisterIcon(31355)] = 37;
            lastLock[ClientSettings.UnregisterIcon(31358)] = 38;
            lastLock[ClientSettings.UnregisterIcon(31361)] = 39;
            lastLock[ClientSettings.UnregisterIcon(166)] = 40;
            lastLock[ClientSettings.UnregisterIcon(31364)] = 41;
            lastLock[ClientSettings.UnregisterIcon(31367)] = 42;
            lastLock[ClientSettings.UnregisterIcon(31370)] = 43;
            lastLock[ClientSettings.UnregisterIcon(31373)] = 44;
            lastLock[ClientSettings.UnregisterIcon(31376)] = 45;
            lastLock[ClientSettings.UnregisterIcon(31379)] = 46;
            lastLock[ClientSettings.UnregisterIcon(31382)] = 47;
            lastLock[ClientSettings.UnregisterIcon(31385)] = 48;
            lastLock[ClientSettings.UnregisterIcon(31388)] = 49;
            lastLock[ClientSettings.UnregisterIcon(31391)] = 50;
            lastLock[ClientSettings.UnregisterIcon(31394)] = 51;
            lastLock[ClientSettings.UnregisterIcon(31397)] = 52;
            lastLock[ClientSettings.UnregisterIcon(31400)] = 53;
            lastLock[ClientSettings.UnregisterIcon(163)] = 54;
            lastLock[ClientSettings.UnregisterIcon(31403)] = 55;
            lastLock[ClientSettings.UnregisterIcon(31406)] = 56;
            lastLock[ClientSettings.UnregisterIcon(31409)] = 57;
            lastLock[ClientSettings.UnregisterIcon(31412)] = 58;
            lastLock[ClientSettings.UnregisterIcon(31415)] = 59;
            lastLock[ClientSettings.UnregisterIcon(31438)] = 60;
            lastLock[ClientSettings.UnregisterIcon(31457)] = 61;
            lastLock[ClientSettings.UnregisterIcon(31482)] = 62;
            lastLock[ClientSettings.UnregisterIcon(31505)] = 63;
            // The stored values keep rising by one on every line even where the arguments jump
            // around. A value depends only on a line's position, so inserting or deleting a line
            // here shifts every later value by one.
            lastLock[ClientSettings.UnregisterIcon(32229)] = 64;
            lastLock[ClientSettings.UnregisterIcon(31545)] = 65;
            lastLock[ClientSettings.UnregisterIcon(31548)] = 66;
            lastLock[ClientSettings.UnregisterIcon(31551)] = 67;
            lastLock[ClientSettings.UnregisterIcon(31554)] = 68;
            lastLock[ClientSettings.UnregisterIcon(31557)] = 69;
            lastLock[ClientSettings.UnregisterIcon(31560)] = 70;
            lastLock[ClientSettings.UnregisterIcon(31563)] = 71;
            lastLock[ClientSettings.UnregisterIcon(31566)] = 72;
            lastLock[ClientSettings.UnregisterIcon(31569)] = 73;
            lastLock[ClientSettings.UnregisterIcon(31572)] = 74;
            lastLock[ClientSettings.UnregisterIcon(31575)] = 75;
            lastLock[ClientSettings.UnregisterIcon(31578)] = 76;
            lastLock[ClientSettings.UnregisterIcon(31581)] = 77;
            lastLock[ClientSettings.UnregisterIcon(31584)] = 78;
            lastLock[ClientSettings.UnregisterIcon(31587)] = 79;
            lastLock[ClientSettings.UnregisterIcon(31590)] = 80;
            lastLock[ClientSettings.UnregisterIcon(31593)] = 81;
            lastLock[ClientSettings.UnregisterIcon(31596)] = 82;
            lastLock[ClientSettings.UnregisterIcon(31599)] = 83;
            lastLock[ClientSettings.UnregisterIcon(31602)] = 84;
            lastLock[ClientSettings.UnregisterIcon(31605)] = 85;
            lastLock[ClientSettings.UnregisterIcon(31608)] = 86;
            lastLock[ClientSettings.UnregisterIcon(31611)] = 87;
            lastLock[ClientSettings.UnregisterIcon(31614)] = 88;
            lastLock[ClientSettings.UnregisterIcon(31617)] = 89;
            lastLock[ClientSettings.UnregisterIcon(31620)] = 90;
            lastLock[ClientSettings.UnregisterIcon(31623)] = 91;
            lastLock[ClientSettings.UnregisterIcon(31642)] = 92;
            lastLock[ClientSettings.UnregisterIcon(31649)] = 93;
            lastLock[ClientSettings.UnregisterIcon(31670)] = 94;
            // First of seven uses of argument 32041, paired here with 95 and later with 97, 109,
            // 111, 112, 117 and 125. If each call returns the same string, each write overwrites
            // the one before. Only 125 then remains under that key, and the other six values
            // cannot be reached by lookup.
            lastLock[ClientSettings.UnregisterIcon(32041)] = 95;
            lastLock[ClientSettings.UnregisterIcon(38015)] = 96;
            // Second use of 32041, now with 97. For equal strings it overwrites the 95 written two
            // lines above, and the 38015 entry between them is unaffected.
            lastLock[ClientSettings.UnregisterIcon(32041)] = 97;
            lastLock[ClientSettings.UnregisterIcon(32054)] = 98;
            lastLock[ClientSettings.UnregisterIcon(31762)] = 99;
            lastLock[ClientSettings.UnregisterIcon(32083)] = 100;
            lastLock[ClientSettings.UnregisterIcon(32164)] = 101;
            lastLock[ClientSettings.UnregisterIcon(31961)] = 102;
            lastLock[ClientSettings.UnregisterIcon(31974)] = 103;
            lastLock[ClientSettings.UnregisterIcon(32251)] = 104;
            lastLock[ClientSettings.UnregisterIcon(32181)] = 105;
            lastLock[ClientSettings.UnregisterIcon(33275)] = 106;
            lastLock[ClientSettings.UnregisterIcon(31882)] = 107;
            lastLock[ClientSettings.UnregisterIcon(32483)] = 108;
            // Third use of 32041, with 109; for equal strings the 97 stored earlier is replaced
            // here.
            lastLock[ClientSettings.UnregisterIcon(32041)] = 109;
            lastLock[ClientSettings.UnregisterIcon(33388)] = 110;
            lastLock[ClientSettings.UnregisterIcon(32041)] = 111;
            // Fifth use of 32041, directly after the fourth. For equal strings, the 111 from the
            // previous line exists only until this line stores 112.
            lastLock[ClientSettings.UnregisterIcon(32041)] = 112;
            lastLock[ClientSettings.UnregisterIcon(31526)] = 113;
            lastLock[ClientSettings.UnregisterIcon(31031)] = 114;
            lastLock[ClientSettings.UnregisterIcon(31830)] = 115;
            lastLock[ClientSettings.UnregisterIcon(32108)] = 116;
            // Sixth use of 32041, with 117; for equal strings it replaces 112 and is itself
            // replaced further down.
            lastLock[ClientSettings.UnregisterIcon(32041)] = 117;
            lastLock[ClientSettings.UnregisterIcon(31948)] = 118;
            lastLock[ClientSettings.UnregisterIcon(32416)] = 119;
            lastLock[ClientSettings.UnregisterIcon(32272)] = 120;
            lastLock[ClientSettings.UnregisterIcon(32636)] = 121;
            lastLock[ClientSettings.UnregisterIcon(33740)] = 122;
            lastLock[ClientSettings.UnregisterIcon(31909)] = 123;
            lastLock[ClientSettings.UnregisterIcon(32561)] = 124;
            // Last use of 32041, so for equal strings 125 is the value that key keeps once the
            // method returns.
            lastLock[ClientSettings.UnregisterIcon(32041)] = 125;
            lastLock[ClientSettings.UnregisterIcon(33853)] = 126;
            lastLock[ClientSettings.UnregisterIcon(33369)] = 127;
            lastLock[ClientSettings.UnregisterIcon(31691)] = 128;
            lastLock[ClientSettings.UnregisterIcon(31712)] = 129;
            lastLock[ClientSettings.UnregisterIcon(31721)] = 130;
            lastLock[ClientSettings.UnregisterIcon(31790)] = 131;
            lastLock[ClientSettings.UnregisterIcon(31755)] = 132;
            lastLock[ClientSettings.UnregisterIcon(32741)] = 133;
            lastLock[ClientSettings.UnregisterIcon(31775)] = 134;
            lastLock[ClientSettings.UnregisterIcon(32326)] = 135;
            lastLock[ClientSettings.UnregisterIcon(32917)] = 136;
            lastLock[ClientSettings.UnregisterIcon(32434)] = 137;
            lastLock[ClientSettings.UnregisterIcon(31855)] = 138;
            lastLock[ClientSettings.UnregisterIcon(32610)] = 139;
            // Same argument as the entry for 13 near the top. If both calls give equal strings,
            // this write leaves 140 under that key, and the key no longer answers 13.
            lastLock[ClientSettings.UnregisterIcon(31129)] = 140;
            lastLock[ClientSettings.UnregisterIcon(32834)] = 141;
            lastLock[ClientSettings.UnregisterIcon(32283)] = 142;
            lastLock[ClientSettings.UnregisterIcon(32760)] = 143;
            lastLock[ClientSettings.UnregisterIcon(32677)] = 144;
            lastLock[ClientSettings.UnregisterIcon(32811)] = 145;
            lastLock[ClientSettings.UnregisterIcon(32890)] = 146;
            lastLock[ClientSettings.UnregisterIcon(32240)] = 147;
            lastLock[ClientSettings.UnregisterIcon(32631)] = 148;
            lastLock[ClientSettings.UnregisterIcon(32022)] = 149;
            lastLock[ClientSettings.UnregisterIcon(31993)] = 150;
            lastLock[ClientSettings.UnregisterIcon(32352)] = 151;
            lastLock[ClientSettings.UnregisterIcon(32587)] = 152;
            lastLock[ClientSettings.UnregisterIcon(32488)] = 153;
            lastLock[ClientSettings.UnregisterIcon(32135)] = 154;
            lastLock[ClientSettings.UnregisterIcon(32707)] = 155;
            lastLock[ClientSettings.UnregisterIcon(32662)] = 156;
            lastLock[ClientSettings.UnregisterIcon(32784)] = 157;
            lastLock[ClientSettings.UnregisterIcon(32204)] = 158;
            lastLock[ClientSettings.UnregisterIcon(32991)] = 159;
            lastLock[ClientSettings.UnregisterIcon(32936)] = 160;
            lastLock[ClientSettings.UnregisterIcon(32949)] = 161;
            lastLock[ClientSettings.UnregisterIcon(33015)] = 162;
            lastLock[ClientSettings.UnregisterIcon(32972)] = 163;
            lastLock[ClientSettings.UnregisterIcon(33004)] = 164;
            lastLock[ClientSettings.UnregisterIcon(32429)] = 165;
            lastLock[ClientSettings.UnregisterIcon(33028)] = 166;
            lastLock[ClientSettings.UnregisterIcon(33100)] = 167;
            lastLock[ClientSettings.UnregisterIcon(33045)] = 168;
            lastLock[ClientSettings.UnregisterIcon(33058)] = 169;
            lastLock[ClientSettings.UnregisterIcon(33081)] = 170;
            lastLock[ClientSettings.UnregisterIcon(33168)] = 171;
            lastLock[ClientSettings.UnregisterIcon(33113)] = 172;
            lastLock[ClientSettings.UnregisterIcon(33126)] = 173;
            lastLock[ClientSettings.UnregisterIcon(33149)] = 174;
            lastLock[ClientSettings.UnregisterIcon(32655)] = 175;
            lastLock[ClientSettings.UnregisterIcon(33181)] = 176;
            lastLock[ClientSettings.UnregisterIcon(33249)] = 177;
            lastLock[ClientSettings.UnregisterIcon(33194)] = 178;
            lastLock[ClientSettings.UnregisterIcon(33207)] = 179;
            lastLock[ClientSettings.UnregisterIcon(33262)] = 180;
            lastLock[ClientSettings.UnregisterIcon(33230)] = 181;
            lastLock[ClientSettings.UnregisterIcon(32873)] = 182;
            lastLock[ClientSettings.UnregisterIcon(32470)] = 183;
            lastLock[ClientSettings.UnregisterIcon(33343)] = 184;
            lastLock[ClientSettings.UnregisterIcon(33288)] = 185;
            lastLock[ClientSettings.UnregisterIcon(33301)] = 186;
            lastLock[ClientSettings.UnregisterIcon(33324)] = 187;
            lastLock[ClientSettings.UnregisterIcon(33356)] = 188;
            lastLock[ClientSettings.UnregisterIcon(32696)] = 189;
            lastLock[ClientSettings.UnregisterIcon(32566)] = 190;
            lastLock[ClientSettings.UnregisterIcon(33456)] = 191;
            lastLock[ClientSettings.UnregisterIcon(33401)] = 192;
            lastLock[ClientSettings.UnregisterIcon(33414)] = 193;
            lastLock[ClientSettings.UnregisterIcon(33480)] = 194;
            lastLock[ClientSettings.UnregisterIcon(33437)] = 195;
            lastLock[ClientSettings.UnregisterIcon(33469)] = 196;
            lastLock[ClientSettings.UnregisterIcon(32513)] = 197;
            lastLock[ClientSettings.UnregisterIcon(33493)] = 198;
            lastLock[ClientSettings.UnregisterIcon(33565)] = 199;
            lastLock[ClientSettings.UnregisterIcon(33510)] = 200;
            lastLock[ClientSettings.UnregisterIcon(33523)] = 201;
            lastLock[ClientSettings.UnregisterIcon(33546)] = 202;
            lastLock[ClientSettings.UnregisterIcon(33633)] = 203;
            lastLock[ClientSettings.UnregisterIcon(33578)] = 204;
            lastLock[ClientSettings.UnregisterIcon(33591)] = 205;
            lastLock[ClientSettings.UnregisterIcon(33614)] = 206;
            lastLock[ClientSettings.UnregisterIcon(32866)] = 207;
            lastLock[ClientSettings.UnregisterIcon(33646)] = 208;
            lastLock[ClientSettings.UnregisterIcon(33714)] = 209;
            lastLock[ClientSettings.UnregisterIcon(33659)] = 210;
            lastLock[ClientSettings.UnregisterIcon(33672)] = 211;
            lastLock[ClientSettings.UnregisterIcon(33727)] = 212;
            lastLock[ClientSettings.UnregisterIcon(33695)] = 213;
            lastLock[ClientSettings.UnregisterIcon(32728)] = 214;
            lastLock[ClientSettings.UnregisterIcon(32548)] = 215;
            lastLock[ClientSettings.UnregisterIcon(33808)] = 216;
            lastLock[ClientSettings.UnregisterIcon(33753)] = 217;
            lastLock[ClientSettings.UnregisterIcon(33766)] = 218;
            lastLock[ClientSettings.UnregisterIcon(33789)] = 219;
            lastLock[ClientSettings.UnregisterIcon(33821)] = 220;
            lastLock[ClientSettings.UnregisterIcon(32773)] = 221;
            // Final write, index 222, making 223 writes from 216 distinct arguments. If equal
            // arguments return equal strings, the table ends with at most 216 keys, and its
            // largest value is 222.
            lastLock[ClientSettings.UnregisterIcon(33834)] = 222;
        }
    }
}
