/*
 * Builds two lookup tables and exposes a stored array of OtfEncodingRecordTable through an
 * overridden property. Each table maps strings, produced by AddinLayout.EditConnection from
 * integer arguments, to consecutive integer positions. SelectConnection fills idInitialized and
 * CheckSelection fills namesPosition; both walk the same arguments in the same order and write
 * positions 0 through 222, so the two tables match whenever EditConnection gives the same string
 * for the same argument. Each method assigns a new dictionary to its field, so code reading that
 * field sees a full table only after the matching method has run, and a second run rebuilds the
 * table. Entries are written through the indexer, which overwrites instead of throwing, so a
 * repeated key keeps the position of its last assignment. DeleteQueue returns the nameAvailable
 * array itself rather than a copy.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class SelectionInvoker : DialogManager
	{
		/// <summary>
		/// Fills idInitialized by pairing each string from AddinLayout.EditConnection with an
		/// explicit position, 0 for the first assignment and 222 for the last. Positions are
		/// written out rather than counted, so removing an assignment leaves a gap instead of
		/// shifting the rest. An edit made here but not in CheckSelection makes the two tables
		/// differ.
		/// </summary>
		private static void SelectConnection()
		{
			// The field gets a fresh dictionary before any entry is added, so nothing from an
			// earlier run survives. A reader that captured the old reference keeps the old table,
			// and a reader that fetches the field while this method is running sees only the
			// entries added so far. The default string comparer is used, so keys match on exact,
			// case-sensitive content.
			idInitialized = new Dictionary<string, int>();
			// Indexer assignment adds the key or replaces the value of an existing key, and unlike
			// Add it never throws on a duplicate. A null key here would throw
			// ArgumentNullException and leave the table partly filled.
			idInitialized[AddinLayout.EditConnection(30922)] = 0;
			// The argument 31129 is passed again for position 140. If EditConnection returns the
			// same string both times, that later assignment replaces this 13, and a lookup of the
			// key yields 140.
			idInitialized[AddinLayout.EditConnection(30933)] = 1;
			idInitialized[AddinLayout.EditConnection(30946)] = 2;
			idInitialized[AddinLayout.EditConnection(30963)] = 3;
			idInitialized[AddinLayout.EditConnection(30984)] = 4;
			idInitialized[AddinLayout.EditConnection(30997)] = 5;
			idInitialized[AddinLayout.EditConnection(31012)] = 6;
			idInitialized[AddinLayout.EditConnection(31807)] = 7;
			idInitialized[AddinLayout.EditConnection(31052)] = 8;
			idInitialized[AddinLayout.EditConnection(31071)] = 9;
			idInitialized[AddinLayout.EditConnection(31092)] = 10;
			idInitialized[AddinLayout.EditConnection(31109)] = 11;
			idInitialized[AddinLayout.EditConnection(31118)] = 12;
			idInitialized[AddinLayout.EditConnection(31129)] = 13;
			idInitialized[AddinLayout.EditConnection(31142)] = 14;
			idInitialized[AddinLayout.EditConnection(31155)] = 15;
			idInitialized[AddinLayout.EditConnection(31166)] = 16;
			idInitialized[AddinLayout.EditConnection(31175)] = 17;
			idInitialized[AddinLayout.EditConnection(31182)] = 18;
			idInitialized[AddinLayout.EditConnection(31189)] = 19;
			idInitialized[AddinLayout.EditConnection(31200)] = 20;
			idInitialized[AddinLayout.EditConnection(31209)] = 21;
			idInitialized[AddinLayout.EditConnection(31218)] = 22;
			idInitialized[AddinLayout.EditConnection(31225)] = 23;
			idInitialized[AddinLayout.EditConnection(31236)] = 24;
			idInitialized[AddinLayout.EditConnection(31247)] = 25;
			idInitialized[AddinLayout.EditConnection(31256)] = 26;
			idInitialized[AddinLayout.EditConnection(31267)] = 27;
			idInitialized[AddinLayout.EditConnection(31286)] = 28;
			idInitialized[AddinLayout.EditConnection(31295)] = 29;
			idInitialized[AddinLayout.EditConnection(31306)] = 30;
			idInitialized[AddinLayout.EditConnection(31321)] = 31;
			idInitialized[AddinLayout.EditConnection(31338)] = 32;
			idInitialized[AddinLayout.EditConnection(31343)] = 33;
			idInitialized[AddinLayout.EditConnection(31346)] = 34;
			idInitialized[AddinLayout.EditConnection(31349)] = 35;
			idInitialized[AddinLayout.EditConnection(31352)] = 36;
			idInitialized[AddinLayout.EditConnection(31355)] = 37;
			idInitialized[AddinLayout.EditConnection(31358)] = 38;
			idInitialized[AddinLayout.EditConnection(31361)] = 39;
			// The arguments mostly rise from 30922 toward 33853, but this one and the one for
			// position 54 are small values set among them. The position still follows the order of
			// the assignments: 40 here.
			idInitialized[AddinLayout.EditConnection(166)] = 40;
			idInitialized[AddinLayout.EditConnection(31364)] = 41;
			idInitialized[AddinLayout.EditConnection(31367)] = 42;
			idInitialized[AddinLayout.EditConnection(31370)] = 43;
			idInitialized[AddinLayout.EditConnection(31373)] = 44;
			idInitialized[AddinLayout.EditConnection(31376)] = 45;
			idInitialized[AddinLayout.EditConnection(31379)] = 46;
			idInitialized[AddinLayout.EditConnection(31382)] = 47;
			idInitialized[AddinLayout.EditConnection(31385)] = 48;
			idInitialized[AddinLayout.EditConnection(31388)] = 49;
			idInitialized[AddinLayout.EditConnection(31391)] = 50;
			idInitialized[AddinLayout.EditConnection(31394)] = 51;
			idInitialized[AddinLayout.EditConnection(31397)] = 52;
			idInitialized[AddinLayout.EditConnection(31400)] = 53;
			idInitialized[AddinLayout.EditConnection(163)] = 54;
			idInitialized[AddinLayout.EditConnection(31403)] = 55;
			idInitialized[AddinLayout.EditConnection(31406)] = 56;
			idInitialized[AddinLayout.EditConnection(31409)] = 57;
			idInitialized[AddinLayout.EditConnection(31412)] = 58;
			idInitialized[AddinLayout.EditConnection(31415)] = 59;
			idInitialized[AddinLayout.EditConnection(31438)] = 60;
			idInitialized[AddinLayout.EditConnection(31457)] = 61;
			idInitialized[AddinLayout.EditConnection(31482)] = 62;
			idInitialized[AddinLayout.EditConnection(31505)] = 63;
			idInitialized[AddinLayout.EditConnection(32229)] = 64;
			idInitialized[AddinLayout.EditConnection(31545)] = 65;
			idInitialized[AddinLayout.EditConnection(31548)] = 66;
			idInitialized[AddinLayout.EditConnection(31551)] = 67;
			idInitialized[AddinLayout.EditConnection(31554)] = 68;
			idInitialized[AddinLayout.EditConnection(31557)] = 69;
			idInitialized[AddinLayout.EditConnection(31560)] = 70;
			idInitialized[AddinLayout.EditConnection(31563)] = 71;
			idInitialized[AddinLayout.EditConnection(31566)] = 72;
			idInitialized[AddinLayout.EditConnection(31569)] = 73;
			idInitialized[AddinLayout.EditConnection(31572)] = 74;
			idInitialized[AddinLayout.EditConnection(31575)] = 75;
			idInitialized[AddinLayout.EditConnection(31578)] = 76;
			idInitialized[AddinLayout.EditConnection(31581)] = 77;
			idInitialized[AddinLayout.EditConnection(31584)] = 78;
			idInitialized[AddinLayout.EditConnection(31587)] = 79;
			idInitialized[AddinLayout.EditConnection(31590)] = 80;
			idInitialized[AddinLayout.EditConnection(31593)] = 81;
			idInitialized[AddinLayout.EditConnection(31596)] = 82;
			idInitialized[AddinLayout.EditConnection(31599)] = 83;
			idInitialized[AddinLayout.EditConnection(31602)] = 84;
			idInitialized[AddinLayout.EditConnection(31605)] = 85;
			idInitialized[AddinLayout.EditConnection(31608)] = 86;
			idInitialized[AddinLayout.EditConnection(31611)] = 87;
			idInitialized[AddinLayout.EditConnection(31614)] = 88;
			idInitialized[AddinLayout.EditConnection(31617)] = 89;
			idInitialized[AddinLayout.EditConnection(31620)] = 90;
			idInitialized[AddinLayout.EditConnection(31623)] = 91;
			idInitialized[AddinLayout.EditConnection(31642)] = 92;
			idInitialized[AddinLayout.EditConnection(31649)] = 93;
			idInitialized[AddinLayout.EditConnection(31670)] = 94;
			// The argument 32041 is passed for positions 95, 97, 109, 111, 112, 117 and 125. If
			// EditConnection repeats its result, each of those assignments overwrites the one
			// before, so a lookup returns 125 and none of the six earlier positions can be found
			// through this key.
			idInitialized[AddinLayout.EditConnection(32041)] = 95;
			// The argument 38015 lies outside the range of its neighbours and takes position 96
			// under a key of its own. The later overwrite of the 32041 key at 97 therefore leaves
			// this entry untouched.
			idInitialized[AddinLayout.EditConnection(38015)] = 96;
			idInitialized[AddinLayout.EditConnection(32041)] = 97;
			idInitialized[AddinLayout.EditConnection(32054)] = 98;
			idInitialized[AddinLayout.EditConnection(31762)] = 99;
			idInitialized[AddinLayout.EditConnection(32083)] = 100;
			idInitialized[AddinLayout.EditConnection(32164)] = 101;
			idInitialized[AddinLayout.EditConnection(31961)] = 102;
			idInitialized[AddinLayout.EditConnection(31974)] = 103;
			idInitialized[AddinLayout.EditConnection(32251)] = 104;
			idInitialized[AddinLayout.EditConnection(32181)] = 105;
			idInitialized[AddinLayout.EditConnection(33275)] = 106;
			idInitialized[AddinLayout.EditConnection(31882)] = 107;
			idInitialized[AddinLayout.EditConnection(32483)] = 108;
			idInitialized[AddinLayout.EditConnection(32041)] = 109;
			idInitialized[AddinLayout.EditConnection(33388)] = 110;
			idInitialized[AddinLayout.EditConnection(32041)] = 111;
			idInitialized[AddinLayout.EditConnection(32041)] = 112;
			idInitialized[AddinLayout.EditConnection(31526)] = 113;
			idInitialized[AddinLayout.EditConnection(31031)] = 114;
			idInitialized[AddinLayout.EditConnection(31830)] = 115;
			idInitialized[AddinLayout.EditConnection(32108)] = 116;
			idInitialized[AddinLayout.EditConnection(32041)] = 117;
			idInitialized[AddinLayout.EditConnection(31948)] = 118;
			idInitialized[AddinLayout.EditConnection(32416)] = 119;
			idInitialized[AddinLayout.EditConnection(32272)] = 120;
			idInitialized[AddinLayout.EditConnection(32636)] = 121;
			idInitialized[AddinLayout.EditConnection(33740)] = 122;
			idInitialized[AddinLayout.EditConnection(31909)] = 123;
			idInitialized[AddinLayout.EditConnection(32561)] = 124;
			// This is the last write for the 32041 argument in this method. If EditConnection
			// repeats its result, 125 is the value a lookup returns for that key.
			idInitialized[AddinLayout.EditConnection(32041)] = 125;
			idInitialized[AddinLayout.EditConnection(33853)] = 126;
			idInitialized[AddinLayout.EditConnection(33369)] = 127;
			idInitialized[AddinLayout.EditConnection(31691)] = 128;
			idInitialized[AddinLayout.EditConnection(31712)] = 129;
			idInitialized[AddinLayout.EditConnection(31721)] = 130;
			idInitialized[AddinLayout.EditConnection(31790)] = 131;
			idInitialized[AddinLayout.EditConnection(31755)] = 132;
			idInitialized[AddinLayout.EditConnection(32741)] = 133;
			idInitialized[AddinLayout.EditConnection(31775)] = 134;
			idInitialized[AddinLayout.EditConnection(32326)] = 135;
			idInitialized[AddinLayout.EditConnection(32917)] = 136;
			idInitialized[AddinLayout.EditConnection(32434)] = 137;
			idInitialized[AddinLayout.EditConnection(31855)] = 138;
			idInitialized[AddinLayout.EditConnection(32610)] = 139;
			// This is the second use of 31129. Under a repeatable EditConnection result it
			// replaces the 13 written earlier, so position 13 has no key pointing to it.
			idInitialized[AddinLayout.EditConnection(31129)] = 140;
			idInitialized[AddinLayout.EditConnection(32834)] = 141;
			idInitialized[AddinLayout.EditConnection(32283)] = 142;
			idInitialized[AddinLayout.EditConnection(32760)] = 143;
			idInitialized[AddinLayout.EditConnection(32677)] = 144;
			idInitialized[AddinLayout.EditConnection(32811)] = 145;
			idInitialized[AddinLayout.EditConnection(32890)] = 146;
			idInitialized[AddinLayout.EditConnection(32240)] = 147;
			idInitialized[AddinLayout.EditConnection(32631)] = 148;
			idInitialized[AddinLayout.EditConnection(32022)] = 149;
			idInitialized[AddinLayout.EditConnection(31993)] = 150;
			idInitialized[AddinLayout.EditConnection(32352)] = 151;
			idInitialized[AddinLayout.EditConnection(32587)] = 152;
			idInitialized[AddinLayout.EditConnection(32488)] = 153;
			idInitialized[AddinLayout.EditConnection(32135)] = 154;
			idInitialized[AddinLayout.EditConnection(32707)] = 155;
			idInitialized[AddinLayout.EditConnection(32662)] = 156;
			idInitialized[AddinLayout.EditConnection(32784)] = 157;
			idInitialized[AddinLayout.EditConnection(32204)] = 158;
			idInitialized[AddinLayout.EditConnection(32991)] = 159;
			idInitialized[AddinLayout.EditConnection(32936)] = 160;
			idInitialized[AddinLayout.EditConnection(32949)] = 161;
			idInitialized[AddinLayout.EditConnection(33015)] = 162;
			idInitialized[AddinLayout.EditConnection(32972)] = 163;
			idInitialized[AddinLayout.EditConnection(33004)] = 164;
			idInitialized[AddinLayout.EditConnection(32429)] = 165;
			idInitialized[AddinLayout.EditConnection(33028)] = 166;
			idInitialized[AddinLayout.EditConnection(33100)] = 167;
			idInitialized[AddinLayout.EditConnection(33045)] = 168;
			idInitialized[AddinLayout.EditConnection(33058)] = 169;
			idInitialized[AddinLayout.EditConnection(33081)] = 170;
			idInitialized[AddinLayout.EditConnection(33168)] = 171;
			idInitialized[AddinLayout.EditConnection(33113)] = 172;
			idInitialized[AddinLayout.EditConnection(33126)] = 173;
			idInitialized[AddinLayout.EditConnection(33149)] = 174;
			idInitialized[AddinLayout.EditConnection(32655)] = 175;
			idInitialized[AddinLayout.EditConnection(33181)] = 176;
			idInitialized[AddinLayout.EditConnection(33249)] = 177;
			idInitialized[AddinLayout.EditConnection(33194)] = 178;
			idInitialized[AddinLayout.EditConnection(33207)] = 179;
			idInitialized[AddinLayout.EditConnection(33262)] = 180;
			idInitialized[AddinLayout.EditConnection(33230)] = 181;
			idInitialized[AddinLayout.EditConnection(32873)] = 182;
			idInitialized[AddinLayout.EditConnection(32470)] = 183;
			idInitialized[AddinLayout.EditConnection(33343)] = 184;
			idInitialized[AddinLayout.EditConnection(33288)] = 185;
			idInitialized[AddinLayout.EditConnection(33301)] = 186;
			idInitialized[AddinLayout.EditConnection(33324)] = 187;
			idInitialized[AddinLayout.EditConnection(33356)] = 188;
			idInitialized[AddinLayout.EditConnection(32696)] = 189;
			idInitialized[AddinLayout.EditConnection(32566)] = 190;
			idInitialized[AddinLayout.EditConnection(33456)] = 191;
			idInitialized[AddinLayout.EditConnection(33401)] = 192;
			idInitialized[AddinLayout.EditConnection(33414)] = 193;
			idInitialized[AddinLayout.EditConnection(33480)] = 194;
			idInitialized[AddinLayout.EditConnection(33437)] = 195;
			idInitialized[AddinLayout.EditConnection(33469)] = 196;
			idInitialized[AddinLayout.EditConnection(32513)] = 197;
			idInitialized[AddinLayout.EditConnection(33493)] = 198;
			idInitialized[AddinLayout.EditConnection(33565)] = 199;
			idInitialized[AddinLayout.EditConnection(33510)] = 200;
			idInitialized[AddinLayout.EditConnection(33523)] = 201;
			idInitialized[AddinLayout.EditConnection(33546)] = 202;
			idInitialized[AddinLayout.EditConnection(33633)] = 203;
			idInitialized[AddinLayout.EditConnection(33578)] = 204;
			idInitialized[AddinLayout.EditConnection(33591)] = 205;
			idInitialized[AddinLayout.EditConnection(33614)] = 206;
			idInitialized[AddinLayout.EditConnection(32866)] = 207;
			idInitialized[AddinLayout.EditConnection(33646)] = 208;
			idInitialized[AddinLayout.EditConnection(33714)] = 209;
			idInitialized[AddinLayout.EditConnection(33659)] = 210;
			idInitialized[AddinLayout.EditConnection(33672)] = 211;
			idInitialized[AddinLayout.EditConnection(33727)] = 212;
			idInitialized[AddinLayout.EditConnection(33695)] = 213;
			idInitialized[AddinLayout.EditConnection(32728)] = 214;
			idInitialized[AddinLayout.EditConnection(32548)] = 215;
			idInitialized[AddinLayout.EditConnection(33808)] = 216;
			idInitialized[AddinLayout.EditConnection(33753)] = 217;
			idInitialized[AddinLayout.EditConnection(33766)] = 218;
			idInitialized[AddinLayout.EditConnection(33789)] = 219;
			idInitialized[AddinLayout.EditConnection(33821)] = 220;
			idInitialized[AddinLayout.EditConnection(32773)] = 221;
			// The final entry, at position 222, ends 223 assignments. When keys repeat, Count is
			// smaller than that. With only the 32041 and 31129 repeats collapsing, Count is 223 −
			// 6 − 1 = 216, so Count does not tell how far the positions reach.
			idInitialized[AddinLayout.EditConnection(33834)] = 222;
		}

		/// <summary>
		/// Builds namesPosition from the same arguments and positions as SelectConnection, one
		/// assignment for one assignment. The same overwrites therefore apply here: 31129 ends at
		/// 140 and 32041 at 125 when EditConnection repeats its result. Because the two methods
		/// write separate dictionaries, rebuilding one leaves the other as it was.
		/// </summary>
		private static void CheckSelection()
		{
			// Assigning a new instance rather than clearing the old one means a holder of the
			// previous namesPosition reference is not affected by this rebuild. While the method
			// runs, the field already points at the new, partly filled table.
			namesPosition = new Dictionary<string, int>();
			// Positions count up from 0 in step with the assignments. A key's value therefore
			// gives its place in this sequence, unless a later assignment of the same key has
			// replaced it.
			namesPosition[AddinLayout.EditConnection(30922)] = 0;
			namesPosition[AddinLayout.EditConnection(30933)] = 1;
			namesPosition[AddinLayout.EditConnection(30946)] = 2;
			namesPosition[AddinLayout.EditConnection(30963)] = 3;
			namesPosition[AddinLayout.EditConnection(30984)] = 4;
			namesPosition[AddinLayout.EditConnection(30997)] = 5;
			namesPosition[AddinLayout.EditConnection(31012)] = 6;
			namesPosition[AddinLayout.EditConnection(31807)] = 7;
			namesPosition[AddinLayout.EditConnection(31052)] = 8;
			namesPosition[AddinLayout.EditConnection(31071)] = 9;
			namesPosition[AddinLayout.EditConnection(31092)] = 10;
			namesPosition[AddinLayout.EditConnection(31109)] = 11;
			namesPosition[AddinLayout.EditConnection(31118)] = 12;
			// The first write of the 31129 key is later replaced by 140, as in idInitialized.
			namesPosition[AddinLayout.EditConnection(31129)] = 13;
			namesPosition[AddinLayout.EditConnection(31142)] = 14;
			namesPosition[AddinLayout.EditConnection(31155)] = 15;
			namesPosition[AddinLayout.EditConnection(31166)] = 16;
			namesPosition[AddinLayout.EditConnection(31175)] = 17;
			namesPosition[AddinLayout.EditConnection(31182)] = 18;
			namesPosition[AddinLayout.EditConnection(31189)] = 19;
			namesPosition[AddinLayout.EditConnection(31200)] = 20;
			namesPosition[AddinLayout.EditConnection(31209)] = 21;
			namesPosition[AddinLayout.EditConnection(31218)] = 22;
			namesPosition[AddinLayout.EditConnection(31225)] = 23;
			namesPosition[AddinLayout.EditConnection(31236)] = 24;
			namesPosition[AddinLayout.EditConnection(31247)] = 25;
			namesPosition[AddinLayout.EditConnection(31256)] = 26;
			namesPosition[AddinLayout.EditConnection(31267)] = 27;
			namesPosition[AddinLayout.EditConnection(31286)] = 28;
			namesPosition[AddinLayout.EditConnection(31295)] = 29;
			namesPosition[AddinLayout.EditConnection(31306)] = 30;
			namesPosition[AddinLayout.EditConnection(31321)] = 31;
			namesPosition[AddinLayout.EditConnection(31338)] = 32;
			namesPosition[AddinLayout.EditConnection(31343)] = 33;
			namesPosition[AddinLayout.EditConnection(31346)] = 34;
			namesPosition[AddinLayout.EditConnection(31349)] = 35;
			namesPosition[AddinLayout.EditConnection(31352)] = 36;
			namesPosition[AddinLayout.EditConnection(31355)] = 37;
			namesPosition[AddinLayout.EditConnection(31358)] = 38;
			namesPosition[AddinLayout.EditConnection(31361)] = 39;
			// The small argument 166 fits into the sequence at position 40 like any other; only
			// the written position decides the stored value.
			namesPosition[AddinLayout.EditConnection(166)] = 40;
			namesPosition[AddinLayout.EditConnection(31364)] = 41;
			namesPosition[AddinLayout.EditConnection(31367)] = 42;
			namesPosition[AddinLayout.EditConnection(31370)] = 43;
			namesPosition[AddinLayout.EditConnection(31373)] = 44;
			namesPosition[AddinLayout.EditConnection(31376)] = 45;
			namesPosition[AddinLayout.EditConnection(31379)] = 46;
			namesPosition[AddinLayout.EditConnection(31382)] = 47;
			namesPosition[AddinLayout.EditConnection(31385)] = 48;
			namesPosition[AddinLayout.EditConnection(31388)] = 49;
			namesPosition[AddinLayout.EditConnection(31391)] = 50;
			namesPosition[AddinLayout.EditConnection(31394)] = 51;
			namesPosition[AddinLayout.EditConnection(31397)] = 52;
			namesPosition[AddinLayout.EditConnection(31400)] = 53;
			namesPosition[AddinLayout.EditConnection(163)] = 54;
			namesPosition[AddinLayout.EditConnection(31403)] = 55;
			namesPosition[AddinLayout.EditConnection(31406)] = 56;
			namesPosition[AddinLayout.EditConnection(31409)] = 57;
			namesPosition[AddinLayout.EditConnection(31412)] = 58;
			namesPosition[AddinLayout.EditConnection(31415)] = 59;
			namesPosition[AddinLayout.EditConnection(31438)] = 60;
			namesPosition[AddinLayout.EditConnection(31457)] = 61;
			namesPosition[AddinLayout.EditConnection(31482)] = 62;
			namesPosition[AddinLayout.EditConnection(31505)] = 63;
			namesPosition[AddinLayout.EditConnection(32229)] = 64;
			namesPosition[AddinLayout.EditConnection(31545)] = 65;
			namesPosition[AddinLayout.EditConnection(31548)] = 66;
			namesPosition[AddinLayout.EditConnection(31551)] = 67;
			namesPosition[AddinLayout.EditConnection(31554)] = 68;
			namesPosition[AddinLayout.EditConnection(31557)] = 69;
			namesPosition[AddinLayout.EditConnection(31560)] = 70;
			namesPosition[AddinLayout.EditConnection(31563)] = 71;
			namesPosition[AddinLayout.EditConnection(31566)] = 72;
			namesPosition[AddinLayout.EditConnection(31569)] = 73;
			namesPosition[AddinLayout.EditConnection(31572)] = 74;
			namesPosition[AddinLayout.EditConnection(31575)] = 75;
			namesPosition[AddinLayout.EditConnection(31578)] = 76;
			namesPosition[AddinLayout.EditConnection(31581)] = 77;
			namesPosition[AddinLayout.EditConnection(31584)] = 78;
			namesPosition[AddinLayout.EditConnection(31587)] = 79;
			namesPosition[AddinLayout.EditConnection(31590)] = 80;
			namesPosition[AddinLayout.EditConnection(31593)] = 81;
			namesPosition[AddinLayout.EditConnection(31596)] = 82;
			namesPosition[AddinLayout.EditConnection(31599)] = 83;
			namesPosition[AddinLayout.EditConnection(31602)] = 84;
			namesPosition[AddinLayout.EditConnection(31605)] = 85;
			namesPosition[AddinLayout.EditConnection(31608)] = 86;
			namesPosition[AddinLayout.EditConnection(31611)] = 87;
			namesPosition[AddinLayout.EditConnection(31614)] = 88;
			namesPosition[AddinLayout.EditConnection(31617)] = 89;
			namesPosition[AddinLayout.EditConnection(31620)] = 90;
			namesPosition[AddinLayout.EditConnection(31623)] = 91;
			namesPosition[AddinLayout.EditConnection(31642)] = 92;
			namesPosition[AddinLayout.EditConnection(31649)] = 93;
			namesPosition[AddinLayout.EditConnection(31670)] = 94;
			// The first of seven writes for the 32041 argument. Under a repeatable EditConnection
			// result, positions 95, 97, 109, 111, 112 and 117 are overwritten in turn and 125
			// remains.
			namesPosition[AddinLayout.EditConnection(32041)] = 95;
			// 38015 keeps position 96 because its key differs from the 32041 key written on either
			// side of it.
			namesPosition[AddinLayout.EditConnection(38015)] = 96;
			namesPosition[AddinLayout.EditConnection(32041)] = 97;
			namesPosition[AddinLayout.EditConnection(32054)] = 98;
			namesPosition[AddinLayout.EditConnection(31762)] = 99;
			namesPosition[AddinLayout.EditConnection(32083)] = 100;
			namesPosition[AddinLayout.EditConnection(32164)] = 101;
			namesPosition[AddinLayout.EditConnection(31961)] = 102;
			namesPosition[AddinLayout.EditConnection(31974)] = 103;
			namesPosition[AddinLayout.EditConnection(32251)] = 104;
			namesPosition[AddinLayout.EditConnection(32181)] = 105;
			namesPosition[AddinLayout.EditConnection(33275)] = 106;
			namesPosition[AddinLayout.EditConnection(31882)] = 107;
			namesPosition[AddinLayout.EditConnection(32483)] = 108;
			namesPosition[AddinLayout.EditConnection(32041)] = 109;
			namesPosition[AddinLayout.EditConnection(33388)] = 110;
			namesPosition[AddinLayout.EditConnection(32041)] = 111;
			namesPosition[AddinLayout.EditConnection(32041)] = 112;
			namesPosition[AddinLayout.EditConnection(31526)] = 113;
			namesPosition[AddinLayout.EditConnection(31031)] = 114;
			namesPosition[AddinLayout.EditConnection(31830)] = 115;
			namesPosition[AddinLayout.EditConnection(32108)] = 116;
			namesPosition[AddinLayout.EditConnection(32041)] = 117;
			namesPosition[AddinLayout.EditConnection(31948)] = 118;
			namesPosition[AddinLayout.EditConnection(32416)] = 119;
			namesPosition[AddinLayout.EditConnection(32272)] = 120;
			namesPosition[AddinLayout.EditConnection(32636)] = 121;
			namesPosition[AddinLayout.EditConnection(33740)] = 122;
			namesPosition[AddinLayout.EditConnection(31909)] = 123;
			namesPosition[AddinLayout.EditConnection(32561)] = 124;
			// The last 32041 write, so 125 is what a lookup for that key returns here, matching
			// idInitialized.
			namesPosition[AddinLayout.EditConnection(32041)] = 125;
			namesPosition[AddinLayout.EditConnection(33853)] = 126;
			namesPosition[AddinLayout.EditConnection(33369)] = 127;
			namesPosition[AddinLayout.EditConnection(31691)] = 128;
			namesPosition[AddinLayout.EditConnection(31712)] = 129;
			namesPosition[AddinLayout.EditConnection(31721)] = 130;
			namesPosition[AddinLayout.EditConnection(31790)] = 131;
			namesPosition[AddinLayout.EditConnection(31755)] = 132;
			namesPosition[AddinLayout.EditConnection(32741)] = 133;
			namesPosition[AddinLayout.EditConnection(31775)] = 134;
			namesPosition[AddinLayout.EditConnection(32326)] = 135;
			namesPosition[AddinLayout.EditConnection(32917)] = 136;
			namesPosition[AddinLayout.EditConnection(32434)] = 137;
			namesPosition[AddinLayout.EditConnection(31855)] = 138;
			namesPosition[AddinLayout.EditConnection(32610)] = 139;
			// Replaces the 13 stored for 31129 with 140 if EditConnection repeats its result, so
			// this table agrees with idInitialized for that key.
			namesPosition[AddinLayout.EditConnection(31129)] = 140;
			namesPosition[AddinLayout.EditConnection(32834)] = 141;
			namesPosition[AddinLayout.EditConnection(32283)] = 142;
			namesPosition[AddinLayout.EditConnection(32760)] = 143;
			namesPosition[AddinLayout.EditConnection(32677)] = 144;
			namesPosition[AddinLayout.EditConnection(32811)] = 145;
			namesPosition[AddinLayout.EditConnection(32890)] = 146;
			namesPosition[AddinLayout.EditConnection(32240)] = 147;
			namesPosition[AddinLayout.EditConnection(32631)] = 148;
			namesPosition[AddinLayout.EditConnection(32022)] = 149;
			namesPosition[AddinLayout.EditConnection(31993)] = 150;
			namesPosition[AddinLayout.EditConnection(32352)] = 151;
			namesPosition[AddinLayout.EditConnection(32587)] = 152;
			namesPosition[AddinLayout.EditConnection(32488)] = 153;
			namesPosition[AddinLayout.EditConnection(32135)] = 154;
			namesPosition[AddinLayout.EditConnection(32707)] = 155;
			namesPosition[AddinLayout.EditConnection(32662)] = 156;
			namesPosition[AddinLayout.EditConnection(32784)] = 157;
			namesPosition[AddinLayout.EditConnection(32204)] = 158;
			namesPosition[AddinLayout.EditConnection(32991)] = 159;
			namesPosition[AddinLayout.EditConnection(32936)] = 160;
			namesPosition[AddinLayout.EditConnection(32949)] = 161;
			namesPosition[AddinLayout.EditConnection(33015)] = 162;
			namesPosition[AddinLayout.EditConnection(32972)] = 163;
			namesPosition[AddinLayout.EditConnection(33004)] = 164;
			namesPosition[AddinLayout.EditConnection(32429)] = 165;
			namesPosition[AddinLayout.EditConnection(33028)] = 166;
			namesPosition[AddinLayout.EditConnection(33100)] = 167;
			namesPosition[AddinLayout.EditConnection(33045)] = 168;
			namesPosition[AddinLayout.EditConnection(33058)] = 169;
			namesPosition[AddinLayout.EditConnection(33081)] = 170;
			namesPosition[AddinLayout.EditConnection(33168)] = 171;
			namesPosition[AddinLayout.EditConnection(33113)] = 172;
			namesPosition[AddinLayout.EditConnection(33126)] = 173;
			namesPosition[AddinLayout.EditConnection(33149)] = 174;
			namesPosition[AddinLayout.EditConnection(32655)] = 175;
			namesPosition[AddinLayout.EditConnection(33181)] = 176;
			namesPosition[AddinLayout.EditConnection(33249)] = 177;
			namesPosition[AddinLayout.EditConnection(33194)] = 178;
			namesPosition[AddinLayout.EditConnection(33207)] = 179;
			namesPosition[AddinLayout.EditConnection(33262)] = 180;
			namesPosition[AddinLayout.EditConnection(33230)] = 181;
			namesPosition[AddinLayout.EditConnection(32873)] = 182;
			namesPosition[AddinLayout.EditConnection(32470)] = 183;
			namesPosition[AddinLayout.EditConnection(33343)] = 184;
			namesPosition[AddinLayout.EditConnection(33288)] = 185;
			namesPosition[AddinLayout.EditConnection(33301)] = 186;
			namesPosition[AddinLayout.EditConnection(33324)] = 187;
			namesPosition[AddinLayout.EditConnection(33356)] = 188;
			namesPosition[AddinLayout.EditConnection(32696)] = 189;
			namesPosition[AddinLayout.EditConnection(32566)] = 190;
			namesPosition[AddinLayout.EditConnection(33456)] = 191;
			namesPosition[AddinLayout.EditConnection(33401)] = 192;
			namesPosition[AddinLayout.EditConnection(33414)] = 193;
			namesPosition[AddinLayout.EditConnection(33480)] = 194;
			namesPosition[AddinLayout.EditConnection(33437)] = 195;
			namesPosition[AddinLayout.EditConnection(33469)] = 196;
			namesPosition[AddinLayout.EditConnection(32513)] = 197;
			namesPosition[AddinLayout.EditConnection(33493)] = 198;
			namesPosition[AddinLayout.EditConnection(33565)] = 199;
			namesPosition[AddinLayout.EditConnection(33510)] = 200;
			namesPosition[AddinLayout.EditConnection(33523)] = 201;
			namesPosition[AddinLayout.EditConnection(33546)] = 202;
			namesPosition[AddinLayout.EditConnection(33633)] = 203;
			namesPosition[AddinLayout.EditConnection(33578)] = 204;
			namesPosition[AddinLayout.EditConnection(33591)] = 205;
			namesPosition[AddinLayout.EditConnection(33614)] = 206;
			namesPosition[AddinLayout.EditConnection(32866)] = 207;
			namesPosition[AddinLayout.EditConnection(33646)] = 208;
			namesPosition[AddinLayout.EditConnection(33714)] = 209;
			namesPosition[AddinLayout.EditConnection(33659)] = 210;
			namesPosition[AddinLayout.EditConnection(33672)] = 211;
			namesPosition[AddinLayout.EditConnection(33727)] = 212;
			namesPosition[AddinLayout.EditConnection(33695)] = 213;
			namesPosition[AddinLayout.EditConnection(32728)] = 214;
			namesPosition[AddinLayout.EditConnection(32548)] = 215;
			namesPosition[AddinLayout.EditConnection(33808)] = 216;
			namesPosition[AddinLayout.EditConnection(33753)] = 217;
			namesPosition[AddinLayout.EditConnection(33766)] = 218;
			namesPosition[AddinLayout.EditConnection(33789)] = 219;
			namesPosition[AddinLayout.EditConnection(33821)] = 220;
			namesPosition[AddinLayout.EditConnection(32773)] = 221;
			// The last position, 222, matches the final entry of idInitialized. A change to the
			// argument or position here should be made in both methods to keep the tables alike.
			namesPosition[AddinLayout.EditConnection(33834)] = 222;
		}
		/// <summary>
		/// Overrides an inherited member by handing out the nameAvailable field directly. Callers
		/// receive the same array instance, so a change to one of its elements is seen by every
		/// other holder of the array.
		/// </summary>
		internal override OtfEncodingRecordTable[] DeleteQueue
			{
				// The getter does no lazy creation, check or copy. Its result is whatever other
				// code last stored in nameAvailable, and for a reference-type field that was never
				// assigned that is null.
				get
				{
					return nameAvailable;
				}
		}
	}
}
