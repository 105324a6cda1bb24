/*
 * Fills the static field rootMessage with a new string-to-integer map. The keys are strings
 * returned by BuilderSettings.HideMenu for integer arguments, and the values run from 0 to 222 in
 * the order the lines are written. AddTeltanex takes no input and returns nothing; its only effect
 * is to replace rootMessage and fill it. Any read of rootMessage made before this method runs sees
 * whatever the field held before. Every entry is set through the indexer, so a key produced twice
 * keeps only the value assigned last.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class ProjectDictionary : ActivityType
    {
        /// <summary>
        /// Static, so it uses only static state: it needs no instance of ProjectDictionary and can
        /// run before one exists. Each call discards the previous map and makes the same
        /// assignments again, so repeated calls give the same content as long as HideMenu returns
        /// the same strings each time.
        /// </summary>
        static void AddTeltanex()
        {
            // A new Dictionary is made on every call instead of clearing the old one, so any
            // reference to the earlier map held elsewhere keeps its old contents. The default
            // comparer matches keys by exact, case-sensitive ordinal equality. The field is
            // assigned before it is filled, so until the last line runs rootMessage holds only the
            // entries added so far.
            rootMessage = new Dictionary<String, int>();
            // Each value is the position of its assignment in this list, starting at 0, so after
            // this line a lookup with the string from HideMenu(30922) returns 0. The indexer
            // setter adds a missing key and overwrites an existing one, so a repeated key never
            // throws here; a null key from HideMenu would throw ArgumentNullException.
            rootMessage[BuilderSettings.HideMenu(30922)] = 0;
            rootMessage[BuilderSettings.HideMenu(30933)] = 1;
            rootMessage[BuilderSettings.HideMenu(30946)] = 2;
            rootMessage[BuilderSettings.HideMenu(30963)] = 3;
            rootMessage[BuilderSettings.HideMenu(30984)] = 4;
            rootMessage[BuilderSettings.HideMenu(30997)] = 5;
            rootMessage[BuilderSettings.HideMenu(31012)] = 6;
            // The arguments mostly rise with the values, as 30922, 30933 and 30946 for 0, 1 and 2,
            // but not always: 31807 gets 7 between 31012 and 31052. Only the order of the lines
            // fixes each value, not the size of the argument.
            rootMessage[BuilderSettings.HideMenu(31807)] = 7;
            rootMessage[BuilderSettings.HideMenu(31052)] = 8;
            rootMessage[BuilderSettings.HideMenu(31071)] = 9;
            rootMessage[BuilderSettings.HideMenu(31092)] = 10;
            rootMessage[BuilderSettings.HideMenu(31109)] = 11;
            rootMessage[BuilderSettings.HideMenu(31118)] = 12;
            rootMessage[BuilderSettings.HideMenu(31129)] = 13;
            rootMessage[BuilderSettings.HideMenu(31142)] = 14;
            rootMessage[BuilderSettings.HideMenu(31155)] = 15;
            rootMessage[BuilderSettings.HideMenu(31166)] = 16;
            rootMessage[BuilderSettings.HideMenu(31175)] = 17;
            rootMessage[BuilderSettings.HideMenu(31182)] = 18;
            rootMessage[BuilderSettings.HideMenu(31189)] = 19;
            rootMessage[BuilderSettings.HideMenu(31200)] = 20;
            rootMessage[BuilderSettings.HideMenu(31209)] = 21;
            rootMessage[BuilderSettings.HideMenu(31218)] = 22;
            rootMessage[BuilderSettings.HideMenu(31225)] = 23;
            rootMessage[BuilderSettings.HideMenu(31236)] = 24;
            rootMessage[BuilderSettings.HideMenu(31247)] = 25;
            rootMessage[BuilderSettings.HideMenu(31256)] = 26;
            rootMessage[BuilderSettings.HideMenu(31267)] = 27;
            rootMessage[BuilderSettings.HideMenu(31286)] = 28;
            rootMessage[BuilderSettings.HideMenu(31295)] = 29;
            rootMessage[BuilderSettings.HideMenu(31306)] = 30;
            rootMessage[BuilderSettings.HideMenu(31321)] = 31;
            rootMessage[BuilderSettings.HideMenu(31338)] = 32;
            rootMessage[BuilderSettings.HideMenu(31343)] = 33;
            rootMessage[BuilderSettings.HideMenu(31346)] = 34;
            rootMessage[BuilderSettings.HideMenu(31349)] = 35;
            rootMessage[BuilderSettings.HideMenu(31352)] = 36;
            rootMessage[BuilderSettings.HideMenu(31355)] = 37;
            rootMessage[BuilderSettings.HideMenu(31358)] = 38;
            rootMessage[BuilderSettings.HideMenu(31361)] = 39;
            // The argument 166 sits far below its neighbours, yet it is handled the same way and
            // gets 40, the next number in the sequence.
            rootMessage[BuilderSettings.HideMenu(166)] = 40;
            rootMessage[BuilderSettings.HideMenu(31364)] = 41;
            rootMessage[BuilderSettings.HideMenu(31367)] = 42;
            rootMessage[BuilderSettings.HideMenu(31370)] = 43;
            rootMessage[BuilderSettings.HideMenu(31373)] = 44;
            rootMessage[BuilderSettings.HideMenu(31376)] = 45;
            rootMessage[BuilderSettings.HideMenu(31379)] = 46;
            rootMessage[BuilderSettings.HideMenu(31382)] = 47;
            rootMessage[BuilderSettings.HideMenu(31385)] = 48;
            rootMessage[BuilderSettings.HideMenu(31388)] = 49;
            rootMessage[BuilderSettings.HideMenu(31391)] = 50;
            rootMessage[BuilderSettings.HideMenu(31394)] = 51;
            rootMessage[BuilderSettings.HideMenu(31397)] = 52;
            rootMessage[BuilderSettings.HideMenu(31400)] = 53;
            // Likewise 163 gets 54. Each argument is passed to HideMenu as written, and the map
            // keeps only the returned string as its key.
            rootMessage[BuilderSettings.HideMenu(163)] = 54;
            rootMessage[BuilderSettings.HideMenu(31403)] = 55;
            rootMessage[BuilderSettings.HideMenu(31406)] = 56;
            rootMessage[BuilderSettings.HideMenu(31409)] = 57;
            rootMessage[BuilderSettings.HideMenu(31412)] = 58;
            rootMessage[BuilderSettings.HideMenu(31415)] = 59;
            rootMessage[BuilderSettings.HideMenu(31438)] = 60;
            rootMessage[BuilderSettings.HideMenu(31457)] = 61;
            rootMessage[BuilderSettings.HideMenu(31482)] = 62;
            rootMessage[BuilderSettings.HideMenu(31505)] = 63;
            // 32229 also breaks the run of nearby arguments and still gets the next value, 64.
            rootMessage[BuilderSettings.HideMenu(32229)] = 64;
            rootMessage[BuilderSettings.HideMenu(31545)] = 65;
            rootMessage[BuilderSettings.HideMenu(31548)] = 66;
            rootMessage[BuilderSettings.HideMenu(31551)] = 67;
            rootMessage[BuilderSettings.HideMenu(31554)] = 68;
            rootMessage[BuilderSettings.HideMenu(31557)] = 69;
            rootMessage[BuilderSettings.HideMenu(31560)] = 70;
            rootMessage[BuilderSettings.HideMenu(31563)] = 71;
            rootMessage[BuilderSettings.HideMenu(31566)] = 72;
            rootMessage[BuilderSettings.HideMenu(31569)] = 73;
            rootMessage[BuilderSettings.HideMenu(31572)] = 74;
            rootMessage[BuilderSettings.HideMenu(31575)] = 75;
            rootMessage[BuilderSettings.HideMenu(31578)] = 76;
            rootMessage[BuilderSettings.HideMenu(31581)] = 77;
            rootMessage[BuilderSettings.HideMenu(31584)] = 78;
            rootMessage[BuilderSettings.HideMenu(31587)] = 79;
            rootMessage[BuilderSettings.HideMenu(31590)] = 80;
            rootMessage[BuilderSettings.HideMenu(31593)] = 81;
            rootMessage[BuilderSettings.HideMenu(31596)] = 82;
            rootMessage[BuilderSettings.HideMenu(31599)] = 83;
            rootMessage[BuilderSettings.HideMenu(31602)] = 84;
            rootMessage[BuilderSettings.HideMenu(31605)] = 85;
            rootMessage[BuilderSettings.HideMenu(31608)] = 86;
            rootMessage[BuilderSettings.HideMenu(31611)] = 87;
            rootMessage[BuilderSettings.HideMenu(31614)] = 88;
            rootMessage[BuilderSettings.HideMenu(31617)] = 89;
            rootMessage[BuilderSettings.HideMenu(31620)] = 90;
            rootMessage[BuilderSettings.HideMenu(31623)] = 91;
            rootMessage[BuilderSettings.HideMenu(31642)] = 92;
            rootMessage[BuilderSettings.HideMenu(31649)] = 93;
            rootMessage[BuilderSettings.HideMenu(31670)] = 94;
            // This is the first of seven assignments that pass 32041, with values 95, 97, 109,
            // 111, 112, 117 and 125. If HideMenu returns the same string for the same argument
            // each time, each later line replaces this value, and that key ends up mapped to 125.
            // The values 95, 97, 109, 111, 112 and 117 are then reached by no key.
            rootMessage[BuilderSettings.HideMenu(32041)] = 95;
            rootMessage[BuilderSettings.HideMenu(38015)] = 96;
            // This is the second use of 32041. Under the same condition it overwrites 95 with 97
            // instead of adding an entry, so the map's count does not grow here.
            rootMessage[BuilderSettings.HideMenu(32041)] = 97;
            rootMessage[BuilderSettings.HideMenu(32054)] = 98;
            rootMessage[BuilderSettings.HideMenu(31762)] = 99;
            rootMessage[BuilderSettings.HideMenu(32083)] = 100;
            rootMessage[BuilderSettings.HideMenu(32164)] = 101;
            rootMessage[BuilderSettings.HideMenu(31961)] = 102;
            rootMessage[BuilderSettings.HideMenu(31974)] = 103;
            rootMessage[BuilderSettings.HideMenu(32251)] = 104;
            rootMessage[BuilderSettings.HideMenu(32181)] = 105;
            rootMessage[BuilderSettings.HideMenu(33275)] = 106;
            rootMessage[BuilderSettings.HideMenu(31882)] = 107;
            rootMessage[BuilderSettings.HideMenu(32483)] = 108;
            // The uses of 32041 for 109, 111 and 112 follow the same rule: each one overwrites the
            // value set before it.
            rootMessage[BuilderSettings.HideMenu(32041)] = 109;
            rootMessage[BuilderSettings.HideMenu(33388)] = 110;
            rootMessage[BuilderSettings.HideMenu(32041)] = 111;
            rootMessage[BuilderSettings.HideMenu(32041)] = 112;
            rootMessage[BuilderSettings.HideMenu(31526)] = 113;
            rootMessage[BuilderSettings.HideMenu(31031)] = 114;
            rootMessage[BuilderSettings.HideMenu(31830)] = 115;
            rootMessage[BuilderSettings.HideMenu(32108)] = 116;
            // Value 117, again through 32041, is replaced in turn by 125 further down.
            rootMessage[BuilderSettings.HideMenu(32041)] = 117;
            rootMessage[BuilderSettings.HideMenu(31948)] = 118;
            rootMessage[BuilderSettings.HideMenu(32416)] = 119;
            rootMessage[BuilderSettings.HideMenu(32272)] = 120;
            rootMessage[BuilderSettings.HideMenu(32636)] = 121;
            rootMessage[BuilderSettings.HideMenu(33740)] = 122;
            rootMessage[BuilderSettings.HideMenu(31909)] = 123;
            rootMessage[BuilderSettings.HideMenu(32561)] = 124;
            // This is the last assignment using 32041, so under that condition its value, 125, is
            // what a lookup of that string returns once the method finishes. With the six earlier
            // repeats folded in, the map then holds at most 217 entries from 223 assignments.
            rootMessage[BuilderSettings.HideMenu(32041)] = 125;
            rootMessage[BuilderSettings.HideMenu(33853)] = 126;
            rootMessage[BuilderSettings.HideMenu(33369)] = 127;
            // From here the values keep rising by one per line while the arguments jump around, as
            // 31691, 31712, 31721 and 31790 for 128 to 131. A line inserted in the middle keeps
            // the values consecutive only if every later value is shifted up by one.
            rootMessage[BuilderSettings.HideMenu(31691)] = 128;
            rootMessage[BuilderSettings.HideMenu(31712)] = 129;
            rootMessage[BuilderSettings.HideMenu(31721)] = 130;
            rootMessage[BuilderSettings.HideMenu(31790)] = 131;
            rootMessage[BuilderSettings.HideMenu(31755)] = 132;
            rootMessage[BuilderSettings.HideMenu(32741)] = 133;
            rootMessage[BuilderSettings.HideMenu(31775)] = 134;
            rootMessage[BuilderSettings.HideMenu(32326)] = 135;
            rootMessage[BuilderSettings.HideMenu(32917)] = 136;
            rootMessage[BuilderSettings.HideMenu(32434)] = 137;
            rootMessage[BuilderSettings.HideMenu(31855)] = 138;
            rootMessage[BuilderSettings.HideMenu(32610)] = 139;
            rootMessage[BuilderSettings.HideMenu(32855)] = 140;
            rootMessage[BuilderSettings.HideMenu(32834)] = 141;
            rootMessage[BuilderSettings.HideMenu(32283)] = 142;
            rootMessage[BuilderSettings.HideMenu(32760)] = 143;
            rootMessage[BuilderSettings.HideMenu(32677)] = 144;
            rootMessage[BuilderSettings.HideMenu(32811)] = 145;
            rootMessage[BuilderSettings.HideMenu(32890)] = 146;
            rootMessage[BuilderSettings.HideMenu(32240)] = 147;
            rootMessage[BuilderSettings.HideMenu(32631)] = 148;
            rootMessage[BuilderSettings.HideMenu(32022)] = 149;
            rootMessage[BuilderSettings.HideMenu(31993)] = 150;
            rootMessage[BuilderSettings.HideMenu(32352)] = 151;
            rootMessage[BuilderSettings.HideMenu(32587)] = 152;
            rootMessage[BuilderSettings.HideMenu(32488)] = 153;
            rootMessage[BuilderSettings.HideMenu(32135)] = 154;
            rootMessage[BuilderSettings.HideMenu(32707)] = 155;
            rootMessage[BuilderSettings.HideMenu(32662)] = 156;
            rootMessage[BuilderSettings.HideMenu(32784)] = 157;
            rootMessage[BuilderSettings.HideMenu(32204)] = 158;
            rootMessage[BuilderSettings.HideMenu(32991)] = 159;
            rootMessage[BuilderSettings.HideMenu(32936)] = 160;
            rootMessage[BuilderSettings.HideMenu(32949)] = 161;
            rootMessage[BuilderSettings.HideMenu(33015)] = 162;
            rootMessage[BuilderSettings.HideMenu(32972)] = 163;
            // The pattern holds through this stretch, such as 33004 for 164 and 32429 for 165: the
            // arguments are out of order, and each value is one more than the line before.
            rootMessage[BuilderSettings.HideMenu(33004)] = 164;
            rootMessage[BuilderSettings.HideMenu(32429)] = 165;
            rootMessage[BuilderSettings.HideMenu(33028)] = 166;
            rootMessage[BuilderSettings.HideMenu(33100)] = 167;
            rootMessage[BuilderSettings.HideMenu(33045)] = 168;
            rootMessage[BuilderSettings.HideMenu(33058)] = 169;
            rootMessage[BuilderSettings.HideMenu(33081)] = 170;
            rootMessage[BuilderSettings.HideMenu(33168)] = 171;
            rootMessage[BuilderSettings.HideMenu(33113)] = 172;
            rootMessage[BuilderSettings.HideMenu(33126)] = 173;
            rootMessage[BuilderSettings.HideMenu(33149)] = 174;
            rootMessage[BuilderSettings.HideMenu(32655)] = 175;
            rootMessage[BuilderSettings.HideMenu(33181)] = 176;
            rootMessage[BuilderSettings.HideMenu(33249)] = 177;
            rootMessage[BuilderSettings.HideMenu(33194)] = 178;
            rootMessage[BuilderSettings.HideMenu(33207)] = 179;
            rootMessage[BuilderSettings.HideMenu(33262)] = 180;
            rootMessage[BuilderSettings.HideMenu(33230)] = 181;
            rootMessage[BuilderSettings.HideMenu(32873)] = 182;
            rootMessage[BuilderSettings.HideMenu(32470)] = 183;
            rootMessage[BuilderSettings.HideMenu(33343)] = 184;
            rootMessage[BuilderSettings.HideMenu(33288)] = 185;
            rootMessage[BuilderSettings.HideMenu(33301)] = 186;
            rootMessage[BuilderSettings.HideMenu(33324)] = 187;
            rootMessage[BuilderSettings.HideMenu(33356)] = 188;
            rootMessage[BuilderSettings.HideMenu(32696)] = 189;
            rootMessage[BuilderSettings.HideMenu(32566)] = 190;
            rootMessage[BuilderSettings.HideMenu(33456)] = 191;
            rootMessage[BuilderSettings.HideMenu(33401)] = 192;
            rootMessage[BuilderSettings.HideMenu(33414)] = 193;
            rootMessage[BuilderSettings.HideMenu(33480)] = 194;
            rootMessage[BuilderSettings.HideMenu(33437)] = 195;
            rootMessage[BuilderSettings.HideMenu(33469)] = 196;
            rootMessage[BuilderSettings.HideMenu(32513)] = 197;
            rootMessage[BuilderSettings.HideMenu(33493)] = 198;
            rootMessage[BuilderSettings.HideMenu(33565)] = 199;
            rootMessage[BuilderSettings.HideMenu(33510)] = 200;
            rootMessage[BuilderSettings.HideMenu(33523)] = 201;
            rootMessage[BuilderSettings.HideMenu(33546)] = 202;
            rootMessage[BuilderSettings.HideMenu(33633)] = 203;
            rootMessage[BuilderSettings.HideMenu(33578)] = 204;
            rootMessage[BuilderSettings.HideMenu(33591)] = 205;
            rootMessage[BuilderSettings.HideMenu(33614)] = 206;
            rootMessage[BuilderSettings.HideMenu(32866)] = 207;
            rootMessage[BuilderSettings.HideMenu(33646)] = 208;
            rootMessage[BuilderSettings.HideMenu(33714)] = 209;
            rootMessage[BuilderSettings.HideMenu(33659)] = 210;
            rootMessage[BuilderSettings.HideMenu(33672)] = 211;
            rootMessage[BuilderSettings.HideMenu(33727)] = 212;
            rootMessage[BuilderSettings.HideMenu(33695)] = 213;
            rootMessage[BuilderSettings.HideMenu(32728)] = 214;
            rootMessage[BuilderSettings.HideMenu(32548)] = 215;
            rootMessage[BuilderSettings.HideMenu(33808)] = 216;
            rootMessage[BuilderSettings.HideMenu(33753)] = 217;
            rootMessage[BuilderSettings.HideMenu(33766)] = 218;
            rootMessage[BuilderSettings.HideMenu(33789)] = 219;
            rootMessage[BuilderSettings.HideMenu(33821)] = 220;
            rootMessage[BuilderSettings.HideMenu(32773)] = 221;
            // This final assignment writes 222, so every value from 0 through 222 has been written
            // once, in 223 assignments, and rootMessage is complete. A string that is not among
            // these keys is not in the map: TryGetValue returns false for it, and the indexer
            // getter throws KeyNotFoundException.
            rootMessage[BuilderSettings.HideMenu(33834)] = 222;
        }
    }
}
