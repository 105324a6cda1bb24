/*
 * Builds a static string-to-integer table, pathDisposed, by asking StreamSettings.UpdateDisk for a
 * string for each of 223 integer arguments. Each returned string is mapped to the position of its
 * line, counting from 0 to 222. The keys come only from UpdateDisk, so the table's content depends
 * entirely on what that method returns. CloseToolbar is the only method here. It allocates a fresh
 * Dictionary on each call and fills it in one pass, so code that reads pathDisposed must run after
 * CloseToolbar, or it sees whatever the field held before.
 */
using Android.Runtime;
using System.Collections.Generic;
using Java.Interop;

namespace MivaFen.Render.Xamarin.Android {
	internal partial class ActionFactory : LineDesigner {
	/// <summary>
	/// Static and parameterless, so the one table in pathDisposed is shared by all of
	/// ActionFactory. It returns nothing, and it fails only through an exception raised by
	/// UpdateDisk or by the Dictionary itself.
	/// </summary>
	static void CloseToolbar ()
	{
		// Assigning a new Dictionary, rather than clearing the old one, means a second call
		// discards every entry from the first and rebuilds the whole table. A caller that kept a
		// reference to the earlier dictionary keeps the earlier entries. The default string
		// comparer is used, so keys match only on exact, case-sensitive content.
		pathDisposed = new System.Collections.Generic.Dictionary<string, int> ();
		// Every line uses the indexer setter, not Add. If a string equal to an earlier key comes
		// back, the earlier value is silently replaced instead of an ArgumentException being
		// thrown. If UpdateDisk returned null, the setter would throw ArgumentNullException and
		// leave the table holding only the entries stored before that line.
		pathDisposed[global::StreamSettings.UpdateDisk (30922)] = 0;
		// Values rise by one per line regardless of the argument passed, so the string from
		// UpdateDisk(30933) maps to 1. Reading that key later with pathDisposed[key] returns 1. A
		// string that was never stored throws KeyNotFoundException on the indexer getter, or makes
		// TryGetValue return false.
		pathDisposed[global::StreamSettings.UpdateDisk (30933)] = 1;
		pathDisposed[global::StreamSettings.UpdateDisk (30946)] = 2;
		pathDisposed[global::StreamSettings.UpdateDisk (30963)] = 3;
		pathDisposed[global::StreamSettings.UpdateDisk (30984)] = 4;
		pathDisposed[global::StreamSettings.UpdateDisk (30997)] = 5;
		pathDisposed[global::StreamSettings.UpdateDisk (31012)] = 6;
		pathDisposed[global::StreamSettings.UpdateDisk (31807)] = 7;
		pathDisposed[global::StreamSettings.UpdateDisk (31052)] = 8;
		pathDisposed[global::StreamSettings.UpdateDisk (31071)] = 9;
		pathDisposed[global::StreamSettings.UpdateDisk (31092)] = 10;
		pathDisposed[global::StreamSettings.UpdateDisk (31109)] = 11;
		pathDisposed[global::StreamSettings.UpdateDisk (31118)] = 12;
		// The argument 31129 is passed again further down for value 140. If both calls return the
		// same string, the later line overwrites this one, so the key ends mapped to 140 and no
		// lookup ever yields 13.
		pathDisposed[global::StreamSettings.UpdateDisk (31129)] = 13;
		pathDisposed[global::StreamSettings.UpdateDisk (31142)] = 14;
		pathDisposed[global::StreamSettings.UpdateDisk (31155)] = 15;
		pathDisposed[global::StreamSettings.UpdateDisk (31166)] = 16;
		pathDisposed[global::StreamSettings.UpdateDisk (31175)] = 17;
		pathDisposed[global::StreamSettings.UpdateDisk (31182)] = 18;
		pathDisposed[global::StreamSettings.UpdateDisk (31189)] = 19;
		pathDisposed[global::StreamSettings.UpdateDisk (31200)] = 20;
		pathDisposed[global::StreamSettings.UpdateDisk (31209)] = 21;
		pathDisposed[global::StreamSettings.UpdateDisk (31218)] = 22;
		pathDisposed[global::StreamSettings.UpdateDisk (31225)] = 23;
		pathDisposed[global::StreamSettings.UpdateDisk (31236)] = 24;
		pathDisposed[global::StreamSettings.UpdateDisk (31247)] = 25;
		pathDisposed[global::StreamSettings.UpdateDisk (31256)] = 26;
		pathDisposed[global::StreamSettings.UpdateDisk (31267)] = 27;
		pathDisposed[global::StreamSettings.UpdateDisk (31286)] = 28;
		pathDisposed[global::StreamSettings.UpdateDisk (31295)] = 29;
		pathDisposed[global::StreamSettings.UpdateDisk (31306)] = 30;
		pathDisposed[global::StreamSettings.UpdateDisk (31321)] = 31;
		pathDisposed[global::StreamSettings.UpdateDisk (31338)] = 32;
		pathDisposed[global::StreamSettings.UpdateDisk (31343)] = 33;
		pathDisposed[global::StreamSettings.UpdateDisk (31346)] = 34;
		pathDisposed[global::StreamSettings.UpdateDisk (31349)] = 35;
		pathDisposed[global::StreamSettings.UpdateDisk (31352)] = 36;
		pathDisposed[global::StreamSettings.UpdateDisk (31355)] = 37;
		pathDisposed[global::StreamSettings.UpdateDisk (31358)] = 38;
		pathDisposed[global::StreamSettings.UpdateDisk (31361)] = 39;
		// The argument 166 sits among arguments near 31000, but only the line's position sets the
		// stored value, here 40. Reordering these lines changes which number each key maps to, so
		// any code that compares against these numbers depends on this exact order.
		pathDisposed[global::StreamSettings.UpdateDisk (166)] = 40;
		pathDisposed[global::StreamSettings.UpdateDisk (31364)] = 41;
		pathDisposed[global::StreamSettings.UpdateDisk (31367)] = 42;
		pathDisposed[global::StreamSettings.UpdateDisk (31370)] = 43;
		pathDisposed[global::StreamSettings.UpdateDisk (31373)] = 44;
		pathDisposed[global::StreamSettings.UpdateDisk (31376)] = 45;
		pathDisposed[global::StreamSettings.UpdateDisk (31379)] = 46;
		pathDisposed[global::StreamSettings.UpdateDisk (31382)] = 47;
		pathDisposed[global::StreamSettings.UpdateDisk (31385)] = 48;
		pathDisposed[global::StreamSettings.UpdateDisk (31388)] = 49;
		pathDisposed[global::StreamSettings.UpdateDisk (31391)] = 50;
		pathDisposed[global::StreamSettings.UpdateDisk (31394)] = 51;
		pathDisposed[global::StreamSettings.UpdateDisk (31397)] = 52;
		pathDisposed[global::StreamSettings.UpdateDisk (31400)] = 53;
		// Another small argument, 163, is stored as 54. The numbering stays contiguous because
		// each value comes from line order, not from the argument.
		pathDisposed[global::StreamSettings.UpdateDisk (163)] = 54;
		pathDisposed[global::StreamSettings.UpdateDisk (31403)] = 55;
		pathDisposed[global::StreamSettings.UpdateDisk (31406)] = 56;
		pathDisposed[global::StreamSettings.UpdateDisk (31409)] = 57;
		pathDisposed[global::StreamSettings.UpdateDisk (31412)] = 58;
		pathDisposed[global::StreamSettings.UpdateDisk (31415)] = 59;
		pathDisposed[global::StreamSettings.UpdateDisk (31438)] = 60;
		pathDisposed[global::StreamSettings.UpdateDisk (31457)] = 61;
		pathDisposed[global::StreamSettings.UpdateDisk (31482)] = 62;
		pathDisposed[global::StreamSettings.UpdateDisk (31505)] = 63;
		pathDisposed[global::StreamSettings.UpdateDisk (32229)] = 64;
		pathDisposed[global::StreamSettings.UpdateDisk (31545)] = 65;
		pathDisposed[global::StreamSettings.UpdateDisk (31548)] = 66;
		pathDisposed[global::StreamSettings.UpdateDisk (31551)] = 67;
		pathDisposed[global::StreamSettings.UpdateDisk (31554)] = 68;
		pathDisposed[global::StreamSettings.UpdateDisk (31557)] = 69;
		pathDisposed[global::StreamSettings.UpdateDisk (31560)] = 70;
		pathDisposed[global::StreamSettings.UpdateDisk (31563)] = 71;
		pathDisposed[global::StreamSettings.UpdateDisk (31566)] = 72;
		pathDisposed[global::StreamSettings.UpdateDisk (31569)] = 73;
		pathDisposed[global::StreamSettings.UpdateDisk (31572)] = 74;
		pathDisposed[global::StreamSettings.UpdateDisk (31575)] = 75;
		pathDisposed[global::StreamSettings.UpdateDisk (31578)] = 76;
		pathDisposed[global::StreamSettings.UpdateDisk (31581)] = 77;
		pathDisposed[global::StreamSettings.UpdateDisk (31584)] = 78;
		pathDisposed[global::StreamSettings.UpdateDisk (31587)] = 79;
		pathDisposed[global::StreamSettings.UpdateDisk (31590)] = 80;
		pathDisposed[global::StreamSettings.UpdateDisk (31593)] = 81;
		pathDisposed[global::StreamSettings.UpdateDisk (31596)] = 82;
		pathDisposed[global::StreamSettings.UpdateDisk (31599)] = 83;
		pathDisposed[global::StreamSettings.UpdateDisk (31602)] = 84;
		pathDisposed[global::StreamSettings.UpdateDisk (31605)] = 85;
		pathDisposed[global::StreamSettings.UpdateDisk (31608)] = 86;
		pathDisposed[global::StreamSettings.UpdateDisk (31611)] = 87;
		pathDisposed[global::StreamSettings.UpdateDisk (31614)] = 88;
		pathDisposed[global::StreamSettings.UpdateDisk (31617)] = 89;
		pathDisposed[global::StreamSettings.UpdateDisk (31620)] = 90;
		pathDisposed[global::StreamSettings.UpdateDisk (31623)] = 91;
		pathDisposed[global::StreamSettings.UpdateDisk (31642)] = 92;
		pathDisposed[global::StreamSettings.UpdateDisk (31649)] = 93;
		pathDisposed[global::StreamSettings.UpdateDisk (31670)] = 94;
		// The argument 32041 first appears here with value 95, and recurs for 97, 109, 111, 112,
		// 117 and 125. If each of those calls returns the same string, only one entry survives,
		// mapped to 125, the last assignment. The values 95, 97, 109, 111, 112 and 117 then never
		// appear in the table.
		pathDisposed[global::StreamSettings.UpdateDisk (32041)] = 95;
		pathDisposed[global::StreamSettings.UpdateDisk (38015)] = 96;
		pathDisposed[global::StreamSettings.UpdateDisk (32041)] = 97;
		pathDisposed[global::StreamSettings.UpdateDisk (32054)] = 98;
		pathDisposed[global::StreamSettings.UpdateDisk (31762)] = 99;
		pathDisposed[global::StreamSettings.UpdateDisk (32083)] = 100;
		pathDisposed[global::StreamSettings.UpdateDisk (32164)] = 101;
		pathDisposed[global::StreamSettings.UpdateDisk (31961)] = 102;
		pathDisposed[global::StreamSettings.UpdateDisk (31974)] = 103;
		pathDisposed[global::StreamSettings.UpdateDisk (32251)] = 104;
		pathDisposed[global::StreamSettings.UpdateDisk (32181)] = 105;
		pathDisposed[global::StreamSettings.UpdateDisk (33275)] = 106;
		pathDisposed[global::StreamSettings.UpdateDisk (31882)] = 107;
		pathDisposed[global::StreamSettings.UpdateDisk (32483)] = 108;
		pathDisposed[global::StreamSettings.UpdateDisk (32041)] = 109;
		pathDisposed[global::StreamSettings.UpdateDisk (33388)] = 110;
		pathDisposed[global::StreamSettings.UpdateDisk (32041)] = 111;
		pathDisposed[global::StreamSettings.UpdateDisk (32041)] = 112;
		pathDisposed[global::StreamSettings.UpdateDisk (31526)] = 113;
		pathDisposed[global::StreamSettings.UpdateDisk (31031)] = 114;
		pathDisposed[global::StreamSettings.UpdateDisk (31830)] = 115;
		pathDisposed[global::StreamSettings.UpdateDisk (32108)] = 116;
		pathDisposed[global::StreamSettings.UpdateDisk (32041)] = 117;
		pathDisposed[global::StreamSettings.UpdateDisk (31948)] = 118;
		pathDisposed[global::StreamSettings.UpdateDisk (32416)] = 119;
		pathDisposed[global::StreamSettings.UpdateDisk (32272)] = 120;
		pathDisposed[global::StreamSettings.UpdateDisk (32636)] = 121;
		pathDisposed[global::StreamSettings.UpdateDisk (33740)] = 122;
		pathDisposed[global::StreamSettings.UpdateDisk (31909)] = 123;
		pathDisposed[global::StreamSettings.UpdateDisk (32561)] = 124;
		// This is the last line that passes 32041, so under equal returned strings this value,
		// 125, is the one that key keeps.
		pathDisposed[global::StreamSettings.UpdateDisk (32041)] = 125;
		pathDisposed[global::StreamSettings.UpdateDisk (33853)] = 126;
		pathDisposed[global::StreamSettings.UpdateDisk (33369)] = 127;
		pathDisposed[global::StreamSettings.UpdateDisk (31691)] = 128;
		pathDisposed[global::StreamSettings.UpdateDisk (31712)] = 129;
		pathDisposed[global::StreamSettings.UpdateDisk (31721)] = 130;
		pathDisposed[global::StreamSettings.UpdateDisk (31790)] = 131;
		pathDisposed[global::StreamSettings.UpdateDisk (31755)] = 132;
		pathDisposed[global::StreamSettings.UpdateDisk (32741)] = 133;
		pathDisposed[global::StreamSettings.UpdateDisk (31775)] = 134;
		pathDisposed[global::StreamSettings.UpdateDisk (32326)] = 135;
		pathDisposed[global::StreamSettings.UpdateDisk (32917)] = 136;
		pathDisposed[global::StreamSettings.UpdateDisk (32434)] = 137;
		pathDisposed[global::StreamSettings.UpdateDisk (31855)] = 138;
		pathDisposed[global::StreamSettings.UpdateDisk (32610)] = 139;
		// Trace for the repeated argument: 31129 gave value 13 earlier, and if this call returns
		// the same string the entry now holds 140. With these repeats the table can end with fewer
		// than 223 entries. Count equals 223 only if all 223 returned strings are distinct.
		pathDisposed[global::StreamSettings.UpdateDisk (31129)] = 140;
		pathDisposed[global::StreamSettings.UpdateDisk (32834)] = 141;
		pathDisposed[global::StreamSettings.UpdateDisk (32283)] = 142;
		pathDisposed[global::StreamSettings.UpdateDisk (32760)] = 143;
		pathDisposed[global::StreamSettings.UpdateDisk (32677)] = 144;
		pathDisposed[global::StreamSettings.UpdateDisk (32811)] = 145;
		pathDisposed[global::StreamSettings.UpdateDisk (32890)] = 146;
		pathDisposed[global::StreamSettings.UpdateDisk (32240)] = 147;
		pathDisposed[global::StreamSettings.UpdateDisk (32631)] = 148;
		pathDisposed[global::StreamSettings.UpdateDisk (32022)] = 149;
		pathDisposed[global::StreamSettings.UpdateDisk (31993)] = 150;
		pathDisposed[global::StreamSettings.UpdateDisk (32352)] = 151;
		pathDisposed[global::StreamSettings.UpdateDisk (32587)] = 152;
		pathDisposed[global::StreamSettings.UpdateDisk (32488)] = 153;
		pathDisposed[global::StreamSettings.UpdateDisk (32135)] = 154;
		pathDisposed[global::StreamSettings.UpdateDisk (32707)] = 155;
		pathDisposed[global::StreamSettings.UpdateDisk (32662)] = 156;
		pathDisposed[global::StreamSettings.UpdateDisk (32784)] = 157;
		pathDisposed[global::StreamSettings.UpdateDisk (32204)] = 158;
		pathDisposed[global::StreamSettings.UpdateDisk (32991)] = 159;
		pathDisposed[global::StreamSettings.UpdateDisk (32936)] = 160;
		pathDisposed[global::StreamSettings.UpdateDisk (32949)] = 161;
		pathDisposed[global::StreamSettings.UpdateDisk (33015)] = 162;
		pathDisposed[global::StreamSettings.UpdateDisk (32972)] = 163;
		pathDisposed[global::StreamSettings.UpdateDisk (33004)] = 164;
		pathDisposed[global::StreamSettings.UpdateDisk (32429)] = 165;
		pathDisposed[global::StreamSettings.UpdateDisk (33028)] = 166;
		pathDisposed[global::StreamSettings.UpdateDisk (33100)] = 167;
		pathDisposed[global::StreamSettings.UpdateDisk (33045)] = 168;
		pathDisposed[global::StreamSettings.UpdateDisk (33058)] = 169;
		pathDisposed[global::StreamSettings.UpdateDisk (33081)] = 170;
		pathDisposed[global::StreamSettings.UpdateDisk (33168)] = 171;
		pathDisposed[global::StreamSettings.UpdateDisk (33113)] = 172;
		pathDisposed[global::StreamSettings.UpdateDisk (33126)] = 173;
		pathDisposed[global::StreamSettings.UpdateDisk (33149)] = 174;
		pathDisposed[global::StreamSettings.UpdateDisk (32655)] = 175;
		pathDisposed[global::StreamSettings.UpdateDisk (33181)] = 176;
		pathDisposed[global::StreamSettings.UpdateDisk (33249)] = 177;
		pathDisposed[global::StreamSettings.UpdateDisk (33194)] = 178;
		pathDisposed[global::StreamSettings.UpdateDisk (33207)] = 179;
		pathDisposed[global::StreamSettings.UpdateDisk (33262)] = 180;
		pathDisposed[global::StreamSettings.UpdateDisk (33230)] = 181;
		pathDisposed[global::StreamSettings.UpdateDisk (32873)] = 182;
		pathDisposed[global::StreamSettings.UpdateDisk (32470)] = 183;
		pathDisposed[global::StreamSettings.UpdateDisk (33343)] = 184;
		pathDisposed[global::StreamSettings.UpdateDisk (33288)] = 185;
		pathDisposed[global::StreamSettings.UpdateDisk (33301)] = 186;
		pathDisposed[global::StreamSettings.UpdateDisk (33324)] = 187;
		pathDisposed[global::StreamSettings.UpdateDisk (33356)] = 188;
		pathDisposed[global::StreamSettings.UpdateDisk (32696)] = 189;
		pathDisposed[global::StreamSettings.UpdateDisk (32566)] = 190;
		pathDisposed[global::StreamSettings.UpdateDisk (33456)] = 191;
		pathDisposed[global::StreamSettings.UpdateDisk (33401)] = 192;
		pathDisposed[global::StreamSettings.UpdateDisk (33414)] = 193;
		pathDisposed[global::StreamSettings.UpdateDisk (33480)] = 194;
		pathDisposed[global::StreamSettings.UpdateDisk (33437)] = 195;
		pathDisposed[global::StreamSettings.UpdateDisk (33469)] = 196;
		pathDisposed[global::StreamSettings.UpdateDisk (32513)] = 197;
		pathDisposed[global::StreamSettings.UpdateDisk (33493)] = 198;
		pathDisposed[global::StreamSettings.UpdateDisk (33565)] = 199;
		pathDisposed[global::StreamSettings.UpdateDisk (33510)] = 200;
		pathDisposed[global::StreamSettings.UpdateDisk (33523)] = 201;
		pathDisposed[global::StreamSettings.UpdateDisk (33546)] = 202;
		pathDisposed[global::StreamSettings.UpdateDisk (33633)] = 203;
		pathDisposed[global::StreamSettings.UpdateDisk (33578)] = 204;
		pathDisposed[global::StreamSettings.UpdateDisk (33591)] = 205;
		pathDisposed[global::StreamSettings.UpdateDisk (33614)] = 206;
		pathDisposed[global::StreamSettings.UpdateDisk (32866)] = 207;
		pathDisposed[global::StreamSettings.UpdateDisk (33646)] = 208;
		pathDisposed[global::StreamSettings.UpdateDisk (33714)] = 209;
		pathDisposed[global::StreamSettings.UpdateDisk (33659)] = 210;
		pathDisposed[global::StreamSettings.UpdateDisk (33672)] = 211;
		pathDisposed[global::StreamSettings.UpdateDisk (33727)] = 212;
		pathDisposed[global::StreamSettings.UpdateDisk (33695)] = 213;
		pathDisposed[global::StreamSettings.UpdateDisk (32728)] = 214;
		pathDisposed[global::StreamSettings.UpdateDisk (32548)] = 215;
		pathDisposed[global::StreamSettings.UpdateDisk (33808)] = 216;
		pathDisposed[global::StreamSettings.UpdateDisk (33753)] = 217;
		pathDisposed[global::StreamSettings.UpdateDisk (33766)] = 218;
		pathDisposed[global::StreamSettings.UpdateDisk (33789)] = 219;
		pathDisposed[global::StreamSettings.UpdateDisk (33821)] = 220;
		pathDisposed[global::StreamSettings.UpdateDisk (32773)] = 221;
		// The final assignment stores 222, the highest value, after which the table holds at most
		// 223 entries. Nothing is returned, so callers see the result only through pathDisposed.
		pathDisposed[global::StreamSettings.UpdateDisk (33834)] = 222;
	}
 	}
}
