/*
 * Builds two static lookup tables, parentUri and cancelID, each mapping a string returned by
 * SelectionService.CloneDialog for a given number to an integer from 0 to 222. InsertEditor fills
 * parentUri and InsertLine fills cancelID. Each method creates a fresh Dictionary<string, int> and
 * assigns entries through the indexer in ascending value order. Both methods pass the same numbers
 * to CloneDialog in the same order except at value 140, where InsertEditor passes 32855 and
 * InsertLine passes 31129. A table has to be built by its method before anything reads it, and
 * calling the method again swaps the field for a new instance.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	internal partial class IconTree : NodeFactory
	{
		/// <summary>
		/// Replaces parentUri with a new map from CloneDialog strings to the position of each
		/// statement in this list. The indexer is used rather than Add, so a key assigned twice
		/// does not throw: the later value silently replaces the earlier one. CloneDialog is called
		/// once per statement, 223 times per build, and nothing here caches its results between
		/// builds.
		/// </summary>
		static void InsertEditor()
		{
			// The field points at the new empty dictionary before any entry is added, so code that
			// reads parentUri while this method runs sees only the entries added so far. Any
			// reference kept to the previous dictionary keeps its old contents. The dictionary
			// uses the default string comparer, so key matching is ordinal and case-sensitive.
			parentUri = new Dictionary<string, int>();
			// Values start at 0 and rise by one per statement up to 222, so a value is the entry's
			// place in this list. For example, the string for 30963 is the fourth statement and
			// maps to 3. If CloneDialog returned null here, the indexer would throw
			// ArgumentNullException and parentUri would be left holding only the entries added
			// before the throw.
			parentUri[SelectionService.CloneDialog(30922)] = 0;
			parentUri[SelectionService.CloneDialog(30933)] = 1;
			parentUri[SelectionService.CloneDialog(30946)] = 2;
			parentUri[SelectionService.CloneDialog(30963)] = 3;
			parentUri[SelectionService.CloneDialog(30984)] = 4;
			parentUri[SelectionService.CloneDialog(30997)] = 5;
			parentUri[SelectionService.CloneDialog(31012)] = 6;
			parentUri[SelectionService.CloneDialog(31807)] = 7;
			parentUri[SelectionService.CloneDialog(31052)] = 8;
			parentUri[SelectionService.CloneDialog(31071)] = 9;
			parentUri[SelectionService.CloneDialog(31092)] = 10;
			parentUri[SelectionService.CloneDialog(31109)] = 11;
			parentUri[SelectionService.CloneDialog(31118)] = 12;
			parentUri[SelectionService.CloneDialog(31129)] = 13;
			parentUri[SelectionService.CloneDialog(31142)] = 14;
			parentUri[SelectionService.CloneDialog(31155)] = 15;
			parentUri[SelectionService.CloneDialog(31166)] = 16;
			parentUri[SelectionService.CloneDialog(31175)] = 17;
			parentUri[SelectionService.CloneDialog(31182)] = 18;
			parentUri[SelectionService.CloneDialog(31189)] = 19;
			parentUri[SelectionService.CloneDialog(31200)] = 20;
			parentUri[SelectionService.CloneDialog(31209)] = 21;
			parentUri[SelectionService.CloneDialog(31218)] = 22;
			parentUri[SelectionService.CloneDialog(31225)] = 23;
			parentUri[SelectionService.CloneDialog(31236)] = 24;
			parentUri[SelectionService.CloneDialog(31247)] = 25;
			parentUri[SelectionService.CloneDialog(31256)] = 26;
			parentUri[SelectionService.CloneDialog(31267)] = 27;
			parentUri[SelectionService.CloneDialog(31286)] = 28;
			parentUri[SelectionService.CloneDialog(31295)] = 29;
			parentUri[SelectionService.CloneDialog(31306)] = 30;
			parentUri[SelectionService.CloneDialog(31321)] = 31;
			parentUri[SelectionService.CloneDialog(31338)] = 32;
			// From this statement the arguments rise by 3 per entry for a long run, but the run is
			// broken in places (166, 163, 32229). The stored value therefore follows the
			// statement's place in the list, not the number passed.
			parentUri[SelectionService.CloneDialog(31343)] = 33;
			parentUri[SelectionService.CloneDialog(31346)] = 34;
			parentUri[SelectionService.CloneDialog(31349)] = 35;
			parentUri[SelectionService.CloneDialog(31352)] = 36;
			parentUri[SelectionService.CloneDialog(31355)] = 37;
			parentUri[SelectionService.CloneDialog(31358)] = 38;
			parentUri[SelectionService.CloneDialog(31361)] = 39;
			// This argument, 166, sits between 31361 and 31364 in the list. It still gets the next
			// value in sequence, 40, because every value is written out by hand.
			parentUri[SelectionService.CloneDialog(166)] = 40;
			parentUri[SelectionService.CloneDialog(31364)] = 41;
			parentUri[SelectionService.CloneDialog(31367)] = 42;
			parentUri[SelectionService.CloneDialog(31370)] = 43;
			parentUri[SelectionService.CloneDialog(31373)] = 44;
			parentUri[SelectionService.CloneDialog(31376)] = 45;
			parentUri[SelectionService.CloneDialog(31379)] = 46;
			parentUri[SelectionService.CloneDialog(31382)] = 47;
			parentUri[SelectionService.CloneDialog(31385)] = 48;
			parentUri[SelectionService.CloneDialog(31388)] = 49;
			parentUri[SelectionService.CloneDialog(31391)] = 50;
			parentUri[SelectionService.CloneDialog(31394)] = 51;
			parentUri[SelectionService.CloneDialog(31397)] = 52;
			parentUri[SelectionService.CloneDialog(31400)] = 53;
			// Like the entry for 40, this one passes a small number, 163, and takes the next value
			// in sequence, 54.
			parentUri[SelectionService.CloneDialog(163)] = 54;
			parentUri[SelectionService.CloneDialog(31403)] = 55;
			parentUri[SelectionService.CloneDialog(31406)] = 56;
			parentUri[SelectionService.CloneDialog(31409)] = 57;
			parentUri[SelectionService.CloneDialog(31412)] = 58;
			parentUri[SelectionService.CloneDialog(31415)] = 59;
			parentUri[SelectionService.CloneDialog(31438)] = 60;
			parentUri[SelectionService.CloneDialog(31457)] = 61;
			parentUri[SelectionService.CloneDialog(31482)] = 62;
			parentUri[SelectionService.CloneDialog(31505)] = 63;
			// Each value is a literal, so moving or inserting a statement renumbers nothing else.
			// A new entry needs its own value written out, and a reordered one keeps the value
			// written beside it.
			parentUri[SelectionService.CloneDialog(32229)] = 64;
			parentUri[SelectionService.CloneDialog(31545)] = 65;
			parentUri[SelectionService.CloneDialog(31548)] = 66;
			parentUri[SelectionService.CloneDialog(31551)] = 67;
			parentUri[SelectionService.CloneDialog(31554)] = 68;
			parentUri[SelectionService.CloneDialog(31557)] = 69;
			parentUri[SelectionService.CloneDialog(31560)] = 70;
			parentUri[SelectionService.CloneDialog(31563)] = 71;
			parentUri[SelectionService.CloneDialog(31566)] = 72;
			parentUri[SelectionService.CloneDialog(31569)] = 73;
			parentUri[SelectionService.CloneDialog(31572)] = 74;
			parentUri[SelectionService.CloneDialog(31575)] = 75;
			parentUri[SelectionService.CloneDialog(31578)] = 76;
			parentUri[SelectionService.CloneDialog(31581)] = 77;
			parentUri[SelectionService.CloneDialog(31584)] = 78;
			parentUri[SelectionService.CloneDialog(31587)] = 79;
			parentUri[SelectionService.CloneDialog(31590)] = 80;
			parentUri[SelectionService.CloneDialog(31593)] = 81;
			parentUri[SelectionService.CloneDialog(31596)] = 82;
			parentUri[SelectionService.CloneDialog(31599)] = 83;
			parentUri[SelectionService.CloneDialog(31602)] = 84;
			parentUri[SelectionService.CloneDialog(31605)] = 85;
			parentUri[SelectionService.CloneDialog(31608)] = 86;
			parentUri[SelectionService.CloneDialog(31611)] = 87;
			parentUri[SelectionService.CloneDialog(31614)] = 88;
			parentUri[SelectionService.CloneDialog(31617)] = 89;
			parentUri[SelectionService.CloneDialog(31620)] = 90;
			parentUri[SelectionService.CloneDialog(31623)] = 91;
			parentUri[SelectionService.CloneDialog(31642)] = 92;
			parentUri[SelectionService.CloneDialog(31649)] = 93;
			parentUri[SelectionService.CloneDialog(31670)] = 94;
			// The number 32041 is passed here for 95 and again for 97, 109, 111, 112, 117 and 125.
			// If these calls return equal strings, each assignment overwrites the one before. That
			// key then ends mapped to 125, and none of 95, 97, 109, 111, 112 or 117 remains as a
			// value.
			parentUri[SelectionService.CloneDialog(32041)] = 95;
			parentUri[SelectionService.CloneDialog(38015)] = 96;
			// Second use of 32041. If it yields the same string as the entry for 95, this
			// assignment replaces 95 with 97.
			parentUri[SelectionService.CloneDialog(32041)] = 97;
			parentUri[SelectionService.CloneDialog(32054)] = 98;
			parentUri[SelectionService.CloneDialog(31762)] = 99;
			parentUri[SelectionService.CloneDialog(32083)] = 100;
			parentUri[SelectionService.CloneDialog(32164)] = 101;
			parentUri[SelectionService.CloneDialog(31961)] = 102;
			parentUri[SelectionService.CloneDialog(31974)] = 103;
			parentUri[SelectionService.CloneDialog(32251)] = 104;
			parentUri[SelectionService.CloneDialog(32181)] = 105;
			parentUri[SelectionService.CloneDialog(33275)] = 106;
			parentUri[SelectionService.CloneDialog(31882)] = 107;
			parentUri[SelectionService.CloneDialog(32483)] = 108;
			// Third use of 32041. Under equal strings the key's value moves on again, from 97 to
			// 109.
			parentUri[SelectionService.CloneDialog(32041)] = 109;
			parentUri[SelectionService.CloneDialog(33388)] = 110;
			parentUri[SelectionService.CloneDialog(32041)] = 111;
			parentUri[SelectionService.CloneDialog(32041)] = 112;
			parentUri[SelectionService.CloneDialog(31526)] = 113;
			parentUri[SelectionService.CloneDialog(31031)] = 114;
			parentUri[SelectionService.CloneDialog(31830)] = 115;
			parentUri[SelectionService.CloneDialog(32108)] = 116;
			parentUri[SelectionService.CloneDialog(32041)] = 117;
			parentUri[SelectionService.CloneDialog(31948)] = 118;
			parentUri[SelectionService.CloneDialog(32416)] = 119;
			parentUri[SelectionService.CloneDialog(32272)] = 120;
			parentUri[SelectionService.CloneDialog(32636)] = 121;
			parentUri[SelectionService.CloneDialog(33740)] = 122;
			parentUri[SelectionService.CloneDialog(31909)] = 123;
			parentUri[SelectionService.CloneDialog(32561)] = 124;
			// Last of the seven calls with 32041. Under equal strings this is the value that key
			// keeps after the build: 125.
			parentUri[SelectionService.CloneDialog(32041)] = 125;
			parentUri[SelectionService.CloneDialog(33853)] = 126;
			parentUri[SelectionService.CloneDialog(33369)] = 127;
			parentUri[SelectionService.CloneDialog(31691)] = 128;
			parentUri[SelectionService.CloneDialog(31712)] = 129;
			parentUri[SelectionService.CloneDialog(31721)] = 130;
			parentUri[SelectionService.CloneDialog(31790)] = 131;
			parentUri[SelectionService.CloneDialog(31755)] = 132;
			parentUri[SelectionService.CloneDialog(32741)] = 133;
			parentUri[SelectionService.CloneDialog(31775)] = 134;
			parentUri[SelectionService.CloneDialog(32326)] = 135;
			parentUri[SelectionService.CloneDialog(32917)] = 136;
			parentUri[SelectionService.CloneDialog(32434)] = 137;
			parentUri[SelectionService.CloneDialog(31855)] = 138;
			parentUri[SelectionService.CloneDialog(32610)] = 139;
			// In this method the entry for 140 passes 32855. InsertLine passes 31129 at the same
			// position, so the two tables differ here.
			parentUri[SelectionService.CloneDialog(32855)] = 140;
			parentUri[SelectionService.CloneDialog(32834)] = 141;
			parentUri[SelectionService.CloneDialog(32283)] = 142;
			parentUri[SelectionService.CloneDialog(32760)] = 143;
			parentUri[SelectionService.CloneDialog(32677)] = 144;
			parentUri[SelectionService.CloneDialog(32811)] = 145;
			parentUri[SelectionService.CloneDialog(32890)] = 146;
			parentUri[SelectionService.CloneDialog(32240)] = 147;
			parentUri[SelectionService.CloneDialog(32631)] = 148;
			parentUri[SelectionService.CloneDialog(32022)] = 149;
			parentUri[SelectionService.CloneDialog(31993)] = 150;
			parentUri[SelectionService.CloneDialog(32352)] = 151;
			parentUri[SelectionService.CloneDialog(32587)] = 152;
			parentUri[SelectionService.CloneDialog(32488)] = 153;
			parentUri[SelectionService.CloneDialog(32135)] = 154;
			parentUri[SelectionService.CloneDialog(32707)] = 155;
			parentUri[SelectionService.CloneDialog(32662)] = 156;
			parentUri[SelectionService.CloneDialog(32784)] = 157;
			parentUri[SelectionService.CloneDialog(32204)] = 158;
			parentUri[SelectionService.CloneDialog(32991)] = 159;
			parentUri[SelectionService.CloneDialog(32936)] = 160;
			parentUri[SelectionService.CloneDialog(32949)] = 161;
			parentUri[SelectionService.CloneDialog(33015)] = 162;
			parentUri[SelectionService.CloneDialog(32972)] = 163;
			parentUri[SelectionService.CloneDialog(33004)] = 164;
			parentUri[SelectionService.CloneDialog(32429)] = 165;
			parentUri[SelectionService.CloneDialog(33028)] = 166;
			parentUri[SelectionService.CloneDialog(33100)] = 167;
			parentUri[SelectionService.CloneDialog(33045)] = 168;
			parentUri[SelectionService.CloneDialog(33058)] = 169;
			parentUri[SelectionService.CloneDialog(33081)] = 170;
			parentUri[SelectionService.CloneDialog(33168)] = 171;
			parentUri[SelectionService.CloneDialog(33113)] = 172;
			parentUri[SelectionService.CloneDialog(33126)] = 173;
			parentUri[SelectionService.CloneDialog(33149)] = 174;
			parentUri[SelectionService.CloneDialog(32655)] = 175;
			parentUri[SelectionService.CloneDialog(33181)] = 176;
			parentUri[SelectionService.CloneDialog(33249)] = 177;
			parentUri[SelectionService.CloneDialog(33194)] = 178;
			parentUri[SelectionService.CloneDialog(33207)] = 179;
			parentUri[SelectionService.CloneDialog(33262)] = 180;
			parentUri[SelectionService.CloneDialog(33230)] = 181;
			parentUri[SelectionService.CloneDialog(32873)] = 182;
			parentUri[SelectionService.CloneDialog(32470)] = 183;
			parentUri[SelectionService.CloneDialog(33343)] = 184;
			parentUri[SelectionService.CloneDialog(33288)] = 185;
			parentUri[SelectionService.CloneDialog(33301)] = 186;
			parentUri[SelectionService.CloneDialog(33324)] = 187;
			parentUri[SelectionService.CloneDialog(33356)] = 188;
			// Past 140 the arguments continue in the same order in both methods, so a key from
			// this part of the list maps to the same value in parentUri and cancelID.
			parentUri[SelectionService.CloneDialog(32696)] = 189;
			parentUri[SelectionService.CloneDialog(32566)] = 190;
			parentUri[SelectionService.CloneDialog(33456)] = 191;
			parentUri[SelectionService.CloneDialog(33401)] = 192;
			parentUri[SelectionService.CloneDialog(33414)] = 193;
			parentUri[SelectionService.CloneDialog(33480)] = 194;
			parentUri[SelectionService.CloneDialog(33437)] = 195;
			parentUri[SelectionService.CloneDialog(33469)] = 196;
			parentUri[SelectionService.CloneDialog(32513)] = 197;
			parentUri[SelectionService.CloneDialog(33493)] = 198;
			parentUri[SelectionService.CloneDialog(33565)] = 199;
			parentUri[SelectionService.CloneDialog(33510)] = 200;
			parentUri[SelectionService.CloneDialog(33523)] = 201;
			parentUri[SelectionService.CloneDialog(33546)] = 202;
			parentUri[SelectionService.CloneDialog(33633)] = 203;
			parentUri[SelectionService.CloneDialog(33578)] = 204;
			parentUri[SelectionService.CloneDialog(33591)] = 205;
			parentUri[SelectionService.CloneDialog(33614)] = 206;
			parentUri[SelectionService.CloneDialog(32866)] = 207;
			parentUri[SelectionService.CloneDialog(33646)] = 208;
			parentUri[SelectionService.CloneDialog(33714)] = 209;
			parentUri[SelectionService.CloneDialog(33659)] = 210;
			parentUri[SelectionService.CloneDialog(33672)] = 211;
			parentUri[SelectionService.CloneDialog(33727)] = 212;
			parentUri[SelectionService.CloneDialog(33695)] = 213;
			parentUri[SelectionService.CloneDialog(32728)] = 214;
			parentUri[SelectionService.CloneDialog(32548)] = 215;
			parentUri[SelectionService.CloneDialog(33808)] = 216;
			parentUri[SelectionService.CloneDialog(33753)] = 217;
			parentUri[SelectionService.CloneDialog(33766)] = 218;
			parentUri[SelectionService.CloneDialog(33789)] = 219;
			parentUri[SelectionService.CloneDialog(33821)] = 220;
			parentUri[SelectionService.CloneDialog(32773)] = 221;
			// Final entry, value 222. If equal numbers give equal strings and different numbers
			// give different strings, the seven 32041 calls collapse into one key and parentUri
			// ends with 217 entries.
			parentUri[SelectionService.CloneDialog(33834)] = 222;
		}

		/// <summary>
		/// Builds cancelID the same way InsertEditor builds parentUri. It uses the same arguments
		/// in the same order except at value 140. The two lists are written out separately, so a
		/// value changed in one is not reflected in the other.
		/// </summary>
		static void InsertLine()
		{
			// As with parentUri, the field is set to the empty dictionary before it is filled. A
			// reader during the build sees a partial table, and a reference held to an earlier
			// table keeps its old contents.
			cancelID = new Dictionary<string, int>();

			// Values again run from 0 to 222 in statement order. For example, the string for 30922
			// maps to 0 and the string for 30946 maps to 2, matching parentUri.
			cancelID[SelectionService.CloneDialog(30922)] = 0;
			cancelID[SelectionService.CloneDialog(30933)] = 1;
			cancelID[SelectionService.CloneDialog(30946)] = 2;
			cancelID[SelectionService.CloneDialog(30963)] = 3;
			cancelID[SelectionService.CloneDialog(30984)] = 4;
			cancelID[SelectionService.CloneDialog(30997)] = 5;
			cancelID[SelectionService.CloneDialog(31012)] = 6;
			cancelID[SelectionService.CloneDialog(31807)] = 7;
			cancelID[SelectionService.CloneDialog(31052)] = 8;
			cancelID[SelectionService.CloneDialog(31071)] = 9;
			cancelID[SelectionService.CloneDialog(31092)] = 10;
			cancelID[SelectionService.CloneDialog(31109)] = 11;
			cancelID[SelectionService.CloneDialog(31118)] = 12;
			// The number 31129 is passed here for 13 and again for 140. If both calls return the
			// same string, the later write wins: the key ends at 140 and no key in cancelID maps
			// to 13.
			cancelID[SelectionService.CloneDialog(31129)] = 13;
			cancelID[SelectionService.CloneDialog(31142)] = 14;
			cancelID[SelectionService.CloneDialog(31155)] = 15;
			cancelID[SelectionService.CloneDialog(31166)] = 16;
			cancelID[SelectionService.CloneDialog(31175)] = 17;
			cancelID[SelectionService.CloneDialog(31182)] = 18;
			cancelID[SelectionService.CloneDialog(31189)] = 19;
			cancelID[SelectionService.CloneDialog(31200)] = 20;
			cancelID[SelectionService.CloneDialog(31209)] = 21;
			cancelID[SelectionService.CloneDialog(31218)] = 22;
			cancelID[SelectionService.CloneDialog(31225)] = 23;
			cancelID[SelectionService.CloneDialog(31236)] = 24;
			cancelID[SelectionService.CloneDialog(31247)] = 25;
			cancelID[SelectionService.CloneDialog(31256)] = 26;
			cancelID[SelectionService.CloneDialog(31267)] = 27;
			cancelID[SelectionService.CloneDialog(31286)] = 28;
			cancelID[SelectionService.CloneDialog(31295)] = 29;
			cancelID[SelectionService.CloneDialog(31306)] = 30;
			cancelID[SelectionService.CloneDialog(31321)] = 31;
			cancelID[SelectionService.CloneDialog(31338)] = 32;
			cancelID[SelectionService.CloneDialog(31343)] = 33;
			cancelID[SelectionService.CloneDialog(31346)] = 34;
			cancelID[SelectionService.CloneDialog(31349)] = 35;
			cancelID[SelectionService.CloneDialog(31352)] = 36;
			cancelID[SelectionService.CloneDialog(31355)] = 37;
			cancelID[SelectionService.CloneDialog(31358)] = 38;
			cancelID[SelectionService.CloneDialog(31361)] = 39;
			// As in parentUri, the small argument 166 takes value 40 from its place in the list.
			cancelID[SelectionService.CloneDialog(166)] = 40;
			cancelID[SelectionService.CloneDialog(31364)] = 41;
			cancelID[SelectionService.CloneDialog(31367)] = 42;
			cancelID[SelectionService.CloneDialog(31370)] = 43;
			cancelID[SelectionService.CloneDialog(31373)] = 44;
			cancelID[SelectionService.CloneDialog(31376)] = 45;
			cancelID[SelectionService.CloneDialog(31379)] = 46;
			cancelID[SelectionService.CloneDialog(31382)] = 47;
			cancelID[SelectionService.CloneDialog(31385)] = 48;
			cancelID[SelectionService.CloneDialog(31388)] = 49;
			cancelID[SelectionService.CloneDialog(31391)] = 50;
			cancelID[SelectionService.CloneDialog(31394)] = 51;
			cancelID[SelectionService.CloneDialog(31397)] = 52;
			cancelID[SelectionService.CloneDialog(31400)] = 53;
			// The small argument 163 takes value 54 here, as it does in parentUri.
			cancelID[SelectionService.CloneDialog(163)] = 54;
			cancelID[SelectionService.CloneDialog(31403)] = 55;
			cancelID[SelectionService.CloneDialog(31406)] = 56;
			cancelID[SelectionService.CloneDialog(31409)] = 57;
			cancelID[SelectionService.CloneDialog(31412)] = 58;
			cancelID[SelectionService.CloneDialog(31415)] = 59;
			cancelID[SelectionService.CloneDialog(31438)] = 60;
			cancelID[SelectionService.CloneDialog(31457)] = 61;
			cancelID[SelectionService.CloneDialog(31482)] = 62;
			cancelID[SelectionService.CloneDialog(31505)] = 63;
			cancelID[SelectionService.CloneDialog(32229)] = 64;
			cancelID[SelectionService.CloneDialog(31545)] = 65;
			cancelID[SelectionService.CloneDialog(31548)] = 66;
			cancelID[SelectionService.CloneDialog(31551)] = 67;
			cancelID[SelectionService.CloneDialog(31554)] = 68;
			cancelID[SelectionService.CloneDialog(31557)] = 69;
			cancelID[SelectionService.CloneDialog(31560)] = 70;
			cancelID[SelectionService.CloneDialog(31563)] = 71;
			cancelID[SelectionService.CloneDialog(31566)] = 72;
			cancelID[SelectionService.CloneDialog(31569)] = 73;
			cancelID[SelectionService.CloneDialog(31572)] = 74;
			cancelID[SelectionService.CloneDialog(31575)] = 75;
			cancelID[SelectionService.CloneDialog(31578)] = 76;
			cancelID[SelectionService.CloneDialog(31581)] = 77;
			cancelID[SelectionService.CloneDialog(31584)] = 78;
			cancelID[SelectionService.CloneDialog(31587)] = 79;
			cancelID[SelectionService.CloneDialog(31590)] = 80;
			cancelID[SelectionService.CloneDialog(31593)] = 81;
			cancelID[SelectionService.CloneDialog(31596)] = 82;
			cancelID[SelectionService.CloneDialog(31599)] = 83;
			cancelID[SelectionService.CloneDialog(31602)] = 84;
			cancelID[SelectionService.CloneDialog(31605)] = 85;
			cancelID[SelectionService.CloneDialog(31608)] = 86;
			cancelID[SelectionService.CloneDialog(31611)] = 87;
			cancelID[SelectionService.CloneDialog(31614)] = 88;
			cancelID[SelectionService.CloneDialog(31617)] = 89;
			cancelID[SelectionService.CloneDialog(31620)] = 90;
			cancelID[SelectionService.CloneDialog(31623)] = 91;
			cancelID[SelectionService.CloneDialog(31642)] = 92;
			cancelID[SelectionService.CloneDialog(31649)] = 93;
			cancelID[SelectionService.CloneDialog(31670)] = 94;
			// The seven uses of 32041 (values 95, 97, 109, 111, 112, 117 and 125) repeat here.
			// Under equal strings this key also ends at 125 in cancelID.
			cancelID[SelectionService.CloneDialog(32041)] = 95;
			cancelID[SelectionService.CloneDialog(38015)] = 96;
			cancelID[SelectionService.CloneDialog(32041)] = 97;
			cancelID[SelectionService.CloneDialog(32054)] = 98;
			cancelID[SelectionService.CloneDialog(31762)] = 99;
			cancelID[SelectionService.CloneDialog(32083)] = 100;
			cancelID[SelectionService.CloneDialog(32164)] = 101;
			cancelID[SelectionService.CloneDialog(31961)] = 102;
			cancelID[SelectionService.CloneDialog(31974)] = 103;
			cancelID[SelectionService.CloneDialog(32251)] = 104;
			cancelID[SelectionService.CloneDialog(32181)] = 105;
			cancelID[SelectionService.CloneDialog(33275)] = 106;
			cancelID[SelectionService.CloneDialog(31882)] = 107;
			cancelID[SelectionService.CloneDialog(32483)] = 108;
			// Another repeat of 32041. If it yields the same string, it overwrites the value set
			// by the previous call, here 97 becomes 109.
			cancelID[SelectionService.CloneDialog(32041)] = 109;
			cancelID[SelectionService.CloneDialog(33388)] = 110;
			cancelID[SelectionService.CloneDialog(32041)] = 111;
			cancelID[SelectionService.CloneDialog(32041)] = 112;
			cancelID[SelectionService.CloneDialog(31526)] = 113;
			cancelID[SelectionService.CloneDialog(31031)] = 114;
			cancelID[SelectionService.CloneDialog(31830)] = 115;
			cancelID[SelectionService.CloneDialog(32108)] = 116;
			cancelID[SelectionService.CloneDialog(32041)] = 117;
			cancelID[SelectionService.CloneDialog(31948)] = 118;
			cancelID[SelectionService.CloneDialog(32416)] = 119;
			cancelID[SelectionService.CloneDialog(32272)] = 120;
			cancelID[SelectionService.CloneDialog(32636)] = 121;
			cancelID[SelectionService.CloneDialog(33740)] = 122;
			cancelID[SelectionService.CloneDialog(31909)] = 123;
			cancelID[SelectionService.CloneDialog(32561)] = 124;
			// Last 32041 call in this method. Under equal strings it fixes the key's final value
			// at 125, the same as in parentUri.
			cancelID[SelectionService.CloneDialog(32041)] = 125;
			cancelID[SelectionService.CloneDialog(33853)] = 126;
			cancelID[SelectionService.CloneDialog(33369)] = 127;
			cancelID[SelectionService.CloneDialog(31691)] = 128;
			cancelID[SelectionService.CloneDialog(31712)] = 129;
			cancelID[SelectionService.CloneDialog(31721)] = 130;
			cancelID[SelectionService.CloneDialog(31790)] = 131;
			cancelID[SelectionService.CloneDialog(31755)] = 132;
			cancelID[SelectionService.CloneDialog(32741)] = 133;
			cancelID[SelectionService.CloneDialog(31775)] = 134;
			cancelID[SelectionService.CloneDialog(32326)] = 135;
			cancelID[SelectionService.CloneDialog(32917)] = 136;
			cancelID[SelectionService.CloneDialog(32434)] = 137;
			cancelID[SelectionService.CloneDialog(31855)] = 138;
			cancelID[SelectionService.CloneDialog(32610)] = 139;
			// This method passes 31129 here, where InsertEditor passes 32855. No statement in this
			// method passes 32855, so its string has no entry in cancelID unless some other number
			// yields the same string.
			cancelID[SelectionService.CloneDialog(31129)] = 140;
			cancelID[SelectionService.CloneDialog(32834)] = 141;
			cancelID[SelectionService.CloneDialog(32283)] = 142;
			cancelID[SelectionService.CloneDialog(32760)] = 143;
			cancelID[SelectionService.CloneDialog(32677)] = 144;
			cancelID[SelectionService.CloneDialog(32811)] = 145;
			cancelID[SelectionService.CloneDialog(32890)] = 146;
			cancelID[SelectionService.CloneDialog(32240)] = 147;
			cancelID[SelectionService.CloneDialog(32631)] = 148;
			cancelID[SelectionService.CloneDialog(32022)] = 149;
			cancelID[SelectionService.CloneDialog(31993)] = 150;
			cancelID[SelectionService.CloneDialog(32352)] = 151;
			cancelID[SelectionService.CloneDialog(32587)] = 152;
			cancelID[SelectionService.CloneDialog(32488)] = 153;
			cancelID[SelectionService.CloneDialog(32135)] = 154;
			cancelID[SelectionService.CloneDialog(32707)] = 155;
			cancelID[SelectionService.CloneDialog(32662)] = 156;
			cancelID[SelectionService.CloneDialog(32784)] = 157;
			cancelID[SelectionService.CloneDialog(32204)] = 158;
			cancelID[SelectionService.CloneDialog(32991)] = 159;
			cancelID[SelectionService.CloneDialog(32936)] = 160;
			cancelID[SelectionService.CloneDialog(32949)] = 161;
			cancelID[SelectionService.CloneDialog(33015)] = 162;
			cancelID[SelectionService.CloneDialog(32972)] = 163;
			cancelID[SelectionService.CloneDialog(33004)] = 164;
			cancelID[SelectionService.CloneDialog(32429)] = 165;
			cancelID[SelectionService.CloneDialog(33028)] = 166;
			cancelID[SelectionService.CloneDialog(33100)] = 167;
			cancelID[SelectionService.CloneDialog(33045)] = 168;
			cancelID[SelectionService.CloneDialog(33058)] = 169;
			cancelID[SelectionService.CloneDialog(33081)] = 170;
			cancelID[SelectionService.CloneDialog(33168)] = 171;
			cancelID[SelectionService.CloneDialog(33113)] = 172;
			cancelID[SelectionService.CloneDialog(33126)] = 173;
			cancelID[SelectionService.CloneDialog(33149)] = 174;
			cancelID[SelectionService.CloneDialog(32655)] = 175;
			cancelID[SelectionService.CloneDialog(33181)] = 176;
			cancelID[SelectionService.CloneDialog(33249)] = 177;
			cancelID[SelectionService.CloneDialog(33194)] = 178;
			cancelID[SelectionService.CloneDialog(33207)] = 179;
			// From here to the end the arguments match InsertEditor's one for one, so these keys
			// map to the same value in both tables.
			cancelID[SelectionService.CloneDialog(33262)] = 180;
			cancelID[SelectionService.CloneDialog(33230)] = 181;
			cancelID[SelectionService.CloneDialog(32873)] = 182;
			cancelID[SelectionService.CloneDialog(32470)] = 183;
			cancelID[SelectionService.CloneDialog(33343)] = 184;
			cancelID[SelectionService.CloneDialog(33288)] = 185;
			cancelID[SelectionService.CloneDialog(33301)] = 186;
			cancelID[SelectionService.CloneDialog(33324)] = 187;
			cancelID[SelectionService.CloneDialog(33356)] = 188;
			cancelID[SelectionService.CloneDialog(32696)] = 189;
			cancelID[SelectionService.CloneDialog(32566)] = 190;
			cancelID[SelectionService.CloneDialog(33456)] = 191;
			cancelID[SelectionService.CloneDialog(33401)] = 192;
			cancelID[SelectionService.CloneDialog(33414)] = 193;
			cancelID[SelectionService.CloneDialog(33480)] = 194;
			cancelID[SelectionService.CloneDialog(33437)] = 195;
			cancelID[SelectionService.CloneDialog(33469)] = 196;
			cancelID[SelectionService.CloneDialog(32513)] = 197;
			cancelID[SelectionService.CloneDialog(33493)] = 198;
			cancelID[SelectionService.CloneDialog(33565)] = 199;
			cancelID[SelectionService.CloneDialog(33510)] = 200;
			cancelID[SelectionService.CloneDialog(33523)] = 201;
			cancelID[SelectionService.CloneDialog(33546)] = 202;
			cancelID[SelectionService.CloneDialog(33633)] = 203;
			cancelID[SelectionService.CloneDialog(33578)] = 204;
			cancelID[SelectionService.CloneDialog(33591)] = 205;
			cancelID[SelectionService.CloneDialog(33614)] = 206;
			cancelID[SelectionService.CloneDialog(32866)] = 207;
			cancelID[SelectionService.CloneDialog(33646)] = 208;
			cancelID[SelectionService.CloneDialog(33714)] = 209;
			cancelID[SelectionService.CloneDialog(33659)] = 210;
			cancelID[SelectionService.CloneDialog(33672)] = 211;
			cancelID[SelectionService.CloneDialog(33727)] = 212;
			cancelID[SelectionService.CloneDialog(33695)] = 213;
			cancelID[SelectionService.CloneDialog(32728)] = 214;
			cancelID[SelectionService.CloneDialog(32548)] = 215;
			cancelID[SelectionService.CloneDialog(33808)] = 216;
			cancelID[SelectionService.CloneDialog(33753)] = 217;
			cancelID[SelectionService.CloneDialog(33766)] = 218;
			cancelID[SelectionService.CloneDialog(33789)] = 219;
			cancelID[SelectionService.CloneDialog(33821)] = 220;
			cancelID[SelectionService.CloneDialog(32773)] = 221;
			// Last of 223 statements, value 222. If equal numbers give equal strings and different
			// numbers give different strings, the repeats of 32041 and 31129 leave cancelID with
			// 216 keys, one fewer than parentUri.
			cancelID[SelectionService.CloneDialog(33834)] = 222;
		}
	}
}
