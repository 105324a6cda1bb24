/*
 * Builds a static lookup table that maps strings to integer codes 0 through 222. Each string is
 * whatever PackageDesigner.EditDockingPane returns for a numeric argument. EditMenu allocates a
 * fresh Dictionary, stores it in the shared static field addressToken, and fills it with 223
 * indexer assignments in source order. The indexer overwrites a value instead of throwing when a
 * key repeats, so a key written more than once keeps the last code assigned to it. The field stays
 * null until EditMenu has run, so EditMenu has to be called before anything reads the table.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;


namespace MivaFen.Render.Xamarin.Android
{
    internal partial class WindowList : StoreOptions
    {
        /// <summary>
        /// Shared table from string key to integer code, written only by EditMenu. Being static,
        /// one copy serves every WindowList instance and every caller. Its default value is null,
        /// so a read before EditMenu runs gets null, and an indexer or TryGetValue call on that
        /// null reference throws NullReferenceException rather than reporting a missing key.
        /// </summary>
        private static System.Collections.Generic.Dictionary<String, Int32> addressToken;

        /// <summary>
        /// Rebuilds addressToken from scratch on every call, calling
        /// PackageDesigner.EditDockingPane once per assignment (223 calls, repeated arguments
        /// included). Nothing is cached between calls. Each code is the zero-based position of its
        /// assignment in this sequence, which is why the codes climb by one per line. A repeated
        /// key keeps the code from its last assignment, so the finished table holds fewer entries
        /// than there are assignments.
        /// </summary>
        private static void EditMenu()
        {
            // The field is pointed at the new, empty table before any entry is added. A read of
            // addressToken while this method is still running therefore sees only the entries
            // added so far. Code that copied the earlier reference keeps the earlier table. With
            // no comparer given, keys use default string equality, which is ordinal and
            // case-sensitive. Two keys match only when EditDockingPane returns exactly the same
            // characters.
            WindowList.addressToken = new System.Collections.Generic.Dictionary<String, Int32>();
            // The indexer setter adds a new key or replaces the value of an existing one, so a
            // duplicate key never makes an assignment throw. A null key would throw
            // ArgumentNullException and stop the rest of the fill, leaving the field holding only
            // the entries already added. Example: this line maps the string for argument 30922 to
            // code 0, and a later lookup of that exact string returns 0.
            WindowList.addressToken[PackageDesigner.EditDockingPane(30922)] = 0;
            WindowList.addressToken[PackageDesigner.EditDockingPane(30933)] = 1;
            WindowList.addressToken[PackageDesigner.EditDockingPane(30946)] = 2;
            WindowList.addressToken[PackageDesigner.EditDockingPane(30963)] = 3;
            WindowList.addressToken[PackageDesigner.EditDockingPane(30984)] = 4;
            WindowList.addressToken[PackageDesigner.EditDockingPane(30997)] = 5;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31012)] = 6;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31807)] = 7;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31052)] = 8;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31071)] = 9;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31092)] = 10;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31109)] = 11;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31118)] = 12;
            // The argument 31129 is used again for code 140 further down. The later assignment
            // replaces this one, so the string for 31129 ends up mapped to 140. Code 13 is not
            // present as a value anywhere in the finished table.
            WindowList.addressToken[PackageDesigner.EditDockingPane(31129)] = 13;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31142)] = 14;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31155)] = 15;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31166)] = 16;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31175)] = 17;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31182)] = 18;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31189)] = 19;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31200)] = 20;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31209)] = 21;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31218)] = 22;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31225)] = 23;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31236)] = 24;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31247)] = 25;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31256)] = 26;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31267)] = 27;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31286)] = 28;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31295)] = 29;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31306)] = 30;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31321)] = 31;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31338)] = 32;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31343)] = 33;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31346)] = 34;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31349)] = 35;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31352)] = 36;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31355)] = 37;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31358)] = 38;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31361)] = 39;
            // The arguments do not rise in step with the codes, as this much smaller argument in
            // the middle of the sequence shows. The codes are written as literals, not computed
            // from position. Inserting or removing a line therefore does not renumber later
            // entries by itself, and keeping the codes consecutive means editing each later
            // literal by hand.
            WindowList.addressToken[PackageDesigner.EditDockingPane(166)] = 40;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31364)] = 41;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31367)] = 42;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31370)] = 43;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31373)] = 44;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31376)] = 45;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31379)] = 46;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31382)] = 47;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31385)] = 48;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31388)] = 49;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31391)] = 50;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31394)] = 51;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31397)] = 52;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31400)] = 53;
            WindowList.addressToken[PackageDesigner.EditDockingPane(163)] = 54;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31403)] = 55;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31406)] = 56;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31409)] = 57;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31412)] = 58;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31415)] = 59;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31438)] = 60;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31457)] = 61;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31482)] = 62;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31505)] = 63;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32229)] = 64;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31545)] = 65;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31548)] = 66;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31551)] = 67;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31554)] = 68;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31557)] = 69;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31560)] = 70;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31563)] = 71;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31566)] = 72;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31569)] = 73;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31572)] = 74;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31575)] = 75;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31578)] = 76;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31581)] = 77;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31584)] = 78;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31587)] = 79;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31590)] = 80;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31593)] = 81;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31596)] = 82;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31599)] = 83;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31602)] = 84;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31605)] = 85;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31608)] = 86;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31611)] = 87;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31614)] = 88;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31617)] = 89;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31620)] = 90;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31623)] = 91;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31642)] = 92;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31649)] = 93;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31670)] = 94;
            // First of seven assignments for argument 32041, with codes 95, 97, 109, 111, 112, 117
            // and 125. Each one replaces the one before, so after EditMenu returns the string for
            // 32041 maps to 125. The codes 95, 97, 109, 111, 112 and 117 then appear nowhere as
            // values in the table.
            WindowList.addressToken[PackageDesigner.EditDockingPane(32041)] = 95;
            WindowList.addressToken[PackageDesigner.EditDockingPane(38015)] = 96;
            // Same key as code 95 two lines up. This assignment replaces 95 with 97 instead of
            // adding an entry, so the entry count stays the same here.
            WindowList.addressToken[PackageDesigner.EditDockingPane(32041)] = 97;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32054)] = 98;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31762)] = 99;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32083)] = 100;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32164)] = 101;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31961)] = 102;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31974)] = 103;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32251)] = 104;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32181)] = 105;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33275)] = 106;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31882)] = 107;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32483)] = 108;
            // Third write to the key for argument 32041. The value moves from 97 to 109, and code
            // 97 is no longer reachable through the table.
            WindowList.addressToken[PackageDesigner.EditDockingPane(32041)] = 109;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33388)] = 110;
            // Fourth write to the key for argument 32041, replacing 109 with 111.
            WindowList.addressToken[PackageDesigner.EditDockingPane(32041)] = 111;
            // Fifth write to the same key, on the line right after the fourth. 112 replaces 111 at
            // once, so 111 is never visible to any reader after this point.
            WindowList.addressToken[PackageDesigner.EditDockingPane(32041)] = 112;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31526)] = 113;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31031)] = 114;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31830)] = 115;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32108)] = 116;
            // Sixth write to the key for argument 32041, replacing 112 with 117. One more write to
            // this key follows at code 125.
            WindowList.addressToken[PackageDesigner.EditDockingPane(32041)] = 117;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31948)] = 118;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32416)] = 119;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32272)] = 120;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32636)] = 121;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33740)] = 122;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31909)] = 123;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32561)] = 124;
            // Last assignment for argument 32041, so 125 is the value a lookup of that string
            // returns. Trace for the key: 95, then 97, 109, 111, 112, 117, and finally 125
            // replaces 117. Moving any of these lines below this one would change which code
            // survives.
            WindowList.addressToken[PackageDesigner.EditDockingPane(32041)] = 125;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33853)] = 126;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33369)] = 127;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31691)] = 128;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31712)] = 129;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31721)] = 130;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31790)] = 131;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31755)] = 132;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32741)] = 133;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31775)] = 134;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32326)] = 135;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32917)] = 136;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32434)] = 137;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31855)] = 138;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32610)] = 139;
            // Second assignment for argument 31129, replacing code 13 from near the top. A lookup
            // of that string now returns 140. Moving this line above the first one would make 13
            // the surviving code instead.
            WindowList.addressToken[PackageDesigner.EditDockingPane(31129)] = 140;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32834)] = 141;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32283)] = 142;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32760)] = 143;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32677)] = 144;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32811)] = 145;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32890)] = 146;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32240)] = 147;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32631)] = 148;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32022)] = 149;
            WindowList.addressToken[PackageDesigner.EditDockingPane(31993)] = 150;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32352)] = 151;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32587)] = 152;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32488)] = 153;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32135)] = 154;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32707)] = 155;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32662)] = 156;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32784)] = 157;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32204)] = 158;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32991)] = 159;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32936)] = 160;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32949)] = 161;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33015)] = 162;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32972)] = 163;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33004)] = 164;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32429)] = 165;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33028)] = 166;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33100)] = 167;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33045)] = 168;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33058)] = 169;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33081)] = 170;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33168)] = 171;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33113)] = 172;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33126)] = 173;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33149)] = 174;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32655)] = 175;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33181)] = 176;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33249)] = 177;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33194)] = 178;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33207)] = 179;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33262)] = 180;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33230)] = 181;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32873)] = 182;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32470)] = 183;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33343)] = 184;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33288)] = 185;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33301)] = 186;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33324)] = 187;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33356)] = 188;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32696)] = 189;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32566)] = 190;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33456)] = 191;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33401)] = 192;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33414)] = 193;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33480)] = 194;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33437)] = 195;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33469)] = 196;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32513)] = 197;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33493)] = 198;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33565)] = 199;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33510)] = 200;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33523)] = 201;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33546)] = 202;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33633)] = 203;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33578)] = 204;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33591)] = 205;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33614)] = 206;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32866)] = 207;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33646)] = 208;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33714)] = 209;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33659)] = 210;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33672)] = 211;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33727)] = 212;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33695)] = 213;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32728)] = 214;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32548)] = 215;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33808)] = 216;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33753)] = 217;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33766)] = 218;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33789)] = 219;
            WindowList.addressToken[PackageDesigner.EditDockingPane(33821)] = 220;
            WindowList.addressToken[PackageDesigner.EditDockingPane(32773)] = 221;
            // Final assignment, with code 222, the highest code in the table. Counting only the
            // repeated arguments noted above, the 223 assignments leave at most 216 distinct keys.
            // Six are lost to the extra writes for 32041 and one to the second write for 31129.
            // Fewer entries remain if EditDockingPane returns equal strings for different
            // arguments, because the later assignment wins there as well.
            WindowList.addressToken[PackageDesigner.EditDockingPane(33834)] = 222;
        }
    }
}
