/*
 * Builds two string-to-integer lookup tables and stores them in the static fields nameToken and
 * userDataCollection. The keys are the strings returned by PaneStream.ListDevice and the values
 * are the literal numbers 0 to 222. Both methods run the same 223 assignments in the same order,
 * so any key reads back the same number from either table. Each method creates a new Dictionary
 * and assigns it to its field before adding any entries. Entries are then written through the
 * indexer, so when a key is repeated, the last statement that writes it decides its value.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using global::System.Collections.Generic;
	using global::MivaFen.Annotations;
	using global::MivaFen.Graphics;
	using global::MivaFen.GraphicsModel;
	using global::MivaFen.Operations;
	using global::MivaFen.Operations.PathConstruction;
	using global::MivaFen.Operations.TextShowing;
	using global::MivaFen.Text;
	using global::System;
	using global::System.Linq;
	using global::System.IO;
	using global::System.Threading.Tasks;
	using global::Android.Graphics;

	internal partial class ViewResolver : PaneEditor
	{
		/// <summary>
		/// Replaces the contents of nameToken each time it is called; it takes no input and returns
		/// nothing. The earlier dictionary is not cleared, only swapped out, so any code still
		/// holding a reference to it keeps reading the old contents.
		/// </summary>
		private static void UncheckAspect()
		{
			// The field points at the new, empty dictionary before any entry is added. While the
			// statements below run, or if one of them throws, readers of nameToken see a partly
			// filled table. No comparer is passed, so string keys are compared by ordinal,
			// case-sensitive equality, and two keys that differ only in case are separate entries.
			nameToken = new Dictionary<string, int>();
			// Each statement passes an argument to PaneStream.ListDevice and maps the returned
			// string to the number on the right, starting at 0. The indexer setter adds a key when
			// it is absent and overwrites it when present, so a duplicate never throws the way Add
			// would. A null string from ListDevice would throw ArgumentNullException and stop the
			// fill at that point.
			nameToken[PaneStream.ListDevice(30922)] = 0;
			nameToken[PaneStream.ListDevice(30933)] = 1;
			nameToken[PaneStream.ListDevice(30946)] = 2;
			nameToken[PaneStream.ListDevice(30963)] = 3;
			nameToken[PaneStream.ListDevice(30984)] = 4;
			nameToken[PaneStream.ListDevice(30997)] = 5;
			nameToken[PaneStream.ListDevice(31012)] = 6;
			// The numbers stored are written as literals, not counted by position. Inserting or
			// moving a statement therefore does not shift the values of other entries. Order
			// matters only for a repeated key, because the later write replaces the earlier one.
			nameToken[PaneStream.ListDevice(31807)] = 7;
			nameToken[PaneStream.ListDevice(31052)] = 8;
			nameToken[PaneStream.ListDevice(31071)] = 9;
			nameToken[PaneStream.ListDevice(31092)] = 10;
			nameToken[PaneStream.ListDevice(31109)] = 11;
			nameToken[PaneStream.ListDevice(31118)] = 12;
			nameToken[PaneStream.ListDevice(31129)] = 13;
			nameToken[PaneStream.ListDevice(31142)] = 14;
			nameToken[PaneStream.ListDevice(31155)] = 15;
			nameToken[PaneStream.ListDevice(31166)] = 16;
			nameToken[PaneStream.ListDevice(31175)] = 17;
			nameToken[PaneStream.ListDevice(31182)] = 18;
			nameToken[PaneStream.ListDevice(31189)] = 19;
			nameToken[PaneStream.ListDevice(31200)] = 20;
			nameToken[PaneStream.ListDevice(31209)] = 21;
			nameToken[PaneStream.ListDevice(31218)] = 22;
			nameToken[PaneStream.ListDevice(31225)] = 23;
			nameToken[PaneStream.ListDevice(31236)] = 24;
			nameToken[PaneStream.ListDevice(31247)] = 25;
			nameToken[PaneStream.ListDevice(31256)] = 26;
			nameToken[PaneStream.ListDevice(31267)] = 27;
			nameToken[PaneStream.ListDevice(31286)] = 28;
			nameToken[PaneStream.ListDevice(31295)] = 29;
			nameToken[PaneStream.ListDevice(31306)] = 30;
			nameToken[PaneStream.ListDevice(31321)] = 31;
			nameToken[PaneStream.ListDevice(31338)] = 32;
			nameToken[PaneStream.ListDevice(31343)] = 33;
			nameToken[PaneStream.ListDevice(31346)] = 34;
			nameToken[PaneStream.ListDevice(31349)] = 35;
			nameToken[PaneStream.ListDevice(31352)] = 36;
			nameToken[PaneStream.ListDevice(31355)] = 37;
			nameToken[PaneStream.ListDevice(31358)] = 38;
			nameToken[PaneStream.ListDevice(31361)] = 39;
			// Small arguments such as 166 here and 163 further down are handled like every other
			// argument. Their ListDevice result becomes the key and the literal on the right
			// becomes the value.
			nameToken[PaneStream.ListDevice(166)] = 40;
			nameToken[PaneStream.ListDevice(31364)] = 41;
			nameToken[PaneStream.ListDevice(31367)] = 42;
			nameToken[PaneStream.ListDevice(31370)] = 43;
			nameToken[PaneStream.ListDevice(31373)] = 44;
			nameToken[PaneStream.ListDevice(31376)] = 45;
			nameToken[PaneStream.ListDevice(31379)] = 46;
			nameToken[PaneStream.ListDevice(31382)] = 47;
			nameToken[PaneStream.ListDevice(31385)] = 48;
			nameToken[PaneStream.ListDevice(31388)] = 49;
			nameToken[PaneStream.ListDevice(31391)] = 50;
			nameToken[PaneStream.ListDevice(31394)] = 51;
			nameToken[PaneStream.ListDevice(31397)] = 52;
			nameToken[PaneStream.ListDevice(31400)] = 53;
			nameToken[PaneStream.ListDevice(163)] = 54;
			nameToken[PaneStream.ListDevice(31403)] = 55;
			nameToken[PaneStream.ListDevice(31406)] = 56;
			nameToken[PaneStream.ListDevice(31409)] = 57;
			nameToken[PaneStream.ListDevice(31412)] = 58;
			nameToken[PaneStream.ListDevice(31415)] = 59;
			nameToken[PaneStream.ListDevice(31438)] = 60;
			nameToken[PaneStream.ListDevice(31457)] = 61;
			nameToken[PaneStream.ListDevice(31482)] = 62;
			nameToken[PaneStream.ListDevice(31505)] = 63;
			nameToken[PaneStream.ListDevice(32229)] = 64;
			nameToken[PaneStream.ListDevice(31545)] = 65;
			nameToken[PaneStream.ListDevice(31548)] = 66;
			nameToken[PaneStream.ListDevice(31551)] = 67;
			nameToken[PaneStream.ListDevice(31554)] = 68;
			nameToken[PaneStream.ListDevice(31557)] = 69;
			nameToken[PaneStream.ListDevice(31560)] = 70;
			nameToken[PaneStream.ListDevice(31563)] = 71;
			nameToken[PaneStream.ListDevice(31566)] = 72;
			nameToken[PaneStream.ListDevice(31569)] = 73;
			nameToken[PaneStream.ListDevice(31572)] = 74;
			nameToken[PaneStream.ListDevice(31575)] = 75;
			nameToken[PaneStream.ListDevice(31578)] = 76;
			nameToken[PaneStream.ListDevice(31581)] = 77;
			nameToken[PaneStream.ListDevice(31584)] = 78;
			nameToken[PaneStream.ListDevice(31587)] = 79;
			nameToken[PaneStream.ListDevice(31590)] = 80;
			nameToken[PaneStream.ListDevice(31593)] = 81;
			nameToken[PaneStream.ListDevice(31596)] = 82;
			nameToken[PaneStream.ListDevice(31599)] = 83;
			nameToken[PaneStream.ListDevice(31602)] = 84;
			nameToken[PaneStream.ListDevice(31605)] = 85;
			nameToken[PaneStream.ListDevice(31608)] = 86;
			nameToken[PaneStream.ListDevice(31611)] = 87;
			nameToken[PaneStream.ListDevice(31614)] = 88;
			nameToken[PaneStream.ListDevice(31617)] = 89;
			nameToken[PaneStream.ListDevice(31620)] = 90;
			nameToken[PaneStream.ListDevice(31623)] = 91;
			nameToken[PaneStream.ListDevice(31642)] = 92;
			nameToken[PaneStream.ListDevice(31649)] = 93;
			nameToken[PaneStream.ListDevice(31670)] = 94;
			// Worked trace of a repeated key: the argument 32041 is used here with 95, and again
			// with 97, 109, 111, 112, 117 and 125. If ListDevice returns the same string for the
			// same argument, that entry is written seven times and ends at 125. None of 95, 97,
			// 109, 111, 112 or 117 stays in the table under that key. With six repeats among 223
			// assignments, the table holds at most 217 entries.
			nameToken[PaneStream.ListDevice(32041)] = 95;
			// The value 96 is paired with 38015, which is passed to ListDevice like the rest. The
			// surrounding values 95 and 97 both go to the key from 32041, so after the fill, 96 is
			// the only number in this stretch that stays stored.
			nameToken[PaneStream.ListDevice(38015)] = 96;
			nameToken[PaneStream.ListDevice(32041)] = 97;
			nameToken[PaneStream.ListDevice(32054)] = 98;
			nameToken[PaneStream.ListDevice(31762)] = 99;
			nameToken[PaneStream.ListDevice(32083)] = 100;
			nameToken[PaneStream.ListDevice(32164)] = 101;
			nameToken[PaneStream.ListDevice(31961)] = 102;
			nameToken[PaneStream.ListDevice(31974)] = 103;
			nameToken[PaneStream.ListDevice(32251)] = 104;
			nameToken[PaneStream.ListDevice(32181)] = 105;
			nameToken[PaneStream.ListDevice(33275)] = 106;
			nameToken[PaneStream.ListDevice(31882)] = 107;
			nameToken[PaneStream.ListDevice(32483)] = 108;
			nameToken[PaneStream.ListDevice(32041)] = 109;
			nameToken[PaneStream.ListDevice(33388)] = 110;
			nameToken[PaneStream.ListDevice(32041)] = 111;
			nameToken[PaneStream.ListDevice(32041)] = 112;
			nameToken[PaneStream.ListDevice(31526)] = 113;
			nameToken[PaneStream.ListDevice(31031)] = 114;
			nameToken[PaneStream.ListDevice(31830)] = 115;
			nameToken[PaneStream.ListDevice(32108)] = 116;
			// This write of 117 to the key from 32041 is overwritten later by 125. If the later
			// statement were removed, or moved above this one, the key would keep 117 instead.
			nameToken[PaneStream.ListDevice(32041)] = 117;
			nameToken[PaneStream.ListDevice(31948)] = 118;
			nameToken[PaneStream.ListDevice(32416)] = 119;
			nameToken[PaneStream.ListDevice(32272)] = 120;
			nameToken[PaneStream.ListDevice(32636)] = 121;
			nameToken[PaneStream.ListDevice(33740)] = 122;
			nameToken[PaneStream.ListDevice(31909)] = 123;
			nameToken[PaneStream.ListDevice(32561)] = 124;
			// This is the last write for the key from 32041, so it fixes that entry at 125 in
			// nameToken. It also makes 125 the only value among this argument's seven statements
			// that a lookup can return.
			nameToken[PaneStream.ListDevice(32041)] = 125;
			nameToken[PaneStream.ListDevice(33853)] = 126;
			nameToken[PaneStream.ListDevice(33369)] = 127;
			nameToken[PaneStream.ListDevice(31691)] = 128;
			nameToken[PaneStream.ListDevice(31712)] = 129;
			nameToken[PaneStream.ListDevice(31721)] = 130;
			nameToken[PaneStream.ListDevice(31790)] = 131;
			nameToken[PaneStream.ListDevice(31755)] = 132;
			nameToken[PaneStream.ListDevice(32741)] = 133;
			nameToken[PaneStream.ListDevice(31775)] = 134;
			nameToken[PaneStream.ListDevice(32326)] = 135;
			nameToken[PaneStream.ListDevice(32917)] = 136;
			nameToken[PaneStream.ListDevice(32434)] = 137;
			nameToken[PaneStream.ListDevice(31855)] = 138;
			nameToken[PaneStream.ListDevice(32610)] = 139;
			nameToken[PaneStream.ListDevice(32855)] = 140;
			nameToken[PaneStream.ListDevice(32834)] = 141;
			nameToken[PaneStream.ListDevice(32283)] = 142;
			nameToken[PaneStream.ListDevice(32760)] = 143;
			nameToken[PaneStream.ListDevice(32677)] = 144;
			nameToken[PaneStream.ListDevice(32811)] = 145;
			nameToken[PaneStream.ListDevice(32890)] = 146;
			nameToken[PaneStream.ListDevice(32240)] = 147;
			nameToken[PaneStream.ListDevice(32631)] = 148;
			nameToken[PaneStream.ListDevice(32022)] = 149;
			nameToken[PaneStream.ListDevice(31993)] = 150;
			nameToken[PaneStream.ListDevice(32352)] = 151;
			nameToken[PaneStream.ListDevice(32587)] = 152;
			nameToken[PaneStream.ListDevice(32488)] = 153;
			nameToken[PaneStream.ListDevice(32135)] = 154;
			nameToken[PaneStream.ListDevice(32707)] = 155;
			nameToken[PaneStream.ListDevice(32662)] = 156;
			nameToken[PaneStream.ListDevice(32784)] = 157;
			nameToken[PaneStream.ListDevice(32204)] = 158;
			nameToken[PaneStream.ListDevice(32991)] = 159;
			nameToken[PaneStream.ListDevice(32936)] = 160;
			nameToken[PaneStream.ListDevice(32949)] = 161;
			nameToken[PaneStream.ListDevice(33015)] = 162;
			nameToken[PaneStream.ListDevice(32972)] = 163;
			nameToken[PaneStream.ListDevice(33004)] = 164;
			nameToken[PaneStream.ListDevice(32429)] = 165;
			nameToken[PaneStream.ListDevice(33028)] = 166;
			nameToken[PaneStream.ListDevice(33100)] = 167;
			nameToken[PaneStream.ListDevice(33045)] = 168;
			nameToken[PaneStream.ListDevice(33058)] = 169;
			nameToken[PaneStream.ListDevice(33081)] = 170;
			nameToken[PaneStream.ListDevice(33168)] = 171;
			nameToken[PaneStream.ListDevice(33113)] = 172;
			nameToken[PaneStream.ListDevice(33126)] = 173;
			nameToken[PaneStream.ListDevice(33149)] = 174;
			nameToken[PaneStream.ListDevice(32655)] = 175;
			nameToken[PaneStream.ListDevice(33181)] = 176;
			nameToken[PaneStream.ListDevice(33249)] = 177;
			nameToken[PaneStream.ListDevice(33194)] = 178;
			nameToken[PaneStream.ListDevice(33207)] = 179;
			nameToken[PaneStream.ListDevice(33262)] = 180;
			nameToken[PaneStream.ListDevice(33230)] = 181;
			nameToken[PaneStream.ListDevice(32873)] = 182;
			nameToken[PaneStream.ListDevice(32470)] = 183;
			nameToken[PaneStream.ListDevice(33343)] = 184;
			nameToken[PaneStream.ListDevice(33288)] = 185;
			nameToken[PaneStream.ListDevice(33301)] = 186;
			nameToken[PaneStream.ListDevice(33324)] = 187;
			nameToken[PaneStream.ListDevice(33356)] = 188;
			nameToken[PaneStream.ListDevice(32696)] = 189;
			nameToken[PaneStream.ListDevice(32566)] = 190;
			nameToken[PaneStream.ListDevice(33456)] = 191;
			nameToken[PaneStream.ListDevice(33401)] = 192;
			nameToken[PaneStream.ListDevice(33414)] = 193;
			nameToken[PaneStream.ListDevice(33480)] = 194;
			nameToken[PaneStream.ListDevice(33437)] = 195;
			nameToken[PaneStream.ListDevice(33469)] = 196;
			nameToken[PaneStream.ListDevice(32513)] = 197;
			nameToken[PaneStream.ListDevice(33493)] = 198;
			nameToken[PaneStream.ListDevice(33565)] = 199;
			nameToken[PaneStream.ListDevice(33510)] = 200;
			nameToken[PaneStream.ListDevice(33523)] = 201;
			nameToken[PaneStream.ListDevice(33546)] = 202;
			nameToken[PaneStream.ListDevice(33633)] = 203;
			nameToken[PaneStream.ListDevice(33578)] = 204;
			nameToken[PaneStream.ListDevice(33591)] = 205;
			nameToken[PaneStream.ListDevice(33614)] = 206;
			nameToken[PaneStream.ListDevice(32866)] = 207;
			nameToken[PaneStream.ListDevice(33646)] = 208;
			nameToken[PaneStream.ListDevice(33714)] = 209;
			nameToken[PaneStream.ListDevice(33659)] = 210;
			nameToken[PaneStream.ListDevice(33672)] = 211;
			nameToken[PaneStream.ListDevice(33727)] = 212;
			nameToken[PaneStream.ListDevice(33695)] = 213;
			nameToken[PaneStream.ListDevice(32728)] = 214;
			nameToken[PaneStream.ListDevice(32548)] = 215;
			nameToken[PaneStream.ListDevice(33808)] = 216;
			nameToken[PaneStream.ListDevice(33753)] = 217;
			nameToken[PaneStream.ListDevice(33766)] = 218;
			nameToken[PaneStream.ListDevice(33789)] = 219;
			nameToken[PaneStream.ListDevice(33821)] = 220;
			nameToken[PaneStream.ListDevice(32773)] = 221;
			// The values run without gaps from 0 to 222, and this statement writes the highest
			// one. Because repeated keys collapse into one entry, the dictionary's Count is
			// smaller than 223. So the number of entries cannot be used to work out the highest
			// stored value.
			nameToken[PaneStream.ListDevice(33834)] = 222;
		}

		/// <summary>
		/// Fills userDataCollection with the same argument-to-number pairs as UncheckAspect, in the
		/// same order. After both methods have run, a given key gives the same number from either
		/// table. The two dictionaries are separate objects, so editing one method's list, or
		/// changing an entry in one table, leaves the other unchanged.
		/// </summary>
		private static void ClearPane()
		{
			// As in the other method, the new empty dictionary is assigned to the field before it
			// is filled. An exception partway through leaves userDataCollection holding only the
			// entries written up to that point.
			userDataCollection = new Dictionary<string, int>();
			// Numbering starts at 0 here too. The indexer overwrites on a repeated key and throws
			// only for a null key, so the repeated arguments below do not stop the fill.
			userDataCollection[PaneStream.ListDevice(30922)] = 0;
			userDataCollection[PaneStream.ListDevice(30933)] = 1;
			userDataCollection[PaneStream.ListDevice(30946)] = 2;
			userDataCollection[PaneStream.ListDevice(30963)] = 3;
			userDataCollection[PaneStream.ListDevice(30984)] = 4;
			userDataCollection[PaneStream.ListDevice(30997)] = 5;
			userDataCollection[PaneStream.ListDevice(31012)] = 6;
			userDataCollection[PaneStream.ListDevice(31807)] = 7;
			userDataCollection[PaneStream.ListDevice(31052)] = 8;
			userDataCollection[PaneStream.ListDevice(31071)] = 9;
			userDataCollection[PaneStream.ListDevice(31092)] = 10;
			userDataCollection[PaneStream.ListDevice(31109)] = 11;
			userDataCollection[PaneStream.ListDevice(31118)] = 12;
			userDataCollection[PaneStream.ListDevice(31129)] = 13;
			userDataCollection[PaneStream.ListDevice(31142)] = 14;
			userDataCollection[PaneStream.ListDevice(31155)] = 15;
			userDataCollection[PaneStream.ListDevice(31166)] = 16;
			userDataCollection[PaneStream.ListDevice(31175)] = 17;
			userDataCollection[PaneStream.ListDevice(31182)] = 18;
			userDataCollection[PaneStream.ListDevice(31189)] = 19;
			userDataCollection[PaneStream.ListDevice(31200)] = 20;
			userDataCollection[PaneStream.ListDevice(31209)] = 21;
			userDataCollection[PaneStream.ListDevice(31218)] = 22;
			userDataCollection[PaneStream.ListDevice(31225)] = 23;
			userDataCollection[PaneStream.ListDevice(31236)] = 24;
			userDataCollection[PaneStream.ListDevice(31247)] = 25;
			userDataCollection[PaneStream.ListDevice(31256)] = 26;
			userDataCollection[PaneStream.ListDevice(31267)] = 27;
			userDataCollection[PaneStream.ListDevice(31286)] = 28;
			userDataCollection[PaneStream.ListDevice(31295)] = 29;
			userDataCollection[PaneStream.ListDevice(31306)] = 30;
			userDataCollection[PaneStream.ListDevice(31321)] = 31;
			userDataCollection[PaneStream.ListDevice(31338)] = 32;
			userDataCollection[PaneStream.ListDevice(31343)] = 33;
			userDataCollection[PaneStream.ListDevice(31346)] = 34;
			userDataCollection[PaneStream.ListDevice(31349)] = 35;
			userDataCollection[PaneStream.ListDevice(31352)] = 36;
			userDataCollection[PaneStream.ListDevice(31355)] = 37;
			userDataCollection[PaneStream.ListDevice(31358)] = 38;
			userDataCollection[PaneStream.ListDevice(31361)] = 39;
			userDataCollection[PaneStream.ListDevice(166)] = 40;
			userDataCollection[PaneStream.ListDevice(31364)] = 41;
			userDataCollection[PaneStream.ListDevice(31367)] = 42;
			userDataCollection[PaneStream.ListDevice(31370)] = 43;
			userDataCollection[PaneStream.ListDevice(31373)] = 44;
			userDataCollection[PaneStream.ListDevice(31376)] = 45;
			userDataCollection[PaneStream.ListDevice(31379)] = 46;
			userDataCollection[PaneStream.ListDevice(31382)] = 47;
			userDataCollection[PaneStream.ListDevice(31385)] = 48;
			userDataCollection[PaneStream.ListDevice(31388)] = 49;
			userDataCollection[PaneStream.ListDevice(31391)] = 50;
			userDataCollection[PaneStream.ListDevice(31394)] = 51;
			userDataCollection[PaneStream.ListDevice(31397)] = 52;
			userDataCollection[PaneStream.ListDevice(31400)] = 53;
			userDataCollection[PaneStream.ListDevice(163)] = 54;
			userDataCollection[PaneStream.ListDevice(31403)] = 55;
			userDataCollection[PaneStream.ListDevice(31406)] = 56;
			userDataCollection[PaneStream.ListDevice(31409)] = 57;
			userDataCollection[PaneStream.ListDevice(31412)] = 58;
			userDataCollection[PaneStream.ListDevice(31415)] = 59;
			userDataCollection[PaneStream.ListDevice(31438)] = 60;
			userDataCollection[PaneStream.ListDevice(31457)] = 61;
			userDataCollection[PaneStream.ListDevice(31482)] = 62;
			userDataCollection[PaneStream.ListDevice(31505)] = 63;
			userDataCollection[PaneStream.ListDevice(32229)] = 64;
			userDataCollection[PaneStream.ListDevice(31545)] = 65;
			userDataCollection[PaneStream.ListDevice(31548)] = 66;
			userDataCollection[PaneStream.ListDevice(31551)] = 67;
			userDataCollection[PaneStream.ListDevice(31554)] = 68;
			userDataCollection[PaneStream.ListDevice(31557)] = 69;
			userDataCollection[PaneStream.ListDevice(31560)] = 70;
			userDataCollection[PaneStream.ListDevice(31563)] = 71;
			userDataCollection[PaneStream.ListDevice(31566)] = 72;
			userDataCollection[PaneStream.ListDevice(31569)] = 73;
			userDataCollection[PaneStream.ListDevice(31572)] = 74;
			userDataCollection[PaneStream.ListDevice(31575)] = 75;
			userDataCollection[PaneStream.ListDevice(31578)] = 76;
			userDataCollection[PaneStream.ListDevice(31581)] = 77;
			userDataCollection[PaneStream.ListDevice(31584)] = 78;
			userDataCollection[PaneStream.ListDevice(31587)] = 79;
			userDataCollection[PaneStream.ListDevice(31590)] = 80;
			userDataCollection[PaneStream.ListDevice(31593)] = 81;
			userDataCollection[PaneStream.ListDevice(31596)] = 82;
			userDataCollection[PaneStream.ListDevice(31599)] = 83;
			userDataCollection[PaneStream.ListDevice(31602)] = 84;
			userDataCollection[PaneStream.ListDevice(31605)] = 85;
			userDataCollection[PaneStream.ListDevice(31608)] = 86;
			userDataCollection[PaneStream.ListDevice(31611)] = 87;
			userDataCollection[PaneStream.ListDevice(31614)] = 88;
			userDataCollection[PaneStream.ListDevice(31617)] = 89;
			userDataCollection[PaneStream.ListDevice(31620)] = 90;
			userDataCollection[PaneStream.ListDevice(31623)] = 91;
			userDataCollection[PaneStream.ListDevice(31642)] = 92;
			userDataCollection[PaneStream.ListDevice(31649)] = 93;
			userDataCollection[PaneStream.ListDevice(31670)] = 94;
			// As in nameToken, the key from 32041 is written here with 95 and later with 97, 109,
			// 111, 112, 117 and 125, so it also ends at 125 in this table. To keep the two tables
			// equal, any change to these repeated statements must be made in both methods.
			userDataCollection[PaneStream.ListDevice(32041)] = 95;
			userDataCollection[PaneStream.ListDevice(38015)] = 96;
			userDataCollection[PaneStream.ListDevice(32041)] = 97;
			userDataCollection[PaneStream.ListDevice(32054)] = 98;
			userDataCollection[PaneStream.ListDevice(31762)] = 99;
			userDataCollection[PaneStream.ListDevice(32083)] = 100;
			userDataCollection[PaneStream.ListDevice(32164)] = 101;
			userDataCollection[PaneStream.ListDevice(31961)] = 102;
			userDataCollection[PaneStream.ListDevice(31974)] = 103;
			userDataCollection[PaneStream.ListDevice(32251)] = 104;
			userDataCollection[PaneStream.ListDevice(32181)] = 105;
			userDataCollection[PaneStream.ListDevice(33275)] = 106;
			userDataCollection[PaneStream.ListDevice(31882)] = 107;
			userDataCollection[PaneStream.ListDevice(32483)] = 108;
			userDataCollection[PaneStream.ListDevice(32041)] = 109;
			userDataCollection[PaneStream.ListDevice(33388)] = 110;
			userDataCollection[PaneStream.ListDevice(32041)] = 111;
			userDataCollection[PaneStream.ListDevice(32041)] = 112;
			userDataCollection[PaneStream.ListDevice(31526)] = 113;
			userDataCollection[PaneStream.ListDevice(31031)] = 114;
			userDataCollection[PaneStream.ListDevice(31830)] = 115;
			userDataCollection[PaneStream.ListDevice(32108)] = 116;
			userDataCollection[PaneStream.ListDevice(32041)] = 117;
			userDataCollection[PaneStream.ListDevice(31948)] = 118;
			userDataCollection[PaneStream.ListDevice(32416)] = 119;
			userDataCollection[PaneStream.ListDevice(32272)] = 120;
			userDataCollection[PaneStream.ListDevice(32636)] = 121;
			userDataCollection[PaneStream.ListDevice(33740)] = 122;
			userDataCollection[PaneStream.ListDevice(31909)] = 123;
			userDataCollection[PaneStream.ListDevice(32561)] = 124;
			// This is the last write for the key from 32041 in userDataCollection, giving 125. It
			// matches the final value that key holds in nameToken.
			userDataCollection[PaneStream.ListDevice(32041)] = 125;
			userDataCollection[PaneStream.ListDevice(33853)] = 126;
			userDataCollection[PaneStream.ListDevice(33369)] = 127;
			userDataCollection[PaneStream.ListDevice(31691)] = 128;
			userDataCollection[PaneStream.ListDevice(31712)] = 129;
			userDataCollection[PaneStream.ListDevice(31721)] = 130;
			userDataCollection[PaneStream.ListDevice(31790)] = 131;
			userDataCollection[PaneStream.ListDevice(31755)] = 132;
			userDataCollection[PaneStream.ListDevice(32741)] = 133;
			userDataCollection[PaneStream.ListDevice(31775)] = 134;
			userDataCollection[PaneStream.ListDevice(32326)] = 135;
			userDataCollection[PaneStream.ListDevice(32917)] = 136;
			userDataCollection[PaneStream.ListDevice(32434)] = 137;
			userDataCollection[PaneStream.ListDevice(31855)] = 138;
			userDataCollection[PaneStream.ListDevice(32610)] = 139;
			userDataCollection[PaneStream.ListDevice(32855)] = 140;
			userDataCollection[PaneStream.ListDevice(32834)] = 141;
			userDataCollection[PaneStream.ListDevice(32283)] = 142;
			userDataCollection[PaneStream.ListDevice(32760)] = 143;
			userDataCollection[PaneStream.ListDevice(32677)] = 144;
			userDataCollection[PaneStream.ListDevice(32811)] = 145;
			userDataCollection[PaneStream.ListDevice(32890)] = 146;
			userDataCollection[PaneStream.ListDevice(32240)] = 147;
			userDataCollection[PaneStream.ListDevice(32631)] = 148;
			userDataCollection[PaneStream.ListDevice(32022)] = 149;
			userDataCollection[PaneStream.ListDevice(31993)] = 150;
			userDataCollection[PaneStream.ListDevice(32352)] = 151;
			userDataCollection[PaneStream.ListDevice(32587)] = 152;
			userDataCollection[PaneStream.ListDevice(32488)] = 153;
			userDataCollection[PaneStream.ListDevice(32135)] = 154;
			userDataCollection[PaneStream.ListDevice(32707)] = 155;
			userDataCollection[PaneStream.ListDevice(32662)] = 156;
			userDataCollection[PaneStream.ListDevice(32784)] = 157;
			userDataCollection[PaneStream.ListDevice(32204)] = 158;
			userDataCollection[PaneStream.ListDevice(32991)] = 159;
			userDataCollection[PaneStream.ListDevice(32936)] = 160;
			userDataCollection[PaneStream.ListDevice(32949)] = 161;
			userDataCollection[PaneStream.ListDevice(33015)] = 162;
			userDataCollection[PaneStream.ListDevice(32972)] = 163;
			userDataCollection[PaneStream.ListDevice(33004)] = 164;
			userDataCollection[PaneStream.ListDevice(32429)] = 165;
			userDataCollection[PaneStream.ListDevice(33028)] = 166;
			userDataCollection[PaneStream.ListDevice(33100)] = 167;
			userDataCollection[PaneStream.ListDevice(33045)] = 168;
			userDataCollection[PaneStream.ListDevice(33058)] = 169;
			userDataCollection[PaneStream.ListDevice(33081)] = 170;
			userDataCollection[PaneStream.ListDevice(33168)] = 171;
			userDataCollection[PaneStream.ListDevice(33113)] = 172;
			userDataCollection[PaneStream.ListDevice(33126)] = 173;
			userDataCollection[PaneStream.ListDevice(33149)] = 174;
			userDataCollection[PaneStream.ListDevice(32655)] = 175;
			userDataCollection[PaneStream.ListDevice(33181)] = 176;
			userDataCollection[PaneStream.ListDevice(33249)] = 177;
			userDataCollection[PaneStream.ListDevice(33194)] = 178;
			userDataCollection[PaneStream.ListDevice(33207)] = 179;
			userDataCollection[PaneStream.ListDevice(33262)] = 180;
			userDataCollection[PaneStream.ListDevice(33230)] = 181;
			userDataCollection[PaneStream.ListDevice(32873)] = 182;
			userDataCollection[PaneStream.ListDevice(32470)] = 183;
			userDataCollection[PaneStream.ListDevice(33343)] = 184;
			userDataCollection[PaneStream.ListDevice(33288)] = 185;
			userDataCollection[PaneStream.ListDevice(33301)] = 186;
			userDataCollection[PaneStream.ListDevice(33324)] = 187;
			userDataCollection[PaneStream.ListDevice(33356)] = 188;
			userDataCollection[PaneStream.ListDevice(32696)] = 189;
			userDataCollection[PaneStream.ListDevice(32566)] = 190;
			userDataCollection[PaneStream.ListDevice(33456)] = 191;
			userDataCollection[PaneStream.ListDevice(33401)] = 192;
			userDataCollection[PaneStream.ListDevice(33414)] = 193;
			userDataCollection[PaneStream.ListDevice(33480)] = 194;
			userDataCollection[PaneStream.ListDevice(33437)] = 195;
			userDataCollection[PaneStream.ListDevice(33469)] = 196;
			userDataCollection[PaneStream.ListDevice(32513)] = 197;
			userDataCollection[PaneStream.ListDevice(33493)] = 198;
			userDataCollection[PaneStream.ListDevice(33565)] = 199;
			userDataCollection[PaneStream.ListDevice(33510)] = 200;
			userDataCollection[PaneStream.ListDevice(33523)] = 201;
			userDataCollection[PaneStream.ListDevice(33546)] = 202;
			userDataCollection[PaneStream.ListDevice(33633)] = 203;
			userDataCollection[PaneStream.ListDevice(33578)] = 204;
			userDataCollection[PaneStream.ListDevice(33591)] = 205;
			userDataCollection[PaneStream.ListDevice(33614)] = 206;
			userDataCollection[PaneStream.ListDevice(32866)] = 207;
			userDataCollection[PaneStream.ListDevice(33646)] = 208;
			userDataCollection[PaneStream.ListDevice(33714)] = 209;
			userDataCollection[PaneStream.ListDevice(33659)] = 210;
			userDataCollection[PaneStream.ListDevice(33672)] = 211;
			userDataCollection[PaneStream.ListDevice(33727)] = 212;
			userDataCollection[PaneStream.ListDevice(33695)] = 213;
			userDataCollection[PaneStream.ListDevice(32728)] = 214;
			userDataCollection[PaneStream.ListDevice(32548)] = 215;
			userDataCollection[PaneStream.ListDevice(33808)] = 216;
			userDataCollection[PaneStream.ListDevice(33753)] = 217;
			userDataCollection[PaneStream.ListDevice(33766)] = 218;
			userDataCollection[PaneStream.ListDevice(33789)] = 219;
			userDataCollection[PaneStream.ListDevice(33821)] = 220;
			userDataCollection[PaneStream.ListDevice(32773)] = 221;
			// Writes the highest value, 222, and ends the fill. From here on, userDataCollection
			// holds the complete table, built from the same argument list as nameToken.
			userDataCollection[PaneStream.ListDevice(33834)] = 222;
		}
	}
}
