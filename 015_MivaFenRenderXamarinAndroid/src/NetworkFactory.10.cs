/*
 * Builds a lookup table that maps strings to small integer indices and stores it in the static
 * field rootGenerator. Each key is produced at run time by OutlineStack.UpdateCondition from an
 * integer argument, so the table holds whatever strings those calls return, and the strings
 * themselves never appear here. Most indices from 1 to 221 are written with two keys, and a few
 * with one. Where the same key is written more than once, the last write replaces the earlier
 * index. The method takes no input and returns nothing; the table's contents come only from the
 * writes in this method.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class NetworkFactory : ControlSettings
	{
		/// <summary>
		/// Rebuilds the table from scratch on every call. A new dictionary replaces whatever
		/// rootGenerator held before, so old entries are dropped rather than merged. If
		/// UpdateCondition returns the same string for the same argument, calling the method again
		/// produces identical contents. Being private and static, it can only be called from inside
		/// NetworkFactory, and it reads no instance state. Callers that need the table must run it
		/// before reading rootGenerator.
		/// </summary>
		private static void  PublishClient()
		{
			// The field points at the new, empty dictionary before any entry is added. Code that
			// reads rootGenerator while this method is still running would therefore see only the
			// keys written so far. The dictionary uses the default string comparer, which is
			// ordinal and case-sensitive, so two keys that differ only in letter case remain
			// separate entries with their own indices.
			rootGenerator = new Dictionary<string, int>();
			// Entries are set through the indexer rather than Add, and this matters for repeated
			// keys. The indexer silently overwrites an existing value, where Add would throw
			// ArgumentException. A null key from UpdateCondition would still throw
			// ArgumentNullException and end the fill partway, leaving rootGenerator with only the
			// entries written before it. Index 0 gets just this one key.
			rootGenerator[OutlineStack.UpdateCondition(30922)] = 0;
			// From here the entries come in pairs: two different arguments to UpdateCondition
			// receive the same index, so either resulting string looks up the same number. For
			// example, after this line and the next, the string from UpdateCondition(40260) and
			// the string from UpdateCondition(30933) both map to 1.
			rootGenerator[OutlineStack.UpdateCondition(40260)] = 1;
			rootGenerator[OutlineStack.UpdateCondition(30933)] = 1;
			rootGenerator[OutlineStack.UpdateCondition(40265)] = 2;
			rootGenerator[OutlineStack.UpdateCondition(30946)] = 2;
			rootGenerator[OutlineStack.UpdateCondition(40270)] = 3;
			rootGenerator[OutlineStack.UpdateCondition(30963)] = 3;
			rootGenerator[OutlineStack.UpdateCondition(40279)] = 4;
			rootGenerator[OutlineStack.UpdateCondition(30984)] = 4;
			rootGenerator[OutlineStack.UpdateCondition(40284)] = 5;
			rootGenerator[OutlineStack.UpdateCondition(30997)] = 5;
			rootGenerator[OutlineStack.UpdateCondition(40289)] = 6;
			rootGenerator[OutlineStack.UpdateCondition(31012)] = 6;
			rootGenerator[OutlineStack.UpdateCondition(40294)] = 7;
			rootGenerator[OutlineStack.UpdateCondition(31807)] = 7;
			rootGenerator[OutlineStack.UpdateCondition(40303)] = 8;
			rootGenerator[OutlineStack.UpdateCondition(31052)] = 8;
			rootGenerator[OutlineStack.UpdateCondition(40312)] = 9;
			rootGenerator[OutlineStack.UpdateCondition(31071)] = 9;
			rootGenerator[OutlineStack.UpdateCondition(40321)] = 10;
			rootGenerator[OutlineStack.UpdateCondition(31092)] = 10;
			rootGenerator[OutlineStack.UpdateCondition(40328)] = 11;
			rootGenerator[OutlineStack.UpdateCondition(31109)] = 11;
			rootGenerator[OutlineStack.UpdateCondition(40335)] = 12;
			rootGenerator[OutlineStack.UpdateCondition(31118)] = 12;
			rootGenerator[OutlineStack.UpdateCondition(40342)] = 13;
			// Argument 31129 is written again much further down, with index 141. If
			// UpdateCondition gives the same string both times, that later write wins. After the
			// method finishes, only the string from UpdateCondition(40342) still maps to 13.
			rootGenerator[OutlineStack.UpdateCondition(31129)] = 13;
			rootGenerator[OutlineStack.UpdateCondition(40349)] = 14;
			rootGenerator[OutlineStack.UpdateCondition(31142)] = 14;
			rootGenerator[OutlineStack.UpdateCondition(40356)] = 15;
			rootGenerator[OutlineStack.UpdateCondition(31155)] = 15;
			rootGenerator[OutlineStack.UpdateCondition(40363)] = 16;
			rootGenerator[OutlineStack.UpdateCondition(31166)] = 16;
			rootGenerator[OutlineStack.UpdateCondition(40372)] = 17;
			rootGenerator[OutlineStack.UpdateCondition(31175)] = 17;
			rootGenerator[OutlineStack.UpdateCondition(40379)] = 18;
			rootGenerator[OutlineStack.UpdateCondition(31182)] = 18;
			rootGenerator[OutlineStack.UpdateCondition(40386)] = 19;
			rootGenerator[OutlineStack.UpdateCondition(31189)] = 19;
			rootGenerator[OutlineStack.UpdateCondition(40393)] = 20;
			rootGenerator[OutlineStack.UpdateCondition(31200)] = 20;
			rootGenerator[OutlineStack.UpdateCondition(40400)] = 21;
			rootGenerator[OutlineStack.UpdateCondition(31209)] = 21;
			rootGenerator[OutlineStack.UpdateCondition(40407)] = 22;
			rootGenerator[OutlineStack.UpdateCondition(31218)] = 22;
			rootGenerator[OutlineStack.UpdateCondition(40414)] = 23;
			rootGenerator[OutlineStack.UpdateCondition(31225)] = 23;
			rootGenerator[OutlineStack.UpdateCondition(40421)] = 24;
			rootGenerator[OutlineStack.UpdateCondition(31236)] = 24;
			rootGenerator[OutlineStack.UpdateCondition(40428)] = 25;
			rootGenerator[OutlineStack.UpdateCondition(31247)] = 25;
			rootGenerator[OutlineStack.UpdateCondition(40435)] = 26;
			rootGenerator[OutlineStack.UpdateCondition(31256)] = 26;
			rootGenerator[OutlineStack.UpdateCondition(40442)] = 27;
			rootGenerator[OutlineStack.UpdateCondition(31267)] = 27;
			rootGenerator[OutlineStack.UpdateCondition(40449)] = 28;
			rootGenerator[OutlineStack.UpdateCondition(31286)] = 28;
			rootGenerator[OutlineStack.UpdateCondition(40456)] = 29;
			rootGenerator[OutlineStack.UpdateCondition(31295)] = 29;
			rootGenerator[OutlineStack.UpdateCondition(40461)] = 30;
			rootGenerator[OutlineStack.UpdateCondition(31306)] = 30;
			rootGenerator[OutlineStack.UpdateCondition(40466)] = 31;
			rootGenerator[OutlineStack.UpdateCondition(31321)] = 31;
			rootGenerator[OutlineStack.UpdateCondition(40471)] = 32;
			rootGenerator[OutlineStack.UpdateCondition(31338)] = 32;
			rootGenerator[OutlineStack.UpdateCondition(40476)] = 33;
			rootGenerator[OutlineStack.UpdateCondition(31343)] = 33;
			rootGenerator[OutlineStack.UpdateCondition(40483)] = 34;
			rootGenerator[OutlineStack.UpdateCondition(31346)] = 34;
			rootGenerator[OutlineStack.UpdateCondition(40490)] = 35;
			rootGenerator[OutlineStack.UpdateCondition(31349)] = 35;
			rootGenerator[OutlineStack.UpdateCondition(40497)] = 36;
			rootGenerator[OutlineStack.UpdateCondition(31352)] = 36;
			rootGenerator[OutlineStack.UpdateCondition(40504)] = 37;
			rootGenerator[OutlineStack.UpdateCondition(31355)] = 37;
			rootGenerator[OutlineStack.UpdateCondition(40511)] = 38;
			rootGenerator[OutlineStack.UpdateCondition(31358)] = 38;
			rootGenerator[OutlineStack.UpdateCondition(40518)] = 39;
			rootGenerator[OutlineStack.UpdateCondition(31361)] = 39;
			rootGenerator[OutlineStack.UpdateCondition(40525)] = 40;
			// Small arguments such as 166 here and 163 further down sit among much larger ones.
			// They are passed to UpdateCondition in exactly the same way and only decide which
			// string becomes the key for index 40.
			rootGenerator[OutlineStack.UpdateCondition(166)] = 40;
			rootGenerator[OutlineStack.UpdateCondition(40532)] = 41;
			rootGenerator[OutlineStack.UpdateCondition(31364)] = 41;
			rootGenerator[OutlineStack.UpdateCondition(40539)] = 42;
			rootGenerator[OutlineStack.UpdateCondition(31367)] = 42;
			rootGenerator[OutlineStack.UpdateCondition(40546)] = 43;
			rootGenerator[OutlineStack.UpdateCondition(31370)] = 43;
			rootGenerator[OutlineStack.UpdateCondition(40553)] = 44;
			rootGenerator[OutlineStack.UpdateCondition(31373)] = 44;
			rootGenerator[OutlineStack.UpdateCondition(40560)] = 45;
			rootGenerator[OutlineStack.UpdateCondition(31376)] = 45;
			rootGenerator[OutlineStack.UpdateCondition(40567)] = 46;
			rootGenerator[OutlineStack.UpdateCondition(31379)] = 46;
			rootGenerator[OutlineStack.UpdateCondition(40574)] = 47;
			rootGenerator[OutlineStack.UpdateCondition(31382)] = 47;
			rootGenerator[OutlineStack.UpdateCondition(40581)] = 48;
			rootGenerator[OutlineStack.UpdateCondition(31385)] = 48;
			rootGenerator[OutlineStack.UpdateCondition(40588)] = 49;
			rootGenerator[OutlineStack.UpdateCondition(31388)] = 49;
			rootGenerator[OutlineStack.UpdateCondition(40595)] = 50;
			rootGenerator[OutlineStack.UpdateCondition(31391)] = 50;
			rootGenerator[OutlineStack.UpdateCondition(40602)] = 51;
			rootGenerator[OutlineStack.UpdateCondition(31394)] = 51;
			rootGenerator[OutlineStack.UpdateCondition(40609)] = 52;
			rootGenerator[OutlineStack.UpdateCondition(31397)] = 52;
			rootGenerator[OutlineStack.UpdateCondition(40616)] = 53;
			rootGenerator[OutlineStack.UpdateCondition(31400)] = 53;
			rootGenerator[OutlineStack.UpdateCondition(40623)] = 54;
			rootGenerator[OutlineStack.UpdateCondition(163)] = 54;
			rootGenerator[OutlineStack.UpdateCondition(40630)] = 55;
			rootGenerator[OutlineStack.UpdateCondition(31403)] = 55;
			rootGenerator[OutlineStack.UpdateCondition(40637)] = 56;
			rootGenerator[OutlineStack.UpdateCondition(31406)] = 56;
			rootGenerator[OutlineStack.UpdateCondition(40644)] = 57;
			rootGenerator[OutlineStack.UpdateCondition(31409)] = 57;
			rootGenerator[OutlineStack.UpdateCondition(40651)] = 58;
			rootGenerator[OutlineStack.UpdateCondition(31412)] = 58;
			rootGenerator[OutlineStack.UpdateCondition(40658)] = 59;
			rootGenerator[OutlineStack.UpdateCondition(31415)] = 59;
			rootGenerator[OutlineStack.UpdateCondition(40665)] = 60;
			rootGenerator[OutlineStack.UpdateCondition(31438)] = 60;
			rootGenerator[OutlineStack.UpdateCondition(40672)] = 61;
			rootGenerator[OutlineStack.UpdateCondition(31457)] = 61;
			rootGenerator[OutlineStack.UpdateCondition(40679)] = 62;
			rootGenerator[OutlineStack.UpdateCondition(31482)] = 62;
			rootGenerator[OutlineStack.UpdateCondition(40686)] = 63;
			rootGenerator[OutlineStack.UpdateCondition(31505)] = 63;
			rootGenerator[OutlineStack.UpdateCondition(40693)] = 64;
			rootGenerator[OutlineStack.UpdateCondition(32229)] = 64;
			rootGenerator[OutlineStack.UpdateCondition(40700)] = 65;
			rootGenerator[OutlineStack.UpdateCondition(31545)] = 65;
			rootGenerator[OutlineStack.UpdateCondition(40707)] = 66;
			rootGenerator[OutlineStack.UpdateCondition(31548)] = 66;
			rootGenerator[OutlineStack.UpdateCondition(40714)] = 67;
			rootGenerator[OutlineStack.UpdateCondition(31551)] = 67;
			rootGenerator[OutlineStack.UpdateCondition(40721)] = 68;
			rootGenerator[OutlineStack.UpdateCondition(31554)] = 68;
			rootGenerator[OutlineStack.UpdateCondition(40728)] = 69;
			rootGenerator[OutlineStack.UpdateCondition(31557)] = 69;
			rootGenerator[OutlineStack.UpdateCondition(40735)] = 70;
			rootGenerator[OutlineStack.UpdateCondition(31560)] = 70;
			rootGenerator[OutlineStack.UpdateCondition(40742)] = 71;
			rootGenerator[OutlineStack.UpdateCondition(31563)] = 71;
			rootGenerator[OutlineStack.UpdateCondition(40749)] = 72;
			rootGenerator[OutlineStack.UpdateCondition(31566)] = 72;
			rootGenerator[OutlineStack.UpdateCondition(40756)] = 73;
			rootGenerator[OutlineStack.UpdateCondition(31569)] = 73;
			rootGenerator[OutlineStack.UpdateCondition(40763)] = 74;
			rootGenerator[OutlineStack.UpdateCondition(31572)] = 74;
			rootGenerator[OutlineStack.UpdateCondition(40770)] = 75;
			rootGenerator[OutlineStack.UpdateCondition(31575)] = 75;
			rootGenerator[OutlineStack.UpdateCondition(40777)] = 76;
			rootGenerator[OutlineStack.UpdateCondition(31578)] = 76;
			rootGenerator[OutlineStack.UpdateCondition(40784)] = 77;
			rootGenerator[OutlineStack.UpdateCondition(31581)] = 77;
			rootGenerator[OutlineStack.UpdateCondition(40791)] = 78;
			rootGenerator[OutlineStack.UpdateCondition(31584)] = 78;
			rootGenerator[OutlineStack.UpdateCondition(40798)] = 79;
			rootGenerator[OutlineStack.UpdateCondition(31587)] = 79;
			rootGenerator[OutlineStack.UpdateCondition(40805)] = 80;
			rootGenerator[OutlineStack.UpdateCondition(31590)] = 80;
			rootGenerator[OutlineStack.UpdateCondition(40814)] = 81;
			rootGenerator[OutlineStack.UpdateCondition(31593)] = 81;
			rootGenerator[OutlineStack.UpdateCondition(40821)] = 82;
			rootGenerator[OutlineStack.UpdateCondition(31596)] = 82;
			rootGenerator[OutlineStack.UpdateCondition(40830)] = 83;
			rootGenerator[OutlineStack.UpdateCondition(31599)] = 83;
			rootGenerator[OutlineStack.UpdateCondition(40837)] = 84;
			rootGenerator[OutlineStack.UpdateCondition(31602)] = 84;
			rootGenerator[OutlineStack.UpdateCondition(40844)] = 85;
			rootGenerator[OutlineStack.UpdateCondition(31605)] = 85;
			rootGenerator[OutlineStack.UpdateCondition(40851)] = 86;
			rootGenerator[OutlineStack.UpdateCondition(31608)] = 86;
			rootGenerator[OutlineStack.UpdateCondition(40858)] = 87;
			rootGenerator[OutlineStack.UpdateCondition(31611)] = 87;
			rootGenerator[OutlineStack.UpdateCondition(40865)] = 88;
			rootGenerator[OutlineStack.UpdateCondition(31614)] = 88;
			rootGenerator[OutlineStack.UpdateCondition(40872)] = 89;
			rootGenerator[OutlineStack.UpdateCondition(31617)] = 89;
			rootGenerator[OutlineStack.UpdateCondition(40879)] = 90;
			rootGenerator[OutlineStack.UpdateCondition(31620)] = 90;
			rootGenerator[OutlineStack.UpdateCondition(40886)] = 91;
			rootGenerator[OutlineStack.UpdateCondition(31623)] = 91;
			rootGenerator[OutlineStack.UpdateCondition(40893)] = 92;
			rootGenerator[OutlineStack.UpdateCondition(31642)] = 92;
			rootGenerator[OutlineStack.UpdateCondition(40900)] = 93;
			rootGenerator[OutlineStack.UpdateCondition(31649)] = 93;
			rootGenerator[OutlineStack.UpdateCondition(40907)] = 94;
			// Index 94 closes the opening run. In that run every index from 1 to 94 is written
			// with exactly two arguments, one from each of the two interleaved sequences.
			rootGenerator[OutlineStack.UpdateCondition(31670)] = 94;
			// Index 95 is written with a single key, the string from UpdateCondition(32041). The
			// same argument is written again with 97, 109, 111, 112, 117 and 125. If it yields the
			// same string each time, only the last of these writes, 125, remains once the method
			// ends, and no key then maps to 95.
			rootGenerator[OutlineStack.UpdateCondition(32041)] = 95;
			rootGenerator[OutlineStack.UpdateCondition(40916)] = 96;
			rootGenerator[OutlineStack.UpdateCondition(38015)] = 96;
			rootGenerator[OutlineStack.UpdateCondition(40923)] = 97;
			// Second write for argument 32041, now with 97. It replaces the 95 set a few lines
			// above for that string. Its partner, the string from UpdateCondition(40923), keeps 97
			// unchanged.
			rootGenerator[OutlineStack.UpdateCondition(32041)] = 97;
			rootGenerator[OutlineStack.UpdateCondition(40930)] = 98;
			rootGenerator[OutlineStack.UpdateCondition(32054)] = 98;
			rootGenerator[OutlineStack.UpdateCondition(40937)] = 99;
			rootGenerator[OutlineStack.UpdateCondition(31762)] = 99;
			rootGenerator[OutlineStack.UpdateCondition(40944)] = 100;
			rootGenerator[OutlineStack.UpdateCondition(32083)] = 100;
			rootGenerator[OutlineStack.UpdateCondition(40951)] = 101;
			rootGenerator[OutlineStack.UpdateCondition(32164)] = 101;
			rootGenerator[OutlineStack.UpdateCondition(40958)] = 102;
			rootGenerator[OutlineStack.UpdateCondition(31961)] = 102;
			rootGenerator[OutlineStack.UpdateCondition(40967)] = 103;
			rootGenerator[OutlineStack.UpdateCondition(31974)] = 103;
			rootGenerator[OutlineStack.UpdateCondition(40974)] = 104;
			rootGenerator[OutlineStack.UpdateCondition(32251)] = 104;
			rootGenerator[OutlineStack.UpdateCondition(40983)] = 105;
			rootGenerator[OutlineStack.UpdateCondition(32181)] = 105;
			rootGenerator[OutlineStack.UpdateCondition(40990)] = 106;
			rootGenerator[OutlineStack.UpdateCondition(33275)] = 106;
			rootGenerator[OutlineStack.UpdateCondition(40997)] = 107;
			rootGenerator[OutlineStack.UpdateCondition(31882)] = 107;
			rootGenerator[OutlineStack.UpdateCondition(41004)] = 108;
			rootGenerator[OutlineStack.UpdateCondition(32483)] = 108;
			rootGenerator[OutlineStack.UpdateCondition(41011)] = 109;
			// Argument 32041 again, moving its string from 97 to 109. The string from
			// UpdateCondition(41011) also maps to 109 and is not affected by later writes.
			rootGenerator[OutlineStack.UpdateCondition(32041)] = 109;
			// From 110 to 127 each index is written with only one key, so each of these indices
			// can be reached from at most one string rather than the two seen above.
			rootGenerator[OutlineStack.UpdateCondition(33388)] = 110;
			// Two writes in a row for the same argument: the 111 stored here is replaced by 112 on
			// the very next line, before any other entry is written.
			rootGenerator[OutlineStack.UpdateCondition(32041)] = 111;
			rootGenerator[OutlineStack.UpdateCondition(32041)] = 112;
			// The arguments in this stretch are not in rising order. Nothing in the fill depends
			// on the order of the writes except for repeated keys, where the last write decides
			// the stored index.
			rootGenerator[OutlineStack.UpdateCondition(31526)] = 113;
			rootGenerator[OutlineStack.UpdateCondition(31031)] = 114;
			rootGenerator[OutlineStack.UpdateCondition(31830)] = 115;
			rootGenerator[OutlineStack.UpdateCondition(32108)] = 116;
			// Argument 32041 once more, now with 117. This value is itself replaced further down.
			rootGenerator[OutlineStack.UpdateCondition(32041)] = 117;
			rootGenerator[OutlineStack.UpdateCondition(31948)] = 118;
			rootGenerator[OutlineStack.UpdateCondition(32416)] = 119;
			rootGenerator[OutlineStack.UpdateCondition(32272)] = 120;
			rootGenerator[OutlineStack.UpdateCondition(32636)] = 121;
			rootGenerator[OutlineStack.UpdateCondition(33740)] = 122;
			rootGenerator[OutlineStack.UpdateCondition(31909)] = 123;
			rootGenerator[OutlineStack.UpdateCondition(32561)] = 124;
			// Final write for argument 32041. Once the method finishes, its string holds index
			// 125, and every lookup of that string in rootGenerator returns 125.
			rootGenerator[OutlineStack.UpdateCondition(32041)] = 125;
			rootGenerator[OutlineStack.UpdateCondition(33853)] = 126;
			// Index 127 is the last index of the single-key stretch that starts at 110.
			rootGenerator[OutlineStack.UpdateCondition(33369)] = 127;

			// Indices resume at 129 after 127, so none of the writes in this method store 128.
			// From here the two-keys-per-index pattern returns and continues through 206.
			rootGenerator[OutlineStack.UpdateCondition(41018)] = 129;
			rootGenerator[OutlineStack.UpdateCondition(31691)] = 129;
			rootGenerator[OutlineStack.UpdateCondition(41027)] = 130;
			rootGenerator[OutlineStack.UpdateCondition(31712)] = 130;
			rootGenerator[OutlineStack.UpdateCondition(41036)] = 131;
			rootGenerator[OutlineStack.UpdateCondition(31721)] = 131;
			rootGenerator[OutlineStack.UpdateCondition(41045)] = 132;
			rootGenerator[OutlineStack.UpdateCondition(31790)] = 132;
			rootGenerator[OutlineStack.UpdateCondition(41054)] = 133;
			rootGenerator[OutlineStack.UpdateCondition(31755)] = 133;
			rootGenerator[OutlineStack.UpdateCondition(41063)] = 134;
			rootGenerator[OutlineStack.UpdateCondition(32741)] = 134;
			rootGenerator[OutlineStack.UpdateCondition(41072)] = 135;
			rootGenerator[OutlineStack.UpdateCondition(31775)] = 135;
			rootGenerator[OutlineStack.UpdateCondition(41081)] = 136;
			rootGenerator[OutlineStack.UpdateCondition(32326)] = 136;
			rootGenerator[OutlineStack.UpdateCondition(41090)] = 137;
			rootGenerator[OutlineStack.UpdateCondition(32917)] = 137;
			rootGenerator[OutlineStack.UpdateCondition(41099)] = 138;
			rootGenerator[OutlineStack.UpdateCondition(32434)] = 138;
			rootGenerator[OutlineStack.UpdateCondition(41108)] = 139;
			rootGenerator[OutlineStack.UpdateCondition(31855)] = 139;
			rootGenerator[OutlineStack.UpdateCondition(41117)] = 140;
			rootGenerator[OutlineStack.UpdateCondition(32610)] = 140;
			rootGenerator[OutlineStack.UpdateCondition(41126)] = 141;
			// Second use of argument 31129, whose string was set to 13 near the top. This write
			// changes that string to 141, alongside the string from UpdateCondition(41126), which
			// also maps to 141.
			rootGenerator[OutlineStack.UpdateCondition(31129)] = 141;
			rootGenerator[OutlineStack.UpdateCondition(41135)] = 142;
			rootGenerator[OutlineStack.UpdateCondition(32834)] = 142;
			rootGenerator[OutlineStack.UpdateCondition(41144)] = 143;
			rootGenerator[OutlineStack.UpdateCondition(32283)] = 143;
			rootGenerator[OutlineStack.UpdateCondition(41153)] = 144;
			rootGenerator[OutlineStack.UpdateCondition(32760)] = 144;
			rootGenerator[OutlineStack.UpdateCondition(41162)] = 145;
			rootGenerator[OutlineStack.UpdateCondition(32677)] = 145;
			rootGenerator[OutlineStack.UpdateCondition(41171)] = 146;
			rootGenerator[OutlineStack.UpdateCondition(32811)] = 146;
			rootGenerator[OutlineStack.UpdateCondition(41180)] = 147;
			rootGenerator[OutlineStack.UpdateCondition(32890)] = 147;
			rootGenerator[OutlineStack.UpdateCondition(41189)] = 148;
			rootGenerator[OutlineStack.UpdateCondition(32240)] = 148;
			rootGenerator[OutlineStack.UpdateCondition(41198)] = 149;
			rootGenerator[OutlineStack.UpdateCondition(32631)] = 149;
			rootGenerator[OutlineStack.UpdateCondition(41207)] = 150;
			rootGenerator[OutlineStack.UpdateCondition(32022)] = 150;
			rootGenerator[OutlineStack.UpdateCondition(41216)] = 151;
			rootGenerator[OutlineStack.UpdateCondition(31993)] = 151;
			rootGenerator[OutlineStack.UpdateCondition(41225)] = 152;
			rootGenerator[OutlineStack.UpdateCondition(32352)] = 152;
			rootGenerator[OutlineStack.UpdateCondition(41234)] = 153;
			rootGenerator[OutlineStack.UpdateCondition(32587)] = 153;
			rootGenerator[OutlineStack.UpdateCondition(41243)] = 154;
			rootGenerator[OutlineStack.UpdateCondition(32488)] = 154;
			rootGenerator[OutlineStack.UpdateCondition(41252)] = 155;
			rootGenerator[OutlineStack.UpdateCondition(32135)] = 155;
			rootGenerator[OutlineStack.UpdateCondition(41261)] = 156;
			rootGenerator[OutlineStack.UpdateCondition(32707)] = 156;
			rootGenerator[OutlineStack.UpdateCondition(41270)] = 157;
			rootGenerator[OutlineStack.UpdateCondition(32662)] = 157;
			rootGenerator[OutlineStack.UpdateCondition(41279)] = 158;
			rootGenerator[OutlineStack.UpdateCondition(32784)] = 158;
			rootGenerator[OutlineStack.UpdateCondition(41288)] = 159;
			rootGenerator[OutlineStack.UpdateCondition(32204)] = 159;
			rootGenerator[OutlineStack.UpdateCondition(41297)] = 160;
			rootGenerator[OutlineStack.UpdateCondition(32991)] = 160;

			// The blank line above separates nothing in the state, since the same dictionary keeps
			// filling. This run pairs two arguments per index for every index from 161 to 206.
			rootGenerator[OutlineStack.UpdateCondition(41315)] = 161;
			rootGenerator[OutlineStack.UpdateCondition(32949)] = 161;
			rootGenerator[OutlineStack.UpdateCondition(41324)] = 162;
			rootGenerator[OutlineStack.UpdateCondition(33015)] = 162;
			rootGenerator[OutlineStack.UpdateCondition(41333)] = 163;
			rootGenerator[OutlineStack.UpdateCondition(32972)] = 163;
			rootGenerator[OutlineStack.UpdateCondition(41342)] = 164;
			rootGenerator[OutlineStack.UpdateCondition(33004)] = 164;
			rootGenerator[OutlineStack.UpdateCondition(41351)] = 165;
			rootGenerator[OutlineStack.UpdateCondition(32429)] = 165;
			rootGenerator[OutlineStack.UpdateCondition(41360)] = 166;
			rootGenerator[OutlineStack.UpdateCondition(33028)] = 166;
			rootGenerator[OutlineStack.UpdateCondition(41369)] = 167;
			rootGenerator[OutlineStack.UpdateCondition(33100)] = 167;
			rootGenerator[OutlineStack.UpdateCondition(41378)] = 168;
			rootGenerator[OutlineStack.UpdateCondition(33045)] = 168;
			rootGenerator[OutlineStack.UpdateCondition(41387)] = 169;
			rootGenerator[OutlineStack.UpdateCondition(33058)] = 169;
			rootGenerator[OutlineStack.UpdateCondition(41396)] = 170;
			rootGenerator[OutlineStack.UpdateCondition(33081)] = 170;
			rootGenerator[OutlineStack.UpdateCondition(41405)] = 171;
			rootGenerator[OutlineStack.UpdateCondition(33168)] = 171;
			rootGenerator[OutlineStack.UpdateCondition(41414)] = 172;
			rootGenerator[OutlineStack.UpdateCondition(33113)] = 172;
			rootGenerator[OutlineStack.UpdateCondition(41423)] = 173;
			rootGenerator[OutlineStack.UpdateCondition(33126)] = 173;
			rootGenerator[OutlineStack.UpdateCondition(41432)] = 174;
			rootGenerator[OutlineStack.UpdateCondition(33149)] = 174;
			rootGenerator[OutlineStack.UpdateCondition(41441)] = 175;
			rootGenerator[OutlineStack.UpdateCondition(32655)] = 175;
			rootGenerator[OutlineStack.UpdateCondition(41450)] = 176;
			rootGenerator[OutlineStack.UpdateCondition(33181)] = 176;
			rootGenerator[OutlineStack.UpdateCondition(41459)] = 177;
			rootGenerator[OutlineStack.UpdateCondition(33249)] = 177;
			rootGenerator[OutlineStack.UpdateCondition(41468)] = 178;
			rootGenerator[OutlineStack.UpdateCondition(33194)] = 178;
			rootGenerator[OutlineStack.UpdateCondition(41477)] = 179;
			rootGenerator[OutlineStack.UpdateCondition(33207)] = 179;
			rootGenerator[OutlineStack.UpdateCondition(41486)] = 180;
			rootGenerator[OutlineStack.UpdateCondition(33262)] = 180;
			rootGenerator[OutlineStack.UpdateCondition(41495)] = 181;
			rootGenerator[OutlineStack.UpdateCondition(33230)] = 181;
			rootGenerator[OutlineStack.UpdateCondition(41504)] = 182;
			rootGenerator[OutlineStack.UpdateCondition(32873)] = 182;
			rootGenerator[OutlineStack.UpdateCondition(41513)] = 183;
			rootGenerator[OutlineStack.UpdateCondition(32470)] = 183;
			rootGenerator[OutlineStack.UpdateCondition(41522)] = 184;
			rootGenerator[OutlineStack.UpdateCondition(33343)] = 184;
			rootGenerator[OutlineStack.UpdateCondition(41531)] = 185;
			rootGenerator[OutlineStack.UpdateCondition(33288)] = 185;
			rootGenerator[OutlineStack.UpdateCondition(41540)] = 186;
			rootGenerator[OutlineStack.UpdateCondition(33301)] = 186;
			rootGenerator[OutlineStack.UpdateCondition(41549)] = 187;
			rootGenerator[OutlineStack.UpdateCondition(33324)] = 187;
			rootGenerator[OutlineStack.UpdateCondition(41558)] = 188;
			rootGenerator[OutlineStack.UpdateCondition(33356)] = 188;
			rootGenerator[OutlineStack.UpdateCondition(41567)] = 189;
			rootGenerator[OutlineStack.UpdateCondition(32696)] = 189;
			rootGenerator[OutlineStack.UpdateCondition(41576)] = 190;
			rootGenerator[OutlineStack.UpdateCondition(32566)] = 190;
			rootGenerator[OutlineStack.UpdateCondition(41585)] = 191;
			rootGenerator[OutlineStack.UpdateCondition(33456)] = 191;
			rootGenerator[OutlineStack.UpdateCondition(41594)] = 192;
			rootGenerator[OutlineStack.UpdateCondition(33401)] = 192;
			rootGenerator[OutlineStack.UpdateCondition(41603)] = 193;
			rootGenerator[OutlineStack.UpdateCondition(33414)] = 193;
			rootGenerator[OutlineStack.UpdateCondition(41612)] = 194;
			rootGenerator[OutlineStack.UpdateCondition(33480)] = 194;
			rootGenerator[OutlineStack.UpdateCondition(41621)] = 195;
			rootGenerator[OutlineStack.UpdateCondition(33437)] = 195;
			rootGenerator[OutlineStack.UpdateCondition(41630)] = 196;
			rootGenerator[OutlineStack.UpdateCondition(33469)] = 196;
			rootGenerator[OutlineStack.UpdateCondition(41639)] = 197;
			rootGenerator[OutlineStack.UpdateCondition(32513)] = 197;
			rootGenerator[OutlineStack.UpdateCondition(41648)] = 198;
			rootGenerator[OutlineStack.UpdateCondition(33493)] = 198;
			rootGenerator[OutlineStack.UpdateCondition(41657)] = 199;
			rootGenerator[OutlineStack.UpdateCondition(33565)] = 199;
			rootGenerator[OutlineStack.UpdateCondition(41666)] = 200;
			rootGenerator[OutlineStack.UpdateCondition(33510)] = 200;
			rootGenerator[OutlineStack.UpdateCondition(41675)] = 201;
			rootGenerator[OutlineStack.UpdateCondition(33523)] = 201;
			rootGenerator[OutlineStack.UpdateCondition(41684)] = 202;
			rootGenerator[OutlineStack.UpdateCondition(33546)] = 202;
			rootGenerator[OutlineStack.UpdateCondition(41693)] = 203;
			rootGenerator[OutlineStack.UpdateCondition(33633)] = 203;
			rootGenerator[OutlineStack.UpdateCondition(41702)] = 204;
			rootGenerator[OutlineStack.UpdateCondition(33578)] = 204;
			rootGenerator[OutlineStack.UpdateCondition(41711)] = 205;
			rootGenerator[OutlineStack.UpdateCondition(33591)] = 205;
			rootGenerator[OutlineStack.UpdateCondition(41720)] = 206;
			// Index 206 is the last pair of the run that began at 161, and every index in that run
			// received two writes.
			rootGenerator[OutlineStack.UpdateCondition(33614)] = 206;

			// Index 207 has a single key with no paired argument, unlike its neighbours. The pairs
			// pick up again at 208 and run through 214.
			rootGenerator[OutlineStack.UpdateCondition(32866)] = 207;
			rootGenerator[OutlineStack.UpdateCondition(41729)] = 208;
			rootGenerator[OutlineStack.UpdateCondition(33646)] = 208;
			rootGenerator[OutlineStack.UpdateCondition(41738)] = 209;
			rootGenerator[OutlineStack.UpdateCondition(33714)] = 209;
			rootGenerator[OutlineStack.UpdateCondition(41747)] = 210;
			rootGenerator[OutlineStack.UpdateCondition(33659)] = 210;
			rootGenerator[OutlineStack.UpdateCondition(41756)] = 211;
			rootGenerator[OutlineStack.UpdateCondition(33672)] = 211;
			rootGenerator[OutlineStack.UpdateCondition(41765)] = 212;
			rootGenerator[OutlineStack.UpdateCondition(33727)] = 212;
			rootGenerator[OutlineStack.UpdateCondition(41774)] = 213;
			rootGenerator[OutlineStack.UpdateCondition(33695)] = 213;
			rootGenerator[OutlineStack.UpdateCondition(41783)] = 214;
			// Index 214 ends this short run of pairs. Each index from 208 to 214 is written with
			// two keys.
			rootGenerator[OutlineStack.UpdateCondition(32728)] = 214;

			// Pairs continue in the same form for every index from 215 to 221, each written with
			// one argument from each sequence.
			rootGenerator[OutlineStack.UpdateCondition(41792)] = 215;
			rootGenerator[OutlineStack.UpdateCondition(32548)] = 215;
			rootGenerator[OutlineStack.UpdateCondition(41801)] = 216;
			rootGenerator[OutlineStack.UpdateCondition(33808)] = 216;
			rootGenerator[OutlineStack.UpdateCondition(41810)] = 217;
			rootGenerator[OutlineStack.UpdateCondition(33753)] = 217;
			rootGenerator[OutlineStack.UpdateCondition(41819)] = 218;
			rootGenerator[OutlineStack.UpdateCondition(33766)] = 218;
			rootGenerator[OutlineStack.UpdateCondition(41828)] = 219;
			rootGenerator[OutlineStack.UpdateCondition(33789)] = 219;
			rootGenerator[OutlineStack.UpdateCondition(41837)] = 220;
			rootGenerator[OutlineStack.UpdateCondition(33821)] = 220;
			rootGenerator[OutlineStack.UpdateCondition(41846)] = 221;
			// Index 221 is the last index written with two keys. Both its strings map to 221.
			rootGenerator[OutlineStack.UpdateCondition(32773)] = 221;

			// The final entry, index 222, again has a single key. It is the highest index stored,
			// so every value this method places in rootGenerator falls between 0 and 222.
			rootGenerator[OutlineStack.UpdateCondition(33834)] = 222;
		}
	}
}
