/*
 * Builds a lookup table that turns strings into small integer codes. The single static method
 * creates a new dictionary keyed by the strings that MethodInvoker.ExtractTreeNode returns for
 * fixed integer arguments, and stores it in the previousVersion field. The codes run from 0 to 222
 * in the order the assignments are written, so each code comes from its position in the sequence,
 * not from the argument passed. Nothing here reads the table; it only fills it for code that later
 * looks strings up in previousVersion.
 */
using System.Collections.Generic;
using Foundation;
using AppKit;
using CoreText;
using CoreGraphics;
using CoreImage;
using MatrixType = CoreGraphics.CGAffineTransform;

namespace MivaFen.Render.Xamarin.Mac
{
    internal partial class ActionInvoker : ReferenceHelper
    {
        /// <summary>
        /// Rebuilds previousVersion from scratch on every call, so entries added to the earlier
        /// dictionary are lost, while anyone still holding a reference to that earlier dictionary
        /// keeps its old contents. The method takes no input and returns nothing; its only effects
        /// are the field assignment and whatever each ExtractTreeNode call does. The new instance
        /// is assigned before any entry is added, so if ExtractTreeNode throws partway through,
        /// previousVersion is left holding a partly filled dictionary.
        /// </summary>
        private static void ConnectSymbol()
        {
            // The dictionary uses the default string comparer, which is ordinal and
            // case-sensitive, so a lookup must match the returned string exactly, including case.
            // Because the field is replaced here, before the first ExtractTreeNode call, the old
            // table is already gone while the new one is still being filled.
            previousVersion = new System.Collections.Generic.Dictionary<string, int>();
            // Each line pairs one ExtractTreeNode result with the next code in the run 0, 1, 2 and
            // so on. Every code is written out as a literal, so inserting a line shifts no other
            // code, but reusing a code makes two keys map to the same integer. The indexer form
            // replaces an existing entry rather than throwing ArgumentException as Add would. A
            // null result from ExtractTreeNode would throw ArgumentNullException here, because
            // dictionary keys cannot be null.
            previousVersion[MethodInvoker.ExtractTreeNode(30922)] = 0;
            previousVersion[MethodInvoker.ExtractTreeNode(30933)] = 1;
            previousVersion[MethodInvoker.ExtractTreeNode(30946)] = 2;
            previousVersion[MethodInvoker.ExtractTreeNode(30963)] = 3;
            previousVersion[MethodInvoker.ExtractTreeNode(30984)] = 4;
            previousVersion[MethodInvoker.ExtractTreeNode(30997)] = 5;
            previousVersion[MethodInvoker.ExtractTreeNode(31012)] = 6;
            // The arguments are not in ascending order here or below; for example, 31807 sits
            // between 31012 and 31052. The code an entry receives therefore depends only on where
            // its line stands and cannot be inferred from the size of the argument.
            previousVersion[MethodInvoker.ExtractTreeNode(31807)] = 7;
            previousVersion[MethodInvoker.ExtractTreeNode(31052)] = 8;
            previousVersion[MethodInvoker.ExtractTreeNode(31071)] = 9;
            previousVersion[MethodInvoker.ExtractTreeNode(31092)] = 10;
            previousVersion[MethodInvoker.ExtractTreeNode(31109)] = 11;
            previousVersion[MethodInvoker.ExtractTreeNode(31118)] = 12;
            // ExtractTreeNode(31129) gets code 13 here, but the same argument is used again
            // further down with code 140. If ExtractTreeNode returns the same string for the same
            // argument, that later line replaces this entry, so a lookup yields 140 and 13 cannot
            // be reached through that key.
            previousVersion[MethodInvoker.ExtractTreeNode(31129)] = 13;
            previousVersion[MethodInvoker.ExtractTreeNode(31142)] = 14;
            previousVersion[MethodInvoker.ExtractTreeNode(31155)] = 15;
            previousVersion[MethodInvoker.ExtractTreeNode(31166)] = 16;
            previousVersion[MethodInvoker.ExtractTreeNode(31175)] = 17;
            previousVersion[MethodInvoker.ExtractTreeNode(31182)] = 18;
            previousVersion[MethodInvoker.ExtractTreeNode(31189)] = 19;
            previousVersion[MethodInvoker.ExtractTreeNode(31200)] = 20;
            previousVersion[MethodInvoker.ExtractTreeNode(31209)] = 21;
            previousVersion[MethodInvoker.ExtractTreeNode(31218)] = 22;
            previousVersion[MethodInvoker.ExtractTreeNode(31225)] = 23;
            previousVersion[MethodInvoker.ExtractTreeNode(31236)] = 24;
            previousVersion[MethodInvoker.ExtractTreeNode(31247)] = 25;
            previousVersion[MethodInvoker.ExtractTreeNode(31256)] = 26;
            previousVersion[MethodInvoker.ExtractTreeNode(31267)] = 27;
            previousVersion[MethodInvoker.ExtractTreeNode(31286)] = 28;
            previousVersion[MethodInvoker.ExtractTreeNode(31295)] = 29;
            previousVersion[MethodInvoker.ExtractTreeNode(31306)] = 30;
            previousVersion[MethodInvoker.ExtractTreeNode(31321)] = 31;
            previousVersion[MethodInvoker.ExtractTreeNode(31338)] = 32;
            previousVersion[MethodInvoker.ExtractTreeNode(31343)] = 33;
            previousVersion[MethodInvoker.ExtractTreeNode(31346)] = 34;
            previousVersion[MethodInvoker.ExtractTreeNode(31349)] = 35;
            previousVersion[MethodInvoker.ExtractTreeNode(31352)] = 36;
            previousVersion[MethodInvoker.ExtractTreeNode(31355)] = 37;
            previousVersion[MethodInvoker.ExtractTreeNode(31358)] = 38;
            previousVersion[MethodInvoker.ExtractTreeNode(31361)] = 39;
            // Small arguments such as 166 here and 163 further on are handled like the larger
            // ones; they take codes 40 and 54 purely by their position in the list.
            previousVersion[MethodInvoker.ExtractTreeNode(166)] = 40;
            previousVersion[MethodInvoker.ExtractTreeNode(31364)] = 41;
            previousVersion[MethodInvoker.ExtractTreeNode(31367)] = 42;
            previousVersion[MethodInvoker.ExtractTreeNode(31370)] = 43;
            previousVersion[MethodInvoker.ExtractTreeNode(31373)] = 44;
            previousVersion[MethodInvoker.ExtractTreeNode(31376)] = 45;
            previousVersion[MethodInvoker.ExtractTreeNode(31379)] = 46;
            previousVersion[MethodInvoker.ExtractTreeNode(31382)] = 47;
            previousVersion[MethodInvoker.ExtractTreeNode(31385)] = 48;
            previousVersion[MethodInvoker.ExtractTreeNode(31388)] = 49;
            previousVersion[MethodInvoker.ExtractTreeNode(31391)] = 50;
            previousVersion[MethodInvoker.ExtractTreeNode(31394)] = 51;
            previousVersion[MethodInvoker.ExtractTreeNode(31397)] = 52;
            previousVersion[MethodInvoker.ExtractTreeNode(31400)] = 53;
            previousVersion[MethodInvoker.ExtractTreeNode(163)] = 54;
            previousVersion[MethodInvoker.ExtractTreeNode(31403)] = 55;
            previousVersion[MethodInvoker.ExtractTreeNode(31406)] = 56;
            previousVersion[MethodInvoker.ExtractTreeNode(31409)] = 57;
            previousVersion[MethodInvoker.ExtractTreeNode(31412)] = 58;
            previousVersion[MethodInvoker.ExtractTreeNode(31415)] = 59;
            previousVersion[MethodInvoker.ExtractTreeNode(31438)] = 60;
            previousVersion[MethodInvoker.ExtractTreeNode(31457)] = 61;
            previousVersion[MethodInvoker.ExtractTreeNode(31482)] = 62;
            previousVersion[MethodInvoker.ExtractTreeNode(31505)] = 63;
            previousVersion[MethodInvoker.ExtractTreeNode(32229)] = 64;
            previousVersion[MethodInvoker.ExtractTreeNode(31545)] = 65;
            previousVersion[MethodInvoker.ExtractTreeNode(31548)] = 66;
            previousVersion[MethodInvoker.ExtractTreeNode(31551)] = 67;
            previousVersion[MethodInvoker.ExtractTreeNode(31554)] = 68;
            previousVersion[MethodInvoker.ExtractTreeNode(31557)] = 69;
            previousVersion[MethodInvoker.ExtractTreeNode(31560)] = 70;
            previousVersion[MethodInvoker.ExtractTreeNode(31563)] = 71;
            previousVersion[MethodInvoker.ExtractTreeNode(31566)] = 72;
            previousVersion[MethodInvoker.ExtractTreeNode(31569)] = 73;
            previousVersion[MethodInvoker.ExtractTreeNode(31572)] = 74;
            previousVersion[MethodInvoker.ExtractTreeNode(31575)] = 75;
            previousVersion[MethodInvoker.ExtractTreeNode(31578)] = 76;
            previousVersion[MethodInvoker.ExtractTreeNode(31581)] = 77;
            previousVersion[MethodInvoker.ExtractTreeNode(31584)] = 78;
            previousVersion[MethodInvoker.ExtractTreeNode(31587)] = 79;
            previousVersion[MethodInvoker.ExtractTreeNode(31590)] = 80;
            previousVersion[MethodInvoker.ExtractTreeNode(31593)] = 81;
            previousVersion[MethodInvoker.ExtractTreeNode(31596)] = 82;
            previousVersion[MethodInvoker.ExtractTreeNode(31599)] = 83;
            previousVersion[MethodInvoker.ExtractTreeNode(31602)] = 84;
            previousVersion[MethodInvoker.ExtractTreeNode(31605)] = 85;
            previousVersion[MethodInvoker.ExtractTreeNode(31608)] = 86;
            previousVersion[MethodInvoker.ExtractTreeNode(31611)] = 87;
            previousVersion[MethodInvoker.ExtractTreeNode(31614)] = 88;
            previousVersion[MethodInvoker.ExtractTreeNode(31617)] = 89;
            previousVersion[MethodInvoker.ExtractTreeNode(31620)] = 90;
            previousVersion[MethodInvoker.ExtractTreeNode(31623)] = 91;
            previousVersion[MethodInvoker.ExtractTreeNode(31642)] = 92;
            previousVersion[MethodInvoker.ExtractTreeNode(31649)] = 93;
            previousVersion[MethodInvoker.ExtractTreeNode(31670)] = 94;
            // ExtractTreeNode(32041) first appears here with code 95, and the same argument recurs
            // with codes 97, 109, 111, 112, 117 and finally 125. Each repeat overwrites the entry
            // through the indexer. With a stable return value the entry ends as 125, and codes 95,
            // 97, 109, 111, 112 and 117 cannot be reached through this key.
            previousVersion[MethodInvoker.ExtractTreeNode(32041)] = 95;
            // Code 96 sits between two assignments to the 32041 key but uses a different argument.
            // It is untouched by those assignments and stays in the table as long as its own
            // string differs from every later key.
            previousVersion[MethodInvoker.ExtractTreeNode(38015)] = 96;
            previousVersion[MethodInvoker.ExtractTreeNode(32041)] = 97;
            previousVersion[MethodInvoker.ExtractTreeNode(32054)] = 98;
            previousVersion[MethodInvoker.ExtractTreeNode(31762)] = 99;
            previousVersion[MethodInvoker.ExtractTreeNode(32083)] = 100;
            previousVersion[MethodInvoker.ExtractTreeNode(32164)] = 101;
            previousVersion[MethodInvoker.ExtractTreeNode(31961)] = 102;
            previousVersion[MethodInvoker.ExtractTreeNode(31974)] = 103;
            previousVersion[MethodInvoker.ExtractTreeNode(32251)] = 104;
            previousVersion[MethodInvoker.ExtractTreeNode(32181)] = 105;
            previousVersion[MethodInvoker.ExtractTreeNode(33275)] = 106;
            previousVersion[MethodInvoker.ExtractTreeNode(31882)] = 107;
            previousVersion[MethodInvoker.ExtractTreeNode(32483)] = 108;
            previousVersion[MethodInvoker.ExtractTreeNode(32041)] = 109;
            previousVersion[MethodInvoker.ExtractTreeNode(33388)] = 110;
            previousVersion[MethodInvoker.ExtractTreeNode(32041)] = 111;
            // Two consecutive lines pass 32041, so when the returned strings are equal, this line
            // replaces code 111 with 112 straight away.
            previousVersion[MethodInvoker.ExtractTreeNode(32041)] = 112;
            previousVersion[MethodInvoker.ExtractTreeNode(31526)] = 113;
            previousVersion[MethodInvoker.ExtractTreeNode(31031)] = 114;
            previousVersion[MethodInvoker.ExtractTreeNode(31830)] = 115;
            previousVersion[MethodInvoker.ExtractTreeNode(32108)] = 116;
            // Code 117 written here for 32041 is overwritten again by the assignment of 125 to the
            // same argument eight lines below.
            previousVersion[MethodInvoker.ExtractTreeNode(32041)] = 117;
            previousVersion[MethodInvoker.ExtractTreeNode(31948)] = 118;
            previousVersion[MethodInvoker.ExtractTreeNode(32416)] = 119;
            previousVersion[MethodInvoker.ExtractTreeNode(32272)] = 120;
            previousVersion[MethodInvoker.ExtractTreeNode(32636)] = 121;
            previousVersion[MethodInvoker.ExtractTreeNode(33740)] = 122;
            previousVersion[MethodInvoker.ExtractTreeNode(31909)] = 123;
            previousVersion[MethodInvoker.ExtractTreeNode(32561)] = 124;
            // This is the last assignment for ExtractTreeNode(32041), so it decides the value that
            // key finally holds. Moving any earlier line with that argument below this one would
            // change what lookups for that string return.
            previousVersion[MethodInvoker.ExtractTreeNode(32041)] = 125;
            previousVersion[MethodInvoker.ExtractTreeNode(33853)] = 126;
            previousVersion[MethodInvoker.ExtractTreeNode(33369)] = 127;
            previousVersion[MethodInvoker.ExtractTreeNode(31691)] = 128;
            previousVersion[MethodInvoker.ExtractTreeNode(31712)] = 129;
            previousVersion[MethodInvoker.ExtractTreeNode(31721)] = 130;
            previousVersion[MethodInvoker.ExtractTreeNode(31790)] = 131;
            previousVersion[MethodInvoker.ExtractTreeNode(31755)] = 132;
            previousVersion[MethodInvoker.ExtractTreeNode(32741)] = 133;
            previousVersion[MethodInvoker.ExtractTreeNode(31775)] = 134;
            previousVersion[MethodInvoker.ExtractTreeNode(32326)] = 135;
            previousVersion[MethodInvoker.ExtractTreeNode(32917)] = 136;
            previousVersion[MethodInvoker.ExtractTreeNode(32434)] = 137;
            previousVersion[MethodInvoker.ExtractTreeNode(31855)] = 138;
            previousVersion[MethodInvoker.ExtractTreeNode(32610)] = 139;
            // This is the second use of argument 31129. Because it comes after the assignment of
            // code 13, its value 140 is the one lookups see for that string; swapping the two
            // lines would make the result 13 instead.
            previousVersion[MethodInvoker.ExtractTreeNode(31129)] = 140;
            previousVersion[MethodInvoker.ExtractTreeNode(32834)] = 141;
            previousVersion[MethodInvoker.ExtractTreeNode(32283)] = 142;
            previousVersion[MethodInvoker.ExtractTreeNode(32760)] = 143;
            previousVersion[MethodInvoker.ExtractTreeNode(32677)] = 144;
            previousVersion[MethodInvoker.ExtractTreeNode(32811)] = 145;
            previousVersion[MethodInvoker.ExtractTreeNode(32890)] = 146;
            previousVersion[MethodInvoker.ExtractTreeNode(32240)] = 147;
            previousVersion[MethodInvoker.ExtractTreeNode(32631)] = 148;
            previousVersion[MethodInvoker.ExtractTreeNode(32022)] = 149;
            previousVersion[MethodInvoker.ExtractTreeNode(31993)] = 150;
            previousVersion[MethodInvoker.ExtractTreeNode(32352)] = 151;
            previousVersion[MethodInvoker.ExtractTreeNode(32587)] = 152;
            previousVersion[MethodInvoker.ExtractTreeNode(32488)] = 153;
            previousVersion[MethodInvoker.ExtractTreeNode(32135)] = 154;
            previousVersion[MethodInvoker.ExtractTreeNode(32707)] = 155;
            previousVersion[MethodInvoker.ExtractTreeNode(32662)] = 156;
            previousVersion[MethodInvoker.ExtractTreeNode(32784)] = 157;
            previousVersion[MethodInvoker.ExtractTreeNode(32204)] = 158;
            previousVersion[MethodInvoker.ExtractTreeNode(32991)] = 159;
            previousVersion[MethodInvoker.ExtractTreeNode(32936)] = 160;
            previousVersion[MethodInvoker.ExtractTreeNode(32949)] = 161;
            previousVersion[MethodInvoker.ExtractTreeNode(33015)] = 162;
            previousVersion[MethodInvoker.ExtractTreeNode(32972)] = 163;
            previousVersion[MethodInvoker.ExtractTreeNode(33004)] = 164;
            previousVersion[MethodInvoker.ExtractTreeNode(32429)] = 165;
            previousVersion[MethodInvoker.ExtractTreeNode(33028)] = 166;
            previousVersion[MethodInvoker.ExtractTreeNode(33100)] = 167;
            previousVersion[MethodInvoker.ExtractTreeNode(33045)] = 168;
            previousVersion[MethodInvoker.ExtractTreeNode(33058)] = 169;
            previousVersion[MethodInvoker.ExtractTreeNode(33081)] = 170;
            previousVersion[MethodInvoker.ExtractTreeNode(33168)] = 171;
            previousVersion[MethodInvoker.ExtractTreeNode(33113)] = 172;
            previousVersion[MethodInvoker.ExtractTreeNode(33126)] = 173;
            previousVersion[MethodInvoker.ExtractTreeNode(33149)] = 174;
            previousVersion[MethodInvoker.ExtractTreeNode(32655)] = 175;
            previousVersion[MethodInvoker.ExtractTreeNode(33181)] = 176;
            previousVersion[MethodInvoker.ExtractTreeNode(33249)] = 177;
            previousVersion[MethodInvoker.ExtractTreeNode(33194)] = 178;
            previousVersion[MethodInvoker.ExtractTreeNode(33207)] = 179;
            previousVersion[MethodInvoker.ExtractTreeNode(33262)] = 180;
            previousVersion[MethodInvoker.ExtractTreeNode(33230)] = 181;
            previousVersion[MethodInvoker.ExtractTreeNode(32873)] = 182;
            previousVersion[MethodInvoker.ExtractTreeNode(32470)] = 183;
            previousVersion[MethodInvoker.ExtractTreeNode(33343)] = 184;
            previousVersion[MethodInvoker.ExtractTreeNode(33288)] = 185;
            previousVersion[MethodInvoker.ExtractTreeNode(33301)] = 186;
            previousVersion[MethodInvoker.ExtractTreeNode(33324)] = 187;
            previousVersion[MethodInvoker.ExtractTreeNode(33356)] = 188;
            previousVersion[MethodInvoker.ExtractTreeNode(32696)] = 189;
            previousVersion[MethodInvoker.ExtractTreeNode(32566)] = 190;
            previousVersion[MethodInvoker.ExtractTreeNode(33456)] = 191;
            previousVersion[MethodInvoker.ExtractTreeNode(33401)] = 192;
            previousVersion[MethodInvoker.ExtractTreeNode(33414)] = 193;
            previousVersion[MethodInvoker.ExtractTreeNode(33480)] = 194;
            previousVersion[MethodInvoker.ExtractTreeNode(33437)] = 195;
            previousVersion[MethodInvoker.ExtractTreeNode(33469)] = 196;
            previousVersion[MethodInvoker.ExtractTreeNode(32513)] = 197;
            previousVersion[MethodInvoker.ExtractTreeNode(33493)] = 198;
            previousVersion[MethodInvoker.ExtractTreeNode(33565)] = 199;
            previousVersion[MethodInvoker.ExtractTreeNode(33510)] = 200;
            previousVersion[MethodInvoker.ExtractTreeNode(33523)] = 201;
            previousVersion[MethodInvoker.ExtractTreeNode(33546)] = 202;
            previousVersion[MethodInvoker.ExtractTreeNode(33633)] = 203;
            previousVersion[MethodInvoker.ExtractTreeNode(33578)] = 204;
            previousVersion[MethodInvoker.ExtractTreeNode(33591)] = 205;
            previousVersion[MethodInvoker.ExtractTreeNode(33614)] = 206;
            previousVersion[MethodInvoker.ExtractTreeNode(32866)] = 207;
            previousVersion[MethodInvoker.ExtractTreeNode(33646)] = 208;
            previousVersion[MethodInvoker.ExtractTreeNode(33714)] = 209;
            previousVersion[MethodInvoker.ExtractTreeNode(33659)] = 210;
            previousVersion[MethodInvoker.ExtractTreeNode(33672)] = 211;
            previousVersion[MethodInvoker.ExtractTreeNode(33727)] = 212;
            previousVersion[MethodInvoker.ExtractTreeNode(33695)] = 213;
            previousVersion[MethodInvoker.ExtractTreeNode(32728)] = 214;
            previousVersion[MethodInvoker.ExtractTreeNode(32548)] = 215;
            previousVersion[MethodInvoker.ExtractTreeNode(33808)] = 216;
            previousVersion[MethodInvoker.ExtractTreeNode(33753)] = 217;
            previousVersion[MethodInvoker.ExtractTreeNode(33766)] = 218;
            previousVersion[MethodInvoker.ExtractTreeNode(33789)] = 219;
            previousVersion[MethodInvoker.ExtractTreeNode(33821)] = 220;
            previousVersion[MethodInvoker.ExtractTreeNode(32773)] = 221;
            // The last entry sets code 222, the highest value written, and no entry receives 223
            // or beyond. The number of distinct keys falls below 223 whenever calls return equal
            // strings, as the repeated arguments 32041 and 31129 do if ExtractTreeNode returns the
            // same string for the same argument.
            previousVersion[MethodInvoker.ExtractTreeNode(33834)] = 222;
        }
    }
}
