/*
 * Builds a static lookup table that maps strings returned by TemplateDesigner.AllocateStore to
 * small integer codes for the partial ViewConverter class. FindPage creates a fresh
 * Dictionary<string, int> and stores it in the shared static field nextLock. It then fills the
 * dictionary with 223 assignments whose values run from 0 to 222 in the order the lines appear.
 * Each key is whatever AllocateStore returns for its numeric argument, so which keys exist and
 * whether two lines collide depend on that method. Code that reads nextLock sees these entries
 * only after FindPage has run.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using CoreGraphics;
using Foundation;
using AppKit;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class ViewConverter : PluginOptions
	{
		/// <summary>
		/// Takes no arguments and returns nothing; its only effect is to replace and fill nextLock.
		/// The method is static, so it writes the one table shared by every ViewConverter instance
		/// rather than per-object state. Running it again rebuilds an equivalent table from scratch
		/// instead of adding to the old one.
		/// </summary>
		static void FindPage()
		{
			// A new dictionary is allocated instead of clearing the existing one. A repeat call
			// therefore drops every earlier entry, while any caller still holding the previous
			// reference keeps reading that old table. The dictionary uses the default string
			// comparer, which is ordinal and case-sensitive, so a lookup key must match the stored
			// string character for character.
			nextLock = new Dictionary<string, int>();
			// Each line writes through the indexer rather than calling Add. The indexer inserts a
			// missing key and replaces the value of an existing one, where Add would throw on a
			// duplicate. A null return from AllocateStore would still throw ArgumentNullException
			// at the indexer. Because nextLock has already been assigned above, such a failure
			// would leave the shared field holding a partly filled table.
			nextLock[TemplateDesigner.AllocateStore(30922)] = 0;
			nextLock[TemplateDesigner.AllocateStore(30933)] = 1;
			nextLock[TemplateDesigner.AllocateStore(30946)] = 2;
			nextLock[TemplateDesigner.AllocateStore(30963)] = 3;
			nextLock[TemplateDesigner.AllocateStore(30984)] = 4;
			nextLock[TemplateDesigner.AllocateStore(30997)] = 5;
			nextLock[TemplateDesigner.AllocateStore(31012)] = 6;
			nextLock[TemplateDesigner.AllocateStore(31807)] = 7;
			nextLock[TemplateDesigner.AllocateStore(31052)] = 8;
			nextLock[TemplateDesigner.AllocateStore(31071)] = 9;
			nextLock[TemplateDesigner.AllocateStore(31092)] = 10;
			nextLock[TemplateDesigner.AllocateStore(31109)] = 11;
			nextLock[TemplateDesigner.AllocateStore(31118)] = 12;
			nextLock[TemplateDesigner.AllocateStore(31129)] = 13;
			nextLock[TemplateDesigner.AllocateStore(31142)] = 14;
			nextLock[TemplateDesigner.AllocateStore(31155)] = 15;
			nextLock[TemplateDesigner.AllocateStore(31166)] = 16;
			nextLock[TemplateDesigner.AllocateStore(31175)] = 17;
			nextLock[TemplateDesigner.AllocateStore(31182)] = 18;
			nextLock[TemplateDesigner.AllocateStore(31189)] = 19;
			nextLock[TemplateDesigner.AllocateStore(31200)] = 20;
			nextLock[TemplateDesigner.AllocateStore(31209)] = 21;
			nextLock[TemplateDesigner.AllocateStore(31218)] = 22;
			nextLock[TemplateDesigner.AllocateStore(31225)] = 23;
			nextLock[TemplateDesigner.AllocateStore(31236)] = 24;
			nextLock[TemplateDesigner.AllocateStore(31247)] = 25;
			nextLock[TemplateDesigner.AllocateStore(31256)] = 26;
			nextLock[TemplateDesigner.AllocateStore(31267)] = 27;
			nextLock[TemplateDesigner.AllocateStore(31286)] = 28;
			nextLock[TemplateDesigner.AllocateStore(31295)] = 29;
			nextLock[TemplateDesigner.AllocateStore(31306)] = 30;
			nextLock[TemplateDesigner.AllocateStore(31321)] = 31;
			nextLock[TemplateDesigner.AllocateStore(31338)] = 32;
			nextLock[TemplateDesigner.AllocateStore(31343)] = 33;
			nextLock[TemplateDesigner.AllocateStore(31346)] = 34;
			nextLock[TemplateDesigner.AllocateStore(31349)] = 35;
			nextLock[TemplateDesigner.AllocateStore(31352)] = 36;
			nextLock[TemplateDesigner.AllocateStore(31355)] = 37;
			nextLock[TemplateDesigner.AllocateStore(31358)] = 38;
			nextLock[TemplateDesigner.AllocateStore(31361)] = 39;
			// The code assigned here is 40 simply because this is the forty-first line. Values
			// depend only on position in this list, never on the argument passed to AllocateStore,
			// even where the argument breaks from the surrounding numeric run.
			nextLock[TemplateDesigner.AllocateStore(166)] = 40;
			nextLock[TemplateDesigner.AllocateStore(31364)] = 41;
			nextLock[TemplateDesigner.AllocateStore(31367)] = 42;
			nextLock[TemplateDesigner.AllocateStore(31370)] = 43;
			nextLock[TemplateDesigner.AllocateStore(31373)] = 44;
			nextLock[TemplateDesigner.AllocateStore(31376)] = 45;
			nextLock[TemplateDesigner.AllocateStore(31379)] = 46;
			nextLock[TemplateDesigner.AllocateStore(31382)] = 47;
			nextLock[TemplateDesigner.AllocateStore(31385)] = 48;
			nextLock[TemplateDesigner.AllocateStore(31388)] = 49;
			nextLock[TemplateDesigner.AllocateStore(31391)] = 50;
			nextLock[TemplateDesigner.AllocateStore(31394)] = 51;
			nextLock[TemplateDesigner.AllocateStore(31397)] = 52;
			nextLock[TemplateDesigner.AllocateStore(31400)] = 53;
			nextLock[TemplateDesigner.AllocateStore(163)] = 54;
			nextLock[TemplateDesigner.AllocateStore(31403)] = 55;
			nextLock[TemplateDesigner.AllocateStore(31406)] = 56;
			nextLock[TemplateDesigner.AllocateStore(31409)] = 57;
			nextLock[TemplateDesigner.AllocateStore(31412)] = 58;
			nextLock[TemplateDesigner.AllocateStore(31415)] = 59;
			nextLock[TemplateDesigner.AllocateStore(31438)] = 60;
			nextLock[TemplateDesigner.AllocateStore(31457)] = 61;
			nextLock[TemplateDesigner.AllocateStore(31482)] = 62;
			nextLock[TemplateDesigner.AllocateStore(31505)] = 63;
			// Since every code is one more than the line before, inserting, removing or reordering
			// a line shifts the value of every later key. That changes what any reader of nextLock
			// gets back for those strings.
			nextLock[TemplateDesigner.AllocateStore(32229)] = 64;
			nextLock[TemplateDesigner.AllocateStore(31545)] = 65;
			nextLock[TemplateDesigner.AllocateStore(31548)] = 66;
			nextLock[TemplateDesigner.AllocateStore(31551)] = 67;
			nextLock[TemplateDesigner.AllocateStore(31554)] = 68;
			nextLock[TemplateDesigner.AllocateStore(31557)] = 69;
			nextLock[TemplateDesigner.AllocateStore(31560)] = 70;
			nextLock[TemplateDesigner.AllocateStore(31563)] = 71;
			nextLock[TemplateDesigner.AllocateStore(31566)] = 72;
			nextLock[TemplateDesigner.AllocateStore(31569)] = 73;
			nextLock[TemplateDesigner.AllocateStore(31572)] = 74;
			nextLock[TemplateDesigner.AllocateStore(31575)] = 75;
			nextLock[TemplateDesigner.AllocateStore(31578)] = 76;
			nextLock[TemplateDesigner.AllocateStore(31581)] = 77;
			nextLock[TemplateDesigner.AllocateStore(31584)] = 78;
			nextLock[TemplateDesigner.AllocateStore(31587)] = 79;
			nextLock[TemplateDesigner.AllocateStore(31590)] = 80;
			nextLock[TemplateDesigner.AllocateStore(31593)] = 81;
			nextLock[TemplateDesigner.AllocateStore(31596)] = 82;
			nextLock[TemplateDesigner.AllocateStore(31599)] = 83;
			nextLock[TemplateDesigner.AllocateStore(31602)] = 84;
			nextLock[TemplateDesigner.AllocateStore(31605)] = 85;
			nextLock[TemplateDesigner.AllocateStore(31608)] = 86;
			nextLock[TemplateDesigner.AllocateStore(31611)] = 87;
			nextLock[TemplateDesigner.AllocateStore(31614)] = 88;
			nextLock[TemplateDesigner.AllocateStore(31617)] = 89;
			nextLock[TemplateDesigner.AllocateStore(31620)] = 90;
			nextLock[TemplateDesigner.AllocateStore(31623)] = 91;
			nextLock[TemplateDesigner.AllocateStore(31642)] = 92;
			nextLock[TemplateDesigner.AllocateStore(31649)] = 93;
			nextLock[TemplateDesigner.AllocateStore(31670)] = 94;
			// The argument 32041 appears again at codes 97, 109, 111, 112, 117 and 125. If
			// AllocateStore returns equal strings for equal arguments, each repeat overwrites the
			// value stored by the one before. The key then ends up holding 125, the last value
			// written, and a lookup on that string never yields 95 or the other earlier codes.
			nextLock[TemplateDesigner.AllocateStore(32041)] = 95;
			nextLock[TemplateDesigner.AllocateStore(38015)] = 96;
			nextLock[TemplateDesigner.AllocateStore(32041)] = 97;
			nextLock[TemplateDesigner.AllocateStore(32054)] = 98;
			nextLock[TemplateDesigner.AllocateStore(31762)] = 99;
			nextLock[TemplateDesigner.AllocateStore(32083)] = 100;
			nextLock[TemplateDesigner.AllocateStore(32164)] = 101;
			nextLock[TemplateDesigner.AllocateStore(31961)] = 102;
			nextLock[TemplateDesigner.AllocateStore(31974)] = 103;
			nextLock[TemplateDesigner.AllocateStore(32251)] = 104;
			nextLock[TemplateDesigner.AllocateStore(32181)] = 105;
			nextLock[TemplateDesigner.AllocateStore(33275)] = 106;
			nextLock[TemplateDesigner.AllocateStore(31882)] = 107;
			nextLock[TemplateDesigner.AllocateStore(32483)] = 108;
			nextLock[TemplateDesigner.AllocateStore(32041)] = 109;
			nextLock[TemplateDesigner.AllocateStore(33388)] = 110;
			nextLock[TemplateDesigner.AllocateStore(32041)] = 111;
			nextLock[TemplateDesigner.AllocateStore(32041)] = 112;
			nextLock[TemplateDesigner.AllocateStore(31526)] = 113;
			nextLock[TemplateDesigner.AllocateStore(31031)] = 114;
			nextLock[TemplateDesigner.AllocateStore(31830)] = 115;
			nextLock[TemplateDesigner.AllocateStore(32108)] = 116;
			nextLock[TemplateDesigner.AllocateStore(32041)] = 117;
			nextLock[TemplateDesigner.AllocateStore(31948)] = 118;
			nextLock[TemplateDesigner.AllocateStore(32416)] = 119;
			nextLock[TemplateDesigner.AllocateStore(32272)] = 120;
			nextLock[TemplateDesigner.AllocateStore(32636)] = 121;
			nextLock[TemplateDesigner.AllocateStore(33740)] = 122;
			nextLock[TemplateDesigner.AllocateStore(31909)] = 123;
			nextLock[TemplateDesigner.AllocateStore(32561)] = 124;
			// This is the last line that passes 32041, so under the equal-strings condition above
			// it settles that key's value at 125. No later line writes it again.
			nextLock[TemplateDesigner.AllocateStore(32041)] = 125;
			nextLock[TemplateDesigner.AllocateStore(33853)] = 126;
			nextLock[TemplateDesigner.AllocateStore(33369)] = 127;
			nextLock[TemplateDesigner.AllocateStore(31691)] = 128;
			nextLock[TemplateDesigner.AllocateStore(31712)] = 129;
			nextLock[TemplateDesigner.AllocateStore(31721)] = 130;
			nextLock[TemplateDesigner.AllocateStore(31790)] = 131;
			nextLock[TemplateDesigner.AllocateStore(31755)] = 132;
			nextLock[TemplateDesigner.AllocateStore(32741)] = 133;
			nextLock[TemplateDesigner.AllocateStore(31775)] = 134;
			nextLock[TemplateDesigner.AllocateStore(32326)] = 135;
			nextLock[TemplateDesigner.AllocateStore(32917)] = 136;
			nextLock[TemplateDesigner.AllocateStore(32434)] = 137;
			nextLock[TemplateDesigner.AllocateStore(31855)] = 138;
			nextLock[TemplateDesigner.AllocateStore(32610)] = 139;
			nextLock[TemplateDesigner.AllocateStore(32855)] = 140;
			nextLock[TemplateDesigner.AllocateStore(32834)] = 141;
			nextLock[TemplateDesigner.AllocateStore(32283)] = 142;
			nextLock[TemplateDesigner.AllocateStore(32760)] = 143;
			nextLock[TemplateDesigner.AllocateStore(32677)] = 144;
			nextLock[TemplateDesigner.AllocateStore(32811)] = 145;
			nextLock[TemplateDesigner.AllocateStore(32890)] = 146;
			nextLock[TemplateDesigner.AllocateStore(32240)] = 147;
			nextLock[TemplateDesigner.AllocateStore(32631)] = 148;
			nextLock[TemplateDesigner.AllocateStore(32022)] = 149;
			nextLock[TemplateDesigner.AllocateStore(31993)] = 150;
			nextLock[TemplateDesigner.AllocateStore(32352)] = 151;
			nextLock[TemplateDesigner.AllocateStore(32587)] = 152;
			nextLock[TemplateDesigner.AllocateStore(32488)] = 153;
			nextLock[TemplateDesigner.AllocateStore(32135)] = 154;
			nextLock[TemplateDesigner.AllocateStore(32707)] = 155;
			nextLock[TemplateDesigner.AllocateStore(32662)] = 156;
			nextLock[TemplateDesigner.AllocateStore(32784)] = 157;
			nextLock[TemplateDesigner.AllocateStore(32204)] = 158;
			nextLock[TemplateDesigner.AllocateStore(32991)] = 159;
			nextLock[TemplateDesigner.AllocateStore(32936)] = 160;
			nextLock[TemplateDesigner.AllocateStore(32949)] = 161;
			nextLock[TemplateDesigner.AllocateStore(33015)] = 162;
			nextLock[TemplateDesigner.AllocateStore(32972)] = 163;
			nextLock[TemplateDesigner.AllocateStore(33004)] = 164;
			nextLock[TemplateDesigner.AllocateStore(32429)] = 165;
			nextLock[TemplateDesigner.AllocateStore(33028)] = 166;
			nextLock[TemplateDesigner.AllocateStore(33100)] = 167;
			nextLock[TemplateDesigner.AllocateStore(33045)] = 168;
			nextLock[TemplateDesigner.AllocateStore(33058)] = 169;
			nextLock[TemplateDesigner.AllocateStore(33081)] = 170;
			nextLock[TemplateDesigner.AllocateStore(33168)] = 171;
			nextLock[TemplateDesigner.AllocateStore(33113)] = 172;
			nextLock[TemplateDesigner.AllocateStore(33126)] = 173;
			nextLock[TemplateDesigner.AllocateStore(33149)] = 174;
			nextLock[TemplateDesigner.AllocateStore(32655)] = 175;
			nextLock[TemplateDesigner.AllocateStore(33181)] = 176;
			nextLock[TemplateDesigner.AllocateStore(33249)] = 177;
			nextLock[TemplateDesigner.AllocateStore(33194)] = 178;
			nextLock[TemplateDesigner.AllocateStore(33207)] = 179;
			nextLock[TemplateDesigner.AllocateStore(33262)] = 180;
			nextLock[TemplateDesigner.AllocateStore(33230)] = 181;
			nextLock[TemplateDesigner.AllocateStore(32873)] = 182;
			nextLock[TemplateDesigner.AllocateStore(32470)] = 183;
			nextLock[TemplateDesigner.AllocateStore(33343)] = 184;
			nextLock[TemplateDesigner.AllocateStore(33288)] = 185;
			nextLock[TemplateDesigner.AllocateStore(33301)] = 186;
			nextLock[TemplateDesigner.AllocateStore(33324)] = 187;
			nextLock[TemplateDesigner.AllocateStore(33356)] = 188;
			nextLock[TemplateDesigner.AllocateStore(32696)] = 189;
			nextLock[TemplateDesigner.AllocateStore(32566)] = 190;
			nextLock[TemplateDesigner.AllocateStore(33456)] = 191;
			nextLock[TemplateDesigner.AllocateStore(33401)] = 192;
			nextLock[TemplateDesigner.AllocateStore(33414)] = 193;
			nextLock[TemplateDesigner.AllocateStore(33480)] = 194;
			nextLock[TemplateDesigner.AllocateStore(33437)] = 195;
			nextLock[TemplateDesigner.AllocateStore(33469)] = 196;
			nextLock[TemplateDesigner.AllocateStore(32513)] = 197;
			nextLock[TemplateDesigner.AllocateStore(33493)] = 198;
			nextLock[TemplateDesigner.AllocateStore(33565)] = 199;
			nextLock[TemplateDesigner.AllocateStore(33510)] = 200;
			nextLock[TemplateDesigner.AllocateStore(33523)] = 201;
			nextLock[TemplateDesigner.AllocateStore(33546)] = 202;
			nextLock[TemplateDesigner.AllocateStore(33633)] = 203;
			nextLock[TemplateDesigner.AllocateStore(33578)] = 204;
			nextLock[TemplateDesigner.AllocateStore(33591)] = 205;
			nextLock[TemplateDesigner.AllocateStore(33614)] = 206;
			nextLock[TemplateDesigner.AllocateStore(32866)] = 207;
			nextLock[TemplateDesigner.AllocateStore(33646)] = 208;
			nextLock[TemplateDesigner.AllocateStore(33714)] = 209;
			nextLock[TemplateDesigner.AllocateStore(33659)] = 210;
			nextLock[TemplateDesigner.AllocateStore(33672)] = 211;
			nextLock[TemplateDesigner.AllocateStore(33727)] = 212;
			nextLock[TemplateDesigner.AllocateStore(33695)] = 213;
			nextLock[TemplateDesigner.AllocateStore(32728)] = 214;
			nextLock[TemplateDesigner.AllocateStore(32548)] = 215;
			nextLock[TemplateDesigner.AllocateStore(33808)] = 216;
			nextLock[TemplateDesigner.AllocateStore(33753)] = 217;
			nextLock[TemplateDesigner.AllocateStore(33766)] = 218;
			nextLock[TemplateDesigner.AllocateStore(33789)] = 219;
			nextLock[TemplateDesigner.AllocateStore(33821)] = 220;
			nextLock[TemplateDesigner.AllocateStore(32773)] = 221;
			// This final assignment tops the codes out at 222, so 223 values are written in all.
			// The dictionary ends with at most 223 keys, and with fewer whenever two calls return
			// equal strings. For example, the seven 32041 lines would collapse to a single entry,
			// giving a Count of 217. A search by value finds no key for any code whose key was
			// later overwritten.
			nextLock[TemplateDesigner.AllocateStore(33834)] = 222;
		}
	}
}
