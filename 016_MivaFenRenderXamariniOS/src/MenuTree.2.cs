/*
 * Part of MenuTree, an ImageProvider subclass, that sets two fixed values when an instance is
 * built and fills two static string-to-integer lookup tables. Each table maps strings returned by
 * ServerFactory.QuoteComponent, called with integer arguments, to position numbers 0 through 222,
 * in the order the assignments are written. ChangePackage fills rootName and ResolveDevice fills
 * logMap with the same sequence of argument-and-value pairs, so both tables end up with the same
 * contents. Each method puts a newly built dictionary into its field instead of updating the old
 * one.
 */
using Foundation;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UIKit;

namespace MivaFen.Render.Xamarin.iOS
{
	internal partial class MenuTree : ImageProvider
	{
		/// <summary>
		/// Takes no arguments. The implicit call to the parameterless ImageProvider constructor
		/// runs before the two assignments below, so any value these members got from the base
		/// constructor or from field initializers is replaced here.
		/// </summary>
		internal MenuTree()
		{
			// Sets categoryAvailable to 2048 on every new instance. Nothing in this constructor
			// reads it afterwards, so the number only matters to code that later reads the member.
			this.categoryAvailable = 2048;
			// ConnectQueue is set to 256 on every construction. It is written without the this
			// qualifier. If it is a static member, each new MenuTree resets the value shared by
			// all instances; otherwise it is per instance, like the line above.
			ConnectQueue = 256;
		}

