using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class DriveContext : RegistryCollection
	{
		/// <summary>
		/// Rebuilds the lookup from scratch each time it runs, so entries added to rootOptions by
		/// other code are dropped. The table is complete only after the last assignment, so code
		/// that reads rootOptions while this method is running can miss entries.
		/// </summary>
		private static void ReplacePane()
		{
			// This dictionary uses the default comparer, so lookups are ordinal and case-sensitive
			// and must match the string from ShowForm exactly. If ShowForm returns null for any
			// id, the indexer throws ArgumentNullException and later entries are not added.
			rootOptions = new Dictionary<string, int>();
			// Assignments go through the indexer, not Add, so a key that repeats overwrites the
			// earlier code instead of throwing. Order therefore matters: the last assignment for a
			// string decides its code. Any two ids whose strings are equal collapse into one entry
			// in the same way.
			rootOptions[XmlFileSet.ShowForm(30922)] = 0;
			rootOptions[XmlFileSet.ShowForm(30933)] = 1;
			rootOptions[XmlFileSet.ShowForm(30946)] = 2;
			rootOptions[XmlFileSet.ShowForm(30963)] = 3;
			rootOptions[XmlFileSet.ShowForm(30984)] = 4;
			rootOptions[XmlFileSet.ShowForm(30997)] = 5;
			rootOptions[XmlFileSet.ShowForm(31012)] = 6;
			rootOptions[XmlFileSet.ShowForm(31807)] = 7;
			rootOptions[XmlFileSet.ShowForm(31052)] = 8;
			rootOptions[XmlFileSet.ShowForm(31071)] = 9;
			rootOptions[XmlFileSet.ShowForm(31092)] = 10;
			rootOptions[XmlFileSet.ShowForm(31109)] = 11;
			rootOptions[XmlFileSet.ShowForm(31118)] = 12;
			// ShowForm(31129) is set again further down with code 140. Because the later write
			// wins, a lookup of this string yields 140, not 13.
			rootOptions[XmlFileSet.ShowForm(31129)] = 13;
			rootOptions[XmlFileSet.ShowForm(31142)] = 14;
			rootOptions[XmlFileSet.ShowForm(31155)] = 15;
			rootOptions[XmlFileSet.ShowForm(31166)] = 16;
			rootOptions[XmlFileSet.ShowForm(31175)] = 17;
			rootOptions[XmlFileSet.ShowForm(31182)] = 18;
			rootOptions[XmlFileSet.ShowForm(31189)] = 19;
			rootOptions[XmlFileSet.ShowForm(31200)] = 20;
			rootOptions[XmlFileSet.ShowForm(31209)] = 21;
			rootOptions[XmlFileSet.ShowForm(31218)] = 22;
			rootOptions[XmlFileSet.ShowForm(31225)] = 23;
			rootOptions[XmlFileSet.ShowForm(31236)] = 24;
			rootOptions[XmlFileSet.ShowForm(31247)] = 25;
			rootOptions[XmlFileSet.ShowForm(31256)] = 26;
			rootOptions[XmlFileSet.ShowForm(31267)] = 27;
			rootOptions[XmlFileSet.ShowForm(31286)] = 28;
			rootOptions[XmlFileSet.ShowForm(31295)] = 29;
			rootOptions[XmlFileSet.ShowForm(31306)] = 30;
			rootOptions[XmlFileSet.ShowForm(31321)] = 31;
			rootOptions[XmlFileSet.ShowForm(31338)] = 32;
			rootOptions[XmlFileSet.ShowForm(31343)] = 33;
			rootOptions[XmlFileSet.ShowForm(31346)] = 34;
			rootOptions[XmlFileSet.ShowForm(31349)] = 35;
			rootOptions[XmlFileSet.ShowForm(31352)] = 36;
			rootOptions[XmlFileSet.ShowForm(31355)] = 37;
			rootOptions[XmlFileSet.ShowForm(31358)] = 38;
			rootOptions[XmlFileSet.ShowForm(31361)] = 39;
			// The ids here and for code 54 fall outside the 30922-33853 range of the other ids.
			// They are still read through the same ShowForm call.
			rootOptions[XmlFileSet.ShowForm(166)] = 40;
			rootOptions[XmlFileSet.ShowForm(31364)] = 41;
			rootOptions[XmlFileSet.ShowForm(31367)] = 42;
			rootOptions[XmlFileSet.ShowForm(31370)] = 43;
			rootOptions[XmlFileSet.ShowForm(31373)] = 44;
			rootOptions[XmlFileSet.ShowForm(31376)] = 45;
			rootOptions[XmlFileSet.ShowForm(31379)] = 46;
			rootOptions[XmlFileSet.ShowForm(31382)] = 47;
			rootOptions[XmlFileSet.ShowForm(31385)] = 48;
			rootOptions[XmlFileSet.ShowForm(31388)] = 49;
			rootOptions[XmlFileSet.ShowForm(31391)] = 50;
			rootOptions[XmlFileSet.ShowForm(31394)] = 51;
			rootOptions[XmlFileSet.ShowForm(31397)] = 52;
			rootOptions[XmlFileSet.ShowForm(31400)] = 53;
			rootOptions[XmlFileSet.ShowForm(163)] = 54;
			rootOptions[XmlFileSet.ShowForm(31403)] = 55;
			rootOptions[XmlFileSet.ShowForm(31406)] = 56;
			rootOptions[XmlFileSet.ShowForm(31409)] = 57;
			rootOptions[XmlFileSet.ShowForm(31412)] = 58;
			rootOptions[XmlFileSet.ShowForm(31415)] = 59;
			rootOptions[XmlFileSet.ShowForm(31438)] = 60;
			rootOptions[XmlFileSet.ShowForm(31457)] = 61;
			rootOptions[XmlFileSet.ShowForm(31482)] = 62;
			rootOptions[XmlFileSet.ShowForm(31505)] = 63;
			rootOptions[XmlFileSet.ShowForm(32229)] = 64;
			rootOptions[XmlFileSet.ShowForm(31545)] = 65;
			rootOptions[XmlFileSet.ShowForm(31548)] = 66;
			rootOptions[XmlFileSet.ShowForm(31551)] = 67;
			rootOptions[XmlFileSet.ShowForm(31554)] = 68;
			rootOptions[XmlFileSet.ShowForm(31557)] = 69;
			rootOptions[XmlFileSet.ShowForm(31560)] = 70;
			rootOptions[XmlFileSet.ShowForm(31563)] = 71;
			rootOptions[XmlFileSet.ShowForm(31566)] = 72;
			rootOptions[XmlFileSet.ShowForm(31569)] = 73;
			rootOptions[XmlFileSet.ShowForm(31572)] = 74;
			rootOptions[XmlFileSet.ShowForm(31575)] = 75;
			rootOptions[XmlFileSet.ShowForm(31578)] = 76;
			rootOptions[XmlFileSet.ShowForm(31581)] = 77;
			rootOptions[XmlFileSet.ShowForm(31584)] = 78;
			rootOptions[XmlFileSet.ShowForm(31587)] = 79;
			rootOptions[XmlFileSet.ShowForm(31590)] = 80;
			rootOptions[XmlFileSet.ShowForm(31593)] = 81;
			rootOptions[XmlFileSet.ShowForm(31596)] = 82;
			rootOptions[XmlFileSet.ShowForm(31599)] = 83;
			rootOptions[XmlFileSet.ShowForm(31602)] = 84;
			rootOptions[XmlFileSet.ShowForm(31605)] = 85;
			rootOptions[XmlFileSet.ShowForm(31608)] = 86;
			rootOptions[XmlFileSet.ShowForm(31611)] = 87;
			rootOptions[XmlFileSet.ShowForm(31614)] = 88;
			rootOptions[XmlFileSet.ShowForm(31617)] = 89;
			rootOptions[XmlFileSet.ShowForm(31620)] = 90;
			rootOptions[XmlFileSet.ShowForm(31623)] = 91;
			rootOptions[XmlFileSet.ShowForm(31642)] = 92;
			rootOptions[XmlFileSet.ShowForm(31649)] = 93;
			rootOptions[XmlFileSet.ShowForm(31670)] = 94;
			// ShowForm(32041) is assigned seven times, with codes 95, 97, 109, 111, 112, 117 and
			// 125. Only the write for 125 stays in the dictionary. Moving or removing any of these
			// lines changes the result only if the 125 line moves.
			rootOptions[XmlFileSet.ShowForm(32041)] = 95;
			rootOptions[XmlFileSet.ShowForm(38015)] = 96;
			// Overwrites the entry for ShowForm(32041). Code 97 does not survive.
			rootOptions[XmlFileSet.ShowForm(32041)] = 97;
			rootOptions[XmlFileSet.ShowForm(32054)] = 98;
			rootOptions[XmlFileSet.ShowForm(31762)] = 99;
			rootOptions[XmlFileSet.ShowForm(32083)] = 100;
			rootOptions[XmlFileSet.ShowForm(32164)] = 101;
			rootOptions[XmlFileSet.ShowForm(31961)] = 102;
			rootOptions[XmlFileSet.ShowForm(31974)] = 103;
			rootOptions[XmlFileSet.ShowForm(32251)] = 104;
			rootOptions[XmlFileSet.ShowForm(32181)] = 105;
			rootOptions[XmlFileSet.ShowForm(33275)] = 106;
			rootOptions[XmlFileSet.ShowForm(31882)] = 107;
			rootOptions[XmlFileSet.ShowForm(32483)] = 108;
			// Same key as for code 95. Each of these writes is replaced by a later one.
			rootOptions[XmlFileSet.ShowForm(32041)] = 109;
			rootOptions[XmlFileSet.ShowForm(33388)] = 110;
			rootOptions[XmlFileSet.ShowForm(32041)] = 111;
			rootOptions[XmlFileSet.ShowForm(32041)] = 112;
			rootOptions[XmlFileSet.ShowForm(31526)] = 113;
			rootOptions[XmlFileSet.ShowForm(31031)] = 114;
			rootOptions[XmlFileSet.ShowForm(31830)] = 115;
			rootOptions[XmlFileSet.ShowForm(32108)] = 116;
			rootOptions[XmlFileSet.ShowForm(32041)] = 117;
			rootOptions[XmlFileSet.ShowForm(31948)] = 118;
			rootOptions[XmlFileSet.ShowForm(32416)] = 119;
			rootOptions[XmlFileSet.ShowForm(32272)] = 120;
			rootOptions[XmlFileSet.ShowForm(32636)] = 121;
			rootOptions[XmlFileSet.ShowForm(33740)] = 122;
			rootOptions[XmlFileSet.ShowForm(31909)] = 123;
			rootOptions[XmlFileSet.ShowForm(32561)] = 124;
			// This is the last write for ShowForm(32041), so this string maps to 125 after the
			// method returns.
			rootOptions[XmlFileSet.ShowForm(32041)] = 125;
			rootOptions[XmlFileSet.ShowForm(33853)] = 126;
			rootOptions[XmlFileSet.ShowForm(33369)] = 127;
			rootOptions[XmlFileSet.ShowForm(31691)] = 128;
			rootOptions[XmlFileSet.ShowForm(31712)] = 129;
			rootOptions[XmlFileSet.ShowForm(31721)] = 130;
			rootOptions[XmlFileSet.ShowForm(31790)] = 131;
			rootOptions[XmlFileSet.ShowForm(31755)] = 132;
			rootOptions[XmlFileSet.ShowForm(32741)] = 133;
			rootOptions[XmlFileSet.ShowForm(31775)] = 134;
			rootOptions[XmlFileSet.ShowForm(32326)] = 135;
			rootOptions[XmlFileSet.ShowForm(32917)] = 136;
			rootOptions[XmlFileSet.ShowForm(32434)] = 137;
			rootOptions[XmlFileSet.ShowForm(31855)] = 138;
			rootOptions[XmlFileSet.ShowForm(32610)] = 139;
			// This is the second write for ShowForm(31129), and it replaces code 13. Because of
			// this duplicate and the six overwritten ShowForm(32041) writes, the dictionary holds
			// at most 217 entries even though codes run from 0 to 223.
			rootOptions[XmlFileSet.ShowForm(31129)] = 140;
			rootOptions[XmlFileSet.ShowForm(32834)] = 141;
			rootOptions[XmlFileSet.ShowForm(32283)] = 142;
			rootOptions[XmlFileSet.ShowForm(32760)] = 143;
			rootOptions[XmlFileSet.ShowForm(32677)] = 144;
			rootOptions[XmlFileSet.ShowForm(32811)] = 145;
			rootOptions[XmlFileSet.ShowForm(32890)] = 146;
			rootOptions[XmlFileSet.ShowForm(32240)] = 147;
			rootOptions[XmlFileSet.ShowForm(32631)] = 148;
			rootOptions[XmlFileSet.ShowForm(32022)] = 149;
			rootOptions[XmlFileSet.ShowForm(31993)] = 150;
			rootOptions[XmlFileSet.ShowForm(32352)] = 151;
			rootOptions[XmlFileSet.ShowForm(32587)] = 152;
			rootOptions[XmlFileSet.ShowForm(32488)] = 153;
			rootOptions[XmlFileSet.ShowForm(32135)] = 154;
			rootOptions[XmlFileSet.ShowForm(32707)] = 155;
			rootOptions[XmlFileSet.ShowForm(32662)] = 156;
			rootOptions[XmlFileSet.ShowForm(32784)] = 157;
			rootOptions[XmlFileSet.ShowForm(32204)] = 158;
			rootOptions[XmlFileSet.ShowForm(32991)] = 159;
			rootOptions[XmlFileSet.ShowForm(32936)] = 160;
			rootOptions[XmlFileSet.ShowForm(32949)] = 161;
			rootOptions[XmlFileSet.ShowForm(33015)] = 162;
			rootOptions[XmlFileSet.ShowForm(32972)] = 163;
			rootOptions[XmlFileSet.ShowForm(33004)] = 164;
			rootOptions[XmlFileSet.ShowForm(32429)] = 165;
			rootOptions[XmlFileSet.ShowForm(33028)] = 166;
			rootOptions[XmlFileSet.ShowForm(33100)] = 167;
			rootOptions[XmlFileSet.ShowForm(33045)] = 168;
			rootOptions[XmlFileSet.ShowForm(33058)] = 169;
			rootOptions[XmlFileSet.ShowForm(33081)] = 170;
			rootOptions[XmlFileSet.ShowForm(33168)] = 171;
			rootOptions[XmlFileSet.ShowForm(33113)] = 172;
			rootOptions[XmlFileSet.ShowForm(33126)] = 173;
			rootOptions[XmlFileSet.ShowForm(33149)] = 174;
			rootOptions[XmlFileSet.ShowForm(32655)] = 175;
			rootOptions[XmlFileSet.ShowForm(33181)] = 176;
			rootOptions[XmlFileSet.ShowForm(33249)] = 177;
			rootOptions[XmlFileSet.ShowForm(33194)] = 178;
			rootOptions[XmlFileSet.ShowForm(33207)] = 179;
			rootOptions[XmlFileSet.ShowForm(33262)] = 180;
			rootOptions[XmlFileSet.ShowForm(33230)] = 181;
			rootOptions[XmlFileSet.ShowForm(32873)] = 182;
			rootOptions[XmlFileSet.ShowForm(32470)] = 183;
			rootOptions[XmlFileSet.ShowForm(33343)] = 184;
			rootOptions[XmlFileSet.ShowForm(33288)] = 185;
			rootOptions[XmlFileSet.ShowForm(33301)] = 186;
			rootOptions[XmlFileSet.ShowForm(33324)] = 187;
			rootOptions[XmlFileSet.ShowForm(33356)] = 188;
			rootOptions[XmlFileSet.ShowForm(32696)] = 189;
			rootOptions[XmlFileSet.ShowForm(32566)] = 190;
			rootOptions[XmlFileSet.ShowForm(33456)] = 191;
			rootOptions[XmlFileSet.ShowForm(33401)] = 192;
			rootOptions[XmlFileSet.ShowForm(33414)] = 193;
			rootOptions[XmlFileSet.ShowForm(33480)] = 194;
			rootOptions[XmlFileSet.ShowForm(33437)] = 195;
			rootOptions[XmlFileSet.ShowForm(33469)] = 196;
			rootOptions[XmlFileSet.ShowForm(32513)] = 197;
			rootOptions[XmlFileSet.ShowForm(33493)] = 198;
			rootOptions[XmlFileSet.ShowForm(33565)] = 199;
			rootOptions[XmlFileSet.ShowForm(33510)] = 200;
			rootOptions[XmlFileSet.ShowForm(33523)] = 201;
			rootOptions[XmlFileSet.ShowForm(33546)] = 202;
			rootOptions[XmlFileSet.ShowForm(33633)] = 203;
			rootOptions[XmlFileSet.ShowForm(33578)] = 204;
			rootOptions[XmlFileSet.ShowForm(33591)] = 205;
			rootOptions[XmlFileSet.ShowForm(33614)] = 206;
			rootOptions[XmlFileSet.ShowForm(32866)] = 207;
			rootOptions[XmlFileSet.ShowForm(33646)] = 208;
			rootOptions[XmlFileSet.ShowForm(33714)] = 209;
			rootOptions[XmlFileSet.ShowForm(33659)] = 210;
			rootOptions[XmlFileSet.ShowForm(33672)] = 211;
			rootOptions[XmlFileSet.ShowForm(33727)] = 212;
			rootOptions[XmlFileSet.ShowForm(33695)] = 213;
			rootOptions[XmlFileSet.ShowForm(32728)] = 214;
			rootOptions[XmlFileSet.ShowForm(32548)] = 215;
			rootOptions[XmlFileSet.ShowForm(33808)] = 216;
			rootOptions[XmlFileSet.ShowForm(33753)] = 217;
			rootOptions[XmlFileSet.ShowForm(33766)] = 218;
			rootOptions[XmlFileSet.ShowForm(33789)] = 219;
			rootOptions[XmlFileSet.ShowForm(33821)] = 220;
			rootOptions[XmlFileSet.ShowForm(32773)] = 221;
			rootOptions[XmlFileSet.ShowForm(33834)] = 222;
			// The highest code assigned is 223. The codes are not a dense 0-223 range once
			// overwritten keys are counted, so code that treats Count as the highest code plus one
			// would be off.
			rootOptions[XmlFileSet.ShowForm(32855)] = 223;
		}
	}
}
