/*
 * Builds the static lookup generatorCount, which maps each string returned by
 * TemplateDesigner.AllocateStore to an integer index from 0 through 222, numbered in the order the
 * lines are written. SelectFunction is the only member in this file. It first points the field at
 * a fresh dictionary, then makes one indexer assignment per entry, so every call rebuilds the
 * whole table. No comparer is passed to the constructor, so keys are matched with the default
 * ordinal, case-sensitive string comparison. Because the indexer is used rather than Add, a
 * repeated key never throws; its later value replaces the earlier one.
 */
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography;

using Foundation;
using AppKit;
using ObjCRuntime;
using CoreAnimation;
using CoreGraphics;
using CoreFoundation;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class ViewConverter : PluginOptions
	{
		/// <summary>
		/// Takes no arguments and returns nothing; its only effect is the new value of
		/// generatorCount. Calling it again replaces the field with a new dictionary, so any
		/// reference to the old dictionary taken earlier keeps its old contents while the field
		/// points to the new one.
		/// </summary>
		static void SelectFunction(){
			// The field is assigned before any entry is added. If an AllocateStore call throws
			// part-way, generatorCount is left holding a partly filled dictionary, and code that
			// reads the field during the fill sees only the entries added so far.
			generatorCount = new Dictionary<string, int> ();
			// Each line calls AllocateStore with its numeric argument first, then stores the index
			// through the indexer. A null result would make the indexer throw
			// ArgumentNullException. Worked example: after the method runs, a lookup with the
			// string returned for 30922 gives 0, and one with the string returned for 31338 gives
			// 32.
			generatorCount[TemplateDesigner.AllocateStore(30922)] = 0;
			generatorCount[TemplateDesigner.AllocateStore(30933)] = 1;
			generatorCount[TemplateDesigner.AllocateStore(30946)] = 2;
			generatorCount[TemplateDesigner.AllocateStore(30963)] = 3;
			generatorCount[TemplateDesigner.AllocateStore(30984)] = 4;
			generatorCount[TemplateDesigner.AllocateStore(30997)] = 5;
			generatorCount[TemplateDesigner.AllocateStore(31012)] = 6;
			// Arguments do not rise in step with the indices: 31807 sits between 31012 and 31052
			// here. The index of an entry comes from its position in this list, not from the size
			// of its argument.
			generatorCount[TemplateDesigner.AllocateStore(31807)] = 7;
			generatorCount[TemplateDesigner.AllocateStore(31052)] = 8;
			generatorCount[TemplateDesigner.AllocateStore(31071)] = 9;
			generatorCount[TemplateDesigner.AllocateStore(31092)] = 10;
			generatorCount[TemplateDesigner.AllocateStore(31109)] = 11;
			generatorCount[TemplateDesigner.AllocateStore(31118)] = 12;
			generatorCount[TemplateDesigner.AllocateStore(31129)] = 13;
			generatorCount[TemplateDesigner.AllocateStore(31142)] = 14;
			generatorCount[TemplateDesigner.AllocateStore(31155)] = 15;
			generatorCount[TemplateDesigner.AllocateStore(31166)] = 16;
			generatorCount[TemplateDesigner.AllocateStore(31175)] = 17;
			generatorCount[TemplateDesigner.AllocateStore(31182)] = 18;
			generatorCount[TemplateDesigner.AllocateStore(31189)] = 19;
			generatorCount[TemplateDesigner.AllocateStore(31200)] = 20;
			generatorCount[TemplateDesigner.AllocateStore(31209)] = 21;
			generatorCount[TemplateDesigner.AllocateStore(31218)] = 22;
			generatorCount[TemplateDesigner.AllocateStore(31225)] = 23;
			generatorCount[TemplateDesigner.AllocateStore(31236)] = 24;
			generatorCount[TemplateDesigner.AllocateStore(31247)] = 25;
			generatorCount[TemplateDesigner.AllocateStore(31256)] = 26;
			generatorCount[TemplateDesigner.AllocateStore(31267)] = 27;
			generatorCount[TemplateDesigner.AllocateStore(31286)] = 28;
			generatorCount[TemplateDesigner.AllocateStore(31295)] = 29;
			generatorCount[TemplateDesigner.AllocateStore(31306)] = 30;
			generatorCount[TemplateDesigner.AllocateStore(31321)] = 31;
			generatorCount[TemplateDesigner.AllocateStore(31338)] = 32;
			// From this entry through index 59, the arguments rise by exactly 3 per line (31343,
			// 31346, and so on). The only breaks are 166 at index 40 and 163 at index 54. The
			// indices still rise by one per line across those breaks.
			generatorCount[TemplateDesigner.AllocateStore(31343)] = 33;
			generatorCount[TemplateDesigner.AllocateStore(31346)] = 34;
			generatorCount[TemplateDesigner.AllocateStore(31349)] = 35;
			generatorCount[TemplateDesigner.AllocateStore(31352)] = 36;
			generatorCount[TemplateDesigner.AllocateStore(31355)] = 37;
			generatorCount[TemplateDesigner.AllocateStore(31358)] = 38;
			generatorCount[TemplateDesigner.AllocateStore(31361)] = 39;
			generatorCount[TemplateDesigner.AllocateStore(166)] = 40;
			generatorCount[TemplateDesigner.AllocateStore(31364)] = 41;
			generatorCount[TemplateDesigner.AllocateStore(31367)] = 42;
			generatorCount[TemplateDesigner.AllocateStore(31370)] = 43;
			generatorCount[TemplateDesigner.AllocateStore(31373)] = 44;
			generatorCount[TemplateDesigner.AllocateStore(31376)] = 45;
			generatorCount[TemplateDesigner.AllocateStore(31379)] = 46;
			generatorCount[TemplateDesigner.AllocateStore(31382)] = 47;
			generatorCount[TemplateDesigner.AllocateStore(31385)] = 48;
			generatorCount[TemplateDesigner.AllocateStore(31388)] = 49;
			generatorCount[TemplateDesigner.AllocateStore(31391)] = 50;
			generatorCount[TemplateDesigner.AllocateStore(31394)] = 51;
			generatorCount[TemplateDesigner.AllocateStore(31397)] = 52;
			generatorCount[TemplateDesigner.AllocateStore(31400)] = 53;
			generatorCount[TemplateDesigner.AllocateStore(163)] = 54;
			generatorCount[TemplateDesigner.AllocateStore(31403)] = 55;
			generatorCount[TemplateDesigner.AllocateStore(31406)] = 56;
			generatorCount[TemplateDesigner.AllocateStore(31409)] = 57;
			generatorCount[TemplateDesigner.AllocateStore(31412)] = 58;
			generatorCount[TemplateDesigner.AllocateStore(31415)] = 59;
			generatorCount[TemplateDesigner.AllocateStore(31438)] = 60;
			generatorCount[TemplateDesigner.AllocateStore(31457)] = 61;
			generatorCount[TemplateDesigner.AllocateStore(31482)] = 62;
			generatorCount[TemplateDesigner.AllocateStore(31505)] = 63;
			generatorCount[TemplateDesigner.AllocateStore(32229)] = 64;
			// From index 65 through 91 the arguments again rise by 3 per line, from 31545 up to
			// 31623, which is 26 steps for 26 index increments.
			generatorCount[TemplateDesigner.AllocateStore(31545)] = 65;
			generatorCount[TemplateDesigner.AllocateStore(31548)] = 66;
			generatorCount[TemplateDesigner.AllocateStore(31551)] = 67;
			generatorCount[TemplateDesigner.AllocateStore(31554)] = 68;
			generatorCount[TemplateDesigner.AllocateStore(31557)] = 69;
			generatorCount[TemplateDesigner.AllocateStore(31560)] = 70;
			generatorCount[TemplateDesigner.AllocateStore(31563)] = 71;
			generatorCount[TemplateDesigner.AllocateStore(31566)] = 72;
			generatorCount[TemplateDesigner.AllocateStore(31569)] = 73;
			generatorCount[TemplateDesigner.AllocateStore(31572)] = 74;
			generatorCount[TemplateDesigner.AllocateStore(31575)] = 75;
			generatorCount[TemplateDesigner.AllocateStore(31578)] = 76;
			generatorCount[TemplateDesigner.AllocateStore(31581)] = 77;
			generatorCount[TemplateDesigner.AllocateStore(31584)] = 78;
			generatorCount[TemplateDesigner.AllocateStore(31587)] = 79;
			generatorCount[TemplateDesigner.AllocateStore(31590)] = 80;
			generatorCount[TemplateDesigner.AllocateStore(31593)] = 81;
			generatorCount[TemplateDesigner.AllocateStore(31596)] = 82;
			generatorCount[TemplateDesigner.AllocateStore(31599)] = 83;
			generatorCount[TemplateDesigner.AllocateStore(31602)] = 84;
			generatorCount[TemplateDesigner.AllocateStore(31605)] = 85;
			generatorCount[TemplateDesigner.AllocateStore(31608)] = 86;
			generatorCount[TemplateDesigner.AllocateStore(31611)] = 87;
			generatorCount[TemplateDesigner.AllocateStore(31614)] = 88;
			generatorCount[TemplateDesigner.AllocateStore(31617)] = 89;
			generatorCount[TemplateDesigner.AllocateStore(31620)] = 90;
			generatorCount[TemplateDesigner.AllocateStore(31623)] = 91;
			// From index 92 onward the arguments follow no fixed step. Before adding an entry
			// meant to create a new key, check its argument against the existing ones by hand, or
			// the new line may replace an existing value instead.
			generatorCount[TemplateDesigner.AllocateStore(31642)] = 92;
			generatorCount[TemplateDesigner.AllocateStore(31649)] = 93;
			generatorCount[TemplateDesigner.AllocateStore(31670)] = 94;
			// The argument 32041 appears again for indices 97, 109, 111, 112, 117 and 125. If
			// AllocateStore returns equal strings for equal arguments, each later assignment
			// replaces the previous value. After the method finishes, that key maps to 125, and
			// 95, 97, 109, 111, 112 and 117 are not returned through it.
			generatorCount[TemplateDesigner.AllocateStore(32041)] = 95;
			generatorCount[TemplateDesigner.AllocateStore(38015)] = 96;
			// A dictionary holds one value per key, so the final entry count can be lower than the
			// 223 assignments made in this method. It is lower whenever two calls produce equal
			// strings, whatever their arguments.
			generatorCount[TemplateDesigner.AllocateStore(32041)] = 97;
			generatorCount[TemplateDesigner.AllocateStore(32054)] = 98;
			generatorCount[TemplateDesigner.AllocateStore(31762)] = 99;
			generatorCount[TemplateDesigner.AllocateStore(32083)] = 100;
			generatorCount[TemplateDesigner.AllocateStore(32164)] = 101;
			generatorCount[TemplateDesigner.AllocateStore(31961)] = 102;
			generatorCount[TemplateDesigner.AllocateStore(31974)] = 103;
			generatorCount[TemplateDesigner.AllocateStore(32251)] = 104;
			generatorCount[TemplateDesigner.AllocateStore(32181)] = 105;
			generatorCount[TemplateDesigner.AllocateStore(33275)] = 106;
			generatorCount[TemplateDesigner.AllocateStore(31882)] = 107;
			generatorCount[TemplateDesigner.AllocateStore(32483)] = 108;
			generatorCount[TemplateDesigner.AllocateStore(32041)] = 109;
			generatorCount[TemplateDesigner.AllocateStore(33388)] = 110;
			generatorCount[TemplateDesigner.AllocateStore(32041)] = 111;
			generatorCount[TemplateDesigner.AllocateStore(32041)] = 112;
			generatorCount[TemplateDesigner.AllocateStore(31526)] = 113;
			generatorCount[TemplateDesigner.AllocateStore(31031)] = 114;
			generatorCount[TemplateDesigner.AllocateStore(31830)] = 115;
			generatorCount[TemplateDesigner.AllocateStore(32108)] = 116;
			generatorCount[TemplateDesigner.AllocateStore(32041)] = 117;
			generatorCount[TemplateDesigner.AllocateStore(31948)] = 118;
			generatorCount[TemplateDesigner.AllocateStore(32416)] = 119;
			generatorCount[TemplateDesigner.AllocateStore(32272)] = 120;
			generatorCount[TemplateDesigner.AllocateStore(32636)] = 121;
			generatorCount[TemplateDesigner.AllocateStore(33740)] = 122;
			generatorCount[TemplateDesigner.AllocateStore(31909)] = 123;
			generatorCount[TemplateDesigner.AllocateStore(32561)] = 124;
			generatorCount[TemplateDesigner.AllocateStore(32041)] = 125;
			generatorCount[TemplateDesigner.AllocateStore(33853)] = 126;
			generatorCount[TemplateDesigner.AllocateStore(33369)] = 127;
			generatorCount[TemplateDesigner.AllocateStore(31691)] = 128;
			generatorCount[TemplateDesigner.AllocateStore(31712)] = 129;
			generatorCount[TemplateDesigner.AllocateStore(31721)] = 130;
			generatorCount[TemplateDesigner.AllocateStore(31790)] = 131;
			generatorCount[TemplateDesigner.AllocateStore(31755)] = 132;
			generatorCount[TemplateDesigner.AllocateStore(32741)] = 133;
			generatorCount[TemplateDesigner.AllocateStore(31775)] = 134;
			generatorCount[TemplateDesigner.AllocateStore(32326)] = 135;
			generatorCount[TemplateDesigner.AllocateStore(32917)] = 136;
			generatorCount[TemplateDesigner.AllocateStore(32434)] = 137;
			generatorCount[TemplateDesigner.AllocateStore(31855)] = 138;
			generatorCount[TemplateDesigner.AllocateStore(32610)] = 139;
			// The argument 31129 was already used for index 13. Under the same equal-string
			// condition, this assignment overwrites that value, so the key ends at 140 and a
			// lookup no longer gives 13.
			generatorCount[TemplateDesigner.AllocateStore(31129)] = 140;
			generatorCount[TemplateDesigner.AllocateStore(32834)] = 141;
			generatorCount[TemplateDesigner.AllocateStore(32283)] = 142;
			generatorCount[TemplateDesigner.AllocateStore(32760)] = 143;
			generatorCount[TemplateDesigner.AllocateStore(32677)] = 144;
			generatorCount[TemplateDesigner.AllocateStore(32811)] = 145;
			generatorCount[TemplateDesigner.AllocateStore(32890)] = 146;
			generatorCount[TemplateDesigner.AllocateStore(32240)] = 147;
			generatorCount[TemplateDesigner.AllocateStore(32631)] = 148;
			generatorCount[TemplateDesigner.AllocateStore(32022)] = 149;
			generatorCount[TemplateDesigner.AllocateStore(31993)] = 150;
			generatorCount[TemplateDesigner.AllocateStore(32352)] = 151;
			generatorCount[TemplateDesigner.AllocateStore(32587)] = 152;
			generatorCount[TemplateDesigner.AllocateStore(32488)] = 153;
			generatorCount[TemplateDesigner.AllocateStore(32135)] = 154;
			generatorCount[TemplateDesigner.AllocateStore(32707)] = 155;
			generatorCount[TemplateDesigner.AllocateStore(32662)] = 156;
			generatorCount[TemplateDesigner.AllocateStore(32784)] = 157;
			generatorCount[TemplateDesigner.AllocateStore(32204)] = 158;
			generatorCount[TemplateDesigner.AllocateStore(32991)] = 159;
			generatorCount[TemplateDesigner.AllocateStore(32936)] = 160;
			generatorCount[TemplateDesigner.AllocateStore(32949)] = 161;
			generatorCount[TemplateDesigner.AllocateStore(33015)] = 162;
			generatorCount[TemplateDesigner.AllocateStore(32972)] = 163;
			generatorCount[TemplateDesigner.AllocateStore(33004)] = 164;
			generatorCount[TemplateDesigner.AllocateStore(32429)] = 165;
			generatorCount[TemplateDesigner.AllocateStore(33028)] = 166;
			generatorCount[TemplateDesigner.AllocateStore(33100)] = 167;
			generatorCount[TemplateDesigner.AllocateStore(33045)] = 168;
			generatorCount[TemplateDesigner.AllocateStore(33058)] = 169;
			generatorCount[TemplateDesigner.AllocateStore(33081)] = 170;
			generatorCount[TemplateDesigner.AllocateStore(33168)] = 171;
			generatorCount[TemplateDesigner.AllocateStore(33113)] = 172;
			generatorCount[TemplateDesigner.AllocateStore(33126)] = 173;
			generatorCount[TemplateDesigner.AllocateStore(33149)] = 174;
			generatorCount[TemplateDesigner.AllocateStore(32655)] = 175;
			generatorCount[TemplateDesigner.AllocateStore(33181)] = 176;
			generatorCount[TemplateDesigner.AllocateStore(33249)] = 177;
			generatorCount[TemplateDesigner.AllocateStore(33194)] = 178;
			generatorCount[TemplateDesigner.AllocateStore(33207)] = 179;
			generatorCount[TemplateDesigner.AllocateStore(33262)] = 180;
			generatorCount[TemplateDesigner.AllocateStore(33230)] = 181;
			// Arguments that are close together can land far apart in index. The string for 32873
			// maps to 182, while the string for 32866, a few lines further down, maps to 207.
			generatorCount[TemplateDesigner.AllocateStore(32873)] = 182;
			generatorCount[TemplateDesigner.AllocateStore(32470)] = 183;
			generatorCount[TemplateDesigner.AllocateStore(33343)] = 184;
			generatorCount[TemplateDesigner.AllocateStore(33288)] = 185;
			generatorCount[TemplateDesigner.AllocateStore(33301)] = 186;
			generatorCount[TemplateDesigner.AllocateStore(33324)] = 187;
			generatorCount[TemplateDesigner.AllocateStore(33356)] = 188;
			generatorCount[TemplateDesigner.AllocateStore(32696)] = 189;
			generatorCount[TemplateDesigner.AllocateStore(32566)] = 190;
			generatorCount[TemplateDesigner.AllocateStore(33456)] = 191;
			generatorCount[TemplateDesigner.AllocateStore(33401)] = 192;
			generatorCount[TemplateDesigner.AllocateStore(33414)] = 193;
			generatorCount[TemplateDesigner.AllocateStore(33480)] = 194;
			generatorCount[TemplateDesigner.AllocateStore(33437)] = 195;
			generatorCount[TemplateDesigner.AllocateStore(33469)] = 196;
			generatorCount[TemplateDesigner.AllocateStore(32513)] = 197;
			generatorCount[TemplateDesigner.AllocateStore(33493)] = 198;
			generatorCount[TemplateDesigner.AllocateStore(33565)] = 199;
			generatorCount[TemplateDesigner.AllocateStore(33510)] = 200;
			generatorCount[TemplateDesigner.AllocateStore(33523)] = 201;
			generatorCount[TemplateDesigner.AllocateStore(33546)] = 202;
			generatorCount[TemplateDesigner.AllocateStore(33633)] = 203;
			generatorCount[TemplateDesigner.AllocateStore(33578)] = 204;
			generatorCount[TemplateDesigner.AllocateStore(33591)] = 205;
			generatorCount[TemplateDesigner.AllocateStore(33614)] = 206;
			generatorCount[TemplateDesigner.AllocateStore(32866)] = 207;
			generatorCount[TemplateDesigner.AllocateStore(33646)] = 208;
			generatorCount[TemplateDesigner.AllocateStore(33714)] = 209;
			generatorCount[TemplateDesigner.AllocateStore(33659)] = 210;
			generatorCount[TemplateDesigner.AllocateStore(33672)] = 211;
			generatorCount[TemplateDesigner.AllocateStore(33727)] = 212;
			generatorCount[TemplateDesigner.AllocateStore(33695)] = 213;
			generatorCount[TemplateDesigner.AllocateStore(32728)] = 214;
			generatorCount[TemplateDesigner.AllocateStore(32548)] = 215;
			generatorCount[TemplateDesigner.AllocateStore(33808)] = 216;
			generatorCount[TemplateDesigner.AllocateStore(33753)] = 217;
			generatorCount[TemplateDesigner.AllocateStore(33766)] = 218;
			generatorCount[TemplateDesigner.AllocateStore(33789)] = 219;
			generatorCount[TemplateDesigner.AllocateStore(33821)] = 220;
			generatorCount[TemplateDesigner.AllocateStore(32773)] = 221;
			// This last assignment sets 222, the largest index in the table. Nothing after it
			// trims, sorts or freezes the dictionary, so generatorCount remains an ordinary
			// mutable Dictionary that other code in the class can still change.
			generatorCount[TemplateDesigner.AllocateStore(33834)] = 222;
		}
	}
}