		/// <summary>
		/// Builds rootName from scratch. Every call allocates a new Dictionary and fills it with
		/// 223 indexer assignments whose values run from 0 to 222 in written order. The indexer
		/// adds a missing key or overwrites an existing one, so a repeated key never throws and
		/// keeps the value from its last assignment. The only input the method reads is the strings
		/// ServerFactory.QuoteComponent returns.
		/// </summary>
		private static void ChangePackage()
		{
			// The previous dictionary, if any, is replaced rather than cleared, so references to
			// the old instance held elsewhere keep their old contents. The default comparer is
			// used, so keys match only by exact, case-sensitive ordinal string equality.
			rootName = new Dictionary<string, int>();
			// The key is whatever string QuoteComponent returns for the integer. The integer is
			// only passed to that call and is not stored. The value is the entry's position in
			// this list, starting at 0 here.
			rootName[ServerFactory.QuoteComponent(30922)] = 0;
			rootName[ServerFactory.QuoteComponent(30933)] = 1;
			rootName[ServerFactory.QuoteComponent(30946)] = 2;
			rootName[ServerFactory.QuoteComponent(30963)] = 3;
			rootName[ServerFactory.QuoteComponent(30984)] = 4;
			rootName[ServerFactory.QuoteComponent(30997)] = 5;
			rootName[ServerFactory.QuoteComponent(31012)] = 6;
			// Arguments need not rise with the values. 31807 falls between the neighbouring
			// arguments 31012 and 31052 in size, yet gets 7, because the value comes from the
			// position in the list and not from the argument.
			rootName[ServerFactory.QuoteComponent(31807)] = 7;
			rootName[ServerFactory.QuoteComponent(31052)] = 8;
			rootName[ServerFactory.QuoteComponent(31071)] = 9;
			rootName[ServerFactory.QuoteComponent(31092)] = 10;
			rootName[ServerFactory.QuoteComponent(31109)] = 11;
			rootName[ServerFactory.QuoteComponent(31118)] = 12;
			rootName[ServerFactory.QuoteComponent(31129)] = 13;
			rootName[ServerFactory.QuoteComponent(31142)] = 14;
			rootName[ServerFactory.QuoteComponent(31155)] = 15;
			rootName[ServerFactory.QuoteComponent(31166)] = 16;
			rootName[ServerFactory.QuoteComponent(31175)] = 17;
			rootName[ServerFactory.QuoteComponent(31182)] = 18;
			rootName[ServerFactory.QuoteComponent(31189)] = 19;
			rootName[ServerFactory.QuoteComponent(31200)] = 20;
			rootName[ServerFactory.QuoteComponent(31209)] = 21;
			rootName[ServerFactory.QuoteComponent(31218)] = 22;
			rootName[ServerFactory.QuoteComponent(31225)] = 23;
			rootName[ServerFactory.QuoteComponent(31236)] = 24;
			rootName[ServerFactory.QuoteComponent(31247)] = 25;
			rootName[ServerFactory.QuoteComponent(31256)] = 26;
			rootName[ServerFactory.QuoteComponent(31267)] = 27;
			rootName[ServerFactory.QuoteComponent(31286)] = 28;
			rootName[ServerFactory.QuoteComponent(31295)] = 29;
			rootName[ServerFactory.QuoteComponent(31306)] = 30;
			rootName[ServerFactory.QuoteComponent(31321)] = 31;
			rootName[ServerFactory.QuoteComponent(31338)] = 32;
			rootName[ServerFactory.QuoteComponent(31343)] = 33;
			rootName[ServerFactory.QuoteComponent(31346)] = 34;
			rootName[ServerFactory.QuoteComponent(31349)] = 35;
			rootName[ServerFactory.QuoteComponent(31352)] = 36;
			rootName[ServerFactory.QuoteComponent(31355)] = 37;
			rootName[ServerFactory.QuoteComponent(31358)] = 38;
			rootName[ServerFactory.QuoteComponent(31361)] = 39;
			// Argument 166 differs from the five-digit arguments around it but is handled the same
			// way: the string QuoteComponent returns for it becomes the key for value 40.
			rootName[ServerFactory.QuoteComponent(166)] = 40;
			rootName[ServerFactory.QuoteComponent(31364)] = 41;
			rootName[ServerFactory.QuoteComponent(31367)] = 42;
			rootName[ServerFactory.QuoteComponent(31370)] = 43;
			rootName[ServerFactory.QuoteComponent(31373)] = 44;
			rootName[ServerFactory.QuoteComponent(31376)] = 45;
			rootName[ServerFactory.QuoteComponent(31379)] = 46;
			rootName[ServerFactory.QuoteComponent(31382)] = 47;
			rootName[ServerFactory.QuoteComponent(31385)] = 48;
			rootName[ServerFactory.QuoteComponent(31388)] = 49;
			rootName[ServerFactory.QuoteComponent(31391)] = 50;
			rootName[ServerFactory.QuoteComponent(31394)] = 51;
			rootName[ServerFactory.QuoteComponent(31397)] = 52;
			rootName[ServerFactory.QuoteComponent(31400)] = 53;
			// Like 166 above, the small argument 163 gets the next position in sequence, 54.
			rootName[ServerFactory.QuoteComponent(163)] = 54;
			rootName[ServerFactory.QuoteComponent(31403)] = 55;
			rootName[ServerFactory.QuoteComponent(31406)] = 56;
			rootName[ServerFactory.QuoteComponent(31409)] = 57;
			rootName[ServerFactory.QuoteComponent(31412)] = 58;
			rootName[ServerFactory.QuoteComponent(31415)] = 59;
			rootName[ServerFactory.QuoteComponent(31438)] = 60;
			rootName[ServerFactory.QuoteComponent(31457)] = 61;
			rootName[ServerFactory.QuoteComponent(31482)] = 62;
			rootName[ServerFactory.QuoteComponent(31505)] = 63;
			rootName[ServerFactory.QuoteComponent(32229)] = 64;
			rootName[ServerFactory.QuoteComponent(31545)] = 65;
			rootName[ServerFactory.QuoteComponent(31548)] = 66;
			rootName[ServerFactory.QuoteComponent(31551)] = 67;
			rootName[ServerFactory.QuoteComponent(31554)] = 68;
			rootName[ServerFactory.QuoteComponent(31557)] = 69;
			rootName[ServerFactory.QuoteComponent(31560)] = 70;
			rootName[ServerFactory.QuoteComponent(31563)] = 71;
			rootName[ServerFactory.QuoteComponent(31566)] = 72;
			rootName[ServerFactory.QuoteComponent(31569)] = 73;
			rootName[ServerFactory.QuoteComponent(31572)] = 74;
			rootName[ServerFactory.QuoteComponent(31575)] = 75;
			rootName[ServerFactory.QuoteComponent(31578)] = 76;
			rootName[ServerFactory.QuoteComponent(31581)] = 77;
			rootName[ServerFactory.QuoteComponent(31584)] = 78;
			rootName[ServerFactory.QuoteComponent(31587)] = 79;
			rootName[ServerFactory.QuoteComponent(31590)] = 80;
			rootName[ServerFactory.QuoteComponent(31593)] = 81;
			rootName[ServerFactory.QuoteComponent(31596)] = 82;
			rootName[ServerFactory.QuoteComponent(31599)] = 83;
			rootName[ServerFactory.QuoteComponent(31602)] = 84;
			rootName[ServerFactory.QuoteComponent(31605)] = 85;
			rootName[ServerFactory.QuoteComponent(31608)] = 86;
			rootName[ServerFactory.QuoteComponent(31611)] = 87;
			rootName[ServerFactory.QuoteComponent(31614)] = 88;
			rootName[ServerFactory.QuoteComponent(31617)] = 89;
			rootName[ServerFactory.QuoteComponent(31620)] = 90;
			rootName[ServerFactory.QuoteComponent(31623)] = 91;
			rootName[ServerFactory.QuoteComponent(31642)] = 92;
			rootName[ServerFactory.QuoteComponent(31649)] = 93;
			rootName[ServerFactory.QuoteComponent(31670)] = 94;
			// QuoteComponent(32041) first appears here with value 95. It is assigned again for 97,
			// 109, 111, 112, 117 and 125. Each assignment overwrites the one before, so once the
			// method finishes, a lookup of that string gives 125. None of 95, 97, 109, 111, 112 or
			// 117 remains as a value in the table, because each of those values is used only for
			// this argument.
			rootName[ServerFactory.QuoteComponent(32041)] = 95;
			rootName[ServerFactory.QuoteComponent(38015)] = 96;
			// This is the second use of argument 32041. The 97 written here is itself replaced
			// when the same key is assigned 109, so it does not survive.
			rootName[ServerFactory.QuoteComponent(32041)] = 97;
			rootName[ServerFactory.QuoteComponent(32054)] = 98;
			rootName[ServerFactory.QuoteComponent(31762)] = 99;
			rootName[ServerFactory.QuoteComponent(32083)] = 100;
			rootName[ServerFactory.QuoteComponent(32164)] = 101;
			rootName[ServerFactory.QuoteComponent(31961)] = 102;
			rootName[ServerFactory.QuoteComponent(31974)] = 103;
			rootName[ServerFactory.QuoteComponent(32251)] = 104;
			rootName[ServerFactory.QuoteComponent(32181)] = 105;
			rootName[ServerFactory.QuoteComponent(33275)] = 106;
			rootName[ServerFactory.QuoteComponent(31882)] = 107;
			rootName[ServerFactory.QuoteComponent(32483)] = 108;
			rootName[ServerFactory.QuoteComponent(32041)] = 109;
			rootName[ServerFactory.QuoteComponent(33388)] = 110;
			rootName[ServerFactory.QuoteComponent(32041)] = 111;
			rootName[ServerFactory.QuoteComponent(32041)] = 112;
			rootName[ServerFactory.QuoteComponent(31526)] = 113;
			rootName[ServerFactory.QuoteComponent(31031)] = 114;
			rootName[ServerFactory.QuoteComponent(31830)] = 115;
			rootName[ServerFactory.QuoteComponent(32108)] = 116;
			rootName[ServerFactory.QuoteComponent(32041)] = 117;
			rootName[ServerFactory.QuoteComponent(31948)] = 118;
			rootName[ServerFactory.QuoteComponent(32416)] = 119;
			rootName[ServerFactory.QuoteComponent(32272)] = 120;
			rootName[ServerFactory.QuoteComponent(32636)] = 121;
			rootName[ServerFactory.QuoteComponent(33740)] = 122;
			rootName[ServerFactory.QuoteComponent(31909)] = 123;
			rootName[ServerFactory.QuoteComponent(32561)] = 124;
			// This is the last write for argument 32041, so 125 is the value that key keeps.
			rootName[ServerFactory.QuoteComponent(32041)] = 125;
			rootName[ServerFactory.QuoteComponent(33853)] = 126;
			rootName[ServerFactory.QuoteComponent(33369)] = 127;
			rootName[ServerFactory.QuoteComponent(31691)] = 128;
			rootName[ServerFactory.QuoteComponent(31712)] = 129;
			rootName[ServerFactory.QuoteComponent(31721)] = 130;
			rootName[ServerFactory.QuoteComponent(31790)] = 131;
			rootName[ServerFactory.QuoteComponent(31755)] = 132;
			rootName[ServerFactory.QuoteComponent(32741)] = 133;
			rootName[ServerFactory.QuoteComponent(31775)] = 134;
			rootName[ServerFactory.QuoteComponent(32326)] = 135;
			rootName[ServerFactory.QuoteComponent(32917)] = 136;
			rootName[ServerFactory.QuoteComponent(32434)] = 137;
			rootName[ServerFactory.QuoteComponent(31855)] = 138;
			rootName[ServerFactory.QuoteComponent(32610)] = 139;
			// Argument 31129 was already used for value 13, so this assignment replaces 13 with
			// 140 for that key. After the method runs, a lookup of that string returns 140 and the
			// value 13 is absent from the table.
			rootName[ServerFactory.QuoteComponent(31129)] = 140;
			rootName[ServerFactory.QuoteComponent(32834)] = 141;
			rootName[ServerFactory.QuoteComponent(32283)] = 142;
			rootName[ServerFactory.QuoteComponent(32760)] = 143;
			rootName[ServerFactory.QuoteComponent(32677)] = 144;
			rootName[ServerFactory.QuoteComponent(32811)] = 145;
			rootName[ServerFactory.QuoteComponent(32890)] = 146;
			rootName[ServerFactory.QuoteComponent(32240)] = 147;
			rootName[ServerFactory.QuoteComponent(32631)] = 148;
			rootName[ServerFactory.QuoteComponent(32022)] = 149;
			rootName[ServerFactory.QuoteComponent(31993)] = 150;
			rootName[ServerFactory.QuoteComponent(32352)] = 151;
			rootName[ServerFactory.QuoteComponent(32587)] = 152;
			rootName[ServerFactory.QuoteComponent(32488)] = 153;
			rootName[ServerFactory.QuoteComponent(32135)] = 154;
			rootName[ServerFactory.QuoteComponent(32707)] = 155;
			rootName[ServerFactory.QuoteComponent(32662)] = 156;
			rootName[ServerFactory.QuoteComponent(32784)] = 157;
			rootName[ServerFactory.QuoteComponent(32204)] = 158;
			rootName[ServerFactory.QuoteComponent(32991)] = 159;
			rootName[ServerFactory.QuoteComponent(32936)] = 160;
			rootName[ServerFactory.QuoteComponent(32949)] = 161;
			rootName[ServerFactory.QuoteComponent(33015)] = 162;
			rootName[ServerFactory.QuoteComponent(32972)] = 163;
			rootName[ServerFactory.QuoteComponent(33004)] = 164;
			rootName[ServerFactory.QuoteComponent(32429)] = 165;
			rootName[ServerFactory.QuoteComponent(33028)] = 166;
			rootName[ServerFactory.QuoteComponent(33100)] = 167;
			rootName[ServerFactory.QuoteComponent(33045)] = 168;
			rootName[ServerFactory.QuoteComponent(33058)] = 169;
			rootName[ServerFactory.QuoteComponent(33081)] = 170;
			rootName[ServerFactory.QuoteComponent(33168)] = 171;
			rootName[ServerFactory.QuoteComponent(33113)] = 172;
			rootName[ServerFactory.QuoteComponent(33126)] = 173;
			rootName[ServerFactory.QuoteComponent(33149)] = 174;
			rootName[ServerFactory.QuoteComponent(32655)] = 175;
			rootName[ServerFactory.QuoteComponent(33181)] = 176;
			rootName[ServerFactory.QuoteComponent(33249)] = 177;
			rootName[ServerFactory.QuoteComponent(33194)] = 178;
			rootName[ServerFactory.QuoteComponent(33207)] = 179;
			rootName[ServerFactory.QuoteComponent(33262)] = 180;
			rootName[ServerFactory.QuoteComponent(33230)] = 181;
			rootName[ServerFactory.QuoteComponent(32873)] = 182;
			rootName[ServerFactory.QuoteComponent(32470)] = 183;
			rootName[ServerFactory.QuoteComponent(33343)] = 184;
			rootName[ServerFactory.QuoteComponent(33288)] = 185;
			rootName[ServerFactory.QuoteComponent(33301)] = 186;
			rootName[ServerFactory.QuoteComponent(33324)] = 187;
			rootName[ServerFactory.QuoteComponent(33356)] = 188;
			rootName[ServerFactory.QuoteComponent(32696)] = 189;
			rootName[ServerFactory.QuoteComponent(32566)] = 190;
			rootName[ServerFactory.QuoteComponent(33456)] = 191;
			rootName[ServerFactory.QuoteComponent(33401)] = 192;
			rootName[ServerFactory.QuoteComponent(33414)] = 193;
			rootName[ServerFactory.QuoteComponent(33480)] = 194;
			rootName[ServerFactory.QuoteComponent(33437)] = 195;
			rootName[ServerFactory.QuoteComponent(33469)] = 196;
			rootName[ServerFactory.QuoteComponent(32513)] = 197;
			rootName[ServerFactory.QuoteComponent(33493)] = 198;
			rootName[ServerFactory.QuoteComponent(33565)] = 199;
			rootName[ServerFactory.QuoteComponent(33510)] = 200;
			rootName[ServerFactory.QuoteComponent(33523)] = 201;
			rootName[ServerFactory.QuoteComponent(33546)] = 202;
			rootName[ServerFactory.QuoteComponent(33633)] = 203;
			rootName[ServerFactory.QuoteComponent(33578)] = 204;
			rootName[ServerFactory.QuoteComponent(33591)] = 205;
			rootName[ServerFactory.QuoteComponent(33614)] = 206;
			rootName[ServerFactory.QuoteComponent(32866)] = 207;
			rootName[ServerFactory.QuoteComponent(33646)] = 208;
			rootName[ServerFactory.QuoteComponent(33714)] = 209;
			rootName[ServerFactory.QuoteComponent(33659)] = 210;
			rootName[ServerFactory.QuoteComponent(33672)] = 211;
			rootName[ServerFactory.QuoteComponent(33727)] = 212;
			rootName[ServerFactory.QuoteComponent(33695)] = 213;
			rootName[ServerFactory.QuoteComponent(32728)] = 214;
			rootName[ServerFactory.QuoteComponent(32548)] = 215;
			rootName[ServerFactory.QuoteComponent(33808)] = 216;
			rootName[ServerFactory.QuoteComponent(33753)] = 217;
			rootName[ServerFactory.QuoteComponent(33766)] = 218;
			rootName[ServerFactory.QuoteComponent(33789)] = 219;
			rootName[ServerFactory.QuoteComponent(33821)] = 220;
			rootName[ServerFactory.QuoteComponent(32773)] = 221;
			// This is the last entry, value 222. There are 223 assignments, and seven of them
			// overwrite an existing key: six for 32041 and one for 31129. So the finished
			// dictionary holds at most 216 entries, provided QuoteComponent returns equal strings
			// for equal arguments. Count and the highest value plus one (222 + 1 = 223) therefore
			// do not match.
			rootName[ServerFactory.QuoteComponent(33834)] = 222;
		}

