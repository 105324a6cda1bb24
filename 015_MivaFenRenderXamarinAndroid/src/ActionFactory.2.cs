/*
 * Builds a string-to-integer lookup table whose values run 0 through 222, one entry per line of
 * RemoveWindow. Each key is whatever StreamSettings.UpdateDisk returns for an integer argument, so
 * the text of a key is not visible here. The table lives in the static field outputHeader, shared
 * across the whole type rather than held per instance. RemoveWindow has to run before outputHeader
 * is read, because the field stays null until then. Each further call drops the earlier table and
 * builds a new one from the same arguments.
 */
using System.Collections.Generic;
using MivaFen.Primitives;
using MivaFen;


namespace MivaFen.Render.Xamarin.Android
{ 
	/// <summary>
	/// Only the static table and its builder are declared in this part; the inheritance from
	/// LineDesigner adds nothing to how the table is built.
	/// </summary>
	internal class ActionFactory : LineDesigner
	{

		/// <summary>
		/// Maps each key string to its integer code. It is null until RemoveWindow assigns it, so
		/// an indexer lookup or ContainsKey call made earlier throws NullReferenceException. Once
		/// built, a lookup with a string that is not a key throws KeyNotFoundException, while
		/// TryGetValue returns false instead. Because the field is static, rebuilding it affects
		/// every reader at once.
		/// </summary>
		static Dictionary<string, int> outputHeader;

