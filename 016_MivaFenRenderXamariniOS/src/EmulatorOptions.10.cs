/*
 * Builds a static lookup table from strings to position numbers 0 through 222. TestServer is the
 * only member shown here: it stores a fresh Dictionary in the class's static field uriCache and
 * then assigns 223 entries in a fixed order. Each key is the string that
 * AspectEventArgs.AddConnection returns for a hard-coded integer, and each value is that line's
 * running position in the sequence. Lookups in uriCache find these entries only after TestServer
 * has run. Because the table lives in a static field, it belongs to the type rather than to any
 * instance, and every caller shares the dictionary last stored.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using System.Xml.XPath;
using ObjCRuntime;
using Foundation;
using UIKit;
using CoreGraphics;
using ImageIO;
using OpenGLES;

namespace MivaFen.Render.Xamarin.iOS {
    internal partial class EmulatorOptions : ControlList {

		/// <summary>
		/// The method takes no input, returns nothing and has no branches; its only effect is the
		/// new dictionary left in uriCache. Calling it again throws away the previous dictionary,
		/// along with any entries other code added to it since, and rebuilds the table from the
		/// same argument list. Because the work is straight-line assignments, the cost of each call
		/// grows with the number of lines rather than with any input.
		/// </summary>
		static void TestServer()
		{
			// A new instance replaces the old one instead of clearing it, so any code still
			// holding a reference to an earlier dictionary keeps seeing that earlier table. With
			// no comparer passed, string keys use the default equality, which is ordinal and
			// case-sensitive, so keys differing only in letter case stay separate entries.
			uriCache = new Dictionary<string, int>();
			// Every line uses the indexer setter rather than Add. When a key is already present,
			// its value is replaced instead of an ArgumentException being thrown. If AddConnection
			// ever returned null, the setter would throw ArgumentNullException and stop the build
			// partway, leaving uriCache holding a partly filled table. The integer passed to
			// AddConnection is only an argument; the stored value is the running position,
			// starting at 0 here and rising by one per line.
			uriCache[AspectEventArgs.AddConnection(30922)] = 0;
			uriCache[AspectEventArgs.AddConnection(30933)] = 1;
			uriCache[AspectEventArgs.AddConnection(30946)] = 2;
			uriCache[AspectEventArgs.AddConnection(30963)] = 3;
			uriCache[AspectEventArgs.AddConnection(30984)] = 4;
			uriCache[AspectEventArgs.AddConnection(30997)] = 5;
			uriCache[AspectEventArgs.AddConnection(31012)] = 6;
			uriCache[AspectEventArgs.AddConnection(31807)] = 7;
			uriCache[AspectEventArgs.AddConnection(31052)] = 8;
			uriCache[AspectEventArgs.AddConnection(31071)] = 9;
			uriCache[AspectEventArgs.AddConnection(31092)] = 10;
			uriCache[AspectEventArgs.AddConnection(31109)] = 11;
			uriCache[AspectEventArgs.AddConnection(31118)] = 12;
			uriCache[AspectEventArgs.AddConnection(31129)] = 13;
			uriCache[AspectEventArgs.AddConnection(31142)] = 14;
			uriCache[AspectEventArgs.AddConnection(31155)] = 15;
			uriCache[AspectEventArgs.AddConnection(31166)] = 16;
			uriCache[AspectEventArgs.AddConnection(31175)] = 17;
			uriCache[AspectEventArgs.AddConnection(31182)] = 18;
			uriCache[AspectEventArgs.AddConnection(31189)] = 19;
			uriCache[AspectEventArgs.AddConnection(31200)] = 20;
			uriCache[AspectEventArgs.AddConnection(31209)] = 21;
			uriCache[AspectEventArgs.AddConnection(31218)] = 22;
			uriCache[AspectEventArgs.AddConnection(31225)] = 23;
			uriCache[AspectEventArgs.AddConnection(31236)] = 24;
			uriCache[AspectEventArgs.AddConnection(31247)] = 25;
			uriCache[AspectEventArgs.AddConnection(31256)] = 26;
			uriCache[AspectEventArgs.AddConnection(31267)] = 27;
			uriCache[AspectEventArgs.AddConnection(31286)] = 28;
			uriCache[AspectEventArgs.AddConnection(31295)] = 29;
			uriCache[AspectEventArgs.AddConnection(31306)] = 30;
			uriCache[AspectEventArgs.AddConnection(31321)] = 31;
			uriCache[AspectEventArgs.AddConnection(31338)] = 32;
			uriCache[AspectEventArgs.AddConnection(31343)] = 33;
			uriCache[AspectEventArgs.AddConnection(31346)] = 34;
			uriCache[AspectEventArgs.AddConnection(31349)] = 35;
			uriCache[AspectEventArgs.AddConnection(31352)] = 36;
			uriCache[AspectEventArgs.AddConnection(31355)] = 37;
			uriCache[AspectEventArgs.AddConnection(31358)] = 38;
			uriCache[AspectEventArgs.AddConnection(31361)] = 39;
			// The argument drops here from the 313xx range to 166, yet the stored position carries
			// on at 40. The value assigned depends only on where the line sits in the sequence,
			// never on the size of its argument. The same holds a few lines down, where 163 is
			// passed for position 54.
			uriCache[AspectEventArgs.AddConnection(166)] = 40;
			uriCache[AspectEventArgs.AddConnection(31364)] = 41;
			uriCache[AspectEventArgs.AddConnection(31367)] = 42;
			uriCache[AspectEventArgs.AddConnection(31370)] = 43;
			uriCache[AspectEventArgs.AddConnection(31373)] = 44;
			uriCache[AspectEventArgs.AddConnection(31376)] = 45;
			uriCache[AspectEventArgs.AddConnection(31379)] = 46;
			uriCache[AspectEventArgs.AddConnection(31382)] = 47;
			uriCache[AspectEventArgs.AddConnection(31385)] = 48;
			uriCache[AspectEventArgs.AddConnection(31388)] = 49;
			uriCache[AspectEventArgs.AddConnection(31391)] = 50;
			uriCache[AspectEventArgs.AddConnection(31394)] = 51;
			uriCache[AspectEventArgs.AddConnection(31397)] = 52;
			uriCache[AspectEventArgs.AddConnection(31400)] = 53;
			uriCache[AspectEventArgs.AddConnection(163)] = 54;
			uriCache[AspectEventArgs.AddConnection(31403)] = 55;
			uriCache[AspectEventArgs.AddConnection(31406)] = 56;
			uriCache[AspectEventArgs.AddConnection(31409)] = 57;
			uriCache[AspectEventArgs.AddConnection(31412)] = 58;
			uriCache[AspectEventArgs.AddConnection(31415)] = 59;
			uriCache[AspectEventArgs.AddConnection(31438)] = 60;
			uriCache[AspectEventArgs.AddConnection(31457)] = 61;
			uriCache[AspectEventArgs.AddConnection(31482)] = 62;
			uriCache[AspectEventArgs.AddConnection(31505)] = 63;
			uriCache[AspectEventArgs.AddConnection(32229)] = 64;
			uriCache[AspectEventArgs.AddConnection(31545)] = 65;
			uriCache[AspectEventArgs.AddConnection(31548)] = 66;
			uriCache[AspectEventArgs.AddConnection(31551)] = 67;
			uriCache[AspectEventArgs.AddConnection(31554)] = 68;
			uriCache[AspectEventArgs.AddConnection(31557)] = 69;
			uriCache[AspectEventArgs.AddConnection(31560)] = 70;
			uriCache[AspectEventArgs.AddConnection(31563)] = 71;
			uriCache[AspectEventArgs.AddConnection(31566)] = 72;
			uriCache[AspectEventArgs.AddConnection(31569)] = 73;
			uriCache[AspectEventArgs.AddConnection(31572)] = 74;
			uriCache[AspectEventArgs.AddConnection(31575)] = 75;
			uriCache[AspectEventArgs.AddConnection(31578)] = 76;
			uriCache[AspectEventArgs.AddConnection(31581)] = 77;
			uriCache[AspectEventArgs.AddConnection(31584)] = 78;
			uriCache[AspectEventArgs.AddConnection(31587)] = 79;
			uriCache[AspectEventArgs.AddConnection(31590)] = 80;
			uriCache[AspectEventArgs.AddConnection(31593)] = 81;
			uriCache[AspectEventArgs.AddConnection(31596)] = 82;
			uriCache[AspectEventArgs.AddConnection(31599)] = 83;
			uriCache[AspectEventArgs.AddConnection(31602)] = 84;
			uriCache[AspectEventArgs.AddConnection(31605)] = 85;
			uriCache[AspectEventArgs.AddConnection(31608)] = 86;
			uriCache[AspectEventArgs.AddConnection(31611)] = 87;
			uriCache[AspectEventArgs.AddConnection(31614)] = 88;
			uriCache[AspectEventArgs.AddConnection(31617)] = 89;
			uriCache[AspectEventArgs.AddConnection(31620)] = 90;
			uriCache[AspectEventArgs.AddConnection(31623)] = 91;
			uriCache[AspectEventArgs.AddConnection(31642)] = 92;
			uriCache[AspectEventArgs.AddConnection(31649)] = 93;
			uriCache[AspectEventArgs.AddConnection(31670)] = 94;
			// Argument 32041 is passed here for position 95 and again for positions 97, 109, 111,
			// 112, 117 and 125. Provided AddConnection yields the same string for the same
			// argument, each later line overwrites the earlier value. That key then ends up mapped
			// to 125, and positions 95, 97, 109, 111, 112 and 117 leave no entry of their own in
			// the final table.
			uriCache[AspectEventArgs.AddConnection(32041)] = 95;
			uriCache[AspectEventArgs.AddConnection(38015)] = 96;
			uriCache[AspectEventArgs.AddConnection(32041)] = 97;
			uriCache[AspectEventArgs.AddConnection(32054)] = 98;
			uriCache[AspectEventArgs.AddConnection(31762)] = 99;
			uriCache[AspectEventArgs.AddConnection(32083)] = 100;
			uriCache[AspectEventArgs.AddConnection(32164)] = 101;
			uriCache[AspectEventArgs.AddConnection(31961)] = 102;
			uriCache[AspectEventArgs.AddConnection(31974)] = 103;
			uriCache[AspectEventArgs.AddConnection(32251)] = 104;
			uriCache[AspectEventArgs.AddConnection(32181)] = 105;
			uriCache[AspectEventArgs.AddConnection(33275)] = 106;
			uriCache[AspectEventArgs.AddConnection(31882)] = 107;
			uriCache[AspectEventArgs.AddConnection(32483)] = 108;
			uriCache[AspectEventArgs.AddConnection(32041)] = 109;
			uriCache[AspectEventArgs.AddConnection(33388)] = 110;
			uriCache[AspectEventArgs.AddConnection(32041)] = 111;
			uriCache[AspectEventArgs.AddConnection(32041)] = 112;
			uriCache[AspectEventArgs.AddConnection(31526)] = 113;
			uriCache[AspectEventArgs.AddConnection(31031)] = 114;
			uriCache[AspectEventArgs.AddConnection(31830)] = 115;
			uriCache[AspectEventArgs.AddConnection(32108)] = 116;
			uriCache[AspectEventArgs.AddConnection(32041)] = 117;
			uriCache[AspectEventArgs.AddConnection(31948)] = 118;
			uriCache[AspectEventArgs.AddConnection(32416)] = 119;
			uriCache[AspectEventArgs.AddConnection(32272)] = 120;
			uriCache[AspectEventArgs.AddConnection(32636)] = 121;
			uriCache[AspectEventArgs.AddConnection(33740)] = 122;
			uriCache[AspectEventArgs.AddConnection(31909)] = 123;
			uriCache[AspectEventArgs.AddConnection(32561)] = 124;
			uriCache[AspectEventArgs.AddConnection(32041)] = 125;
			uriCache[AspectEventArgs.AddConnection(33853)] = 126;
			uriCache[AspectEventArgs.AddConnection(33369)] = 127;
			uriCache[AspectEventArgs.AddConnection(31691)] = 128;
			uriCache[AspectEventArgs.AddConnection(31712)] = 129;
			uriCache[AspectEventArgs.AddConnection(31721)] = 130;
			uriCache[AspectEventArgs.AddConnection(31790)] = 131;
			uriCache[AspectEventArgs.AddConnection(31755)] = 132;
			uriCache[AspectEventArgs.AddConnection(32741)] = 133;
			uriCache[AspectEventArgs.AddConnection(31775)] = 134;
			uriCache[AspectEventArgs.AddConnection(32326)] = 135;
			uriCache[AspectEventArgs.AddConnection(32917)] = 136;
			uriCache[AspectEventArgs.AddConnection(32434)] = 137;
			uriCache[AspectEventArgs.AddConnection(31855)] = 138;
			uriCache[AspectEventArgs.AddConnection(32610)] = 139;
			// Argument 31129 was already used for position 13. Under the same condition, this line
			// moves that key's value to 140, so 13 no longer appears as any value once the method
			// finishes. Reordering these two lines would instead leave the key at 13 and drop
			// position 140.
			uriCache[AspectEventArgs.AddConnection(31129)] = 140;
			uriCache[AspectEventArgs.AddConnection(32834)] = 141;
			uriCache[AspectEventArgs.AddConnection(32283)] = 142;
			uriCache[AspectEventArgs.AddConnection(32760)] = 143;
			uriCache[AspectEventArgs.AddConnection(32677)] = 144;
			uriCache[AspectEventArgs.AddConnection(32811)] = 145;
			uriCache[AspectEventArgs.AddConnection(32890)] = 146;
			uriCache[AspectEventArgs.AddConnection(32240)] = 147;
			uriCache[AspectEventArgs.AddConnection(32631)] = 148;
			uriCache[AspectEventArgs.AddConnection(32022)] = 149;
			uriCache[AspectEventArgs.AddConnection(31993)] = 150;
			uriCache[AspectEventArgs.AddConnection(32352)] = 151;
			uriCache[AspectEventArgs.AddConnection(32587)] = 152;
			uriCache[AspectEventArgs.AddConnection(32488)] = 153;
			uriCache[AspectEventArgs.AddConnection(32135)] = 154;
			uriCache[AspectEventArgs.AddConnection(32707)] = 155;
			uriCache[AspectEventArgs.AddConnection(32662)] = 156;
			uriCache[AspectEventArgs.AddConnection(32784)] = 157;
			uriCache[AspectEventArgs.AddConnection(32204)] = 158;
			uriCache[AspectEventArgs.AddConnection(32991)] = 159;
			uriCache[AspectEventArgs.AddConnection(32936)] = 160;
			uriCache[AspectEventArgs.AddConnection(32949)] = 161;
			uriCache[AspectEventArgs.AddConnection(33015)] = 162;
			uriCache[AspectEventArgs.AddConnection(32972)] = 163;
			uriCache[AspectEventArgs.AddConnection(33004)] = 164;
			uriCache[AspectEventArgs.AddConnection(32429)] = 165;
			uriCache[AspectEventArgs.AddConnection(33028)] = 166;
			uriCache[AspectEventArgs.AddConnection(33100)] = 167;
			uriCache[AspectEventArgs.AddConnection(33045)] = 168;
			uriCache[AspectEventArgs.AddConnection(33058)] = 169;
			uriCache[AspectEventArgs.AddConnection(33081)] = 170;
			uriCache[AspectEventArgs.AddConnection(33168)] = 171;
			uriCache[AspectEventArgs.AddConnection(33113)] = 172;
			uriCache[AspectEventArgs.AddConnection(33126)] = 173;
			uriCache[AspectEventArgs.AddConnection(33149)] = 174;
			uriCache[AspectEventArgs.AddConnection(32655)] = 175;
			uriCache[AspectEventArgs.AddConnection(33181)] = 176;
			uriCache[AspectEventArgs.AddConnection(33249)] = 177;
			uriCache[AspectEventArgs.AddConnection(33194)] = 178;
			uriCache[AspectEventArgs.AddConnection(33207)] = 179;
			uriCache[AspectEventArgs.AddConnection(33262)] = 180;
			uriCache[AspectEventArgs.AddConnection(33230)] = 181;
			uriCache[AspectEventArgs.AddConnection(32873)] = 182;
			uriCache[AspectEventArgs.AddConnection(32470)] = 183;
			uriCache[AspectEventArgs.AddConnection(33343)] = 184;
			uriCache[AspectEventArgs.AddConnection(33288)] = 185;
			uriCache[AspectEventArgs.AddConnection(33301)] = 186;
			uriCache[AspectEventArgs.AddConnection(33324)] = 187;
			uriCache[AspectEventArgs.AddConnection(33356)] = 188;
			uriCache[AspectEventArgs.AddConnection(32696)] = 189;
			uriCache[AspectEventArgs.AddConnection(32566)] = 190;
			uriCache[AspectEventArgs.AddConnection(33456)] = 191;
			uriCache[AspectEventArgs.AddConnection(33401)] = 192;
			uriCache[AspectEventArgs.AddConnection(33414)] = 193;
			uriCache[AspectEventArgs.AddConnection(33480)] = 194;
			uriCache[AspectEventArgs.AddConnection(33437)] = 195;
			uriCache[AspectEventArgs.AddConnection(33469)] = 196;
			uriCache[AspectEventArgs.AddConnection(32513)] = 197;
			uriCache[AspectEventArgs.AddConnection(33493)] = 198;
			uriCache[AspectEventArgs.AddConnection(33565)] = 199;
			uriCache[AspectEventArgs.AddConnection(33510)] = 200;
			uriCache[AspectEventArgs.AddConnection(33523)] = 201;
			uriCache[AspectEventArgs.AddConnection(33546)] = 202;
			uriCache[AspectEventArgs.AddConnection(33633)] = 203;
			uriCache[AspectEventArgs.AddConnection(33578)] = 204;
			uriCache[AspectEventArgs.AddConnection(33591)] = 205;
			uriCache[AspectEventArgs.AddConnection(33614)] = 206;
			uriCache[AspectEventArgs.AddConnection(32866)] = 207;
			uriCache[AspectEventArgs.AddConnection(33646)] = 208;
			uriCache[AspectEventArgs.AddConnection(33714)] = 209;
			uriCache[AspectEventArgs.AddConnection(33659)] = 210;
			uriCache[AspectEventArgs.AddConnection(33672)] = 211;
			uriCache[AspectEventArgs.AddConnection(33727)] = 212;
			uriCache[AspectEventArgs.AddConnection(33695)] = 213;
			uriCache[AspectEventArgs.AddConnection(32728)] = 214;
			uriCache[AspectEventArgs.AddConnection(32548)] = 215;
			uriCache[AspectEventArgs.AddConnection(33808)] = 216;
			uriCache[AspectEventArgs.AddConnection(33753)] = 217;
			uriCache[AspectEventArgs.AddConnection(33766)] = 218;
			uriCache[AspectEventArgs.AddConnection(33789)] = 219;
			uriCache[AspectEventArgs.AddConnection(33821)] = 220;
			uriCache[AspectEventArgs.AddConnection(32773)] = 221;
			// This is the final assignment, for position 222. With the overwritten keys described
			// above, the finished dictionary holds fewer than 223 entries, so a caller should not
			// expect Count to equal the highest position plus one. Nor should it expect every
			// integer from 0 to 222 to appear as a value.
			uriCache[AspectEventArgs.AddConnection(33834)] = 222;
		}
    }
}
