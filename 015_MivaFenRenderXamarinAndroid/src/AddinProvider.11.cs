/*
 * Builds a shared lookup table that turns strings into small integer codes for AddinProvider. The
 * one method throws away whatever table the static keywordsToken field held and fills a fresh
 * Dictionary<string, int>. It takes every key from TemplateDesigner.OpenNode called with an
 * integer argument, and pairs each key with a running code from 0 to 222. Because the field is
 * static, every instance and every caller of the class shares one table. Readers of keywordsToken
 * get the table described here once this method has run.
 */
using global::Android.Content;
using global::Android.Views;
using global::Android.Widget;
using global::MivaFen;
using global::MivaFen.Actions;
using global::MivaFen.Annotations;
using global::MivaFen.Data;
using global::MivaFen.Functions;
using global::MivaFen.Graphics;
using System;
using System.Collections.Generic;
using Math = global::System.Math;
namespace MivaFen.Render.Xamarin.Android;

internal partial class AddinProvider : ToolbarSettings
{
	/// <summary>
	/// Takes no input and returns nothing; its whole effect is the rebuilt keywordsToken table.
	/// Calling it again gives the same result every time, provided OpenNode returns the same
	/// strings for the same arguments. Each call starts from an empty dictionary, so no entry from
	/// an earlier run survives.
	/// </summary>
	private static void HideBuilder()
	{
		// Creating a new dictionary, rather than clearing the old one, means code still holding
		// the previous reference keeps seeing the previous contents. The default string comparer
		// matches keys by exact, case-sensitive ordinal comparison, so a lookup with a string that
		// differs only in letter case finds nothing.
		keywordsToken = new Dictionary<string, int>();
		// Each line uses the indexer rather than Add, so a key that is already present has its
		// code overwritten instead of raising an exception; a null key would still throw
		// ArgumentNullException. Codes climb by one per line, so a key's code is its line's
		// position in this list, counted from zero. For example, OpenNode(31092) maps to 10
		// because it is the eleventh assignment.
		keywordsToken[TemplateDesigner.OpenNode(30922)] = 0;
		keywordsToken[TemplateDesigner.OpenNode(30933)] = 1;
		keywordsToken[TemplateDesigner.OpenNode(30946)] = 2;
		keywordsToken[TemplateDesigner.OpenNode(30963)] = 3;
		keywordsToken[TemplateDesigner.OpenNode(30984)] = 4;
		keywordsToken[TemplateDesigner.OpenNode(30997)] = 5;
		keywordsToken[TemplateDesigner.OpenNode(31012)] = 6;
		// The arguments mostly rise from one line to the next, but not always, as with 31807 here
		// between 31012 and 31052. The code a key receives comes only from its position in the
		// list, not from the size of its argument.
		keywordsToken[TemplateDesigner.OpenNode(31807)] = 7;
		keywordsToken[TemplateDesigner.OpenNode(31052)] = 8;
		keywordsToken[TemplateDesigner.OpenNode(31071)] = 9;
		keywordsToken[TemplateDesigner.OpenNode(31092)] = 10;
		keywordsToken[TemplateDesigner.OpenNode(31109)] = 11;
		keywordsToken[TemplateDesigner.OpenNode(31118)] = 12;
		keywordsToken[TemplateDesigner.OpenNode(31129)] = 13;
		keywordsToken[TemplateDesigner.OpenNode(31142)] = 14;
		keywordsToken[TemplateDesigner.OpenNode(31155)] = 15;
		keywordsToken[TemplateDesigner.OpenNode(31166)] = 16;
		keywordsToken[TemplateDesigner.OpenNode(31175)] = 17;
		keywordsToken[TemplateDesigner.OpenNode(31182)] = 18;
		keywordsToken[TemplateDesigner.OpenNode(31189)] = 19;
		keywordsToken[TemplateDesigner.OpenNode(31200)] = 20;
		keywordsToken[TemplateDesigner.OpenNode(31209)] = 21;
		keywordsToken[TemplateDesigner.OpenNode(31218)] = 22;
		keywordsToken[TemplateDesigner.OpenNode(31225)] = 23;
		keywordsToken[TemplateDesigner.OpenNode(31236)] = 24;
		keywordsToken[TemplateDesigner.OpenNode(31247)] = 25;
		keywordsToken[TemplateDesigner.OpenNode(31256)] = 26;
		keywordsToken[TemplateDesigner.OpenNode(31267)] = 27;
		keywordsToken[TemplateDesigner.OpenNode(31286)] = 28;
		keywordsToken[TemplateDesigner.OpenNode(31295)] = 29;
		keywordsToken[TemplateDesigner.OpenNode(31306)] = 30;
		keywordsToken[TemplateDesigner.OpenNode(31321)] = 31;
		keywordsToken[TemplateDesigner.OpenNode(31338)] = 32;
		keywordsToken[TemplateDesigner.OpenNode(31343)] = 33;
		keywordsToken[TemplateDesigner.OpenNode(31346)] = 34;
		keywordsToken[TemplateDesigner.OpenNode(31349)] = 35;
		keywordsToken[TemplateDesigner.OpenNode(31352)] = 36;
		keywordsToken[TemplateDesigner.OpenNode(31355)] = 37;
		keywordsToken[TemplateDesigner.OpenNode(31358)] = 38;
		keywordsToken[TemplateDesigner.OpenNode(31361)] = 39;
		// An argument far below its neighbours, such as 166 here or 163 further down, is handled
		// no differently. The key it yields simply takes the next code in sequence, 40 here and 54
		// there.
		keywordsToken[TemplateDesigner.OpenNode(166)] = 40;
		keywordsToken[TemplateDesigner.OpenNode(31364)] = 41;
		keywordsToken[TemplateDesigner.OpenNode(31367)] = 42;
		keywordsToken[TemplateDesigner.OpenNode(31370)] = 43;
		keywordsToken[TemplateDesigner.OpenNode(31373)] = 44;
		keywordsToken[TemplateDesigner.OpenNode(31376)] = 45;
		keywordsToken[TemplateDesigner.OpenNode(31379)] = 46;
		keywordsToken[TemplateDesigner.OpenNode(31382)] = 47;
		keywordsToken[TemplateDesigner.OpenNode(31385)] = 48;
		keywordsToken[TemplateDesigner.OpenNode(31388)] = 49;
		keywordsToken[TemplateDesigner.OpenNode(31391)] = 50;
		keywordsToken[TemplateDesigner.OpenNode(31394)] = 51;
		keywordsToken[TemplateDesigner.OpenNode(31397)] = 52;
		keywordsToken[TemplateDesigner.OpenNode(31400)] = 53;
		keywordsToken[TemplateDesigner.OpenNode(163)] = 54;
		keywordsToken[TemplateDesigner.OpenNode(31403)] = 55;
		keywordsToken[TemplateDesigner.OpenNode(31406)] = 56;
		keywordsToken[TemplateDesigner.OpenNode(31409)] = 57;
		keywordsToken[TemplateDesigner.OpenNode(31412)] = 58;
		keywordsToken[TemplateDesigner.OpenNode(31415)] = 59;
		keywordsToken[TemplateDesigner.OpenNode(31438)] = 60;
		keywordsToken[TemplateDesigner.OpenNode(31457)] = 61;
		keywordsToken[TemplateDesigner.OpenNode(31482)] = 62;
		keywordsToken[TemplateDesigner.OpenNode(31505)] = 63;
		keywordsToken[TemplateDesigner.OpenNode(32229)] = 64;
		keywordsToken[TemplateDesigner.OpenNode(31545)] = 65;
		keywordsToken[TemplateDesigner.OpenNode(31548)] = 66;
		keywordsToken[TemplateDesigner.OpenNode(31551)] = 67;
		keywordsToken[TemplateDesigner.OpenNode(31554)] = 68;
		keywordsToken[TemplateDesigner.OpenNode(31557)] = 69;
		keywordsToken[TemplateDesigner.OpenNode(31560)] = 70;
		keywordsToken[TemplateDesigner.OpenNode(31563)] = 71;
		keywordsToken[TemplateDesigner.OpenNode(31566)] = 72;
		keywordsToken[TemplateDesigner.OpenNode(31569)] = 73;
		keywordsToken[TemplateDesigner.OpenNode(31572)] = 74;
		keywordsToken[TemplateDesigner.OpenNode(31575)] = 75;
		keywordsToken[TemplateDesigner.OpenNode(31578)] = 76;
		keywordsToken[TemplateDesigner.OpenNode(31581)] = 77;
		keywordsToken[TemplateDesigner.OpenNode(31584)] = 78;
		keywordsToken[TemplateDesigner.OpenNode(31587)] = 79;
		keywordsToken[TemplateDesigner.OpenNode(31590)] = 80;
		keywordsToken[TemplateDesigner.OpenNode(31593)] = 81;
		keywordsToken[TemplateDesigner.OpenNode(31596)] = 82;
		keywordsToken[TemplateDesigner.OpenNode(31599)] = 83;
		keywordsToken[TemplateDesigner.OpenNode(31602)] = 84;
		keywordsToken[TemplateDesigner.OpenNode(31605)] = 85;
		keywordsToken[TemplateDesigner.OpenNode(31608)] = 86;
		keywordsToken[TemplateDesigner.OpenNode(31611)] = 87;
		keywordsToken[TemplateDesigner.OpenNode(31614)] = 88;
		keywordsToken[TemplateDesigner.OpenNode(31617)] = 89;
		keywordsToken[TemplateDesigner.OpenNode(31620)] = 90;
		keywordsToken[TemplateDesigner.OpenNode(31623)] = 91;
		keywordsToken[TemplateDesigner.OpenNode(31642)] = 92;
		keywordsToken[TemplateDesigner.OpenNode(31649)] = 93;
		keywordsToken[TemplateDesigner.OpenNode(31670)] = 94;
		// The argument 32041 recurs for codes 95, 97, 109, 111, 112, 117 and 125. If OpenNode
		// returns an equal string for it each time, all these writes land on one key, each
		// replacing the last. After the method finishes, that key maps to 125, and no key holds
		// any of the codes 95, 97, 109, 111, 112 or 117.
		keywordsToken[TemplateDesigner.OpenNode(32041)] = 95;
		keywordsToken[TemplateDesigner.OpenNode(38015)] = 96;
		keywordsToken[TemplateDesigner.OpenNode(32041)] = 97;
		keywordsToken[TemplateDesigner.OpenNode(32054)] = 98;
		keywordsToken[TemplateDesigner.OpenNode(31762)] = 99;
		keywordsToken[TemplateDesigner.OpenNode(32083)] = 100;
		keywordsToken[TemplateDesigner.OpenNode(32164)] = 101;
		keywordsToken[TemplateDesigner.OpenNode(31961)] = 102;
		keywordsToken[TemplateDesigner.OpenNode(31974)] = 103;
		keywordsToken[TemplateDesigner.OpenNode(32251)] = 104;
		keywordsToken[TemplateDesigner.OpenNode(32181)] = 105;
		keywordsToken[TemplateDesigner.OpenNode(33275)] = 106;
		keywordsToken[TemplateDesigner.OpenNode(31882)] = 107;
		keywordsToken[TemplateDesigner.OpenNode(32483)] = 108;
		keywordsToken[TemplateDesigner.OpenNode(32041)] = 109;
		keywordsToken[TemplateDesigner.OpenNode(33388)] = 110;
		keywordsToken[TemplateDesigner.OpenNode(32041)] = 111;
		keywordsToken[TemplateDesigner.OpenNode(32041)] = 112;
		keywordsToken[TemplateDesigner.OpenNode(31526)] = 113;
		keywordsToken[TemplateDesigner.OpenNode(31031)] = 114;
		keywordsToken[TemplateDesigner.OpenNode(31830)] = 115;
		keywordsToken[TemplateDesigner.OpenNode(32108)] = 116;
		keywordsToken[TemplateDesigner.OpenNode(32041)] = 117;
		keywordsToken[TemplateDesigner.OpenNode(31948)] = 118;
		keywordsToken[TemplateDesigner.OpenNode(32416)] = 119;
		keywordsToken[TemplateDesigner.OpenNode(32272)] = 120;
		keywordsToken[TemplateDesigner.OpenNode(32636)] = 121;
		keywordsToken[TemplateDesigner.OpenNode(33740)] = 122;
		keywordsToken[TemplateDesigner.OpenNode(31909)] = 123;
		keywordsToken[TemplateDesigner.OpenNode(32561)] = 124;
		// This is the last write with 32041, so under the condition noted above its code is the
		// one that survives. Moving this line above any earlier write with the same argument would
		// leave that key with a different code.
		keywordsToken[TemplateDesigner.OpenNode(32041)] = 125;
		keywordsToken[TemplateDesigner.OpenNode(33853)] = 126;
		keywordsToken[TemplateDesigner.OpenNode(33369)] = 127;
		keywordsToken[TemplateDesigner.OpenNode(31691)] = 128;
		keywordsToken[TemplateDesigner.OpenNode(31712)] = 129;
		keywordsToken[TemplateDesigner.OpenNode(31721)] = 130;
		keywordsToken[TemplateDesigner.OpenNode(31790)] = 131;
		keywordsToken[TemplateDesigner.OpenNode(31755)] = 132;
		keywordsToken[TemplateDesigner.OpenNode(32741)] = 133;
		keywordsToken[TemplateDesigner.OpenNode(31775)] = 134;
		keywordsToken[TemplateDesigner.OpenNode(32326)] = 135;
		keywordsToken[TemplateDesigner.OpenNode(32917)] = 136;
		keywordsToken[TemplateDesigner.OpenNode(32434)] = 137;
		keywordsToken[TemplateDesigner.OpenNode(31855)] = 138;
		keywordsToken[TemplateDesigner.OpenNode(32610)] = 139;
		keywordsToken[TemplateDesigner.OpenNode(32855)] = 140;
		keywordsToken[TemplateDesigner.OpenNode(32834)] = 141;
		keywordsToken[TemplateDesigner.OpenNode(32283)] = 142;
		keywordsToken[TemplateDesigner.OpenNode(32760)] = 143;
		keywordsToken[TemplateDesigner.OpenNode(32677)] = 144;
		keywordsToken[TemplateDesigner.OpenNode(32811)] = 145;
		keywordsToken[TemplateDesigner.OpenNode(32890)] = 146;
		keywordsToken[TemplateDesigner.OpenNode(32240)] = 147;
		keywordsToken[TemplateDesigner.OpenNode(32631)] = 148;
		keywordsToken[TemplateDesigner.OpenNode(32022)] = 149;
		keywordsToken[TemplateDesigner.OpenNode(31993)] = 150;
		keywordsToken[TemplateDesigner.OpenNode(32352)] = 151;
		keywordsToken[TemplateDesigner.OpenNode(32587)] = 152;
		keywordsToken[TemplateDesigner.OpenNode(32488)] = 153;
		keywordsToken[TemplateDesigner.OpenNode(32135)] = 154;
		keywordsToken[TemplateDesigner.OpenNode(32707)] = 155;
		keywordsToken[TemplateDesigner.OpenNode(32662)] = 156;
		keywordsToken[TemplateDesigner.OpenNode(32784)] = 157;
		keywordsToken[TemplateDesigner.OpenNode(32204)] = 158;
		keywordsToken[TemplateDesigner.OpenNode(32991)] = 159;
		keywordsToken[TemplateDesigner.OpenNode(32936)] = 160;
		keywordsToken[TemplateDesigner.OpenNode(32949)] = 161;
		// Codes are fixed by position alone. Inserting or removing a line anywhere above shifts
		// every later code by one, so any code kept elsewhere as a plain number would then match a
		// different key.
		keywordsToken[TemplateDesigner.OpenNode(33015)] = 162;
		keywordsToken[TemplateDesigner.OpenNode(32972)] = 163;
		keywordsToken[TemplateDesigner.OpenNode(33004)] = 164;
		keywordsToken[TemplateDesigner.OpenNode(32429)] = 165;
		keywordsToken[TemplateDesigner.OpenNode(33028)] = 166;
		keywordsToken[TemplateDesigner.OpenNode(33100)] = 167;
		keywordsToken[TemplateDesigner.OpenNode(33045)] = 168;
		keywordsToken[TemplateDesigner.OpenNode(33058)] = 169;
		keywordsToken[TemplateDesigner.OpenNode(33081)] = 170;
		keywordsToken[TemplateDesigner.OpenNode(33168)] = 171;
		keywordsToken[TemplateDesigner.OpenNode(33113)] = 172;
		keywordsToken[TemplateDesigner.OpenNode(33126)] = 173;
		keywordsToken[TemplateDesigner.OpenNode(33149)] = 174;
		keywordsToken[TemplateDesigner.OpenNode(32655)] = 175;
		keywordsToken[TemplateDesigner.OpenNode(33181)] = 176;
		keywordsToken[TemplateDesigner.OpenNode(33249)] = 177;
		keywordsToken[TemplateDesigner.OpenNode(33194)] = 178;
		keywordsToken[TemplateDesigner.OpenNode(33207)] = 179;
		keywordsToken[TemplateDesigner.OpenNode(33262)] = 180;
		keywordsToken[TemplateDesigner.OpenNode(33230)] = 181;
		keywordsToken[TemplateDesigner.OpenNode(32873)] = 182;
		keywordsToken[TemplateDesigner.OpenNode(32470)] = 183;
		keywordsToken[TemplateDesigner.OpenNode(33343)] = 184;
		keywordsToken[TemplateDesigner.OpenNode(33288)] = 185;
		keywordsToken[TemplateDesigner.OpenNode(33301)] = 186;
		keywordsToken[TemplateDesigner.OpenNode(33324)] = 187;
		keywordsToken[TemplateDesigner.OpenNode(33356)] = 188;
		keywordsToken[TemplateDesigner.OpenNode(32696)] = 189;
		keywordsToken[TemplateDesigner.OpenNode(32566)] = 190;
		keywordsToken[TemplateDesigner.OpenNode(33456)] = 191;
		keywordsToken[TemplateDesigner.OpenNode(33401)] = 192;
		keywordsToken[TemplateDesigner.OpenNode(33414)] = 193;
		keywordsToken[TemplateDesigner.OpenNode(33480)] = 194;
		keywordsToken[TemplateDesigner.OpenNode(33437)] = 195;
		keywordsToken[TemplateDesigner.OpenNode(33469)] = 196;
		keywordsToken[TemplateDesigner.OpenNode(32513)] = 197;
		keywordsToken[TemplateDesigner.OpenNode(33493)] = 198;
		keywordsToken[TemplateDesigner.OpenNode(33565)] = 199;
		keywordsToken[TemplateDesigner.OpenNode(33510)] = 200;
		keywordsToken[TemplateDesigner.OpenNode(33523)] = 201;
		keywordsToken[TemplateDesigner.OpenNode(33546)] = 202;
		keywordsToken[TemplateDesigner.OpenNode(33633)] = 203;
		keywordsToken[TemplateDesigner.OpenNode(33578)] = 204;
		keywordsToken[TemplateDesigner.OpenNode(33591)] = 205;
		keywordsToken[TemplateDesigner.OpenNode(33614)] = 206;
		keywordsToken[TemplateDesigner.OpenNode(32866)] = 207;
		keywordsToken[TemplateDesigner.OpenNode(33646)] = 208;
		keywordsToken[TemplateDesigner.OpenNode(33714)] = 209;
		keywordsToken[TemplateDesigner.OpenNode(33659)] = 210;
		keywordsToken[TemplateDesigner.OpenNode(33672)] = 211;
		keywordsToken[TemplateDesigner.OpenNode(33727)] = 212;
		keywordsToken[TemplateDesigner.OpenNode(33695)] = 213;
		keywordsToken[TemplateDesigner.OpenNode(32728)] = 214;
		keywordsToken[TemplateDesigner.OpenNode(32548)] = 215;
		keywordsToken[TemplateDesigner.OpenNode(33808)] = 216;
		keywordsToken[TemplateDesigner.OpenNode(33753)] = 217;
		keywordsToken[TemplateDesigner.OpenNode(33766)] = 218;
		keywordsToken[TemplateDesigner.OpenNode(33789)] = 219;
		keywordsToken[TemplateDesigner.OpenNode(33821)] = 220;
		keywordsToken[TemplateDesigner.OpenNode(32773)] = 221;
		// This is the highest code, 222, so when every OpenNode result differs the table holds 223
		// entries. Each key that repeats an earlier one lowers that count by one and keeps the
		// later code. If the seven 32041 writes are the only repeats, 217 entries remain.
		keywordsToken[TemplateDesigner.OpenNode(33834)] = 222;
	}
}