		/// <summary>
		/// Fills outputHeader with one indexer assignment per code, in rising value order.
		/// Assignment through the indexer adds a missing key and overwrites an existing one without
		/// throwing. So when two arguments yield equal strings, the key keeps the value of the
		/// later line. A null key from UpdateDisk would throw ArgumentNullException and stop the
		/// build part way, leaving a partly filled table in the field.
		/// </summary>
		static void RemoveWindow()
		{
			// A new dictionary replaces any earlier one instead of being cleared, so a reader
			// holding the old reference keeps the old contents.
			outputHeader = new Dictionary<string, int>();
			// The value on each line is its position in the sequence, from 0 here up to 222 on the
			// last line. The key depends only on the integer passed to UpdateDisk.
			outputHeader[StreamSettings.UpdateDisk(30922)] = 0;
			outputHeader[StreamSettings.UpdateDisk(30933)] = 1;
			outputHeader[StreamSettings.UpdateDisk(30946)] = 2;
			outputHeader[StreamSettings.UpdateDisk(30963)] = 3;
			outputHeader[StreamSettings.UpdateDisk(30984)] = 4;
			outputHeader[StreamSettings.UpdateDisk(30997)] = 5;
			outputHeader[StreamSettings.UpdateDisk(31012)] = 6;
			outputHeader[StreamSettings.UpdateDisk(31807)] = 7;
			outputHeader[StreamSettings.UpdateDisk(31052)] = 8;
			outputHeader[StreamSettings.UpdateDisk(31071)] = 9;
			outputHeader[StreamSettings.UpdateDisk(31092)] = 10;
			outputHeader[StreamSettings.UpdateDisk(31109)] = 11;
			outputHeader[StreamSettings.UpdateDisk(31118)] = 12;
			// The argument here, 31129, is passed again for code 140. If UpdateDisk returns equal
			// strings for equal arguments, the later line overwrites this entry. That key then
			// maps to 140, and no key maps to 13.
			outputHeader[StreamSettings.UpdateDisk(31129)] = 13;
			outputHeader[StreamSettings.UpdateDisk(31142)] = 14;
			outputHeader[StreamSettings.UpdateDisk(31155)] = 15;
			outputHeader[StreamSettings.UpdateDisk(31166)] = 16;
			outputHeader[StreamSettings.UpdateDisk(31175)] = 17;
			outputHeader[StreamSettings.UpdateDisk(31182)] = 18;
			outputHeader[StreamSettings.UpdateDisk(31189)] = 19;
			outputHeader[StreamSettings.UpdateDisk(31200)] = 20;
			outputHeader[StreamSettings.UpdateDisk(31209)] = 21;
			outputHeader[StreamSettings.UpdateDisk(31218)] = 22;
			outputHeader[StreamSettings.UpdateDisk(31225)] = 23;
			outputHeader[StreamSettings.UpdateDisk(31236)] = 24;
			outputHeader[StreamSettings.UpdateDisk(31247)] = 25;
			outputHeader[StreamSettings.UpdateDisk(31256)] = 26;
			outputHeader[StreamSettings.UpdateDisk(31267)] = 27;
			outputHeader[StreamSettings.UpdateDisk(31286)] = 28;
			outputHeader[StreamSettings.UpdateDisk(31295)] = 29;
			outputHeader[StreamSettings.UpdateDisk(31306)] = 30;
			outputHeader[StreamSettings.UpdateDisk(31321)] = 31;
			outputHeader[StreamSettings.UpdateDisk(31338)] = 32;
			outputHeader[StreamSettings.UpdateDisk(31343)] = 33;
			outputHeader[StreamSettings.UpdateDisk(31346)] = 34;
			outputHeader[StreamSettings.UpdateDisk(31349)] = 35;
			outputHeader[StreamSettings.UpdateDisk(31352)] = 36;
			outputHeader[StreamSettings.UpdateDisk(31355)] = 37;
			outputHeader[StreamSettings.UpdateDisk(31358)] = 38;
			outputHeader[StreamSettings.UpdateDisk(31361)] = 39;
			// The arguments do not rise in step with the values; this one is far smaller than its
			// neighbours. Only the order of the assignment lines decides which value a shared key
			// keeps.
			outputHeader[StreamSettings.UpdateDisk(166)] = 40;
			outputHeader[StreamSettings.UpdateDisk(31364)] = 41;
			outputHeader[StreamSettings.UpdateDisk(31367)] = 42;
			outputHeader[StreamSettings.UpdateDisk(31370)] = 43;
			outputHeader[StreamSettings.UpdateDisk(31373)] = 44;
			outputHeader[StreamSettings.UpdateDisk(31376)] = 45;
			outputHeader[StreamSettings.UpdateDisk(31379)] = 46;
			outputHeader[StreamSettings.UpdateDisk(31382)] = 47;
			outputHeader[StreamSettings.UpdateDisk(31385)] = 48;
			outputHeader[StreamSettings.UpdateDisk(31388)] = 49;
			outputHeader[StreamSettings.UpdateDisk(31391)] = 50;
			outputHeader[StreamSettings.UpdateDisk(31394)] = 51;
			outputHeader[StreamSettings.UpdateDisk(31397)] = 52;
			outputHeader[StreamSettings.UpdateDisk(31400)] = 53;
			// As with code 40, the key comes from a small argument. The value it receives is fixed
			// by its place in the sequence, not by the argument.
			outputHeader[StreamSettings.UpdateDisk(163)] = 54;
			outputHeader[StreamSettings.UpdateDisk(31403)] = 55;
			outputHeader[StreamSettings.UpdateDisk(31406)] = 56;
			outputHeader[StreamSettings.UpdateDisk(31409)] = 57;
			outputHeader[StreamSettings.UpdateDisk(31412)] = 58;
			outputHeader[StreamSettings.UpdateDisk(31415)] = 59;
			outputHeader[StreamSettings.UpdateDisk(31438)] = 60;
			outputHeader[StreamSettings.UpdateDisk(31457)] = 61;
			outputHeader[StreamSettings.UpdateDisk(31482)] = 62;
			outputHeader[StreamSettings.UpdateDisk(31505)] = 63;
			outputHeader[StreamSettings.UpdateDisk(32229)] = 64;
			outputHeader[StreamSettings.UpdateDisk(31545)] = 65;
			outputHeader[StreamSettings.UpdateDisk(31548)] = 66;
			outputHeader[StreamSettings.UpdateDisk(31551)] = 67;
			outputHeader[StreamSettings.UpdateDisk(31554)] = 68;
			outputHeader[StreamSettings.UpdateDisk(31557)] = 69;
			outputHeader[StreamSettings.UpdateDisk(31560)] = 70;
			outputHeader[StreamSettings.UpdateDisk(31563)] = 71;
			outputHeader[StreamSettings.UpdateDisk(31566)] = 72;
			outputHeader[StreamSettings.UpdateDisk(31569)] = 73;
			outputHeader[StreamSettings.UpdateDisk(31572)] = 74;
			outputHeader[StreamSettings.UpdateDisk(31575)] = 75;
			outputHeader[StreamSettings.UpdateDisk(31578)] = 76;
			outputHeader[StreamSettings.UpdateDisk(31581)] = 77;
			outputHeader[StreamSettings.UpdateDisk(31584)] = 78;
			outputHeader[StreamSettings.UpdateDisk(31587)] = 79;
			outputHeader[StreamSettings.UpdateDisk(31590)] = 80;
			outputHeader[StreamSettings.UpdateDisk(31593)] = 81;
			outputHeader[StreamSettings.UpdateDisk(31596)] = 82;
			outputHeader[StreamSettings.UpdateDisk(31599)] = 83;
			outputHeader[StreamSettings.UpdateDisk(31602)] = 84;
			outputHeader[StreamSettings.UpdateDisk(31605)] = 85;
			outputHeader[StreamSettings.UpdateDisk(31608)] = 86;
			outputHeader[StreamSettings.UpdateDisk(31611)] = 87;
			outputHeader[StreamSettings.UpdateDisk(31614)] = 88;
			outputHeader[StreamSettings.UpdateDisk(31617)] = 89;
			outputHeader[StreamSettings.UpdateDisk(31620)] = 90;
			outputHeader[StreamSettings.UpdateDisk(31623)] = 91;
			outputHeader[StreamSettings.UpdateDisk(31642)] = 92;
			outputHeader[StreamSettings.UpdateDisk(31649)] = 93;
			outputHeader[StreamSettings.UpdateDisk(31670)] = 94;
			// Argument 32041 first appears here with value 95. It is passed again for codes 97,
			// 109, 111, 112, 117 and 125. With equal results from UpdateDisk, each later line
			// overwrites this entry, so the key ends at 125.
			outputHeader[StreamSettings.UpdateDisk(32041)] = 95;
			outputHeader[StreamSettings.UpdateDisk(38015)] = 96;
			// The second use of 32041. With the overwrite rule traced from code 95, value 97 holds
			// only until the next line that passes 32041 runs.
			outputHeader[StreamSettings.UpdateDisk(32041)] = 97;
			outputHeader[StreamSettings.UpdateDisk(32054)] = 98;
			outputHeader[StreamSettings.UpdateDisk(31762)] = 99;
			outputHeader[StreamSettings.UpdateDisk(32083)] = 100;
			outputHeader[StreamSettings.UpdateDisk(32164)] = 101;
			outputHeader[StreamSettings.UpdateDisk(31961)] = 102;
			outputHeader[StreamSettings.UpdateDisk(31974)] = 103;
			outputHeader[StreamSettings.UpdateDisk(32251)] = 104;
			outputHeader[StreamSettings.UpdateDisk(32181)] = 105;
			outputHeader[StreamSettings.UpdateDisk(33275)] = 106;
			outputHeader[StreamSettings.UpdateDisk(31882)] = 107;
			outputHeader[StreamSettings.UpdateDisk(32483)] = 108;
			// The third use of 32041. After this line the shared key maps to 109; codes 111 and
			// 112 replace that value on the next two lines.
			outputHeader[StreamSettings.UpdateDisk(32041)] = 109;
			outputHeader[StreamSettings.UpdateDisk(33388)] = 110;
			outputHeader[StreamSettings.UpdateDisk(32041)] = 111;
			outputHeader[StreamSettings.UpdateDisk(32041)] = 112;
			outputHeader[StreamSettings.UpdateDisk(31526)] = 113;
			outputHeader[StreamSettings.UpdateDisk(31031)] = 114;
			outputHeader[StreamSettings.UpdateDisk(31830)] = 115;
			outputHeader[StreamSettings.UpdateDisk(32108)] = 116;
			// Another repeat of 32041. Only one later line, the one for code 125, passes the same
			// argument.
			outputHeader[StreamSettings.UpdateDisk(32041)] = 117;
			outputHeader[StreamSettings.UpdateDisk(31948)] = 118;
			outputHeader[StreamSettings.UpdateDisk(32416)] = 119;
			outputHeader[StreamSettings.UpdateDisk(32272)] = 120;
			outputHeader[StreamSettings.UpdateDisk(32636)] = 121;
			outputHeader[StreamSettings.UpdateDisk(33740)] = 122;
			outputHeader[StreamSettings.UpdateDisk(31909)] = 123;
			outputHeader[StreamSettings.UpdateDisk(32561)] = 124;
			// The last line passing 32041. If UpdateDisk returns equal strings for equal
			// arguments, 125 is the value that key keeps once the method finishes.
			outputHeader[StreamSettings.UpdateDisk(32041)] = 125;
			outputHeader[StreamSettings.UpdateDisk(33853)] = 126;
			outputHeader[StreamSettings.UpdateDisk(33369)] = 127;
			outputHeader[StreamSettings.UpdateDisk(31691)] = 128;
			outputHeader[StreamSettings.UpdateDisk(31712)] = 129;
			outputHeader[StreamSettings.UpdateDisk(31721)] = 130;
			outputHeader[StreamSettings.UpdateDisk(31790)] = 131;
			outputHeader[StreamSettings.UpdateDisk(31755)] = 132;
			outputHeader[StreamSettings.UpdateDisk(32741)] = 133;
			outputHeader[StreamSettings.UpdateDisk(31775)] = 134;
			outputHeader[StreamSettings.UpdateDisk(32326)] = 135;
			outputHeader[StreamSettings.UpdateDisk(32917)] = 136;
			outputHeader[StreamSettings.UpdateDisk(32434)] = 137;
			outputHeader[StreamSettings.UpdateDisk(31855)] = 138;
			outputHeader[StreamSettings.UpdateDisk(32610)] = 139;
			// Repeats the argument used for code 13, so with equal strings this line leaves that
			// key mapped to 140.
			outputHeader[StreamSettings.UpdateDisk(31129)] = 140;
			outputHeader[StreamSettings.UpdateDisk(32834)] = 141;
			outputHeader[StreamSettings.UpdateDisk(32283)] = 142;
			outputHeader[StreamSettings.UpdateDisk(32760)] = 143;
			outputHeader[StreamSettings.UpdateDisk(32677)] = 144;
			outputHeader[StreamSettings.UpdateDisk(32811)] = 145;
			outputHeader[StreamSettings.UpdateDisk(32890)] = 146;
			outputHeader[StreamSettings.UpdateDisk(32240)] = 147;
			outputHeader[StreamSettings.UpdateDisk(32631)] = 148;
			outputHeader[StreamSettings.UpdateDisk(32022)] = 149;
			outputHeader[StreamSettings.UpdateDisk(31993)] = 150;
			outputHeader[StreamSettings.UpdateDisk(32352)] = 151;
			outputHeader[StreamSettings.UpdateDisk(32587)] = 152;
			outputHeader[StreamSettings.UpdateDisk(32488)] = 153;
			outputHeader[StreamSettings.UpdateDisk(32135)] = 154;
			outputHeader[StreamSettings.UpdateDisk(32707)] = 155;
			outputHeader[StreamSettings.UpdateDisk(32662)] = 156;
			outputHeader[StreamSettings.UpdateDisk(32784)] = 157;
			outputHeader[StreamSettings.UpdateDisk(32204)] = 158;
			outputHeader[StreamSettings.UpdateDisk(32991)] = 159;
			outputHeader[StreamSettings.UpdateDisk(32936)] = 160;
			outputHeader[StreamSettings.UpdateDisk(32949)] = 161;
			outputHeader[StreamSettings.UpdateDisk(33015)] = 162;
			outputHeader[StreamSettings.UpdateDisk(32972)] = 163;
			outputHeader[StreamSettings.UpdateDisk(33004)] = 164;
			outputHeader[StreamSettings.UpdateDisk(32429)] = 165;
			outputHeader[StreamSettings.UpdateDisk(33028)] = 166;
			outputHeader[StreamSettings.UpdateDisk(33100)] = 167;
			outputHeader[StreamSettings.UpdateDisk(33045)] = 168;
			outputHeader[StreamSettings.UpdateDisk(33058)] = 169;
			outputHeader[StreamSettings.UpdateDisk(33081)] = 170;
			outputHeader[StreamSettings.UpdateDisk(33168)] = 171;
			outputHeader[StreamSettings.UpdateDisk(33113)] = 172;
			outputHeader[StreamSettings.UpdateDisk(33126)] = 173;
			outputHeader[StreamSettings.UpdateDisk(33149)] = 174;
			outputHeader[StreamSettings.UpdateDisk(32655)] = 175;
			outputHeader[StreamSettings.UpdateDisk(33181)] = 176;
			outputHeader[StreamSettings.UpdateDisk(33249)] = 177;
			outputHeader[StreamSettings.UpdateDisk(33194)] = 178;
			outputHeader[StreamSettings.UpdateDisk(33207)] = 179;
			outputHeader[StreamSettings.UpdateDisk(33262)] = 180;
			outputHeader[StreamSettings.UpdateDisk(33230)] = 181;
			outputHeader[StreamSettings.UpdateDisk(32873)] = 182;
			outputHeader[StreamSettings.UpdateDisk(32470)] = 183;
			outputHeader[StreamSettings.UpdateDisk(33343)] = 184;
			outputHeader[StreamSettings.UpdateDisk(33288)] = 185;
			outputHeader[StreamSettings.UpdateDisk(33301)] = 186;
			outputHeader[StreamSettings.UpdateDisk(33324)] = 187;
			outputHeader[StreamSettings.UpdateDisk(33356)] = 188;
			outputHeader[StreamSettings.UpdateDisk(32696)] = 189;
			outputHeader[StreamSettings.UpdateDisk(32566)] = 190;
			outputHeader[StreamSettings.UpdateDisk(33456)] = 191;
			outputHeader[StreamSettings.UpdateDisk(33401)] = 192;
			outputHeader[StreamSettings.UpdateDisk(33414)] = 193;
			outputHeader[StreamSettings.UpdateDisk(33480)] = 194;
			outputHeader[StreamSettings.UpdateDisk(33437)] = 195;
			outputHeader[StreamSettings.UpdateDisk(33469)] = 196;
			outputHeader[StreamSettings.UpdateDisk(32513)] = 197;
			outputHeader[StreamSettings.UpdateDisk(33493)] = 198;
			outputHeader[StreamSettings.UpdateDisk(33565)] = 199;
			outputHeader[StreamSettings.UpdateDisk(33510)] = 200;
			outputHeader[StreamSettings.UpdateDisk(33523)] = 201;
			outputHeader[StreamSettings.UpdateDisk(33546)] = 202;
			outputHeader[StreamSettings.UpdateDisk(33633)] = 203;
			outputHeader[StreamSettings.UpdateDisk(33578)] = 204;
			outputHeader[StreamSettings.UpdateDisk(33591)] = 205;
			outputHeader[StreamSettings.UpdateDisk(33614)] = 206;
			outputHeader[StreamSettings.UpdateDisk(32866)] = 207;
			outputHeader[StreamSettings.UpdateDisk(33646)] = 208;
			outputHeader[StreamSettings.UpdateDisk(33714)] = 209;
			outputHeader[StreamSettings.UpdateDisk(33659)] = 210;
			outputHeader[StreamSettings.UpdateDisk(33672)] = 211;
			outputHeader[StreamSettings.UpdateDisk(33727)] = 212;
			outputHeader[StreamSettings.UpdateDisk(33695)] = 213;
			outputHeader[StreamSettings.UpdateDisk(32728)] = 214;
			outputHeader[StreamSettings.UpdateDisk(32548)] = 215;
			outputHeader[StreamSettings.UpdateDisk(33808)] = 216;
			outputHeader[StreamSettings.UpdateDisk(33753)] = 217;
			outputHeader[StreamSettings.UpdateDisk(33766)] = 218;
			outputHeader[StreamSettings.UpdateDisk(33789)] = 219;
			outputHeader[StreamSettings.UpdateDisk(33821)] = 220;
			outputHeader[StreamSettings.UpdateDisk(32773)] = 221;
			// Final assignment, code 222. There are 223 assignments in all, but the dictionary
			// ends with fewer entries whenever arguments produce equal strings. With the repeats
			// traced above, at least seven fewer.
			outputHeader[StreamSettings.UpdateDisk(33834)] = 222;
		}


	}
}
