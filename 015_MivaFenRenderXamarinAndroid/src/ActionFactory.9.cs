/*
 * Builds the static lookup keywordsToken from 223 assignments, each pairing a string from
 * StreamSettings.UpdateDisk with a number. The key is whatever UpdateDisk returns for an integer
 * argument, and the value is that line's position in the list, from 0 up to 222. EnableRegistry
 * takes no input and returns nothing. Its only effect is to swap in a freshly built dictionary, so
 * any lookup through keywordsToken sees these pairs only after EnableRegistry has run.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal partial class ActionFactory : LineDesigner
	{
		#region Static Methods

		// Enable registry.
		//
		private static void EnableRegistry()
		{
			// Each call makes a new dictionary, so calling EnableRegistry again throws away the
			// earlier map instead of adding to it. Anything holding a reference to the old
			// dictionary keeps the old contents. No comparer is passed, so keys match by default
			// string equality, which is ordinal and case-sensitive. The field is assigned before
			// any entry is added, so keywordsToken already points at this map while the lines
			// below are still filling it.
			keywordsToken = new System.Collections.Generic.Dictionary<string, int>();
			// Every line stores through the indexer, which adds a missing key and replaces the
			// value of an existing one, so a repeated key never throws here. If two arguments gave
			// equal strings, the later line would overwrite the earlier value in the same way. If
			// UpdateDisk returned null, the indexer would throw ArgumentNullException and the map
			// would keep only the entries added before that line. The right-hand number is the
			// line's order in the list, 0 for this first one.
			keywordsToken[StreamSettings.UpdateDisk(30922)] = 0;
			keywordsToken[StreamSettings.UpdateDisk(30933)] = 1;
			keywordsToken[StreamSettings.UpdateDisk(30946)] = 2;
			keywordsToken[StreamSettings.UpdateDisk(30963)] = 3;
			keywordsToken[StreamSettings.UpdateDisk(30984)] = 4;
			keywordsToken[StreamSettings.UpdateDisk(30997)] = 5;
			keywordsToken[StreamSettings.UpdateDisk(31012)] = 6;
			keywordsToken[StreamSettings.UpdateDisk(31807)] = 7;
			keywordsToken[StreamSettings.UpdateDisk(31052)] = 8;
			keywordsToken[StreamSettings.UpdateDisk(31071)] = 9;
			keywordsToken[StreamSettings.UpdateDisk(31092)] = 10;
			keywordsToken[StreamSettings.UpdateDisk(31109)] = 11;
			keywordsToken[StreamSettings.UpdateDisk(31118)] = 12;
			keywordsToken[StreamSettings.UpdateDisk(31129)] = 13;
			keywordsToken[StreamSettings.UpdateDisk(31142)] = 14;
			keywordsToken[StreamSettings.UpdateDisk(31155)] = 15;
			keywordsToken[StreamSettings.UpdateDisk(31166)] = 16;
			keywordsToken[StreamSettings.UpdateDisk(31175)] = 17;
			keywordsToken[StreamSettings.UpdateDisk(31182)] = 18;
			keywordsToken[StreamSettings.UpdateDisk(31189)] = 19;
			keywordsToken[StreamSettings.UpdateDisk(31200)] = 20;
			keywordsToken[StreamSettings.UpdateDisk(31209)] = 21;
			keywordsToken[StreamSettings.UpdateDisk(31218)] = 22;
			keywordsToken[StreamSettings.UpdateDisk(31225)] = 23;
			keywordsToken[StreamSettings.UpdateDisk(31236)] = 24;
			keywordsToken[StreamSettings.UpdateDisk(31247)] = 25;
			keywordsToken[StreamSettings.UpdateDisk(31256)] = 26;
			keywordsToken[StreamSettings.UpdateDisk(31267)] = 27;
			keywordsToken[StreamSettings.UpdateDisk(31286)] = 28;
			keywordsToken[StreamSettings.UpdateDisk(31295)] = 29;
			keywordsToken[StreamSettings.UpdateDisk(31306)] = 30;
			keywordsToken[StreamSettings.UpdateDisk(31321)] = 31;
			keywordsToken[StreamSettings.UpdateDisk(31338)] = 32;
			keywordsToken[StreamSettings.UpdateDisk(31343)] = 33;
			keywordsToken[StreamSettings.UpdateDisk(31346)] = 34;
			keywordsToken[StreamSettings.UpdateDisk(31349)] = 35;
			keywordsToken[StreamSettings.UpdateDisk(31352)] = 36;
			keywordsToken[StreamSettings.UpdateDisk(31355)] = 37;
			keywordsToken[StreamSettings.UpdateDisk(31358)] = 38;
			keywordsToken[StreamSettings.UpdateDisk(31361)] = 39;
			// The arguments to UpdateDisk do not run in rising order and have no bearing on the
			// stored value. Here 166 gets 40, the next line's 31364 gets 41, and 163 further down
			// gets 54. Only the right-hand numbers run in sequence.
			keywordsToken[StreamSettings.UpdateDisk(166)] = 40;
			keywordsToken[StreamSettings.UpdateDisk(31364)] = 41;
			keywordsToken[StreamSettings.UpdateDisk(31367)] = 42;
			keywordsToken[StreamSettings.UpdateDisk(31370)] = 43;
			keywordsToken[StreamSettings.UpdateDisk(31373)] = 44;
			keywordsToken[StreamSettings.UpdateDisk(31376)] = 45;
			keywordsToken[StreamSettings.UpdateDisk(31379)] = 46;
			keywordsToken[StreamSettings.UpdateDisk(31382)] = 47;
			keywordsToken[StreamSettings.UpdateDisk(31385)] = 48;
			keywordsToken[StreamSettings.UpdateDisk(31388)] = 49;
			keywordsToken[StreamSettings.UpdateDisk(31391)] = 50;
			keywordsToken[StreamSettings.UpdateDisk(31394)] = 51;
			keywordsToken[StreamSettings.UpdateDisk(31397)] = 52;
			keywordsToken[StreamSettings.UpdateDisk(31400)] = 53;
			keywordsToken[StreamSettings.UpdateDisk(163)] = 54;
			keywordsToken[StreamSettings.UpdateDisk(31403)] = 55;
			keywordsToken[StreamSettings.UpdateDisk(31406)] = 56;
			keywordsToken[StreamSettings.UpdateDisk(31409)] = 57;
			keywordsToken[StreamSettings.UpdateDisk(31412)] = 58;
			keywordsToken[StreamSettings.UpdateDisk(31415)] = 59;
			keywordsToken[StreamSettings.UpdateDisk(31438)] = 60;
			keywordsToken[StreamSettings.UpdateDisk(31457)] = 61;
			keywordsToken[StreamSettings.UpdateDisk(31482)] = 62;
			keywordsToken[StreamSettings.UpdateDisk(31505)] = 63;
			keywordsToken[StreamSettings.UpdateDisk(32229)] = 64;
			keywordsToken[StreamSettings.UpdateDisk(31545)] = 65;
			keywordsToken[StreamSettings.UpdateDisk(31548)] = 66;
			keywordsToken[StreamSettings.UpdateDisk(31551)] = 67;
			keywordsToken[StreamSettings.UpdateDisk(31554)] = 68;
			keywordsToken[StreamSettings.UpdateDisk(31557)] = 69;
			keywordsToken[StreamSettings.UpdateDisk(31560)] = 70;
			keywordsToken[StreamSettings.UpdateDisk(31563)] = 71;
			keywordsToken[StreamSettings.UpdateDisk(31566)] = 72;
			keywordsToken[StreamSettings.UpdateDisk(31569)] = 73;
			keywordsToken[StreamSettings.UpdateDisk(31572)] = 74;
			keywordsToken[StreamSettings.UpdateDisk(31575)] = 75;
			keywordsToken[StreamSettings.UpdateDisk(31578)] = 76;
			keywordsToken[StreamSettings.UpdateDisk(31581)] = 77;
			keywordsToken[StreamSettings.UpdateDisk(31584)] = 78;
			keywordsToken[StreamSettings.UpdateDisk(31587)] = 79;
			keywordsToken[StreamSettings.UpdateDisk(31590)] = 80;
			keywordsToken[StreamSettings.UpdateDisk(31593)] = 81;
			keywordsToken[StreamSettings.UpdateDisk(31596)] = 82;
			keywordsToken[StreamSettings.UpdateDisk(31599)] = 83;
			keywordsToken[StreamSettings.UpdateDisk(31602)] = 84;
			keywordsToken[StreamSettings.UpdateDisk(31605)] = 85;
			keywordsToken[StreamSettings.UpdateDisk(31608)] = 86;
			keywordsToken[StreamSettings.UpdateDisk(31611)] = 87;
			keywordsToken[StreamSettings.UpdateDisk(31614)] = 88;
			keywordsToken[StreamSettings.UpdateDisk(31617)] = 89;
			keywordsToken[StreamSettings.UpdateDisk(31620)] = 90;
			keywordsToken[StreamSettings.UpdateDisk(31623)] = 91;
			keywordsToken[StreamSettings.UpdateDisk(31642)] = 92;
			keywordsToken[StreamSettings.UpdateDisk(31649)] = 93;
			keywordsToken[StreamSettings.UpdateDisk(31670)] = 94;
			// This is the first of seven lines that pass 32041 to UpdateDisk. The later ones store
			// 97, 109, 111, 112, 117 and finally 125 under that same key, each replacing the one
			// before, so once the method ends that key holds 125 and not this 95.
			keywordsToken[StreamSettings.UpdateDisk(32041)] = 95;
			keywordsToken[StreamSettings.UpdateDisk(38015)] = 96;
			// Same argument as two lines up, so this replaces 95 with 97 for that key. The 96 on
			// the line between belongs to a different argument, 38015, and is untouched by this
			// overwrite.
			keywordsToken[StreamSettings.UpdateDisk(32041)] = 97;
			keywordsToken[StreamSettings.UpdateDisk(32054)] = 98;
			keywordsToken[StreamSettings.UpdateDisk(31762)] = 99;
			keywordsToken[StreamSettings.UpdateDisk(32083)] = 100;
			keywordsToken[StreamSettings.UpdateDisk(32164)] = 101;
			keywordsToken[StreamSettings.UpdateDisk(31961)] = 102;
			keywordsToken[StreamSettings.UpdateDisk(31974)] = 103;
			keywordsToken[StreamSettings.UpdateDisk(32251)] = 104;
			keywordsToken[StreamSettings.UpdateDisk(32181)] = 105;
			keywordsToken[StreamSettings.UpdateDisk(33275)] = 106;
			keywordsToken[StreamSettings.UpdateDisk(31882)] = 107;
			keywordsToken[StreamSettings.UpdateDisk(32483)] = 108;
			// Another repeat of argument 32041: the value for that key moves from 97 to 109.
			keywordsToken[StreamSettings.UpdateDisk(32041)] = 109;
			keywordsToken[StreamSettings.UpdateDisk(33388)] = 110;
			// This line and the next both reuse argument 32041, so after them that key holds 112.
			// The value 110 on the line above stays with its own argument, 33388.
			keywordsToken[StreamSettings.UpdateDisk(32041)] = 111;
			keywordsToken[StreamSettings.UpdateDisk(32041)] = 112;
			keywordsToken[StreamSettings.UpdateDisk(31526)] = 113;
			keywordsToken[StreamSettings.UpdateDisk(31031)] = 114;
			keywordsToken[StreamSettings.UpdateDisk(31830)] = 115;
			keywordsToken[StreamSettings.UpdateDisk(32108)] = 116;
			// Again argument 32041, so its key's value becomes 117. The entries for 113 to 116
			// just above belong to other arguments and are unaffected.
			keywordsToken[StreamSettings.UpdateDisk(32041)] = 117;
			keywordsToken[StreamSettings.UpdateDisk(31948)] = 118;
			keywordsToken[StreamSettings.UpdateDisk(32416)] = 119;
			keywordsToken[StreamSettings.UpdateDisk(32272)] = 120;
			keywordsToken[StreamSettings.UpdateDisk(32636)] = 121;
			keywordsToken[StreamSettings.UpdateDisk(33740)] = 122;
			keywordsToken[StreamSettings.UpdateDisk(31909)] = 123;
			keywordsToken[StreamSettings.UpdateDisk(32561)] = 124;
			// This is the last line passing 32041, so its key keeps 125 once the method returns. A
			// lookup of that string therefore gives 125, not 95, 97, 109, 111, 112 or 117.
			keywordsToken[StreamSettings.UpdateDisk(32041)] = 125;
			keywordsToken[StreamSettings.UpdateDisk(33853)] = 126;
			keywordsToken[StreamSettings.UpdateDisk(33369)] = 127;
			keywordsToken[StreamSettings.UpdateDisk(31691)] = 128;
			keywordsToken[StreamSettings.UpdateDisk(31712)] = 129;
			keywordsToken[StreamSettings.UpdateDisk(31721)] = 130;
			keywordsToken[StreamSettings.UpdateDisk(31790)] = 131;
			keywordsToken[StreamSettings.UpdateDisk(31755)] = 132;
			keywordsToken[StreamSettings.UpdateDisk(32741)] = 133;
			keywordsToken[StreamSettings.UpdateDisk(31775)] = 134;
			keywordsToken[StreamSettings.UpdateDisk(32326)] = 135;
			keywordsToken[StreamSettings.UpdateDisk(32917)] = 136;
			keywordsToken[StreamSettings.UpdateDisk(32434)] = 137;
			keywordsToken[StreamSettings.UpdateDisk(31855)] = 138;
			keywordsToken[StreamSettings.UpdateDisk(32610)] = 139;
			keywordsToken[StreamSettings.UpdateDisk(32855)] = 140;
			keywordsToken[StreamSettings.UpdateDisk(32834)] = 141;
			keywordsToken[StreamSettings.UpdateDisk(32283)] = 142;
			keywordsToken[StreamSettings.UpdateDisk(32760)] = 143;
			keywordsToken[StreamSettings.UpdateDisk(32677)] = 144;
			keywordsToken[StreamSettings.UpdateDisk(32811)] = 145;
			keywordsToken[StreamSettings.UpdateDisk(32890)] = 146;
			keywordsToken[StreamSettings.UpdateDisk(32240)] = 147;
			keywordsToken[StreamSettings.UpdateDisk(32631)] = 148;
			keywordsToken[StreamSettings.UpdateDisk(32022)] = 149;
			keywordsToken[StreamSettings.UpdateDisk(31993)] = 150;
			keywordsToken[StreamSettings.UpdateDisk(32352)] = 151;
			keywordsToken[StreamSettings.UpdateDisk(32587)] = 152;
			keywordsToken[StreamSettings.UpdateDisk(32488)] = 153;
			keywordsToken[StreamSettings.UpdateDisk(32135)] = 154;
			keywordsToken[StreamSettings.UpdateDisk(32707)] = 155;
			keywordsToken[StreamSettings.UpdateDisk(32662)] = 156;
			keywordsToken[StreamSettings.UpdateDisk(32784)] = 157;
			keywordsToken[StreamSettings.UpdateDisk(32204)] = 158;
			keywordsToken[StreamSettings.UpdateDisk(32991)] = 159;
			keywordsToken[StreamSettings.UpdateDisk(32936)] = 160;
			keywordsToken[StreamSettings.UpdateDisk(32949)] = 161;
			keywordsToken[StreamSettings.UpdateDisk(33015)] = 162;
			keywordsToken[StreamSettings.UpdateDisk(32972)] = 163;
			keywordsToken[StreamSettings.UpdateDisk(33004)] = 164;
			keywordsToken[StreamSettings.UpdateDisk(32429)] = 165;
			keywordsToken[StreamSettings.UpdateDisk(33028)] = 166;
			keywordsToken[StreamSettings.UpdateDisk(33100)] = 167;
			keywordsToken[StreamSettings.UpdateDisk(33045)] = 168;
			keywordsToken[StreamSettings.UpdateDisk(33058)] = 169;
			keywordsToken[StreamSettings.UpdateDisk(33081)] = 170;
			keywordsToken[StreamSettings.UpdateDisk(33168)] = 171;
			keywordsToken[StreamSettings.UpdateDisk(33113)] = 172;
			keywordsToken[StreamSettings.UpdateDisk(33126)] = 173;
			keywordsToken[StreamSettings.UpdateDisk(33149)] = 174;
			keywordsToken[StreamSettings.UpdateDisk(32655)] = 175;
			keywordsToken[StreamSettings.UpdateDisk(33181)] = 176;
			keywordsToken[StreamSettings.UpdateDisk(33249)] = 177;
			keywordsToken[StreamSettings.UpdateDisk(33194)] = 178;
			keywordsToken[StreamSettings.UpdateDisk(33207)] = 179;
			keywordsToken[StreamSettings.UpdateDisk(33262)] = 180;
			keywordsToken[StreamSettings.UpdateDisk(33230)] = 181;
			keywordsToken[StreamSettings.UpdateDisk(32873)] = 182;
			keywordsToken[StreamSettings.UpdateDisk(32470)] = 183;
			keywordsToken[StreamSettings.UpdateDisk(33343)] = 184;
			keywordsToken[StreamSettings.UpdateDisk(33288)] = 185;
			keywordsToken[StreamSettings.UpdateDisk(33301)] = 186;
			keywordsToken[StreamSettings.UpdateDisk(33324)] = 187;
			keywordsToken[StreamSettings.UpdateDisk(33356)] = 188;
			keywordsToken[StreamSettings.UpdateDisk(32696)] = 189;
			keywordsToken[StreamSettings.UpdateDisk(32566)] = 190;
			keywordsToken[StreamSettings.UpdateDisk(33456)] = 191;
			keywordsToken[StreamSettings.UpdateDisk(33401)] = 192;
			keywordsToken[StreamSettings.UpdateDisk(33414)] = 193;
			keywordsToken[StreamSettings.UpdateDisk(33480)] = 194;
			keywordsToken[StreamSettings.UpdateDisk(33437)] = 195;
			keywordsToken[StreamSettings.UpdateDisk(33469)] = 196;
			keywordsToken[StreamSettings.UpdateDisk(32513)] = 197;
			keywordsToken[StreamSettings.UpdateDisk(33493)] = 198;
			keywordsToken[StreamSettings.UpdateDisk(33565)] = 199;
			keywordsToken[StreamSettings.UpdateDisk(33510)] = 200;
			keywordsToken[StreamSettings.UpdateDisk(33523)] = 201;
			keywordsToken[StreamSettings.UpdateDisk(33546)] = 202;
			keywordsToken[StreamSettings.UpdateDisk(33633)] = 203;
			keywordsToken[StreamSettings.UpdateDisk(33578)] = 204;
			keywordsToken[StreamSettings.UpdateDisk(33591)] = 205;
			keywordsToken[StreamSettings.UpdateDisk(33614)] = 206;
			keywordsToken[StreamSettings.UpdateDisk(32866)] = 207;
			keywordsToken[StreamSettings.UpdateDisk(33646)] = 208;
			keywordsToken[StreamSettings.UpdateDisk(33714)] = 209;
			keywordsToken[StreamSettings.UpdateDisk(33659)] = 210;
			keywordsToken[StreamSettings.UpdateDisk(33672)] = 211;
			keywordsToken[StreamSettings.UpdateDisk(33727)] = 212;
			keywordsToken[StreamSettings.UpdateDisk(33695)] = 213;
			keywordsToken[StreamSettings.UpdateDisk(32728)] = 214;
			keywordsToken[StreamSettings.UpdateDisk(32548)] = 215;
			keywordsToken[StreamSettings.UpdateDisk(33808)] = 216;
			keywordsToken[StreamSettings.UpdateDisk(33753)] = 217;
			keywordsToken[StreamSettings.UpdateDisk(33766)] = 218;
			keywordsToken[StreamSettings.UpdateDisk(33789)] = 219;
			keywordsToken[StreamSettings.UpdateDisk(33821)] = 220;
			keywordsToken[StreamSettings.UpdateDisk(32773)] = 221;
			// This is the final entry, so every value stored by this method lies between 0 and
			// 222. For a string that is not a key, a read through the dictionary indexer throws
			// KeyNotFoundException. TryGetValue instead returns false with 0, which is the same
			// number stored for the first key.
			keywordsToken[StreamSettings.UpdateDisk(33834)] = 222;
		}

		#endregion
	}
}
