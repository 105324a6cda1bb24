/*
 * Builds a lookup table from strings to small integer indexes: a static method in this part of
 * TextFileSettings replaces the sessionHeader field with a new Dictionary<string, int> and fills
 * it in one fixed sequence. Each key is the string that ToolbarType.UnregisterClient returns for
 * an integer argument, and each value is that statement's position in the sequence, counting up
 * from 0 to 222. Entries are written through the indexer, so a key that comes back more than once
 * keeps the value from its last write. The finished table can therefore hold fewer than 223
 * entries, and some indexes between 0 and 222 end up with no key. The table sits in a static
 * field, so every user of the class shares one copy rather than each instance having its own.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	///<exclude/>
	internal partial class TextFileSettings : BitmapConverter
	{
		/// <summary>
		/// Takes no arguments and returns nothing; its only effect is the new value of the static
		/// field. Calling it again builds a fresh table and swaps it in, so code still holding the
		/// previous dictionary keeps the old object. The rebuilt table matches the old one only if
		/// UnregisterClient returns the same strings for the same arguments each time.
		/// </summary>
		static void AttachDockingPane()
		{
			// The field points at the empty dictionary before the first entry is written, so code
			// that reads sessionHeader while this method runs can see a partly filled table. The
			// dictionary uses the default string comparer, which compares keys ordinally and
			// case-sensitively. It has no preset capacity, so it grows several times during the
			// 223 writes.
			sessionHeader = new Dictionary<string, int>();
			// Writing through the indexer adds a key that is not yet present and overwrites the
			// value of one that is, so a repeated key never throws the way Dictionary.Add would. A
			// null key still throws ArgumentNullException, which would stop the fill at that
			// statement and leave every later entry out.
			sessionHeader[ToolbarType.UnregisterClient(30922)] = 0;
			sessionHeader[ToolbarType.UnregisterClient(30933)] = 1;
			sessionHeader[ToolbarType.UnregisterClient(30946)] = 2;
			sessionHeader[ToolbarType.UnregisterClient(30963)] = 3;
			sessionHeader[ToolbarType.UnregisterClient(30984)] = 4;
			sessionHeader[ToolbarType.UnregisterClient(30997)] = 5;
			sessionHeader[ToolbarType.UnregisterClient(31012)] = 6;
			sessionHeader[ToolbarType.UnregisterClient(31807)] = 7;
			sessionHeader[ToolbarType.UnregisterClient(31052)] = 8;
			sessionHeader[ToolbarType.UnregisterClient(31071)] = 9;
			sessionHeader[ToolbarType.UnregisterClient(31092)] = 10;
			sessionHeader[ToolbarType.UnregisterClient(31109)] = 11;
			sessionHeader[ToolbarType.UnregisterClient(31118)] = 12;
			// The argument 31129 is used again at index 140. Given the same returned string, that
			// later write replaces the 13 stored here, so a lookup of this key yields 140 and no
			// key is left mapped to 13.
			sessionHeader[ToolbarType.UnregisterClient(31129)] = 13;
			sessionHeader[ToolbarType.UnregisterClient(31142)] = 14;
			sessionHeader[ToolbarType.UnregisterClient(31155)] = 15;
			sessionHeader[ToolbarType.UnregisterClient(31166)] = 16;
			sessionHeader[ToolbarType.UnregisterClient(31175)] = 17;
			sessionHeader[ToolbarType.UnregisterClient(31182)] = 18;
			sessionHeader[ToolbarType.UnregisterClient(31189)] = 19;
			sessionHeader[ToolbarType.UnregisterClient(31200)] = 20;
			sessionHeader[ToolbarType.UnregisterClient(31209)] = 21;
			sessionHeader[ToolbarType.UnregisterClient(31218)] = 22;
			sessionHeader[ToolbarType.UnregisterClient(31225)] = 23;
			sessionHeader[ToolbarType.UnregisterClient(31236)] = 24;
			sessionHeader[ToolbarType.UnregisterClient(31247)] = 25;
			sessionHeader[ToolbarType.UnregisterClient(31256)] = 26;
			sessionHeader[ToolbarType.UnregisterClient(31267)] = 27;
			sessionHeader[ToolbarType.UnregisterClient(31286)] = 28;
			sessionHeader[ToolbarType.UnregisterClient(31295)] = 29;
			sessionHeader[ToolbarType.UnregisterClient(31306)] = 30;
			sessionHeader[ToolbarType.UnregisterClient(31321)] = 31;
			sessionHeader[ToolbarType.UnregisterClient(31338)] = 32;
			sessionHeader[ToolbarType.UnregisterClient(31343)] = 33;
			sessionHeader[ToolbarType.UnregisterClient(31346)] = 34;
			sessionHeader[ToolbarType.UnregisterClient(31349)] = 35;
			sessionHeader[ToolbarType.UnregisterClient(31352)] = 36;
			sessionHeader[ToolbarType.UnregisterClient(31355)] = 37;
			sessionHeader[ToolbarType.UnregisterClient(31358)] = 38;
			sessionHeader[ToolbarType.UnregisterClient(31361)] = 39;
			// The stored value comes only from the statement's position, not from the size of its
			// argument. The arguments 166 here and 163 at index 54 sit among values above 31000,
			// and neighbouring arguments are not in numeric order either.
			sessionHeader[ToolbarType.UnregisterClient(166)] = 40;
			sessionHeader[ToolbarType.UnregisterClient(31364)] = 41;
			sessionHeader[ToolbarType.UnregisterClient(31367)] = 42;
			sessionHeader[ToolbarType.UnregisterClient(31370)] = 43;
			sessionHeader[ToolbarType.UnregisterClient(31373)] = 44;
			sessionHeader[ToolbarType.UnregisterClient(31376)] = 45;
			sessionHeader[ToolbarType.UnregisterClient(31379)] = 46;
			sessionHeader[ToolbarType.UnregisterClient(31382)] = 47;
			sessionHeader[ToolbarType.UnregisterClient(31385)] = 48;
			sessionHeader[ToolbarType.UnregisterClient(31388)] = 49;
			sessionHeader[ToolbarType.UnregisterClient(31391)] = 50;
			sessionHeader[ToolbarType.UnregisterClient(31394)] = 51;
			sessionHeader[ToolbarType.UnregisterClient(31397)] = 52;
			sessionHeader[ToolbarType.UnregisterClient(31400)] = 53;
			sessionHeader[ToolbarType.UnregisterClient(163)] = 54;
			sessionHeader[ToolbarType.UnregisterClient(31403)] = 55;
			sessionHeader[ToolbarType.UnregisterClient(31406)] = 56;
			sessionHeader[ToolbarType.UnregisterClient(31409)] = 57;
			sessionHeader[ToolbarType.UnregisterClient(31412)] = 58;
			sessionHeader[ToolbarType.UnregisterClient(31415)] = 59;
			sessionHeader[ToolbarType.UnregisterClient(31438)] = 60;
			sessionHeader[ToolbarType.UnregisterClient(31457)] = 61;
			sessionHeader[ToolbarType.UnregisterClient(31482)] = 62;
			sessionHeader[ToolbarType.UnregisterClient(31505)] = 63;
			// The argument 32229 breaks the rising run of arguments around it, but it still gets
			// the next index, 64. Index order is set only by the order of these statements.
			sessionHeader[ToolbarType.UnregisterClient(32229)] = 64;
			sessionHeader[ToolbarType.UnregisterClient(31545)] = 65;
			sessionHeader[ToolbarType.UnregisterClient(31548)] = 66;
			sessionHeader[ToolbarType.UnregisterClient(31551)] = 67;
			sessionHeader[ToolbarType.UnregisterClient(31554)] = 68;
			sessionHeader[ToolbarType.UnregisterClient(31557)] = 69;
			sessionHeader[ToolbarType.UnregisterClient(31560)] = 70;
			sessionHeader[ToolbarType.UnregisterClient(31563)] = 71;
			sessionHeader[ToolbarType.UnregisterClient(31566)] = 72;
			sessionHeader[ToolbarType.UnregisterClient(31569)] = 73;
			sessionHeader[ToolbarType.UnregisterClient(31572)] = 74;
			sessionHeader[ToolbarType.UnregisterClient(31575)] = 75;
			sessionHeader[ToolbarType.UnregisterClient(31578)] = 76;
			sessionHeader[ToolbarType.UnregisterClient(31581)] = 77;
			sessionHeader[ToolbarType.UnregisterClient(31584)] = 78;
			sessionHeader[ToolbarType.UnregisterClient(31587)] = 79;
			sessionHeader[ToolbarType.UnregisterClient(31590)] = 80;
			sessionHeader[ToolbarType.UnregisterClient(31593)] = 81;
			sessionHeader[ToolbarType.UnregisterClient(31596)] = 82;
			sessionHeader[ToolbarType.UnregisterClient(31599)] = 83;
			sessionHeader[ToolbarType.UnregisterClient(31602)] = 84;
			sessionHeader[ToolbarType.UnregisterClient(31605)] = 85;
			sessionHeader[ToolbarType.UnregisterClient(31608)] = 86;
			sessionHeader[ToolbarType.UnregisterClient(31611)] = 87;
			sessionHeader[ToolbarType.UnregisterClient(31614)] = 88;
			sessionHeader[ToolbarType.UnregisterClient(31617)] = 89;
			sessionHeader[ToolbarType.UnregisterClient(31620)] = 90;
			sessionHeader[ToolbarType.UnregisterClient(31623)] = 91;
			sessionHeader[ToolbarType.UnregisterClient(31642)] = 92;
			sessionHeader[ToolbarType.UnregisterClient(31649)] = 93;
			sessionHeader[ToolbarType.UnregisterClient(31670)] = 94;
			// The argument 32041 is passed seven times, with the indexes 95, 97, 109, 111, 112,
			// 117 and 125. If each call returns the same string, the key is added here with 95 and
			// then overwritten six times, ending at 125.
			sessionHeader[ToolbarType.UnregisterClient(32041)] = 95;
			sessionHeader[ToolbarType.UnregisterClient(38015)] = 96;
			// Second write for the argument 32041; it replaces 95 with 97 and is itself replaced
			// at index 109.
			sessionHeader[ToolbarType.UnregisterClient(32041)] = 97;
			sessionHeader[ToolbarType.UnregisterClient(32054)] = 98;
			sessionHeader[ToolbarType.UnregisterClient(31762)] = 99;
			sessionHeader[ToolbarType.UnregisterClient(32083)] = 100;
			sessionHeader[ToolbarType.UnregisterClient(32164)] = 101;
			sessionHeader[ToolbarType.UnregisterClient(31961)] = 102;
			sessionHeader[ToolbarType.UnregisterClient(31974)] = 103;
			sessionHeader[ToolbarType.UnregisterClient(32251)] = 104;
			sessionHeader[ToolbarType.UnregisterClient(32181)] = 105;
			sessionHeader[ToolbarType.UnregisterClient(33275)] = 106;
			sessionHeader[ToolbarType.UnregisterClient(31882)] = 107;
			sessionHeader[ToolbarType.UnregisterClient(32483)] = 108;
			// Third write for the argument 32041; 97 becomes 109 and is overwritten two lines
			// further down.
			sessionHeader[ToolbarType.UnregisterClient(32041)] = 109;
			sessionHeader[ToolbarType.UnregisterClient(33388)] = 110;
			sessionHeader[ToolbarType.UnregisterClient(32041)] = 111;
			// Fifth write for the argument 32041, directly after the fourth; the value moves from
			// 111 to 112 and is still not final.
			sessionHeader[ToolbarType.UnregisterClient(32041)] = 112;
			sessionHeader[ToolbarType.UnregisterClient(31526)] = 113;
			sessionHeader[ToolbarType.UnregisterClient(31031)] = 114;
			sessionHeader[ToolbarType.UnregisterClient(31830)] = 115;
			sessionHeader[ToolbarType.UnregisterClient(32108)] = 116;
			sessionHeader[ToolbarType.UnregisterClient(32041)] = 117;
			sessionHeader[ToolbarType.UnregisterClient(31948)] = 118;
			sessionHeader[ToolbarType.UnregisterClient(32416)] = 119;
			sessionHeader[ToolbarType.UnregisterClient(32272)] = 120;
			sessionHeader[ToolbarType.UnregisterClient(32636)] = 121;
			sessionHeader[ToolbarType.UnregisterClient(33740)] = 122;
			sessionHeader[ToolbarType.UnregisterClient(31909)] = 123;
			sessionHeader[ToolbarType.UnregisterClient(32561)] = 124;
			// Last of the seven writes for the argument 32041, so with a stable returned string
			// this key ends at 125. The values 95, 97, 109, 111, 112 and 117 are each left without
			// a key.
			sessionHeader[ToolbarType.UnregisterClient(32041)] = 125;
			sessionHeader[ToolbarType.UnregisterClient(33853)] = 126;
			sessionHeader[ToolbarType.UnregisterClient(33369)] = 127;
			sessionHeader[ToolbarType.UnregisterClient(31691)] = 128;
			sessionHeader[ToolbarType.UnregisterClient(31712)] = 129;
			sessionHeader[ToolbarType.UnregisterClient(31721)] = 130;
			sessionHeader[ToolbarType.UnregisterClient(31790)] = 131;
			sessionHeader[ToolbarType.UnregisterClient(31755)] = 132;
			sessionHeader[ToolbarType.UnregisterClient(32741)] = 133;
			sessionHeader[ToolbarType.UnregisterClient(31775)] = 134;
			sessionHeader[ToolbarType.UnregisterClient(32326)] = 135;
			sessionHeader[ToolbarType.UnregisterClient(32917)] = 136;
			sessionHeader[ToolbarType.UnregisterClient(32434)] = 137;
			sessionHeader[ToolbarType.UnregisterClient(31855)] = 138;
			sessionHeader[ToolbarType.UnregisterClient(32610)] = 139;
			// Second write for the argument 31129: it overwrites the 13 stored earlier, so this
			// key's final value is 140.
			sessionHeader[ToolbarType.UnregisterClient(31129)] = 140;
			sessionHeader[ToolbarType.UnregisterClient(32834)] = 141;
			sessionHeader[ToolbarType.UnregisterClient(32283)] = 142;
			sessionHeader[ToolbarType.UnregisterClient(32760)] = 143;
			sessionHeader[ToolbarType.UnregisterClient(32677)] = 144;
			sessionHeader[ToolbarType.UnregisterClient(32811)] = 145;
			sessionHeader[ToolbarType.UnregisterClient(32890)] = 146;
			sessionHeader[ToolbarType.UnregisterClient(32240)] = 147;
			sessionHeader[ToolbarType.UnregisterClient(32631)] = 148;
			sessionHeader[ToolbarType.UnregisterClient(32022)] = 149;
			sessionHeader[ToolbarType.UnregisterClient(31993)] = 150;
			sessionHeader[ToolbarType.UnregisterClient(32352)] = 151;
			sessionHeader[ToolbarType.UnregisterClient(32587)] = 152;
			sessionHeader[ToolbarType.UnregisterClient(32488)] = 153;
			sessionHeader[ToolbarType.UnregisterClient(32135)] = 154;
			sessionHeader[ToolbarType.UnregisterClient(32707)] = 155;
			sessionHeader[ToolbarType.UnregisterClient(32662)] = 156;
			sessionHeader[ToolbarType.UnregisterClient(32784)] = 157;
			sessionHeader[ToolbarType.UnregisterClient(32204)] = 158;
			sessionHeader[ToolbarType.UnregisterClient(32991)] = 159;
			sessionHeader[ToolbarType.UnregisterClient(32936)] = 160;
			sessionHeader[ToolbarType.UnregisterClient(32949)] = 161;
			sessionHeader[ToolbarType.UnregisterClient(33015)] = 162;
			sessionHeader[ToolbarType.UnregisterClient(32972)] = 163;
			sessionHeader[ToolbarType.UnregisterClient(33004)] = 164;
			sessionHeader[ToolbarType.UnregisterClient(32429)] = 165;
			sessionHeader[ToolbarType.UnregisterClient(33028)] = 166;
			sessionHeader[ToolbarType.UnregisterClient(33100)] = 167;
			// A string that none of these statements adds makes a plain indexer read of the table
			// throw KeyNotFoundException, while TryGetValue reports it as missing and returns
			// false.
			sessionHeader[ToolbarType.UnregisterClient(33045)] = 168;
			sessionHeader[ToolbarType.UnregisterClient(33058)] = 169;
			sessionHeader[ToolbarType.UnregisterClient(33081)] = 170;
			sessionHeader[ToolbarType.UnregisterClient(33168)] = 171;
			sessionHeader[ToolbarType.UnregisterClient(33113)] = 172;
			sessionHeader[ToolbarType.UnregisterClient(33126)] = 173;
			sessionHeader[ToolbarType.UnregisterClient(33149)] = 174;
			sessionHeader[ToolbarType.UnregisterClient(32655)] = 175;
			sessionHeader[ToolbarType.UnregisterClient(33181)] = 176;
			sessionHeader[ToolbarType.UnregisterClient(33249)] = 177;
			sessionHeader[ToolbarType.UnregisterClient(33194)] = 178;
			sessionHeader[ToolbarType.UnregisterClient(33207)] = 179;
			sessionHeader[ToolbarType.UnregisterClient(33262)] = 180;
			sessionHeader[ToolbarType.UnregisterClient(33230)] = 181;
			sessionHeader[ToolbarType.UnregisterClient(32873)] = 182;
			sessionHeader[ToolbarType.UnregisterClient(32470)] = 183;
			sessionHeader[ToolbarType.UnregisterClient(33343)] = 184;
			sessionHeader[ToolbarType.UnregisterClient(33288)] = 185;
			sessionHeader[ToolbarType.UnregisterClient(33301)] = 186;
			sessionHeader[ToolbarType.UnregisterClient(33324)] = 187;
			sessionHeader[ToolbarType.UnregisterClient(33356)] = 188;
			sessionHeader[ToolbarType.UnregisterClient(32696)] = 189;
			sessionHeader[ToolbarType.UnregisterClient(32566)] = 190;
			sessionHeader[ToolbarType.UnregisterClient(33456)] = 191;
			sessionHeader[ToolbarType.UnregisterClient(33401)] = 192;
			sessionHeader[ToolbarType.UnregisterClient(33414)] = 193;
			sessionHeader[ToolbarType.UnregisterClient(33480)] = 194;
			sessionHeader[ToolbarType.UnregisterClient(33437)] = 195;
			sessionHeader[ToolbarType.UnregisterClient(33469)] = 196;
			sessionHeader[ToolbarType.UnregisterClient(32513)] = 197;
			sessionHeader[ToolbarType.UnregisterClient(33493)] = 198;
			sessionHeader[ToolbarType.UnregisterClient(33565)] = 199;
			sessionHeader[ToolbarType.UnregisterClient(33510)] = 200;
			sessionHeader[ToolbarType.UnregisterClient(33523)] = 201;
			sessionHeader[ToolbarType.UnregisterClient(33546)] = 202;
			sessionHeader[ToolbarType.UnregisterClient(33633)] = 203;
			sessionHeader[ToolbarType.UnregisterClient(33578)] = 204;
			sessionHeader[ToolbarType.UnregisterClient(33591)] = 205;
			sessionHeader[ToolbarType.UnregisterClient(33614)] = 206;
			sessionHeader[ToolbarType.UnregisterClient(32866)] = 207;
			sessionHeader[ToolbarType.UnregisterClient(33646)] = 208;
			sessionHeader[ToolbarType.UnregisterClient(33714)] = 209;
			sessionHeader[ToolbarType.UnregisterClient(33659)] = 210;
			sessionHeader[ToolbarType.UnregisterClient(33672)] = 211;
			sessionHeader[ToolbarType.UnregisterClient(33727)] = 212;
			sessionHeader[ToolbarType.UnregisterClient(33695)] = 213;
			sessionHeader[ToolbarType.UnregisterClient(32728)] = 214;
			sessionHeader[ToolbarType.UnregisterClient(32548)] = 215;
			sessionHeader[ToolbarType.UnregisterClient(33808)] = 216;
			sessionHeader[ToolbarType.UnregisterClient(33753)] = 217;
			sessionHeader[ToolbarType.UnregisterClient(33766)] = 218;
			sessionHeader[ToolbarType.UnregisterClient(33789)] = 219;
			sessionHeader[ToolbarType.UnregisterClient(33821)] = 220;
			sessionHeader[ToolbarType.UnregisterClient(32773)] = 221;
			// Last write, giving the highest index, 222. There are 223 statements; taking away the
			// one repeat of 31129 and the six repeats of 32041 leaves 216 distinct arguments, so
			// the table holds at most 216 keys. Indexes 13, 95, 97, 109, 111, 112 and 117 have no
			// key.
			sessionHeader[ToolbarType.UnregisterClient(33834)] = 222;
		}
	}
}
