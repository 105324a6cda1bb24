/*
 * Builds a static lookup table that turns each string returned by ServerFactory.QuoteComponent
 * into a small integer. CheckSelection is the only method here: it replaces the shared activeLog
 * field with a new Dictionary<string, int> and fills it with one indexer assignment per statement.
 * The values count up from 0 to 222 in statement order, and this order has no link to the integer
 * passed to QuoteComponent. The table is a single shared static, so code that reads activeLog
 * depends on CheckSelection having run first and sees whatever mapping its last run produced.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class MenuTree : ImageProvider
	{
		/// <summary>
		/// Takes no input and returns nothing; its only effect is to swap in a newly filled table.
		/// Each call starts from an empty dictionary, so nothing from an earlier run survives. Code
		/// that kept a reference to the old dictionary still holds the old object and does not see
		/// the new one.
		/// </summary>
		static void CheckSelection ()
		{
			// The dictionary uses the default string comparer, which is ordinal and
			// case-sensitive, so a lookup only matches a string with exactly the same characters
			// as one of the generated keys. If QuoteComponent ever returned null, the first
			// indexer assignment that received it would throw ArgumentNullException and leave
			// activeLog only partly filled.
			activeLog = new System.Collections.Generic.Dictionary<string, int> ();
			// Each value is the position of its statement in the sequence, starting at 0 here.
			// Assigning through the indexer adds a missing key. If the key already exists, the
			// indexer overwrites its value instead of throwing the way Add would, so when the same
			// string comes back more than once, the key keeps the value from its last assignment.
			activeLog[ServerFactory.QuoteComponent (30922)] = 0;
			activeLog[ServerFactory.QuoteComponent (30933)] = 1;
			activeLog[ServerFactory.QuoteComponent (30946)] = 2;
			activeLog[ServerFactory.QuoteComponent (30963)] = 3;
			// The argument 31129 is passed again further down, where it is paired with 140. If
			// QuoteComponent returns the same string for the same argument, that later write
			// replaces this 13, and no key ends up holding 13.
			activeLog[ServerFactory.QuoteComponent (30984)] = 4;
			activeLog[ServerFactory.QuoteComponent (30997)] = 5;
			activeLog[ServerFactory.QuoteComponent (31012)] = 6;
			activeLog[ServerFactory.QuoteComponent (31807)] = 7;
			activeLog[ServerFactory.QuoteComponent (31052)] = 8;
			activeLog[ServerFactory.QuoteComponent (31071)] = 9;
			activeLog[ServerFactory.QuoteComponent (31092)] = 10;
			activeLog[ServerFactory.QuoteComponent (31109)] = 11;
			activeLog[ServerFactory.QuoteComponent (31118)] = 12;
			activeLog[ServerFactory.QuoteComponent (31129)] = 13;
			activeLog[ServerFactory.QuoteComponent (31142)] = 14;
			activeLog[ServerFactory.QuoteComponent (31155)] = 15;
			activeLog[ServerFactory.QuoteComponent (31166)] = 16;
			activeLog[ServerFactory.QuoteComponent (31175)] = 17;
			activeLog[ServerFactory.QuoteComponent (31182)] = 18;
			activeLog[ServerFactory.QuoteComponent (31189)] = 19;
			activeLog[ServerFactory.QuoteComponent (31200)] = 20;
			activeLog[ServerFactory.QuoteComponent (31209)] = 21;
			activeLog[ServerFactory.QuoteComponent (31218)] = 22;
			activeLog[ServerFactory.QuoteComponent (31225)] = 23;
			activeLog[ServerFactory.QuoteComponent (31236)] = 24;
			activeLog[ServerFactory.QuoteComponent (31247)] = 25;
			activeLog[ServerFactory.QuoteComponent (31256)] = 26;
			activeLog[ServerFactory.QuoteComponent (31267)] = 27;
			activeLog[ServerFactory.QuoteComponent (31286)] = 28;
			activeLog[ServerFactory.QuoteComponent (31295)] = 29;
			activeLog[ServerFactory.QuoteComponent (31306)] = 30;
			activeLog[ServerFactory.QuoteComponent (31321)] = 31;
			activeLog[ServerFactory.QuoteComponent (31338)] = 32;
			activeLog[ServerFactory.QuoteComponent (31343)] = 33;
			activeLog[ServerFactory.QuoteComponent (31346)] = 34;
			activeLog[ServerFactory.QuoteComponent (31349)] = 35;
			activeLog[ServerFactory.QuoteComponent (31352)] = 36;
			activeLog[ServerFactory.QuoteComponent (31355)] = 37;
			activeLog[ServerFactory.QuoteComponent (31358)] = 38;
			activeLog[ServerFactory.QuoteComponent (31361)] = 39;
			// The argument here is far smaller than those around it, but the entry follows the
			// same rule as the rest: its value, 40, is simply its place in the sequence.
			activeLog[ServerFactory.QuoteComponent (166)] = 40;
			activeLog[ServerFactory.QuoteComponent (31364)] = 41;
			activeLog[ServerFactory.QuoteComponent (31367)] = 42;
			activeLog[ServerFactory.QuoteComponent (31370)] = 43;
			activeLog[ServerFactory.QuoteComponent (31373)] = 44;
			activeLog[ServerFactory.QuoteComponent (31376)] = 45;
			activeLog[ServerFactory.QuoteComponent (31379)] = 46;
			activeLog[ServerFactory.QuoteComponent (31382)] = 47;
			activeLog[ServerFactory.QuoteComponent (31385)] = 48;
			activeLog[ServerFactory.QuoteComponent (31388)] = 49;
			activeLog[ServerFactory.QuoteComponent (31391)] = 50;
			activeLog[ServerFactory.QuoteComponent (31394)] = 51;
			activeLog[ServerFactory.QuoteComponent (31397)] = 52;
			activeLog[ServerFactory.QuoteComponent (31400)] = 53;
			// This is the second small argument in the list. Its key gets 54 by position alone, so
			// reordering these statements would change the numbers callers get back.
			activeLog[ServerFactory.QuoteComponent (163)] = 54;
			activeLog[ServerFactory.QuoteComponent (31403)] = 55;
			activeLog[ServerFactory.QuoteComponent (31406)] = 56;
			activeLog[ServerFactory.QuoteComponent (31409)] = 57;
			activeLog[ServerFactory.QuoteComponent (31412)] = 58;
			activeLog[ServerFactory.QuoteComponent (31415)] = 59;
			activeLog[ServerFactory.QuoteComponent (31438)] = 60;
			activeLog[ServerFactory.QuoteComponent (31457)] = 61;
			activeLog[ServerFactory.QuoteComponent (31482)] = 62;
			activeLog[ServerFactory.QuoteComponent (31505)] = 63;
			activeLog[ServerFactory.QuoteComponent (32229)] = 64;
			activeLog[ServerFactory.QuoteComponent (31545)] = 65;
			activeLog[ServerFactory.QuoteComponent (31548)] = 66;
			activeLog[ServerFactory.QuoteComponent (31551)] = 67;
			activeLog[ServerFactory.QuoteComponent (31554)] = 68;
			activeLog[ServerFactory.QuoteComponent (31557)] = 69;
			activeLog[ServerFactory.QuoteComponent (31560)] = 70;
			activeLog[ServerFactory.QuoteComponent (31563)] = 71;
			activeLog[ServerFactory.QuoteComponent (31566)] = 72;
			activeLog[ServerFactory.QuoteComponent (31569)] = 73;
			activeLog[ServerFactory.QuoteComponent (31572)] = 74;
			activeLog[ServerFactory.QuoteComponent (31575)] = 75;
			activeLog[ServerFactory.QuoteComponent (31578)] = 76;
			activeLog[ServerFactory.QuoteComponent (31581)] = 77;
			activeLog[ServerFactory.QuoteComponent (31584)] = 78;
			activeLog[ServerFactory.QuoteComponent (31587)] = 79;
			activeLog[ServerFactory.QuoteComponent (31590)] = 80;
			activeLog[ServerFactory.QuoteComponent (31593)] = 81;
			activeLog[ServerFactory.QuoteComponent (31596)] = 82;
			activeLog[ServerFactory.QuoteComponent (31599)] = 83;
			activeLog[ServerFactory.QuoteComponent (31602)] = 84;
			activeLog[ServerFactory.QuoteComponent (31605)] = 85;
			activeLog[ServerFactory.QuoteComponent (31608)] = 86;
			activeLog[ServerFactory.QuoteComponent (31611)] = 87;
			activeLog[ServerFactory.QuoteComponent (31614)] = 88;
			activeLog[ServerFactory.QuoteComponent (31617)] = 89;
			activeLog[ServerFactory.QuoteComponent (31620)] = 90;
			activeLog[ServerFactory.QuoteComponent (31623)] = 91;
			activeLog[ServerFactory.QuoteComponent (31642)] = 92;
			activeLog[ServerFactory.QuoteComponent (31649)] = 93;
			activeLog[ServerFactory.QuoteComponent (31670)] = 94;
			// The argument 32041 first appears here, with value 95. It is passed again with values
			// 97, 109, 111, 112, 117 and 125. For identical strings, each of those writes
			// overwrites the previous one.
			activeLog[ServerFactory.QuoteComponent (32041)] = 95;
			activeLog[ServerFactory.QuoteComponent (38015)] = 96;
			// Here the 32041 key is written again, this time with 97. Under the last-write rule,
			// 95 is then not the value of any key, even though the sequence passes through it.
			activeLog[ServerFactory.QuoteComponent (32041)] = 97;
			activeLog[ServerFactory.QuoteComponent (32054)] = 98;
			activeLog[ServerFactory.QuoteComponent (31762)] = 99;
			activeLog[ServerFactory.QuoteComponent (32083)] = 100;
			activeLog[ServerFactory.QuoteComponent (32164)] = 101;
			activeLog[ServerFactory.QuoteComponent (31961)] = 102;
			activeLog[ServerFactory.QuoteComponent (31974)] = 103;
			activeLog[ServerFactory.QuoteComponent (32251)] = 104;
			activeLog[ServerFactory.QuoteComponent (32181)] = 105;
			activeLog[ServerFactory.QuoteComponent (33275)] = 106;
			activeLog[ServerFactory.QuoteComponent (31882)] = 107;
			activeLog[ServerFactory.QuoteComponent (32483)] = 108;
			activeLog[ServerFactory.QuoteComponent (32041)] = 109;
			activeLog[ServerFactory.QuoteComponent (33388)] = 110;
			activeLog[ServerFactory.QuoteComponent (32041)] = 111;
			// Two assignments in a row use the same argument. With equal keys the first write,
			// 111, is replaced immediately by 112, which is itself replaced further down.
			activeLog[ServerFactory.QuoteComponent (32041)] = 112;
			activeLog[ServerFactory.QuoteComponent (31526)] = 113;
			activeLog[ServerFactory.QuoteComponent (31031)] = 114;
			activeLog[ServerFactory.QuoteComponent (31830)] = 115;
			activeLog[ServerFactory.QuoteComponent (32108)] = 116;
			activeLog[ServerFactory.QuoteComponent (32041)] = 117;
			activeLog[ServerFactory.QuoteComponent (31948)] = 118;
			activeLog[ServerFactory.QuoteComponent (32416)] = 119;
			activeLog[ServerFactory.QuoteComponent (32272)] = 120;
			activeLog[ServerFactory.QuoteComponent (32636)] = 121;
			activeLog[ServerFactory.QuoteComponent (33740)] = 122;
			activeLog[ServerFactory.QuoteComponent (31909)] = 123;
			activeLog[ServerFactory.QuoteComponent (32561)] = 124;
			// This is the last assignment for argument 32041, so its key ends with 125. Counting
			// repeated arguments only once, the statements use 216 distinct integers for 223
			// assignments, so the table holds at most 216 entries. It holds fewer if different
			// arguments produce the same string.
			activeLog[ServerFactory.QuoteComponent (32041)] = 125;
			activeLog[ServerFactory.QuoteComponent (33853)] = 126;
			activeLog[ServerFactory.QuoteComponent (33369)] = 127;
			activeLog[ServerFactory.QuoteComponent (31691)] = 128;
			activeLog[ServerFactory.QuoteComponent (31712)] = 129;
			activeLog[ServerFactory.QuoteComponent (31721)] = 130;
			activeLog[ServerFactory.QuoteComponent (31790)] = 131;
			activeLog[ServerFactory.QuoteComponent (31755)] = 132;
			activeLog[ServerFactory.QuoteComponent (32741)] = 133;
			activeLog[ServerFactory.QuoteComponent (31775)] = 134;
			activeLog[ServerFactory.QuoteComponent (32326)] = 135;
			activeLog[ServerFactory.QuoteComponent (32917)] = 136;
			activeLog[ServerFactory.QuoteComponent (32434)] = 137;
			activeLog[ServerFactory.QuoteComponent (31855)] = 138;
			activeLog[ServerFactory.QuoteComponent (32610)] = 139;
			// Argument 31129 returns here with 140, the final value for its key. This leaves 13
			// unused, in the same way as the values overwritten for 32041.
			activeLog[ServerFactory.QuoteComponent (31129)] = 140;
			activeLog[ServerFactory.QuoteComponent (32834)] = 141;
			activeLog[ServerFactory.QuoteComponent (32283)] = 142;
			activeLog[ServerFactory.QuoteComponent (32760)] = 143;
			activeLog[ServerFactory.QuoteComponent (32677)] = 144;
			activeLog[ServerFactory.QuoteComponent (32811)] = 145;
			activeLog[ServerFactory.QuoteComponent (32890)] = 146;
			activeLog[ServerFactory.QuoteComponent (32240)] = 147;
			activeLog[ServerFactory.QuoteComponent (32631)] = 148;
			activeLog[ServerFactory.QuoteComponent (32022)] = 149;
			activeLog[ServerFactory.QuoteComponent (31993)] = 150;
			activeLog[ServerFactory.QuoteComponent (32352)] = 151;
			activeLog[ServerFactory.QuoteComponent (32587)] = 152;
			activeLog[ServerFactory.QuoteComponent (32488)] = 153;
			activeLog[ServerFactory.QuoteComponent (32135)] = 154;
			activeLog[ServerFactory.QuoteComponent (32707)] = 155;
			activeLog[ServerFactory.QuoteComponent (32662)] = 156;
			activeLog[ServerFactory.QuoteComponent (32784)] = 157;
			activeLog[ServerFactory.QuoteComponent (32204)] = 158;
			activeLog[ServerFactory.QuoteComponent (32991)] = 159;
			activeLog[ServerFactory.QuoteComponent (32936)] = 160;
			activeLog[ServerFactory.QuoteComponent (32949)] = 161;
			activeLog[ServerFactory.QuoteComponent (33015)] = 162;
			activeLog[ServerFactory.QuoteComponent (32972)] = 163;
			activeLog[ServerFactory.QuoteComponent (33004)] = 164;
			activeLog[ServerFactory.QuoteComponent (32429)] = 165;
			activeLog[ServerFactory.QuoteComponent (33028)] = 166;
			activeLog[ServerFactory.QuoteComponent (33100)] = 167;
			activeLog[ServerFactory.QuoteComponent (33045)] = 168;
			activeLog[ServerFactory.QuoteComponent (33058)] = 169;
			activeLog[ServerFactory.QuoteComponent (33081)] = 170;
			activeLog[ServerFactory.QuoteComponent (33168)] = 171;
			activeLog[ServerFactory.QuoteComponent (33113)] = 172;
			activeLog[ServerFactory.QuoteComponent (33126)] = 173;
			activeLog[ServerFactory.QuoteComponent (33149)] = 174;
			activeLog[ServerFactory.QuoteComponent (32655)] = 175;
			activeLog[ServerFactory.QuoteComponent (33181)] = 176;
			activeLog[ServerFactory.QuoteComponent (33249)] = 177;
			activeLog[ServerFactory.QuoteComponent (33194)] = 178;
			activeLog[ServerFactory.QuoteComponent (33207)] = 179;
			activeLog[ServerFactory.QuoteComponent (33262)] = 180;
			activeLog[ServerFactory.QuoteComponent (33230)] = 181;
			activeLog[ServerFactory.QuoteComponent (32873)] = 182;
			activeLog[ServerFactory.QuoteComponent (32470)] = 183;
			activeLog[ServerFactory.QuoteComponent (33343)] = 184;
			activeLog[ServerFactory.QuoteComponent (33288)] = 185;
			activeLog[ServerFactory.QuoteComponent (33301)] = 186;
			activeLog[ServerFactory.QuoteComponent (33324)] = 187;
			activeLog[ServerFactory.QuoteComponent (33356)] = 188;
			activeLog[ServerFactory.QuoteComponent (32696)] = 189;
			activeLog[ServerFactory.QuoteComponent (32566)] = 190;
			activeLog[ServerFactory.QuoteComponent (33456)] = 191;
			activeLog[ServerFactory.QuoteComponent (33401)] = 192;
			activeLog[ServerFactory.QuoteComponent (33414)] = 193;
			activeLog[ServerFactory.QuoteComponent (33480)] = 194;
			activeLog[ServerFactory.QuoteComponent (33437)] = 195;
			activeLog[ServerFactory.QuoteComponent (33469)] = 196;
			activeLog[ServerFactory.QuoteComponent (32513)] = 197;
			activeLog[ServerFactory.QuoteComponent (33493)] = 198;
			activeLog[ServerFactory.QuoteComponent (33565)] = 199;
			activeLog[ServerFactory.QuoteComponent (33510)] = 200;
			activeLog[ServerFactory.QuoteComponent (33523)] = 201;
			activeLog[ServerFactory.QuoteComponent (33546)] = 202;
			activeLog[ServerFactory.QuoteComponent (33633)] = 203;
			activeLog[ServerFactory.QuoteComponent (33578)] = 204;
			activeLog[ServerFactory.QuoteComponent (33591)] = 205;
			activeLog[ServerFactory.QuoteComponent (33614)] = 206;
			activeLog[ServerFactory.QuoteComponent (32866)] = 207;
			activeLog[ServerFactory.QuoteComponent (33646)] = 208;
			activeLog[ServerFactory.QuoteComponent (33714)] = 209;
			activeLog[ServerFactory.QuoteComponent (33659)] = 210;
			activeLog[ServerFactory.QuoteComponent (33672)] = 211;
			activeLog[ServerFactory.QuoteComponent (33727)] = 212;
			activeLog[ServerFactory.QuoteComponent (33695)] = 213;
			activeLog[ServerFactory.QuoteComponent (32728)] = 214;
			activeLog[ServerFactory.QuoteComponent (32548)] = 215;
			activeLog[ServerFactory.QuoteComponent (33808)] = 216;
			activeLog[ServerFactory.QuoteComponent (33753)] = 217;
			activeLog[ServerFactory.QuoteComponent (33766)] = 218;
			activeLog[ServerFactory.QuoteComponent (33789)] = 219;
			activeLog[ServerFactory.QuoteComponent (33821)] = 220;
			activeLog[ServerFactory.QuoteComponent (32773)] = 221;
			// The final entry gives the highest value, 222. Adding a statement after it with 223
			// extends the sequence without changing earlier values, while inserting a statement in
			// the middle shifts the meaning of every later number.
			activeLog[ServerFactory.QuoteComponent (33834)] = 222;
		}
	}
}
