/*
 * Fills a static lookup table that maps strings to integer indices, starting at 0 and rising by
 * one per entry up to 222. Each key comes from PaneStream.ListDevice, called with a numeric
 * argument, so the table holds whatever text that call returns rather than literals written here.
 * One static method of the partial ViewResolver class does all the work, and the result goes into
 * the shared static field currentSyncObject, replacing any table stored there before. Code that
 * reads the table has to run after this method has filled it.
 */
namespace MivaFen.Render.Xamarin.Android {
	internal partial class ViewResolver : PaneEditor {
		/// <summary>
		/// Builds the table in one straight run of 223 indexer assignments, with no branches or
		/// loops. Each call creates a fresh dictionary, so calling it again rebuilds the table from
		/// nothing instead of adding to the old one. Any reference to the previous instance held
		/// elsewhere keeps seeing the old contents. The method takes no input and returns nothing;
		/// its only effect is the new value of currentSyncObject.
		/// </summary>
		private static void AllocateIcon() {
			// The dictionary uses the default string comparer, so keys match by exact,
			// case-sensitive ordinal text, and two keys that differ only in case are separate
			// entries. No initial capacity is given, so the dictionary grows as the entries below
			// are added.
			currentSyncObject = new System.Collections.Generic.Dictionary<string, int>();
			// Entries are written with the indexer rather than Add, so a key that already exists
			// is overwritten instead of raising an exception. Each value is the entry's position
			// in this list: this first key gets 0, the next gets 1, and so on. If ListDevice
			// returned null, the indexer would throw ArgumentNullException and stop the build
			// midway, leaving currentSyncObject partly filled.
			currentSyncObject[PaneStream.ListDevice(30922)] = 0;
			currentSyncObject[PaneStream.ListDevice(30933)] = 1;
			currentSyncObject[PaneStream.ListDevice(30946)] = 2;
			currentSyncObject[PaneStream.ListDevice(30963)] = 3;
			currentSyncObject[PaneStream.ListDevice(30984)] = 4;
			currentSyncObject[PaneStream.ListDevice(30997)] = 5;
			currentSyncObject[PaneStream.ListDevice(31012)] = 6;
			// This argument breaks the rising run of its neighbours, but the value is still 7,
			// because values follow line order and not argument size.
			currentSyncObject[PaneStream.ListDevice(31807)] = 7;
			currentSyncObject[PaneStream.ListDevice(31052)] = 8;
			currentSyncObject[PaneStream.ListDevice(31071)] = 9;
			currentSyncObject[PaneStream.ListDevice(31092)] = 10;
			currentSyncObject[PaneStream.ListDevice(31109)] = 11;
			currentSyncObject[PaneStream.ListDevice(31118)] = 12;
			currentSyncObject[PaneStream.ListDevice(31129)] = 13;
			currentSyncObject[PaneStream.ListDevice(31142)] = 14;
			currentSyncObject[PaneStream.ListDevice(31155)] = 15;
			currentSyncObject[PaneStream.ListDevice(31166)] = 16;
			currentSyncObject[PaneStream.ListDevice(31175)] = 17;
			currentSyncObject[PaneStream.ListDevice(31182)] = 18;
			currentSyncObject[PaneStream.ListDevice(31189)] = 19;
			currentSyncObject[PaneStream.ListDevice(31200)] = 20;
			currentSyncObject[PaneStream.ListDevice(31209)] = 21;
			currentSyncObject[PaneStream.ListDevice(31218)] = 22;
			currentSyncObject[PaneStream.ListDevice(31225)] = 23;
			currentSyncObject[PaneStream.ListDevice(31236)] = 24;
			currentSyncObject[PaneStream.ListDevice(31247)] = 25;
			currentSyncObject[PaneStream.ListDevice(31256)] = 26;
			currentSyncObject[PaneStream.ListDevice(31267)] = 27;
			currentSyncObject[PaneStream.ListDevice(31286)] = 28;
			currentSyncObject[PaneStream.ListDevice(31295)] = 29;
			currentSyncObject[PaneStream.ListDevice(31306)] = 30;
			currentSyncObject[PaneStream.ListDevice(31321)] = 31;
			currentSyncObject[PaneStream.ListDevice(31338)] = 32;
			currentSyncObject[PaneStream.ListDevice(31343)] = 33;
			currentSyncObject[PaneStream.ListDevice(31346)] = 34;
			currentSyncObject[PaneStream.ListDevice(31349)] = 35;
			currentSyncObject[PaneStream.ListDevice(31352)] = 36;
			currentSyncObject[PaneStream.ListDevice(31355)] = 37;
			currentSyncObject[PaneStream.ListDevice(31358)] = 38;
			currentSyncObject[PaneStream.ListDevice(31361)] = 39;
			// This argument is far below the ones around it, yet the value still follows the
			// running sequence: this entry gets 40, between 39 above and 41 below.
			currentSyncObject[PaneStream.ListDevice(166)] = 40;
			currentSyncObject[PaneStream.ListDevice(31364)] = 41;
			currentSyncObject[PaneStream.ListDevice(31367)] = 42;
			currentSyncObject[PaneStream.ListDevice(31370)] = 43;
			currentSyncObject[PaneStream.ListDevice(31373)] = 44;
			currentSyncObject[PaneStream.ListDevice(31376)] = 45;
			currentSyncObject[PaneStream.ListDevice(31379)] = 46;
			currentSyncObject[PaneStream.ListDevice(31382)] = 47;
			currentSyncObject[PaneStream.ListDevice(31385)] = 48;
			currentSyncObject[PaneStream.ListDevice(31388)] = 49;
			currentSyncObject[PaneStream.ListDevice(31391)] = 50;
			currentSyncObject[PaneStream.ListDevice(31394)] = 51;
			currentSyncObject[PaneStream.ListDevice(31397)] = 52;
			currentSyncObject[PaneStream.ListDevice(31400)] = 53;
			// As with the small argument earlier, this entry still receives the next value in
			// order, 54, whatever its argument.
			currentSyncObject[PaneStream.ListDevice(163)] = 54;
			currentSyncObject[PaneStream.ListDevice(31403)] = 55;
			currentSyncObject[PaneStream.ListDevice(31406)] = 56;
			currentSyncObject[PaneStream.ListDevice(31409)] = 57;
			currentSyncObject[PaneStream.ListDevice(31412)] = 58;
			currentSyncObject[PaneStream.ListDevice(31415)] = 59;
			currentSyncObject[PaneStream.ListDevice(31438)] = 60;
			currentSyncObject[PaneStream.ListDevice(31457)] = 61;
			currentSyncObject[PaneStream.ListDevice(31482)] = 62;
			currentSyncObject[PaneStream.ListDevice(31505)] = 63;
			currentSyncObject[PaneStream.ListDevice(32229)] = 64;
			currentSyncObject[PaneStream.ListDevice(31545)] = 65;
			currentSyncObject[PaneStream.ListDevice(31548)] = 66;
			currentSyncObject[PaneStream.ListDevice(31551)] = 67;
			currentSyncObject[PaneStream.ListDevice(31554)] = 68;
			currentSyncObject[PaneStream.ListDevice(31557)] = 69;
			currentSyncObject[PaneStream.ListDevice(31560)] = 70;
			currentSyncObject[PaneStream.ListDevice(31563)] = 71;
			currentSyncObject[PaneStream.ListDevice(31566)] = 72;
			currentSyncObject[PaneStream.ListDevice(31569)] = 73;
			currentSyncObject[PaneStream.ListDevice(31572)] = 74;
			currentSyncObject[PaneStream.ListDevice(31575)] = 75;
			currentSyncObject[PaneStream.ListDevice(31578)] = 76;
			currentSyncObject[PaneStream.ListDevice(31581)] = 77;
			currentSyncObject[PaneStream.ListDevice(31584)] = 78;
			currentSyncObject[PaneStream.ListDevice(31587)] = 79;
			currentSyncObject[PaneStream.ListDevice(31590)] = 80;
			currentSyncObject[PaneStream.ListDevice(31593)] = 81;
			currentSyncObject[PaneStream.ListDevice(31596)] = 82;
			currentSyncObject[PaneStream.ListDevice(31599)] = 83;
			currentSyncObject[PaneStream.ListDevice(31602)] = 84;
			currentSyncObject[PaneStream.ListDevice(31605)] = 85;
			currentSyncObject[PaneStream.ListDevice(31608)] = 86;
			currentSyncObject[PaneStream.ListDevice(31611)] = 87;
			currentSyncObject[PaneStream.ListDevice(31614)] = 88;
			currentSyncObject[PaneStream.ListDevice(31617)] = 89;
			currentSyncObject[PaneStream.ListDevice(31620)] = 90;
			currentSyncObject[PaneStream.ListDevice(31623)] = 91;
			currentSyncObject[PaneStream.ListDevice(31642)] = 92;
			currentSyncObject[PaneStream.ListDevice(31649)] = 93;
			currentSyncObject[PaneStream.ListDevice(31670)] = 94;
			// The argument 32041 appears here for value 95 and again for 97, 109, 111, 112, 117
			// and 125. If ListDevice returns the same string for the same argument each time, each
			// later line overwrites the earlier one. That key then ends up mapped to 125, and no
			// key holds 95, 97, 109, 111, 112 or 117.
			currentSyncObject[PaneStream.ListDevice(32041)] = 95;
			currentSyncObject[PaneStream.ListDevice(38015)] = 96;
			// Traced through the overwrite rule: after this line the 32041 key holds 97, replacing
			// the 95 set two lines above, and the number of entries does not grow.
			currentSyncObject[PaneStream.ListDevice(32041)] = 97;
			currentSyncObject[PaneStream.ListDevice(32054)] = 98;
			currentSyncObject[PaneStream.ListDevice(31762)] = 99;
			currentSyncObject[PaneStream.ListDevice(32083)] = 100;
			currentSyncObject[PaneStream.ListDevice(32164)] = 101;
			currentSyncObject[PaneStream.ListDevice(31961)] = 102;
			currentSyncObject[PaneStream.ListDevice(31974)] = 103;
			currentSyncObject[PaneStream.ListDevice(32251)] = 104;
			currentSyncObject[PaneStream.ListDevice(32181)] = 105;
			currentSyncObject[PaneStream.ListDevice(33275)] = 106;
			currentSyncObject[PaneStream.ListDevice(31882)] = 107;
			currentSyncObject[PaneStream.ListDevice(32483)] = 108;
			// Same key again: its value moves from 97 to 109, and the table size stays as it was.
			currentSyncObject[PaneStream.ListDevice(32041)] = 109;
			currentSyncObject[PaneStream.ListDevice(33388)] = 110;
			currentSyncObject[PaneStream.ListDevice(32041)] = 111;
			currentSyncObject[PaneStream.ListDevice(32041)] = 112;
			currentSyncObject[PaneStream.ListDevice(31526)] = 113;
			currentSyncObject[PaneStream.ListDevice(31031)] = 114;
			currentSyncObject[PaneStream.ListDevice(31830)] = 115;
			currentSyncObject[PaneStream.ListDevice(32108)] = 116;
			// Same key again: its value moves from 112 to 117.
			currentSyncObject[PaneStream.ListDevice(32041)] = 117;
			currentSyncObject[PaneStream.ListDevice(31948)] = 118;
			currentSyncObject[PaneStream.ListDevice(32416)] = 119;
			currentSyncObject[PaneStream.ListDevice(32272)] = 120;
			currentSyncObject[PaneStream.ListDevice(32636)] = 121;
			currentSyncObject[PaneStream.ListDevice(33740)] = 122;
			currentSyncObject[PaneStream.ListDevice(31909)] = 123;
			currentSyncObject[PaneStream.ListDevice(32561)] = 124;
			// This is the last assignment for 32041, so from here on that key keeps 125 until the
			// table is rebuilt.
			currentSyncObject[PaneStream.ListDevice(32041)] = 125;
			currentSyncObject[PaneStream.ListDevice(33853)] = 126;
			currentSyncObject[PaneStream.ListDevice(33369)] = 127;
			currentSyncObject[PaneStream.ListDevice(31691)] = 128;
			currentSyncObject[PaneStream.ListDevice(31712)] = 129;
			currentSyncObject[PaneStream.ListDevice(31721)] = 130;
			currentSyncObject[PaneStream.ListDevice(31790)] = 131;
			currentSyncObject[PaneStream.ListDevice(31755)] = 132;
			currentSyncObject[PaneStream.ListDevice(32741)] = 133;
			currentSyncObject[PaneStream.ListDevice(31775)] = 134;
			currentSyncObject[PaneStream.ListDevice(32326)] = 135;
			currentSyncObject[PaneStream.ListDevice(32917)] = 136;
			currentSyncObject[PaneStream.ListDevice(32434)] = 137;
			currentSyncObject[PaneStream.ListDevice(31855)] = 138;
			currentSyncObject[PaneStream.ListDevice(32610)] = 139;
			// The argument 31129 was already passed for value 13 above. Under the same overwrite
			// rule, that key now holds 140, so a lookup of it gives 140 and no key maps to 13.
			currentSyncObject[PaneStream.ListDevice(31129)] = 140;
			currentSyncObject[PaneStream.ListDevice(32834)] = 141;
			currentSyncObject[PaneStream.ListDevice(32283)] = 142;
			currentSyncObject[PaneStream.ListDevice(32760)] = 143;
			currentSyncObject[PaneStream.ListDevice(32677)] = 144;
			currentSyncObject[PaneStream.ListDevice(32811)] = 145;
			currentSyncObject[PaneStream.ListDevice(32890)] = 146;
			currentSyncObject[PaneStream.ListDevice(32240)] = 147;
			currentSyncObject[PaneStream.ListDevice(32631)] = 148;
			currentSyncObject[PaneStream.ListDevice(32022)] = 149;
			currentSyncObject[PaneStream.ListDevice(31993)] = 150;
			currentSyncObject[PaneStream.ListDevice(32352)] = 151;
			currentSyncObject[PaneStream.ListDevice(32587)] = 152;
			currentSyncObject[PaneStream.ListDevice(32488)] = 153;
			currentSyncObject[PaneStream.ListDevice(32135)] = 154;
			currentSyncObject[PaneStream.ListDevice(32707)] = 155;
			currentSyncObject[PaneStream.ListDevice(32662)] = 156;
			currentSyncObject[PaneStream.ListDevice(32784)] = 157;
			currentSyncObject[PaneStream.ListDevice(32204)] = 158;
			currentSyncObject[PaneStream.ListDevice(32991)] = 159;
			currentSyncObject[PaneStream.ListDevice(32936)] = 160;
			currentSyncObject[PaneStream.ListDevice(32949)] = 161;
			currentSyncObject[PaneStream.ListDevice(33015)] = 162;
			currentSyncObject[PaneStream.ListDevice(32972)] = 163;
			currentSyncObject[PaneStream.ListDevice(33004)] = 164;
			currentSyncObject[PaneStream.ListDevice(32429)] = 165;
			currentSyncObject[PaneStream.ListDevice(33028)] = 166;
			currentSyncObject[PaneStream.ListDevice(33100)] = 167;
			currentSyncObject[PaneStream.ListDevice(33045)] = 168;
			currentSyncObject[PaneStream.ListDevice(33058)] = 169;
			currentSyncObject[PaneStream.ListDevice(33081)] = 170;
			currentSyncObject[PaneStream.ListDevice(33168)] = 171;
			currentSyncObject[PaneStream.ListDevice(33113)] = 172;
			currentSyncObject[PaneStream.ListDevice(33126)] = 173;
			currentSyncObject[PaneStream.ListDevice(33149)] = 174;
			currentSyncObject[PaneStream.ListDevice(32655)] = 175;
			currentSyncObject[PaneStream.ListDevice(33181)] = 176;
			currentSyncObject[PaneStream.ListDevice(33249)] = 177;
			currentSyncObject[PaneStream.ListDevice(33194)] = 178;
			currentSyncObject[PaneStream.ListDevice(33207)] = 179;
			currentSyncObject[PaneStream.ListDevice(33262)] = 180;
			currentSyncObject[PaneStream.ListDevice(33230)] = 181;
			currentSyncObject[PaneStream.ListDevice(32873)] = 182;
			currentSyncObject[PaneStream.ListDevice(32470)] = 183;
			currentSyncObject[PaneStream.ListDevice(33343)] = 184;
			currentSyncObject[PaneStream.ListDevice(33288)] = 185;
			currentSyncObject[PaneStream.ListDevice(33301)] = 186;
			currentSyncObject[PaneStream.ListDevice(33324)] = 187;
			currentSyncObject[PaneStream.ListDevice(33356)] = 188;
			currentSyncObject[PaneStream.ListDevice(32696)] = 189;
			currentSyncObject[PaneStream.ListDevice(32566)] = 190;
			currentSyncObject[PaneStream.ListDevice(33456)] = 191;
			currentSyncObject[PaneStream.ListDevice(33401)] = 192;
			currentSyncObject[PaneStream.ListDevice(33414)] = 193;
			currentSyncObject[PaneStream.ListDevice(33480)] = 194;
			currentSyncObject[PaneStream.ListDevice(33437)] = 195;
			currentSyncObject[PaneStream.ListDevice(33469)] = 196;
			currentSyncObject[PaneStream.ListDevice(32513)] = 197;
			currentSyncObject[PaneStream.ListDevice(33493)] = 198;
			currentSyncObject[PaneStream.ListDevice(33565)] = 199;
			currentSyncObject[PaneStream.ListDevice(33510)] = 200;
			currentSyncObject[PaneStream.ListDevice(33523)] = 201;
			currentSyncObject[PaneStream.ListDevice(33546)] = 202;
			currentSyncObject[PaneStream.ListDevice(33633)] = 203;
			currentSyncObject[PaneStream.ListDevice(33578)] = 204;
			currentSyncObject[PaneStream.ListDevice(33591)] = 205;
			currentSyncObject[PaneStream.ListDevice(33614)] = 206;
			currentSyncObject[PaneStream.ListDevice(32866)] = 207;
			currentSyncObject[PaneStream.ListDevice(33646)] = 208;
			currentSyncObject[PaneStream.ListDevice(33714)] = 209;
			currentSyncObject[PaneStream.ListDevice(33659)] = 210;
			currentSyncObject[PaneStream.ListDevice(33672)] = 211;
			currentSyncObject[PaneStream.ListDevice(33727)] = 212;
			currentSyncObject[PaneStream.ListDevice(33695)] = 213;
			currentSyncObject[PaneStream.ListDevice(32728)] = 214;
			currentSyncObject[PaneStream.ListDevice(32548)] = 215;
			currentSyncObject[PaneStream.ListDevice(33808)] = 216;
			currentSyncObject[PaneStream.ListDevice(33753)] = 217;
			currentSyncObject[PaneStream.ListDevice(33766)] = 218;
			currentSyncObject[PaneStream.ListDevice(33789)] = 219;
			currentSyncObject[PaneStream.ListDevice(33821)] = 220;
			currentSyncObject[PaneStream.ListDevice(32773)] = 221;
			// The final entry sets 222, the highest value in the table. Repeated keys replace
			// earlier entries instead of adding new ones, so the dictionary can end up with fewer
			// than 223 keys. Every line gets its own value, but not every value from 0 to 222 is
			// still held by a key once the method returns.
			currentSyncObject[PaneStream.ListDevice(33834)] = 222;
		}
	}
}
