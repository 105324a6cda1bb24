/*
 * Builds a static string-to-integer lookup table, and gives new EmulatorService instances two
 * fixed values; EmulatorService is a partial class deriving from EmulatorEventArgs. The
 * parameterless constructor writes 2048 and 256 into two members. DisposeTextFile replaces
 * nodeInstance with a fresh Dictionary. It then fills that dictionary with 223 writes, each
 * pairing a string from ServerLayout.CleanContext for a numeric argument with the next code from 0
 * to 222. The constructor and the table touch separate state here, so neither depends on the other
 * having run. Lookups in nodeInstance find the entries written here only after DisposeTextFile has
 * completed.
 */
#pragma warning disable 1591

using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class EmulatorService : EmulatorEventArgs
	{
		/// <summary>
		/// Takes no arguments, so every instance starts with the same two values. Being internal,
		/// it can be called only from inside the same assembly.
		/// </summary>
		internal EmulatorService()
		{
                // The two assignments are independent of each other, so their order does not
                // matter.
                optionsCollection = 2048;
                CopyTreeNode = 256;
		}

		/// <summary>
		/// Rebuilds the map from scratch. It takes no input, returns nothing and acts only through
		/// the static nodeInstance field. Calling it again discards the earlier dictionary along
		/// with anything added to it since the previous call.
		/// </summary>
		static void DisposeTextFile()
		{
			// The empty dictionary is stored in the field before any entry is added. If a
			// CleanContext call throws partway, nodeInstance is left holding only the entries
			// written up to that point, and the previous map is already gone. No comparer is
			// passed, so string keys are matched by the default case-sensitive ordinal equality.
			nodeInstance = new Dictionary<string, int>();

			// Codes are handed out in line order: this first write gets 0 and each later line gets
			// one more. Indexer assignment adds or replaces but never throws on an existing key,
			// unlike Add. A null key from CleanContext would throw ArgumentNullException and stop
			// the fill. Reading nodeInstance[key] for a string not written here throws
			// KeyNotFoundException, while TryGetValue returns false.
			nodeInstance[ServerLayout.CleanContext(30922)] = 0;
			nodeInstance[ServerLayout.CleanContext(30933)] = 1;
			nodeInstance[ServerLayout.CleanContext(30946)] = 2;
			nodeInstance[ServerLayout.CleanContext(30963)] = 3;
			nodeInstance[ServerLayout.CleanContext(30984)] = 4;
			nodeInstance[ServerLayout.CleanContext(30997)] = 5;
			nodeInstance[ServerLayout.CleanContext(31012)] = 6;
			nodeInstance[ServerLayout.CleanContext(31807)] = 7;
			nodeInstance[ServerLayout.CleanContext(31052)] = 8;
			nodeInstance[ServerLayout.CleanContext(31071)] = 9;
			nodeInstance[ServerLayout.CleanContext(31092)] = 10;
			nodeInstance[ServerLayout.CleanContext(31109)] = 11;
			nodeInstance[ServerLayout.CleanContext(31118)] = 12;
			nodeInstance[ServerLayout.CleanContext(31129)] = 13;
			nodeInstance[ServerLayout.CleanContext(31142)] = 14;
			nodeInstance[ServerLayout.CleanContext(31155)] = 15;
			nodeInstance[ServerLayout.CleanContext(31166)] = 16;
			nodeInstance[ServerLayout.CleanContext(31175)] = 17;
			nodeInstance[ServerLayout.CleanContext(31182)] = 18;
			nodeInstance[ServerLayout.CleanContext(31189)] = 19;
			nodeInstance[ServerLayout.CleanContext(31200)] = 20;
			nodeInstance[ServerLayout.CleanContext(31209)] = 21;
			nodeInstance[ServerLayout.CleanContext(31218)] = 22;
			nodeInstance[ServerLayout.CleanContext(31225)] = 23;
			nodeInstance[ServerLayout.CleanContext(31236)] = 24;
			nodeInstance[ServerLayout.CleanContext(31247)] = 25;
			nodeInstance[ServerLayout.CleanContext(31256)] = 26;
			nodeInstance[ServerLayout.CleanContext(31267)] = 27;
			nodeInstance[ServerLayout.CleanContext(31286)] = 28;
			nodeInstance[ServerLayout.CleanContext(31295)] = 29;
			nodeInstance[ServerLayout.CleanContext(31306)] = 30;
			nodeInstance[ServerLayout.CleanContext(31321)] = 31;
			nodeInstance[ServerLayout.CleanContext(31338)] = 32;
			nodeInstance[ServerLayout.CleanContext(31343)] = 33;
			nodeInstance[ServerLayout.CleanContext(31346)] = 34;
			nodeInstance[ServerLayout.CleanContext(31349)] = 35;
			nodeInstance[ServerLayout.CleanContext(31352)] = 36;
			nodeInstance[ServerLayout.CleanContext(31355)] = 37;
			nodeInstance[ServerLayout.CleanContext(31358)] = 38;
			nodeInstance[ServerLayout.CleanContext(31361)] = 39;
			// Arguments need not rise with the codes. 166 here and 163 for code 54 sit far below
			// their neighbours, yet each code is still fixed only by the line's position.
			nodeInstance[ServerLayout.CleanContext(166)] = 40;
			nodeInstance[ServerLayout.CleanContext(31364)] = 41;
			nodeInstance[ServerLayout.CleanContext(31367)] = 42;
			nodeInstance[ServerLayout.CleanContext(31370)] = 43;
			nodeInstance[ServerLayout.CleanContext(31373)] = 44;
			nodeInstance[ServerLayout.CleanContext(31376)] = 45;
			nodeInstance[ServerLayout.CleanContext(31379)] = 46;
			nodeInstance[ServerLayout.CleanContext(31382)] = 47;
			nodeInstance[ServerLayout.CleanContext(31385)] = 48;
			nodeInstance[ServerLayout.CleanContext(31388)] = 49;
			nodeInstance[ServerLayout.CleanContext(31391)] = 50;
			nodeInstance[ServerLayout.CleanContext(31394)] = 51;
			nodeInstance[ServerLayout.CleanContext(31397)] = 52;
			nodeInstance[ServerLayout.CleanContext(31400)] = 53;
			nodeInstance[ServerLayout.CleanContext(163)] = 54;
			nodeInstance[ServerLayout.CleanContext(31403)] = 55;
			nodeInstance[ServerLayout.CleanContext(31406)] = 56;
			nodeInstance[ServerLayout.CleanContext(31409)] = 57;
			nodeInstance[ServerLayout.CleanContext(31412)] = 58;
			nodeInstance[ServerLayout.CleanContext(31415)] = 59;
			nodeInstance[ServerLayout.CleanContext(31438)] = 60;
			nodeInstance[ServerLayout.CleanContext(31457)] = 61;
			nodeInstance[ServerLayout.CleanContext(31482)] = 62;
			nodeInstance[ServerLayout.CleanContext(31505)] = 63;
			nodeInstance[ServerLayout.CleanContext(32229)] = 64;
			nodeInstance[ServerLayout.CleanContext(31545)] = 65;
			nodeInstance[ServerLayout.CleanContext(31548)] = 66;
			nodeInstance[ServerLayout.CleanContext(31551)] = 67;
			nodeInstance[ServerLayout.CleanContext(31554)] = 68;
			nodeInstance[ServerLayout.CleanContext(31557)] = 69;
			nodeInstance[ServerLayout.CleanContext(31560)] = 70;
			nodeInstance[ServerLayout.CleanContext(31563)] = 71;
			nodeInstance[ServerLayout.CleanContext(31566)] = 72;
			nodeInstance[ServerLayout.CleanContext(31569)] = 73;
			nodeInstance[ServerLayout.CleanContext(31572)] = 74;
			nodeInstance[ServerLayout.CleanContext(31575)] = 75;
			nodeInstance[ServerLayout.CleanContext(31578)] = 76;
			nodeInstance[ServerLayout.CleanContext(31581)] = 77;
			nodeInstance[ServerLayout.CleanContext(31584)] = 78;
			nodeInstance[ServerLayout.CleanContext(31587)] = 79;
			nodeInstance[ServerLayout.CleanContext(31590)] = 80;
			nodeInstance[ServerLayout.CleanContext(31593)] = 81;
			nodeInstance[ServerLayout.CleanContext(31596)] = 82;
			nodeInstance[ServerLayout.CleanContext(31599)] = 83;
			nodeInstance[ServerLayout.CleanContext(31602)] = 84;
			nodeInstance[ServerLayout.CleanContext(31605)] = 85;
			nodeInstance[ServerLayout.CleanContext(31608)] = 86;
			nodeInstance[ServerLayout.CleanContext(31611)] = 87;
			nodeInstance[ServerLayout.CleanContext(31614)] = 88;
			nodeInstance[ServerLayout.CleanContext(31617)] = 89;
			nodeInstance[ServerLayout.CleanContext(31620)] = 90;
			nodeInstance[ServerLayout.CleanContext(31623)] = 91;
			nodeInstance[ServerLayout.CleanContext(31642)] = 92;
			nodeInstance[ServerLayout.CleanContext(31649)] = 93;
			nodeInstance[ServerLayout.CleanContext(31670)] = 94;
			// Argument 32041 recurs for codes 95, 97, 109, 111, 112, 117 and 125. If CleanContext
			// yields equal strings for equal arguments, each later write replaces the earlier
			// value. The key then ends up with 125, and codes 95, 97, 109, 111, 112 and 117 are
			// not reachable through it.
			nodeInstance[ServerLayout.CleanContext(32041)] = 95;
			nodeInstance[ServerLayout.CleanContext(38015)] = 96;
			nodeInstance[ServerLayout.CleanContext(32041)] = 97;
			nodeInstance[ServerLayout.CleanContext(32054)] = 98;
			nodeInstance[ServerLayout.CleanContext(31762)] = 99;
			// From about code 95 onward the arguments no longer ascend. To find the entry for a
			// given code, count down to its position rather than searching by argument value.
			nodeInstance[ServerLayout.CleanContext(32083)] = 100;
			nodeInstance[ServerLayout.CleanContext(32164)] = 101;
			nodeInstance[ServerLayout.CleanContext(31961)] = 102;
			nodeInstance[ServerLayout.CleanContext(31974)] = 103;
			nodeInstance[ServerLayout.CleanContext(32251)] = 104;
			nodeInstance[ServerLayout.CleanContext(32181)] = 105;
			nodeInstance[ServerLayout.CleanContext(33275)] = 106;
			nodeInstance[ServerLayout.CleanContext(31882)] = 107;
			nodeInstance[ServerLayout.CleanContext(32483)] = 108;
			nodeInstance[ServerLayout.CleanContext(32041)] = 109;
			nodeInstance[ServerLayout.CleanContext(33388)] = 110;
			nodeInstance[ServerLayout.CleanContext(32041)] = 111;
			nodeInstance[ServerLayout.CleanContext(32041)] = 112;
			nodeInstance[ServerLayout.CleanContext(31526)] = 113;
			nodeInstance[ServerLayout.CleanContext(31031)] = 114;
			nodeInstance[ServerLayout.CleanContext(31830)] = 115;
			nodeInstance[ServerLayout.CleanContext(32108)] = 116;
			nodeInstance[ServerLayout.CleanContext(32041)] = 117;
			nodeInstance[ServerLayout.CleanContext(31948)] = 118;
			nodeInstance[ServerLayout.CleanContext(32416)] = 119;
			nodeInstance[ServerLayout.CleanContext(32272)] = 120;
			nodeInstance[ServerLayout.CleanContext(32636)] = 121;
			nodeInstance[ServerLayout.CleanContext(33740)] = 122;
			nodeInstance[ServerLayout.CleanContext(31909)] = 123;
			nodeInstance[ServerLayout.CleanContext(32561)] = 124;
			// This is the last write with argument 32041, so it decides the value that key keeps,
			// 125, after the six earlier writes are overwritten.
			nodeInstance[ServerLayout.CleanContext(32041)] = 125;
			nodeInstance[ServerLayout.CleanContext(33853)] = 126;
			nodeInstance[ServerLayout.CleanContext(33369)] = 127;
			nodeInstance[ServerLayout.CleanContext(31691)] = 128;
			nodeInstance[ServerLayout.CleanContext(31712)] = 129;
			nodeInstance[ServerLayout.CleanContext(31721)] = 130;
			nodeInstance[ServerLayout.CleanContext(31790)] = 131;
			nodeInstance[ServerLayout.CleanContext(31755)] = 132;
			nodeInstance[ServerLayout.CleanContext(32741)] = 133;
			nodeInstance[ServerLayout.CleanContext(31775)] = 134;
			nodeInstance[ServerLayout.CleanContext(32326)] = 135;
			nodeInstance[ServerLayout.CleanContext(32917)] = 136;
			nodeInstance[ServerLayout.CleanContext(32434)] = 137;
			nodeInstance[ServerLayout.CleanContext(31855)] = 138;
			nodeInstance[ServerLayout.CleanContext(32610)] = 139;
			// Argument 31129 was already written with code 13. This later write replaces it with
			// 140, so that key ends up with 140 rather than 13.
			nodeInstance[ServerLayout.CleanContext(31129)] = 140;
			nodeInstance[ServerLayout.CleanContext(32834)] = 141;
			nodeInstance[ServerLayout.CleanContext(32283)] = 142;
			nodeInstance[ServerLayout.CleanContext(32760)] = 143;
			nodeInstance[ServerLayout.CleanContext(32677)] = 144;
			nodeInstance[ServerLayout.CleanContext(32811)] = 145;
			nodeInstance[ServerLayout.CleanContext(32890)] = 146;
			nodeInstance[ServerLayout.CleanContext(32240)] = 147;
			nodeInstance[ServerLayout.CleanContext(32631)] = 148;
			nodeInstance[ServerLayout.CleanContext(32022)] = 149;
			nodeInstance[ServerLayout.CleanContext(31993)] = 150;
			nodeInstance[ServerLayout.CleanContext(32352)] = 151;
			nodeInstance[ServerLayout.CleanContext(32587)] = 152;
			nodeInstance[ServerLayout.CleanContext(32488)] = 153;
			nodeInstance[ServerLayout.CleanContext(32135)] = 154;
			nodeInstance[ServerLayout.CleanContext(32707)] = 155;
			nodeInstance[ServerLayout.CleanContext(32662)] = 156;
			nodeInstance[ServerLayout.CleanContext(32784)] = 157;
			nodeInstance[ServerLayout.CleanContext(32204)] = 158;
			nodeInstance[ServerLayout.CleanContext(32991)] = 159;
			nodeInstance[ServerLayout.CleanContext(32936)] = 160;
			nodeInstance[ServerLayout.CleanContext(32949)] = 161;
			nodeInstance[ServerLayout.CleanContext(33015)] = 162;
			nodeInstance[ServerLayout.CleanContext(32972)] = 163;
			nodeInstance[ServerLayout.CleanContext(33004)] = 164;
			nodeInstance[ServerLayout.CleanContext(32429)] = 165;
			nodeInstance[ServerLayout.CleanContext(33028)] = 166;
			nodeInstance[ServerLayout.CleanContext(33100)] = 167;
			nodeInstance[ServerLayout.CleanContext(33045)] = 168;
			nodeInstance[ServerLayout.CleanContext(33058)] = 169;
			nodeInstance[ServerLayout.CleanContext(33081)] = 170;
			nodeInstance[ServerLayout.CleanContext(33168)] = 171;
			nodeInstance[ServerLayout.CleanContext(33113)] = 172;
			nodeInstance[ServerLayout.CleanContext(33126)] = 173;
			nodeInstance[ServerLayout.CleanContext(33149)] = 174;
			nodeInstance[ServerLayout.CleanContext(32655)] = 175;
			nodeInstance[ServerLayout.CleanContext(33181)] = 176;
			nodeInstance[ServerLayout.CleanContext(33249)] = 177;
			nodeInstance[ServerLayout.CleanContext(33194)] = 178;
			nodeInstance[ServerLayout.CleanContext(33207)] = 179;
			// Nothing checks that codes are unique or contiguous; each line hard-codes its own
			// value. Inserting an entry in the middle means renumbering every later line wherever
			// the values are expected to follow line order. Reusing an argument silently
			// overwrites the earlier code, as with 32041 and 31129.
			nodeInstance[ServerLayout.CleanContext(33262)] = 180;
			nodeInstance[ServerLayout.CleanContext(33230)] = 181;
			nodeInstance[ServerLayout.CleanContext(32873)] = 182;
			nodeInstance[ServerLayout.CleanContext(32470)] = 183;
			nodeInstance[ServerLayout.CleanContext(33343)] = 184;
			nodeInstance[ServerLayout.CleanContext(33288)] = 185;
			nodeInstance[ServerLayout.CleanContext(33301)] = 186;
			nodeInstance[ServerLayout.CleanContext(33324)] = 187;
			nodeInstance[ServerLayout.CleanContext(33356)] = 188;
			nodeInstance[ServerLayout.CleanContext(32696)] = 189;
			nodeInstance[ServerLayout.CleanContext(32566)] = 190;
			nodeInstance[ServerLayout.CleanContext(33456)] = 191;
			nodeInstance[ServerLayout.CleanContext(33401)] = 192;
			nodeInstance[ServerLayout.CleanContext(33414)] = 193;
			nodeInstance[ServerLayout.CleanContext(33480)] = 194;
			nodeInstance[ServerLayout.CleanContext(33437)] = 195;
			nodeInstance[ServerLayout.CleanContext(33469)] = 196;
			nodeInstance[ServerLayout.CleanContext(32513)] = 197;
			nodeInstance[ServerLayout.CleanContext(33493)] = 198;
			nodeInstance[ServerLayout.CleanContext(33565)] = 199;
			nodeInstance[ServerLayout.CleanContext(33510)] = 200;
			nodeInstance[ServerLayout.CleanContext(33523)] = 201;
			nodeInstance[ServerLayout.CleanContext(33546)] = 202;
			nodeInstance[ServerLayout.CleanContext(33633)] = 203;
			nodeInstance[ServerLayout.CleanContext(33578)] = 204;
			nodeInstance[ServerLayout.CleanContext(33591)] = 205;
			nodeInstance[ServerLayout.CleanContext(33614)] = 206;
			nodeInstance[ServerLayout.CleanContext(32866)] = 207;
			nodeInstance[ServerLayout.CleanContext(33646)] = 208;
			nodeInstance[ServerLayout.CleanContext(33714)] = 209;
			nodeInstance[ServerLayout.CleanContext(33659)] = 210;
			nodeInstance[ServerLayout.CleanContext(33672)] = 211;
			nodeInstance[ServerLayout.CleanContext(33727)] = 212;
			nodeInstance[ServerLayout.CleanContext(33695)] = 213;
			nodeInstance[ServerLayout.CleanContext(32728)] = 214;
			nodeInstance[ServerLayout.CleanContext(32548)] = 215;
			nodeInstance[ServerLayout.CleanContext(33808)] = 216;
			nodeInstance[ServerLayout.CleanContext(33753)] = 217;
			nodeInstance[ServerLayout.CleanContext(33766)] = 218;
			nodeInstance[ServerLayout.CleanContext(33789)] = 219;
			nodeInstance[ServerLayout.CleanContext(33821)] = 220;
			nodeInstance[ServerLayout.CleanContext(32773)] = 221;
			// This final write assigns 222, so codes span 0 to 222 over 223 writes. Assume
			// CleanContext returns equal strings for equal arguments. Then the repeats at 32041
			// (seven writes) and 31129 (two writes) leave the finished map with at most 216
			// entries.
			nodeInstance[ServerLayout.CleanContext(33834)] = 222;
		}
	}
}
