/*
 * Builds a table that maps strings to small integers. RemovePage allocates a fresh
 * Dictionary<string, int> and stores it in the static field categoryDisposed. It then fills the
 * table with 223 assignments. Each key is the string ToolbarType.UnregisterClient returns for a
 * numeric argument, and the values run from 0 to 222 in source order. Keys are written through the
 * indexer, so a repeated key keeps the value of its last assignment instead of failing, and the
 * finished table can hold fewer than 223 entries.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS 
{
	internal partial class TextFileSettings: BitmapConverter
	{
		#region Static Methods
		
		/// <summary>
		/// Takes no arguments and returns nothing; its only effect is to replace categoryDisposed.
		/// Code that reads the field after this call sees the new table. A reference to the
		/// previous dictionary taken before the call still points at the old object, which this
		/// method neither clears nor changes.
		/// </summary>
		private static void RemovePage()
		{
			// Each call creates a new instance instead of clearing the old one, so two calls yield
			// two independent dictionaries. The parameterless constructor uses the default string
			// comparer, which is ordinal and case-sensitive, so a lookup must match the produced
			// key character for character. The field is set before any entries are added, so while
			// the assignments below run it already refers to a partly built table.
			categoryDisposed = new Dictionary<string, int>();

			// Each line maps the string returned for one numeric argument to the next integer in
			// sequence, starting at 0 here. The Dictionary indexer setter adds the key when it is
			// absent and overwrites the value when it is present. A null key would make the setter
			// throw ArgumentNullException, leaving only the entries assigned before that point in
			// the table.
			categoryDisposed[ToolbarType.UnregisterClient(30922)] =  0;
			categoryDisposed[ToolbarType.UnregisterClient(30933)] =  1;
			categoryDisposed[ToolbarType.UnregisterClient(30946)] =  2;
			categoryDisposed[ToolbarType.UnregisterClient(30963)] =  3;
			categoryDisposed[ToolbarType.UnregisterClient(30984)] =  4;
			categoryDisposed[ToolbarType.UnregisterClient(30997)] =  5;
			categoryDisposed[ToolbarType.UnregisterClient(31012)] =  6;
			categoryDisposed[ToolbarType.UnregisterClient(31807)] =  7;
			categoryDisposed[ToolbarType.UnregisterClient(31052)] =  8;
			categoryDisposed[ToolbarType.UnregisterClient(31071)] =  9;
			categoryDisposed[ToolbarType.UnregisterClient(31092)] = 10;
			categoryDisposed[ToolbarType.UnregisterClient(31109)] = 11;
			categoryDisposed[ToolbarType.UnregisterClient(31118)] = 12;
			categoryDisposed[ToolbarType.UnregisterClient(31129)] = 13;
			categoryDisposed[ToolbarType.UnregisterClient(31142)] = 14;
			categoryDisposed[ToolbarType.UnregisterClient(31155)] = 15;
			categoryDisposed[ToolbarType.UnregisterClient(31166)] = 16;
			categoryDisposed[ToolbarType.UnregisterClient(31175)] = 17;
			categoryDisposed[ToolbarType.UnregisterClient(31182)] = 18;
			categoryDisposed[ToolbarType.UnregisterClient(31189)] = 19;
			categoryDisposed[ToolbarType.UnregisterClient(31200)] = 20;
			categoryDisposed[ToolbarType.UnregisterClient(31209)] = 21;
			categoryDisposed[ToolbarType.UnregisterClient(31218)] = 22;
			categoryDisposed[ToolbarType.UnregisterClient(31225)] = 23;
			categoryDisposed[ToolbarType.UnregisterClient(31236)] = 24;
			categoryDisposed[ToolbarType.UnregisterClient(31247)] = 25;
			categoryDisposed[ToolbarType.UnregisterClient(31256)] = 26;
			categoryDisposed[ToolbarType.UnregisterClient(31267)] = 27;
			categoryDisposed[ToolbarType.UnregisterClient(31286)] = 28;
			categoryDisposed[ToolbarType.UnregisterClient(31295)] = 29;
			categoryDisposed[ToolbarType.UnregisterClient(31306)] = 30;
			categoryDisposed[ToolbarType.UnregisterClient(31321)] = 31;
			categoryDisposed[ToolbarType.UnregisterClient(31338)] = 32;
			categoryDisposed[ToolbarType.UnregisterClient(31343)] = 33;
			categoryDisposed[ToolbarType.UnregisterClient(31346)] = 34;
			categoryDisposed[ToolbarType.UnregisterClient(31349)] = 35;
			categoryDisposed[ToolbarType.UnregisterClient(31352)] = 36;
			categoryDisposed[ToolbarType.UnregisterClient(31355)] = 37;
			categoryDisposed[ToolbarType.UnregisterClient(31358)] = 38;
			categoryDisposed[ToolbarType.UnregisterClient(31361)] = 39;
			// This argument is far below its neighbours but gets no special handling: whatever
			// string comes back for it receives value 40, and the run of values continues
			// unbroken.
			categoryDisposed[ToolbarType.UnregisterClient(  166)] = 40;
			categoryDisposed[ToolbarType.UnregisterClient(31364)] = 41;
			categoryDisposed[ToolbarType.UnregisterClient(31367)] = 42;
			categoryDisposed[ToolbarType.UnregisterClient(31370)] = 43;
			categoryDisposed[ToolbarType.UnregisterClient(31373)] = 44;
			categoryDisposed[ToolbarType.UnregisterClient(31376)] = 45;
			categoryDisposed[ToolbarType.UnregisterClient(31379)] = 46;
			categoryDisposed[ToolbarType.UnregisterClient(31382)] = 47;
			categoryDisposed[ToolbarType.UnregisterClient(31385)] = 48;
			categoryDisposed[ToolbarType.UnregisterClient(31388)] = 49;
			categoryDisposed[ToolbarType.UnregisterClient(31391)] = 50;
			categoryDisposed[ToolbarType.UnregisterClient(31394)] = 51;
			categoryDisposed[ToolbarType.UnregisterClient(31397)] = 52;
			categoryDisposed[ToolbarType.UnregisterClient(31400)] = 53;
			categoryDisposed[ToolbarType.UnregisterClient(  163)] = 54;
			categoryDisposed[ToolbarType.UnregisterClient(31403)] = 55;
			categoryDisposed[ToolbarType.UnregisterClient(31406)] = 56;
			categoryDisposed[ToolbarType.UnregisterClient(31409)] = 57;
			categoryDisposed[ToolbarType.UnregisterClient(31412)] = 58;
			categoryDisposed[ToolbarType.UnregisterClient(31415)] = 59;
			categoryDisposed[ToolbarType.UnregisterClient(31438)] = 60;
			categoryDisposed[ToolbarType.UnregisterClient(31457)] = 61;
			categoryDisposed[ToolbarType.UnregisterClient(31482)] = 62;
			categoryDisposed[ToolbarType.UnregisterClient(31505)] = 63;
			// From here on the arguments stop rising in step with the values. The integer a key
			// receives depends only on where its line sits in this list, not on the size of the
			// argument passed to UnregisterClient.
			categoryDisposed[ToolbarType.UnregisterClient(32229)] = 64;
			categoryDisposed[ToolbarType.UnregisterClient(31545)] = 65;
			categoryDisposed[ToolbarType.UnregisterClient(31548)] = 66;
			categoryDisposed[ToolbarType.UnregisterClient(31551)] = 67;
			categoryDisposed[ToolbarType.UnregisterClient(31554)] = 68;
			categoryDisposed[ToolbarType.UnregisterClient(31557)] = 69;
			categoryDisposed[ToolbarType.UnregisterClient(31560)] = 70;
			categoryDisposed[ToolbarType.UnregisterClient(31563)] = 71;
			categoryDisposed[ToolbarType.UnregisterClient(31566)] = 72;
			categoryDisposed[ToolbarType.UnregisterClient(31569)] = 73;
			categoryDisposed[ToolbarType.UnregisterClient(31572)] = 74;
			categoryDisposed[ToolbarType.UnregisterClient(31575)] = 75;
			categoryDisposed[ToolbarType.UnregisterClient(31578)] = 76;
			categoryDisposed[ToolbarType.UnregisterClient(31581)] = 77;
			categoryDisposed[ToolbarType.UnregisterClient(31584)] = 78;
			categoryDisposed[ToolbarType.UnregisterClient(31587)] = 79;
			categoryDisposed[ToolbarType.UnregisterClient(31590)] = 80;
			categoryDisposed[ToolbarType.UnregisterClient(31593)] = 81;
			categoryDisposed[ToolbarType.UnregisterClient(31596)] = 82;
			categoryDisposed[ToolbarType.UnregisterClient(31599)] = 83;
			categoryDisposed[ToolbarType.UnregisterClient(31602)] = 84;
			categoryDisposed[ToolbarType.UnregisterClient(31605)] = 85;
			categoryDisposed[ToolbarType.UnregisterClient(31608)] = 86;
			categoryDisposed[ToolbarType.UnregisterClient(31611)] = 87;
			categoryDisposed[ToolbarType.UnregisterClient(31614)] = 88;
			categoryDisposed[ToolbarType.UnregisterClient(31617)] = 89;
			categoryDisposed[ToolbarType.UnregisterClient(31620)] = 90;
			categoryDisposed[ToolbarType.UnregisterClient(31623)] = 91;
			categoryDisposed[ToolbarType.UnregisterClient(31642)] = 92;
			categoryDisposed[ToolbarType.UnregisterClient(31649)] = 93;
			categoryDisposed[ToolbarType.UnregisterClient(31670)] = 94;
			categoryDisposed[ToolbarType.UnregisterClient(32041)] = 95;
			categoryDisposed[ToolbarType.UnregisterClient(38015)] = 96;
			// The argument 32041 was already used two lines up for value 95. If UnregisterClient
			// returns equal strings for equal arguments, this line replaces 95 with 97. Later
			// repeats at values 109, 111, 112, 117 and 125 replace it again, so looking up that
			// key after the method finishes yields 125, and 95, 97, 109, 111, 112 and 117 are
			// absent from the table.
			categoryDisposed[ToolbarType.UnregisterClient(32041)] = 97;
			categoryDisposed[ToolbarType.UnregisterClient(32054)] = 98;
			categoryDisposed[ToolbarType.UnregisterClient(31762)] = 99;
			categoryDisposed[ToolbarType.UnregisterClient(32083)] = 100;
			categoryDisposed[ToolbarType.UnregisterClient(32164)] = 101;
			categoryDisposed[ToolbarType.UnregisterClient(31961)] = 102;
			categoryDisposed[ToolbarType.UnregisterClient(31974)] = 103;
			categoryDisposed[ToolbarType.UnregisterClient(32251)] = 104;
			categoryDisposed[ToolbarType.UnregisterClient(32181)] = 105;
			categoryDisposed[ToolbarType.UnregisterClient(33275)] = 106;
			categoryDisposed[ToolbarType.UnregisterClient(31882)] = 107;
			categoryDisposed[ToolbarType.UnregisterClient(32483)] = 108;
			// Another repeat of 32041. On its own it has no lasting effect, because the repeat at
			// value 125 sets the final value for that key.
			categoryDisposed[ToolbarType.UnregisterClient(32041)] = 109;
			categoryDisposed[ToolbarType.UnregisterClient(33388)] = 110;
			categoryDisposed[ToolbarType.UnregisterClient(32041)] = 111;
			categoryDisposed[ToolbarType.UnregisterClient(32041)] = 112;
			categoryDisposed[ToolbarType.UnregisterClient(31526)] = 113;
			categoryDisposed[ToolbarType.UnregisterClient(31031)] = 114;
			categoryDisposed[ToolbarType.UnregisterClient(31830)] = 115;
			categoryDisposed[ToolbarType.UnregisterClient(32108)] = 116;
			categoryDisposed[ToolbarType.UnregisterClient(32041)] = 117;
			categoryDisposed[ToolbarType.UnregisterClient(31948)] = 118;
			categoryDisposed[ToolbarType.UnregisterClient(32416)] = 119;
			categoryDisposed[ToolbarType.UnregisterClient(32272)] = 120;
			categoryDisposed[ToolbarType.UnregisterClient(32636)] = 121;
			categoryDisposed[ToolbarType.UnregisterClient(33740)] = 122;
			categoryDisposed[ToolbarType.UnregisterClient(31909)] = 123;
			categoryDisposed[ToolbarType.UnregisterClient(32561)] = 124;
			categoryDisposed[ToolbarType.UnregisterClient(32041)] = 125;
			categoryDisposed[ToolbarType.UnregisterClient(33853)] = 126;
			categoryDisposed[ToolbarType.UnregisterClient(33369)] = 127;
			categoryDisposed[ToolbarType.UnregisterClient(31691)] = 128;
			categoryDisposed[ToolbarType.UnregisterClient(31712)] = 129;
			categoryDisposed[ToolbarType.UnregisterClient(31721)] = 130;
			categoryDisposed[ToolbarType.UnregisterClient(31790)] = 131;
			categoryDisposed[ToolbarType.UnregisterClient(31755)] = 132;
			categoryDisposed[ToolbarType.UnregisterClient(32741)] = 133;
			categoryDisposed[ToolbarType.UnregisterClient(31775)] = 134;
			categoryDisposed[ToolbarType.UnregisterClient(32326)] = 135;
			categoryDisposed[ToolbarType.UnregisterClient(32917)] = 136;
			categoryDisposed[ToolbarType.UnregisterClient(32434)] = 137;
			categoryDisposed[ToolbarType.UnregisterClient(31855)] = 138;
			categoryDisposed[ToolbarType.UnregisterClient(32610)] = 139;
			// The argument 31129 was first used for value 13. If equal arguments give equal
			// strings, this line overwrites 13 with 140. A lookup of that key then returns 140,
			// and because 13 is assigned on no other line, the value 13 is absent from the
			// finished table.
			categoryDisposed[ToolbarType.UnregisterClient(31129)] = 140;
			categoryDisposed[ToolbarType.UnregisterClient(32834)] = 141;
			categoryDisposed[ToolbarType.UnregisterClient(32283)] = 142;
			categoryDisposed[ToolbarType.UnregisterClient(32760)] = 143;
			categoryDisposed[ToolbarType.UnregisterClient(32677)] = 144;
			categoryDisposed[ToolbarType.UnregisterClient(32811)] = 145;
			categoryDisposed[ToolbarType.UnregisterClient(32890)] = 146;
			categoryDisposed[ToolbarType.UnregisterClient(32240)] = 147;
			categoryDisposed[ToolbarType.UnregisterClient(32631)] = 148;
			categoryDisposed[ToolbarType.UnregisterClient(32022)] = 149;
			categoryDisposed[ToolbarType.UnregisterClient(31993)] = 150;
			categoryDisposed[ToolbarType.UnregisterClient(32352)] = 151;
			categoryDisposed[ToolbarType.UnregisterClient(32587)] = 152;
			categoryDisposed[ToolbarType.UnregisterClient(32488)] = 153;
			categoryDisposed[ToolbarType.UnregisterClient(32135)] = 154;
			categoryDisposed[ToolbarType.UnregisterClient(32707)] = 155;
			categoryDisposed[ToolbarType.UnregisterClient(32662)] = 156;
			categoryDisposed[ToolbarType.UnregisterClient(32784)] = 157;
			categoryDisposed[ToolbarType.UnregisterClient(32204)] = 158;
			categoryDisposed[ToolbarType.UnregisterClient(32991)] = 159;
			categoryDisposed[ToolbarType.UnregisterClient(32936)] = 160;
			categoryDisposed[ToolbarType.UnregisterClient(32949)] = 161;
			categoryDisposed[ToolbarType.UnregisterClient(33015)] = 162;
			categoryDisposed[ToolbarType.UnregisterClient(32972)] = 163;
			categoryDisposed[ToolbarType.UnregisterClient(33004)] = 164;
			categoryDisposed[ToolbarType.UnregisterClient(32429)] = 165;
			categoryDisposed[ToolbarType.UnregisterClient(33028)] = 166;
			categoryDisposed[ToolbarType.UnregisterClient(33100)] = 167;
			categoryDisposed[ToolbarType.UnregisterClient(33045)] = 168;
			categoryDisposed[ToolbarType.UnregisterClient(33058)] = 169;
			categoryDisposed[ToolbarType.UnregisterClient(33081)] = 170;
			categoryDisposed[ToolbarType.UnregisterClient(33168)] = 171;
			// Every integer from 0 to 222 is assigned on exactly one line, so two different keys
			// that survive in the finished table never share a value. Reversing the mapping from
			// value to key therefore finds at most one key per value.
			categoryDisposed[ToolbarType.UnregisterClient(33113)] = 172;
			categoryDisposed[ToolbarType.UnregisterClient(33126)] = 173;
			categoryDisposed[ToolbarType.UnregisterClient(33149)] = 174;
			categoryDisposed[ToolbarType.UnregisterClient(32655)] = 175;
			categoryDisposed[ToolbarType.UnregisterClient(33181)] = 176;
			categoryDisposed[ToolbarType.UnregisterClient(33249)] = 177;
			categoryDisposed[ToolbarType.UnregisterClient(33194)] = 178;
			categoryDisposed[ToolbarType.UnregisterClient(33207)] = 179;
			categoryDisposed[ToolbarType.UnregisterClient(33262)] = 180;
			categoryDisposed[ToolbarType.UnregisterClient(33230)] = 181;
			categoryDisposed[ToolbarType.UnregisterClient(32873)] = 182;
			categoryDisposed[ToolbarType.UnregisterClient(32470)] = 183;
			categoryDisposed[ToolbarType.UnregisterClient(33343)] = 184;
			categoryDisposed[ToolbarType.UnregisterClient(33288)] = 185;
			categoryDisposed[ToolbarType.UnregisterClient(33301)] = 186;
			categoryDisposed[ToolbarType.UnregisterClient(33324)] = 187;
			categoryDisposed[ToolbarType.UnregisterClient(33356)] = 188;
			categoryDisposed[ToolbarType.UnregisterClient(32696)] = 189;
			categoryDisposed[ToolbarType.UnregisterClient(32566)] = 190;
			categoryDisposed[ToolbarType.UnregisterClient(33456)] = 191;
			categoryDisposed[ToolbarType.UnregisterClient(33401)] = 192;
			categoryDisposed[ToolbarType.UnregisterClient(33414)] = 193;
			categoryDisposed[ToolbarType.UnregisterClient(33480)] = 194;
			categoryDisposed[ToolbarType.UnregisterClient(33437)] = 195;
			categoryDisposed[ToolbarType.UnregisterClient(33469)] = 196;
			categoryDisposed[ToolbarType.UnregisterClient(32513)] = 197;
			categoryDisposed[ToolbarType.UnregisterClient(33493)] = 198;
			categoryDisposed[ToolbarType.UnregisterClient(33565)] = 199;
			categoryDisposed[ToolbarType.UnregisterClient(33510)] = 200;
			categoryDisposed[ToolbarType.UnregisterClient(33523)] = 201;
			categoryDisposed[ToolbarType.UnregisterClient(33546)] = 202;
			categoryDisposed[ToolbarType.UnregisterClient(33633)] = 203;
			categoryDisposed[ToolbarType.UnregisterClient(33578)] = 204;
			categoryDisposed[ToolbarType.UnregisterClient(33591)] = 205;
			categoryDisposed[ToolbarType.UnregisterClient(33614)] = 206;
			categoryDisposed[ToolbarType.UnregisterClient(32866)] = 207;
			categoryDisposed[ToolbarType.UnregisterClient(33646)] = 208;
			categoryDisposed[ToolbarType.UnregisterClient(33714)] = 209;
			categoryDisposed[ToolbarType.UnregisterClient(33659)] = 210;
			categoryDisposed[ToolbarType.UnregisterClient(33672)] = 211;
			categoryDisposed[ToolbarType.UnregisterClient(33727)] = 212;
			categoryDisposed[ToolbarType.UnregisterClient(33695)] = 213;
			categoryDisposed[ToolbarType.UnregisterClient(32728)] = 214;
			categoryDisposed[ToolbarType.UnregisterClient(32548)] = 215;
			categoryDisposed[ToolbarType.UnregisterClient(33808)] = 216;
			categoryDisposed[ToolbarType.UnregisterClient(33753)] = 217;
			categoryDisposed[ToolbarType.UnregisterClient(33766)] = 218;
			categoryDisposed[ToolbarType.UnregisterClient(33789)] = 219;
			categoryDisposed[ToolbarType.UnregisterClient(33821)] = 220;
			categoryDisposed[ToolbarType.UnregisterClient(32773)] = 221;
			// The last assignment gives 222, the largest value in the table. After this line the
			// entry count equals 223 minus the number of assignments whose key was already
			// present. Callers should not assume Count is 223 or that every integer from 0 to 222
			// appears as a value.
			categoryDisposed[ToolbarType.UnregisterClient(33834)] = 222;
		}
		#endregion Static Methods
	}
}