		/// <summary>
		/// Builds logMap from the same argument-and-value pairs, in the same order, that
		/// ChangePackage uses for rootName, so after both have run the two tables hold equal
		/// contents. Changing an entry in only one method makes the tables differ. The same
		/// overwrite rule applies: a repeated key keeps the last value written.
		/// </summary>
		private static void ResolveDevice()
		{
			// Replaces logMap with a new, empty dictionary before filling it; references to an
			// older instance are not affected. Keys are compared with the default ordinal,
			// case-sensitive string comparer.
			logMap = new Dictionary<string, int>();
			// As in ChangePackage, the key is the string QuoteComponent returns and the value is
			// the running position, starting at 0.
			logMap[ServerFactory.QuoteComponent(30922)] = 0;
			logMap[ServerFactory.QuoteComponent(30933)] = 1;
			logMap[ServerFactory.QuoteComponent(30946)] = 2;
			logMap[ServerFactory.QuoteComponent(30963)] = 3;
			logMap[ServerFactory.QuoteComponent(30984)] = 4;
			logMap[ServerFactory.QuoteComponent(30997)] = 5;
			logMap[ServerFactory.QuoteComponent(31012)] = 6;
			logMap[ServerFactory.QuoteComponent(31807)] = 7;
			logMap[ServerFactory.QuoteComponent(31052)] = 8;
			logMap[ServerFactory.QuoteComponent(31071)] = 9;
			logMap[ServerFactory.QuoteComponent(31092)] = 10;
			logMap[ServerFactory.QuoteComponent(31109)] = 11;
			logMap[ServerFactory.QuoteComponent(31118)] = 12;
			logMap[ServerFactory.QuoteComponent(31129)] = 13;
			logMap[ServerFactory.QuoteComponent(31142)] = 14;
			logMap[ServerFactory.QuoteComponent(31155)] = 15;
			logMap[ServerFactory.QuoteComponent(31166)] = 16;
			logMap[ServerFactory.QuoteComponent(31175)] = 17;
			logMap[ServerFactory.QuoteComponent(31182)] = 18;
			logMap[ServerFactory.QuoteComponent(31189)] = 19;
			logMap[ServerFactory.QuoteComponent(31200)] = 20;
			logMap[ServerFactory.QuoteComponent(31209)] = 21;
			logMap[ServerFactory.QuoteComponent(31218)] = 22;
			logMap[ServerFactory.QuoteComponent(31225)] = 23;
			logMap[ServerFactory.QuoteComponent(31236)] = 24;
			logMap[ServerFactory.QuoteComponent(31247)] = 25;
			logMap[ServerFactory.QuoteComponent(31256)] = 26;
			logMap[ServerFactory.QuoteComponent(31267)] = 27;
			logMap[ServerFactory.QuoteComponent(31286)] = 28;
			logMap[ServerFactory.QuoteComponent(31295)] = 29;
			logMap[ServerFactory.QuoteComponent(31306)] = 30;
			logMap[ServerFactory.QuoteComponent(31321)] = 31;
			logMap[ServerFactory.QuoteComponent(31338)] = 32;
			logMap[ServerFactory.QuoteComponent(31343)] = 33;
			logMap[ServerFactory.QuoteComponent(31346)] = 34;
			logMap[ServerFactory.QuoteComponent(31349)] = 35;
			logMap[ServerFactory.QuoteComponent(31352)] = 36;
			logMap[ServerFactory.QuoteComponent(31355)] = 37;
			logMap[ServerFactory.QuoteComponent(31358)] = 38;
			logMap[ServerFactory.QuoteComponent(31361)] = 39;
			// The string for argument 166 maps to 40 here as well, matching the rootName table.
			logMap[ServerFactory.QuoteComponent(166)] = 40;
			logMap[ServerFactory.QuoteComponent(31364)] = 41;
			logMap[ServerFactory.QuoteComponent(31367)] = 42;
			logMap[ServerFactory.QuoteComponent(31370)] = 43;
			logMap[ServerFactory.QuoteComponent(31373)] = 44;
			logMap[ServerFactory.QuoteComponent(31376)] = 45;
			logMap[ServerFactory.QuoteComponent(31379)] = 46;
			logMap[ServerFactory.QuoteComponent(31382)] = 47;
			logMap[ServerFactory.QuoteComponent(31385)] = 48;
			logMap[ServerFactory.QuoteComponent(31388)] = 49;
			logMap[ServerFactory.QuoteComponent(31391)] = 50;
			logMap[ServerFactory.QuoteComponent(31394)] = 51;
			logMap[ServerFactory.QuoteComponent(31397)] = 52;
			logMap[ServerFactory.QuoteComponent(31400)] = 53;
			// Argument 163 maps to 54, the same as in rootName.
			logMap[ServerFactory.QuoteComponent(163)] = 54;
			logMap[ServerFactory.QuoteComponent(31403)] = 55;
			logMap[ServerFactory.QuoteComponent(31406)] = 56;
			logMap[ServerFactory.QuoteComponent(31409)] = 57;
			logMap[ServerFactory.QuoteComponent(31412)] = 58;
			logMap[ServerFactory.QuoteComponent(31415)] = 59;
			logMap[ServerFactory.QuoteComponent(31438)] = 60;
			logMap[ServerFactory.QuoteComponent(31457)] = 61;
			logMap[ServerFactory.QuoteComponent(31482)] = 62;
			logMap[ServerFactory.QuoteComponent(31505)] = 63;
			logMap[ServerFactory.QuoteComponent(32229)] = 64;
			logMap[ServerFactory.QuoteComponent(31545)] = 65;
			logMap[ServerFactory.QuoteComponent(31548)] = 66;
			logMap[ServerFactory.QuoteComponent(31551)] = 67;
			logMap[ServerFactory.QuoteComponent(31554)] = 68;
			logMap[ServerFactory.QuoteComponent(31557)] = 69;
			logMap[ServerFactory.QuoteComponent(31560)] = 70;
			logMap[ServerFactory.QuoteComponent(31563)] = 71;
			logMap[ServerFactory.QuoteComponent(31566)] = 72;
			logMap[ServerFactory.QuoteComponent(31569)] = 73;
			logMap[ServerFactory.QuoteComponent(31572)] = 74;
			logMap[ServerFactory.QuoteComponent(31575)] = 75;
			logMap[ServerFactory.QuoteComponent(31578)] = 76;
			logMap[ServerFactory.QuoteComponent(31581)] = 77;
			logMap[ServerFactory.QuoteComponent(31584)] = 78;
			logMap[ServerFactory.QuoteComponent(31587)] = 79;
			logMap[ServerFactory.QuoteComponent(31590)] = 80;
			logMap[ServerFactory.QuoteComponent(31593)] = 81;
			logMap[ServerFactory.QuoteComponent(31596)] = 82;
			logMap[ServerFactory.QuoteComponent(31599)] = 83;
			logMap[ServerFactory.QuoteComponent(31602)] = 84;
			logMap[ServerFactory.QuoteComponent(31605)] = 85;
			logMap[ServerFactory.QuoteComponent(31608)] = 86;
			logMap[ServerFactory.QuoteComponent(31611)] = 87;
			logMap[ServerFactory.QuoteComponent(31614)] = 88;
			logMap[ServerFactory.QuoteComponent(31617)] = 89;
			logMap[ServerFactory.QuoteComponent(31620)] = 90;
			logMap[ServerFactory.QuoteComponent(31623)] = 91;
			logMap[ServerFactory.QuoteComponent(31642)] = 92;
			logMap[ServerFactory.QuoteComponent(31649)] = 93;
			logMap[ServerFactory.QuoteComponent(31670)] = 94;
			// This is the same 32041 sequence as in rootName. The key is assigned 95, 97, 109,
			// 111, 112, 117 and finally 125, so only 125 remains for it.
			logMap[ServerFactory.QuoteComponent(32041)] = 95;
			logMap[ServerFactory.QuoteComponent(38015)] = 96;
			logMap[ServerFactory.QuoteComponent(32041)] = 97;
			logMap[ServerFactory.QuoteComponent(32054)] = 98;
			logMap[ServerFactory.QuoteComponent(31762)] = 99;
			logMap[ServerFactory.QuoteComponent(32083)] = 100;
			logMap[ServerFactory.QuoteComponent(32164)] = 101;
			logMap[ServerFactory.QuoteComponent(31961)] = 102;
			logMap[ServerFactory.QuoteComponent(31974)] = 103;
			logMap[ServerFactory.QuoteComponent(32251)] = 104;
			logMap[ServerFactory.QuoteComponent(32181)] = 105;
			logMap[ServerFactory.QuoteComponent(33275)] = 106;
			logMap[ServerFactory.QuoteComponent(31882)] = 107;
			logMap[ServerFactory.QuoteComponent(32483)] = 108;
			logMap[ServerFactory.QuoteComponent(32041)] = 109;
			logMap[ServerFactory.QuoteComponent(33388)] = 110;
			logMap[ServerFactory.QuoteComponent(32041)] = 111;
			logMap[ServerFactory.QuoteComponent(32041)] = 112;
			logMap[ServerFactory.QuoteComponent(31526)] = 113;
			logMap[ServerFactory.QuoteComponent(31031)] = 114;
			logMap[ServerFactory.QuoteComponent(31830)] = 115;
			logMap[ServerFactory.QuoteComponent(32108)] = 116;
			logMap[ServerFactory.QuoteComponent(32041)] = 117;
			logMap[ServerFactory.QuoteComponent(31948)] = 118;
			logMap[ServerFactory.QuoteComponent(32416)] = 119;
			logMap[ServerFactory.QuoteComponent(32272)] = 120;
			logMap[ServerFactory.QuoteComponent(32636)] = 121;
			logMap[ServerFactory.QuoteComponent(33740)] = 122;
			logMap[ServerFactory.QuoteComponent(31909)] = 123;
			logMap[ServerFactory.QuoteComponent(32561)] = 124;
			logMap[ServerFactory.QuoteComponent(32041)] = 125;
			logMap[ServerFactory.QuoteComponent(33853)] = 126;
			logMap[ServerFactory.QuoteComponent(33369)] = 127;
			logMap[ServerFactory.QuoteComponent(31691)] = 128;
			logMap[ServerFactory.QuoteComponent(31712)] = 129;
			logMap[ServerFactory.QuoteComponent(31721)] = 130;
			logMap[ServerFactory.QuoteComponent(31790)] = 131;
			logMap[ServerFactory.QuoteComponent(31755)] = 132;
			logMap[ServerFactory.QuoteComponent(32741)] = 133;
			logMap[ServerFactory.QuoteComponent(31775)] = 134;
			logMap[ServerFactory.QuoteComponent(32326)] = 135;
			logMap[ServerFactory.QuoteComponent(32917)] = 136;
			logMap[ServerFactory.QuoteComponent(32434)] = 137;
			logMap[ServerFactory.QuoteComponent(31855)] = 138;
			logMap[ServerFactory.QuoteComponent(32610)] = 139;
			// This is argument 31129 again. Its earlier value 13 is replaced by 140, exactly as in
			// rootName.
			logMap[ServerFactory.QuoteComponent(31129)] = 140;
			logMap[ServerFactory.QuoteComponent(32834)] = 141;
			logMap[ServerFactory.QuoteComponent(32283)] = 142;
			logMap[ServerFactory.QuoteComponent(32760)] = 143;
			logMap[ServerFactory.QuoteComponent(32677)] = 144;
			logMap[ServerFactory.QuoteComponent(32811)] = 145;
			logMap[ServerFactory.QuoteComponent(32890)] = 146;
			logMap[ServerFactory.QuoteComponent(32240)] = 147;
			logMap[ServerFactory.QuoteComponent(32631)] = 148;
			logMap[ServerFactory.QuoteComponent(32022)] = 149;
			logMap[ServerFactory.QuoteComponent(31993)] = 150;
			logMap[ServerFactory.QuoteComponent(32352)] = 151;
			logMap[ServerFactory.QuoteComponent(32587)] = 152;
			logMap[ServerFactory.QuoteComponent(32488)] = 153;
			logMap[ServerFactory.QuoteComponent(32135)] = 154;
			logMap[ServerFactory.QuoteComponent(32707)] = 155;
			logMap[ServerFactory.QuoteComponent(32662)] = 156;
			logMap[ServerFactory.QuoteComponent(32784)] = 157;
			logMap[ServerFactory.QuoteComponent(32204)] = 158;
			logMap[ServerFactory.QuoteComponent(32991)] = 159;
			logMap[ServerFactory.QuoteComponent(32936)] = 160;
			logMap[ServerFactory.QuoteComponent(32949)] = 161;
			logMap[ServerFactory.QuoteComponent(33015)] = 162;
			logMap[ServerFactory.QuoteComponent(32972)] = 163;
			logMap[ServerFactory.QuoteComponent(33004)] = 164;
			logMap[ServerFactory.QuoteComponent(32429)] = 165;
			logMap[ServerFactory.QuoteComponent(33028)] = 166;
			logMap[ServerFactory.QuoteComponent(33100)] = 167;
			logMap[ServerFactory.QuoteComponent(33045)] = 168;
			logMap[ServerFactory.QuoteComponent(33058)] = 169;
			logMap[ServerFactory.QuoteComponent(33081)] = 170;
			logMap[ServerFactory.QuoteComponent(33168)] = 171;
			logMap[ServerFactory.QuoteComponent(33113)] = 172;
			logMap[ServerFactory.QuoteComponent(33126)] = 173;
			logMap[ServerFactory.QuoteComponent(33149)] = 174;
			logMap[ServerFactory.QuoteComponent(32655)] = 175;
			logMap[ServerFactory.QuoteComponent(33181)] = 176;
			logMap[ServerFactory.QuoteComponent(33249)] = 177;
			logMap[ServerFactory.QuoteComponent(33194)] = 178;
			logMap[ServerFactory.QuoteComponent(33207)] = 179;
			logMap[ServerFactory.QuoteComponent(33262)] = 180;
			logMap[ServerFactory.QuoteComponent(33230)] = 181;
			logMap[ServerFactory.QuoteComponent(32873)] = 182;
			logMap[ServerFactory.QuoteComponent(32470)] = 183;
			logMap[ServerFactory.QuoteComponent(33343)] = 184;
			logMap[ServerFactory.QuoteComponent(33288)] = 185;
			logMap[ServerFactory.QuoteComponent(33301)] = 186;
			logMap[ServerFactory.QuoteComponent(33324)] = 187;
			logMap[ServerFactory.QuoteComponent(33356)] = 188;
			logMap[ServerFactory.QuoteComponent(32696)] = 189;
			logMap[ServerFactory.QuoteComponent(32566)] = 190;
			logMap[ServerFactory.QuoteComponent(33456)] = 191;
			logMap[ServerFactory.QuoteComponent(33401)] = 192;
			logMap[ServerFactory.QuoteComponent(33414)] = 193;
			logMap[ServerFactory.QuoteComponent(33480)] = 194;
			logMap[ServerFactory.QuoteComponent(33437)] = 195;
			logMap[ServerFactory.QuoteComponent(33469)] = 196;
			logMap[ServerFactory.QuoteComponent(32513)] = 197;
			logMap[ServerFactory.QuoteComponent(33493)] = 198;
			logMap[ServerFactory.QuoteComponent(33565)] = 199;
			logMap[ServerFactory.QuoteComponent(33510)] = 200;
			logMap[ServerFactory.QuoteComponent(33523)] = 201;
			logMap[ServerFactory.QuoteComponent(33546)] = 202;
			logMap[ServerFactory.QuoteComponent(33633)] = 203;
			logMap[ServerFactory.QuoteComponent(33578)] = 204;
			logMap[ServerFactory.QuoteComponent(33591)] = 205;
			logMap[ServerFactory.QuoteComponent(33614)] = 206;
			logMap[ServerFactory.QuoteComponent(32866)] = 207;
			logMap[ServerFactory.QuoteComponent(33646)] = 208;
			logMap[ServerFactory.QuoteComponent(33714)] = 209;
			logMap[ServerFactory.QuoteComponent(33659)] = 210;
			logMap[ServerFactory.QuoteComponent(33672)] = 211;
			logMap[ServerFactory.QuoteComponent(33727)] = 212;
			logMap[ServerFactory.QuoteComponent(33695)] = 213;
			logMap[ServerFactory.QuoteComponent(32728)] = 214;
			logMap[ServerFactory.QuoteComponent(32548)] = 215;
			logMap[ServerFactory.QuoteComponent(33808)] = 216;
			logMap[ServerFactory.QuoteComponent(33753)] = 217;
			logMap[ServerFactory.QuoteComponent(33766)] = 218;
			logMap[ServerFactory.QuoteComponent(33789)] = 219;
			logMap[ServerFactory.QuoteComponent(33821)] = 220;
			logMap[ServerFactory.QuoteComponent(32773)] = 221;
			// This is the final entry, 222. As with rootName, seven overwrites leave at most 216
			// entries, so enumerating logMap gives fewer pairs than the 223 assignments above.
			// Dictionary promises no enumeration order, so callers should not expect pairs to come
			// back in value order.
			logMap[ServerFactory.QuoteComponent(33834)] = 222;
		}
	}
}
